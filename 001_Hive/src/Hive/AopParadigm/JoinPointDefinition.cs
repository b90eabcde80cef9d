/*
 * Pairs a join point id with the handler that delivers an advice to an aspect. The id is always
 * the simple Name of a type, without its namespace, so equally named types in different namespaces
 * share one id. The non-generic class accepts any handler delegate, while the abstract generic
 * class builds its handler from invoke, which casts the aspect to TJoinPoint and calls
 * invokeListener only when the cast succeeds. AopManager looks definitions up by id and passes
 * each aspect and the advice arguments to the handler.
 */
using System;

namespace Hive.AopParadigm {

    public class JoinPointDefinition : IAopJoinPointDefinition {

        #region Static Methods

        /// <summary>
        /// Type.Name omits the namespace and, for a generic type, carries an arity suffix such as
        /// "List`1".
        /// </summary>
        public static string GetJoinPointId(Type joinPointType) {
            return joinPointType.Name;
        }

        public static string GetJoinPointId<TJoinPoint>() {
            return typeof(TJoinPoint).Name;
        }

        /// <summary>
        /// Creates the join point definition.
        /// </summary>
        /// <returns>The join point definenition.</returns>
        /// <typeparam name="TJoinPoint">The 1st type parameter.</typeparam>
        /// <param name="joinPointHandler">Join point handler.</param>
        public static JoinPointDefinition CreateJoinPointDefenition<TJoinPoint>(Action<IAopJoinPoint, object[]> joinPointHandler) {
            // Same id rule as GetJoinPointId, taken from TJoinPoint.
            return CreateJoinPointDefenition(typeof(TJoinPoint), joinPointHandler);
        }

        /// <summary>
        /// Creates the join point definition.
        /// </summary>
        /// <returns>The join point definenition.</returns>
        /// <param name="joinPointType">Join point type.</param>
        /// <param name="joinPointHandler">Join point handler.</param>
        public static JoinPointDefinition CreateJoinPointDefenition(Type joinPointType, Action<IAopJoinPoint, object[]> joinPointHandler) {
            // The handler is stored as given; a null handler makes AopManager report the join
            // point as unsupported.
            return new JoinPointDefinition(GetJoinPointId(joinPointType), joinPointHandler);
        }
        #endregion

        #region Constructors

        public JoinPointDefinition(string joinPointId, Action<IAopJoinPoint, object[]> joinPointHandler) {
            JoinPointId = joinPointId;
            JoinPointHandler = joinPointHandler;
        }

        #endregion

        #region Props

        /// <summary>
        /// Join point id from IAopJoinPoint
        /// </summary>
        public string JoinPointId {
            get;
            protected set;
        }

        /// <summary>
        /// Handler from adviceHandlers
        /// </summary>
        /// <value>The join point handler.</value>
        public Action<IAopJoinPoint, object[]> JoinPointHandler {
            get;
            protected set;
        }
        #endregion
    }

    /// <summary>
    /// Join point definiton
    /// </summary>
    public abstract class JoinPointDefinition<TJoinPoint> : IAopJoinPointDefinition
        where TJoinPoint : class {

        #region Props

        private string _joinPointId;
        /// <summary>
        /// The name of TJoinPoint interface
        /// </summary>
        public string JoinPointId {
            // Computed on first read and cached in _joinPointId.
            get { return _joinPointId ?? (_joinPointId = JoinPointDefinition.GetJoinPointId<TJoinPoint>()); }
        }


        private Action<IAopJoinPoint, object[]> _joinPointHandler;
        /// <summary>
        /// Handler from adviceHandlers
        /// </summary>
        public Action<IAopJoinPoint, object[]> JoinPointHandler {
            // Cached so every read returns the same delegate instance.
            get { return _joinPointHandler ?? (_joinPointHandler = invoke); }
        }

        #endregion

        #region Constructors
        protected JoinPointDefinition() {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The class constraint on TJoinPoint allows the as-cast; aspects that are not TJoinPoint
        /// are skipped without error.
        /// </summary>
        protected void invoke(IAopJoinPoint listener, object[] args) {
            TJoinPoint joinListener = listener as TJoinPoint;
            if (null != joinListener) {
                invokeListener(joinListener, args);
            }
        }

        #endregion

        /// <summary>
        /// Subclasses unpack args and call the matching TJoinPoint member on the listener.
        /// </summary>
        protected abstract void invokeListener(TJoinPoint listener, object[] args);
    }
}
