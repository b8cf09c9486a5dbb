/*
 * Models a meeting point in a road network that cannot receive rock. Its only data of its own is
 * the periodic vehicle pass statistic, which is saved and loaded only while
 * LayoutData.SaveOutputData is set. Verification adds nothing beyond the base checks, and
 * serialization supports format version 1 only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using log4net;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    /// <summary>
    /// Meeting location in road networks constrained by vehicle width.
    /// </summary>
    public class MeetingLocationData : LocationData, ISerializable
    {
        /// <summary>
        /// Null unless output data is saved or loaded with SaveOutputData set.
        /// </summary>
        public List<ValueInfo> StatisticPeriodicVehiclePasses;

        public MeetingLocationData() : base(LocationTypeEnum.MeetingLocation) 
        {
            LocationSpecificType = LocationEnum.MeetingLocation;
            canRecieveRock = false;
            AllowedRockTypeToRecieve[2] = false;
            GraphicResource = "SyvoLia.Baseclasses.Resources.Ngon1.DXF";
        }


        #region Serialization Handling
        /// <summary>
        /// Only version 1 exists, and any other version throws. The statistic key is read only
        /// under the same flag used when writing it.
        /// </summary>
        protected MeetingLocationData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            LocationSpecificType = LocationEnum.MeetingLocation;
            // Deserialize the data:
            Int32 ver = info.GetInt32("gmlVer");
            switch (ver)
            {
                case 1:
                    if (LayoutData.SaveOutputData)
                    {
                        StatisticPeriodicVehiclePasses = (List<ValueInfo>)info.GetValue("SPVP", typeof(List<ValueInfo>));
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphic meeting location class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Serialize the class:
            info.AddValue("gmlVer", 1);
            if (LayoutData.SaveOutputData)
            {
                info.AddValue("SPVP", StatisticPeriodicVehiclePasses);
            }
        }
        #endregion

        /// <summary>
        /// Verifies input from user such that the location object is valid for simulation.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The base result is not used directly: success means no error text came back.
            bool result = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (error == "") return true;
            return false;
        }
    }
}
