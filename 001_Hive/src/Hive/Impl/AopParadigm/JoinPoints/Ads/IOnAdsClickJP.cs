/*
 * A join point interface that receives the kind of ad that was clicked.
 */
using Hive.Ads;
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Ads
{
    public interface IOnAdsClickJP : IAopJoinPoint
    {
        void OnAdsClick(AdsKind adsKind);
    }
}
