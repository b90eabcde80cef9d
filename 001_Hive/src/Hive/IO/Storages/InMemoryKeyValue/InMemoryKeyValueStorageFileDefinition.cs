/*
 * Describes one in-memory entry by its key and the type to deserialize into. The key doubles as
 * FileId, and StorageId points to InMemoryKeyValueStorage.
 */
using System;

namespace Hive.IO.Storages.InMemoryKeyValue
{
  public class InMemoryKeyValueStorageFileDefinition : IStorageFileDefinition
  {
    public readonly string Key;
    public readonly System.Type DataType;

    public InMemoryKeyValueStorageFileDefinition(string key, System.Type dataType)
    {
      // Null or empty keys are rejected here, so the storage never receives one.
      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key", "Argument 'key' cannot be null or empty");
      }

      if (dataType == null)
      {
        throw new ArgumentNullException("dataType");
      }

      Key = key;
      DataType = dataType;
    }

    #region IStorageFileDefinition

    public string FileId { get { return Key; } }
    public string StorageId { get { return InMemoryKeyValueStorage.ID; } }

    #endregion
  }
}
