using System;
using Hive.IO.Storages;
using Newtonsoft.Json;

namespace Hive.IO.StorageFiles {
    /// <summary>
    /// Base abstract class for creation singleton instances of any data types.
    /// </summary>
    /// <typeparam name="T">Type of singleton data instance.</typeparam>
    public abstract class StorageFileSingleton<T> : IStorageFileData where T : StorageFileSingleton<T>, new() {
        private static T _instance;

        private IStorageFileDefinition _fileDefinition;

        /// <summary>
        /// Singleton instance reference.
        /// </summary>
        public static T Instance {
            get {
                if (_instance == null) {
                    var fileData = new T();

                    var fileDefinition = fileData.GetFileDefinition() ?? StorageFileUtils.GenerateDefaultFileDefinition<T>();

                    StorageFilesDataManager.Instance.LoadData(fileDefinition, () => {
                        fileData.ResetToDefault();
                        return fileData;
                    });

                    _instance = StorageFilesDataManager.Instance.GetData<T>(fileDefinition);
                    _instance._fileDefinition = fileDefinition;

                    _instance.OnAfterLoad();
                }

                return _instance;
            }
        }

        protected virtual IStorageFileDefinition GetFileDefinition() {
            return null;
        }

#if UNITY_EDITOR
        /// <summary>
        /// Called when run inside Unity Editor to reset file data singleton.
        /// </summary>
        public static void UnityEditorOnly_ResetInstance() {
            _instance = null;
        }
#endif

        /// <summary>
        /// Used for deserializer. Do not use directly.
        /// </summary>
        [JsonProperty("storageFileVersion")]
        public virtual string StorageFileVersion {
            get { return StorageFileUtils.DefaultVersion; }
        }

        /// <summary>
        /// Called after data load.
        /// </summary>
        protected virtual void OnAfterLoad() {}

        /// <summary>
        /// Fill saved data by default values.
        /// </summary>
        public abstract void ResetToDefault();

        /// <summary>
        /// Save data to storage.
        /// </summary>
        public void Save() {
            StorageFilesDataManager.Instance.Save(_fileDefinition);
        }
    }
}
