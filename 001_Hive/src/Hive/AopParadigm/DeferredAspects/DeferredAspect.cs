/*
 * Holds one aspect's queue of withheld advices, stored by aspect id in DeferredAspectsStorage.
 */
using System.Collections.Generic;

namespace Hive.AopParadigm.DeferredAspects {
    public class DeferredAspect {
        public DeferredAspect() {
        }

        public string AspectId {
            get;
            set;
        }

        public List<UnprocessedAdvice> UnprocessedAdvices {
            get;
            set;
        }
    }
}
