/*
 * Contract for types that write themselves into, and read themselves from, a JsonNode.
 */
using Hive.Json;

public interface IJsonSerializable
{
  void Serialize(JsonNode node);

  void Deserialize(JsonNode node);
}
