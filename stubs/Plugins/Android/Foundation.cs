// Stand-in for the Java class org.hive.foundation.Foundation of the Hive Android plug-in: keeps the
// file-provider authorities, makes no application key, and gives storage folders under
// Application.persistentDataPath (created on request).
using System.IO;
using UnityEngine;

namespace org.hive.foundation
{
    [JavaClass("org.hive.foundation.Foundation")]
    public static class Foundation
    {
        static Foundation()
        {
            PlayerLoop.Resetting += () => FileProviderAuthorities = null;
        }

        internal static string FileProviderAuthorities { get; private set; }

        public static void setSharedFileProviderAuthorities(string authorities)
        {
            FileProviderAuthorities = authorities;
        }

        public static void setEncodedApplicationPublicKey(string encodedKey)
        {
            // No key is made from it here.
        }

        public static string getApplicationPublicKey()
        {
            return null;
        }

        public static void start()
        {
            Debug.Log("Foundation: started");
        }

        public static string getInternalStoragePath()
        {
            return DataFolder("Internal");
        }

        public static string getExternalStoragePath()
        {
            return DataFolder("External");
        }

        public static void openApplicationSettings()
        {
            Debug.Log("Foundation: application settings opened");
        }

        internal static string DataFolder(string name)
        {
            var path = Path.Combine(Application.persistentDataPath, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A path in the folder (created) for a new file: prefix_001.ext, then _002 and so on.</summary>
        internal static string NewFile(string folder, string prefix, string extension)
        {
            Directory.CreateDirectory(folder);
            for (int i = 1; ; i++)
            {
                var path = Path.Combine(folder, prefix + "_" + i.ToString("000") + extension);
                if (!File.Exists(path))
                    return path;
            }
        }
    }
}
