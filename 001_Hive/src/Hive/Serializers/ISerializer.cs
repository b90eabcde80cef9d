namespace Hive.Serializers
{
    /// <summary>
    /// Marker of a serializer; storages pick the stream or string form it implements.
    /// </summary>
    public interface ISerializer
    {
    }
}
