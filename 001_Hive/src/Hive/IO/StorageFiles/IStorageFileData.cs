/*
 * A storage file payload that can reset itself to its default values.
 */
namespace Hive.IO.StorageFiles
{
    public interface IStorageFileData
    {
        void ResetToDefault();
    }
}
