/*
 * Builds default storage file ids and definitions from a data type.
 */
using Hive.IO.Storages;
using Hive.IO.Storages.PlatformFileSystem;

namespace Hive.IO.StorageFiles {
    public static class StorageFileUtils {
	    public const string DefaultVersion = "default";
	    
        public static string GenerateDefaultFileId<T>() {
	        // Example: a type named Settings gives "Settings_FileId"; only the short type name is
	        // used, so same-named types in different namespaces share an id.
	        return string.Format("{0}_FileId", typeof(T).Name);
        }

        public static IStorageFileDefinition GenerateDefaultFileDefinition<T>() {
	        return GenerateDefaultFileDefinition<T>(GenerateDefaultFileId<T>());
        }

        public static IStorageFileDefinition GenerateDefaultFileDefinition<T>(string fileId) {
			// The default definition uses native platform file-system scope and keeps the previous
			// copy as a backup.
			return new PlatformFileSystemStorageFileDefinition(fileId, typeof(T), FileSystemStorageScope.Native, BackupMode.KeepPreviousCopy);
		}
    }
}
