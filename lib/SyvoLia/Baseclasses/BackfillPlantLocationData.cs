#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Contains data for the backfill plant location class
  /// </summary>
  [Serializable]
  public class BackfillPlantLocationData : LocationData, ISerializable, ILTobject
  {
    #region variables

    /// <summary>
    /// How often to attempt to automatically paste fill
    /// </summary>
    public int AutomaticPasteFillSpeed;
    /// <summary>
    /// How the plant shall react when the specific backfill has been transported
    /// </summary>
    public AutoFillModeEnum AutoFillMode;
    /// <summary>
    /// Number of loading spots
    /// (0 = unlimited)
    /// </summary>
    private int loadingSpots = 0;
    /// <summary>
    /// True if the production is unlimited
    /// </summary>
    public Boolean UnlimitedProduction = true;
    /// <summary>
    /// Which backfill type to produce
    /// </summary>
    public Guid BackfillToProduceGUID = Guid.Empty;
    /// <summary>
    /// How many location may be activylay filled simultaneously
    /// </summary>
    public int ConcurrentlyAutoFills = 1;

    /// <summary>
    /// Activity for loading and transport
    /// </summary>
    private Activity loadingAndTransportActivity =
      new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);

    #region Production variables

    /// <summary>
    /// Availability
    /// </summary>
    private int availability = 100;
    /// <summary>
    /// Amount produced per interval
    /// </summary>
    private double amountPerTimeInKilos = 1000;
    /// <summary>
    /// Time between every interval
    /// </summary>
    private int timeBetweenAmountInSeconds = 3600; // 60 minutes
    #endregion

    #endregion

    /// <summary>
    /// Defines how backfill should be handled
    /// </summary>
    public enum AutoFillModeEnum
    {
      /// <summary>No backfill is autofilled</summary>
      NoAutoFill,
      /// <summary>All backfill is autofilled</summary>
      AutoFill
    }

    /// <summary>
    /// Default ctor
    /// </summary>
    public BackfillPlantLocationData() :
      base(LocationTypeEnum.Production)
    {
      AllowNoRock();

      GraphicResource = "SyvoLia.Baseclasses.Resources.cylinder.DXF";
      LocationSpecificType = LocationEnum.BackfillPlant;
      // Will go to dumps and to face with tipping
      loadingAndTransportActivity.LTInfo[0, 2].TransportMethod = TransportMethodEnum.Truck;
      loadingAndTransportActivity.LTInfo[1, 2].TransportMethod = TransportMethodEnum.Truck;
      loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
      canRecieveRock = false;
      LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;

    }

    /// <summary>
    /// The special ctor for serialization support
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">serialization context</param>
    protected BackfillPlantLocationData(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
      AllowNoRock();
      LocationSpecificType = LocationEnum.BackfillPlant;

      int ver = info.GetInt32("gbfVer");
      switch (ver)
      {
        case 1:
          tempObject = info.GetValue("gbfLT", typeof(OldFormat.ActivityOldFormat));
          loadingAndTransportActivity = ((OldFormat.ActivityOldFormat)tempObject).ConvertToNewFormat();
          canRecieveRock = false;
          UnlimitedProduction = info.GetBoolean("gbfU");
          Availability = info.GetInt32("gbfAV");
          try
          {
            BackfillToProduceGUID = (Guid)info.GetValue("gbfBFTP", typeof(Guid));
            if (LocationLoadingParameters == null)
            {
              LocationLoadingParameters = new LocationLoadingParametersInfo();
            }
            LocationLoadingParameters.LoadSpots = info.GetInt32("gbfMLS");
            if (LocationLoadingParameters.LoadSpots <= 0)
            {
              LocationLoadingParameters.LoadSpots = 1;
              LocationLoadingParameters.UnlimitedLoadSpots = true;
            }
            amountPerTimeInKilos = info.GetDouble("gbfProd");
            timeBetweenAmountInSeconds = info.GetInt32("gbfTime");
            AutomaticPasteFillSpeed = info.GetInt32("gbfAFS");
            bool temp = info.GetBoolean("gbfCDAF");
            if (temp == true)
            {
              AutoFillMode = AutoFillModeEnum.AutoFill;
            }
          }
          catch { }
          break;
        case 2:
          tempObject = info.GetValue("gbfLT", typeof(OldFormat.ActivityOldFormat));
          loadingAndTransportActivity = ((OldFormat.ActivityOldFormat)tempObject).ConvertToNewFormat();
          canRecieveRock = false;
          UnlimitedProduction = info.GetBoolean("gbfU");
          Availability = info.GetInt32("gbfAV");
          BackfillToProduceGUID = (Guid)info.GetValue("gbfBFTP", typeof(Guid));
          if (LocationLoadingParameters == null)
          {
            LocationLoadingParameters = new LocationLoadingParametersInfo();
          }
          LocationLoadingParameters.LoadSpots = info.GetInt32("gbfMLS");
          if (LocationLoadingParameters.LoadSpots <= 0)
          {
            LocationLoadingParameters.LoadSpots = 1;
            LocationLoadingParameters.UnlimitedLoadSpots = true;
          }
          amountPerTimeInKilos = info.GetDouble("gbfProd");
          timeBetweenAmountInSeconds = info.GetInt32("gbfTime");
          AutomaticPasteFillSpeed = info.GetInt32("gbfAFS");
          AutoFillMode = (AutoFillModeEnum)info.GetValue("gbfAFM", typeof(AutoFillModeEnum));
          if ((int)AutoFillMode > 1)
          {
            AutoFillMode = AutoFillModeEnum.AutoFill;
          }
          ConcurrentlyAutoFills = info.GetInt32("gbfCAF");
          break;
        case 3:
          tempObject = info.GetValue("gbfLT", typeof(OldFormat.ActivityOldFormat));
          loadingAndTransportActivity = ((OldFormat.ActivityOldFormat)tempObject).ConvertToNewFormat();
          canRecieveRock = false;
          UnlimitedProduction = info.GetBoolean("gbfU");
          Availability = info.GetInt32("gbfAV");
          BackfillToProduceGUID = (Guid)info.GetValue("gbfBFTP", typeof(Guid));
          amountPerTimeInKilos = info.GetDouble("gbfProd");
          timeBetweenAmountInSeconds = info.GetInt32("gbfTime");
          AutomaticPasteFillSpeed = info.GetInt32("gbfAFS");
          AutoFillMode = (AutoFillModeEnum)info.GetValue("gbfAFM", typeof(AutoFillModeEnum));
          if ((int)AutoFillMode > 1)
          {
            AutoFillMode = AutoFillModeEnum.AutoFill;
          }
          ConcurrentlyAutoFills = info.GetInt32("gbfCAF");
          break;
        case 4:
          loadingAndTransportActivity = (Activity)info.GetValue("gbfLT", typeof(Activity));
          canRecieveRock = false;
          UnlimitedProduction = info.GetBoolean("gbfU");
          Availability = info.GetInt32("gbfAV");
          BackfillToProduceGUID = (Guid)info.GetValue("gbfBFTP", typeof(Guid));
          amountPerTimeInKilos = info.GetDouble("gbfProd");
          timeBetweenAmountInSeconds = info.GetInt32("gbfTime");
          AutomaticPasteFillSpeed = info.GetInt32("gbfAFS");
          AutoFillMode = (AutoFillModeEnum)info.GetValue("gbfAFM", typeof(AutoFillModeEnum));
          if ((int)AutoFillMode > 1)
          {
            AutoFillMode = AutoFillModeEnum.AutoFill;
          }
          ConcurrentlyAutoFills = info.GetInt32("gbfCAF");
          break;

        default: throw new Exception("Not supported version for graphic backfill plant location class!");
      }

      LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;
    }

    /// <summary>
    /// Serialization support
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">serialization context</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("gbfVer", 4);

      info.AddValue("gbfLT", loadingAndTransportActivity);
      info.AddValue("gbfU", UnlimitedProduction);
      info.AddValue("gbfAV", Availability);
      info.AddValue("gbfBFTP", BackfillToProduceGUID);
      info.AddValue("gbfProd", amountPerTimeInKilos);
      info.AddValue("gbfTime", timeBetweenAmountInSeconds);
      info.AddValue("gbfAFS", AutomaticPasteFillSpeed);
      info.AddValue("gbfAFM", AutoFillMode);
      info.AddValue("gbfCAF", ConcurrentlyAutoFills);
    }

    #region Properties

    /// <summary>
    /// Loading and transport activity
    /// </summary>
    public Activity LoadingAndTransportActivity
    {
      get { return loadingAndTransportActivity; }
      set
      {
        if (value != null)
        {
          loadingAndTransportActivity = value;
        }
      }
    }

    /// <summary>
    /// Update transport destinations
    /// </summary>
    /// <param name="fromID">from ID</param>
    /// <param name="toID">to ID</param>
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
    /// Allowed transport methods
    /// </summary>
    public override TransportMethodEnum[] AllowedTransportMethods
    {
      get { return new TransportMethodEnum[] { TransportMethodEnum.Truck }; }
    }

    /// <summary>
    /// Availability
    /// </summary>
    public int Availability
    {
      get { return availability; }
      set
      {
        if ((value <= 0) || (value > 100))
        {
          throw new Exception("Availability for Backfill plant must be between 1 and 100%!");
        }
        availability = value;
      }

    }

    /// <summary>
    /// Number of loading spots
    /// (0 = unlimited)
    /// </summary>
    public int LoadingSpots
    {
      get { return loadingSpots; }
      set
      {
        if (value < 0)
        {
          throw new Exception("Loading spots must be unlimited (0) or above 0!");
        }
        loadingSpots = value;
      }
    }

    /// <summary>
    /// Amount produced per interval
    /// </summary>
    public double AmountPerTimeInKilos
    {
      get { return amountPerTimeInKilos; }
      set
      {
        if (value < 0)
        {
          throw new Exception("Production cannot be lower than 0!");
        }
        amountPerTimeInKilos = value;
      }
    }

    /// <summary>
    /// Time between every interval
    /// </summary>
    public int TimeBetweenAmountInSeconds
    {
      get { return timeBetweenAmountInSeconds; }
      set
      {
        if (value <= 0)
        {
          throw new Exception("The time between production must be above 0!");
        }
        timeBetweenAmountInSeconds = value;
      }
    }

    #endregion

    /// <summary>
    /// Verify the object
    /// </summary>
    /// <param name="layout">The layout to verify</param>
    /// <param name="checkedCycles">Holds info about what cycles have been checked</param>
    /// <param name="LocationRequirements">Will be appended with the location requirements for this location
    /// If no location objects (excavators, trucks crushers etc) will be attached to it we assume that all is needed</param>
    /// <param name="error">the error if the verification failed</param>
    /// <returns>True if ok</returns>
    public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      bool valid = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
      if ((valid == true) &&
        (loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error) == true) &&
        (AutoFillMode != AutoFillModeEnum.NoAutoFill) && (AutomaticPasteFillSpeed <= 0))
      {
        error = error + "Automatic paste fill speed must be above 0!";
      }

      if (error == "")
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Give the location possibilty to react on removal of rock profile
    /// </summary>
    /// <param name="list">the remaining profiles</param>
    internal override void RockPropertyListChanged(RockProfileList list)
    {
      base.RockPropertyListChanged(list);
      if ((BackfillToProduceGUID.Equals(Guid.Empty) == false) &&
        (list.FindProfile(BackfillToProduceGUID) == null))
      {
        BackfillToProduceGUID = Guid.Empty;
      }
    }

    /// <summary>
    /// React on a face profile list has rearranged
    /// </summary>
    /// <param name="list">the remaining profiles</param>
    internal override void FaceProfileListChanged(FaceProfileList list)
    {
      FaceProfile prof = null;
      if (loadingAndTransportActivity.ActivityTimes != null)
      {
        // Delete
        List<Guid> keys = loadingAndTransportActivity.ActivityTimes.GetFaceProfileIDs();
        if (keys != null)
        {
          for (int i = 0; i < keys.Count; i++)
          {
            if (list.FindProfile(keys[i]) == null)
            {
              // Remove from list
              loadingAndTransportActivity.ActivityTimes.Remove4Face(keys[i]);
            }
          }
        }
      }
      // Add
      if ((list.Count > 0) && (loadingAndTransportActivity.ActivityTimes == null))
      {
        loadingAndTransportActivity.ActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
      }

      for (int i = 0; i < list.Count; i++)
      {
        prof = list[i];
        // First: if activity times aren't set 
        if (loadingAndTransportActivity.ActivityTimes.DoesFaceProfileExist(prof.GUID) == false)
        {
          // Add it
          // Recover the distribution type of all existing activities
          DistributionInfo.DistributionEnum distType = loadingAndTransportActivity.ActivityTimes.DistributionType;
          DistributionInfo di = new DistributionInfo(distType);
          loadingAndTransportActivity.ActivityTimes.AddToList(prof.GUID, di);
        }
      }

    }


    /// <summary>
    /// Stop using face profiles for the loading and transport activity
    /// </summary>
    public override void RemoveUseFaceProfiles()
    {
      loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
      loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
    }
  }
}

#pragma warning restore 1591
