/*
 * A join point interface with a no-argument application pause callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnAppPauseJP : IAopJoinPoint
    {
        void OnAppPause();
    }
}
