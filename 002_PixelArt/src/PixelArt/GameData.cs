/*
 * The player's saved game state (one storage file, saved on pause with the other storage files):
 * premium flag, daily bonus, booster counts, tutorial and settings flags, counters for analytics and
 * the ads SDK's analytics data. Sound, taptic and light start on. A premium player gets one booster
 * pack a day; rewarded videos give boosters up to a count, then only after a cooldown.
 */
using System;
using Hive.IO.StorageFiles;
using Newtonsoft.Json;

namespace PixelArt
{
    public class GameData : StorageFileSingleton<GameData>
    {
        public event Action<bool> OnPremiumAccountChanged;
        public event Action<int> OnBoosterBombChanged;
        public event Action<int> OnBoosterMagicChanged;

        private bool _premiumAccount;
        private int _boosterBombCount;
        private int _boosterMagicCount;

        [JsonProperty]
        private int _boostersForVideoGained;
        [JsonProperty]
        private DateTime _boostersForVideoTime;

        [JsonProperty]
        private DateTime _boosterPackDate;
        [JsonProperty]
        private bool _boosterPackReady;

        public DailyBonusData DailyBonus;

        public bool TutorialIsShown;
        public bool TutorialInvitationIsShown;

        public string MMTargetPage;
        public string MMTargetItem;

        public bool DailyLocalNotification;

        public ShadowType shadowType;
        public bool TapticEnabled;
        public bool LightEnabled;
        public bool SfxEnabled;

        public bool GameIsRated;
        public int FinishedCount;
        public int SharedCount;
        public int SessionNumber;
        public bool FreePremiumConsumed;

        public AnalyticsHelperData Analytics;

        public GameData()
        {
            ResetToDefault();
        }

        public bool PremiumAccount
        {
            get { return _premiumAccount; }
            set
            {
                if (_premiumAccount == value)
                    return;
                _premiumAccount = value;
                OnPremiumAccountChanged?.Invoke(value);
            }
        }

        public int BoosterBombCount
        {
            get { return _boosterBombCount; }
            set
            {
                _boosterBombCount = value;
                OnBoosterBombChanged?.Invoke(value);
            }
        }

        public int BoosterMagicCount
        {
            get { return _boosterMagicCount; }
            set
            {
                _boosterMagicCount = value;
                OnBoosterMagicChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Claims today's booster pack for a premium player; called at launch and on every resume.
        /// </summary>
        public void TryConsumeBoosterPack()
        {
            if (!PremiumAccount || _boosterPackDate >= DateTime.Today)
                return;
            _boosterPackDate = DateTime.Today;
            _boosterPackReady = true;
        }

        /// <summary>
        /// True once a day for a premium player: the caller then adds the premium booster set.
        /// </summary>
        public bool GetPremiumSetIfAvailable()
        {
            TryConsumeBoosterPack();
            if (!_boosterPackReady)
                return false;
            _boosterPackReady = false;
            return true;
        }

        /// <summary>
        /// Up to <paramref name="count"/> rewarded-video boosters; after that the next one comes
        /// <paramref name="cooldownSeconds"/> after the last one.
        /// </summary>
        public bool BoostersForVideoAvailable(int count, float cooldownSeconds)
        {
            if (_boostersForVideoGained < count)
                return true;
            if ((DateTime.UtcNow - _boostersForVideoTime).TotalSeconds < cooldownSeconds)
                return false;
            _boostersForVideoGained = 0;
            return true;
        }

        public void BoostersForVideoGained()
        {
            _boostersForVideoGained++;
            _boostersForVideoTime = DateTime.UtcNow;
        }

        public override void ResetToDefault()
        {
            PremiumAccount = false;
            BoosterBombCount = 0;
            BoosterMagicCount = 0;
            _boostersForVideoGained = 0;
            _boostersForVideoTime = DateTime.MinValue;
            _boosterPackDate = DateTime.MinValue;
            _boosterPackReady = false;
            DailyBonus = new DailyBonusData();
            TutorialIsShown = false;
            TutorialInvitationIsShown = false;
            MMTargetPage = null;
            MMTargetItem = null;
            DailyLocalNotification = false;
            shadowType = ShadowType.Volume;
            TapticEnabled = true;
            LightEnabled = true;
            SfxEnabled = true;
            GameIsRated = false;
            FinishedCount = 0;
            SharedCount = 0;
            SessionNumber = 0;
            FreePremiumConsumed = false;
            Analytics = new AnalyticsHelperData();
        }
    }
}
