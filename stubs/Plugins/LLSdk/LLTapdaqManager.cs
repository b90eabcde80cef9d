// Stand-in for the LL SDK's LLTapdaqManager (Tapdaq interstitials, used for the cross-promo):
// once run, an interstitial is always available; showing one finishes it on a later frame.
using System;
using UnityEngine;

namespace Hive.PellaVik
{
    public static class LLTapdaqManager
    {
        private static bool _running;

        static LLTapdaqManager()
        {
            PlayerLoop.Resetting += () =>
            {
                _running = false;
                OnTapdaqInterstitialFinish = null;
            };
        }

        public static event Action OnTapdaqInterstitialFinish;

        public static bool IsInterstitialAvailable
        {
            get { return _running; }
        }

        public static void Run(LLTapdaqSettings settings)
        {
            _running = true;
        }

        public static void ShowInterstitial()
        {
            LLSdkRunner.NextFrame(() => OnTapdaqInterstitialFinish?.Invoke());
        }
    }
}
