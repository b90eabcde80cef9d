/*
 * Describes one player-preferences entry by its key and target type. The key serves as FileId, and
 * StorageId routes the definition to PlayerPrefsStorage.
 */
using System;

namespace Hive.IO.Storages.PlayerPrefs
{
  public class PlayerPrefsStorageFileDefinition : IStorageFileDefinition
  {
    public readonly string PlayerPrefsKey;
    public readonly System.Type DataType;

    public PlayerPrefsStorageFileDefinition(string key, System.Type dataType)
    {
      // Null or empty keys throw here, so GetKey in PlayerPrefsStorage never returns one.
      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key", "Argument 'key' cannot be null or empty");
      }

      if (dataType == null)
      {
        throw new ArgumentNullException("dataType");
      }

      PlayerPrefsKey = key;
      DataType = dataType;
    }

    #region IStorageFileDefinition

    public string FileId { get { return PlayerPrefsKey; } }
    public string StorageId { get { return PlayerPrefsStorage.ID; } }

    #endregion
  }
}
