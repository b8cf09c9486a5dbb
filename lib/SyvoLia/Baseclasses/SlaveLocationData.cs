#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Contains the data for the Slave class
  /// </summary>
  [Serializable]
  public class SlaveLocationData : LocationData, ISerializable
  {
    #region variables

    public int MasterLocationID = -1;

    #endregion

    /// <summary>
    /// Default ctor
    /// </summary>
    public SlaveLocationData()
      : 
      base(LocationTypeEnum.Production)
    {
      AllowNoRock();

      GraphicResource = "SyvoLia.Baseclasses.Resources.cross_square.DXF";
      LocationSpecificType = LocationEnum.Slave;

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
    protected SlaveLocationData(SerializationInfo info, StreamingContext context) :
      base(info ,context)
    {
      AllowNoRock();
      LocationSpecificType = LocationEnum.BackfillRecipient;

      int ver = info.GetInt32("gslVer");
      switch (ver)
      {
        case 1:
          AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = false;
          canRecieveRock = false;
          MasterLocationID = info.GetInt32("gslML");
          LocationSpecificType = LocationEnum.Slave;
          break;
  
        default:
          throw new Exception("Not supported version for graphic slave location class!");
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
      info.AddValue("gslVer", 1);
      info.AddValue("gslML", MasterLocationID);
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
        if (MasterLocationID < 0)
        {
          error = error + string.Format("{0} has no connected location!\n", Name); ;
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
      if (MasterLocationID >= 0)
      {
        MasterLocationData master = (MasterLocationData)layout.FindLocation(MasterLocationID);
        if (master != null)
        {
          master.SlaveLocationID = -1;
        }
      }
    }
  }
}

#pragma warning restore 1591
