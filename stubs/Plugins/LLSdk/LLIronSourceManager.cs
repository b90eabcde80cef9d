// Stand-in for the LL SDK's LLIronSourceManager (IronSource rewarded videos and interstitials):
// once run, a video and an interstitial are always available; showing one raises its show event
// at once and its finish event, as watched, on a later frame. No banner is loaded here.
using System;
using UnityEngine;

namespace Hive.PellaVik
{
    public static class LLIronSourceManager
    {
        private static bool _running;

        static LLIronSourceManager()
        {
            PlayerLoop.Resetting += () =>
            {
                _running = false;
                OnIronSourceVideoShow = null;
                OnIronSourceVideoFinish = null;
                OnIronSourceInterstitialShow = null;
                OnIronSourceInterstitialFinish = null;
                OnIronSourceBannerDidLoad = null;
            };
        }

        public static event Action<bool> OnIronSourceVideoShow;
        public static event Action<bool> OnIronSourceVideoFinish;
        public static event Action<bool> OnIronSourceInterstitialShow;
        public static event Action OnIronSourceInterstitialFinish;
        public static event Action<string> OnIronSourceBannerDidLoad;

        public static bool IsVideoAvailable
        {
            get { return _running; }
        }

        public static bool IsInterstitialAvailable
        {
            get { return _running; }
        }

        public static void Run(LLIronSourceSettings settings)
        {
            _running = true;
        }

        public static void RequestInterstitial()
        {
        }

        public static void ShowVideo()
        {
            OnIronSourceVideoShow?.Invoke(_running);
            if (_running)
            {
                LLSdkRunner.NextFrame(() => OnIronSourceVideoFinish?.Invoke(true));
            }
        }

        public static void ShowInterstitial()
        {
            OnIronSourceInterstitialShow?.Invoke(_running);
            if (_running)
            {
                LLSdkRunner.NextFrame(() => OnIronSourceInterstitialFinish?.Invoke());
            }
        }
    }
}
