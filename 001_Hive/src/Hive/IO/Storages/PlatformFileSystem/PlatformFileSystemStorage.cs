/*
 * File-system storage that writes BSON files through CommonFileSystemDataProvider. It resolves
 * each definition's path against a scope root and forces the .bson extension. The base operations
 * are overridden to follow the definition's backup mode. With KeepPreviousCopy, a save writes a
 * temp replica first and then rotates the current file into a backup; a load falls back to the
 * backup; a delete removes all three replicas. Overloads taking a FileReplicaType act on one
 * replica directly. These overrides call GetDataProvider instead of the base's
 * RetriveDataProvider.
 */
using System.IO;
using Hive.IO.DataProviders;
using Hive.Serializers;

namespace Hive.IO.Storages.PlatformFileSystem
{
  public class PlatformFileSystemStorage : CommonFileSystemStorage<PlatformFileSystemStorageFileDefinition>
  {
    #region IStorage

    public const string ID = "PlatformFileSystem_StorageId";

    public override string Id { get { return ID; } }

    #endregion 

    public PlatformFileSystemStorage() { }

    protected override System.Type GetDataType(PlatformFileSystemStorageFileDefinition fileDefinition)
    {
      return fileDefinition.DataType;
    }

    protected override ISerializer GetSerializer(PlatformFileSystemStorageFileDefinition fileDefinition)
    {
      return new NewtonsoftBsonSerializer();
    }

    protected override IFileSystemDataProvider GetDataProvider(PlatformFileSystemStorageFileDefinition fileDefinition)
    {
      return new CommonFileSystemDataProvider();
    }

    /// <summary>
    /// Scope None uses the path as given, External prefixes ExternalStoragePath, and Native or any
    /// unlisted value prefixes InternalStoragePath. The extension is then replaced, so
    /// "saves/progress.json" and "saves/progress" both become "saves/progress.bson" under the
    /// chosen root.
    /// </summary>
    protected override string GetPath(PlatformFileSystemStorageFileDefinition fileDefinition)
    {
      string path = null;
      switch (fileDefinition.Scope)
      {
        case FileSystemStorageScope.None:
          path = fileDefinition.Path;
          break;
        case FileSystemStorageScope.Native:
          path = Path.Combine(HiveFoundation.Instance.InternalStoragePath, fileDefinition.Path);
          break;
        case FileSystemStorageScope.External:
          path = Path.Combine(HiveFoundation.Instance.ExternalStoragePath, fileDefinition.Path);
          break;
        default:
          path = Path.Combine(HiveFoundation.Instance.InternalStoragePath, fileDefinition.Path);
          break;
      }

      return Path.ChangeExtension(path, "bson");
    }

    /// <summary>
    /// Replica paths insert a postfix before the extension, in the same directory. A base of
    /// "root/progress.bson" gives "root/progress_bak.bson" for Backup and "root/progress_tmp.bson"
    /// for Temp. Replica types not listed throw NotSupportedException.
    /// </summary>
    private string GetPath(PlatformFileSystemStorageFileDefinition fileDefinition, FileReplicaType replicaType)
    {
      string basePath = GetPath(fileDefinition);

      string postfix = null;
      switch (replicaType)
      {
        case FileReplicaType.Current:
          return basePath; // Return base path quickly as other cases add a postfix to the base.
        case FileReplicaType.Backup:
          postfix = "bak";
          break;
        case FileReplicaType.Temp:
          postfix = "tmp";
          break;
        default:
          throw new System.NotSupportedException(string.Format("file replica type '{0}' is not supported", replicaType));
      }

      return (replicaType == FileReplicaType.Current)
        ? basePath
        : string.Format(
            "{0}_{1}{2}",
            Path.Combine(Path.GetDirectoryName(basePath), Path.GetFileNameWithoutExtension(basePath)),
            postfix,
            Path.GetExtension(basePath)
          );
    }

    public bool Exists(IStorageFileDefinition fileDefinition, FileReplicaType replicaType)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      string path = GetPath(fd, replicaType);

      return dp.FileExists(path);
    }

