// Stand-in for Unity's WWW: there is no network here, so every download ends on a later frame with
// Unity's error for an unreachable host and no text.
using System;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        internal const string NoNetworkError = "Cannot resolve destination host";

        public WWW(string url)
        {
            this.url = url;
            LaterFrame.Run(() =>
            {
                error = NoNetworkError;
                isDone = true;
            });
        }

        public string url { get; }

        public bool isDone { get; private set; }

        public string error { get; private set; }

        public string text
        {
            get { return ""; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
        }
    }
}
