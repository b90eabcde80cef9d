/*
 * Seance-resume join point: calling OnSeanceResume on AOP.AdviceFoundation raises it with empty
 * args, which invokeListener ignores before calling the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnSeanceResumeJPD : JoinPointDefinition<IOnSeanceResumeJP>
	{
		protected override void invokeListener(IOnSeanceResumeJP listener, object[] args)
		{
			listener.OnSeanceResume();
		}
	}

	public static class OnSeanceResumeJPA
	{
		public static void OnSeanceResume(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnSeanceResumeJP>();
		}
	}
}
