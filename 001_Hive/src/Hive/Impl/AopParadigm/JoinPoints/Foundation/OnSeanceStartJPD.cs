/*
 * Seance-start join point without arguments; AOP.AdviceFoundation.OnSeanceStart() reaches
 * ProcessAdvice, and invokeListener calls OnSeanceStart on the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnSeanceStartJPD : JoinPointDefinition<IOnSeanceStartJP>
	{
		protected override void invokeListener(IOnSeanceStartJP listener, object[] args)
		{
			listener.OnSeanceStart();
		}
	}

	public static class OnSeanceStartJPA
	{
		public static void OnSeanceStart(this JoinPointsFoundationAdvicesScope aopAdvice)
		{
			AOP.ProcessAdvice<IOnSeanceStartJP>();
		}
	}
}
