/*
 * Base class for storages that keep each data object in its own file. A subclass supplies four
 * things for each file definition: the path, the target type, the serializer and the data
 * provider. Each public operation (Exists, Delete, Load, Save) follows the same steps: cast the
 * incoming definition to the subclass's type, fetch a provider, resolve the path, then act. If
 * either lookup fails it logs and returns false or null. Save and Load use the stream route when
 * the serializer is an IStreamSerializer and fall back to text for an IStringSerializer; they
 * catch every exception, so callers only ever see the result value.
 */
using System.IO;
using Hive.IO.DataProviders;
using Hive.Serializers;
using UnityEngine;

namespace Hive.IO.Storages
{
  /// <summary>
  /// TFileDefinition must be a reference type so that the as-casts in the Retrive helpers can yield
  /// null for a definition that belongs to another storage.
  /// </summary>
  public abstract class CommonFileSystemStorage<TFileDefinition> : IStorage where TFileDefinition : class, IStorageFileDefinition
  {
    #region IStorage

    public abstract string Id { get; }

    #endregion

    protected CommonFileSystemStorage()
    {
    }

    #region Methods and Functions

    protected abstract string GetPath(TFileDefinition fileDefinition);
    protected abstract System.Type GetDataType(TFileDefinition fileDefinition);
    protected abstract ISerializer GetSerializer(TFileDefinition fileDefinition);
    protected abstract IFileSystemDataProvider GetDataProvider(TFileDefinition fileDefinition);

    /// <summary>
    /// Casts the definition to the subclass's type. On a mismatch it logs the error, or throws
    /// InvalidCastException when throwException is true; otherwise it returns null, which every
    /// caller treats as failure.
    /// </summary>
    protected TFileDefinition RetriveFileDefinition(IStorageFileDefinition fileDefinition, bool throwException = false)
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

    /// <summary>
    /// Asks the subclass for a provider. A null result is logged or thrown in the same way as in
    /// RetriveFileDefinition, and null is returned.
    /// </summary>
    protected IFileSystemDataProvider RetriveDataProvider(TFileDefinition fileDefinition, bool throwException = false)
    {
      IFileSystemDataProvider dp = GetDataProvider(fileDefinition);

      if (dp == null)
      {
        string errorString = string.Format("Failed to retruve data provider for file definition type: {0}", fileDefinition.GetType().FullName);

        if (throwException)
        {
          throw new System.InvalidCastException(errorString);
        }
        Debug.LogError(errorString);
      }

      return dp;
    }

    /// <summary>
    /// Runs both lookups in order and reports success only when both give non-null values. dp is
    /// preset to null so it is assigned even when the definition cast fails first.
    /// </summary>
    protected bool RetriveFileDefinitionAndDataProvider(
      IStorageFileDefinition fileDefinition,
      out TFileDefinition fd,
      out IFileSystemDataProvider dp,
      bool throwException = false
    )
    {
      dp = null;

      fd = RetriveFileDefinition(fileDefinition, throwException);
      if (fd == null)
      {
        return false;
      }

      dp = RetriveDataProvider(fd, throwException);
      if (dp == null)
      {
        return false;
      }

      return true;
    }

    public virtual bool Exists(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = RetriveDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      string path = GetPath(fd);

      return dp.FileExists(path);
    }

    public virtual bool Delete(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = RetriveDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      string path = GetPath(fd);

      // The result says whether a file was there, so deleting a missing file yields false rather
      // than an error.
      bool fileExists = dp.FileExists(path);

      if (fileExists)
      {
        dp.DeleteFile(path);
      }

      return fileExists;
    }

    public virtual object Load(IStorageFileDefinition fileDefinition)
    {
      TFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return null;
      }

      IFileSystemDataProvider dp = RetriveDataProvider(fd);

      if (dp == null)
      {
        return null;
      }

      string path = GetPath(fd);

      return Load(fd, dp, path);
    }

    public virtual bool Save(IStorageFileDefinition fileDefinition, object data)
    {
      TFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = RetriveDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      string path = GetPath(fd);

      return Save(fd, dp, path, data);
    }

