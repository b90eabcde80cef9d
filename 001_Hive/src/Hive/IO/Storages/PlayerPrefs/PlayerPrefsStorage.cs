/*
 * JSON key-value storage backed by PlayerPrefsDataProvider and keyed by the definition's
 * PlayerPrefsKey. The factory methods build a new provider and serializer on each call, but the
 * base class keeps the first provider for every later call on this instance.
 */
using Hive.IO.DataProviders;
using Hive.Serializers;

namespace Hive.IO.Storages.PlayerPrefs
{
  public class PlayerPrefsStorage : CommonKeyValueStorage<PlayerPrefsStorageFileDefinition>
  {
    #region IStorage

    public const string ID = "PlayerPrefs_StorageId";

    public override string Id { get { return ID; } }

    #endregion

    public PlayerPrefsStorage() { }

    protected override IKeyValueDataProvider GetDataProvider()
    {
      return new PlayerPrefsDataProvider();
    }
    protected override ISerializer GetSerializer()
    {
      return new NewtonsoftJsonSerializer();
    }
    protected override string GetKey(PlayerPrefsStorageFileDefinition fileDefinition)
    {
      return fileDefinition.PlayerPrefsKey;
    }
    protected override System.Type GetDataType(PlayerPrefsStorageFileDefinition fileDefinition)
    {
      return fileDefinition.DataType;
    }
  }
}
