/*
 * A join point interface with a no-argument seance resume callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnSeanceResumeJP : IAopJoinPoint
    {
        void OnSeanceResume();
    }
}
