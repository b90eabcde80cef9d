// Stand-in for Unity's Profiler (UnityEngine.Profiling): samples are not recorded.
namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static void BeginSample(string name)
        {
        }

        public static void EndSample()
        {
        }
    }
}
