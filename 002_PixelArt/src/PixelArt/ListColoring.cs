/*
 * Static registry holding one Coloring for each config in the stored configs file. Init seeds
 * storage, builds the list (which raises OnRefreshed), and then runs the one-time converter, which
 * reads this list. The query methods filter the list, and Save persists every entry.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Hive.IO.StorageFiles;
using ColoringContent = PixelArt.ColoringContentService;

namespace PixelArt
{
    public static class ListColoring
    {
        public static Action OnRefreshed;

        static readonly List<Coloring>   _data = new List<Coloring>();
     
        public static void Init()
        {
            ColoringContent.Init();
            Refresh();
            ColoringsConverter.ConvertIfNeed();
        }

        public static void Save()
        {
            _data.ForEach(c => c.Save());
        }

        public static Coloring GetById(string id)
        {
            // Returns null when no picture has that Id.
            return _data.Find(c => c.Id == id);
        }

        /// <summary>
        /// "Flower_Tutorial" is left out of every filter except All. Gallery hides locked daily
        /// bonus pictures, MyWorks keeps pictures that are not Inactive, and BlockingDailyBonus
        /// keeps only the locked ones. Any other filter gives an empty array.
        /// </summary>
        public static Coloring[] Get(ColoringFilter filter)
        {
            List<Coloring> list = _data.FindAll((c) => c.Id != "Flower_Tutorial");

            switch (filter)
            {
                case ColoringFilter.All:
                    return _data.ToArray();
                case ColoringFilter.Gallery:
                    return list.FindAll(c => !c.IsLockedDailyBonus).ToArray();
                case ColoringFilter.MyWorks:
                    return list.FindAll(c => !c.Data.State.IsInactive()).ToArray();
                case ColoringFilter.BlockingDailyBonus:
                    return list.FindAll(c => c.IsLockedDailyBonus).ToArray();         
            }

            return new Coloring[0];
        }

        public static Coloring[] GetByTag(string tag)
        {
            var result = new List<Coloring>();
            // Searches the full list, so the tutorial picture can be returned here.
            foreach (var coloring in _data)
            {
                if(coloring.WithTag(tag))
                    result.Add(coloring);
            }
            return result.ToArray();
        }

        private static void Refresh()
        {
            var configs = ColoringContent.GetConfigs();
            // Clearing drops the previous Coloring objects along with their cached data, so any
            // unsaved changes in them are lost.
            _data.Clear();
            configs.ForEach(c => _data.Add(new Coloring(c)));
            OnRefreshed?.Invoke();
        }

    }
}
