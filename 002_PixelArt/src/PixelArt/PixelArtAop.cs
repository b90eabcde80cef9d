/*
 * Lists the join point definitions and aspects that the app passes to the host at launch. A
 * listener receives an event only if its definition and its aspect are both listed here.
 */
using System.Collections.Generic;

using Hive.AopParadigm;

namespace PixelArt
{
    public static class PixelArtAop
    {
        public static List<IAopJoinPointDefinition> GetJoinPointDefinitions()
        {
            var definitions = new List<IAopJoinPointDefinition>
            {
                new PixelArt.JoinPoints.OnStartGameplayJPD(),
                new PixelArt.JoinPoints.OnShowInterstitialCompleteImageJPD(),
            };

            return definitions;
        }

        public static List<IAopAspect> GetAspects()
        {
            var aspects = new List<IAopAspect>
            {
                new PixelArt.AdsAspect(),
            };

            return aspects;
        }
    }
}
