// Stand-in for the engine's UnityWebRequest: a GET of a local file path (or file:// URL) read at once.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private string url;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            downloadHandler.text = File.ReadAllText(url.StartsWith("file:") ? new Uri(url).LocalPath : url);
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1 };
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
