#pragma warning disable 1591

using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Contains the data for the BackfillRecipient class
  /// </summary>
  [Serializable]
  public class BackfillRecipientLocationData : LocationData, ISerializable
  {
    #region variables
    #region Used backfill methods variables

    /// <summary>
    /// Amount rock to recieve during one STOC
    /// </summary>
    private Int64 amountToRecieve;
    /// <summary>
    /// True if we're using a time delay
    /// </summary>
    public Boolean UseStartDelay;
    /// <summary>
    /// What backfillmethods to use
    /// </summary>
    public List<BackfillMethodInfo> BackfillMethods;
    /// <summary>
    /// True if one shall use time delay when finished
    /// </summary>
    public Boolean UseTimeDelayWhenFinished;
    /// <summary>
    /// The time delay to use when finished
    /// </summary>
    public DistributionInfoList TimeDelayWhenFinished;
    #endregion

    #endregion

    /// <summary>
    /// Default ctor
    /// </summary>
    public BackfillRecipientLocationData() :
      base(LocationTypeEnum.Recipient)
    {
      AllowNoRock();
      AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;

      GraphicResource = "SyvoLia.Baseclasses.Resources.cross_square.DXF";
      LocationSpecificType = LocationEnum.BackfillRecipient;

      AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;
      StartDelay = new DistributionInfoList(ValueBasisEnum.AsSet, false);
      StartDelay.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Triangular));

      canRecieveRock = true;
    }

    /// <summary>
    /// The special ctor for serialization support
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">serialization context</param>
    protected BackfillRecipientLocationData(SerializationInfo info, StreamingContext context) :
      base(info ,context)
    {
      AllowNoRock();
      AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;
      canRecieveRock = true;
      LocationSpecificType = LocationEnum.BackfillRecipient;

      int ver = info.GetInt32("gbfrVer");
      switch (ver)
      {
        case 1:
          AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;
          amountToRecieve = info.GetInt64("gbfrATR");
          UseStartDelay = info.GetBoolean("gbfrUSD");
          type = LocationTypeEnum.Recipient;
          break;

        case 2:
          AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;
          amountToRecieve = info.GetInt64("gbfrATR");
          UseStartDelay = info.GetBoolean("gbfrUSD");
          type = LocationTypeEnum.Recipient;
          BackfillMethods = (List<BackfillMethodInfo>)info.GetValue("bfrM", typeof(List<BackfillMethodInfo>));
          try
          {
            TimeDelayWhenFinished = (DistributionInfoList)info.GetValue("TDF", typeof(DistributionInfoList));
            UseTimeDelayWhenFinished = info.GetBoolean("UTDF");
          }
          catch { }
          break;

        default:
          throw new Exception("Not supported version for graphic backfill recipient location class!");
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
      info.AddValue("gbfrVer", 2);

      info.AddValue("gbfrATR",amountToRecieve);
      info.AddValue("gbfrUSD", UseStartDelay);
      info.AddValue("bfrM", BackfillMethods);
      info.AddValue("TDF", TimeDelayWhenFinished);
      info.AddValue("UTDF", UseTimeDelayWhenFinished);
    }

    #region Properties

    /// <summary>
    /// Amount to recieve
    /// </summary>
    public Int64 AmountToRecieve
    {
      get { return amountToRecieve; }
      set
      {
        if (value < 0)
        {
          throw new Exception("Amount to recieve cannot be below 0!");
        }
        amountToRecieve = value;
      }
    }

    #endregion
  }
}

#pragma warning restore 1591
