/*
 * Represents a top transfer pass: a location that can receive rock, is tied to an end location by
 * ID and has a time before it becomes operational. Verify requires the end location to exist in
 * the layout, and ObjectRemoved breaks the link when that location is deleted. Files have a single
 * version, and a missing field is tolerated on load.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class TopTransferPassData : LocationData, ISerializable
    {
        private double timeUntilOperational = 0;
        /// <summary>
        /// The value -1 means no end location, and ObjectRemoved sets it back to -1.
        /// </summary>
        public int EndLocationID = -1;

        public TopTransferPassData():base(LocationTypeEnum.TTP)
        {
            GraphicResource = "SyvoLia.Baseclasses.Resources.Raise_top.dxf";
            LocationSpecificType = LocationEnum.TTP;
            canRecieveRock = true;
        }

        protected TopTransferPassData(SerializationInfo info, StreamingContext context): base(info, context)
        {
            LocationSpecificType = LocationEnum.TTP;
            int version = info.GetInt32("gttVersion");
            switch (version)
            {
                case 1:
                    // Both fields share one try, so a missing key leaves that field and any after
                    // it at their defaults of 0 and -1.
                    try
                    {
                        timeUntilOperational = info.GetDouble("gttTimeUntilOperational");
                        EndLocationID = info.GetInt32("gttEndLoc");
                    }
                    catch
                    { }
                    break;
                default:
                    throw new Exception("Not supported version for graphic top transfer pass class!");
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

        //-----------------------------Layout Class methods--------------------------------------
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            error = "";

            bool worked = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (worked)
            {
                // The end location is looked up only when the base checks pass. The message
                // replaces the error text rather than adding to it.
                LocationData endLoc = layout.FindLocation(EndLocationID);
                if(endLoc == null)
                    error = "Cannot find the end location the top transfer pass "+ Name+" belongs to!\n";
            }
            if (error != "")
                return false;
            return true;
        }

        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            // Comparing by ID means removing any other location leaves the link unchanged.
            if (EndLocationID == loc2Remove.ID)
                EndLocationID = -1;
        }

        //-------------------------------INode class methods------------------------------------------------

        #region INode Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gttVersion", 1);
            info.AddValue("gttEndLoc", EndLocationID);
            info.AddValue("gttTimeUntilOperational", timeUntilOperational);
        }

        #endregion
    }
}
