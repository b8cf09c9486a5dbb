using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization;
using System.Net.Sockets;

namespace SyvoLia.Baseclasses
{
    #region Extra simulation instructions
    /// <summary>
    /// These info objects are to be used if the normal Start-Pause-Resume flow is not used. The GUI will
    /// use these classes if something like Debug, a initial pause and a service, request is done. These info 
    /// classes hold the information for a specific service request. The initial pause info will be used, and then the
    /// simulation will continue to the normal data collection info class. An initial pause info will ONLY happen first time a simulation is ran
    /// from a pause or after a SyvoLia server que start.
    /// </summary>
    /// <remarks>
    /// When making a repitition the controller uses a specific setting for this. That setting shall ensure that a RepititionRunOnceBenchmarkingOnlyInfo is always sent as first info class!
    /// </remarks>
    [Serializable]
    public class DebugInfo
    {
        /// <summary>
        /// Holds a flag. If true the global trace file is enabled and SyvoLia parameter -trace shall be appended in the start script
        /// </summary>
        public bool EnableDebugFileLogging;

        /// <summary>
        /// Holds the name of the simulation and is used to create a name for the debug file and extend the global debug filename with this name.
        /// </summary>
        public string FileName;

        /// <summary>
        /// This parameter define for how long a simulation will run before pausing. If 0 it will not pause.
        /// </summary>
        public double PauseAtTime;

        /// <summary>
        /// This parameter is optional and will be created for the user by the controller. It depends on the user interface how to use this class
        /// and how to show the info the users. The time to pause in a server que run can differ depending on priority. If the pause time shall be given
        /// as an exact local time, this variable shall be set an not PauseAtTime! This is primaly used for tracing "new program on shift change", but
        /// the implementation is generic.
        /// </summary>
        public DateTime PauseAtDate = DateTime.MinValue;

        /// <summary>
        /// NOT USED! Only here for backwards compatibility with version beta 1.6.2.1
        /// </summary>
        public bool RunAllSimulationsRemote;

        /// <summary>
        /// Used to create a remote process, if possible
        /// </summary>
        public bool StartRemoteProcess = true;

        /// <summary>
        /// Basic constructor used for serialization (only)
        /// </summary>
        public DebugInfo() { }

        /// <summary>
        /// Constructor to be used for normal debug traces
        /// </summary>
        /// <param name="fileName">The file name to save trace to</param>
        /// <param name="time">How long to run before suspending</param>
        public DebugInfo(string fileName, long time)
        {
            PauseAtTime = time;
            FileName = fileName;
        }
        
        /// <summary>
        /// Constructor to be used for time scheduling only
        /// </summary>
        /// <param name="fileName">The file name to save trace to</param>
        /// <param name="date">What date time the program shall stop</param>
        public DebugInfo(string fileName, DateTime date)
        {
            PauseAtDate = date;
            FileName = fileName;
        }

        /// <summary>
        /// Constructor to be used for global and remote trace enables
        /// </summary>
        /// <param name="runAllSimulationsRemote">Flag telling if all simulations shall be run on remote machine</param>
        public DebugInfo(bool runAllSimulationsRemote)
        {
            RunAllSimulationsRemote = runAllSimulationsRemote;
        }

        /// <summary>
        /// Calculate the first pause time.
        /// </summary>
        /// <param name="simulationStartTime">At what date time the simulation was started</param>
        /// <returns>Seconds before pausing</returns>
        public double GetPauseTime(DateTime simulationStartTime)
        {
            if (PauseAtDate == DateTime.MinValue)
                return PauseAtTime;
            else
                return (PauseAtDate - simulationStartTime).TotalSeconds;
        }
    }
    #endregion     


    #region Availability varations
    /// <summary>
    /// This class holds availability info per area
    /// </summary>
    [Serializable]
    public class AreaAvailabilityInfo : ISerializable
    {
        /// <summary>
        /// Holds a list of areas
        /// </summary>
        public List<int> Areas;

        /// <summary>
        /// Flag telling if this record shall be considered or not
        /// </summary>
        public bool Enable = true;

