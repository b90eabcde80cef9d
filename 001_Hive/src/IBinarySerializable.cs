/*
 * Contract for binary self-serialization; Deserialize's version defaults to -1 when none is given.
 */
using System.IO;

public interface IBinarySerializable
{
  void Serialize(BinaryWriter writer);

  void Deserialize(BinaryReader reader, int version = -1);
}
