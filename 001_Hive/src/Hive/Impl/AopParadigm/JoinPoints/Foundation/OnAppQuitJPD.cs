/*
 * App-quit join point: AOP.AdviceFoundation.OnAppQuit() raises it with no values, and
 * invokeListener simply calls OnAppQuit on the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnAppQuitJPD : JoinPointDefinition<IOnAppQuitJP>
	{
		protected override void invokeListener(IOnAppQuitJP listener, object[] args)
		{
			listener.OnAppQuit();
		}
	}

	public static class OnAppQuitJPA
	{
		public static void OnAppQuit(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnAppQuitJP>();
		}
	}
}