    /// <summary>
    /// Opens the file with the provider's CreateFile and writes the serialized object into it.
    /// SerializeAsString is only reached through the || when the serializer is not an
    /// IStreamSerializer. An IOException is reported as a save failure and any other exception as a
    /// serialization failure; both return false.
    /// </summary>
    protected bool Save(TFileDefinition fd, IFileSystemDataProvider dp, string path, object data)
    {
      if (fd == null || dp == null)
      {
        return false;
      }

      ISerializer serializer = GetSerializer(fd);

      try
      {
        bool saved = false;
        using (Stream stream = dp.CreateFile(path))
        {
          saved = SerializeAsStream(fd, serializer, stream, data) || SerializeAsString(fd, serializer, stream, data);
        }

        // Neither serializer interface matched, so nothing was written through the opened stream.
        if (!saved)
        {
          Debug.LogErrorFormat("Unsupported serializer type: {0}", serializer.GetType().FullName);
          return false;
        }
      }
      catch (IOException ex)
      {
        Debug.LogErrorFormat("Failed to save file {0}", path);
        Debug.LogException(ex);
        return false;
      }
      catch (System.Exception ex)
      {
        Debug.LogErrorFormat("Failed to serialize object to file {0}", path);
        Debug.LogException(ex);
        return false;
      }

      return true;
    }

    private bool SerializeAsStream(TFileDefinition fd, ISerializer serializer, Stream stream, object data)
    {
      IStreamSerializer ss = serializer as IStreamSerializer;

      if (ss == null)
      {
        return false;
      }

      ss.Serialize(stream, data);
      return true;
    }

    private bool SerializeAsString(TFileDefinition fd, ISerializer serializer, Stream stream, object data)
    {
      IStringSerializer ss = serializer as IStringSerializer;

      if (ss == null)
      {
        return false;
      }

      // The writer uses its default UTF-8 encoding, and disposing it flushes the text into the
      // stream before the caller's using block ends.
      using (var streamWriter = new StreamWriter(stream))
      {
        string encodedString = ss.Serialize(data);
        streamWriter.Write(encodedString);
      }

      return true;
    }

    /// <summary>
    /// Mirror of Save. A missing file is checked before opening and yields null without any log.
    /// Failures to open or to deserialize are logged and also yield null, so a null result does not
    /// tell absence apart from a broken file.
    /// </summary>
    protected object Load(TFileDefinition fd, IFileSystemDataProvider dp, string path)
    {
      if (fd == null || dp == null || !dp.FileExists(path))
      {
        return null;
      }

      ISerializer serializer = GetSerializer(fd);

      object data = null;
      try
      {
        bool loaded = false;
        using (Stream stream = dp.OpenFile(path))
        {
          loaded = DeserializeAsStream(fd, serializer, stream, out data) || DeserializeAsString(fd, serializer, stream, out data);
        }

        if (!loaded)
        {
          Debug.LogErrorFormat("Unsupported serializer type: {0}", serializer.GetType().FullName);
          return null;
        }
      }
      catch (IOException ex)
      {
        Debug.LogErrorFormat("Failed to load file {0}", path);
        Debug.LogException(ex);
        return null;
      }
      catch (System.Exception ex)
      {
        Debug.LogErrorFormat("Failed to deserialize object from file {0}", path);
        Debug.LogException(ex);
        return null;
      }

      return data;
    }

    private bool DeserializeAsStream(TFileDefinition fd, ISerializer serializer, Stream stream, out object data)
    {
      data = null;

      IStreamSerializer ss = serializer as IStreamSerializer;

      if (ss == null)
      {
        return false;
      }

      // The subclass's data type tells the serializer which object type to build.
      data = ss.Deserialize(stream, GetDataType(fd));
      return true;
    }

    private bool DeserializeAsString(TFileDefinition fd, ISerializer serializer, Stream stream, out object data)
    {
      data = null;

      IStringSerializer ss = serializer as IStringSerializer;

      if (ss == null)
      {
        return false;
      }

      // Reads the whole file as text before handing it to the serializer, so string serializers
      // always see the complete content.
      using (var streamReader = new StreamReader(stream))
      {
        string encodedString = streamReader.ReadToEnd();
        data = ss.Deserialize(encodedString, GetDataType(fd));
      }

      return true;
    }

    #endregion
  }
}
