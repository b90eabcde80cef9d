/*
 * A join point interface with a no-argument seance start callback.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnSeanceStartJP : IAopJoinPoint
    {
        void OnSeanceStart();
    }
}
