// Stand-in for the LL SDK's LLAndroidJavaCallback: wraps a C# callback for the SDK's Java side,
// which is not here, so the callback itself is handed on.
using System;

namespace Hive.PellaVik
{
    public static class LLAndroidJavaCallback
    {
        public static object ProxyCallback(Action<bool> callback)
        {
            return callback;
        }
    }
}
