using System;
using System.Collections.Generic;
using UnityEngine;
using Hive.IO.Storages;

namespace Hive.IO.StorageFiles {

    /// <summary>
    /// Contains all storage files data objects and manages them. Provides methods fot manual storage files managing after any application launch.
    /// </summary>
    /// <remarks>
    /// Singleton.
    /// </remarks>
    public class StorageFilesDataManager {

        #region Singleton
        private static StorageFilesDataManager _instance;

        private StorageFilesDataManager() { }

        public static StorageFilesDataManager Instance {
            get {
                if (_instance == null) {
                    _instance = new StorageFilesDataManager();

                    HiveFoundation.Instance.LatePause += _instance.onApplicationPause;
                }

                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Contains loaded stored data. Key is storageFileId.
        /// </summary>
        private Dictionary<string, IStorageFileData> _filesDatas = new Dictionary<string, IStorageFileData>();

        /// <summary>
        /// Is the storage file data loaded.
        /// </summary>
        public bool IsDataLoaded(IStorageFileDefinition fileDefinition) {
            return fileDefinition != null && IsDataLoaded(fileDefinition.FileId);
        }

        /// <summary>
        /// Is the storage file data loaded.
        /// </summary>
        public bool IsDataLoaded(string storageFileId) {
            return !string.IsNullOrEmpty(storageFileId) && _filesDatas.ContainsKey(storageFileId);
        }

        /// <summary>
        /// Load storage file data object.
        /// </summary>
        /// <param name="fileDefinition">Storage file definition.</param>
        /// <param name="defaultDataFunc">This function generates default storage file data.</param>
        /// <param name="force">Replace currently loaded data if exist.</param>
        /// <remarks>
        /// If default data generator func refers to an unavailable data, the loading fails with return value - false.
        /// If contained data for current storageFileId exist and parameter force is set to false, the fuction return false.
        /// </remarks>
        /// <returns>Is the data loaded.</returns>
        public bool LoadData(IStorageFileDefinition fileDefinition, Func<IStorageFileData> defaultDataFunc, bool force = false) {
	        if (!StoragesManager.Instance.IsFileRegistered(fileDefinition))
		        StoragesManager.Instance.RegisterFileDefinition(fileDefinition);
	        
            return LoadData(fileDefinition.FileId, defaultDataFunc, force);
        }

        /// <summary>
        /// Load storage file data object.
        /// </summary>
        /// <param name="storageFileId">Unique storage file id and a key to contained storage data dictionary.</param>
        /// <param name="defaultDataFunc">This function generates default storage file data.</param>
        /// <param name="force">Replace currently loaded data if exist.</param>
        /// <remarks>
        /// If default data generator func refers to an unavailable data, the loading fails with return value - false.
        /// If contained data for current storageFileId exist and parameter force is set to false, the fuction return false.
        /// </remarks>
        /// <returns>Is the data loaded.</returns>
        public bool LoadData(string storageFileId, Func<IStorageFileData> defaultDataFunc, bool force = false) {
            var processLoad = !_filesDatas.ContainsKey(storageFileId) || force;

            if (processLoad && StoragesManager.Instance.IsFileRegistered(storageFileId)) {
                var loadedData = (IStorageFileData)StoragesManager.Instance.LoadFile(storageFileId) ?? defaultDataFunc();
                if (loadedData != null) {
                    if (_filesDatas.ContainsKey(storageFileId)) {
                        _filesDatas[storageFileId] = loadedData;
                    } else {
                        _filesDatas.Add(storageFileId, loadedData);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns currently loaded storage file data value.
        /// </summary>
        public TData GetData<TData>(IStorageFileDefinition fileDefinition) where TData : class, IStorageFileData {
            return GetData(fileDefinition) as TData;
        }

        /// <summary>
        /// Returns currently loaded storage file data value.
        /// </summary>
        public TData GetData<TData>(string storageFileId) where TData : class, IStorageFileData {
            return GetData(storageFileId) as TData;
        }

        /// <summary>
        /// Returns currently loaded data value.
        /// </summary>
        public IStorageFileData GetData(IStorageFileDefinition fileDefinition) {
            return fileDefinition != null ? GetData(fileDefinition.FileId) : null;
        }

        /// <summary>
        /// Returns currently loaded data value.
        /// </summary>
        public IStorageFileData GetData(string storageFileId) {
            return !string.IsNullOrEmpty(storageFileId) && _filesDatas.ContainsKey(storageFileId) ? _filesDatas[storageFileId] : null;
        }

        /// <summary>
        /// Release storage file data reference.
        /// </summary>
        /// <remarks>
        /// Data should not be released in most of the cases.
        /// </remarks>
        /// <param name="fileDefinition">Storage file definition.</param>
        /// <returns>Is the data released.</returns>
        public bool UnloadData(IStorageFileDefinition fileDefinition) {
            if (fileDefinition != null)
                return UnloadData(fileDefinition.FileId);

            return false;
        }

        /// <summary>
        /// Release storage file data reference.
        /// </summary>
        /// <remarks>
        /// Data should not be released in most of the cases.
        /// </remarks>
        /// <param name="storageFileId">Unique storage file id and a key to contained storage data dictionary.</param>
        /// <returns>Is the data released.</returns>
        public bool UnloadData(string storageFileId) {
            if (!string.IsNullOrEmpty(storageFileId) && _filesDatas.ContainsKey(storageFileId)) {
                _filesDatas.Remove(storageFileId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unload data from loaded data dictionary, release storage file data references and delete this data from storage datastores.
        /// </summary>
        /// <remarks>
        /// Use this function very carefully.
        /// </remarks>
        public void UnloadAndDeleteAllFiles() {
            _filesDatas.Clear();

            StoragesManager.Instance.DeleteAllFiles();
        }

        /// <summary>
        /// Save currently loaded data.
        /// </summary>
        /// <param name="fileDefinition">Storage file definition.</param>
        public void Save(IStorageFileDefinition fileDefinition) {
            if (fileDefinition != null)
                Save(fileDefinition.FileId);
        }

        /// <summary>
        /// Save currently loaded data.
        /// </summary>
        /// <param name="storageFileId">Unique storage file id and a key to contained storage data dictionary.</param>
        public void Save(string storageFileId) {
            if (_filesDatas.ContainsKey(storageFileId)) {
                if (!StoragesManager.Instance.SaveFile(storageFileId, _filesDatas[storageFileId]))
                    Debug.LogErrorFormat("Error! StorageFilesDataManager.Save() - storage file save error : fileId = '{0}'", storageFileId);
            } else
                Debug.LogErrorFormat("Error! StorageFilesDataManager.Save() - file not loaded : fileId = '{0}'", storageFileId);
        }

        /// <summary>
        /// Save all loaded data.
        /// </summary>
        public void SaveAll() {
            foreach (var storageFileId in _filesDatas.Keys) {
                if (!StoragesManager.Instance.SaveFile(storageFileId, _filesDatas[storageFileId]))
                    Debug.LogErrorFormat("Error! StorageFilesDataManager.SaveAll() - storage file save error : fileId = '{0}'", storageFileId);
            }
        }

        #region private

        private void onApplicationPause() {
            SaveAll();
        }

        #endregion
    }
}
