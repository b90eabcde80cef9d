/*
 * Migrates older BSON save files into the current per-picture storage, and runs only while the
 * file ColoringLib_FileId.bson exists. It loads three old documents, then rebuilds every
 * coloring's data: state, background, ads shown, unlock flag and paint progress. Each lookup sits
 * in its own try, so a missing node leaves that part at its default. After every coloring is saved
 * and the daily bonus flag is set, all old files and their backups are deleted, so the migration
 * does not run again. It iterates ListColoring, which is why ListColoring.Init calls it after
 * Refresh.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Hive.IO.StorageFiles;
using static Hive.IO.StorageFiles.StorageFileSingleton<PixelArt.GameData>;

namespace PixelArt
{
    public static class ColoringsConverter
    {
        public static void ConvertIfNeed()
        {
            if (!IOHelper.FileExists("ColoringLib_FileId" + ExtFile()))
                return;

            JObject ColoringLib_JSon    = GetJsonObject("ColoringLib_FileId");
            JObject MarketClient_JSon   = GetJsonObject("Market_FileId");
            JObject CompleteItemLib     = GetJsonObject("CompleteItemLib_FileId");

            foreach (var coloring in ListColoring.Get(ColoringFilter.All))
            {
                // Fresh data replaces anything already loaded, so only the migrated values
                // survive.
                coloring.Data = new ColoringData();

                // The JObject indexer returns null for an absent key, which marks the picture as
                // not completed.
                if(CompleteItemLib["Items"][coloring.Id] != null)
                {
                    coloring.Data.State = ColoringState.Completed;
                    var node = CompleteItemLib["Items"][coloring.Id]["Background"];
                    coloring.Data.Background = new Color
                    (
                        node["r"].Value<float>(),node["g"].Value<float>(),node["b"].Value<float>(),node["a"].Value<float>()
                    );
                }
                else
                {
                    // A missing Images, Id or Tags node throws here; the empty catch leaves the
                    // default state.
                    try
                    {
                        foreach (var tag in ColoringLib_JSon["Images"][coloring.Id]["Tags"].Values<string>())
                            if (tag == "MyWork")
                            {
                                coloring.Data.State = ColoringState.InWork;
                                break;
                            }
                    }
                    catch { }
                }

                try
                { 
                    // For example, a limit of 3 with an old RemainingCount of 1 gives 2 shown ads.
                    coloring.Data.CountShownAds = coloring.CountBlockingAds - ColoringLib_JSon["Images"][coloring.Id]["Ads"]["RemainingCount"].Value<int>();

                    var node = MarketClient_JSon["_purchases"]["daily_" + coloring.Id];
                    if (node != null)
                    {
                        coloring.Data.Unlocked = node["_product"]["_isConsumed"].Value<bool>();
                        // Each consumed daily purchase advances DailyBonus.Day by one.
                        if (coloring.Data.Unlocked)
                            Instance.DailyBonus.Day++;
                    }
                }
                catch { }

                try
                {
                    // A null result from ConvertProgress goes through the Progress setter's reset
                    // path.
                    coloring.Progress = ConvertProgress(coloring.Id);
                }
                catch { }
                coloring.Save();   
            }
            try
            {
                var dailyBonusItems = ListColoring.Get(ColoringFilter.BlockingDailyBonus);
                // Boosted is set to the inverse of the old Force12HoursAvalible flag of the first
                // locked daily bonus picture.
                if (dailyBonusItems.Length > 0)
                    Instance.DailyBonus.Boosted = !MarketClient_JSon["_purchases"]["daily_" + dailyBonusItems[0].Id]["Force12HoursAvalible"].Value<bool>();
            }
            catch
            {
                Debug.LogError("Failed to convert data about daily bonus time acceleration");
            }

            // Deleting the ColoringLib file removes the trigger checked at the top of
            // ConvertIfNeed.
            IOHelper.DeleteFile("ColoringLib_FileId" + ExtFile()); IOHelper.DeleteFile("ColoringLib_FileId_bak" + ExtFile());
            IOHelper.DeleteFile("Market_FileId" + ExtFile()); IOHelper.DeleteFile("Market_FileId_bak" + ExtFile());
            IOHelper.DeleteFile("CompleteItemLib_FileId" + ExtFile()); IOHelper.DeleteFile("CompleteItemLib_FileId_bak" + ExtFile());
        }

        /// <summary>
        /// Reads an old progress file laid out as one byte, three Int32 dimensions, an Int32 count
        /// followed by that many four-byte items, an Int32 count followed by that many bytes, one
        /// byte, an Int32 total, and then total UInt32 linear indices. Only the dimensions and the
        /// indices are used.
        /// </summary>
        private static ColoringProgressHistory ConvertProgress(string id)
        {         
            using (var stream = IOHelper.OpenFile("Progress/" + id))
            {   
                if (stream == null)
                    return null;
                ColoringProgressHistory progressHistory = null;
                using (BinaryReader dataReader = new BinaryReader(stream))
                {
                    dataReader.ReadByte();
                  
                    var size = new Vector3Int(dataReader.ReadInt32(), dataReader.ReadInt32(), dataReader.ReadInt32());
                    
                    int count = dataReader.ReadInt32();
                    dataReader.ReadBytes(count * 4);

                    count = dataReader.ReadInt32();
                    dataReader.ReadBytes(count);

                    dataReader.ReadByte();

                    progressHistory = new ColoringProgressHistory(size);

                    var total = dataReader.ReadInt32();
                    for (int i = 0; i < total; i++)
                    {
                        var c = (int)dataReader.ReadUInt32();
                        // The index is taken apart with x varying fastest: for a size of (4,3,2),
                        // c=17 gives z=17/12=1, leaving 5, then y=5/4=1, leaving 1, so x=1.
                        int z = c / (size.x * size.y);
                        c -= z * (size.x * size.y);
                        int y = c / size.x;
                        c -= y * size.x;
                        int x = c;

                        progressHistory.Paint(x, y, z);
                    }
                }
                // The old file is deleted only after a full read; if a read throws, the exception
                // leaves the method before this line.
                IOHelper.DeleteFile("Progress/" + id);
                return progressHistory;
            }
        }
        /// <summary>
        /// Loads the whole BSON document into a JObject for indexing by key.
        /// </summary>
        private static JObject GetJsonObject(string filename)
        {
            using (var stream = IOHelper.OpenFile(filename + ExtFile()))
            using (BsonReader reader = new BsonReader(stream))
            {
                return JObject.Load(reader);
            }
        }

        private static string ExtFile() => ".bson";

    }
}
