// Stand-in for DalleRex.CommonData's JulianConversion: the logger's time stamps, counted in seconds
// since 2000-01-01 00:00:00 local time (the DateTimeKind is ignored).
using System;

namespace DalleRex.CommonData
{
    public class JulianConversion
    {
        private static readonly long s_lngEpochTicks = new DateTime(2000, 1, 1, 0, 0, 0).Ticks;

        public JulianConversion()
        {
        }

        /// <summary>Whole seconds from 2000-01-01 00:00:00 to the given time (fractions dropped).</summary>
        public long DateTimeToJulSecs(DateTime a_dtValue)
        {
            long lngTicks = a_dtValue.Ticks - s_lngEpochTicks;
            long lngSecs = lngTicks / TimeSpan.TicksPerSecond;
            if (lngTicks < 0 && lngTicks % TimeSpan.TicksPerSecond != 0)
                lngSecs--;
            return lngSecs;
        }

        public DateTime JulianToDateTime(long a_lngJulSecs)
        {
            return new DateTime(s_lngEpochTicks + a_lngJulSecs * TimeSpan.TicksPerSecond);
        }

        public uint GetCurrentJulianTime()
        {
            return (uint)DateTimeToJulSecs(DateTime.Now);
        }
    }
}
