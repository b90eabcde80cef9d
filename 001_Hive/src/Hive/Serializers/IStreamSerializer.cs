/*
 * A serializer that writes values to a Stream and reads them back as a given Type.
 */
using System;
using System.IO;

namespace Hive.Serializers
{
    public interface IStreamSerializer : ISerializer
    {
        void Serialize(Stream stream, object value);
        object Deserialize(Stream stream, Type type);
    }
}
