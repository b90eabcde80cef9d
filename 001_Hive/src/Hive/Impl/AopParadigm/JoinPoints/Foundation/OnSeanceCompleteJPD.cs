/*
 * Seance-complete join point with no arguments: AOP.AdviceFoundation.OnSeanceComplete() raises it
 * through ProcessAdvice, and invokeListener calls OnSeanceComplete on the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnSeanceCompleteJPD : JoinPointDefinition<IOnSeanceCompleteJP>
	{
		protected override void invokeListener(IOnSeanceCompleteJP listener, object[] args)
		{
			listener.OnSeanceComplete();
		}
	}

	public static class OnSeanceCompleteJPA
	{
		public static void OnSeanceComplete(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnSeanceCompleteJP>();
		}
	}
}
