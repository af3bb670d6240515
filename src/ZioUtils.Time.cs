using System;

namespace ZioUtils
{
    public static class Time
    {
        /// <summary>
        /// The calendar day as yyyyMMdd, e.g. 20240131.
        /// </summary>
        public static int GetDayCode(DateTime date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }
    }
}