        /// <summary>
        /// Mtbf values for these areas
        /// </summary>
        public DistributionInfoList Mtbf = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// Mttr values for these areas
        /// </summary>
        public DistributionInfoList Mttr = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// Basis constructor
        /// </summary>
        public AreaAvailabilityInfo()
        {
            Mtbf.DistributionType = DistributionInfo.DistributionEnum.Constant;
            Mttr.DistributionType = DistributionInfo.DistributionEnum.Constant;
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
            info.AddValue("En", Enable);
            info.AddValue("A", Areas);
            info.AddValue("MTBF", Mtbf);
            info.AddValue("MTTR", Mttr);
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info">Deserialize data will be found in the info tab of the deserilization object</param>
        /// <param name="context">Deserialize context</param>
        protected AreaAvailabilityInfo(SerializationInfo info, StreamingContext context)
        {
            // get data version written              
            int ver = info.GetInt32("V");
            //Restore the serialization
            switch (ver)
            {
                case 1:
                    Enable = info.GetBoolean("En");
                    Areas = (List<int>)info.GetValue("A", typeof(List<int>));
                    Mtbf = (DistributionInfoList)info.GetValue("MTBF", typeof(DistributionInfoList));
                    Mttr = (DistributionInfoList)info.GetValue("MTTR", typeof(DistributionInfoList));
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Verifies the info. This method is callsed by settings manager.
        /// </summary>
        /// <param name="error">Returns any errors</param>
        /// <returns>True if no errors</returns>
        public bool Verify(out string error)
        {
            error = "";
            string res = null;
            
            // enable check for mtbf
            DistributionInfo mtbf = Mtbf.GetDistribution(Guid.Empty);
            if (mtbf != null && !mtbf.Verify(out res))
            {
                error += string.Format("MTBF has error {0}\n", res);
            }

            DistributionInfo mttr = Mttr.GetDistribution(Guid.Empty);
            // enable check for mttr
            if (mttr != null && !mttr.Verify(out res))
            {
                error += string.Format("MTTR has error {0}\n", res);
            }

            // check that both mtbf & mttr holds values if setup record is to be considered            
            if ((mtbf == null && mttr != null) || (mtbf != null && mttr == null))
            {
                error += "Both mtbf and mttr data need to have values entered. One of these is empty!";
            }

            if (string.IsNullOrEmpty(error))
                return true;
            
            return false;
        }
    }

    /// <summary>
    /// This class holds a list of availabilities per area (AreaAvailabilityInfo)
    /// </summary>
    [Serializable]
    public class AreaAvailabilityList : List<AreaAvailabilityInfo>, ISerializable
    {
        /// <summary>
        /// Holds the default distribution type for the mtbf values
        /// </summary>
        DistributionInfo.DistributionEnum distributionTypeMtbf;

        /// <summary>
        /// Holds the default distribution type for the mttr values
        /// </summary>
        DistributionInfo.DistributionEnum distributionTypeMttr = DistributionInfo.DistributionEnum.LogNormal;

        /// <summary>
        /// Constructor
        /// </summary>
        public AreaAvailabilityList() 
        {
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
            info.AddValue("C", Count);
            info.AddValue("DT", distributionTypeMtbf);
            info.AddValue("DTR", distributionTypeMttr);
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("AA{0}", i), this[i]);
            }
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info">Deserialize data will be found in the info tab of the deserilization object</param>
        /// <param name="context">Deserialize context</param>
        protected AreaAvailabilityList(SerializationInfo info, StreamingContext context)
        {
            // get data version written              
            int ver = info.GetInt32("V");
            int count = 0;
            //Restore the serialization
            switch (ver)
            {                
                case 1:
                    count = info.GetInt32("C");
                    distributionTypeMtbf = (DistributionInfo.DistributionEnum)info.GetValue("DT", typeof(DistributionInfo.DistributionEnum));
                    distributionTypeMttr = (DistributionInfo.DistributionEnum)info.GetValue("DTR", typeof(DistributionInfo.DistributionEnum));
                    AreaAvailabilityInfo defInfo = null;
                    for (int i = 0; i < count; i++)
                    {
                        defInfo = (AreaAvailabilityInfo)info.GetValue(string.Format("AA{0}", i), typeof(AreaAvailabilityInfo));
                        Add(defInfo);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Verifies the info in all records
        /// </summary>
        /// <param name="error">Reurns any errors</param>
        /// <returns>True if no errors</returns>
        public bool Verify(out string error)
        {
            error = "";
            string res = null;
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Verify(out res))
                {
                    error += string.Format("Error at area availabikity for area {0}:{1}\n", this[i].Areas == null ? "[All areas]" :  Helper.BuildAreaString(this[i].Areas), res);   
                }
            }

            if (error == "")
            {
                // overlap check
                bool allFound = false;

                List<int> areaFound = new List<int>();
                for (int i = 0; i < Count; i++)
                {
                    // only check if item is to be considerated
                    if (this[i].Enable)
                    {
                        if (this[i].Areas == null)
                        {
                            if (allFound)
                                error += "There exist 2 or more settings which hold an availability for 'All' areas. Only one 'All' areas is allowed!\n";
                            else
                                allFound = true;
                        }
                        else
                        {
                            for (int j = 0; j < this[i].Areas.Count; j++)
                            {
                                if (areaFound.Contains(this[i].Areas[j]))
                                {
                                    error += string.Format("There exist 2 settings which specify that area {0} is valid. One area is only allowed once!\n", this[i].Areas[j]);
                                }
                                else
                                    areaFound.Add(this[i].Areas[j]);
                            }
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(error))
                return true;

            return false;
        }

        /// <summary>
        /// If true enables all records, if false disables all.
        /// If set to true all records will get the wanted status
        /// If get is called from the outside if any record is enabled this method will return true, and false if not
        /// </summary>
        public bool Enable
        {
            get
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Enable)
                        return true;
                return false;
            }
            set
            {
                for (int i = 0; i < Count; i++)
                    this[i].Enable = value;
            }
        }

        /// <summary>
        /// Sets the distribution type that shall be used for the mtbf values. Setting this property will set
        /// all the records to the same type. Getting the property will only return what it was set to
        /// </summary>
        public DistributionInfo.DistributionEnum DistributionTypeMtbf
        {
            set
            {
                distributionTypeMtbf = value;
                for (int i = 0; i < Count; i++)
                    this[i].Mtbf.DistributionType = value;
            }
            get
            {
                return distributionTypeMtbf;
            }
        }

        /// <summary>
        /// Sets the distribution type that shall be used for the mttr values. Setting this property will set
        /// all the records to the same type. Getting the property will only return what it was set to
        /// </summary>
        public DistributionInfo.DistributionEnum DistributionTypeMttr
        {
            set
            {
                distributionTypeMttr = value;
                for (int i = 0; i < Count; i++)
                    this[i].Mttr.DistributionType = value;
            }
            get
            {
                return distributionTypeMttr;
            }
        }
    }
    #endregion


    #region Location receiver changes


    public class ReceiverStatusChangeInfo
    {
        public double Time;
        public LocationStateEnum State;
        public RockTypeEnum RockType;        
        
        public ReceiverStatusChangeInfo(double time, LocationStateEnum state)
        {
            Time = time;
            State = state;
        }
        public ReceiverStatusChangeInfo(double time, LocationStateEnum state, RockTypeEnum rockType)
        {
            Time = time;
            State = state;
            RockType = rockType;
        }
    }

    public class ReceiverStatusChangeInfoList : List<ReceiverStatusChangeInfo>
    {
        static int MaximumLength = 10;


        public void AddToList(double time, LocationStateEnum state)
        {
            if (this.Count == MaximumLength)
                RemoveAt(0);
            Add(new ReceiverStatusChangeInfo(time, state));
        }
        public void AddToList(double time, LocationStateEnum state, RockTypeEnum rockType)
        {
            if (this.Count == MaximumLength)
                RemoveAt(0);
            Add(new ReceiverStatusChangeInfo(time, state,rockType));
        }

    }
    #endregion
}
