// Stand-in for Unity's web requests (UnityEngine.Networking) over HttpClient. A request is sent
// when SendWebRequest is called and is done when it returns, so the game's coroutines go on at
// the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        /// <summary>
        /// Unity's UnityWebRequest has no timeout unless one is set, but here a request that takes
        /// over ten seconds ends with an error.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly HttpMethod method;
        readonly WWWForm form;

        UnityWebRequest(string url, HttpMethod method, WWWForm form) { this.url = url; this.method = method; this.form = form; }

        public string url { get; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, HttpMethod.Get, null); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, HttpMethod.Post, formData); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try {
                var request = new HttpRequestMessage(method, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using (var response = client.Send(request)) {
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException || e is TaskCanceledException) {
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
