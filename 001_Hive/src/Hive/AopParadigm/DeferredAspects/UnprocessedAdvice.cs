/*
 * One recorded advice call: the join point id and the argument array, kept by reference until
 * dispatched later.
 */
namespace Hive.AopParadigm.DeferredAspects {
    public class UnprocessedAdvice {
        public UnprocessedAdvice(string joinPointId, object[] args) {
            JoinPointId = joinPointId;
            Args = args;
        }

        public string JoinPointId {
            get;
            protected set;
        }

        public object[] Args {
            get;
            protected set;
        }
    }
}
