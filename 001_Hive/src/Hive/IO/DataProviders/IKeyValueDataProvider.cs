namespace Hive.IO.DataProviders
{
    /// <summary>
    /// Key-value store of encoded strings used by the key-value storages.
    /// </summary>
    public interface IKeyValueDataProvider : IDataProvider
    {
        bool ContainsKey(string key);
        bool Remove(string key);
        bool TryGetValue(string key, out string value);
        string this[string key] { get; set; }
        void Save();
    }
}
