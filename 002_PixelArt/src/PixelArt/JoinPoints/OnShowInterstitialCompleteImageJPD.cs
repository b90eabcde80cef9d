/*
 * Sends the complete-image join point to its listeners by unpacking the callback from the argument
 * array.
 */
using System;
using Hive.AopParadigm;
using PixelArt.JoinPoints;

namespace PixelArt.JoinPoints
{
    public class OnShowInterstitialCompleteImageJPD :
        JoinPointDefinition<OnShowInterstitialCompleteImageJP>
    {
        protected override void invokeListener(OnShowInterstitialCompleteImageJP listener, object[] args)
        {
            // If args[0] is not an Action<bool>, `as` gives null, and ShowInterstitial then runs
            // without a callback.
            listener.ShowInterstitialCompleteImage(args[0] as Action<bool>);
        }
    }
}
