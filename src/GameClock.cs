/*
 * Keeps the server's time as an offset from the local clock. Init requests serverUrl + "time",
 * parses the reply as a DateTime and stores its difference from DateTime.Now, and NowTime adds
 * that offset back to local time. ServerDataSuccess reports whether the request worked; after a
 * failure the offset stays zero, so NowTime is plain local time.
 */
using System;
using UniRx;

namespace Tool.Utils.Time.GameClock2
{
    /// <summary>
    /// The game server's clock, kept as an offset to the local one.
    /// </summary>
    public static class GameClock
    {
        public static ReactiveProperty<bool> ServerDataSuccess = new ReactiveProperty<bool>();
        private static TimeSpan offset;

        public static DateTime NowTime => DateTime.Now + offset;

        public static void Init(string serverUrl)
        {
            MUniRxWWWRequest.AutoInit();
            MUniRxWWWRequest.Instance.GetWWW(serverUrl + "time", (text, ok) =>
            {
                if (ok)
                {
                    offset = DateTime.Parse(text) - DateTime.Now;
                }

                ServerDataSuccess.Value = ok;
            });
        }
    }
}

namespace Tool.GameLogic
{
}
