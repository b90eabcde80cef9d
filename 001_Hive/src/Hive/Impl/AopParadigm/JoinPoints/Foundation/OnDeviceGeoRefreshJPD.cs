/*
 * Device-geo refresh join point that carries a geo string plus changed and actual flags from the
 * extension method to the listener.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
	public class OnDeviceGeoRefreshJPD : JoinPointDefinition<IOnDeviceGeoRefreshJP>
	{
		protected override void invokeListener(IOnDeviceGeoRefreshJP listener, object[] args)
		{
			// These casts rely on the order geo, changed, actual used in the extension below; a
			// mismatch throws InvalidCastException.
			listener.OnDeviceGeoRefresh((string)args[0], (bool)args[1], (bool)args[2]);
		}
	}

	public static class OnDeviceGeoRefreshJPA
	{
		public static void OnDeviceGeoRefresh(this JoinPointsFoundationAdvicesScope aopAdvice, string geo, bool changed, bool actual)
		{
			AOP.ProcessAdvice<IOnDeviceGeoRefreshJP>(geo, changed, actual);
		}
	}
}
