/*
 * Gives lazy, cached access to the single profile asset stored in Resources under ResourcePath,
 * and exposes its serialized identity fields read-only. Name comes from the AppProfileEntry
 * attribute on the concrete subclass.
 */
using System;
using UnityEngine;

namespace Hive.Application
{
    /// <summary>
    /// Application profile: the app's identity and its per-platform settings, loaded once from the
    /// "AppProfile" asset in Resources.
    /// </summary>
    public abstract class AppProfile : ScriptableObject
    {
        public const string ResourcePath = "AppProfile";

        private static AppProfile _instance;

        [SerializeField]
        private string _identifier;

        [SerializeField]
        private string _bundleId;

        [SerializeField]
        private string _productName;

        [SerializeField]
        private string _productVersion;

        public static AppProfile Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Load asks for AppProfile, so an asset of any subclass stored at this path
                    // qualifies. If none is found this throws, and _instance stays null, so the
                    // next get tries the load again.
                    _instance = Resources.Load<AppProfile>(ResourcePath);
                    if (_instance == null)
                        throw new InvalidOperationException("App profile asset '" + ResourcePath + "' not found in Resources");
                }
                return _instance;
            }
        }

        public string Identifier
        {
            get { return _identifier; }
        }

        /// <summary>
        /// Display name of the profile kind, from its AppProfileEntry attribute.
        /// </summary>
        public string Name
        {
            get
            {
                // GetType() is the concrete subclass, so the attribute is read from that type.
                // Without the attribute the plain type name is used, e.g. a class Foo with no
                // attribute gives "Foo".
                var entry = (AppProfileEntryAttribute)Attribute.GetCustomAttribute(GetType(), typeof(AppProfileEntryAttribute));
                return entry != null ? entry.Name : GetType().Name;
            }
        }

        public string BundleId
        {
            get { return _bundleId; }
        }

        public string ProductName
        {
            get { return _productName; }
        }

        public string ProductVersion
        {
            get { return _productVersion; }
        }
    }
}
