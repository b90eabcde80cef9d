/*
 * Base class for storages that keep each data object as a string value under a key in a key-value
 * provider. For each definition the subclass gives the key and the target type; it also gives one
 * serializer and one provider for the whole storage. Text serializers have their output stored
 * directly. Stream serializers have their bytes stored as Base64, so every value the provider sees
 * is a string. Load and Save try the text route first, and every failure is logged and turned into
 * null or false.
 */
using System.IO;
using Hive.IO.DataProviders;
using Hive.Serializers;
using UnityEngine;

namespace Hive.IO.Storages
{
  public abstract class CommonKeyValueStorage<TFileDefinition> : IStorage where TFileDefinition : class, IStorageFileDefinition
  {
    #region IStorage

    public abstract string Id { get; }

    #endregion

    /// <summary>
    /// Filled on first use of DataProvider and then reused, so every call on one storage instance
    /// goes to the same provider, even though the subclasses build a new provider on each
    /// GetDataProvider call.
    /// </summary>
    private IKeyValueDataProvider _dataProvider = null;

    protected IKeyValueDataProvider DataProvider
    {
      get { return _dataProvider ?? (_dataProvider = GetDataProvider()); }
    }

    #region Methods and Functions

    protected CommonKeyValueStorage()
    {
    }

    protected abstract string GetKey(TFileDefinition fileDefinition);
    protected abstract System.Type GetDataType(TFileDefinition fileDefinition);
    protected abstract ISerializer GetSerializer();
    protected abstract IKeyValueDataProvider GetDataProvider();

    /// <summary>
    /// Follows the same casting rule as the file-system base: a definition of another type is
    /// logged, or thrown when throwException is true, and null is returned.
    /// </summary>
    protected TFileDefinition GetFileDefinition(IStorageFileDefinition fileDefinition, bool throwException = false)
    {
      TFileDefinition fd = fileDefinition as TFileDefinition;

      if (fd == null)
      {
        string errorString = string.Format("Unsupported file definition type: {0}", fileDefinition.GetType().FullName);

        if (throwException)
        {
          throw new System.InvalidCastException(errorString);
        }
        Debug.LogError(errorString);
      }

      return fd;
    }

    public bool Exists(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = GetFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      // Existence means only that the key is present; the stored value is not checked for being
      // decodable.
      return DataProvider.ContainsKey(GetKey(fd));
    }

    public bool Delete(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = GetFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      // Passes the provider's Remove result through unchanged.
      return DataProvider.Remove(GetKey(fd));
    }

    public object Load(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = GetFileDefinition(fileDefinition);

      if (fd == null)
      {
        return null;
      }

      ISerializer serializer = GetSerializer();
      string dataKey = GetKey(fd);

      object data = null;
      try
      {
        string encodedString = DataProvider[dataKey];

        // A string serializer reads the stored text as it is. Only when the serializer is not an
        // IStringSerializer is the value treated as Base64 of stream output.
        bool loaded = DeserializeAsString(fd, serializer, encodedString, out data)
          || DeserializeAsStream(fd, serializer, encodedString, out data);

        if (!loaded)
        {
          Debug.LogErrorFormat("Unsupported serializer type: {0}", serializer.GetType().FullName);
          return null;
        }
      }
      catch (System.ArgumentNullException ex)
      {
        Debug.LogError("Failed to get data. Key is null");
        Debug.LogException(ex);
        return null;
      }
      catch (System.Collections.Generic.KeyNotFoundException ex)
      {
        Debug.LogErrorFormat("Failed to get data by key {0}", dataKey);
        Debug.LogException(ex);
        return null;
      }
      catch (System.Exception ex)
      {
        Debug.LogErrorFormat("Failed to deserialize object from data by key {0}", dataKey);
        Debug.LogException(ex);
        return null;
      }

      return data;
    }

    private bool DeserializeAsStream(TFileDefinition fd, ISerializer serializer, string encodedString, out object data)
    {
      data = null;

      IStreamSerializer ss = serializer as IStreamSerializer;

      if (ss == null)
      {
        return false;
      }

      // Reverses SerializeAsStream: the Base64 text is decoded to bytes and wrapped in a memory
      // stream for the serializer.
      using (MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(encodedString)))
      {
        data = ss.Deserialize(memoryStream, GetDataType(fd));
      }

      return true;
    }

    private bool DeserializeAsString(TFileDefinition fd, ISerializer serializer, string encodedString, out object data)
    {
      data = null;

      IStringSerializer ss = serializer as IStringSerializer;

      if (ss == null)
      {
        return false;
      }

      data = ss.Deserialize(encodedString, GetDataType(fd));
      return true;
    }

    public bool Save(IStorageFileDefinition fileDefinition, object data)
    {
      TFileDefinition fd = GetFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      ISerializer serializer = GetSerializer();
      string dataKey = GetKey(fd);

      try
      {
        string encodedString = null;
        // The order matches Load, so a value written as plain text is read back as plain text by
        // the same serializer.
        bool saved = SerializeAsString(fd, serializer, out encodedString, data)
          || SerializeAsStream(fd, serializer, out encodedString, data);

        if (saved)
        {
          // The provider is written only after encoding succeeded, so a serialization failure
          // leaves the previous value under the key.
          DataProvider[dataKey] = encodedString;
        }
        else
        {
          Debug.LogErrorFormat("Unsupported serializer type: {0}", serializer.GetType().FullName);
          return false;
        }
      }
      catch (System.ArgumentNullException ex)
      {
        Debug.LogError("Failed to set data. Key is null");
        Debug.LogException(ex);
        return false;
      }
      catch (System.Exception ex)
      {
        Debug.LogErrorFormat("Failed to serialize object. Storage key = {0}", dataKey);
        Debug.LogException(ex);
        return false;
      }

      return true;
    }

    private bool SerializeAsStream(TFileDefinition fd, ISerializer serializer, out string encodedString, object data)
    {
      encodedString = null;

      IStreamSerializer ss = serializer as IStreamSerializer;

      if (ss == null)
      {
        return false;
      }

      using (var memoryStream = new MemoryStream())
      {
        ss.Serialize(memoryStream, data);
        // Base64 lets binary output fit a string-valued store; for example, the three bytes 0x01
        // 0x02 0x03 become "AQID".
        encodedString = System.Convert.ToBase64String(memoryStream.ToArray());
      }

      return true;
    }

    private bool SerializeAsString(TFileDefinition fd, ISerializer serializer, out string encodedString, object data)
    {
      encodedString = null;

      IStringSerializer ss = serializer as IStringSerializer;

      if (ss == null)
      {
        return false;
      }

      encodedString = ss.Serialize(data);
      return true;
    }

    #endregion
  }
}
