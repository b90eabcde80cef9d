/*
 * App-resume join point without arguments; AOP.AdviceFoundation.OnAppResume() passes an empty args
 * array, and invokeListener calls the listener's OnAppResume.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnAppResumeJPD : JoinPointDefinition<IOnAppResumeJP>
	{
		protected override void invokeListener(IOnAppResumeJP listener, object[] args)
		{
			listener.OnAppResume();
		}
	}

	public static class OnAppResumeJPA
	{
		public static void OnAppResume(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnAppResumeJP>();
		}
	}
}
