using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization;
using System.Net.Sockets;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class holds the work mode for one plugin
    /// </summary>
    public class WorkModeInfo
    {
        /// <summary>
        /// The unique guid for the plugin
        /// </summary>
        public Guid PluginID { get; private set; }

        /// <summary>
        /// The  work mode for the plugin. This is an id that relates to a specific work mode for the plugin. Plugins will
        /// implement their own work modes and these are created in the plugins itself
        /// </summary>
        public int WorkMode { get; private set; }
    }

    /// <summary>
    /// This class holds how a receiver shall resume work after it has had a break in production. The break can be any
    /// kind of break, and if a receiver has a autmatic break schedule it will use this class to determine how it shall be restarted.
    /// The class is placed in the settings data in CommonSettingsData in the SyvoLia.Baseclasses namesapce. The settings data class is
    /// serialized together with SyvoLia database file, so all data that should be stored shall be done in that class.
    /// </summary>
    [Serializable]
    public class AutomationInfo : ISerializable
    {
        /// <summary>
        /// Holds a flag. This flag is unused by the core of SyvoLia now, but can be utilized by plug ins
        /// for a more advanced restart procedure.
        /// </summary>
        public bool Enable;

        /// <summary>
        /// This distribution telling how much extra time it shall take to repair a receiver due to to the break.
        /// This value applies to all kind of breaks done either manually or due to no shift is scheduled or
        /// the schedule has a stop block.
        /// </summary>
        public DistributionInfoList ExtraRepairTimeWhenBrokenInAutonomousOperation;

        /// <summary>
        /// Holds an optional shift id which can be used to select from where the automatic started receiver
        /// shall get its day schedule. Default value is Guid.Empty
        /// </summary>
        public Guid ShiftID = Guid.Empty;

        /// <summary>
        /// Holds an optional ChanceForExtraRepairTime to an automatic start.
        /// ChanceForExtraRepairTime allows the user to specify a value leading to extra repair time 
        /// does not occur when an automatic start is done.       
        /// </summary>
        public byte ChanceForExtraRepairTime = 100;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public AutomationInfo() { }

        /// <summary>
        /// Constructor to be used
        /// </summary>
        /// <param name="enable">Flag</param>
        /// <param name="extraRepairTime">Extra time to repair due to break</param>
        public AutomationInfo(bool enable, DistributionInfoList extraRepairTime)
        {
            Enable = enable;
            ExtraRepairTimeWhenBrokenInAutonomousOperation = extraRepairTime;
        }

        /// <summary>
        /// Serializer
        /// </summary>
        /// <param name="info">Information object used to store attributes</param>
        /// <param name="context">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // set current version
            info.AddValue("V", 1);

            BitVector32 flags = new BitVector32();
            flags[ShiftExist] = !ShiftID.Equals(Guid.Empty);
            flags[ChanceForExtraRepairTimeSet] = (ChanceForExtraRepairTime != 100);
            info.AddValue("F", flags.Data);

            info.AddValue("En", Enable);
            info.AddValue("ERT", ExtraRepairTimeWhenBrokenInAutonomousOperation);

            // do only write shift id if it exist
            if (flags[ShiftExist])
                info.AddValue("S", ShiftID);

            if (flags[ChanceForExtraRepairTimeSet])
                info.AddValue("CERT", ChanceForExtraRepairTime);        
        }

        /// <summary>
        /// Constructor used to create a copy
        /// </summary>
        /// <param name="info">Information object used to read out attributes</param>
        /// <param name="context">Deseriazlation context</param>
        protected AutomationInfo(SerializationInfo info, StreamingContext context)
        {
            // set serial version
            int inVer = info.GetInt32("V");

            //Restore the serialization
            switch (inVer)
            {
                case 1:
                    BitVector32 flags = new BitVector32(info.GetInt32("F"));

                    Enable = info.GetBoolean("En");
                    ExtraRepairTimeWhenBrokenInAutonomousOperation = (DistributionInfoList)info.GetValue("ERT", typeof(DistributionInfoList));

                    // read shift id if it exist
                    if (flags[ShiftExist])
                        ShiftID = (Guid)info.GetValue("S", typeof(Guid));

                    if (flags[ChanceForExtraRepairTimeSet])
                        ChanceForExtraRepairTime = info.GetByte("CERT");

                    break;
            }
        }

        /// <summary>
        /// Used to read out if a shift exist
        /// </summary>
        protected static readonly int ShiftExist = BitVector32.CreateMask();

        /// <summary>
        /// Used when more flags are added
        /// </summary>
        protected static readonly int NextProp = BitVector32.CreateMask(ShiftExist);

        /// <summary>
        /// Used when ChanceForExtraRepairTime flag is created
        /// </summary>
        protected static readonly int ChanceForExtraRepairTimeSet = BitVector32.CreateMask(NextProp);
    }

    /// <summary>
    /// This class holds a specific precheck rule for a specific activity object. One or more object can be used in a
    /// precheck info list, which in turn is used by the transport output manager in shovel. A derived class also exist in online
    /// controller
    /// </summary>
    [Serializable]
    public class ActivityPrecheckInfo : ISerializable
    {
        /// <summary>
        /// Activity which is connected to the activity type enum, which tells the type of the activity
        /// to precheck for
        /// </summary>
        public ActivityTypeEnum ActivityType;

        /// <summary>
        /// Exact user activity type id (if the ActivityType variable is user). This is the same value as used
        /// by the plugins with eell type conditioning (indexes & shares base classes)
        /// </summary>
        public int ActivityTypeID;

        /// <summary>
        /// How much to precheck. 
        /// </summary>
        public ushort PrecheckAmount;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="actType">Activity type</param>
        /// <param name="actTypeID">Activity type id (user)</param>
        public ActivityPrecheckInfo(ActivityTypeEnum actType, int actTypeID)
        {
            ActivityType = actType;
            ActivityTypeID = actTypeID;
        }

        #region Serialization
        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info">Where in serialized object we add our own data</param>
        /// <param name="context">serialize context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 1);                    
            info.AddValue("AT", ActivityType);
            info.AddValue("ATID", ActivityTypeID);            
            info.AddValue("A", PrecheckAmount);
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info">Deserialize data will be found in the info tab of the deserilization object</param>
        /// <param name="context">Deserialize context</param>
        protected ActivityPrecheckInfo(SerializationInfo info, StreamingContext context)
        {
            // get data version written              
            int ver = info.GetInt32("V");
            //Restore the serialization
            switch (ver)
            {
                case 1:
                    ActivityType = (ActivityTypeEnum)info.GetValue("AT", typeof(ActivityTypeEnum));
                    ActivityTypeID = info.GetInt32("ATID");                    
                    PrecheckAmount = info.GetUInt16("A");
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// This list holds all the precheck info for one allocator or several if one is reused
    /// </summary>
    [Serializable]
    public class ActivityPrecheckInfoList : List<ActivityPrecheckInfo>, ISerializable 
    {
        /// <summary>
        /// Holds the mode for how the prechecks are done. 
        /// </summary>
        public enum PrecheckTypeEnum
        {
            /// <summary>
            /// The prechecks are done in seconds
            /// </summary>
            Time,

            /// <summary>
            /// The prechecks are done in a perentage of all equipments in a containers with a pair per pile equipment type
            /// </summary>
            Percentage
        }

        /// <summary>
        /// The unique id name for the precheck list (used when referencing in allocator list). Generated when a new precheck list is
        /// created. 
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// The name of the precheck list as given by the user. This name is used instead of the id when referencing precheck lists
        /// in the syvolia user interface.
        /// </summary>
        public string Name;

        /// <summary>
        /// If this precheck list is created based on a couple of other prechecks lists this id will identify that precheck list. If 
        /// 0 precheck list is either not used or not created by this kind of method.
        /// </summary>
        public Guid BasedOnID = Guid.Empty;

        /// <summary>
        /// Constructor used when model loads its shovel (or init) transport output manager.
        /// </summary>
        /// <param name="name">given name</param>
        /// <param name="id">Used id. If 0 a new id will be created</param>
        public ActivityPrecheckInfoList(string name, Guid id)
        {
            Name = name;
            if (id.Equals(Guid.Empty))
                ID = Guid.NewGuid();
            else
                ID = id;
        }

        #region Serialization
        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info">Where in serialized object we add our own data</param>
        /// <param name="context">serialize context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 1);
            info.AddValue("ID", ID);
            info.AddValue("N", Name);
            info.AddValue("BO", BasedOnID);
            info.AddValue("C", Count);
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("I{0}", i), this[i]);
            }
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info">Deserialize data will be found in the info tab of the deserilization object</param>
        /// <param name="context">Deserialize context</param>
        protected ActivityPrecheckInfoList(SerializationInfo info, StreamingContext context)
        {
            // get data version written              
            int ver = info.GetInt32("V");
            //Restore the serialization
            switch (ver)
            {
                case 1:
                    ID = (Guid)info.GetValue("ID", typeof(Guid));
                    BasedOnID = (Guid)info.GetValue("BO", typeof(Guid));
                    Name = info.GetString("N");
                    int count = info.GetInt32("C");
                    ActivityPrecheckInfo defInfo = null;
                    for (int i = 0; i < count; i++)
                    {
                        defInfo = (ActivityPrecheckInfo)info.GetValue(string.Format("I{0}", i), typeof(ActivityPrecheckInfo));
                        Add(defInfo);
                    }
                    break;
            }
        }
        #endregion


        /// <summary>
        /// Used to find a certain activty type & id in a list
        /// </summary>
        /// <param name="actType">Activity type to find</param>
        /// <param name="actTypeID">Activity type id to find (if user type)</param>
        /// <returns>info object</returns>
        public ActivityPrecheckInfo Find(ActivityTypeEnum actType, int actTypeID)
        {
            return Find(delegate(ActivityPrecheckInfo a)
            {
                return a.ActivityType == actType && (a.ActivityType != ActivityTypeEnum.User ||
                    a.ActivityTypeID == actTypeID);
            });
        }

        /// <summary>
        /// Index of same as find above.
        /// </summary>
        /// <param name="actType">Activity type to find</param>
        /// <param name="actTypeID">Activity type id to find (if user type)</param>
        /// <returns>info object index</returns>
        public int IndexOf(ActivityTypeEnum actType, int actTypeID)
        {
            return FindIndex(delegate(ActivityPrecheckInfo a)
            {
                return a.ActivityType == actType && (a.ActivityType != ActivityTypeEnum.User ||
                    a.ActivityTypeID == actTypeID);
            });
        }

        /// <summary>
        /// Returns the name of the list as name
        /// </summary>
        /// <returns>Name</returns>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// This class is a list of precheck lists and is used to store more than one in a settings data class
    /// </summary>
    [Serializable]    
    public class ActivityPrecheckInfoListCollection : List<ActivityPrecheckInfoList>
    {
        /// <summary>
        /// Equvalent to find but user guid as reference
        /// </summary>
        /// <param name="guid">Guid to find</param>
        /// <returns>Result or null</returns>
        public ActivityPrecheckInfoList Find(Guid guid)
        {
            return Find(delegate(ActivityPrecheckInfoList a)
                {
                    return a.ID.Equals(guid);
                });
        }
    }
    
    /// <summary>
    /// This class is used to hold statistics for consumables per time period.
    /// </summary>
    [Serializable]
    public class PeriodicStatisticsForConsumablesList : List<PeriodicStatisticsForConsumables>
    {
        /// <summary>
        /// Method is used to get the statistics for a certain time period. If the requested time period is not found
        /// and createIfNotExist is false, null will be returned.
        /// </summary>
        /// <param name="period">The time period to find</param>
        /// <param name="createIfNotExist">Create if not exist</param>
        /// <returns>Statistics for selected time period or created if non existing</returns>
        public PeriodicStatisticsForConsumables GetStatistics(int period, bool createIfNotExist)
        {
            if (createIfNotExist)
            {
                if (Count == 0 || this[Count - 1].Period != period)
                {                    
                    PeriodicStatisticsForConsumables stat = new PeriodicStatisticsForConsumables(period);
                    Add(stat);
                    return stat;
                }
                else
                    return this[Count - 1];
            }
            else
            {
                return Find(delegate(PeriodicStatisticsForConsumables p)
                    {
                        return (p.Period == period);
                    });
            }
                
        }

        #region Write & read
        /// <summary>
        /// Write method that can be called from outside, master method
        /// </summary>
        /// <param name="writer">The writer to use</param>
        /// <param name="context">Not used, but shall be a helper for the objects that shall be serialized. Can be used to store settings etc</param>
        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Read method that can be called from outside, master method
        /// </summary>
        /// <param name="reader">The reader to use</param>
        /// <param name="context">Not used, but shall be a helper for the objects that shall be serialized. Can be used to store settings etc.</param>
        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        /// <summary>
        /// Native helper method for the serialization, version control
        /// </summary>        
        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            try
            {
                writer.WriteOptimized((short)1);

                // to not waste bytes we use a optimized way to write the count of elements
                writer.WriteOptimized(Count);
                
                for (int i = 0; i < Count; i++)
                {
                    this[i].SerializeOwnedData(writer, context);
                }

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
            
        }

        /// <summary>
        /// Native helper method for the deserialization, version control
        /// </summary>
        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            try
            {
                // get version   
                short ver = reader.ReadOptimizedInt16();
                PeriodicStatisticsForConsumables te = null;
               
                //Restore the serialization
                switch (ver)
                {
                    case 1:
                        int count = reader.ReadOptimizedInt32();
                        for (int i = 0; i < count; i++)
                        {
                            te = new PeriodicStatisticsForConsumables(0);
                            te.DeserializeOwnedData(reader, context);
                            Add(te);
                        }
                        break;                    
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }
        #endregion
    } 
    
    /// <summary>
    /// This class will hold statistics for consumables per time period. The statistics holds how
    /// many consumables are consumed within the time period, traffic disturbance time etc
    /// </summary>
    [Serializable]
    public class PeriodicStatisticsForConsumables  : ISerializable
    {
        /// <summary>
        /// Holds the consumed amounts for the time period.
        /// </summary>
        public ConsumablesValues ConsumedAmounts;

        /// <summary>
        /// The time period for this statistics object. 
        /// </summary>
        public int Period;

        /// <summary>
        /// Holds the time in seconds that has been spent for all receivers (if used in more than one)
        /// to load. Traffic disturbance is only accumulated when loading on a non-assigned face position or
        /// in an acceleration zone.
        /// </summary>
        public double TrafficDisturbanceTime;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="period">The period this statistics object is collected for</param>
        public PeriodicStatisticsForConsumables(int period)
        {
            Period = period;
        }

        #region Serialization and write & read
        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info">Where in serialized object we add our own data</param>
        /// <param name="context">serialize context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 1);
            info.AddValue("P", Period);
            info.AddValue("CA", ConsumedAmounts);
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info">Deserialize data will be found in the info tab of the deserilization object</param>
        /// <param name="context">Deserialize context</param>
        protected PeriodicStatisticsForConsumables(SerializationInfo info, StreamingContext context)
        {
            // get data version written              
            int ver = info.GetInt32("V");
            //Restore the serialization
            switch (ver)
            {
                case 1:
                    Period = info.GetInt32("P");
                    ConsumedAmounts = (ConsumablesValues)info.GetValue("CA", typeof(ConsumablesValues));
                    break;
            }
        }

        /// <summary>
        /// Write method that can be called from outside, master method
        /// </summary>
        /// <param name="writer">The writer to use</param>
        /// <param name="context">Not used, but shall be a helper for the objects that shall be serialized. Can be used to store settings etc</param>
        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Read method that can be called from outside, master method
        /// </summary>
        /// <param name="reader">The reader to use</param>
        /// <param name="context">Not used, but shall be a helper for the objects that shall be serialized. Can be used to store settings etc.</param>
        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        /// <summary>
        /// Native helper method for the serialization, version control
        /// </summary>        
        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            try
            {
                writer.WriteOptimized((short)1);

                BitVector32 flags = new BitVector32();
                flags[ConsumedAmountsExistFlag] = (ConsumedAmounts != null);
                writer.Write(flags);

                writer.WriteOptimized(Period);

                if (flags[ConsumedAmountsExistFlag])
                {
                    ConsumedAmounts.SerializeOwnedData(writer, context);
                }

                writer.Write(TrafficDisturbanceTime);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Native helper method for the deserialization, version control
        /// </summary>
        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            try
            {
                // get version   
                short ver = reader.ReadOptimizedInt16();
                
                //Restore the serialization
                switch (ver)
                {
                    case 1:
                        BitVector32 flags = reader.ReadBitVector32();

                        Period = reader.ReadOptimizedInt32();

                        if (flags[ConsumedAmountsExistFlag])
                        {
                            ConsumedAmounts = new ConsumablesValues();
                            ConsumedAmounts.DeserializeOwnedData(reader, context);
                        }

                        TrafficDisturbanceTime = reader.ReadDouble();

                        break;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }
        #endregion

        private static readonly int ConsumedAmountsExistFlag = BitVector32.CreateMask();        
    }
}
