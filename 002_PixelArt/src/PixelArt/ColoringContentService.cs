/*
 * Stores per-picture byte sets through IOHelper as files whose path joins the picture Id with a
 * DataSet name, next to one JSON configs file. Init seeds storage from Unity Resources. It copies
 * the configs file only when it is missing, then copies each config's model only when that model
 * is missing, so files already in storage are kept. Get returns null for an absent file, and
 * Coloring turns that null into default data or empty progress. Set replaces a whole file with the
 * given bytes.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

namespace PixelArt
{
    public static class ColoringContentService
    {
        public enum DataSet
        {
            Model,    // original data
            Progress, // progress data [model point id]
            Data
        }

        /// <summary>
        /// These paths are inside Unity Resources, where they are loaded as TextAssets.
        /// </summary>
        const string ResourcesPathModels = "Library/VoxelModels/";
        const string ResourcesPathConfig = "Library/Configs";

        const string StoragePathConfig = "Configs";    

        public static void Init()
        {
            if (!IOHelper.FileExists(StoragePathConfig))
                CopyResourcesToStorage(ResourcesPathConfig, StoragePathConfig);

            // Configs are read from the storage copy, so after the first run that copy decides
            // which models get seeded.
            var configs = GetConfigs();
            foreach (var conf in configs)
            {          
                // For an Id "abc" this gives "abc/Model", the same path that Get and Set build for
                // DataSet.Model.
                var path = Path.Combine(conf.Id, DataSet.Model.ToString());
                if (IOHelper.FileExists(path))
                    continue;
                var resPath = Path.Combine(ResourcesPathModels, conf.Id);
                CopyResourcesToStorage(resPath, path);
            }
        }

        public static ColoringConfigs GetConfigs()
        {
            // The empty list is replaced by the deserialized result.
            ColoringConfigs configs = new ColoringConfigs();
            using (var stream = IOHelper.OpenFile(StoragePathConfig))
            using (var reader = new StreamReader(stream))
            {
                configs = JsonConvert.DeserializeObject<ColoringConfigs>(reader.ReadToEnd());
            }
            return configs;
        }

        public static bool  Exists(string id, DataSet dataSet)
        {
            var path = Path.Combine(id, dataSet.ToString());
            return IOHelper.FileExists(path);
        }

        internal static void Delete(string id, DataSet dataSet)
        {
            var path = Path.Combine(id, dataSet.ToString());
            IOHelper.DeleteFile(path);
        }

        public static void Set(string id, DataSet dataSet, byte[] value)
        {
            var path = Path.Combine(id, dataSet.ToString());
            using (var stream = IOHelper.CreateFile(path))
            {
                stream.Write(value, 0, value.Length);
            }           
        }

        public static byte[] Get(string id, DataSet dataSet)
        {
            var path = Path.Combine(id, dataSet.ToString());     
            using (var stream = IOHelper.OpenFile(path))
            {
                // A null stream is treated as no stored data.
                if (stream == null)
                    return null;
                using (var reader = new BinaryReader(stream))
                {
                    // Reads the whole file in one call; the length is cast to int.
                    return reader.ReadBytes((int)stream.Length);
                }
            }
        }

        /// <summary>
        /// Writes the configs with DataConverter rather than JSON.
        /// </summary>
        private static void SetConfigs(ColoringConfigs configs)
        {
            var result = DataConverter.ToBytes(configs);
            using (var stream = IOHelper.CreateFile(StoragePathConfig))
            {
                stream.Write(result, 0, result.Length);
            }
        }

        private static void CopyResourcesToStorage(string from, string to)
        {
            // The resource's raw bytes are written to storage unchanged.
            var bytes = Resources.Load<TextAsset>(from).bytes;
            using (var stream = IOHelper.CreateFile(to))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
