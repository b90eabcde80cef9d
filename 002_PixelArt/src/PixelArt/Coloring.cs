/*
 * Represents one picture by joining its read-only config with three byte sets kept in
 * ColoringContentService under the config Id: the model, the saved data and the paint progress.
 * Each of these is read from storage the first time its property is used and is cached after that.
 * Save writes the data and progress back, while the model is only ever read. Setting Progress to
 * null resets the picture and persists the new data straight away. The type and lock flags come
 * from the config type combined with the saved Unlocked flag.
 */
using System;
using Hive.IO.StorageFiles;
using UnityEngine;
using DataSet = PixelArt.ColoringContentService.DataSet;

namespace PixelArt
{
    public class Coloring
    {
        public Action OnClearProgress;

        private readonly ColoringConfig _config;

        private ColoringModel    _model;
        private ColoringProgressHistory _progress;
        private ColoringData     _data;

        public Coloring(ColoringConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Capped at CountBlockingAds: with a limit of 3 and 3 already counted, the count stays 3,
        /// so this path never makes CountRemainingAds negative.
        /// </summary>
        public void ShownAds()
        {
            Data.CountShownAds = Math.Min(Data.CountShownAds + 1, CountBlockingAds);
        }

        public void UnlockDailyBonus()
        {
            Data.Unlocked = true;
        }

        public bool WithTag(string tag)
        {
            return _config.Tags.Exists(t => t.Equals(tag));
        }
        
        /// <summary>
        /// Goes through the Progress setter's null path, which clears the paint history, marks the
        /// picture Inactive and raises OnClearProgress.
        /// </summary>
        public void ClearProgress()
        {
            Progress = null;
        }

        /// <summary>
        /// Both getters load or create their objects when needed, so Save writes both sets even if
        /// neither was touched. The Progress getter can also load the Model to get its size.
        /// </summary>
        public void Save()
        {
            ColoringContentService.Set(_config.Id, DataSet.Data, Data.ToBytes());
            ColoringContentService.Set(_config.Id, DataSet.Progress, Progress.ToBytes());
        }

        public ColoringModel Model   
        {
            get
            {
                if(_model == null)
                {
                    // There is no fallback for missing bytes here; ColoringContentService.Init
                    // copies each config's model into storage, so this read relies on Init having
                    // run first.
                    byte[] bytes = ColoringContentService.Get(_config.Id, DataSet.Model);
                    _model = new ColoringModel(bytes);
                }
                return _model;
            }
        }

        public ColoringData Data
        {
            get
            {
                if (_data == null)
                {
                    byte[] bytes = ColoringContentService.Get(_config.Id, DataSet.Data);
                    // Missing bytes give a default ColoringData, which has a white background.
                    _data = (bytes == null) ? new ColoringData() : new ColoringData(bytes);
                }
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        public ColoringProgressHistory Progress
        {
            get
            {
                if (_progress == null)
                {
                    byte[] bytes = ColoringContentService.Get(_config.Id, DataSet.Progress);
                    // The progress grid is sized from the Model, so the first read of Progress
                    // also loads the model.
                    _progress = (bytes == null) ? new ColoringProgressHistory(Model.Size) : new ColoringProgressHistory(Model.Size, bytes);
                }
                return _progress;
            }
            set
            {
                // A non-null value simply replaces the cached history; only null starts the reset
                // below.
                _progress = value;
                if (_progress != null)
                    return;
                // Reading Progress here reloads the stored history, or creates an empty one, and
                // then clears it. As a result the cached history is empty rather than null, but
                // its file is only rewritten on the next Save.
                Progress.Clear();
                Data.State = ColoringState.Inactive;
                ColoringContentService.Set(_config.Id, DataSet.Data, Data.ToBytes());
                OnClearProgress?.Invoke();
            }
        }

        public string Id            => _config.Id;
        public ColoringType Type
        {
            get
            {
                // A premium picture reports as Common once it has been unlocked, so premium checks
                // stop applying to it.
                return (_config.Type.IsPremium() && Data.Unlocked) ? 
                       ColoringType.Common : _config.Type;
            }
        }
        public int CountBlockingAds => _config.CountBlockingAds;
        public int CountShownAds    => Data.CountShownAds;
        /// <summary>
        /// Taken straight from the config limit and saved count: with a limit of 3 and 1 shown, 2
        /// remain.
        /// </summary>
        public int CountRemainingAds=> _config.CountBlockingAds - Data.CountShownAds;

        /// <summary>
        /// Locked only while the type is daily bonus and the saved Unlocked flag is still false.
        /// </summary>
        public bool IsLockedDailyBonus  => (Type.IsDailyBonus() && !Data.Unlocked);
        public bool IsLockedSubs        => (Type.IsBlockingSubs()  && !Data.Unlocked);

        /// <summary>
        /// A new array is built on each read, with the primary link first.
        /// </summary>
        public string[] SubsUrls    => new string[] { _config.SubsPrimaryUrl, _config.SubsSecondaryUrl };
    }
}
