/*
 * Adds directory existence, creation and deletion to the flat file operations.
 */
namespace Hive.IO.DataProviders
{
    public interface IHierarhicalFileSystemDataProvider : IFileSystemDataProvider
    {
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void DeleteDirectory(string path);
    }
}
