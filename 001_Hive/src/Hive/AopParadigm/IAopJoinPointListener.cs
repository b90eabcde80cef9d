/*
 * Hooks before and after advice processing, given the join point id, its arguments and a deferred
 * flag.
 */
namespace Hive.AopParadigm
{
    public interface IAopJoinPointListener
    {
        void OnBeforeProcessAdvice(string joinPointId, object[] args, bool deferredProcess);
        void OnAfterProcessAdvice(string joinPointId, object[] args, bool deferredProcess);
    }
}
