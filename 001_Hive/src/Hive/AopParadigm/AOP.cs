/*
 * Static front door to the aspect system; each member forwards to the AopManager singleton. The
 * scope fields are empty objects that join point extension methods attach to, so
 * AOP.AdviceAds.OnAdsClick(kind) runs ProcessAdvice and then AopManager.Advice.
 */
using System.Collections.Generic;
using System.Linq;

namespace Hive.AopParadigm
{
	public class JoinPointsAdsAdvicesScope
	{
	}

	public static class AOP
	{
		public static readonly JoinPointsAdsAdvicesScope AdviceAds = new JoinPointsAdsAdvicesScope();
		public static readonly JoinPointsFoundationAdvicesScope AdviceFoundation = new JoinPointsFoundationAdvicesScope();
		
		public class JoinPointsAdvicesScope 
		{
		}
		
		public static readonly JoinPointsAdvicesScope Advice = new JoinPointsAdvicesScope();
		public static readonly JoinPointsBillingAdvicesScope AdviceBilling = new JoinPointsBillingAdvicesScope();
		
		/// <summary>
		/// The JPD classes cast these args by position, so callers must pass them in the order and
		/// with the types the join point expects.
		/// </summary>
		public static void ProcessAdvice<TJoinPoint>(params object[] args) where TJoinPoint : class, IAopJoinPoint {
			AopManager.Instance.Advice<TJoinPoint>(args);
		}
		
		public static void RegisterAspect(IAopAspect aspect, bool force = false)
		{
			AopManager.Instance.RegisterAspect(aspect, force);
		}
		
		public static void RegisterAspects(params IAopAspect[] aspects)
		{
			// Always registers without force; call the IEnumerable overload to set it.
			RegisterAspects(aspects.ToList(), false); 
		}
		
		public static void RegisterAspects(IEnumerable<IAopAspect> aspects, bool force = false)
		{
			foreach (var aspect in aspects)
			{
				RegisterAspect(aspect, force);
			}
		}

		public static bool IsDeferredMode(IAopAspect aspect)
		{
			return AopManager.Instance.IsDeferredMode(aspect);
		}
		
		public static void SetDeferredModeState(IAopAspect aspect, bool state)
		{
			AopManager.Instance.SetDeferredModeState(aspect, state);
		}

		public static void RemoveUnprocessedAdvices(IAopAspect aspect)
		{
			AopManager.Instance.RemoveUnprocessedAdvices(aspect, null);
		}
	}
}
