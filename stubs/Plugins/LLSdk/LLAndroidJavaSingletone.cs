// Stand-in for the LL SDK's LLAndroidJavaSingletone: calls to the SDK's Java singleton for T. There
// is no Java side here: calls do nothing and answer the default value.
namespace Hive.PellaVik
{
    public static class LLAndroidJavaSingletone<T>
    {
        public static void CallStatic(string method, params object[] args)
        {
        }

        public static TResult CallStatic<TResult>(string method, params object[] args)
        {
            return default(TResult);
        }
    }
}
