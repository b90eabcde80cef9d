/*
 * A join point interface with a no-argument seance completion callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnSeanceCompleteJP : IAopJoinPoint
    {
        void OnSeanceComplete();
    }
}
