/*
 * Hooks ads into gameplay events. An interstitial is shown when gameplay starts, and another when
 * an image is completed, with that one passing its callback along.
 */
using Hive.AopParadigm;
using PixelArt.JoinPoints;
using System;

namespace PixelArt
{
    public class AdsAspect : IAopAspect,
        OnStartGameplayJP,
        OnShowInterstitialCompleteImageJP
    {
        public string Id => typeof(AdsAspect).Name;

        public void OnRegister() { }

        public void StartGameplay()
        {
            PixelArt.Ads.ShowInterstitial();
        }

        public void ShowInterstitialCompleteImage(Action<bool> cb)
        {
            PixelArt.Ads.ShowInterstitial(cb);
        }
    }
}
