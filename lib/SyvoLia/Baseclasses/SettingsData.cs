using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;



namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Settings for the loading and transport statistics collector
    /// </summary>
    [Serializable]
    public class LoadingTransportStatCollectorInfo
    {
        private int timeBetweenMeasure = 3600;


        public int TimeBetweenMeasure
        {
            get { return timeBetweenMeasure; }
            set {
                if (value <= 0)
                    throw new Exception("Time between measure must be above 0!");
                timeBetweenMeasure = value;
            }
        }
        /// <summary>
        /// if set to true, syvolia will choose different strategy for turnning off this collector when simulation ends
        /// set to false by default
        /// </summary>
        public bool RunAlways;

        /// <summary>
        /// Enable / disable customer statistics collection
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// This date cannot be before the simulation start date!
        /// </summary>
        public DateTime Startdate = DateTime.Today;

        /// <summary>
        /// This date cannot be before the simulation end date!
        /// </summary>
        public DateTime Enddate = DateTime.Today.AddDays(1);
    }

    
    [Serializable]
    public class ControllerObjectList : List<IControlObject>
    {
        /// <summary>
        /// Finds a controller with a specific guid in a list
        /// </summary>
        /// <param name="guid">The guid to find</param>
        /// <returns>Found object</returns>
        public IControlObject FindObject(Guid guid)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].GUID.Equals(guid))
                    return this[i];
            }
            return null;
        }

    }
    /// <summary>
    /// This class will be sent from slave to master to synchronize the active faces
    /// to be used in the time window given.
    /// </summary>
    /// <remarks>
    /// This class is not serilized together with SettingsData due to other transport architecture, compared to other
    /// info class such as debug info and simulation period info              
    /// </remarks>
    public class ActiveFacesAtReportPeriodInfo
    {
        /// <summary>
        /// Holds the report period
        /// </summary>
        public int ReportPeriod = -1;

        /// <summary>
        /// Holds the active faces
        /// </summary>
        public List<int> ActiveFaceIDs; 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="period">The report period</param>
        public ActiveFacesAtReportPeriodInfo(int period)
        {
            ActiveFaceIDs = new List<int>();
            ReportPeriod = period;
        }

        /// <summary>
        /// Used by TCP to add info to queue
        /// </summary>
        /// <param name="secID">The id of the face that is active at the period</param>
        public void AddFace(int secID)
        {
            ActiveFaceIDs.Add(secID);
        }
    }

    /// <summary>
    /// This class is deprecated and not used within SyvoLia 8.0. SyvoLia 6.x used this to measure different kind of time if
    /// SyvoLia was running time measuring. Three types (old version) -TimeMeasureType.Simulate,-TimeMeasureType.Serialize
    /// </summary>
    public class TimeMeasureInfo        
    {
        /// <summary>
        /// What kind of measure done
        /// </summary>
        public byte MeasureType;

        /// <summary>
        /// Time for what ever type used
        /// </summary>
        public double TimeMeasured;

        /// <summary>
        /// Types
        /// </summary>
        public enum TimeMeasureEnum
        {
            /// <summary>
            /// Data writing to files on master
            /// </summary>
            GenerateSimulationData = 1,

            /// <summary>
            /// Simulating
            /// </summary>
            Simulate = 2
        }

        /// <summary>
        /// Only constructor
        /// </summary>
        /// <param name="measureType">What kind of measure done</param>
        /// <param name="timeMeasured">Time measured</param>
        public TimeMeasureInfo(byte measureType, double timeMeasured)
        {
            MeasureType = measureType;
            TimeMeasured = timeMeasured;
        }
    }

    #region Display settings
    /// <summary>
    /// This is the class which the pictures shall grab their settings from in this program.
    /// Common for all derived programs is that these properties shall be in it
    /// </summary>
    public static class SettingsData
    {
        public static List<PropertySpec> DisplaySectionProperties;
        public static List<PropertySpec> DisplayLocationProperties;

        static SettingsData()
        {
        }


    }
    #endregion
    
    #region AttributeData

    /// <summary>
    /// AttributeList
    /// </summary>
    [Serializable]
    public class AttributeList : List<AttributeDefinition>
    {
        /// <summary>
        /// Finds an attribute definition with a specific guid in a list
        /// </summary>
        /// <param name="guid">The guid to find</param>
        /// <returns>Found object</returns>
        public AttributeDefinition Find(Guid guid)
        {
            return this.Find(delegate(AttributeDefinition a)
            {
                return a.GUID.Equals(guid);
            });
        }
    }
    

    
    /// <summary>
    /// AttributeDefinitions
    /// </summary>
    [Serializable]
    public class AttributeDefinition
    {
        public enum LayoutAttributeTypeEnum
        {
            CustomAttributeLayout = 0,
            LAYOUT_SECTION = CustomAttributeLayout,
        }
        public static AttributeDefinition Empty = new AttributeDefinition();

        public LayoutAttributeTypeEnum LayoutAttributeType;

        public AttributeDefinition(Guid guid, string name, LayoutAttributeTypeEnum type)
        {
            if (guid.Equals(Guid.Empty))
            {
                GUID = Guid.NewGuid();
            }
            else
            {
                GUID = guid;
            }
            Name = name;
            LayoutAttributeType = type;
        }

        private AttributeDefinition()
        {
            Name = "None";
            
        }

        public string Name = "";
        public Guid GUID{ get; private set; }

        public override string ToString()
        {
            return Name;
        }

        public Dictionary<string, int> AttributeColours;
        public void SetAttributeColour(string attrValue, int colorAsArgb)
        {
            if(AttributeColours==null)
            {
                AttributeColours = new Dictionary<string, int>();
            }

            if (AttributeColours.ContainsKey(attrValue))
                AttributeColours[attrValue] = colorAsArgb;
            else
                AttributeColours.Add(attrValue, colorAsArgb);

        }

    }

    #endregion

}
