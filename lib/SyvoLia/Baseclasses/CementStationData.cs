/*
 * Holds the settings for a cement station location that supplies shotcrete: a daily working
 * window, whether fill speed is unlimited, availability figures (MTBF and MTTR) and an array of
 * CementInfo entries. The station accepts no rock, and both constructors set that up. The
 * serialization constructor reads three key layouts, chosen by "gcsVersion", while GetObjectData
 * writes only the version 3 layout, so any file saved again is upgraded. Verify runs the base
 * checks and then requires shotcrete data when fill speed is limited. The property setters check
 * ranges, but deserialized values skip those checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class CementStationData : LocationData, ISerializable
    {
        /// <summary>
        /// Times are seconds into the day, as the setters' check against Global.SecondsPerDay
        /// shows: 21600 is 6 h and 64800 is 18 h.
        /// </summary>
        private double startTime = 21600;
        private double endTime = 64800;
        /// <summary>
        /// When this is null and UseUnlimitedFillSpeed is false, Verify reports missing shotcrete
        /// data.
        /// </summary>
        public CementInfo[] CementInfo;
        public bool WorkAlways = true;
        public bool UseUnlimitedFillSpeed = true;
        /// <summary>
        /// These are the defaults used when a stored file has no value; the MTBF and MTTR setters
        /// reject anything not above 0.
        /// </summary>
        private double mtbf = 144000;
        private int mttr = 3600;

        /// <summary>
        /// AllowNoRock and canRecieveRock = false together keep the station out of rock handling.
        /// </summary>
        public CementStationData() : base(LocationTypeEnum.CementStation)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.CementStation;
            GraphicResource = "SyvoLia.Baseclasses.cementstation.DXF";
            canRecieveRock = false;
        }

        /// <summary>
        /// AllowNoRock and the location type are set again here because the base serialization
        /// constructor runs in place of the default one.
        /// </summary>
        protected CementStationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.CementStation;
            int version = info.GetInt32("gcsVersion");
            double speed;
            switch (version)
            {
                // Version 1 stored a single fill speed, which becomes one CementInfo entry keyed
                // by Guid.Empty. Example: a stored speed of 2.5 gives { CementInfo(Guid.Empty,
                // 2.5) }.
                case 1:
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    UseAvailability = info.GetBoolean("gcsUseMTBF");
                    mtbf = info.GetDouble("gcsMTBF");
                    canRecieveRock = false;
                    speed = info.GetDouble("gcsFillSpeed");
                    CementInfo = new CementInfo[] { new CementInfo(Guid.Empty, speed) };
                    break;
                case 2:
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    UseAvailability = info.GetBoolean("gcsUseMTBF");
                    mtbf = info.GetDouble("gcsMTBF");
                    // A failed read of "gcsCement" is ignored, which leaves CementInfo null, so
                    // Verify later flags the station if fill speed is limited.
                    try
                    {
                        CementInfo = (CementInfo[])info.GetValue("gcsCement", typeof(CementInfo[]));
                    }
                    catch
                    {
                    }
                    break;
                // Version 3 doesn't read "gcsUseMTBF", so UseAvailability keeps whatever the base
                // constructor restored.
                case 3:
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    mtbf = info.GetDouble("gcsMTBF");
                    CementInfo = (CementInfo[])info.GetValue("gcsCement", typeof(CementInfo[]));
                    // "gcsMTTR" is optional here; if it is absent, mttr keeps its default of 3600.
                    try
                    {
                        mttr = info.GetInt32("gcsMTTR");
                    }
                    catch
                    {
                    }
                    break;
                default:
                    // Any version other than 1 to 3 aborts deserialization of the whole object.
                    throw new Exception("Not supported version for graphic cement station class!");
            }
        }

        /// <summary>
        /// The base keys are written first, then the version 3 key set, which matches what case 3
        /// of the constructor reads.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gcsVersion", 3);
            info.AddValue("gcsWorkAlways", WorkAlways);
            info.AddValue("gcsStartTime", startTime);
            info.AddValue("gcsEndTime", endTime);
            info.AddValue("gcsUnlimitedFill", UseUnlimitedFillSpeed);
            info.AddValue("gcsMTBF", mtbf);
            info.AddValue("gcsMTTR", mttr);
            info.AddValue("gcsCement", CementInfo);
        }

        //-----------------------------Layout Class methods--------------------------------------

        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            error = "";
            // The out parameter overwrites the empty string set just above, so the base's error
            // text is the starting point.
            bool worked = base.Verify(layout,ref checkedCycles, ref LocationRequirements, out error);
            // The shotcrete check runs only when the base checks passed and fill speed is limited.
            if (worked && !UseUnlimitedFillSpeed && CementInfo == null)
                error += "Cement station doesn't have any shotcrete data!";
            // The return value depends on the error text alone, not on the base result.
            if (error == "")
                return true;
            return false;
        }

        public double StartTime
        {
            get { return startTime; }
            set
            {
                // The bounds are inclusive (0 to Global.SecondsPerDay). Start and end are checked
                // separately, so nothing here requires StartTime to come before EndTime.
                if (value < 0 || value > Global.SecondsPerDay)
                    throw new Exception("Start time for cement station must be within a day!");
                startTime = value;
            }
        }

        public double EndTime
        {
            get { return endTime; }
            set
            {
                if (value < 0 || value > Global.SecondsPerDay)
                    throw new Exception("End time for cement station must be within a day!");
                endTime = value;
            }
        }

        public double MTBF
        {
            get { return mtbf; }
            set
            {
                // Zero is rejected as well as negative values.
                if (value <= 0)
                    throw new Exception("The mtbf for cement station must be above 0!");
                mtbf = value;
            }
        }

        public int MTTR
        {
            get { return mttr; }
            set
            {
                if (value <= 0)
                    throw new Exception("The mttr for cement station must be above 0!");
                mttr = value;
            }
        }
    }
}
