/*
 * Gives the advice scope a call that sends the complete-image event, with its callback, to every
 * listener.
 */
using Hive.AopParadigm;
using System;

namespace PixelArt.JoinPoints
{
    public static class OnShowInterstitialCompleteImageJPA
    {
        public static void ShowInterstitialCompleteImage(this AOP.JoinPointsAdvicesScope aopAdvice, Action<bool> cb = null)
        {
            AOP.ProcessAdvice<OnShowInterstitialCompleteImageJP>(cb);
        }
    }
}
