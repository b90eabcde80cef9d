/*
 * Android variant of the foundation that forwards its work to static methods of a Java class.
 * Awake creates the Java class handle that StartImpl, the storage path getters and
 * ShowApplicationSettingsImpl all use, so Awake must run before any of them. StartImpl sets
 * file-provider authorities and, when present, the application public key from the GooglePlay
 * profile, then calls the native start. LogLevel is the one member that uses a separate Java log
 * class, looked up again on each access.
 */
using UnityEngine;

using AndroidJavaClass = UnityEngine.AndroidJavaClass;

namespace Hive
{
    internal class HiveFoundation_Android : HiveFoundation
    {
        protected override void Awake()
        {
            base.Awake();
            // This is the only place the handle is assigned; a call into the members below before
            // Awake would hit a null handle.
            _foundationClass = new AndroidJavaClass("org.hive.foundation.Foundation");
        }

        protected override void StartImpl()
        {
            var appProfile = AppProfile.GooglePlay;
            _foundationClass.CallStatic("setSharedFileProviderAuthorities", appProfile.GetSharedFilesProviderAuthorities());

            var encodedApplicationPublicKey = appProfile.EncodedApplicationPublicKey;
            // The key is passed to Java only when the profile has one. The value Java returns from
            // getApplicationPublicKey is written back onto the profile for other code to read.
            if (!string.IsNullOrEmpty(encodedApplicationPublicKey))
            {
                _foundationClass.CallStatic("setEncodedApplicationPublicKey", encodedApplicationPublicKey);
                appProfile.ApplicationPublicKey = _foundationClass.CallStatic<string>("getApplicationPublicKey");
            }

            // The native start is called last, after authorities and key are configured.
            _foundationClass.CallStatic("start");
        }

        public override LogLevel LogLevel
        {
            get
            {
                var logClass = new AndroidJavaClass("org.hive.foundation.Log");
                // The Java level is cast straight to the C# enum, so both sides must use the same
                // integer values for each level.
                return (LogLevel)logClass.CallStatic<int>("getLevel");
            }
            set
            {
                var logClass = new AndroidJavaClass("org.hive.foundation.Log");
                logClass.CallStatic("setLevel", (int)value);
            }
        }

        public override string InternalStoragePath
        {
            get
            {
                return _foundationClass.CallStatic<string>("getInternalStoragePath");
            }
        }

        public override string ExternalStoragePath 
        { 
            get
            {
                return _foundationClass.CallStatic<string>("getExternalStoragePath");
            }
        }

        protected override void ShowApplicationSettingsImpl()
        {
            _foundationClass.CallStatic("openApplicationSettings");
        }

        private AndroidJavaClass _foundationClass;
    }
}
