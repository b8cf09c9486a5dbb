/*
 * Holds a location type and two integer arrays for ore and waste; the constructor only allocates
 * each array with three zero entries.
 */
using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class GlobalBoulderInfo
    {
        public LocationEnum LocationType;
        public int[] OreData;
        public int[] WasteData;

        public GlobalBoulderInfo(LocationEnum type)
        {
            LocationType = type;

            OreData = new int[3];
            WasteData = new int[3];
        }
    }
}
