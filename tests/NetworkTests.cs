/*
 * Runs the network pieces against the loopback game server that Fresh starts: the game clock, the
 * web request helper and the user-value update of ecpm and ltv. Each test waits through RunUntil,
 * which steps zero-time frames until the answer comes or ten real seconds pass.
 */
using Tool.Utils.Time.GameClock2;
using UnityEngine;
using Xunit;

public class NetworkTests : Fresh
{
    const string ServerUrl = "http://127.0.0.1:17300/";

    [Fact]
    public void GameClockTakesTheServersTimeOrReportsFailure()
    {
        GameClock.Init(ServerUrl);
        RunUntil(() => GameClock.ServerDataSuccess.Value);
        Assert.True(GameClock.ServerDataSuccess.Value);
        Assert.InRange((GameClock.NowTime - System.DateTime.Now).TotalSeconds, -5, 5);

        // Success is set true first, so the wait can see the request to port 1, where nothing
        // listens, turn it false.
        GameClock.ServerDataSuccess.Value = true;
        GameClock.Init("http://127.0.0.1:1/");
        RunUntil(() => !GameClock.ServerDataSuccess.Value);
        Assert.False(GameClock.ServerDataSuccess.Value);
    }

    [Fact]
    public void WebRequestCallsBackWithTheBodyOrTheError()
    {
        MUniRxWWWRequest.AutoInit();
        (string text, bool ok) body = default, missing = default;
        MUniRxWWWRequest.Instance.GetWWW(ServerUrl + "uservalue", (t, ok) => body = (t, ok));
        MUniRxWWWRequest.Instance.GetWWW(ServerUrl + "nothing", (t, ok) => missing = (t, ok));
        RunUntil(() => body.text != null && missing.text != null);
        Assert.True(body.ok);
        Assert.Contains("\"ecpm\": 60", body.text);
        Assert.False(missing.ok);
        // An unknown path calls back with ok false and error text that holds the status code.
        Assert.Contains("404", missing.text);
    }

    [Fact]
    public void UserValueFromTheServerReplacesTheTablesEcpmAndLtv()
    {
        ConfigMgr.Instance.Init();
        // The tables give 20 and 2, and the server's answer brings 60 and 3. The wait ends on any
        // change of ecpm.
        Assert.Equal((20f, 2f), (ConfigMgr.Instance.ecpm, ConfigMgr.Instance.ltv));
        ConfigMgr.Instance.UpdateUserValueTT();
        RunUntil(() => ConfigMgr.Instance.ecpm != 20);
        Assert.Equal((60f, 3f), (ConfigMgr.Instance.ecpm, ConfigMgr.Instance.ltv));
    }
}
