/*
 * Process-wide registry that sends save, load, delete and existence calls to the storage named by
 * a definition's StorageId. It starts with the file-system, player-preferences and in-memory
 * storages already registered; more storages, or replacements, can be added by Id. File
 * definitions can also be registered by FileId, so callers can pass a plain string id. Each string
 * overload looks up the definition and forwards to the definition overload. Unknown storages or
 * ids are logged and give false or null rather than throwing.
 */
using System.Collections.Generic;
using Hive.IO.Storages;
using Hive.IO.Storages.InMemoryKeyValue;
using Hive.IO.Storages.PlatformFileSystem;
using Hive.IO.Storages.PlayerPrefs;
using UnityEngine;

namespace Hive.IO.StorageFiles
{
  public class StoragesManager
  {
    /// <summary>
    /// Keyed by IStorage.Id. A definition whose StorageId is missing here cannot be saved, loaded,
    /// deleted or checked.
    /// </summary>
    private Dictionary<string, IStorage> _storages;
    /// <summary>
    /// Keyed by FileId alone, so definitions of different storages that share an id text, such as a
    /// player-preferences key and an in-memory key, collide here.
    /// </summary>
    private Dictionary<string, IStorageFileDefinition> _filesDefinitions;

    private static StoragesManager _instance = null;

    private StoragesManager()
    {
      _storages = new Dictionary<string, IStorage>()
      {
        { PlatformFileSystemStorage.ID, new PlatformFileSystemStorage() },
        { PlayerPrefsStorage.ID, new PlayerPrefsStorage() },
        { InMemoryKeyValueStorage.ID, new InMemoryKeyValueStorage() }
      };

      _filesDefinitions = new Dictionary<string, IStorageFileDefinition>();
    }

