/*
 * Holds one timestamped statistic sample: a simulation time, a value, a type stored as a byte and
 * an integer subtype.
 */
using System;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class StatisticInfo
    {
        public enum StatTypeEnum
        {
            /// <summary>
            /// Nothing, with value 0, matches any type in StatisticsList.FindStatistics. Types are
            /// stored as bytes, so the values must stay between 0 and 255.
            /// </summary>
            Nothing = 0, OreDest1, WasteDest1, Rounds, DevMeters, OreDest2, WasteDest2,
            AvailableFaces, AvailableProdLocations, OreDest3, WasteDest3
        }

        public StatisticInfo()
        {
        }

        public StatisticInfo(double time, double data, StatTypeEnum type, int subType)
        {
            SimulationTime = time;
            Data = data;
            Type = (byte)type;
            SubType = subType;
        }

        public double SimulationTime = 0.0;
        public double Data = 0.0;
        public int SubType = 0;
        public byte Type = 0;
    }
}
