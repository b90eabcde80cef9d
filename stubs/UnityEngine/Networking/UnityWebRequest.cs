// Stand-in for Unity's UnityWebRequest: there is no network here, so a sent request ends on a later
// frame as a network error with Unity's error for an unreachable host.
using System;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; set; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation { webRequest = this };
            LaterFrame.Run(() =>
            {
                error = WWW.NoNetworkError;
                isNetworkError = true;
                isDone = true;
                operation.Complete();
            });
            return operation;
        }

        public void Dispose()
        {
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }
}
