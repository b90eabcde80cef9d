/*
 * A join point interface that receives the kind of ad that was shown.
 */
using Hive.Ads;
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Ads
{
    public interface IOnAdsShowJP : IAopJoinPoint
    {
        void OnAdsShow(AdsKind adsKind);
    }
}
