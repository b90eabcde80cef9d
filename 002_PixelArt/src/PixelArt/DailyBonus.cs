/*
 * Keeps the daily bonus state in GameData.Instance.DailyBonus: the colouring on offer, when it
 * unlocks, a day counter and whether the wait was shortened. The static constructor creates a
 * first record when none has an id. InitNext unlocks the colouring currently on offer and picks
 * the first still-blocked colouring for tomorrow. BoostUnlock moves the unlock time earlier once.
 * The other members read that record or query the blocked list.
 */
using System;
using Hive.IO.StorageFiles;
using PixelArt.Gameplay;
using SmartLocalization;
using LayoutControl;

namespace PixelArt
{
    public static class DailyBonus
    {
        /// <summary>
        /// Amount the wait is shortened by (12 hours), applied at most once per record.
        /// </summary>
        private static readonly TimeSpan Boost = new TimeSpan(12, 0, 0);
        /// <summary>
        /// Unlock time of day, added to tomorrow's date.
        /// </summary>
        private static readonly TimeSpan TimeOfDay = new TimeSpan(14, 0, 0);

        static DailyBonus()
        {
            if (!Exists) InitNext();
        }

        public static void BoostUnlock()
        {
            if (GameData.Instance.DailyBonus.Boosted)
                return;
            // For example, an unlock at tomorrow 14:00 becomes tomorrow 02:00. Further calls
            // return early until InitNext replaces the record.
            GameData.Instance.DailyBonus.TimeUnlock = GameData.Instance.DailyBonus.TimeUnlock.Subtract(Boost);
            GameData.Instance.DailyBonus.Boosted = true;
        }

        public static void InitNext()
        {
            // Unlocks the colouring that was on offer before the record is replaced. GetById may
            // return null, for example when the id is null.
            var coloring = ListColoring.GetById(Id);
            if (coloring != null)
                coloring.UnlockDailyBonus();

            // The next id is the first blocked colouring, or null when the list is empty, which
            // makes Exists false.
            var list = ListColoring.Get(ColoringFilter.BlockingDailyBonus);
            // The unlock is counted from today's date, not from now. A call at 23:00 therefore
            // waits 15 hours, and a call at 01:00 waits 37 hours. Day is read from the old record
            // before it is replaced.
            GameData.Instance.DailyBonus = new DailyBonusData
            {
                Id = list.Length > 0 ? list[0].Id : null,
                TimeUnlock = DateTime.Now.Date.AddDays(1).Add(TimeOfDay),
                Day = GameData.Instance.DailyBonus.Day + 1
            };
        }

        public static bool Exists
        {
            get { return !String.IsNullOrEmpty(Id); }
        }

        /// <summary>
        /// More than one blocked colouring means another one follows the current one. IdNext
        /// returns that second entry.
        /// </summary>
        public static bool ExistsNext
        {
            get { return ListColoring.Get(ColoringFilter.BlockingDailyBonus).Length > 1; }
        }

        public static string Id
        {
            get { return GameData.Instance.DailyBonus.Id; }
        }

        public static string IdNext
        {
            get
            {
                var list = ListColoring.Get(ColoringFilter.BlockingDailyBonus);
                return list.Length > 1 ? list[1].Id : null;
            }
        }

        public static int Day
        {
            get { return GameData.Instance.DailyBonus.Day; }
        }

        public static bool Boosted
        {
            get { return GameData.Instance.DailyBonus.Boosted; }
        }

        public static bool TimeLeftLessBoost
        {
            // True when less than 12 hours remain, including zero once the unlock time has passed.
            get { return TimeLeft < Boost; }
        }

        public static DateTime TimeUnlock
        {
            get { return GameData.Instance.DailyBonus.TimeUnlock; }
        }

        public static TimeSpan TimeLeft
        {
            get
            {
                // Clamped to TimeSpan.Zero once the unlock time has passed, so it is never
                // negative.
                return DateTime.Now > GameData.Instance.DailyBonus.TimeUnlock
                    ? TimeSpan.Zero
                    : GameData.Instance.DailyBonus.TimeUnlock.Subtract(DateTime.Now);
            }
        }
    }
}
