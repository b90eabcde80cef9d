/*
 * A join point interface with a no-argument application launch callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnAppLaunchJP : IAopJoinPoint
    {
        void OnAppLaunch();
    }
}
