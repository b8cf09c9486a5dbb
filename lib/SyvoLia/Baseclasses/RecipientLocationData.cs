/*
 * Describes a location that receives rock, with an hourly capacity and a count of dump locations
 * (where -1 means unlimited for both), a delay before it is operational, and a mode that limits
 * how much it may receive. In EasyRequest mode the limit is a distribution of amounts per time
 * period; the other modes are unlimited or a request schedule. An optional shift schedule GUID is
 * cleared when that shift leaves the shift list. Files are read as version 1 or 2 and written as
 * version 2, and Verify checks only the EasyRequest settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class RecipientLocationData : LocationData, ISerializable
    {
        /// <summary>
        /// The mode is stored as the enum under "grAllowMode" in version 2, and in version 1 it is
        /// derived from a boolean.
        /// </summary>
        public enum AllowEnum { UnlimitedAmount = 0, EasyRequest = 1, RequestSchedule = 2 };
        /// <summary>
        /// The setter accepts -1 (unlimited) or values above 0; the default is 1000.
        /// </summary>
        private int mEmptyKiloSpeedPerHour = 1000;
        /// <summary>
        /// The default of -1 means unlimited dump locations.
        /// </summary>
        private int mDumpLocations = -1;
        private double timeUntilOperational = 0;
        /// <summary>
        /// The default period is one day in seconds.
        /// </summary>
        private double allowedAmountTimePeriod = Global.SecondsPerDay;
        /// <summary>
        /// Verify reads the entry stored under Guid.Empty when the mode is EasyRequest.
        /// </summary>
        private DistributionInfoList allowedAmountPerPeriod = new DistributionInfoList(ValueBasisEnum.AsSet, false);
        public AllowEnum AllowAmountMode;
        public ProductionPlanData RequestSchedule;
        public string DialogString = "Buffer capacity/hour (tonne):";
        /// <summary>
        /// Guid.Empty means no shift schedule is assigned.
        /// </summary>
        private Guid shiftScheduleGUID = Guid.Empty;

        public RecipientLocationData() : base(LocationTypeEnum.Recipient)
        {
            LocationSpecificType = LocationEnum.Recipient;
            GraphicResource = "SyvoLia.Baseclasses.Resources.crusher.dxf";
        }

        protected RecipientLocationData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            LocationSpecificType = LocationEnum.Recipient;
            int version = info.GetInt32("grRecVersion");
            switch (version)
            { 
                // Version 1 read order: if a key in the outer try fails, every later key is
                // skipped; if a key in the inner try fails, the fields read before it keep their
                // new values and the rest keep their defaults.
                case 1:
                    try
                    {
                        mEmptyKiloSpeedPerHour = info.GetInt32("grEmptySpeed");
                        mDumpLocations = info.GetInt32("grDumpLocations");
                        DialogString = info.GetString("grDialogString");
                        try
                        {
                            timeUntilOperational = info.GetDouble("grTimeUntilOperational");
                            // The old boolean maps true to UnlimitedAmount and false to
                            // EasyRequest.
                            bool allowUnlimited = info.GetBoolean("grAllowUnlimited");
                            if (allowUnlimited)
                                AllowAmountMode = AllowEnum.UnlimitedAmount;
                            else
                                AllowAmountMode = AllowEnum.EasyRequest;

                            allowedAmountTimePeriod = info.GetDouble("grAllowTimePer");
                            allowedAmountPerPeriod = (DistributionInfoList)info.GetValue("grAllowAmount", typeof(DistributionInfoList));
                            RequestSchedule = (ProductionPlanData)info.GetValue("grReqSchedule", typeof(ProductionPlanData));
                        }
                        catch
                        { }
                    }
                    catch
                    { }
                    break;
                case 2:
                    try
                    {
                        mEmptyKiloSpeedPerHour = info.GetInt32("grEmptySpeed");
                        mDumpLocations = info.GetInt32("grDumpLocations");
                        DialogString = info.GetString("grDialogString");
                        try
                        {
                            timeUntilOperational = info.GetDouble("grTimeUntilOperational");
                            AllowAmountMode = (AllowEnum)info.GetValue("grAllowMode", typeof(AllowEnum));
                            allowedAmountTimePeriod = info.GetDouble("grAllowTimePer");
                            allowedAmountPerPeriod = (DistributionInfoList)info.GetValue("grAllowAmount", typeof(DistributionInfoList));
                            RequestSchedule = (ProductionPlanData)info.GetValue("grReqSchedule", typeof(ProductionPlanData));
                            // The GUID is read last, so any earlier missing key leaves it as
                            // Guid.Empty.
                            shiftScheduleGUID = (System.Guid)info.GetValue("grSS",typeof(System.Guid));
                        }
                        catch
                        { }
                    }
                    catch
                    { }
                    break;
                default:
                    throw new Exception("Not supported version for graphic recipient location class!");
            }
            // A stored value below -1 is reset to the default of 1000, while -1 and non-negative
            // values are kept as read.
            if (mEmptyKiloSpeedPerHour < 0 && mEmptyKiloSpeedPerHour != -1)
                mEmptyKiloSpeedPerHour = 1000;
        }

        public int EmptyKiloSpeedPerHour
        {
            get { return mEmptyKiloSpeedPerHour; }
            set
            {
                // Only -1 or a positive value is accepted; 0 and other negative values throw.
                if (value != -1 && value <= 0)
                    throw new Exception("The capacity per hour must be unlimited or above 0!");
                mEmptyKiloSpeedPerHour = value;
            }
        }

        public int DumpLocations
        {
            get { return mDumpLocations; }
            set
            {
                if (value != -1 && value <= 0)
                    throw new Exception("Dump locations must be unlimited or above 0!");
                mDumpLocations = value;
            }
        }

        public double TimeUntilOperational
        {
            get { return timeUntilOperational; }
            set
            {
                if (value < 0)
                    throw new Exception("Time until operational must be 0 or above!");
                timeUntilOperational = value;
            }
        }

        public double AllowedAmountTimePeriod
        {
            get { return allowedAmountTimePeriod; }
            set 
            {
                if (value <= 0)
                    throw new Exception("The time period for allowed amount must be above 0!");
                allowedAmountTimePeriod = value;
            }
        }

        public DistributionInfoList AllowedAmountPerPeriod
        {
            get { return allowedAmountPerPeriod; }
            set
            {
                // A null value is ignored, so the setter never replaces the list with null.
                if(value != null)
                    allowedAmountPerPeriod = value;
            }
        }

        /// <summary>
        /// Casts newIndex straight to DistributionEnum, so the index must match the enum's numeric
        /// values.
        /// </summary>
        private void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            allowedAmountPerPeriod.DistributionType = (DistributionInfo.DistributionEnum)newIndex;
        }

        //------------------------------------Layout Class methods-------------------------------------
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            error = "";
            bool worked = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (worked)
            {
                // Only EasyRequest has settings to check; the other modes pass once the base
                // checks have passed.
                switch (AllowAmountMode)
                {
                    case AllowEnum.EasyRequest:
                        if (allowedAmountTimePeriod <= 0)
                            error += String.Format("At {0}: The receive schedule period must be above 0!\n",Name);
                        DistributionInfo di = allowedAmountPerPeriod.GetDistribution(Guid.Empty);
                        if (di == null)
                            error += String.Format("At {0}: No amount exist per receive period!",Name);
                        else
                        {
                            // The scan looks for a non-zero amount. With values [0, 0, 5], i stops
                            // at 2 and the check passes; with [0, 0], i reaches 2 = NumberOfValues
                            // and the error is added.
                            int i = 0;
                            while (i < di.NumberOfValues && di.ValueList[i] == 0)
                                i++;
                            if (i >= di.NumberOfValues)
                            error += String.Format("At {0}: No amount exist per receive period!", Name);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The result depends only on whether any error text was gathered.
            if (error == "")
                return true;
            return false;
        }

        #region INode Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Version 2 writes every field that case 2 of the constructor reads, including the
            // shift schedule GUID.
            info.AddValue("grRecVersion", 2);
            info.AddValue("grEmptySpeed", mEmptyKiloSpeedPerHour);
            info.AddValue("grDumpLocations", mDumpLocations);
            info.AddValue("grDialogString", DialogString);
            info.AddValue("grTimeUntilOperational", timeUntilOperational);
            info.AddValue("grAllowMode", AllowAmountMode);
            info.AddValue("grAllowTimePer", allowedAmountTimePeriod);
            info.AddValue("grAllowAmount", allowedAmountPerPeriod);
            info.AddValue("grReqSchedule", RequestSchedule);
            info.AddValue("grSS", shiftScheduleGUID);
        }

        #endregion

        public Guid ShiftScheduleGUID
        {
            get { return shiftScheduleGUID; }
            set { shiftScheduleGUID = value; }
        }

        /// <summary>
        /// An empty GUID is skipped. Otherwise the GUID is cleared when its shift is no longer in
        /// the list.
        /// </summary>
        public override void ShiftScheduleListChanged(ShiftList list)
        {
            if (!shiftScheduleGUID.Equals(Guid.Empty))
            {
                if (list.FindShift(shiftScheduleGUID) == null)
                shiftScheduleGUID = Guid.Empty;
            }
        }

    }
}
