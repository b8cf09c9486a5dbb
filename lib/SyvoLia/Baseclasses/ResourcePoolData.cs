using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Resource pool is used to hold set of resource
	/// </summary>
	[Serializable]
    public class ResourcePoolData : ISerializable
    {
        public ResourcePoolData(Guid guid)
        {
            if (guid == System.Guid.Empty)
            {
                this.guid = System.Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }

        #region Serialization
        protected ResourcePoolData(
            SerializationInfo info,
            StreamingContext context)
        {

            Int32 resVer;

            resVer = info.GetInt32("grVer");

            ResourceInfoData[] tmpRes;

            try
            {
                Int32 poolVer = info.GetInt32("rpVer");
                tmpRes = (ResourceInfoData[])info.GetValue("rpRes", typeof(ResourceInfoData[]));
                if (tmpRes != null)
                {
                    this.Resources = new List<ResourceInfoData>();

                    for (Int32 i = 0; i < tmpRes.Length; i++)
                    {
                        this.Resources.Add(tmpRes[i]);
                    }
                }
            }
            catch { }


            switch (resVer)
            {
                case 1:
                    Name = info.GetString("grName");
                    shiftGuid = (Guid)info.GetValue("grShift", typeof(Guid));
                    this.DBID = info.GetInt32("grDBID");
                    this.StatisticUtilization = info.GetDouble("grUtil");
                    try
                    {
                        this.ExtraResourcePoolGUID = (Guid)info.GetValue("grXGuid", typeof(Guid));
                    }
                    catch { }
                    break;
                case 2:
                    Name = info.GetString("grName");
                    shiftGuid = (Guid)info.GetValue("grShift", typeof(Guid));
                    this.DBID = info.GetInt32("grDBID");
                    this.StatisticUtilization = info.GetDouble("grUtil");
                    this.ExtraResourcePoolGUID = (Guid)info.GetValue("grXGuid", typeof(Guid));
                    break;
                case 3:
                    Name = info.GetString("grName");
                    shiftGuid = (Guid)info.GetValue("grShift", typeof(Guid));
                    this.DBID = info.GetInt32("grDBID");
                    this.StatisticUtilization = info.GetDouble("grUtil");
                    this.ExtraResourcePoolGUID = (Guid)info.GetValue("grXGuid", typeof(Guid));
                    this.Resources = (List<ResourceInfoData>)info.GetValue("rpRes", typeof(List<ResourceInfoData>));
                    this.ShiftMode = (ShiftModeEnum)info.GetValue("rpSM", typeof(ShiftModeEnum));
                    this.UseEasyShifts = info.GetBoolean("rpES");
                    this.EasyShiftUtilization = info.GetInt32("rpSU");
                    this.EasyHoursPerShift = info.GetDouble("rpSH");
                    this.EasyShiftsPerWeek = info.GetInt32("rpESPW");
                    this.guid = (Guid)info.GetValue("rpG", typeof(Guid));
                    this.saveOutputData = info.GetBoolean("rpSOD");
                    try
                    {
                        this.operatorCostGuid = (Guid)info.GetValue("grOC", typeof(Guid));
                    }
                    catch
                    {
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphical resource pool class!");
            }
        }

        /// <summary>
        /// Serialize data to be saved
        /// </summary>
        public void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("grVer", (Int32)3);

            info.AddValue("grName", Name);
            info.AddValue("grShift", shiftGuid);
            info.AddValue("grDBID", this.DBID);
            info.AddValue("grUtil", this.StatisticUtilization);
            info.AddValue("grXGuid", this.ExtraResourcePoolGUID);
            info.AddValue("rpRes", Resources);
            info.AddValue("rpSM", this.ShiftMode);
            info.AddValue("rpES", this.UseEasyShifts);
            info.AddValue("rpSU", this.EasyShiftUtilization);
            info.AddValue("rpSH", this.EasyHoursPerShift);
            info.AddValue("rpESPW", this.EasyShiftsPerWeek);
            info.AddValue("rpG", guid);
            info.AddValue("rpSOD", this.saveOutputData);
            info.AddValue("grOC", this.operatorCostGuid);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Create new resource
        /// </summary>
        public ResourceInfoData NewResource()
        {
            ResourceInfoData res = new ResourceInfoData(Guid.Empty, -1);
            if (this.Resources == null)
            {
                Resources = new List<ResourceInfoData>();
            }
            Resources.Add(res);
            return res;
        }

        /// <summary>
        /// Remove resource from resource pool
        /// </summary>
        public void RemoveResource(ResourceInfoData res)
        {
            if (Resources != null)
            {
                int i = 0;
                for (; i < Resources.Count; i++)
                {
                    if (this.Resources[i].ID == res.ID)
                        break;
                }
                if (i < this.Resources.Count)
                {
                    if (Resources.Count == 1)
                    {
                        Resources = null;
                    }
                    else
                    {
                        Resources.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// Set the resources of the resource pool
        /// </summary>
        /// <param name="resList"></param>
        public void AddRange(List<ResourceInfoData> resList)
        {
            if (resList != null)
            {
                this.Resources = resList;
            }
        }

        /// <summary>
        /// Check that all values are valid
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";

            string errTmp = "";

            if (Resources == null || Resources.Count == 0)
            {
                error += "No resources exist in resource pool!\n";
            }

            for (int i = 0; i < Count; i++)
            {
                if (!Resources[i].Verify(out errTmp))
                {
                    error += errTmp;
                }
            }

            if (error != "")
            {
                return false;
            }

            return true;
        }

        public void reset()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].reset();
            }
        }

        /// <summary>
        /// Remove shift schedule reference if it is not available
        /// </summary>
        public void CheckShiftSchedule(ShiftList list)
        {
            if (!this.shiftGuid.Equals(Guid.Empty))
            {
                Shift tmp = list.FindShift(shiftGuid);
                if (tmp == null)
                {
                    shiftGuid = System.Guid.Empty;
                }
            }

            for (int i = 0; i < Count; i++)
            {
                this[i].CheckShiftSchedule(list);
            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Resource information
        /// </summary>
        public List<ResourceInfoData> Resources;

        /// <summary>
        /// Get number of statistic calls to collect statistics for one period
        /// </summary>
        public int StatisticCountEachPeriod
        {
            get
            {
                //Use first to resource to know how many times collections is done in one period

                if (Resources != null && Resources.Count > 0 && Resources[0].StatisticResourceList != null && Resources[0].StatisticResourceList.Count > 0)
                {
                    return Resources[0].StatisticResourceList[0].Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Get the number of periods statistics are kept for
        /// </summary>
        public int StatisticPeriods
        {
            get
            {
                //Use first to resource to know how many times collections is done in one period
                if (Resources != null && Resources.Count > 0 && Resources[0].StatisticResourceList != null)
                {
                    return Resources[0].StatisticResourceList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Guid of the shift schedule to use
        /// </summary>
        public Guid ShiftGuid
        {
            get { return this.shiftGuid; }
            set
            {
                if (value != Guid.Empty)
                {
                    Shift res = ModelDataHolder.DefinedShiftSchedules.FindShift(value);

                    if (res != null)
                    {
                        this.shiftGuid = value;
                        return;
                    }
                }
                this.shiftGuid = Guid.Empty;
            }
        }

        public Guid OperatorCostGuid
        {
            get { return this.operatorCostGuid; }
            set
            {
                if (value != Guid.Empty)
                {
                    OperatorCost res = ModelDataHolder.DefinedOperatorCosts.FindOperatorCost(value);
                    this.operatorCostGuid = res.GUID;
                }
                else
                {
                    this.operatorCostGuid = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Number of resources in resource pool
        /// </summary>
        public int Count
        {
            get
            {
                if (Resources == null)
                {
                    return 0;
                }
                else
                {
                    return Resources.Count;
                }
            }
        }

        /// <summary>
        /// Unique id of the resources pool
        /// </summary>
        public Guid GUID
        {
            get { return this.guid; }
        }

        /// <summary>
        /// How much are the resources in pool working
        /// </summary>
        public double WorkTime
        {
            get
            {
                double temp = 0;
                for (int i = 0; i < Count; i++)
                {
                    temp += Resources[i].TotalWorkTime;
                }
                return temp;
            }
        }

        /// <summary>
        /// Name of the resource pool
        /// </summary>
        public string Name = "Default resource pool";

        /// <summary>
        /// Access resources based on index
        /// </summary>
        public ResourceInfoData this[int index]
        {
            get { return Resources[index]; }
        }

        /// <summary>
        /// Make statistical data logging, in other words, collect data from the 
        /// resources in this pool
        /// </summary>
        public bool SaveOutputData
        {
            get { return this.saveOutputData; }
            set
            {
                this.saveOutputData = value;
                for (int i = 0; i < Count; i++)
                {
                    this.Resources[i].SaveOutputData = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Database ID of the resource pool
        /// </summary>
        public Int32 DBID = -1;

        /// <summary>
        /// How much is the resource pool utilized over the whole model run 
        /// </summary>
        /// <remarks>Percentage</remarks>
        public double StatisticUtilization = 0.0;

        /// <summary>
        /// Resources in the pool can have their own schedule, follow the resource pool schedule or always busy
        /// </summary>
        public ShiftModeEnum ShiftMode;

        public bool UseEasyShifts = true;

        public Int32 EasyShiftUtilization = 100;

        public double EasyHoursPerShift = 8.0;

        public Int32 EasyShiftsPerWeek = 21;

        public enum ShiftModeEnum
        {
            RunAlways,
            PoolSchedule,
            OwnSchedule
        }

        private bool saveOutputData;

        //Schedule data 
        private Guid shiftGuid = Guid.Empty;

        public Guid ExtraResourcePoolGUID = System.Guid.Empty;

        private System.Guid guid = System.Guid.Empty;

        /// <summary>
        /// Id's of operator cost used in acculating operatng cost
        ///</summary>
        private System.Guid operatorCostGuid = System.Guid.Empty;

        public int EasyCost;

    }
}
