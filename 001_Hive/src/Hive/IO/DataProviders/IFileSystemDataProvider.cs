/*
 * Flat file operations keyed by path: an existence check, create or open as a Stream, delete, and
 * copy or move from src to dst.
 */
using System.IO;

namespace Hive.IO.DataProviders
{
    public interface IFileSystemDataProvider : IDataProvider
    {
        bool FileExists(string path);
        Stream CreateFile(string path);
        Stream OpenFile(string path);
        void DeleteFile(string path);
        void CopyFile(string src, string dst);
        void MoveFile(string src, string dst);
    }
}
