// Stand-in for the LL SDK's LLAppsflyerManager (AppsFlyer): starting it does nothing here.
namespace Hive.PellaVik
{
    public static class LLAppsflyerManager
    {
        public static void Run(LLAppsFlyerSettings settings)
        {
        }
    }
}
