// Stand-in for the Unity engine's web requests (UnityEngine.Networking): a real HTTP GET through
// HttpClient. The fixed address of the game's server is replaced by the GAME_SERVER setting
// (default 127.0.0.1:8081), so no run ever calls it. Written from the game's calls; not the engine's code.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        internal Task task;

        /// <summary>The request is answered, or fails, by the frame after it is sent.</summary>
        public override bool keepWaiting
        {
            get
            {
                try { task.Wait(); } catch (AggregateException) { }
                return false;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        const string FixedServer = "203.0.113.10:8081";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string url { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        /// <summary>The engine frees the request's native side here; this one holds nothing to free.</summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8081";
            string target = url.Replace("//" + FixedServer + "/", "//" + server + "/");
            return new UnityWebRequestAsyncOperation { task = Send(target) };
        }

        async Task Send(string target)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(target).ConfigureAwait(false);
                downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
        }
    }
}
