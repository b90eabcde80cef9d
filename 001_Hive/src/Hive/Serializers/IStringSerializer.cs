/*
 * A serializer that converts values to strings and back to a requested Type.
 */
using System;

namespace Hive.Serializers
{
    public interface IStringSerializer : ISerializer
    {
        string Serialize(object value);
        object Deserialize(string value, Type type);
    }
}
