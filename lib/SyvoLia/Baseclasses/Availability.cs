/*
 * Holds availability settings in one of two modes: a single easy percentage, or a list of advanced
 * entries, each pairing a time limit with MTBF and MTTR figures. It serializes itself in a
 * versioned format: writing always uses version 3, which packs the boolean settings into one
 * BitVector32 integer, while reading also accepts versions 2 and 1 and an unversioned legacy
 * layout. Verify checks only the mode in use and gathers every problem into one message.
 * IsActiveWithAvailability is true for easy mode below 100 percent, or for enabled advanced mode
 * with at least one entry whose DoesHaveAvailability is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class Availability : ISerializable
    {
        #region Constructors

        public Availability()
        {   
        }

        public Availability(int mtbfSecondsForEasyAvailability)
        {
            this.MtbfSecondsForEasyAvailability = mtbfSecondsForEasyAvailability;
        }

        /// <summary>
        /// A stream without the avVer key leaves the version at 0 and is read with the legacy key
        /// names. Field initializers have already run, so values a version does not store, such as
        /// ShiftGuid and UseShiftForRepair before version 2, keep their defaults.
        /// </summary>
        protected Availability(SerializationInfo info, StreamingContext context)
        {   
            int deserVersion = 0;

            try
            {
                deserVersion = info.GetInt32("avVer");
            }
            catch { }

            // A version number with no case leaves every field at its default.
            switch (deserVersion)
            {
                case 3:
                    {
                        // Flag bits follow the masks defined below; SR is present only when the
                        // empty-Guid bit is clear, matching GetObjectData.
                        BitVector32 flags = new BitVector32(info.GetInt32("F"));
                        AvailabilityList = (List<AvailabilityData>)info.GetValue("AVD", typeof(List<AvailabilityData>));
                        UseEasyAvailability = flags[UseEasyAvailabilityFlag];
                        EasyAvailability = info.GetInt32("AE");
                        TestMode = flags[TestModeFlag];
                        EnableAdvancedAvailability = flags[EnableFlag];
                        UseShiftForRepair = flags[UseShiftForRepairFlag];

                        if (!flags[ShiftGuidEmptyFlag])
                            ShiftGuid = (Guid)info.GetValue("SR", typeof(Guid));
                        else
                            ShiftGuid = Guid.Empty;

                    }
                    break;
                case 2:
                    {
                        AvailabilityList = (List<AvailabilityData>)info.GetValue("AVD", typeof(List<AvailabilityData>));
                        UseEasyAvailability = info.GetBoolean("UEA");
                        EasyAvailability = info.GetInt32("AE");
                        TestMode = info.GetBoolean("TM");
                        EnableAdvancedAvailability = info.GetBoolean("AVE");
                        UseShiftForRepair = info.GetBoolean("USR");
                        ShiftGuid = (Guid)info.GetValue("SR", typeof(Guid));
                    }
                    break;
                case 1:
                    {
                        AvailabilityList = (List<AvailabilityData>)info.GetValue("AVD", typeof(List<AvailabilityData>));
                        UseEasyAvailability = info.GetBoolean("UEA");
                        EasyAvailability = info.GetInt32("AE");
                        TestMode = info.GetBoolean("TM");
                        EnableAdvancedAvailability = info.GetBoolean("AVE");
                    }
                    break;
                case 0:
                    AvailabilityData avData = null;

                    // Legacy data stores four limits and a flat twelve-value array: four MTBF
                    // values, then four MTTR values, then four MTTR deviations.
                    int[] limits = (int[])info.GetValue("Limits", typeof(int[]));
                    int[] mtbfMttrData = new int[12];

                    mtbfMttrData = (int[])info.GetValue("MTBFData", typeof(int[]));

                    int[,] mData = new int[4, 3];

                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            // Entry i, column j sits at i + j*4, so entry 1's MTTR (j = 1) is
                            // element 5.
                            mData[i, j] = mtbfMttrData[i + (j * 4)];
                        }
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        // Appends to the empty list created by the field initializer, giving
                        // exactly four entries.
                        avData = new AvailabilityData(limits[i], mData[i, 0], mData[i, 1], mData[i, 2]);
                        AvailabilityList.Add(avData);
                    }

                    UseEasyAvailability = info.GetBoolean("UseEasyAvailability");
                    EasyAvailability = info.GetInt32("AvailabilityEasy");
                    TestMode = info.GetBoolean("TestMode");
                    EnableAdvancedAvailability = info.GetBoolean("availEnabled");
                    break;
            }
        }
        #endregion

        #region Serialization Methods

        /// <summary>
        /// Always writes version 3. The booleans go into the single int F, the Guid is written only
        /// when non-empty, and MtbfSecondsForEasyAvailability is not written, so it returns as
        /// 108000 after a round trip.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            BitVector32 flags = new BitVector32();

            info.AddValue("avVer", 3);

            flags[EnableFlag] = EnableAdvancedAvailability;
            flags[UseEasyAvailabilityFlag] = UseEasyAvailability;
            flags[TestModeFlag] = TestMode;
            flags[ShiftGuidEmptyFlag] = ShiftGuid.Equals(Guid.Empty);
            flags[UseShiftForRepairFlag] = UseShiftForRepair;

            info.AddValue("F", flags.Data);
            info.AddValue("AVD", this.AvailabilityList);
            info.AddValue("AE", EasyAvailability);

            if (!flags[ShiftGuidEmptyFlag])
                info.AddValue("SR", ShiftGuid);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// In easy mode the percentage must be 1..100. In advanced mode entries are scanned in
        /// order: null entries are skipped, a zero limit ends the scan, a negative limit has its
        /// data checked without raising the running limit, and each positive limit must exceed the
        /// largest before it, so limits 100 then 50 report entry 2. Returns true only when no
        /// message was collected.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            int listLimit = 0;
            bool positiveLimit = false;

            if (UseEasyAvailability)
            {
                if (EasyAvailability <= 0 || EasyAvailability > 100)
                    error += "Easy availability must be between 0 and 100!\n";
            }
            else
            {
                for (int i = 0; i < AvailabilityList.Count; i++)
                {
                    // Reset for each entry, so an entry that fails the ordering rule does not get
                    // its MTBF and MTTR data checked.
                    positiveLimit = false;
                    if (AvailabilityList[i] == null)
                        continue;
                    if (AvailabilityList[i].LimitSeconds < 0)
                        positiveLimit = true;
                    else if (AvailabilityList[i].LimitSeconds <= 0)
                    {
                        break;
                    }
                    else if (AvailabilityList[i].LimitSeconds > listLimit)
                    {
                        listLimit = AvailabilityList[i].LimitSeconds;
                        positiveLimit = true;
                    }
                    else
                    {
                        error += string.Format("Upper limit for MTBF entry no {0} is less than then previous post!\n", i + 1);
                    }

                    if (positiveLimit)
                    {
                        string distError;

                        // The MTBF check is delegated to the entry's DistributionInfo and its
                        // message is embedded in the error text.
                        if (!AvailabilityList[i].MtbfData.Verify(out distError))
                        {
                            error += string.Format("MTBF data at MTBF entry no {0} has an error:{1}!\n", i + 1, distError);
                        }

                        if (AvailabilityList[i].MttrSeconds < 0)
                            error += string.Format("MTTR data at MTBF entry no {0} is less than 0!\n", i + 1);

                        if (AvailabilityList[i].MttrDeviation < 0)
                            error += string.Format("MTTR deviation data at MTBF entry no {0} is less or equal to 0!\n", i + 1);
                    }
                }
            }

            if (error != "")
                return false;
            else
                return true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Counts list slots, null ones included.
        /// </summary>
        public int NumberOfMTBF
        {
            get
            {
                return this.AvailabilityList.Count;
            }
        }

        public bool UseEasyAvailability
        {
            get { return useEasyAvailability; }
            set { useEasyAvailability = value; }
        }

        public bool TestMode
        {
            get { return testMode; }
            set { testMode = value; }
        }

        /// <summary>
        /// Outside the list the getter returns null; a null slot inside it is replaced in place by
        /// a default entry (limit -1, MTBF 36000, MTTR 3600, deviation 360), so reading can change
        /// the list.
        /// </summary>
        public AvailabilityData this[int index]
        {
            get
            {
                if (index >= 0 && index < NumberOfMTBF)
                {
                    if (AvailabilityList[index] == null)
                        AvailabilityList[index] = new AvailabilityData(-1, 36000, 3600, 360);

                    return AvailabilityList[index];
                }
                else
                    return null;
            }
            // Beyond the end but below 4 the list is padded with nulls, e.g. with one entry,
            // setting index 3 adds three nulls and stores at 3; an index of 4 or more beyond the
            // end is ignored.
            set
            {
                if (index >= 0 && index < NumberOfMTBF)
                    AvailabilityList[index] = value;
                else if (index < 4)
                {
                    //Fyll upp med null-värden upp till den sökta
                    while (NumberOfMTBF <= index)
                        AvailabilityList.Add(null);

                    AvailabilityList[index] = value;
                }
            }
        }
        #endregion

        #region Public Fields
        public bool EnableAdvancedAvailability;
        /// <summary>
        /// Percentage used in easy mode; Verify accepts 1..100.
        /// </summary>
        public int EasyAvailability = 75;
        /// <summary>
        /// MaximumEntries only sets the initial capacity; the public list can still grow past it.
        /// </summary>
        public List<AvailabilityData> AvailabilityList = new List<AvailabilityData>(MaximumEntries);
        public int MtbfSecondsForEasyAvailability = 108000; //30 hours as default
        /// <summary>
        /// Guid.Empty is recorded as a flag bit rather than a value when serialized.
        /// </summary>
        public Guid ShiftGuid = Guid.Empty;
        public bool UseShiftForRepair;
        #endregion


        #region Private Static Fields

        /// <summary>
        /// CreateMask yields the successive bits 1, 2, 4, 8 and 16; stored F values depend on this
        /// order, so a new flag belongs after UseShiftForRepairFlag.
        /// </summary>
        private static readonly int EnableFlag = BitVector32.CreateMask();
        private static readonly int UseEasyAvailabilityFlag = BitVector32.CreateMask(EnableFlag);
        private static readonly int TestModeFlag = BitVector32.CreateMask(UseEasyAvailabilityFlag);
        private static readonly int ShiftGuidEmptyFlag = BitVector32.CreateMask(TestModeFlag);
        private static readonly int UseShiftForRepairFlag = BitVector32.CreateMask(ShiftGuidEmptyFlag);

        #endregion


        #region Private Fields
        const int MaximumEntries = 4;        
        /// <summary>
        /// Easy mode is on by default.
        /// </summary>
        private bool useEasyAvailability = true;
        private bool testMode;

        #endregion


        #region Public Methods and Properties

        /// <summary>
        /// Easy mode takes precedence: when it is on, only EasyAvailability below 100 counts,
        /// whatever EnableAdvancedAvailability says. Otherwise advanced mode must be enabled and at
        /// least one non-null entry must report DoesHaveAvailability.
        /// </summary>
        public bool IsActiveWithAvailability
        {
            get
            {
                if (EnableAdvancedAvailability || useEasyAvailability)
                {
                    if (useEasyAvailability)
                    {
                        if (EasyAvailability < 100)
                            return true;
                    }
                    else
                    {
                        if (AvailabilityList != null)
                        {
                            for (int i = 0; i < AvailabilityList.Count; i++)
                            {
                                if (AvailabilityList[i] != null && AvailabilityList[i].DoesHaveAvailability)
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
