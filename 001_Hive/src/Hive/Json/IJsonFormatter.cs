using System.IO;

namespace Hive.Json
{
    /// <summary>
    /// Writes a JSON node to a stream and reads one back.
    /// </summary>
    public interface IJsonFormatter
    {
        void Serialize(Stream stream, JsonNode node);
        JsonNode Deserialize(Stream stream);
    }
}
