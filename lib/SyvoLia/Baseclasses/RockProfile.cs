/*
 * Models a rock material with a name, a density, an overburden value, fill factors for two kinds
 * of machine, and lists of affection values per activity type. Construction assigns a GUID and a
 * numeric ID through UniqueID. It then seeds a zero affection for each built-in activity type and
 * for each supplied user activity, plus six drill affections at 1.0. UpdateUserActivities later
 * keeps the affection list in step with a changed activity cycle, using GetAffection to search and
 * RemoveAffection to remove. Serialization writes version 3, and the reading constructor also
 * accepts versions 0 to 2 with their older key names and array formats.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class RockProfile : ISerializable
    {
        public int ID
        {
            get { return m_ID; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (!Helper.CheckString(value))
                    throw new Exception("The name of the rock property is invalid!");

                name = value;
            }
        }

        public int[] FillFactors
        {
            get { return fillFactors; }
        }

        public int Loadability //in percent
        {
            // The LoadingTransport affection is scaled to percent and truncated, so 0.257 gives
            // 25. A profile with no such entry reports 0.
            get { return (int)(GetAffectionValue(ActivityTypeEnum.LoadingTransport, -1) * 100); }
        }

        public int Density //kg/m3
        {
            get { return density; }
            set { if (value <= 0) throw new Exception("Density cannot be 0 or lower!"); density = value; }
        }


        public double OverBurden
        {
            get { return overBurden; }
            // Stored as a fraction, so 0.25 means 25%. Both 0 and 1 are allowed.
            set { if (value < 0 || value > 1) throw new Exception(string.Format("Overburden must be between 0 and 100%!")); overBurden = value; }
        }
        /// <summary>
        /// Holds one entry per activity type, and user activities are told apart by ID. It is null
        /// after reading an unknown version, and both GetAffectionValue and GetAffection handle
        /// that case.
        /// </summary>
        public List<AffectionInfo> Affection;
        public List<AffectionInfo> DrillAffection
        {
            get { return drillAffection; }
            set { drillAffection = value; }
        }
        public RockTypeEnum Rocktype;
        public System.Guid GUID
        {
            get { return guid; }
        }
        public int SubType;
        public double MaxDrillLength;
        public string OriginID;

        public static int DefaultWasteDensity = 2200;

        #region private members

        private int m_ID;
        private double overBurden = 0.0;
        private System.Guid guid;
        private string name = "New rock property";
        //0=Scooptram, 	1=Truck
        private int[] fillFactors = new int[2];
        private int density = 2000;
        private List<AffectionInfo> drillAffection = new List<AffectionInfo>(5);

        #endregion

        #region public functions

        /// <summary>
        /// Chains with ID -1, so the numeric ID always comes from UniqueID.GetID.
        /// </summary>
        public RockProfile(System.Guid guidID, ActivityCycle userDefinedActivities)
            : this(-1, guidID, userDefinedActivities)
        {
        }

        public RockProfile(int id, System.Guid guidID, ActivityCycle userDefinedActivities)
        {
            // An empty GUID means a new profile, so a fresh GUID is generated.
            if (guidID != System.Guid.Empty)
            {
                guid = guidID;
            }
            else
            {
                guid = System.Guid.NewGuid();
            }

            if (id == -1) //A new one or following deserialization
                m_ID = UniqueID.GetID();
            else //Deserialization of old file
            {
                // Any ID other than -1, including other negative values, is taken as given.
                m_ID = id;
                UniqueID.SetMinID(m_ID);
            }
            // Both fill factors start at 100, the top of the range that SetFillFactor allows.
            fillFactors[0] = fillFactors[1] = 100;

            //Setup affection
            int i;
            // Every enum value except Any and User gets one entry at 0.0. AffectionInfo drops the
            // cast ID passed along here, so these entries hold -1.
            ActivityTypeEnum[] baseActs = (ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum));
            this.Affection = new List<AffectionInfo>();
            int numActs = 0;
            for (i = 0; i < baseActs.Length; ++i)
            {
                if (baseActs[i] != ActivityTypeEnum.Any && baseActs[i] != ActivityTypeEnum.User)
                {
                    this.Affection.Add(new AffectionInfo(baseActs[i], (int)baseActs[i], 0.0));
                    ++numActs;
                }
            }

            // The drill affections use ID -1 and start at 1.0, while the general affections start
            // at 0.0.
            ActivityTypeEnum[] actTypes = new ActivityTypeEnum[6] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Bolting, ActivityTypeEnum.Cablebolting, ActivityTypeEnum.LongHoleDrilling, ActivityTypeEnum.Grouting, ActivityTypeEnum.FaceBolting };
            for (i = 0; i < actTypes.Length; ++i)
                drillAffection.Add(new AffectionInfo(actTypes[i], -1, 1.0));

            #region User defined
            // A null cycle is allowed and adds nothing. Each listed activity gets a 0.0 entry with
            // its own type and ID.
            if (userDefinedActivities != null)
            {
                for (i = 0; i < userDefinedActivities.Count; ++i)
                {
                    Affection.Add(new AffectionInfo(userDefinedActivities[i].Type, userDefinedActivities[i].ActivityTypeID, 0.0));
                }
            }
            #endregion
        }

        /// <summary>
        /// Return the affection to the specified activity.
        /// </summary>
        /// <param name="type">Activity type</param>
        /// <param name="actTypeID">The ID of the activity. Only necessary if type is User</param>
        /// <returns></returns>
        public double GetAffectionValue(ActivityTypeEnum type, int actTypeID)
        {
            // Searches for the first entry of the given type. For User the ID must match as well;
            // for other types actTypeID is ignored. A null list or no match gives 0.0, so an
            // unknown activity reads as no affection.
            if (Affection == null)
            {
                return 0.0;
            }

            int i = 0;
            for (i = 0; i < Affection.Count && (Affection[i].ActivityType != type || (type == ActivityTypeEnum.User && Affection[i].ActivityTypeID != actTypeID)); ++i) ;

            if (i < Affection.Count)
                return Affection[i].AffectionValue;
            else
                return 0.0;
        }

        public void SetFillFactor(bool scoop, int fillFactor)
        {
            // Accepts 1 to 100 inclusive. Index 0 is the scoop slot and index 1 the other,
            // matching how GetFillFactor reads them.
            if (fillFactor < 1 || fillFactor > 100)
                throw new Exception("Fill factor must be between 1 and 100!");

            fillFactors[scoop ? 0 : 1] = fillFactor;
        }

        public int GetFillFactor(bool scoop)
        {
            return fillFactors[scoop ? 0 : 1];
        }

        #region LH functions

        /// <summary>
        /// Adds and removes rock -> longhole activities when user den. activities have been added or removed
        /// </summary>
        /// <param name="list"></param>
        public void UpdateUserActivities(ActivityCycle list)
        {
            // Works in two passes. First, each activity in the cycle gets a 0.0 entry if
            // GetAffection finds none. Then each User entry whose type and ID the cycle no longer
            // contains is removed. A null cycle leaves the list unchanged.
            if (list == null)
                return;

            for (int i = 0; i < list.Count; ++i)
            {
                // GetAffection matches on type alone when the activity's ID is -1, so a non-user
                // activity that a built-in entry already covers is not added again.
                if (GetAffection(list[i].Type, list[i].ActivityTypeID) == null)
                    Affection.Add(new AffectionInfo(list[i].Type, list[i].ActivityTypeID, 0.0));
            }
            for (int i = 0; i < Affection.Count; ++i)
            {
                if (Affection[i].ActivityType == ActivityTypeEnum.User)
                {
                    if (list.FindActivity(Affection[i].ActivityType, Affection[i].ActivityTypeID) == null)
                    {
                        RemoveAffection(Affection[i].ActivityType, Affection[i].ActivityTypeID);
                        // RemoveAffection deletes the first entry with this type and ID, which
                        // shifts the later entries down; stepping i back makes the loop check this
                        // index again.
                        --i;
                    }
                }
            }
        }

        protected AffectionInfo GetAffection(ActivityTypeEnum type, int actTypeID)
        {
            if (Affection == null)
            {
                return null;
            }
            int i = 0;
            // An ID of -1 means any entry of the type will do; any other ID requires both type and
            // ID to match. Returns null for a null list or when nothing matches.
            if (actTypeID == -1)
            {
                for (i = 0; i < Affection.Count && Affection[i].ActivityType != type; ++i) ;
            }
            else
            {
                for (i = 0; i < Affection.Count && (Affection[i].ActivityType != type || Affection[i].ActivityTypeID != actTypeID); ++i) ;
            }
            if (i < Affection.Count)
                return (AffectionInfo)Affection[i];
            else
                return null;
        }

        protected void RemoveAffection(ActivityTypeEnum actType, int actTypeID)
        {
            for (int i = 0; i < Affection.Count; ++i)
            {
                if (Affection[i].ActivityType == actType && Affection[i].ActivityTypeID == actTypeID)
                {
                    // Returns after the first match, so duplicate entries with the same type and
                    // ID are removed one per call.
                    Affection.RemoveAt(i--);
                    return;
                }
            }
        }

        #endregion

        #endregion

        #region Serialization

        //Deserialization constructor
        protected RockProfile(SerializationInfo info, StreamingContext context)
        {
            int val = 0;
            try
            {
                // A stream without rpV is treated as version 0.
                val = info.GetInt32("rpV");
            }
            catch { }
            switch (val)
            {
                case 0:
                    // Version 0 used the older keys m_Name, m_FillFactor and m_Density, and a
                    // single fill factor that is copied to both slots. Its affection arrays are
                    // copied into new lists. No GUID is stored, so guid stays Guid.Empty.
                    m_ID = info.GetInt32("rpID");
                    name = info.GetString("m_Name");
                    AffectionInfo[] oldArray = (AffectionInfo[])info.GetValue("rpAF", typeof(AffectionInfo[]));
                    Affection = new List<AffectionInfo>();
                    Affection.AddRange(oldArray);
                    int ff = info.GetInt32("m_FillFactor");
                    fillFactors = new int[] { ff, ff };
                    Rocktype = (RockTypeEnum)info.GetValue("rpRT", typeof(RockTypeEnum));
                    density = info.GetInt32("m_Density");
                    overBurden = info.GetDouble("rpOB");
                    oldArray = (AffectionInfo[])info.GetValue("rpDA", typeof(AffectionInfo[]));
                    drillAffection = new List<AffectionInfo>();
                    drillAffection.AddRange(oldArray);
                    SubType = info.GetInt32("rpST");
                    break;
                case 1:
                    // Version 1 adds the GUID and a fill factor array, but still reads the
                    // affections from arrays.
                    m_ID = info.GetInt32("rpID");
                    name = info.GetString("rpN");
                    oldArray = (AffectionInfo[])info.GetValue("rpAF", typeof(AffectionInfo[]));
                    Affection = new List<AffectionInfo>();
                    Affection.AddRange(oldArray);
                    fillFactors = (int[])info.GetValue("rpFF", typeof(int[]));
                    Rocktype = (RockTypeEnum)info.GetValue("rpRT", typeof(RockTypeEnum));
                    density = info.GetInt32("rpD");
                    overBurden = info.GetDouble("rpOB");
                    oldArray = (AffectionInfo[])info.GetValue("rpDA", typeof(AffectionInfo[]));
                    drillAffection = new List<AffectionInfo>();
                    drillAffection.AddRange(oldArray);
                    SubType = info.GetInt32("rpST");
                    guid = (Guid)info.GetValue("grpGUID", typeof(Guid));
                    break;
                case 2:
                    // Version 2 stores the affection lists directly instead of as arrays.
                    m_ID = info.GetInt32("rpID");
                    name = info.GetString("rpN");
                    Affection = (List<AffectionInfo>)info.GetValue("rpAF", typeof(List<AffectionInfo>));
                    fillFactors = (int[])info.GetValue("rpFF", typeof(int[]));
                    Rocktype = (RockTypeEnum)info.GetValue("rpRT", typeof(RockTypeEnum));
                    density = info.GetInt32("rpD");
                    overBurden = info.GetDouble("rpOB");
                    drillAffection = (List<AffectionInfo>)info.GetValue("rpDA", typeof(List<AffectionInfo>));
                    SubType = info.GetInt32("rpST");
                    guid = (Guid)info.GetValue("grpGUID", typeof(Guid));
                    break;
                case 3:
                    // Version 3 adds MaxDrillLength as a required value and OriginID as an
                    // optional one; OriginID stays null when it is absent.
                    m_ID = info.GetInt32("rpID");
                    name = info.GetString("rpN");
                    Affection = (List<AffectionInfo>)info.GetValue("rpAF", typeof(List<AffectionInfo>));
                    fillFactors = (int[])info.GetValue("rpFF", typeof(int[]));
                    Rocktype = (RockTypeEnum)info.GetValue("rpRT", typeof(RockTypeEnum));
                    density = info.GetInt32("rpD");
                    overBurden = info.GetDouble("rpOB");
                    drillAffection = (List<AffectionInfo>)info.GetValue("rpDA", typeof(List<AffectionInfo>));
                    SubType = info.GetInt32("rpST");
                    guid = (Guid)info.GetValue("grpGUID", typeof(Guid));
                    MaxDrillLength = info.GetDouble("MDL");   
                    try
                    {
                        OriginID = info.GetString("OID");
                    }
                    catch { 
                    }
                    break;
                default:
                    // An unknown version reads nothing. The profile is left with ID 0, the default
                    // name, density 2000, fill factors of 0 and a null Affection list.
                    break;
            }
        }

        /// <summary>
        /// Serialize this object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes version 3 with every key the version-3 branch of the reading constructor
            // expects, so the two must be changed together.
            info.AddValue("rpV", 3);
            info.AddValue("rpID", m_ID);
            info.AddValue("rpN", name);
            info.AddValue("rpAF", Affection);
            info.AddValue("rpFF", fillFactors);
            info.AddValue("rpRT", Rocktype);
            info.AddValue("rpD", density);
            info.AddValue("rpOB", overBurden);
            info.AddValue("rpDA", drillAffection);
            info.AddValue("rpST", SubType);
            info.AddValue("grpGUID", guid);
            info.AddValue("MDL", MaxDrillLength);
            info.AddValue("OID", OriginID);
        }
        #endregion
    }
}
