/*
 * Stores per-period statistics in compact forms. TimeStatisticsInfo keeps only the non-zero times
 * of an array plus a bit mask saying which positions they came from, and rebuilds a position's
 * value by counting lower set bits. InfoList holds accumulated count and value entries keyed by a
 * type and ID pair, found by linear search. Each Info writes itself with a version tag and flag
 * bits that leave out zero ID and Count. InfoList writes its entry count followed by each Info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Serialization;
using System.Collections.Specialized;

namespace SyvoLia.Baseclasses {
    public class StatusInfo {
        public double Time;
        public string Info;

        public StatusInfo(double time, string info) {
            Time = time;
            Info = info;
        }
    }
#region TimeStatistics 
    [Serializable()]
    public class TimeStatisticsInfoList : List<TimeStatisticsInfo> {
        public TimeStatisticsInfoList() : base() {
        }
        /// <summary>
        /// Each array becomes one TimeStatisticsInfo whose period is its index in times; a null or
        /// empty list gives an empty collection.
        /// </summary>
        public TimeStatisticsInfoList(List<double[]> times) : base() {
            if (times != null && times.Count > 0) {
                TimeStatisticsInfo tsi;
                for (int i = 0; i < times.Count; i++) {
                    tsi = new TimeStatisticsInfo(i, times[i]);
                    Add(tsi);
                }
            }

        }

        /// <summary>
        /// Returns the first entry with that period, or null when none matches.
        /// </summary>
        public TimeStatisticsInfo FindPeriodicStatistics(int period) {
            return Find(delegate(TimeStatisticsInfo t) { return t.Period == period; });
        }
    }

    [Serializable()]
    public class TimeStatisticsInfo {
        public int Period;
        /// <summary>
        /// Bit k is set when position k of the source array was non-zero; one int gives positions 0
        /// to 31.
        /// </summary>
        public int TimeStatisticsExistance; // bitwise carrier for existence of each of the time types below
        public List<double> TimesInSeconds = new List<double>(5);

        /// <summary>
        /// Example: times {0, 5, 0, 7} gives TimesInSeconds [5, 7] and TimeStatisticsExistance
        /// 0b1010 (10).
        /// </summary>
        public TimeStatisticsInfo(int period, double[] times) {
            Period = period;
            int testVal = 1;
            for (int i = 0; i < times.Length; i++) {
                if (times[i] != 0) {
                    TimesInSeconds.Add(times[i]);
                    TimeStatisticsExistance |= testVal;
                }
                testVal <<= 1;
            }
        }
        
        /// <summary>
        /// Zero entries were never stored, so a missing bit means 0. Example with mask 10: type 3
        /// gives testVal 8, lower bits 10 &amp; 7 = 2 count 1, so TimesInSeconds[1] = 7 is
        /// returned; type 2 hits an unset bit and returns 0.
        /// </summary>
        public double GetTimeForType(int timeType) {
            int testVal = 1 << timeType; 
            if ((TimeStatisticsExistance & testVal) == 0) return 0;

            // The number of set bits below timeType is the position of this value in the dense
            // list.
            int sparseIndex = SparseBitcount(TimeStatisticsExistance & (testVal -1));
            if (sparseIndex < TimesInSeconds.Count)
                return TimesInSeconds[sparseIndex];
            else
                return 0;
        }

        /// <summary>
        /// Each pass clears the lowest set bit, so the loop runs once per set bit; for 6 (110) it
        /// goes 6, 4, 0 and returns 2.
        /// </summary>
        private static int SparseBitcount(int n) {
            int bitcount = 0;
            for (; n != 0; n &= n - 1)// where n = bitfield to count bits
                bitcount++;

            return bitcount;
        }
    }
#endregion

    #region InfoList
    /// <summary>
    /// Class for information that should be saved.
    /// </summary>
    [Serializable()]
    public class Info : IOwnedDataSerializableAndRecreatable {
        /// <summary>
        /// Type and ID together form the key that InfoList searches on.
        /// </summary>
        public int Type;
        public int ID;
        public double Value;
        public int Count;

        public Info() {
        }

        public Info(int type, int id) {
            Type = type;
            ID = id;
        }

        /// <summary>
        /// The first mask is bit 0 and the second is the next bit, so both flags fit in one
        /// BitVector32.
        /// </summary>
        static readonly int IsIDZeroFlag = BitVector32.CreateMask();
        static readonly int IsCountZeroFlag = BitVector32.CreateMask(IsIDZeroFlag);

        public void SerializeOwnedData(SerializationWriter writer, object context) {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context) {
            Deserialize(reader, context);
        }

        #region Serialization routines

        /// <summary>
        /// Version 2 writes the type, then the flag vector, then the ID only if non-zero, the value
        /// always, and the count only if non-zero.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context) {
            BitVector32 bit = new BitVector32();
            // Version 2
            writer.WriteOptimized((short)2);
            writer.WriteOptimized(Type);
            bit[IsIDZeroFlag] = (ID == 0);
            bit[IsCountZeroFlag] = (Count == 0);
            writer.Write(bit);
            if (!bit[IsIDZeroFlag]) writer.Write(ID);
            writer.Write(Value);
            if (!bit[IsCountZeroFlag]) writer.Write(Count);
        }

        private void Deserialize(SerializationReader reader, object context) {
            short ver = reader.ReadOptimizedInt16();
            BitVector32 bit;

            switch(ver) {
                // Version 1 stores the ID as an optimized int and has no count, so Count keeps its
                // current value.
                case 1: {
                        Type = reader.ReadOptimizedInt32();
                        ID = reader.ReadOptimizedInt32();
                        Value = reader.ReadDouble();
                        break;
                    }
                // Fields left out by their flag keep their current value, which is 0 on an Info
                // made by the parameterless constructor.
                case 2: {
                        Type = reader.ReadOptimizedInt32();
                        bit = reader.ReadBitVector32();
                        if (!bit[IsIDZeroFlag]) 
                            ID = reader.ReadInt32();
                        Value = reader.ReadDouble();
                        if (!bit[IsCountZeroFlag])
                            Count = reader.ReadInt32();
                        break;
                    }
                default: {
                        break;
                    }
            }
        }
        #endregion
    }

	[Serializable()]
	public class InfoList : IOwnedDataSerializableAndRecreatable {
        private List<Info> List = new List<Info>();
        /// <summary>
        /// Not written by Serialize, so it is not restored by deserializing.
        /// </summary>
        public int Period = 0;

        /// <summary>
        /// Linear search that returns the first entry matching both type and ID, or null.
        /// </summary>
        public Info Find(int type, int id) {
            return List.Find(delegate(Info i) { return i.Type == type && i.ID == id; });
        }
        /// <summary>
        /// A new key starts at Count 1; an existing one is incremented in place, and the entry is
        /// returned either way.
        /// </summary>
        public Info IncreaseCount(int type, int id) {
            Info info = Find(type, id);
            if (info == null) {
                info = new Info(type, id);
                info.Count++;
                List.Add(info);
            } else {
                info.Count++;
            }
            return info;
        }

        /// <summary>
        /// Returns null and adds nothing when the key is missing; nothing stops Count from going
        /// below zero.
        /// </summary>
        public Info DecreaseCount(int type, int id) {
            Info info = Find(type, id);
            if (info != null) {
                info.Count--;
            }
            return info;
        }

        public Info AddValue(int type, int id, double addValue) {
            // Zero, negative and NaN amounts all fail this test, return null and create no entry.
            if(!(addValue > 0)) return null;
            Info info = Find(type, id);
            if (info == null) {
                info = new Info(type, id);
                info.Value += addValue;
                List.Add(info);
            } else {
                info.Value += addValue;
            }
            return info;
        }

        public List<Info> GetSortedList() {
            // Returns a new list ordered by Type and then ID that holds the same Info objects, so
            // changing them also changes this list.
            return List.OrderBy(i => i.Type).ThenBy(i => i.ID).ToList();
        }

        public void Clear() {
            List.Clear();
        }

        #region Properties and Indexer
        public int Count {
            get { return List.Count;  }
        }

        public Info this[int index] {
            get {
                return List[index];
            }
        }

        public bool IsEmpty { get { return List.Count == 0; } }

        /// <summary>
        /// Gets the info object for the specified type and ID.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns>The Info object if it exists. Otherwise NULL.</returns>
        public Info GetInfo(int type, int id) {
            Info i = List.Find(delegate(Info t) { return t.Type == type && t.ID == id; });
            return i;
        }

        /// <summary>
        /// Gets the value for the specified Type and ID.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns>The value if the Info exists, otherwise 0.</returns>
        public double GetValueFor(int type, int id) {
            // A missing key gives 0, the same as an entry whose value is 0.
            Info i = List.Find(delegate(Info t) { return t.Type == type && t.ID == id; });
            if (i != null)
                return i.Value;
            return 0;
        }

        #endregion
        #region Serialization methods

        #region Serialize
        /// <summary>
        /// Writes version 1, the entry count, and each Info in list order.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context) {
            // Version 1
            writer.WriteOptimized((short)1);
            writer.WriteOptimized(List.Count);
            for(int i = 0; i < List.Count; i++)
                List[i].SerializeOwnedData(writer, context);
        }
        #endregion
        #region Deserialize

        /// <summary>
        /// The version is read and ignored, and the entries are appended to whatever the list
        /// already holds.
        /// </summary>
        private void Deserialize(SerializationReader reader, object context) {
            reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();
            Info info;
            for (int i = 0; i < count; i++) {
                info = new Info();
                info.DeserializeOwnedData(reader, context);
                List.Add(info);
            }
        }
        #endregion
        #endregion


        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(SerializationWriter writer, object context) {
            Serialize(writer, context);
        }


        public void DeserializeOwnedData(SerializationReader reader, object context) {
            Deserialize(reader, context);
        }

        #endregion
    }
	#endregion
}
