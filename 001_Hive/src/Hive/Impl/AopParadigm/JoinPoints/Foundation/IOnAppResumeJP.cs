/*
 * A join point interface with a no-argument application resume callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnAppResumeJP : IAopJoinPoint
    {
        void OnAppResume();
    }
}
