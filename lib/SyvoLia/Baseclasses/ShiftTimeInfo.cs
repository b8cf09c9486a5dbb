/*
 * Pairs a shift time in seconds with its ShiftTimeTypeEnum; the constructor overwrites the Blank
 * default of TimeType.
 */
using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ShiftTimeInfo
    {
        public double ShiftTimeInSeconds;
        public ShiftTimeTypeEnum TimeType = ShiftTimeTypeEnum.Blank;

        public ShiftTimeInfo(double time, ShiftTimeTypeEnum timeType)
        {
            this.ShiftTimeInSeconds = time;
            this.TimeType = timeType;
        }
    }

}
