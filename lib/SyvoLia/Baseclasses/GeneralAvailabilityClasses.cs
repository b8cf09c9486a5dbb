/*
 * Models a schedule of general availability changes: a starting percentage plus a list of items,
 * each pairing a period count with a new percentage, and a period length given as a
 * ReportLengthEnum. GeneralAvailabilityChanger serializes the schedule under version 1 and
 * compares two schedules field by field and item by item. GeneralAvailabilityData holds a single
 * percentage validated to 1..100 together with an enabled switch.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class GeneralAvailabilityChanger : System.Runtime.Serialization.ISerializable
    {
        public bool Enable = false;
        public List<GeneralAvailabilityItem> GeneralAvailabilityChangeList = new List<GeneralAvailabilityItem>();
        /// <summary>
        /// Percentage before any listed change; 100 by default.
        /// </summary>
        public int StartGeneralAvailability = 100;
        public ReportLengthEnum PeriodLength = ReportLengthEnum.OneMonth;
        /// <summary>
        /// Not written by GetObjectData, so a deserialized changer holds DateTime.MinValue; IsEqual
        /// does compare it.
        /// </summary>
        public DateTime StartDate = DateTime.MinValue;


        public GeneralAvailabilityChanger()
        {
        }

        #region Serialization Methods

        /// <summary>
        /// Writes version 1 with the item list, start percentage, enable switch and period length.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("gaVersion", (int)1);
            info.AddValue("pList", GeneralAvailabilityChangeList);
            info.AddValue("pStart", StartGeneralAvailability);
            info.AddValue("pEnable", Enable);
            info.AddValue("gPLength", PeriodLength);
        }

        /// <summary>
        /// The version key is required here, so a stream without gaVersion throws
        /// SerializationException; a version other than 1 leaves every default in place.
        /// </summary>
        protected GeneralAvailabilityChanger(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int gaVersion = info.GetInt32("gaVersion");

            switch (gaVersion)
            {

                case 1:
                    GeneralAvailabilityChangeList = (List<GeneralAvailabilityItem>)info.GetValue("pList", typeof(List<GeneralAvailabilityItem>));
                    StartGeneralAvailability = info.GetInt32("pStart");
                    Enable = info.GetBoolean("pEnable");
                    PeriodLength = (ReportLengthEnum)info.GetValue("gPLength", typeof(ReportLengthEnum));
                    break;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Nothing is added to error, so the result is true.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";

            if (error == "")
                return true;
            else
                return false;
        }

        public void Clear()
        {
            GeneralAvailabilityChangeList.Clear();
        }

        public void Add(GeneralAvailabilityItem item)
        {
            GeneralAvailabilityChangeList.Add(item);
        }

        /// <summary>
        /// Returns false for null or a different item count, then checks the scalar settings and
        /// finally each item's two values by position, so the same items in another order are
        /// unequal.
        /// </summary>
        public bool IsEqual(GeneralAvailabilityChanger obj2)
        {
            if (obj2 == null || this.Count != obj2.Count)
                return false;

            if (this.StartGeneralAvailability != obj2.StartGeneralAvailability)
                return false;

            if (this.Enable != obj2.Enable)
                return false;

            if (this.PeriodLength != obj2.PeriodLength)
                return false;

            if (this.StartDate != obj2.StartDate)
                return false;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].NewGeneralAvailability != obj2[i].NewGeneralAvailability || this[i].PeriodsUntilChange != obj2[i].PeriodsUntilChange)
                    return false;
            }

            return true;
        }
        #endregion

        #region Public Properties
        public int Count
        {
            get
            {
                return GeneralAvailabilityChangeList.Count;
            }
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException from the underlying List.
        /// </summary>
        public GeneralAvailabilityItem this[int index]
        {
            get
            {
                return GeneralAvailabilityChangeList[index];
            }
        }
        #endregion

        public delegate void GeneralAvailabilityChangedDelegate(int generalAvailability);

    }

    public class GeneralAvailabilityData
    {
        private int availability = 100;
        private bool enabled = true;

        public GeneralAvailabilityData()
        {
        }

        public int Availability
        {
            get
            {
                return availability;
            }

            // Rejects 0, negatives and values over 100 with a general Exception, leaving the
            // previous value.
            set
            {
                if (value <= 0 || value > 100)
                    throw new Exception("General availability must be between 1 and 100%!");

                this.availability = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

    }

    /// <summary>
    /// Both public fields are serialized by the default formatter through the attribute, with no
    /// version handling.
    /// </summary>
    [Serializable]
    public class GeneralAvailabilityItem
    {
        public double PeriodsUntilChange;
        public int NewGeneralAvailability = 50;

        public GeneralAvailabilityItem(double periodsUntilChange, int generalAvailability)
        {
            this.PeriodsUntilChange = periodsUntilChange;
            this.NewGeneralAvailability = generalAvailability;
        }
    }

}
