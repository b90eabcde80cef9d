/*
 * App-pause join point carrying no data: the extension raises it with an empty args array, which
 * invokeListener never reads.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnAppPauseJPD : JoinPointDefinition<IOnAppPauseJP>
	{
		protected override void invokeListener(IOnAppPauseJP listener, object[] args)
		{
			listener.OnAppPause();
		}
	}

	public static class OnAppPauseJPA
	{
		public static void OnAppPause(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnAppPauseJP>();
		}
	}
}
