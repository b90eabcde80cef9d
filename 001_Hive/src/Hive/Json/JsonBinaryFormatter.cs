/*
 * Writes and reads a node's underlying token as BSON through Newtonsoft.Json, leaving the caller's
 * stream open both when writing and when reading.
 */
using System.IO;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;

namespace Hive.Json
{
    /// <summary>
    /// Stores JSON nodes as BSON.
    /// </summary>
    public class JsonBinaryFormatter : IJsonFormatter
    {
        public void Serialize(Stream stream, JsonNode node)
        {
            var writer = new BsonWriter(stream) { CloseOutput = false };
            node.Token.WriteTo(writer);
            writer.Flush();
        }

        public JsonNode Deserialize(Stream stream)
        {
            var reader = new BsonReader(stream) { CloseInput = false };
            // Wrap turns a BSON null root into a null result and an object root into a JsonObject.
            return JsonNode.Wrap(JToken.ReadFrom(reader));
        }
    }
}
