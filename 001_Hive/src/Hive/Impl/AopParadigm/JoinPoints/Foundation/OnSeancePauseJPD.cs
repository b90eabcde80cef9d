/*
 * Seance-pause join point; the extension on the foundation scope raises it with no values, and
 * invokeListener forwards to the listener's OnSeancePause.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnSeancePauseJPD : JoinPointDefinition<IOnSeancePauseJP>
	{
		protected override void invokeListener(IOnSeancePauseJP listener, object[] args)
		{
			listener.OnSeancePause();
		}
	}

	public static class OnSeancePauseJPA
	{
		public static void OnSeancePause(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnSeancePauseJP>();
		}
	}
}
