/*
 * Bit flags that choose which statistics to query, combined with |, e.g. Connections | Cookies =
 * 5; All sets every bit.
 */
using System;

namespace BestHTTP.Statistics
{
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1 << 0,
        Cache       = 1 << 1,
        Cookies     = 1 << 2,

        All = 255
    }
}
