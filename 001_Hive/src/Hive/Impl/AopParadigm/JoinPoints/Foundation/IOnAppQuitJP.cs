/*
 * A join point interface with a no-argument application quit callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnAppQuitJP : IAopJoinPoint
    {
        void OnAppQuit();
    }
}
