/*
 * Keeps, per aspect id, a first-in first-out queue of advices withheld while that aspect is
 * deferred. An id counts as deferred exactly while it has an entry, so adding an entry starts
 * deferral and removing it ends it. The dictionary is created on first write, and every read
 * treats a missing dictionary as empty. AopManager fills queues with AddUnprocessedAdvice and
 * drains them with TakeUnprocessedAdvice.
 */
using System.Collections.Generic;
using Hive.Helpers;

namespace Hive.AopParadigm.DeferredAspects {
    public class DeferredAspectsStorage {
        public DeferredAspectsStorage() {
        }

        private static DeferredAspectsStorage _instance = null;
        public static DeferredAspectsStorage Instance {
            get {
                return _instance ?? (_instance = new DeferredAspectsStorage());
            }
        }

        protected Dictionary<string, DeferredAspect> DeferredAspects {
            get;
            set;
        }

        /// <summary>
        /// Null-safe: before any write the dictionary is null and every id reads as not deferred.
        /// </summary>
        public bool IsDeferredAspect(string aspectId) {
            return null != DeferredAspects && DeferredAspects.ContainsKey(aspectId);
        }

        /// <summary>
        /// Turning on adds an entry only if absent, so an existing queue is kept; turning off
        /// removes the entry together with any queued advices.
        /// </summary>
        public void SetDeferredModeState(string aspectId, bool state) {
            if (null == DeferredAspects) {
                DeferredAspects = new Dictionary<string, DeferredAspect>();
            }

            if (state) {
                if (!DeferredAspects.ContainsKey(aspectId)) {
                    DeferredAspects.Add(aspectId, new DeferredAspect() {
                        AspectId = aspectId,
                        UnprocessedAdvices = new List<UnprocessedAdvice>()
                    });
                }
            } else {
                if (DeferredAspects.ContainsKey(aspectId)) {
                    DeferredAspects.Remove(aspectId);
                }
            }
        }

        /// <summary>
        /// Creates a missing entry, which by itself puts the aspect into deferred mode; the queue
        /// list is created if null.
        /// </summary>
        public void AddUnprocessedAdvice(string aspectId, UnprocessedAdvice advice) {
            if (null == DeferredAspects) {
                DeferredAspects = new Dictionary<string, DeferredAspect>();
            }

            if (!DeferredAspects.ContainsKey(aspectId)) {
                DeferredAspects.Add(aspectId, new DeferredAspect());
            }

            if (null == DeferredAspects[aspectId].UnprocessedAdvices) {
                DeferredAspects[aspectId].UnprocessedAdvices = new List<UnprocessedAdvice>();
            }

            DeferredAspects[aspectId].UnprocessedAdvices.Add(advice);
        }

        /// <summary>
        /// Returns the live queue, so changes by the caller affect what is replayed; for an unknown
        /// id a new empty list is returned and not stored.
        /// </summary>
        public List<UnprocessedAdvice> GetUnprocessedAdvices(string aspectId) {
            return null != DeferredAspects && DeferredAspects.ContainsKey(aspectId) && null != DeferredAspects[aspectId].UnprocessedAdvices
                    ? DeferredAspects[aspectId].UnprocessedAdvices
                    : new List<UnprocessedAdvice>();
        }

        /// <summary>
        /// Returns null when the aspect has no entry or an empty queue; otherwise removes and
        /// returns index 0, the oldest advice.
        /// </summary>
        public UnprocessedAdvice TakeUnprocessedAdvice(string aspectId) {
            if (null != DeferredAspects && DeferredAspects.ContainsKey(aspectId)
                    && !CollectionsHelper.IsNullOrEmpty(DeferredAspects[aspectId].UnprocessedAdvices)) {
                // info: first is head
                UnprocessedAdvice advice = DeferredAspects[aspectId].UnprocessedAdvices[0];
                DeferredAspects[aspectId].UnprocessedAdvices.RemoveAt(0);
                return advice;
            }
            return null;
        }

        /// <summary>
        /// Removes the whole entry, discarding the queue and ending deferred mode for that id.
        /// </summary>
        public void RemoveUnprocessedAdvices(string aspectId) {
            if (null != DeferredAspects && DeferredAspects.ContainsKey(aspectId)) {
                DeferredAspects.Remove(aspectId);
            }
        }
    }
}
