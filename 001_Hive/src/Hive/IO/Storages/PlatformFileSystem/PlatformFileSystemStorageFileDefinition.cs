/*
 * Fixed description of one file for PlatformFileSystemStorage. It holds a path, the type to
 * deserialize into, the scope root and the backup mode. The path doubles as FileId, and StorageId
 * routes the definition to PlatformFileSystemStorage, which appends the scope root and replaces
 * the extension when it builds the real path.
 */
using System;
using UnityEngine;

namespace Hive.IO.Storages.PlatformFileSystem
{
  public class PlatformFileSystemStorageFileDefinition : IStorageFileDefinition
  {
    public readonly string Path;
    public readonly FileSystemStorageScope Scope;
    public readonly BackupMode BackupMode;
    public readonly System.Type DataType;

    /// <summary>
    /// By default the file goes under internal storage and keeps a backup copy of the previous
    /// save.
    /// </summary>
    public PlatformFileSystemStorageFileDefinition(
      string path,
      System.Type dataType,
      FileSystemStorageScope scope = FileSystemStorageScope.Native,
      BackupMode backupMode = BackupMode.KeepPreviousCopy)
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new ArgumentNullException("path", "Argument 'path' cannot be null or empty");
      }

      if (dataType == null)
      {
        throw new ArgumentNullException("dataType");
      }

      // Scope None is accepted with only a warning; the storage then uses the path without any
      // root prefix.
      if (scope == FileSystemStorageScope.None)
      {
        Debug.LogWarningFormat("A scope is not specified for the file '{0}'. You have to specify it for multi-platform support.", path);
      }

      Path = path;
      Scope = scope;
      DataType = dataType;
      this.BackupMode = backupMode;
    }

    #region IStorageFileDefinition

    public string FileId { get { return Path; } }
    public string StorageId { get { return PlatformFileSystemStorage.ID; } }

    #endregion
  }
}
