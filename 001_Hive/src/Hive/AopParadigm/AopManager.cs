/*
 * Dispatches advices, each a join point id with an argument array, to every registered aspect
 * through the handler stored in that join point's definition. Advices raised before Initialize are
 * queued in _bootstrapAdvices and replayed once join points and aspects are registered. For each
 * aspect, advice() asks DeferredAspectsStorage whether that aspect is deferred: a deferred aspect
 * gets a queued UnprocessedAdvice instead of a call, and SetDeferredModeState(aspect, false) later
 * replays that queue in arrival order with the deferred flag set. AopManager and the storage are
 * both lazily created singletons, so deferred state is shared by every caller.
 */
using System;
using System.Collections.Generic;
using Hive.AopParadigm.DeferredAspects;
using Hive.Helpers;
using Hive.Validation;

using UnityEngine;

namespace Hive.AopParadigm {

    public class AopManager {

        #region Static Props

        /// <summary>
        /// Created on first access through Instance; the private constructor leaves this as the
        /// only way to obtain a manager.
        /// </summary>
        private static AopManager _instance = null;
        public static AopManager Instance {
            get { return _instance ?? (_instance = new AopManager()); }
        }

        #endregion

        #region Props

        /// <summary>
        /// Set once at the end of Initialize; until then Advice queues calls instead of dispatching
        /// them.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Holds advices raised before initialization, in call order, so the replay keeps that
        /// order.
        /// </summary>
        private List<UnprocessedAdvice> _bootstrapAdvices = new List<UnprocessedAdvice>();
        /// <summary>
        /// Keyed by JoinPointId; the first definition registered for an id wins and later ones with
        /// the same id are ignored.
        /// </summary>
        private Dictionary<string, IAopJoinPointDefinition> _joinPointsDefinitions = new Dictionary<string, IAopJoinPointDefinition>();
        /// <summary>
        /// Keyed by aspect Id; an existing entry is replaced only through RegisterAspect with force
        /// set.
        /// </summary>
        private Dictionary<string, IAopAspect> _aspects = new Dictionary<string, IAopAspect>();
        /// <summary>
        /// Ids of join points that were first registered through the locked list passed to
        /// Initialize.
        /// </summary>
        private HashSet<string> _lockedJoinPoints = new HashSet<string>();

        #endregion

        #region Constructors

