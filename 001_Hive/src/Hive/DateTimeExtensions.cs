/*
 * Unix time of a DateTime, in whole seconds since 1970-01-01 UTC; a local or unspecified DateTime
 * is taken as local time.
 */
using System;

namespace Hive
{
    public static class DateTimeExtensions
    {
        public static long ToUnixTimestamp(this DateTime date)
        {
            return new DateTimeOffset(date.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
