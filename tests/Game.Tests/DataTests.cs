/*
 * Tests the coloring library, its saved progress, lock rules, the conversion of old save files,
 * the daily bonus, game settings and localized labels, each on TestWorld. Most tests start with
 * ListColoring.Init and read pictures by id or by filter. Restart followed by Init or
 * GameData.Instance checks that what was saved is read back. The legacy test writes old BSON files
 * and binary progress files into the internal storage path before Init, so that Init finds and
 * converts them.
 */
using System;
using System.IO;
using System.Linq;
using Hive;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using PixelArt;
using SmartLocalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : TestWorld
    {
        /// <summary>
        /// Reads HiveFoundation.Instance each time, so it gives the current instance's path.
        /// </summary>
        private static string Storage
        {
            get { return HiveFoundation.Instance.InternalStoragePath; }
        }

        /// <summary>
        /// Select keeps the order, so filter results are compared in the order the library returns
        /// them.
        /// </summary>
        private static string[] Ids(Coloring[] colorings)
        {
            return colorings.Select(c => c.Id).ToArray();
        }

        [Fact]
        public void InitCopiesTheLibraryIntoStorageOnceAndFiltersIt()
        {
            ListColoring.Init();

            Assert.True(File.Exists(Path.Combine(Storage, "Configs")));
            Assert.True(File.Exists(Path.Combine(Storage, "Heart", "Model")));
            // The seven ids seen in these asserts are the four gallery pictures, Gift and Star
            // behind the daily bonus, and Flower_Tutorial, which shows up here only through its
            // Nature tag.
            Assert.Equal(7, ListColoring.Get(ColoringFilter.All).Length);
            Assert.Equal(new[] { "Heart", "Crown", "Mushroom", "Duck" }, Ids(ListColoring.Get(ColoringFilter.Gallery)));
            Assert.Empty(ListColoring.Get(ColoringFilter.MyWorks));
            Assert.Equal(new[] { "Gift", "Star" }, Ids(ListColoring.Get(ColoringFilter.BlockingDailyBonus)));
            Assert.Equal(new[] { "Flower_Tutorial", "Mushroom" }, Ids(ListColoring.GetByTag("Nature")));
        }

        [Fact]
        public void PaintedProgressIsSavedAndReadBackAfterARestart()
        {
            ListColoring.Init();
            var heart = ListColoring.GetById("Heart");
            // The model is 3 by 3 by 2, so it has 18 voxels; Paint(2, 0, 0) marks just one of
            // them.
            Assert.Equal(new Vector3Int(3, 3, 2), heart.Model.Size);
            heart.Progress.Paint(2, 0, 0);
            heart.Data.State = ColoringState.InWork;
            // Saved explicitly before Restart; the painted voxel and the InWork state are then
            // expected to come back.
            ListColoring.Save();

            Restart();
            ListColoring.Init();
            heart = ListColoring.GetById("Heart");
            Assert.True(heart.Progress.IsPainted(2, 0, 0));
            Assert.False(heart.Progress.IsPainted(0, 0, 0));
            Assert.Equal(new[] { "Heart" }, Ids(ListColoring.Get(ColoringFilter.MyWorks)));

            // Clearing progress is expected to drop Heart from MyWorks at once, with no save or
            // restart.
            heart.ClearProgress();
            Assert.Empty(ListColoring.Get(ColoringFilter.MyWorks));
        }

        [Fact]
        public void LocksOpenByPremiumUnlockDailyUnlockAndWatchedAds()
        {
            ListColoring.Init();
            var crown = ListColoring.GetById("Crown");
            var gift = ListColoring.GetById("Gift");
            var mushroom = ListColoring.GetById("Mushroom");
            Assert.Equal(ColoringType.Premium, crown.Type);
            Assert.True(gift.IsLockedDailyBonus);
            Assert.Equal(2, mushroom.CountRemainingAds);

            // Setting the saved Unlocked flag directly is expected to turn a Premium picture into
            // Common.
            crown.Data.Unlocked = true;
            gift.UnlockDailyBonus();
            // One watched ad takes the remaining count from 2 to 1.
            mushroom.ShownAds();

            Assert.Equal(ColoringType.Common, crown.Type);
            Assert.False(gift.IsLockedDailyBonus);
            // Once unlocked, Gift is expected in the Gallery filter.
            Assert.Contains("Gift", Ids(ListColoring.Get(ColoringFilter.Gallery)));
            Assert.Equal(1, mushroom.CountRemainingAds);
        }

        [Fact]
        public void LegacySavesAreConvertedIntoTheNewStateAndThenDeleted()
        {
            // Made first because File.Create in WriteLegacyProgress throws if the Progress folder
            // does not exist.
            Directory.CreateDirectory(Path.Combine(Storage, "Progress"));
            // Old library save: Heart tagged MyWork, and ads left per picture. Mushroom starts
            // with 2 ads, so RemainingCount 1 is expected to read back as 2 − 1 = 1 shown ad.
            WriteBson("ColoringLib_FileId", new JObject(new JProperty("Images", new JObject(
                new JProperty("Heart", new JObject(new JProperty("Tags", new JArray("MyWork")), new JProperty("Ads", new JObject(new JProperty("RemainingCount", 0))))),
                new JProperty("Mushroom", new JObject(new JProperty("Tags", new JArray()), new JProperty("Ads", new JObject(new JProperty("RemainingCount", 1))))),
                new JProperty("Gift", new JObject(new JProperty("Tags", new JArray()), new JProperty("Ads", new JObject(new JProperty("RemainingCount", 0)))))))));
            // Old market save with a consumed daily_Gift purchase, expected to leave Gift unlocked
            // and the daily bonus on day 1.
            WriteBson("Market_FileId", new JObject(new JProperty("_purchases", new JObject(
                new JProperty("daily_Gift", new JObject(new JProperty("_product", new JObject(new JProperty("_isConsumed", true))), new JProperty("Force12HoursAvalible", true)))))));
            // Old completed-item save with a background colour, expected to mark Crown Completed
            // with that colour.
            WriteBson("CompleteItemLib_FileId", new JObject(new JProperty("Items", new JObject(
                new JProperty("Crown", new JObject(new JProperty("Background", new JObject(new JProperty("r", 0f), new JProperty("g", 0.5f), new JProperty("b", 1f), new JProperty("a", 1f)))))))));
            // Only Heart's progress is checked: index 11 is expected to read back as voxel (2, 0,
            // 1), which fits x + 3·y + 9·z = 2 + 0 + 9 for the 3 by 3 by 2 size.
            WriteLegacyProgress("Heart", 11u);
            WriteLegacyProgress("Crown", 0u);

            ListColoring.Init();

            Assert.Equal(ColoringState.Completed, ListColoring.GetById("Crown").Data.State);
            Assert.Equal(new Color(0f, 0.5f, 1f, 1f), ListColoring.GetById("Crown").Data.Background);
            Assert.Equal(ColoringState.InWork, ListColoring.GetById("Heart").Data.State);
            Assert.True(ListColoring.GetById("Heart").Progress.IsPainted(2, 0, 1));
            Assert.Equal(1, ListColoring.GetById("Mushroom").CountShownAds);
            Assert.False(ListColoring.GetById("Gift").IsLockedDailyBonus);
            Assert.Equal(1, GameData.Instance.DailyBonus.Day);
            // After Init, no file matching *_FileId*.bson may remain unless its name contains
            // GameData.
            Assert.DoesNotContain(Directory.GetFiles(Storage, "*_FileId*.bson"), f => !f.Contains("GameData"));
            Assert.False(File.Exists(Path.Combine(Storage, "Progress", "Heart")));
        }

        [Fact]
        public void DailyImageUnlocksAtTwoTheNextDayAndBoostTakesTwelveHoursOnce()
        {
            ListColoring.Init();
            FirstUse(typeof(DailyBonus));

            Assert.Equal("Gift", DailyBonus.Id);
            // Unlock starts at 14:00 on the next day. One boost moves it twelve hours earlier, to
            // 02:00, and the second call is expected to change nothing.
            Assert.Equal(DateTime.Now.Date.AddDays(1).AddHours(14), GameData.Instance.DailyBonus.TimeUnlock);
            DailyBonus.BoostUnlock();
            DailyBonus.BoostUnlock();
            Assert.Equal(DateTime.Now.Date.AddDays(1).AddHours(2), GameData.Instance.DailyBonus.TimeUnlock);

            // InitNext is expected to unlock Gift, move to Star on day 2 and clear the boost flag.
            DailyBonus.InitNext();
            Assert.False(ListColoring.GetById("Gift").IsLockedDailyBonus);
            Assert.Equal("Star", DailyBonus.Id);
            Assert.Equal(2, DailyBonus.Day);
            Assert.False(DailyBonus.Boosted);
        }

        [Fact]
        public void GameDataStartsWithItsDefaultsAndSurvivesARestart()
        {
            // Default before anything is written: sound effects on.
            Assert.True(GameData.Instance.SfxEnabled);
            bool? premium = null;
            // The change handler is expected to have fired with true by the time of the assert
            // below.
            GameData.Instance.OnPremiumAccountChanged += value => premium = value;
            GameData.Instance.PremiumAccount = true;
            GameData.Instance.BoosterBombCount = 3;
            GameData.Instance.Save();
            Assert.True(premium);

            Restart();
            Assert.True(GameData.Instance.PremiumAccount);
            Assert.Equal(3, GameData.Instance.BoosterBombCount);
        }

        [Fact]
        public void LocalizedLabelShowsItsKeysTextAndFollowsALanguageChange()
        {
            var label = new GameObject("label").AddComponent<TextLabel>();
            var localized = label.gameObject.AddComponent<Localized>();
            localized.LocalizationKey = "DailyBonus.Notification";
            // The English text is expected as soon as the key is set, with no further call.
            Assert.Equal("Your daily picture is ready to color!", label.Text);

            // The existing label is expected to update on the language change without its key
            // being set again.
            LanguageManager.Instance.ChangeLanguage("ru-RU");
            Assert.Equal("Ваша картинка дня готова к раскрашиванию!", label.Text);
        }

        /// <summary>
        /// The old version's progress file: a header with the size, palette and voxels (left empty
        /// here), then the painted voxel indices.
        /// </summary>
        private static void WriteLegacyProgress(string id, uint paintedIndex)
        {
            // File.Create replaces any earlier file of the same name.
            using (var writer = new BinaryWriter(File.Create(Path.Combine(Storage, "Progress", id))))
            {
                // A leading byte, then three ints for the size, 3 by 3 by 2 as in Heart's model.
                writer.Write((byte)1);
                writer.Write(3);
                writer.Write(3);
                writer.Write(2);
                writer.Write(0);
                writer.Write(0);
                writer.Write((byte)0);
                // A count of 1, then the single painted voxel index as a uint.
                writer.Write(1);
                writer.Write(paintedIndex);
            }
        }

        private static void WriteBson(string name, JObject data)
        {
            // Writes the JObject as one BSON document into a .bson file under storage; disposing
            // the writer also closes the file.
            using (var writer = new BsonWriter(File.Create(Path.Combine(Storage, name + ".bson"))))
                data.WriteTo(writer);
        }
    }
}
