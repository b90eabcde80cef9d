using System;
using Hive.IO.Storages;

namespace Hive.IO.StorageFiles {
    /// <summary>
    /// Wrapper for create single instance for each data type.
    /// </summary>
    /// <remarks>
    /// Useful for scripts, where is no singleton data class.
    /// </remarks>
    /// <typeparam name="TData">Type of stored data.</typeparam>
    public class StorageFileWrapper<TData> where TData : class, IStorageFileData, new() {
   
        private IStorageFileDefinition _fileDefinition;

        public StorageFileWrapper() {
            initialize(StorageFileUtils.GenerateDefaultFileDefinition<TData>());
        }

        public StorageFileWrapper(string fileId) {
            initialize(StorageFileUtils.GenerateDefaultFileDefinition<TData>(fileId));
        }

        public StorageFileWrapper(IStorageFileDefinition fileDefinition) {
            initialize(fileDefinition);
        }

        public StorageFileWrapper(TData defaultData) {
            initialize(StorageFileUtils.GenerateDefaultFileDefinition<TData>(), defaultData);
        }

        public StorageFileWrapper(string fileId, TData defaultData) {
            initialize(StorageFileUtils.GenerateDefaultFileDefinition<TData>(fileId), defaultData);
        }

        public StorageFileWrapper(IStorageFileDefinition fileDefinition, TData defaultData) {
            initialize(fileDefinition, defaultData);
        }

        private void initialize(IStorageFileDefinition fileDefinition) {
            var defaultData = new TData();
            defaultData.ResetToDefault();

            initialize(fileDefinition, defaultData);
        }

#if UNITY_EDITOR
        /// <summary>
        /// Called when run inside Unity Editor to reset file data instance and try to load it again or create a new.
        /// </summary>
        public static void UnityEditorOnly_ResetInstance(StorageFileWrapper<TData> instance, string fileId) {
            if (instance == null || string.IsNullOrEmpty(fileId))
                return; 

            var fileDefinition = instance._fileDefinition ?? StorageFileUtils.GenerateDefaultFileDefinition<TData>(fileId);

            StorageFilesDataManager.Instance.UnloadData(fileDefinition);

            var defaultData = new TData();
            defaultData.ResetToDefault();

            instance.initialize(fileDefinition, defaultData);
        }
#endif

        private void initialize(IStorageFileDefinition fileDefinition, TData defaultData) {
            _fileDefinition = fileDefinition ?? StorageFileUtils.GenerateDefaultFileDefinition<TData>();

            StorageFilesDataManager.Instance.LoadData(_fileDefinition, () => defaultData);
            Data = StorageFilesDataManager.Instance.GetData<TData>(_fileDefinition);
        }

        public TData Data { get; protected set; }

        public void Save() {
            StorageFilesDataManager.Instance.Save(_fileDefinition);
        }
    }
}
