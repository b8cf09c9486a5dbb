using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class containing data about LoadingBay types of locations
    /// </summary>
    [Serializable()]
    public class LoadingBay2LocationData : LocationData, ISerializable
    {
        #region constructors
        /// <summary>
        /// Just a regular constructor
        /// </summary>
        public LoadingBay2LocationData()
            : base(LocationTypeEnum.LoadingBay)
        {
            LocationSpecificType = LocationEnum.LoadingBay2;
            MaximumCapacityKilo = 1000000;
            AllowedRockTypeToRecieve[2] = true;
            LoadingAndTransportActivity.SetBackfill();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }
        /// <summary>
        /// Constructor added for serialization interfacing
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LoadingBay2LocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            LocationSpecificType = LocationEnum.LoadingBay2;
            AllowedRockTypeToRecieve[2] = true;
            int version = info.GetInt32("glb2Version");
            switch (version)
            {
                case 1:
                case 2:
                    object tempObject = info.GetValue("gsplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    if (version == 1)
                    {
                        Area = info.GetInt32("gsplMineArea");
                    }
                    RockAtLocation = (RockTypePart[])info.GetValue("gsplRock", typeof(RockTypePart[]));
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    break;
                case 3:
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    RockAtLocation = (RockTypePart[])info.GetValue("RAL", typeof(RockTypePart[]));
                    break;
                default:
                    throw new Exception("Not supported version for graphic loading bay 2 location class!");
            }
        }
        #endregion constructors

        #region serialization
        /// <summary>
        /// Serialization method needed for ISerializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("glb2Version", 3);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("RAL", RockAtLocation);
        }
        #endregion serialization

        #region GeneralVariables
        /// <summary>
        /// The rock at location
        /// </summary>
        public RockTypePart[] RockAtLocation;
        #endregion GeneralVariables

        #region LoadingBay2
        int timeForRequirements = 0;
        #endregion LoadingBay2

        #region LocationInformation
        Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);
        #endregion LocationInformation

        #region properties
        /// <summary>
        /// The loading and transport activity for this object
        /// </summary>
        public Activity LoadingAndTransportActivity
        {
            get
            {
                return loadingAndTransportActivity;
            }
        }
        /// <summary>
        /// Returns the allowed transport methods
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new TransportMethodEnum[] { TransportMethodEnum.LoaderDrivesToTruck, TransportMethodEnum.Loader2Truck, TransportMethodEnum.Truck }; }
        }
        /// <summary>
        /// The amount of seconds this location takes to find next possible activity
        /// </summary>
        public int TimeForRequirements
        {
            get { return timeForRequirements; }
            set { timeForRequirements = value; }
        }
        #endregion properties

        #region methods
        /// <summary>
        /// Verification to see that object is ready to be used. If all the relevant information is OK, it returns true.
        /// Otherwise false and the variable error will contain the error message.
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="checkedCycles"></param>
        /// <param name="LocationRequirements"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool ok = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);

            if (ok)
            {
                LoadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Method to change the rocktype at this location.
        /// </summary>
        /// <param name="rockAtLocation">Array of rocktypes with their specific amounts (percent)</param>
        public void SetRockTypes(RockTypePart[] rockAtLocation)
        {
            if (rockAtLocation != null)
            {
                int sum = 0;
                int j;
                for (int i = 0; i < rockAtLocation.Length; i++)
                {
                    sum += rockAtLocation[i].PercentAmount;
                    for (j = i + 1; j < rockAtLocation.Length && rockAtLocation[i].RockProfileID != rockAtLocation[j].RockProfileID; j++) ;
                    if (j < rockAtLocation.Length)
                    {
                        throw new Exception("Cannot set the same rock prorerty twice!");
                    }
                }
                if (sum != 100)
                {
                    throw new Exception("The sum of all percentages are not 100!");
                }
            }
            RockAtLocation = rockAtLocation;
        }
        /// <summary>
        /// Returns the rock types and the percent of every rock type at this location.
        /// </summary>
        /// <returns></returns>
        public RockTypePart[] GetRockTypeInfo()
        {
            return RockAtLocation;
        }

        /// <summary>
        /// Updates transport destination if changed
        /// </summary>
        /// <param name="fromID"></param>
        /// <param name="toID"></param>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (LoadingAndTransportActivity != null)
            {
                for (int i = 0; i < Activity.Alternatives; i++)
                {
                    if (LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID = toID;
                    }
                    if (LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID = toID;
                    }
                    if (!LoadingAndTransportActivity.LTInfo.JustOreWaste &&
                        LoadingAndTransportActivity.LTInfo[i, 2].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 2].TransportDestinationID = toID;
                    }
                }
            }
        }
        /// <summary>
        /// Updates removed location
        /// </summary>
        /// <param name="loc2Remove"></param>
        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (loadingAndTransportActivity != null)
            {
                loadingAndTransportActivity.ObjectRemoved(loc2Remove);
            }
        }
        /// <summary>
        /// Used when switching between time and speed as way to set fill rate
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }
        #endregion methods
    }
}
