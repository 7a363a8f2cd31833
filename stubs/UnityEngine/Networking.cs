// Stand-in for the game engine's web request (UnityEngine.Networking): a real HTTP GET through
// HttpClient, awaited by a coroutine as an AsyncOperation.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// A request that takes longer than 10 seconds ends here as a network error; a
        /// UnityWebRequest has no timeout unless one is set.
        /// </summary>
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        Task task;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public void Dispose() { }

        public AsyncOperation SendWebRequest()
        {
            task = Fetch();
            return new AsyncOperation { done = () => task.IsCompleted };
        }

        async Task Fetch()
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                isHttpError = !response.IsSuccessStatusCode;
                if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
