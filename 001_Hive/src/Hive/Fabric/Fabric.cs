/*
 * Abstract base for a component whose start and simulate-crash actions come from subclasses, with
 * a lazily created static instance and a one-time start. Instance requires HiveFoundation to be
 * started, then gets or creates a component under the fixed name, of the Fabric_Dummy type, whose
 * methods do nothing and report no support. Run calls StartImpl and sets the started flag only if
 * it does not throw, so a failure leaves Run callable again. SimulateCrash does nothing before a
 * successful start.
 */
using System;
using Hive;
using UnityEngine;

//========================================

namespace Hive.Fabric
{
    public abstract class Fabric : MonoBehaviourWrapper
    {
        #region Private Members

        protected abstract void StartImpl(global::FabricExtension settings);
        protected abstract void SimulateCrashImpl();

        internal static Fabric Instance
        {
            get
            {
                if (_instance == null)
                {
                    HiveFoundation.AssertStarted();

                    // The created component is the dummy type, so Supported is false and the
                    // implementation calls are no-ops.
                    _instance = FoundationBase.GetExtensionComponentInstance<Fabric_Dummy>(UNIQUE_NAME);
                }
                return _instance;
            }
        }

        #endregion

        //-------------------------------------
        
        #region Public Members

        protected static Fabric _instance;
        protected abstract bool SupportedImpl { get; }
        /// <summary>
        /// Goes through Instance, so reading it also requires HiveFoundation to be started.
        /// </summary>
        public static bool Supported { get { return Instance.SupportedImpl; } }
        private static bool _started = false;
        public static bool Started { get { return _started; } }

        private static string UNIQUE_NAME = "HiveFabric";

        internal static void Run(global::FabricExtension settings)
        {
            // Calls after a successful start are ignored.
            if (_started)
                return;
            try
            {
                Instance.StartImpl(settings);
                _started = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; _started stays false.
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Returns true when the started state equals value; otherwise it throws if throwError is
        /// set, with a message for the side of start the call was made on, and returns false if
        /// not. Example: AssertStarted(true, false) before start returns false.
        /// </summary>
        internal static bool AssertStarted(bool value, bool throwError)
        {
            if (value == _started)
                return true;
            else if (throwError)
                throw new InvalidOperationException(_started ? "It's not permitted to call this method after SDK has been started" : 
                                                              "It's not permitted to call this method before SDK has been started");
            return false;
        }

        /// <summary>
        ///     Simulate crash
        /// </summary>
        public static void SimulateCrash()
        {
            // Called in its quiet form, so a call before start returns without error.
            if (!AssertStarted(true, false))
                return;
            Instance.SimulateCrashImpl();
        }

        #endregion
    }

    //--------------------------------
    
    internal class Fabric_Dummy : Fabric
    {
        #region Fabric implementation
        protected override bool SupportedImpl { get { return false; } }
        protected override void StartImpl(global::FabricExtension settings) { }
        protected override void SimulateCrashImpl() { }
        #endregion
    }
}
