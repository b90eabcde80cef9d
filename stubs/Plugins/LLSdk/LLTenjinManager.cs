// Stand-in for the LL SDK's LLTenjinManager (Tenjin): starting it does nothing here.
namespace Hive.PellaVik
{
    public static class LLTenjinManager
    {
        public static void Run(LLTenjinSettings settings)
        {
        }
    }
}
