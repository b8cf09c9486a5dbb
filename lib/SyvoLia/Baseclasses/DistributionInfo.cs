using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Serialization;
using System.Runtime.Serialization;
using System.Collections.Specialized;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class for giving intersections a title to be shown in CE
    /// </summary>
    public class IntersectionProperty
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public IntersectionProperty()
        { }

        /// <summary>
        /// Constructor taking the intersection what it is
        /// </summary>
        /// <param name="sProp">The intersection property for an intersection</param>
        public IntersectionProperty(String sProp)
        { }

        /// <summary>
        /// Constructor taking a default value and sets up the object with the short and long property as "Off"
        /// </summary>
        /// <param name="bDefault"></param>
        public IntersectionProperty(bool bDefault)
        { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="ip">The object to copy</param>
        public IntersectionProperty(IntersectionProperty ip)
        { }
        #endregion
    }
    /// <summary>
    /// This class is used for showing the distributional info in a ListBox
    /// </summary>
    public class DistributionInfoForPresentation
    {
        /// <summary>
        /// The type of the distribution if not user defined
        /// </summary>
        public DistributionInfo.DistributionEnum DistributionType;

        /// <summary>
        /// The name of the distribution to be shown
        /// </summary>
        public string DistributionName = "";
        /// <summary>
        /// The id of the user defined distribution
        /// </summary>
        public Guid DistributionID = Guid.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="distributionType"></param>
        /// <param name="distributionName"></param>
        public DistributionInfoForPresentation(DistributionInfo.DistributionEnum distributionType, string distributionName)
        {
            DistributionName = distributionName;
            DistributionType = distributionType;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userDefinedDistributionID"></param>
        /// <param name="distributionName"></param>
        public DistributionInfoForPresentation(Guid userDefinedDistributionID, string distributionName)
        {
            DistributionName = distributionName;
            DistributionID = userDefinedDistributionID;
            DistributionType = DistributionInfo.DistributionEnum.UserDefined;
        }

        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns>The name of the distribution</returns>
        public override string ToString()
        {
            return DistributionName;
        }
    }
    /// <summary>
    /// List of distribution info that can hold info for several face profiles
    /// </summary>
    [Serializable()]
    public class DistributionInfoList : List<DistributionInfo>, ISerializable, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable
    {
        /// <summary>
        /// Indicate the value basis of the current value list.
        /// </summary>
        public ValueBasisEnum ValueBasis;

        /// <summary>
        /// Indicates default distributional type
        /// </summary>
        protected DistributionInfo.DistributionEnum distributionType = DistributionInfo.DistributionEnum.Triangular;
        ///it is possible to create a list without face profiles, by turning this off
        bool useFaceProfiles = true;

        Guid userDefinedDistributionID = Guid.Empty;

        private static readonly int UseFaceProfilesFlag = BitVector32.CreateMask();
        private static readonly int HasValueBasisAsSetFlag = BitVector32.CreateMask(UseFaceProfilesFlag);

        #region class Cmp1
        /// <summary>
        /// This class is for comparer for distribution and face profile, used in DistributionInfoLists.EqualsTo
        /// </summary>
        public class Cmp1 : IEqualityComparer<DistributionInfo>
        {
            /// <summary>
            /// Choose if to compare two ElementProperties
            /// </summary>
            /// <param name="x">The first element</param>
            /// <param name="y">The second element</param>
            /// <returns>Boolean True/False if the two elements are equal</returns>
            public bool Equals(DistributionInfo x, DistributionInfo y)
            {
                if (ReferenceEquals(x.FaceInfo, y.FaceInfo))
                    return x.DistributionType == y.DistributionType;

                return x.DistributionType == y.DistributionType && x.FaceInfo.GUID.Equals(y.FaceInfo.GUID);
            }

            /// <summary>
            /// Gets the hashkey by transforming the instances hashkey to an 32 bits int
            /// </summary>
            /// <param name="obj">The object to compute the key</param>
            /// <returns>A 32 bit integer serving as the unique key for the element</returns>
            public int GetHashCode(DistributionInfo obj)
            {
                int key = obj.DistributionType.GetHashCode();

                if (obj.FaceInfo != null)
                    key ^= obj.FaceInfo.GUID.GetHashCode();

                return key;
            }
        }
        #endregion

        #region constructor and others
        /// <summary>
        /// Constructor with face profiles
        /// </summary>
        public DistributionInfoList(ValueBasisEnum valueBasis)
        {
            this.ValueBasis = valueBasis;
        }
        /// <summary>
        /// Constructor where the use of face profiles can be turned off
        /// </summary>
        public DistributionInfoList(ValueBasisEnum valueBasis, bool useFaceProfiles)
        {
            this.ValueBasis = valueBasis;
            this.useFaceProfiles = useFaceProfiles;
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected DistributionInfoList(SerializationInfo info, StreamingContext context)
        {
            int deserializationVersion = 0;
            try
            {
                deserializationVersion = info.GetInt32("fpVersion");
            }
            catch
            { }

            switch (deserializationVersion)
            {
                case 2:
                    {
                        byte[] data = (byte[])info.GetValue("dilData", typeof(byte[]));
                        SerializationReader r = new SerializationReader(data);
                        this.Deserialize(r, null);
                        r.Close();
                        break;
                    }
                default:
                    throw new System.Exception("Not supported version for face profile class!");
            }
        }
        /// <summary>
        /// Method of the ISerializable interface used in serialization of class objects.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("fpVersion", 2);
            SerializationWriter writer = new SerializationWriter();
            this.SerializeOwnedData(writer, null);
            info.AddValue("dilData", writer.ToArray());
            writer.Close();
        }

        #endregion

        /// <summary>
        /// Add a distribution info if it does not exists. If it exists replace it. Only used when UseFaceProfiles == false
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int AddToList(DistributionInfo value)
        {
            if ((this.UseFaceProfiles == true) || (value == null))
                throw new System.Exception("Use Add(Info, dist) instead!");

            DistributionInfo d1 = value;
            DistributionInfo d2 = null;
            int retVal = -1;
            for (int i = 0; i < this.Count; i++)
            {
                d2 = this[i];
                if (d2.DistributionType == d1.DistributionType)
                {
                    this[i] = d1;
                    retVal = i;
                    break;
                }
            }
            if (retVal == -1)
            {
                this.Add(d1);
                this.distributionType = d1.DistributionType;
                return this.Count - 1;
            }
            else
                return retVal;
        }

        /// <summary>
        /// Add a distributioninfo on a spesific face profile. If it exists already it will be replaced
        /// </summary>
        /// <param name="faceProfileGuid"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public int AddToList(Guid faceProfileGuid, DistributionInfo dist)
        {
            DistributionInfo di = null;
            int retVal = -1;
            for (int i = 0; i < this.Count; i++)
            {
                di = (DistributionInfo)this[i];
                if (di.FaceInfo.GUID.Equals(faceProfileGuid) && (di.DistributionType == dist.DistributionType))
                {
                    if (this.useFaceProfiles == true)
                        dist.FaceInfo = new FaceProfileInfo(faceProfileGuid);

                    this[i] = dist;
                    retVal = i;
                    break;
                }
            }
            if (retVal == -1)
            {
                dist.FaceInfo = new FaceProfileInfo(faceProfileGuid);
                this.Add(dist);
                this.distributionType = dist.DistributionType;
                return this.Count - 1;
            }
            else
                return retVal;
        }

        /// <summary>
        /// Get the distribution for a spesific face profile, only return the active one
        /// </summary>
        /// <param name="faceProfileID"></param>
        /// <returns></returns>
        public DistributionInfo GetDistribution(Guid faceProfileID)
        {
            DistributionInfo di = null;
            for (int i = 0; i < this.Count; i++)
            {
                di = (DistributionInfo)this[i];
                if (di.DistributionType == this.distributionType)
                {
                    if ((faceProfileID.Equals(Guid.Empty) || (di.FaceInfo.GUID.Equals(faceProfileID))))
                        return di;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all distributions
        /// </summary>
        /// <param name="getActiveOnly">If only get the active distribuions</param>
        /// <returns></returns>
        public List<DistributionInfo> GetDistributions(bool getActiveOnly)
        {
            List<DistributionInfo> retVal = new List<DistributionInfo>();
            if (getActiveOnly == true)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    DistributionInfo di = (DistributionInfo)this[i];
                    if (di.DistributionType == this.distributionType)
                    {
                        if (this.useFaceProfiles == false || di.FaceInfo.Active)
                            retVal.Add(di);
                    }
                }
                if (retVal.Count > 0)
                    return retVal;
                else
                    return null;
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    retVal.Add((DistributionInfo)this[i]);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Finds a DistributionInfo on a spesific face profile and distribution type
        /// </summary>
        /// <param name="faceProfileID">The ID of the face profile to find DistributionInfo on</param>
        /// <param name="type">The type of distribution to get</param>
        /// <returns>A distribution info specified by type and face profile</returns>
        public DistributionInfo FindDistribution(Guid faceProfileID, DistributionInfo.DistributionEnum type)
        {
            if (this.UseFaceProfiles == true)
            {
                DistributionInfo d = null;
                for (int i = 0; i < this.Count; i++)
                {
                    d = (DistributionInfo)this[i];
                    if ((d.FaceInfo.GUID.Equals(faceProfileID)) && (d.DistributionType == type))
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a DistributionInfo
        /// </summary>
        /// <param name="type">The type of distribution to get</param>
        /// <returns>A distribution info specified by type</returns>
        public DistributionInfo FindDistribution(DistributionInfo.DistributionEnum type)
        {
            if (this.UseFaceProfiles == false)
            {
                DistributionInfo d = null;
                for (int i = 0; i < this.Count; i++)
                {
                    d = (DistributionInfo)this[i];
                    if (d.DistributionType == type)
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Verify that distributionInfo are correctly set
        /// </summary>
        /// <param name="Error">Any error message</param>
        /// <returns>True if everything is ok</returns>
        public bool Verify(out string Error)
        {
            Error = "";
            DistributionInfo di = null;
            for (int i = 0; i < this.Count; i++)
            {
                di = this[i];
            }
            if (Error == "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Remove a face profile from the info
        /// </summary>
        /// <param name="faceID">Object to delete</param>
        public void Remove4Face(Guid faceID)
        {
            if (this.useFaceProfiles == true)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].FaceInfo.GUID.Equals(faceID))
                    {
                        this.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Set distribution type and optionally create distributions for all face profiles (if used)
        /// </summary>
        /// <param name="di"></param>
        /// <param name="checkAndCreate">Should it create for all face profiles if not exsist?</param>
        public void SetDistributionType(DistributionInfo di, bool checkAndCreate)
        {
            if (checkAndCreate == true)
            {
                if (this.UseFaceProfiles == true)
                {
                    DistributionInfo dNew = null;
                    List<FaceProfileInfo> le = GetAllFaceProfileInfos();
                    if (le != null)
                    {
                        for (int i = 0; i < le.Count; i++)
                        {
                            if (this.FindDistribution(le[i].GUID, di.DistributionType) == null)
                            {
                                dNew = (DistributionInfo)Cloner.Clone(di);
                                this.AddToList(le[i].GUID, dNew);
                            }
                        }
                    }
                }
                else
                {
                    if (this.FindDistribution(di.DistributionType) == null)
                        this.Add(di);
                }
            }
            this.distributionType = di.DistributionType;
        }

        /// <summary>
        /// Says if a face profile exists in the list
        /// </summary>
        /// <param name="faceProfileID">The GUID of the face profile to search for</param>
        /// <returns>True if he given face profile exists</returns>
        public bool DoesFaceProfileExist(Guid faceProfileID)
        {
            if (this.UseFaceProfiles == true)
            {
                DistributionInfo d = null;
                for (int i = 0; i < this.Count; i++)
                {
                    d = (DistributionInfo)this[i];
                    if (d.FaceInfo.GUID.Equals(faceProfileID))
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Get all the faceprofile IDs in this object
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetFaceProfileIDs()
        {
            if (this.useFaceProfiles == true)
            {
                List<Guid> retVal = new List<Guid>();
                for (int i = 0; i < this.Count; i++)
                {
                    if (!retVal.Contains(this[i].FaceInfo.GUID))
                        retVal.Add(this[i].FaceInfo.GUID);
                }
                if (retVal.Count > 0)
                    return retVal;
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Set the active state of a specific face profile
        /// </summary>
        /// <param name="faceProfileID">The ID of the face profile to set active/inactive on</param>
        /// <param name="active">Active or Inactive</param>
        /// <returns>True if the face profileID was found</returns>
        public bool SetActiveState(Guid faceProfileID, bool active)
        {
            if (this.useFaceProfiles == true)
            {
                DistributionInfo di = null;
                int i = 0;
                bool found = false;
                for (; i < this.Count; i++)
                {
                    di = (DistributionInfo)this[i];
                    if (di.FaceInfo.GUID.Equals(faceProfileID))
                    {
                        di.FaceInfo.Active = active;
                        found = true;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Set the active state on all face profiles
        /// </summary>
        /// <param name="active">Active=True or Inactive- False</param>
        public void SetAllFaceProfilesActiveState(bool active)
        {
            if (this.useFaceProfiles == true)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].FaceInfo.Active = active;
                }
            }
        }

        /// <summary>
        /// Get all the face profile infos i this object
        /// </summary>
        /// <returns></returns>
        public List<FaceProfileInfo> GetAllFaceProfileInfos()
        {
            if (this.useFaceProfiles == true)
            {
                List<Guid> retValGuids = new List<Guid>(5);
                List<FaceProfileInfo> retVal = new List<FaceProfileInfo>(5);
                for (int i = 0; i < this.Count; i++)
                {
                    if (!retValGuids.Contains(this[i].FaceInfo.GUID))
                    {
                        retValGuids.Add(this[i].FaceInfo.GUID);
                        retVal.Add(this[i].FaceInfo);
                    }
                }
                return retVal;
            }
            else
                return null;
        }

        /// <summary>
        /// Get the face profile info
        /// </summary>
        /// <param name="di"></param>
        public FaceProfileInfo GetFaceInfo(DistributionInfo di)
        {
            if (this.UseFaceProfiles == true)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i] == di)
                        return this[i].FaceInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Remove the given distribution if its exists
        /// </summary>
        /// <param name="di">Distribution info</param>
        public void RemoveDistribution(DistributionInfo di)
        {
            DistributionInfo di2 = null;
            if (this.UseFaceProfiles == true)
            {
                if (di.FaceInfo != null)
                    di2 = this.FindDistribution(di.FaceInfo.GUID, di.DistributionType);
            }
            else
                di2 = this.FindDistribution(di.DistributionType);
            if (di2 != null)
            {
                int res = this.IndexOf(di2);
                this.RemoveAt(res);
            }
        }

        /// <summary>
        /// Remove usage of face profiles to the extend of deleting all infos with diffrent face profiles
        /// </summary>
        public void RemoveUseFaceProfiles()
        {
            DistributionInfo d = null;
            List<DistributionInfo> TempList = new List<DistributionInfo>();
            for (int i = 0; i < this.Count; i++)
            {
                d = this[i];
                int j = 0;
                for (; j < TempList.Count; j++)
                {
                    if (TempList[j].DistributionType == d.DistributionType)
                        break;
                }
                if (j >= TempList.Count)
                {
                    TempList.Add(d);
                    d.FaceInfo = null;
                }
            }
            this.Clear();
            this.AddRange(TempList);
            this.useFaceProfiles = false;
        }

        /// <summary>
        /// Compare all DistributionInfo objects in this instance with  a DistributionInfoList instance
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if all DistributionInfo objects in this instance are equal or both instances are empty</returns>
        public bool EqualsTo(DistributionInfoList obj)
        {
            if (distributionType == obj.DistributionType && UseFaceProfiles == obj.UseFaceProfiles)
            {
                List<DistributionInfo> l1 = null;
                List<DistributionInfo> l2 = null;

                if (this.useFaceProfiles == true)
                {
                    l2 = obj.GetDistributions(true);
                    l1 = this.GetDistributions(true);
                    if (l1 == null || l2 == null)
                        return l1 == l2;
                    List<DistributionInfo> l3 = l1.Except(l2, new Cmp1()).ToList();
                    if (l3.Count > 0)
                        return false;
                    else
                        return true;
                }
                else
                {
                    DistributionInfo di = this.GetDistribution(Guid.Empty);
                    DistributionInfo di2 = null;
                    if (obj != null)
                        di2 = obj.GetDistribution(Guid.Empty);
                    if (di == null)
                        return di2 == null;
                    else
                    {
                        if (di.EqualsTo(di2) == false)
                            return false;
                        else
                            return true;
                    }
                }

            }
            else
                return false;
        }
        /// <summary>
        /// Get the main value for the active distribution
        /// </summary>
        /// <returns>The value for the active distribution</returns>
        public double GetMainValueForActiveDistribution()
        {
            DistributionInfo d = GetDistribution(Guid.Empty);
            if (d != null)
                return d.MainValue;
            else
                return 0;
        }

        #region Properties
        /// <summary>
        /// Gets/sets the current distribution type
        /// </summary>
        public DistributionInfo.DistributionEnum DistributionType
        {
            get
            {
                return this.distributionType;
            }
            set
            {
                this.distributionType = value;
            }
        }

        /// <summary>
        /// Tells if the list holds distributions per face profile
        /// </summary>
        public bool UseFaceProfiles
        {
            get { return useFaceProfiles; }
        }

        /// <summary>
        /// Checks if all distributions are zero
        /// </summary>
        public bool IsCurrentDistributionTypeEmpty
        {
            get
            {
                if (this.useFaceProfiles == false)
                {
                    DistributionInfo dist = GetDistribution(Guid.Empty);
                    if (dist == null || dist.IsEmpty == true)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The id of the user defined distribution if used, Guid.Empty if not
        /// </summary>
        public Guid UserDefinedDistributionID
        {
            get { return userDefinedDistributionID; }
            set
            {
                if (value.Equals(Guid.Empty))
                {
                    if (distributionType == DistributionInfo.DistributionEnum.UserDefined)
                        DistributionType = DistributionInfo.DistributionEnum.Triangular;
                }
                else
                {
                    IUserDefinedDistribution userDef = UserDefinedDistributionManager.GetDistribution(value);
                    if (userDef == null)
                    {
                        if (distributionType == DistributionInfo.DistributionEnum.UserDefined)
                            DistributionType = DistributionInfo.DistributionEnum.Triangular;
                    }
                    else
                        distributionType = DistributionInfo.DistributionEnum.UserDefined;
                }
                userDefinedDistributionID = value;
            }
        }

        #endregion

        #region Serialization
        /// <summary>
        /// IO Data serialization implementation.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        /// <summary>
        /// IO Data serialization implementation.
        /// </summary>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)3);
            writer.WriteOptimized(Count);
            DistributionInfo d = null;     //Version 1
            for (int i = 0; i < Count; i++)
            {
                d = this[i];
                writer.WriteObject(d);
            }
            BitVector32 flags = new BitVector32();
            flags[UseFaceProfilesFlag] = this.useFaceProfiles;
            flags[HasValueBasisAsSetFlag] = ValueBasis == ValueBasisEnum.AsSet;
            writer.WriteOptimized((int)distributionType);
            writer.Write(flags);
            if (distributionType == DistributionInfo.DistributionEnum.UserDefined)
                writer.Write(userDefinedDistributionID);

            if (!flags[HasValueBasisAsSetFlag])
                writer.WriteOptimized((int)ValueBasis);
        }
        private void Deserialize(SerializationReader reader, object context)
        {

            short version = reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();
            DistributionInfo d = null;     //Version 1

            try
            {
                switch (version)
                {
                    case 1:
                        {
                            for (int i = 0; i < count; i++)
                            {
                                d = (DistributionInfo)reader.ReadObject();
                                this.Add(d);
                            }
                            this.distributionType = (DistributionInfo.DistributionEnum)reader.ReadOptimizedInt32();
                            this.useFaceProfiles = reader.ReadBoolean();
                            if (this.useFaceProfiles == true)
                            {
                                bool active = true;
                                Guid guid = Guid.Empty;
                                for (int i = 0; i < count; i++)
                                {
                                    int ev = reader.ReadOptimizedInt32();
                                    switch (ev)
                                    {
                                        case 1:
                                            active = reader.ReadBoolean();
                                            reader.ReadOptimizedInt32();
                                            guid = Guid.Empty;
                                            break;
                                        case 2:
                                            active = reader.ReadBoolean();
                                            reader.ReadOptimizedInt32();
                                            guid = reader.ReadGuid();
                                            break;
                                        case 3:
                                            active = reader.ReadBoolean();
                                            guid = reader.ReadGuid();
                                            break;
                                    }
                                    this[i].FaceInfo = new FaceProfileInfo(guid);
                                    this[i].FaceInfo.Active = active;
                                }
                            }
                        }
                        break;
                    case 2:
                        {
                            for (int i = 0; i < count; i++)
                            {
                                d = (DistributionInfo)reader.ReadObject();
                                this.Add(d);
                            }
                            this.distributionType = (DistributionInfo.DistributionEnum)reader.ReadOptimizedInt32();
                            this.useFaceProfiles = reader.ReadBoolean();
                            if (this.distributionType == DistributionInfo.DistributionEnum.UserDefined)
                                this.userDefinedDistributionID = reader.ReadGuid();
                        }
                        break;
                    case 3:
                        {
                            for (int i = 0; i < count; i++)
                            {
                                d = (DistributionInfo)reader.ReadObject();
                                this.Add(d);
                            }
                            this.distributionType = (DistributionInfo.DistributionEnum)reader.ReadOptimizedInt32();
                            BitVector32 flags = reader.ReadBitVector32();
                            this.useFaceProfiles = flags[UseFaceProfilesFlag];
                            if (this.distributionType == DistributionInfo.DistributionEnum.UserDefined)
                                this.userDefinedDistributionID = reader.ReadGuid();

                            if (!flags[HasValueBasisAsSetFlag])
                                ValueBasis = (ValueBasisEnum)reader.ReadOptimizedInt32();
                        }
                        break;
                }
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("fe");
                throw;

            }
        }
        #endregion

    }
    /// <summary>
    /// Class for handling distribution information.
    /// </summary>
    [Serializable()]
    public class DistributionInfo : ISerializable, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DistributionInfo()
        {
        }

        /// <summary>
        /// Constructor setting the distribution type
        /// </summary>
        /// <param name="dist">The type of distribution</param>
        public DistributionInfo(DistributionEnum dist)
        {
            DistributionType = dist;
        }
        #endregion

        #region class DistributionEnum

        /// <summary>
        /// Enum class for defining the possible distributions.
        /// </summary>
        public enum DistributionEnum : int
        {
            /// <summary>
            /// Triangular
            /// </summary>
            Triangular = 0,
            /// <summary>
            /// Log normal
            /// </summary>
            LogNormal = 1,
            /// <summary>
            /// Normal
            /// </summary>
            Normal = 2,
            /// <summary>
            /// Exponential
            /// </summary>
            Exponential = 3,
            /// <summary>
            /// Uniform
            /// </summary>
            Uniform = 4,
            /// <summary>
            /// Constant
            /// </summary>
            Constant = 5,
            /// <summary>
            /// User defined
            /// </summary>
            UserDefined = 6
        }
        #endregion

        private DistributionEnum distributionType;

        #region ValueList
        /// <summary>
        /// Sequential list of values.
        /// </summary>
        public double[] ValueList;
        #endregion
        #region FaceInfo
        /// <summary>
        /// What faceprofile this distribution relates to
        /// </summary>
        public FaceProfileInfo FaceInfo;

        #endregion
        /// <summary>
        ///  LogNormalValues[0] holds the shape value, LogNormalValues[1] holds the scale value.
        /// </summary>
        public double[] LogNormalValues;

        #region ISerializable Members

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected DistributionInfo(SerializationInfo info, StreamingContext context)
        {
            int deserializationVersion = 0;
            try
            {
                deserializationVersion = info.GetInt32("dVersion");
            }
            catch
            {
            }
            switch (deserializationVersion)
            {
                case 1:
                    this.ValueList = (double[])info.GetValue("DistrData", typeof(double[]));
                    this.distributionType = (DistributionEnum)info.GetValue("DistrType", typeof(DistributionEnum));
                    break;
                case 2:
                    {
                        byte[] data = (byte[])info.GetValue("diData", typeof(byte[]));
                        SerializationReader r = new SerializationReader(data);
                        this.Deserialize(r, null);
                        r.Close();
                        break;
                    }
                default:
                    throw new System.Exception("This version dont exist for Distribution info class!");
            }
            if (this.DistributionType == DistributionEnum.LogNormal)
                this.SetDistributionValues();
        }
        /// <summary>
        /// Method of the ISerializable interface used in serialization of class objects.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("dVersion", 2);
            SerializationWriter w = new SerializationWriter();
            this.Serialize(w, null);
            info.AddValue("diData", (byte[])w.ToArray());
            w.Close();
        }

        #endregion

        #region Verify
        /// <summary>
        /// Verify that the data in the ValueList are correctly set.
        /// </summary>
        /// <param name="error">Any error message.</param>
        /// <returns>True if the data passed the verification.</returns>
        public bool Verify(out string error)
        {
            error = "";
            switch (this.distributionType)
            {
                case DistributionEnum.Constant:
                    if (this.ValueList[0] < 0.0)
                        error += string.Format("The constant value must be 0 or above!\n");
                    break;
                case DistributionEnum.Exponential:
                    if (this.ValueList[0] < 0.0)
                        error += "The exponential value must be 0 or above!\n";
                    break;
                case DistributionEnum.LogNormal:
                    if (this.ValueList[0] < 0.0)
                        error += "The lognormal value must be 0 or above!\n";
                    if (this.ValueList[1] < 0.0)
                        error += "The lognormal distribution value must be 0 or above!\n";
                    break;
                case DistributionEnum.Normal:
                    if (this.ValueList[0] < 0.0)
                        error += "The value must be 0 or above!\n";
                    if (this.ValueList[1] < 0.0)
                        error += "The distribution value must be 0 or above!\n";
                    break;
                case DistributionEnum.Triangular:
                    if (this.ValueList[0] < 0.0)
                        error += "The min value must be 0 or above!\n";
                    if (this.ValueList[1] < this.ValueList[0])
                        error += "The average value must be greater than the min value!\n";
                    if (this.ValueList[2] < this.ValueList[1])
                        error += "The max value must be greater than the average value!\n";
                    break;
                case DistributionEnum.Uniform:
                    if (this.ValueList[0] < 0.0)
                        error += "The lower value must be 0 or above!\n";
                    if (this.ValueList[1] < this.ValueList[0])
                        error += "The higher value must be greater than the lower value!\n";
                    break;
                default:
                    throw new System.Exception("Verify of distribution times doesn't support the set distribution type!");
            }
            if (error == "")
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Check if all values are equal
        /// </summary>
        /// <param name="obj">The object to compare values with</param>
        /// <returns>True if all values are equal</returns>
        public bool EqualsTo(DistributionInfo obj)
        {
            if (obj == null)
                return false;
            if (this.ValueList.Length == obj.ValueList.Length)
            {
                for (int i = 0; i < this.ValueList.Length; i++)
                {
                    if (this.ValueList[i] != obj.ValueList[i])
                        return false;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Convert values to a string
        /// </summary>
        /// <param name="factor">The time factor to convert all values by</param>
        /// <returns>The converted values</returns>
        public string ToString(double factor)
        {
            string s = "";
            for (int i = 0; i < NumberOfValues; i++)
            {
                s += string.Format("{0}", ValueList[i] * factor);
                if (i < NumberOfValues - 1)
                    s += ",";
            }
            return s;
        }

        /// <summary>
        /// Adjust all values with the specified percentage
        /// </summary>
        public void AdjustValues(double percentage)
        {
            int i = 0;

            percentage += 1;

            for (i = 0; i < this.NumberOfValues; i++)
            {
                switch (DistributionType)
                {
                    case DistributionEnum.Constant:
                        this.ValueList[i] *= percentage;
                    break;
                    case DistributionEnum.Exponential:
                        // There is no "offset" for an exponential distribution.
                        if (i < 1)
                            this.ValueList[i] *= percentage;
                    break;
                    case DistributionEnum.LogNormal:
                        // Only the "offset" value gets adjusted.
                        if (i < 1)
                            this.ValueList[i] *= percentage;
                    break;
                    case DistributionEnum.Normal:
                        // Only the "offset" value gets adjusted.
                        if (i < 1)
                            this.ValueList[i] *= percentage;
                    break;
                    case DistributionEnum.Triangular:
                        this.ValueList[i] *= percentage;
                    break;
                    case DistributionEnum.Uniform:
                        this.ValueList[i] *= percentage;
                    break;
                    default:
                    throw new System.Exception(string.Format("Distribution {0} not implemented yet!", this.DistributionType.ToString()));
                }
            }
        }

        private void ValueChangedCallback()
        {
        }

        private void SetDistributionValues()
        {
            if (this.LogNormalValues == null)
                this.LogNormalValues = new double[2];
            this.LogNormalValues[0] = Math.Log((this.ValueList[0] * this.ValueList[0]) / Math.Sqrt(this.ValueList[0] * this.ValueList[0] + this.ValueList[1] * this.ValueList[1]));
            this.LogNormalValues[1] = Math.Sqrt(Math.Log((this.ValueList[0] * this.ValueList[0] + this.ValueList[1] * this.ValueList[1]) / (this.ValueList[0] * this.ValueList[0])));
        }

        #region property

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        public int NumberOfValues
        {
            get
            {
                if (this.ValueList != null)
                    return this.ValueList.Length;
                return 0;
            }
        }

        /// <summary>
        /// Gets/Sets the type of distribution.
        /// </summary>
        public DistributionEnum DistributionType
        {
            get
            {
                return this.distributionType;
            }
            set
            {
                if (this.distributionType != value || this.ValueList == null)
                {
                    switch (value)
                    {
                        case DistributionEnum.Constant:
                            this.ValueList = new double[1];
                            break;

                        case DistributionEnum.Exponential:
                            this.ValueList = new double[1];
                            break;

                        case DistributionEnum.LogNormal:
                            this.ValueList = new double[2];
                            break;

                        case DistributionEnum.Normal:
                            this.ValueList = new double[2];
                            break;

                        case DistributionEnum.Triangular:
                            this.ValueList = new double[3];
                            break;

                        case DistributionEnum.Uniform:
                            this.ValueList = new double[2];
                            break;
                        case DistributionEnum.UserDefined:
                            throw new Exception("Cannot set the distribution type through the DistributionType attribute for user defined distributions!\nUse the UserDistributionID instead");
                        default:
                            throw new Exception("Not a valid distribution!");
                    }
                    distributionType = value;
                }
            }
        }

        Guid userDefinedDistributionID = Guid.Empty;
        /// <summary>
        /// The id of the user defined distribution if used, Guid.Empty if not
        /// </summary>
        public Guid UserDefinedDistributionID
        {
            get { return userDefinedDistributionID; }
            set
            {
                if (value.Equals(Guid.Empty))
                {
                    if (distributionType == DistributionEnum.UserDefined)
                        DistributionType = DistributionInfo.DistributionEnum.Triangular;
                }
                else
                {
                    IUserDefinedDistribution userDef = UserDefinedDistributionManager.GetDistribution(value);
                    if (userDef == null)
                    {
                        if (distributionType == DistributionEnum.UserDefined)
                            DistributionType = DistributionInfo.DistributionEnum.Triangular;
                    }
                    else
                    {
                        distributionType = DistributionInfo.DistributionEnum.UserDefined;
                        ValueList = new double[userDef.NumberOfValues];
                    }
                }
                userDefinedDistributionID = value;
            }
        }

        /// <summary>
        /// Check if all values are 0
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                for (int i = 0; i < this.ValueList.Length; i++)
                    if (this.ValueList[i] != 0)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Get the main value being:
        /// The most likely value for Exponential type and Constant type
        /// The offset for LogNormal and Normal type
        /// The average for Triangular, Uniform and Constant type
        /// </summary>
        public double MainValue
        {
            get
            {
                switch (DistributionType)
                {
                    case DistributionEnum.Constant:
                        return ValueList[0];
                    case DistributionEnum.Exponential:
                        return ValueList[0];
                    case DistributionEnum.LogNormal:
                        throw new System.Exception("Not done!");
                    case DistributionEnum.Normal:
                        return ValueList[0];
                    case DistributionEnum.Triangular:
                        return ValueList[1];
                    case DistributionEnum.Uniform:
                        return (ValueList[1] + ValueList[0]) / 2;
                    default:
                        throw new System.Exception(string.Format("Distribution {0} not implemented yet!", DistributionType.ToString()));
                }
            }
        }

        #endregion

        #region Serialization
        /// <summary>
        /// The last simulation this distribution info were used for
        /// </summary>
        public int LastSimulationRun;
        
        /// <summary>
        /// IO Data serialization implementation.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        /// <summary>
        /// IO data serialization implementation.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)3);
            writer.Write(this.ValueList); //Version 1
            writer.WriteOptimized((int)this.distributionType);

            writer.Write(this.FaceInfo != null);
            if (FaceInfo != null)
                this.FaceInfo.SerializeOwnedData(writer, context);

            if (distributionType == DistributionEnum.UserDefined)
                writer.Write(userDefinedDistributionID);

        }

        private void Deserialize(SerializationReader reader, object context)
        {
            short version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                    {
                        // Version 1
                        this.ValueList = reader.ReadDoubleArray();
                        this.distributionType = (DistributionEnum)reader.ReadOptimizedInt32();

                        //If File version reports falsely!
                        version = reader.ReadOptimizedInt16();
                        switch (version)
                        {
                            case 2:
                                break;
                            case 1:
                                //Remove previously serialized catogerization strings
                                reader.ReadStringArray();
                                break;
                            default:
                                return;
                        }//version 2
                    }
                    break;
                case 2:
                    {
                        this.ValueList = reader.ReadDoubleArray();
                        this.distributionType = (DistributionEnum)reader.ReadOptimizedInt32();
                        break;
                    }
                case 3:
                    {
                        this.ValueList = reader.ReadDoubleArray();
                        this.distributionType = (DistributionEnum)reader.ReadOptimizedInt32();

                        bool hasFaceInfo = reader.ReadBoolean();
                        if (hasFaceInfo)
                        {
                            FaceInfo = new FaceProfileInfo(Guid.Empty);
                            FaceInfo.DeserializeOwnedData(reader, context);
                        }

                        if (distributionType == DistributionEnum.UserDefined)
                            userDefinedDistributionID = reader.ReadGuid();
                    }
                    break;
            }
        }

        #endregion
    }
}
