/*
 * A join point that receives the device geo string plus changed and actual flags.
 */
using Hive.AopParadigm;

namespace Hive.Impl.AopParadigm.JoinPoints.Foundation
{
    public interface IOnDeviceGeoRefreshJP : IAopJoinPoint
    {
        void OnDeviceGeoRefresh(string geo, bool changed, bool actual);
    }
}
