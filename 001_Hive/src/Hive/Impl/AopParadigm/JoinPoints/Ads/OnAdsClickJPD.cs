/*
 * Ads-click join point: OnAdsClick on AOP.AdviceAds raises it with an AdsKind, and invokeListener
 * casts args[0] back to AdsKind for the listener.
 */
using Hive.AopParadigm;
using Hive.Ads;

namespace Hive.Impl.AopParadigm.JoinPoints.Ads
{
	public class OnAdsClickJPD : JoinPointDefinition<IOnAdsClickJP>
	{
		protected override void invokeListener(IOnAdsClickJP listener, object[] args)
		{
			listener.OnAdsClick((AdsKind)args[0]);
		}
	}

	public static class OnAdsClickJPA
	{
		public static void OnAdsClick(this JoinPointsAdsAdvicesScope aopAdvice, AdsKind adsKind)
		{
			AOP.ProcessAdvice<IOnAdsClickJP>(adsKind);
		}
	}
}
