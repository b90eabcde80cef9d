/*
 * Key-value storage that keeps JSON text in an InMemoryKeyValueDataProvider under the definition's
 * Key. Because the base class caches the provider after first use, all calls on one instance share
 * the same provider, and each new instance builds its own.
 */
using Hive.IO.DataProviders;
using Hive.Serializers;

namespace Hive.IO.Storages.InMemoryKeyValue
{
  public class InMemoryKeyValueStorage : CommonKeyValueStorage<InMemoryKeyValueStorageFileDefinition>
  {
    #region IStorage

    /// <summary>
    /// InMemoryKeyValueStorageFileDefinition.StorageId returns this constant, which is how
    /// StoragesManager routes those definitions here.
    /// </summary>
    public const string ID = "InMemoryKeyValue_StorageId";

    public override string Id { get { return ID; } }

    #endregion

    public InMemoryKeyValueStorage() { }

    protected override IKeyValueDataProvider GetDataProvider()
    {
      return new InMemoryKeyValueDataProvider();
    }
    protected override ISerializer GetSerializer()
    {
      return new NewtonsoftJsonSerializer();
    }
    protected override string GetKey(InMemoryKeyValueStorageFileDefinition fileDefinition)
    {
      return fileDefinition.Key;
    }
    protected override System.Type GetDataType(InMemoryKeyValueStorageFileDefinition fileDefinition)
    {
      return fileDefinition.DataType;
    }
  }
}
