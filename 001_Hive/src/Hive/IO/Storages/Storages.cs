/*
 * A storage identified by Id checks, loads, saves and deletes files described by definitions, and
 * each definition carries a file id and a storage id. Save and Delete return a bool.
 */
namespace Hive.IO.Storages
{
    public interface IStorage
    {
        string Id { get; }
        bool Exists(IStorageFileDefinition fileDefinition);
        object Load(IStorageFileDefinition fileDefinition);
        bool Save(IStorageFileDefinition fileDefinition, object data);
        bool Delete(IStorageFileDefinition fileDefinition);
    }

    public interface IStorageFileDefinition
    {
        string FileId { get; }
        string StorageId { get; }
    }

}