        private AopManager() {
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Registers join points only; aspects can be added later with RegisterAspect and still
        /// receive the replayed bootstrap advices only if they are registered before this call.
        /// </summary>
        public void Initialize(IEnumerable<IAopJoinPointDefinition> joinPoints, IEnumerable<IAopJoinPointDefinition> lockedJoinPoints) {
            Initialize(joinPoints, lockedJoinPoints, null);
        }

        /// <summary>
        /// The order matters: definitions first so the replay finds handlers, then aspects so
        /// queued advices reach them, then the replay. A second call only logs an error and
        /// registers nothing.
        /// </summary>
        public void Initialize(IEnumerable<IAopJoinPointDefinition> joinPoints, IEnumerable<IAopJoinPointDefinition> lockedJoinPoints, IEnumerable<IAopAspect> aspects) {
            if (!_initialized) {
                // Regular join points go first; since registerJoinPoint skips ids already present,
                // an id listed in both collections is registered here and never enters
                // _lockedJoinPoints.
                registerJoinPoints(joinPoints);
                registerJoinPoints(lockedJoinPoints, true);
                if (null != aspects) {
                    foreach (var aspect in aspects) {
                        RegisterAspect(aspect);
                    }
                }

                // The replay calls the private advice() rather than Advice, because _initialized
                // is still false here and Advice would only queue the calls again; an advice a
                // handler raises meanwhile is appended and replayed by the same loop.
                if (!CollectionsHelper.IsEmpty(_bootstrapAdvices)) {
                    for (int i = 0; i < _bootstrapAdvices.Count; i++) {
                        advice(_bootstrapAdvices[i].JoinPointId, _bootstrapAdvices[i].Args);
                    }
                    // Emptied after the replay so the queue does not keep the argument arrays
                    // alive.
                    _bootstrapAdvices.Clear();
                }

                _initialized = true;
            } else {
                logAopError("dublicate manager initialization");
            }
        }
        #endregion

        #region Advices

        /// <summary>
        /// The id is the simple Name of TJoinPoint, so for an interface named IScoreChanged the
        /// advice goes to the join point with id "IScoreChanged".
        /// </summary>
        public void Advice<TJoinPoint>(params object[] args)
            where TJoinPoint : class, IAopJoinPoint {
            Advice(JoinPointDefinition.GetJoinPointId(typeof(TJoinPoint)), args);
        }

        /// <summary>
        /// Before Initialize the id and args are stored unchecked, so an unknown id raised early is
        /// reported only when Initialize replays it.
        /// </summary>
        public void Advice(string joinPointId, params object[] args) {
            if (!_initialized) {
                _bootstrapAdvices.Add(new UnprocessedAdvice(joinPointId, args));
            } else {
                advice(joinPointId, args);
            }
        }
        #endregion

        #region Register Aspect 

        /// <summary>
        /// A new id calls OnRegister, stores the aspect and validates it. With force, an existing
        /// id is overwritten by the new aspect after its OnRegister; the replaced aspect gets no
        /// notice. Without force a duplicate id is logged and ignored.
        /// </summary>
        public void RegisterAspect(IAopAspect aspect, bool force = false) {
            if (null == aspect) {
                logAopError("AOPManager.RegisterAspect() - invalid aspect");
                return;
            }

            if (!_aspects.ContainsKey(aspect.Id)) {
                aspect.OnRegister();
                _aspects.Add(aspect.Id, aspect);
                validateAspectRegistration(aspect);
            } else if (force) {
                aspect.OnRegister();
                _aspects[aspect.Id] = aspect;
                validateAspectRegistration(aspect);
            } else {
                logAopError(string.Format("dublicate aspect with id = <b>{0}</b>", aspect.Id));
            }
        }

        #endregion

        #region Manage Deferred Aspects

        /// <summary>
        /// True only for a non-null aspect whose id currently has an entry in the shared
        /// DeferredAspectsStorage.
        /// </summary>
        public bool IsDeferredMode(IAopAspect aspect) {
            return null != aspect && DeferredAspectsStorage.Instance.IsDeferredAspect(aspect.Id);
        }

        /// <summary>
        /// Turning deferral on creates an empty queue if none exists. Turning it off drains the
        /// queue head first while the aspect is still deferred, so an advice raised by a handler
        /// during the drain is queued for this aspect and then taken by the same loop; afterwards
        /// the entry is removed and normal dispatch resumes.
        /// </summary>
        public void SetDeferredModeState(IAopAspect aspect, bool state) {
            if (state) {
                if (!IsDeferredMode(aspect)) {
                    DeferredAspectsStorage.Instance.SetDeferredModeState(aspect.Id, true);
                }
            } else {
                if (IsDeferredMode(aspect)) {
                    // apply deferred advices
                    while (true) {
                        // Removes and returns the oldest queued advice; null once the queue is
                        // empty, which ends the loop.
                        var advice = DeferredAspectsStorage.Instance.TakeUnprocessedAdvice(aspect.Id);
                        if (null != advice) {
                            string joinPointId = advice.JoinPointId;
                            // The handler is looked up at replay time; a missing definition yields
                            // null, and processAdvice then skips the advice without logging.
                            Action<IAopJoinPoint, object[]> joinPointHandler = _joinPointsDefinitions.ContainsKey(joinPointId)
                                    ? _joinPointsDefinitions[joinPointId].JoinPointHandler
                                    : null;
                            // If the aspect does not implement IAopJoinPoint, the cast yields null
                            // and processAdvice does nothing.
                            processAdvice(aspect as IAopJoinPoint, joinPointId, joinPointHandler, advice.Args, true);
                        } else {
                            break;
                        }
                    }

                    // remove all unprocessed
                    RemoveUnprocessedAdvices(aspect);
                    
                    // Leaves the aspect in normal mode, so later advices are delivered directly.
                    DeferredAspectsStorage.Instance.SetDeferredModeState(aspect.Id, false);
                }
            }
        }

        /// <summary>
        /// With a criterion, drops only the queued advices it matches and the aspect stays
        /// deferred. Without one, drops the aspect's whole storage entry, so queued advices are
        /// discarded and IsDeferredMode becomes false; deferring again needs
        /// SetDeferredModeState(aspect, true).
        /// </summary>
        public void RemoveUnprocessedAdvices(IAopAspect aspect, Predicate<UnprocessedAdvice> removeCreterion = null) {
            if (IsDeferredMode(aspect)) {
                if (null != removeCreterion) {
                    DeferredAspectsStorage.Instance.GetUnprocessedAdvices(aspect.Id).RemoveAll(removeCreterion);
                } else {
                    DeferredAspectsStorage.Instance.RemoveUnprocessedAdvices(aspect.Id);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// An id without a definition or with a null handler is logged and reaches no aspect. The
        /// same args array is passed to every aspect and stored by reference in queued advices, so
        /// a handler that changes it affects later deliveries.
        /// </summary>
        private void advice(string joinPointId, params object[] args) {
            Action<IAopJoinPoint, object[]> joinPointHandler =
                _joinPointsDefinitions.ContainsKey(joinPointId) ? _joinPointsDefinitions[joinPointId].JoinPointHandler : null;
            if (null == joinPointHandler) {
                logAopError(string.Format("<b>{0}</b> - unsupported join point type", joinPointId));
                return;
            }

            foreach (var aspect in _aspects.Values) {
                if (DeferredAspectsStorage.Instance.IsDeferredAspect(aspect.Id)) {
                    DeferredAspectsStorage.Instance.AddUnprocessedAdvice(aspect.Id, new UnprocessedAdvice(joinPointId, args));
                } else {
                    processAdvice(aspect as IAopJoinPoint, joinPointId, joinPointHandler, args, false);
                }
            }
        }

        /// <summary>
        /// Runs only with both a handler and an aspect; listener hooks bracket the handler call,
        /// and deferred tells the aspect whether this is a replay from its queue.
        /// </summary>
        private void processAdvice(
                IAopJoinPoint relativeAspect,
                string joinPointId,
                Action<IAopJoinPoint, object[]> joinPointHandler,
                object[] adviceArgs,
                bool deferred) {
            if (null != joinPointHandler && null != relativeAspect) {
                IAopJoinPointListener joinPointListener = relativeAspect as IAopJoinPointListener;
                if (null != joinPointListener) {
                    joinPointListener.OnBeforeProcessAdvice(joinPointId, adviceArgs, deferred);
                }

                // The handler decides whether this aspect takes part; the generic
                // JoinPointDefinition handler, for example, casts to its TJoinPoint and skips
                // aspects that fail the cast.
                joinPointHandler.Invoke(relativeAspect, adviceArgs);

                if (null != joinPointListener) {
                    joinPointListener.OnAfterProcessAdvice(joinPointId, adviceArgs, deferred);
                }
            }
        }

        /// <summary>
        /// A null collection registers nothing; the locked flag applies to every definition in the
        /// collection.
        /// </summary>
        private void registerJoinPoints(IEnumerable<IAopJoinPointDefinition> joinPoints, bool @lock = false) {
            if (null == joinPoints) {
                return;
            }

            foreach (IAopJoinPointDefinition joinPointDefinition in joinPoints) {
                registerJoinPoint(joinPointDefinition, @lock);
            }
        }

        /// <summary>
        /// Duplicate ids are ignored silently, and the lock is recorded only when the definition is
        /// actually added.
        /// </summary>
        private void registerJoinPoint(IAopJoinPointDefinition joinPointDefinition, bool @lock = false) {
            if (!_joinPointsDefinitions.ContainsKey(joinPointDefinition.JoinPointId)) {
                _joinPointsDefinitions.Add(joinPointDefinition.JoinPointId, joinPointDefinition);

                if (@lock) {
                    _lockedJoinPoints.Add(joinPointDefinition.JoinPointId);
                }
            }
        }

        /// <summary>
        /// Aspects implementing IValidatable validate into a fresh ValidationContext whose results
        /// go to the Unity log; registration stands whatever they report.
        /// </summary>
        private void validateAspectRegistration(IAopAspect aspect) {
            IValidatable validatableAspect = aspect as IValidatable;
            if (null != validatableAspect) {
                ValidationContext context = new ValidationContext();
                validatableAspect.Validate(context);
                context.PrintToUnityLog();
            }

            validateAspectJoinPoints(aspect);
        }

        private void validateAspectJoinPoints(IAopAspect aspect) {
        }

        /// <summary>
        /// The bold and color tags are Unity rich text, so the prefix shows highlighted in the
        /// Unity console.
        /// </summary>
        private void logAopError(string errorLog) {
            Debug.LogErrorFormat("<b><color=#A21818>AOP Error!</color></b> {0}", errorLog);
        }

        #endregion
    }
}