    /// <summary>
    /// With KeepPreviousCopy the data counts as present when either the current or the backup
    /// replica exists, which matches Load's fallback; the temp replica is not checked.
    /// </summary>
    public override bool Exists(IStorageFileDefinition fileDefinition)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      switch (fd.BackupMode)
      {
        case BackupMode.Disabled:
          return dp.FileExists(GetPath(fd));
        case BackupMode.KeepPreviousCopy:
          if (dp.FileExists(GetPath(fd, FileReplicaType.Current)))
          {
            return true;
          }
          if (dp.FileExists(GetPath(fd, FileReplicaType.Backup)))
          {
            return true;
          }
          return false;
        default:
          throw new System.NotSupportedException(string.Format("Backup mode '{0}' is not supported", fd.BackupMode));
      }
    }

    /// <summary>
    /// Deletes a single replica and returns true once the provider call returns, whether or not the
    /// file was there; this differs from the base Delete.
    /// </summary>
    public bool Delete(IStorageFileDefinition fileDefinition, FileReplicaType replicaType)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      string path = GetPath(fd, replicaType);

      dp.DeleteFile(path);

      return true;
    }

    /// <summary>
    /// Returns true without checking whether anything existed. In KeepPreviousCopy mode the temp
    /// replica is removed as well, so a temp file left by a save that stopped before its final move
    /// does not outlive the data.
    /// </summary>
    public override bool Delete(IStorageFileDefinition fileDefinition)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      switch (fd.BackupMode)
      {
        case BackupMode.Disabled:
          dp.DeleteFile(GetPath(fd));
          return true;
        case BackupMode.KeepPreviousCopy:
          dp.DeleteFile(GetPath(fd, FileReplicaType.Current));
          dp.DeleteFile(GetPath(fd, FileReplicaType.Backup));
          dp.DeleteFile(GetPath(fd, FileReplicaType.Temp));
          return true;
        default:
          throw new System.NotSupportedException(string.Format("Backup mode '{0}' is not supported", fd.BackupMode));
      }
    }

    public object Load(IStorageFileDefinition fileDefinition, FileReplicaType replicaType)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return null;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return null;
      }

      return Load(fd, dp, GetPath(fd, replicaType));
    }

    /// <summary>
    /// The base Load returns null both for a missing file and for one that fails to deserialize, so
    /// in KeepPreviousCopy mode either case falls back to the backup replica.
    /// </summary>
    public override object Load(IStorageFileDefinition fileDefinition)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return null;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return null;
      }

      switch (fd.BackupMode)
      {
        case BackupMode.Disabled:
          return Load(fd, dp, GetPath(fd));
        case BackupMode.KeepPreviousCopy:
          object data = Load(fd, dp, GetPath(fd, FileReplicaType.Current));
          if (data == null)
          {
            data = Load(fd, dp, GetPath(fd, FileReplicaType.Backup));
          }
          return data;
        default:
          throw new System.NotSupportedException(string.Format("Backup mode '{0}' is not supported", fd.BackupMode));
      }
    }

    public override bool Save(IStorageFileDefinition fileDefinition, object data)
    {
      PlatformFileSystemStorageFileDefinition fd = RetriveFileDefinition(fileDefinition);

      if (fd == null)
      {
        return false;
      }

      IFileSystemDataProvider dp = GetDataProvider(fd);

      if (dp == null)
      {
        return false;
      }

      switch (fd.BackupMode)
      {
        case BackupMode.Disabled:
          return Save(fd, dp, GetPath(fd), data);
        case BackupMode.KeepPreviousCopy:
          string filePath = GetPath(fd, FileReplicaType.Current);
          string tempFilePath = GetPath(fd, FileReplicaType.Temp);
          string backupFilePath = GetPath(fd, FileReplicaType.Backup);

          // The new data goes to the temp replica first. If that write fails, the current and
          // backup files are untouched and false is returned.
          if (!Save(fd, dp, tempFilePath, data))
          {
            return false;
          }

          // Rotation: the old backup is dropped, the current file (if any) becomes the backup,
          // then the temp file becomes current. On the first save there is no current file, so
          // only the temp move happens and no backup exists yet.
          dp.DeleteFile(backupFilePath);
          if (dp.FileExists(filePath))
          {
            dp.MoveFile(filePath, backupFilePath);
          }
          dp.MoveFile(tempFilePath, filePath);

          return true;
        default:
          throw new System.NotSupportedException(string.Format("Backup mode '{0}' is not supported", fd.BackupMode));
      }
    }
  }
}
