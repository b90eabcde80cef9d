// Stand-in for Unity Ads (UnityEngine.Advertisements): not initialised, no ad is ever ready, nothing
// is shown.
namespace UnityEngine.Advertisements
{
    public static partial class Advertisement
    {
        public static bool isInitialized
        {
            get { return false; }
        }

        public static bool IsReady()
        {
            return false;
        }
    }
}