    /// <summary>
    /// A new Id is added. An existing Id is replaced only when force is true; otherwise the call
    /// logs, returns false and keeps the registered storage.
    /// </summary>
    public bool RegisterStorage(IStorage storage, bool force = false)
    {
      if (!_storages.ContainsKey(storage.Id))
      {
        _storages.Add(storage.Id, storage);
      }
      else if (force)
      {
        _storages[storage.Id] = storage;
      }
      else
      {
        Debug.LogErrorFormat(
          "Failed to register a storage with id = '{0}' because another storage with same id is already registered.", 
          storage.Id
        );
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same add-or-replace rule as RegisterStorage, keyed by FileId.
    /// </summary>
    public bool RegisterFileDefinition(IStorageFileDefinition fileDefinition, bool force = false)
    {
      if (!_filesDefinitions.ContainsKey(fileDefinition.FileId))
      {
        _filesDefinitions.Add(fileDefinition.FileId, fileDefinition);
      }
      else if (force)
      {
        _filesDefinitions[fileDefinition.FileId] = fileDefinition;
      }
      else
      {
        Debug.LogErrorFormat(
          "Failed to register a storage file definition with id = '{0}' because another one with same id is already registered.", 
          fileDefinition.FileId
        );
        return false;
      }

      return true;
    }

    /// <summary>
    /// Created on first access and then kept. Because the constructor is private, this property is
    /// the only way to get a manager.
    /// </summary>
    public static StoragesManager Instance
    {
      get { return _instance ?? (_instance = new StoragesManager()); }
    }

    public bool IsFileRegistered(IStorageFileDefinition fileDefinition)
    {
      return IsFileRegistered(fileDefinition.FileId);
    }

    public bool IsFileRegistered(string fileId)
    {
      return _filesDefinitions.ContainsKey(fileId);
    }

    /// <summary>
    /// The storage's own Save decides success; the manager only adds the not-registered case.
    /// </summary>
    public bool SaveFile(IStorageFileDefinition fileDefinition, object data)
    {
      if (_storages.ContainsKey(fileDefinition.StorageId))
      {
        return _storages[fileDefinition.StorageId].Save(fileDefinition, data);
      }
      else
      {
        Debug.LogErrorFormat("Failed to save file (id = '{0}') because storage with id = '{1}' is not registered", fileDefinition.FileId, fileDefinition.StorageId);
      }

      return false;
    }

    public bool SaveFile(string fileId, object data)
    {
      // An unregistered id gives a null definition, which the branch below logs.
      IStorageFileDefinition fileDefinition = _filesDefinitions.ContainsKey(fileId) ? _filesDefinitions[fileId] : null;
      if (fileDefinition != null)
      {
        return SaveFile(fileDefinition, data);
      }
      else
      {
        Debug.LogErrorFormat("Failed to save file with id = '{0}' because it's not registered", fileId);
      }

      return false;
    }

    public object LoadFile(IStorageFileDefinition fileDefinition)
    {
      if (_storages.ContainsKey(fileDefinition.StorageId))
      {
        return _storages[fileDefinition.StorageId].Load(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to load file (id = '{0}') because storage with id = '{1}' is not registered", fileDefinition.FileId, fileDefinition.StorageId);
      }

      return null;
    }

    public object LoadFile(string fileId)
    {
      IStorageFileDefinition fileDefinition = _filesDefinitions.ContainsKey(fileId) ? _filesDefinitions[fileId] : null;
      if (fileDefinition != null)
      {
        return LoadFile(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to load file with id = '{0}' because it's not registered", fileId);
      }

      return null;
    }

    /// <summary>
    /// Casts the untyped result. A failed load gives null, which stays null for a reference T but
    /// throws NullReferenceException when unboxed to a value-type T; a mismatched type throws
    /// InvalidCastException.
    /// </summary>
    public T LoadFile<T>(IStorageFileDefinition fileDefinition)
    {
      return (T)LoadFile(fileDefinition);
    }

    public T LoadFile<T>(string fileId)
    {
      return (T)LoadFile(fileId);
    }

    public bool DeleteFile(IStorageFileDefinition fileDefinition)
    {
      if (_storages.ContainsKey(fileDefinition.StorageId))
      {
        return _storages[fileDefinition.StorageId].Delete(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to delete file (id = '{0}') because storage with id = '{1}' is not registered", fileDefinition.FileId, fileDefinition.StorageId);
      }

      return false;
    }

    public bool DeleteFile(string fileId)
    {
      IStorageFileDefinition fileDefinition = _filesDefinitions.ContainsKey(fileId) ? _filesDefinitions[fileId] : null;
      if (fileDefinition != null)
      {
        return DeleteFile(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to delete file with id = '{0}' because it's not registered", fileId);
      }

      return false;
    }

    /// <summary>
    /// Only files whose definitions are registered are deleted. The registrations stay, so the same
    /// ids can be saved again afterwards.
    /// </summary>
    public void DeleteAllFiles()
    {
      foreach (var kvp in _filesDefinitions)
      {
        if (kvp.Value != null)
        {
          DeleteFile(kvp.Value);
        }
      }
    }

    /// <summary>
    /// The result comes from the storage's own Exists, so for file-system definitions with a backup
    /// it also counts a backup replica.
    /// </summary>
    public bool FileExists(IStorageFileDefinition fileDefinition)
    {
      if (_storages.ContainsKey(fileDefinition.StorageId))
      {
        return _storages[fileDefinition.StorageId].Exists(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to check existence of file (id = '{0}') because storage with id = '{1}' is not registered", fileDefinition.FileId, fileDefinition.StorageId);
      }

      return false;
    }

    public bool FileExists(string fileId)
    {
      IStorageFileDefinition fileDefinition = _filesDefinitions.ContainsKey(fileId) ? _filesDefinitions[fileId] : null;
      if (fileDefinition != null)
      {
        return FileExists(fileDefinition);
      }
      else
      {
        Debug.LogErrorFormat("Failed to check existence of file with id = '{0}' because it's not registered", fileId);
      }

      return false;
    }
  }
}
