/*
 * A join point interface with a no-argument seance pause callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnSeancePauseJP : IAopJoinPoint
    {
        void OnSeancePause();
    }
}
