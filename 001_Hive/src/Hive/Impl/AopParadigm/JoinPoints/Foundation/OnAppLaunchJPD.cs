/*
 * App-launch join point with no arguments: AOP.AdviceFoundation.OnAppLaunch() raises it, and
 * invokeListener ignores args and calls OnAppLaunch on the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnAppLaunchJPD : JoinPointDefinition<IOnAppLaunchJP>
	{
		protected override void invokeListener(IOnAppLaunchJP listener, object[] args)
		{
			listener.OnAppLaunch();
		}
	}

	public static class OnAppLaunchJPA
	{
		public static void OnAppLaunch(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnAppLaunchJP>();
		}
	}
}
