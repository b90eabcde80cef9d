namespace Hive.IO.DataProviders
{
    /// <summary>
    /// Marker of a storage data provider.
    /// </summary>
    public interface IDataProvider
    {
    }
}
