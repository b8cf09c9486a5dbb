#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Contains the data for the Master class
  /// </summary>
  [Serializable]
  public class MasterLocationData: LocationData, ISerializable
  {
    #region variables
    
    /// <summary>
    /// Represents which productionmodules are active
    /// </summary>
    public int ActiveProductionModules;
    /// <summary>
    /// Connected slave id
    /// </summary>
    public int SlaveLocationID = -1;
    /// <summary>
    /// Possible production types
    /// </summary>
    public List<IProduction> ProductionModules = new List<IProduction>();
    /// <summary>
    /// This is what STOC in the start cycle should be the first STOC to start
    /// </summary>
    private int startActivityCycle = -1;
    /// <summary>
    /// This is the activity in the start cycle that shall start production
    /// </summary>
    private int startActivityInStartCycle = -1;
    /// <summary>
    /// This is round we should start
    /// </summary>
    private Int16 startRoundForStartActivity;

    #endregion

    /// <summary>
    /// Default ctor
    /// </summary>
    public MasterLocationData()
      : 
      base(LocationTypeEnum.Production)
    {
      AllowNoRock();

      GraphicResource = "SyvoLia.Baseclasses.Resources.cross_square.DXF";
      LocationSpecificType = LocationEnum.Master;

      AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = false;
      canRecieveRock = false;
      StartDelay = new DistributionInfoList(ValueBasisEnum.AsSet, false);
      StartDelay.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Triangular));
    }

    /// <summary>
    /// The special ctor for serialization support
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">serialization context</param>
    protected MasterLocationData(SerializationInfo info, StreamingContext context) :
      base(info ,context)
    {
      AllowNoRock();
      LocationSpecificType = LocationEnum.BackfillRecipient;

      int ver = info.GetInt32("gmlVer");
      switch (ver)
      {
        case 1:
          AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = false;
          canRecieveRock = false;
          ActiveProductionModules = info.GetInt32("gmlAPM");
          ProductionModules = (List<IProduction>)info.GetValue("gmlPM", typeof(List<IProduction>));
          SlaveLocationID = info.GetInt32("gmlSL");
          LocationSpecificType = LocationEnum.Master;
          break;

        case 2:
          AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = false;
          canRecieveRock = false;
          ActiveProductionModules = info.GetInt32("gmlAPM");
          ProductionModules = (List<IProduction>)info.GetValue("gmlPM", typeof(List<IProduction>));
          SlaveLocationID = info.GetInt32("gmlSL");
          LocationSpecificType = LocationEnum.Master;
          startActivityCycle = info.GetInt32("gmlSAC");
          startActivityInStartCycle = info.GetInt32("gmlSA");
          startRoundForStartActivity = info.GetInt16("gmlSR");
          break;

        default:
          throw new Exception("Not supported version for graphic master location class!");
      }
    }

    /// <summary>
    /// Serialization support
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">serialization context</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("gmlVer", 2);
      info.AddValue("gmlAPM", ActiveProductionModules);
      info.AddValue("gmlPM", ProductionModules);
      info.AddValue("gmlSL", SlaveLocationID);
      info.AddValue("gmlSAC", startActivityCycle);
      info.AddValue("gmlSA", startActivityInStartCycle);
      info.AddValue("gmlSR", startRoundForStartActivity);
    }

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
      if (valid == true)
      {
        string tempError = "";
        // First, see if we don't have a slave location, in that case all STOC must be defined to be performed at the primary location
        if (SlaveLocationID < 0)
        {
          for (int i = 0; i < ProductionModules.Count; i++)
          {
            if (((ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0) &&
              (ProductionModules[i].Cycles != null))
            {
              for (int j = 0; (error == "") && (j < ProductionModules[i].Cycles.Count); j++)
              {
                for (int k = 0; k < ProductionModules[i].Cycles[j].Cycle.Count; k++)
                {
                  if (ProductionModules[i].Cycles[j].Cycle[k].ShallBePerformedAtPrimaryLocation == false)
                  {
                    error = error + string.Format("{0}-{1} has an activity that is configured to be performed at the secondary location, but no secondary location is assigned!\n",
                      Name, ProductionModules[i].Cycles[j].Cycle.Name);
                  }
                }
              }
            }
          }
        }
        for (int i = 0; i < ProductionModules.Count; i++)
        {
          if (((ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0) && (ProductionModules[i].Verify(ref checkedCycles, ref LocationRequirements, out tempError) == false))
          {
            error = error + string.Format("{0}:{1}", Name, tempError);
          }
        }
      }
      if (error.Length == 0)
      {
        return true;
      }
      return false;
    }


    /// <summary>
    /// Cleanup the location
    /// </summary>
    /// <param name="layout">the layout</param>
    public override void CleanUp(LayoutData layout)
    {
      base.CleanUp(layout);
      if (SlaveLocationID >= 0)
      {
        SlaveLocationData slave = (SlaveLocationData)layout.FindLocation(SlaveLocationID);
        if (slave != null)
        {
          slave.MasterLocationID = -1;
        }
      }
    }

    #region Cycle functions

    /// <summary>
    /// Exchange all ActivityCycles in all production modules with the ones on the provided list
    /// Connection is made through the uniqueInstanceID
    /// </summary>
    /// <param name="globalCycles">A list containing cycles that should be used</param>
    public void UpdateActivityCyclesFromGlobalList(ActivityCycleList globalCycles)
    {
      ActivityCycle tempCycle = null;
      bool[] selected;
      Activity activity = null;
      // 1
      for (int globalCyclesCounter = 0; globalCyclesCounter < globalCycles.Count; globalCyclesCounter++)
      {
        for (int productionModuleCounter = 0; productionModuleCounter < ProductionModules.Count; productionModuleCounter++)
        {
          for (int productionModuleCycleCounter = 0; productionModuleCycleCounter < ProductionModules[productionModuleCounter].Cycles.Count; productionModuleCycleCounter++)
          {
            Guid tempGUID = Guid.Empty;
            // 2 GUID
            tempGUID = ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle.GUID;
            if (tempGUID.Equals(globalCycles[globalCyclesCounter].GUID))
            {
              // Need to update this cycle
              tempCycle =
                globalCycles[globalCyclesCounter].Clone(ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle.UniqueInstanceID);
              // 3 Watch for 2 activities with same ID below #
              selected = new bool[ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle.Count];
              // 4
              for (int globalCyclesSTOCCounter = 0; globalCyclesSTOCCounter < globalCycles[globalCyclesCounter].Count; globalCyclesSTOCCounter++)
              {
                // 5
                for (int productionModuleCyclesSTOCCounter = 0; productionModuleCyclesSTOCCounter < ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle.Count; productionModuleCyclesSTOCCounter++)
                {
                  activity = ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle[productionModuleCyclesSTOCCounter];
                  // 6
                  if ((!selected[productionModuleCyclesSTOCCounter]) && (activity.Type == globalCycles[globalCyclesCounter][globalCyclesSTOCCounter].Type) &&
                    (activity.ActivityTypeID == globalCycles[globalCyclesCounter][globalCyclesSTOCCounter].ActivityTypeID))
                  {
                    // 7 
                    if ((activity.ID.Equals(Guid.Empty) == false) && (activity.ID.Equals(globalCycles[globalCyclesCounter][globalCyclesSTOCCounter].ID) == false))
                    {
                      // The id don't match so this is not the right activity
                      continue;
                    }
                    selected[productionModuleCyclesSTOCCounter] = true;
                    // Update the ID
                    // 8
                    if (activity.ID.Equals(Guid.Empty))
                    {
                      // 9 Update the ID
                      if (globalCycles[globalCyclesCounter][globalCyclesSTOCCounter].ID.Equals(Guid.Empty) == false)
                      {
                        activity.AssignID(globalCycles[globalCyclesCounter][globalCyclesSTOCCounter].ID);
                      }
                    }

                    // Set to the old activity
                    // 10
                    tempCycle[globalCyclesSTOCCounter] = ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle[productionModuleCyclesSTOCCounter];
                    // update
                    break;
                  }
                }
              }
              ProductionModules[productionModuleCounter].Cycles[productionModuleCycleCounter].Cycle = tempCycle;
            }
          }
        }
      }
    }

    /// <summary>
    /// Find an ActivityCycle based on uniqueInstanceID
    /// </summary>
    /// <param name="uniqueInstanceID">The uniqueInstanceID to find</param>
    /// <returns>The matching ActivityCycle if found</returns>
    public ActivityCycle FindActivityCycle(int uniqueInstanceID)
    {
      if (ProductionModules != null)
      {
        for (int i = 0; i < ProductionModules.Count; i++)
        {
          int j = 0;
          while ((j < ProductionModules[i].Cycles.Count) &&
            (ProductionModules[i].Cycles[j].Cycle.UniqueInstanceID != uniqueInstanceID))
          {
            j++;
          }
          if (j < ProductionModules[i].Cycles.Count)
          {
            return ProductionModules[i].Cycles[j].Cycle;
          }
        }
      }
      return null;
    }

    #endregion

    /// <summary>
    /// Check if object will remove production locations
    /// </summary>
    /// <param name="loc2Remove">Location to remove</param>
    public override void ObjectRemoved(LocationData loc2Remove)
    {
      base.ObjectRemoved(loc2Remove);
      ActivityCycle cycle = null;
      Activity activity = null;
      for (int i = 0; i < ProductionModules.Count; i++)
      {
        if (ProductionModules[i].Cycles != null)
        {
          for (int j = 0; j < ProductionModules[i].Cycles.Count; j++)
          {
            cycle = ProductionModules[i].Cycles[j].Cycle;
            activity = cycle.FindActivity(ActivityTypeEnum.LoadingTransport);
            if (activity != null)
            {            
              activity.ObjectRemoved(loc2Remove);
            }
          }
        }
      }
    }

    #region Properties

    /// <summary>
    /// All ActivityCycles
    /// </summary>
    public override List<ActivityCycle> ActivityCycles
    {
      get
      {
        if (ProductionModules != null)
        {
          List<ActivityCycle> list = new List<ActivityCycle>();
          for (int i = 0; i < ProductionModules.Count; i++)
          {
            if ((ProductionModules[i].Cycles != null) && ((ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0))
            {
              for (int j = 0; j < ProductionModules[i].Cycles.Count; j++)
              {
                list.Add(ProductionModules[i].Cycles[j].Cycle);
              }
            }
          }
          return list;
        }
        return null;
      }
    }

    /// <summary>
    /// The first ActivityCycle
    /// </summary>
    public ActivityCycle FirstActivityCycle
    {
      get
      {
        if (ProductionModules != null)
        {
          for (int i = 0; i < ProductionModules.Count; i++)
          {
            if (((ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0) && (ProductionModules[i].Cycles.Count > 0))
            {
              return ProductionModules[i].Cycles[0].Cycle;
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Start activity cycle
    /// </summary>
    public int StartActivityCycle
    {
      get
      {
        if (startActivityCycle >= 0)
        {
          ActivityCycle cycle = FindActivityCycle(startActivityCycle);
          if (cycle != null)
          {
            return cycle.UniqueInstanceID;
          }
          else
          {
            startActivityCycle = -1;
            startActivityInStartCycle = -1;
            startRoundForStartActivity = 0;
          }
        }
        return startActivityCycle;
      }
      set 
      { 
        if (startActivityCycle != value)
        {
          startActivityCycle = value;
          startActivityInStartCycle = -1;
          startRoundForStartActivity = 0;
        }
      }
    }

    /// <summary>
    /// Start activity in start cycle
    /// </summary>
    public int StartActivityInStartCycle
    {
      get 
      {
        return startActivityInStartCycle;
      }
      set
      {
        if (value != startActivityInStartCycle)
        {
          startActivityInStartCycle = value;
          startRoundForStartActivity = 0;
        }
      }
    }

    /// <summary>
    /// Start round for the start activity
    /// </summary>
    public Int16 StartRoundForStartActivity
    {
      get { return startRoundForStartActivity; }
      set { startRoundForStartActivity = value; }
    }

    #endregion
  }
}

#pragma warning restore 1591
