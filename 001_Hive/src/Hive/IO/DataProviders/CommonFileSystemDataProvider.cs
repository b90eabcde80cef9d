/*
 * Maps each file-system provider operation directly onto the matching System.IO File or Directory
 * call, passing paths through unchanged, so any exception from those calls reaches the caller.
 */
using System.IO;

namespace Hive.IO.DataProviders
{
    /// <summary>
    /// Implements basic functionality of IFileSystemDataProvider based on System.IO functions.
    /// </summary>
    public class CommonFileSystemDataProvider : IHierarhicalFileSystemDataProvider
    {
        public CommonFileSystemDataProvider()
        {
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public Stream CreateFile(string path)
        {
            // File.Create overwrites an existing file, and the caller owns the returned stream and
            // must dispose it.
            return File.Create(path);
        }

        public Stream OpenFile(string path)
        {
            return File.OpenRead(path);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public void CopyFile(string src, string dst)
        {
            // Neither File.Copy nor File.Move here is asked to overwrite, so both throw if the
            // destination already exists.
            File.Copy(src, dst);
        }

        public void MoveFile(string src, string dst)
        {
            File.Move(src, dst);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public void DeleteDirectory(string path)
        {
            // The recursive flag removes all files and subdirectories as well.
            Directory.Delete(path, true);
        }
    }
}
