// Stand-in for Unity: UnityWebRequest doing real HTTP (a POST of a WWWForm, the answer as text). A coroutine that
// yields the request's operation resumes once the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Requests here give up after ten seconds, while Unity's UnityWebRequest, whose timeout
        /// defaults to 0, sets no limit of its own.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private HttpContent _content;

        public string url { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) =>
            new UnityWebRequest { url = uri, _content = new FormUrlEncodedContent(form.fields) };

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        private async Task Send()
        {
            try
            {
                HttpResponseMessage response = await Client.PostAsync(url, _content).ConfigureAwait(false);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (result != Result.Success) error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        public void Dispose() => _content?.Dispose();
    }
}
