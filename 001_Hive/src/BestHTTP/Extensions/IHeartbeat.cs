/*
 * Contract for objects that receive periodic updates carrying a TimeSpan difference.
 */
using System;

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
