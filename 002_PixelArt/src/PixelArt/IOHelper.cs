/*
 * Files of the game's storage folder (HiveFoundation's internal storage path), named by paths
 * relative to it. OpenFile gives null for a missing file; CreateFile makes the folders and
 * truncates an existing file.
 */
using System.IO;
using Hive;

namespace PixelArt
{
    public static class IOHelper
    {
        public static bool FileExists(string path)
        {
            return File.Exists(FullPath(path));
        }

        public static Stream OpenFile(string path)
        {
            var fullPath = FullPath(path);
            if (!File.Exists(fullPath))
                return null;
            return new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        public static Stream CreateFile(string path)
        {
            var fullPath = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            return new FileStream(fullPath, FileMode.Create, FileAccess.Write);
        }

        public static void DeleteFile(string path)
        {
            var fullPath = FullPath(path);
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }

        private static string FullPath(string path)
        {
            return Path.Combine(HiveFoundation.Instance.InternalStoragePath, path);
        }
    }
}
