// Stand-in for the LL SDK's LLTapjoyManager (Tapjoy): starting it does nothing here.
namespace Hive.PellaVik
{
    public static class LLTapjoyManager
    {
        public static void Run(LLTapjoySettings settings)
        {
        }
    }
}
