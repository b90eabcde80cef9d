// Stand-in for the LL SDK's LLAdmobManager (AdMob banner): running it loads a banner, and showing
// the banner loads a fresh one into the view; each load reports OnBannerLoad(true) on a later frame.
using System;
using UnityEngine;

namespace Hive.PellaVik
{
    public static class LLAdmobManager
    {
        private static bool _visible;
        private static bool _loading;

        static LLAdmobManager()
        {
            PlayerLoop.Resetting += () =>
            {
                _visible = false;
                _loading = false;
                OnBannerLoad = null;
            };
        }

        public static event Action<bool> OnBannerLoad;

        public static void Run(LLAdMobSettings settings)
        {
            Load();
        }

        public static void ShowBanner()
        {
            if (_visible)
            {
                return;
            }
            _visible = true;
            Load();
        }

        public static void HideBanner()
        {
            _visible = false;
        }

        private static void Load()
        {
            if (_loading)
            {
                return;
            }
            _loading = true;
            LLSdkRunner.NextFrame(() =>
            {
                OnBannerLoad?.Invoke(true);
                _loading = false;
            });
        }
    }
}
