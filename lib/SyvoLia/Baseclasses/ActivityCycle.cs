using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Type-safe collection of activities. Also known as activity cycle.
    /// </summary>
    [Serializable]
    public class ActivityCycle : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// Type of the activity cycle/activity list
        /// </summary>
        public enum ActivityListTypeEnum
        {
            Development = 0,
            Production
        }
        /// <summary>
        /// Type of the activity
        /// </summary>
        public ActivityListTypeEnum ActivityListType;

        public List<Activity> Activities = new List<Activity>();

        public int[] AmountPerTurnInPercent;

        private string name = "New activity cycle";    
        
        private Guid guid = Guid.Empty;

        /// <summary>
        /// True, if activity - distribution list has active face profiles
        /// </summary>
        private bool UseActiveFaceProfiles = false;

        public int UniqueInstanceID = -1;  // unique ID used for EditedActivityCycle classes, default: -1 (no instance ID)

        /// <summary>
        /// Name of the activity cycle
        /// </summary>
        public string Name
        {
            set
            {
                if (Helper.CheckString(value))
                    name = value;
                else
                    throw new Exception("Activity cycle name is invalid!");
            }
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Guid of the activity cycle
        /// </summary>
        public Guid GUID
        {
            get
            {
                return guid;
            }
        }

        #region CTOR

        /// <summary>
        /// Creates an object with no activities in it. Name of the activity is set by default
        /// to "New Activity cycle" and guid is generated automatically.
        /// </summary>
        public ActivityCycle()
        {
            // generate guid
            guid = Guid.NewGuid();

            // get new unique ID
            this.UniqueInstanceID = UniqueID.GetID();
        }

        /// <summary>
        /// Creates an object with no activities in it. Name of the activity is set by default
        /// to "New Activity cycle" 
        /// </summary>
        /// <param name="newGuid">guid of the collection</param>
        public ActivityCycle(Guid newGuid)
        {
            // generate guid
            if( newGuid == Guid.Empty )
                guid = Guid.NewGuid();
            else
                guid = newGuid;

            // get new unique ID
            this.UniqueInstanceID = UniqueID.GetID();
        }
        #endregion

        #region ISerialize members

        /// <summary>
        /// Workaround to stop MemoryStream not serializing future versions of DistributionInfo.
        /// Please do not remove functions GetObjectData and ActivityCycle when used in a list, etc!
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ActivityCycleVersion", (int)2);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("gactData", writer.ToArray());
            writer.Close();
        }

        /// <summary>
        /// Workaround to stop MemoryStream not serializing future versions of DistributionInfo.
        /// Please do not remove functions GetObjectData and ActivityCycle when used in a list, etc!
        /// </summary>
        protected ActivityCycle(SerializationInfo info, StreamingContext context)
        {
            int cVer = 0;
            cVer = info.GetInt32("ActivityCycleVersion");

            switch (cVer)
            {
                case (2):
                    byte[] data = (byte[])info.GetValue("gactData", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    return;
                default:
                    throw new System.Exception("Version not supported for graphic activity");

            }
        }
        #endregion

        #region member functions for managing activities
        /// <summary>
        /// Insert an activity at end of the cycle.
        /// </summary>
        /// <param name="act">activity that will be inserted</param>
        public virtual void AddActivity(Activity act)
        {
            Activities.Add(act);
        }
        /// <summary>
        /// Insert an activity at specified index. An ordinal number.
        /// </summary>
        /// <param name="atIndex">insertion point</param>
        /// <param name="act">activity to insert</param>
        public virtual void InsertActivity(int atIndex, Activity act)
        {
            Activities.Insert(atIndex, act);
        }
        /// <summary>
        /// Returns next activity in ActivtityCycle without checking the Round Interval.
        /// </summary>
        /// <param name="currentIndex">index where we start iteration</param>
        /// <returns>returns next activity or null (if no next activity)</returns>
        public Activity GetNextActivityWithoutRoundInterval(ref int currentIndex)
        {
            Activity result = null;
            if (Activities.Count == 0) return null;
            if (currentIndex < 0)
                currentIndex = 0;
            if (currentIndex >= Activities.Count) return null;

            result = Activities[currentIndex++];
            return result;
        }
        /// <summary>
        /// Finds first occurence of activity of the specified type.
        /// </summary>
        /// <param name="type">type of activity</param>
        /// <returns>found activity or null if not found</returns>
        public Activity FindActivity(ActivityTypeEnum type)
        {
            if (type == ActivityTypeEnum.User)
                throw new Exception("Use the other FIND function for user defined activities!");
            for (int i = 0; i < Activities.Count; i++)
                if (Activities[i].Type == type)
                    return Activities[i];

            return null;
        }
        /// <summary>
        /// Finds first occurence of activity of the specified type.
        /// </summary>
        /// <param name="type">type of activity</param>
        /// <param name="index">index of activity</param>
        /// <returns>found activity or null if not found</returns>
        public Activity FindActivity(ActivityTypeEnum type, out int index)
        {
            index = -1;
            if (type == ActivityTypeEnum.User)
                throw new Exception("Use the other FIND function for user defined activities!");
            for (int i = 0; i < Activities.Count; i++)
            {
                if (Activities[i].Type == type)
                {
                    index = i;
                    return Activities[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Finds first occurence of activity of the specified type.
        /// </summary>
        /// <param name="type">type of activity</param>
        /// <param name="activityTypeID">user defined activity type</param>
        /// <returns>found activity or null if not found</returns>
        public Activity FindActivity(ActivityTypeEnum type, int activityTypeID)
        {
            for (int i = 0; i < Activities.Count; i++)
                if (type == ActivityTypeEnum.User)
                {
                    if ((Activities[i].Type == type) &&
                      (Activities[i].ActivityTypeID == activityTypeID))
                        return Activities[i];
                }
                else
                    if (Activities[i].Type == type)
                        return Activities[i];
            return null;
        }
        /// <summary>
        /// Find index of an activity
        /// </summary>
        /// <param name="act">activity</param>
        /// <returns>ordinal number, zero based</returns>
        public int IndexOf(Activity act)
        {
            return Activities.IndexOf(act);
        }

        /// <summary>
        /// Find index of an activity
        /// </summary>
        /// <param name="actType">type of the activity</param>
        /// <param name="activityTypeID">user defined activity type id</param>
        /// <returns>ordinal number, zero based</returns>
        public int IndexOf(ActivityTypeEnum actType, int activityTypeID)
        {
            for (int i = 0; i < Activities.Count; i++)
            {
                if (Activities[i].Type == actType && Activities[i].ActivityTypeID == activityTypeID)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns indices of all activities with specified indices
        /// </summary>
        /// <param name="actType">Type of activity to find</param>
        /// <param name="activityTypeID">type of activity if it is a Custom activity</param>
        /// <returns>list of all indices of the activities </returns>
        public List<int> IndexOfAll(ActivityTypeEnum actType, int activityTypeID)
        {
            List<int> tempResult = new List<int>(2);
            for (int i = 0; i < Activities.Count; i++)
            {
                if (Activities[i].Type == actType && Activities[i].ActivityTypeID == activityTypeID)
                    tempResult.Add(i);
            }
            if (tempResult.Count == 0)
                return null;
            return tempResult;
        }
        /// <summary>
        /// Find index of the first occurence of an activity of the specified type
        /// </summary>
        /// <param name="actType">type of the activity</param>
        /// <returns>ordinal number, zero based</returns>
        public int FirstIndexOf(ActivityTypeEnum actType)
        {
            int i = 0;
            for (; i < Activities.Count; i++)
                if (Activities[i].Type == actType)
                    break;
            if (i >= Activities.Count)
                return -1;
            return i;
        }
        /// <summary>
        /// Removes specified activity from the list.
        /// </summary>
        /// <param name="activityToRemove">activity to remove</param>
        public virtual void Remove(Activity activityToRemove)
        {
            int index = Activities.FindIndex(delegate(Activity a) { return ReferenceEquals(a, activityToRemove); });
            if (index >= 0)
            {
                Activities.RemoveAt(index);
                return;
            }
            Activity act = FindActivity(activityToRemove.Type, activityToRemove.ActivityTypeID);
            Activities.Remove(act);
        }

        /// <summary>
        /// Removes an activity at specified position.
        /// </summary>
        /// <param name="atIndex">index of an activity to remove</param>
        public virtual void RemoveAt(int atIndex)
        {
            Activities.RemoveAt(atIndex);
        }        
        #endregion

        /// <summary>
        /// Make deep copy of an ActivityList
        /// </summary>
        /// <returns>deep copy of an ActivityList</returns>
        public ActivityCycle Clone(int uniqueInstanceID)
        {
            ActivityCycle clonedObject = null;
            SerializationWriter writer = new SerializationWriter();

            try
            {
                Serialize(writer, null);

                SerializationReader reader = new SerializationReader(writer.ToArray());
                ActivityCycle copy = new ActivityCycle();
                copy.Deserialize(reader, null);
                reader.Close();
                clonedObject = copy;

                switch(uniqueInstanceID)
                {
                    case -1: // unique
                        clonedObject.UniqueInstanceID = UniqueID.GetID();
                        break;
                    case 0: // leave
                        break;
                    default:
                        clonedObject.UniqueInstanceID = uniqueInstanceID;
                        break;
                }
                
                writer.Close();
            }
            catch (Exception e)
            {
                writer.Close();

                Console.WriteLine(e.Message);
            }
            return clonedObject;
        }

        /// <summary>
        /// Notify that the list of face profiles has changed. 
        /// </summary>
        /// <param name="list">pointer to the new list list</param>
        public void FaceProfileListChanged(FaceProfileList list)
        {
            try
            {
                for (int i = 0; i < this.Count; i++)
                    this[i].FaceProfileListChanged(list);
            }
            catch 
            { 
            }

        }

        /// <summary>
        /// Worktimetype has changed.
        /// </summary>
        /// <param name="newIndex">new index (0 == that is the type)</param>
        public void WorkTimeTypeChanged(int newIndex)
        {
            try
            {
                for (int i = 0; i < this.Count; i++)
                    this[i].ActivityTimeType = (DistributionInfo.DistributionEnum)newIndex;
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Sets distributions for all activities 
        /// </summary>
        public void SetActiveFaceProfiles(FaceProfileList activeFaceStates)
        {
            if (activeFaceStates == null)
            {
                for (int i = 0; i < this.Count; i++)
                    if (this[i].ActivityTimes != null)
                        this[i].ActivityTimes.SetAllFaceProfilesActiveState(true);
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                    if (this[i].ActivityTimes != null)
                        this[i].ActivityTimes.SetAllFaceProfilesActiveState(false);

                for (int ifaceStateIndex = 0; ifaceStateIndex < activeFaceStates.Count; ifaceStateIndex++)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].ActivityTimes != null)
                            if (!this[i].ActivityTimes.SetActiveState(activeFaceStates[ifaceStateIndex].GUID, activeFaceStates[ifaceStateIndex].Active) && activeFaceStates[ifaceStateIndex].Active)
                            {
                                DistributionInfo.DistributionEnum distType = this[i].ActivityTimes.DistributionType;
                                DistributionInfo newDI = new DistributionInfo(distType);
                                this[i].ActivityTimes.AddToList(activeFaceStates[ifaceStateIndex].GUID, newDI);
                            }
                    }
                }
            }
            UseActiveFaceProfiles = true;
        }

        /// <summary>
        /// Finds an activity which has the specified level.
        /// </summary>
        public Activity FindActivityOfLevel(ActivityTypeEnum type, int level)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Type == type && this[i].ActivityLevel == level)
                    return this[i];
            }
            return null;
        }
        public void AddRange(List<Activity> actList)
        {
            for (int i = 0; i < actList.Count; i++)
            {
                if (ActivityListType == ActivityListTypeEnum.Production)
                    actList[i].IntervalType = Activity.IntervalTypeEnum.None;
                Activities.Add(actList[i]);
            }
        }
        /// <summary>
        /// assigns a new unique id to this ActivityCycle instance
        /// </summary>
        public void GenerateNewUniqueInstanceID()
        {
            this.UniqueInstanceID = UniqueID.GetID();
        }
        public void GenerateNewGUID()
        {
            guid = Guid.NewGuid();
        }
        public List<Activity> GetRange()
        {
            List<Activity> actList = new List<Activity>();
            for (int i = 0; i < Activities.Count; i++)
            {
                actList.Add(Activities[i]);
            }
            return actList;
        }
        #region Collection members
        /// <summary>
        /// Number of activities in list.
        /// </summary>
        public int Count
        {
            get
            {
                return Activities.Count;
            }
        }

        public Activity this[int index]
        {
            get
            {
                return (Activity)Activities[index];
            }
            set
            {
                Activities[index] = value;
            }
        }
        #endregion

        #region IOwnedDataSerializable Members

        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }
        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)8); // version
            writer.Write(name);
            writer.Write(this.UseActiveFaceProfiles);
            writer.Write(this.guid);
            writer.Write(this.UniqueInstanceID);
            writer.WriteOptimized((Activities == null) ? 0 : Activities.Count);
            if (Activities != null && Activities.Count > 0)
            {
                for (int i = 0; i < Activities.Count; i++)
                {
                    writer.WriteObject(Activities[i]);
                }
            }
            writer.WriteOptimized((int)ActivityListType);
            writer.WriteOptimized(AmountPerTurnInPercent);
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            short version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 3:
                    int count = reader.ReadOptimizedInt32();
                    for (int i = 0; i < count; i++)
                        this.Activities.Add((Activity)reader.ReadObject());
                    // int TheCollectionSerFlags
                    reader.ReadOptimizedInt32();
                    this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    if (reader.BytesRemaining > 0)
                        this.DeserializeOldFormat(reader, context);
                    break;
                case 6:
                    this.name = reader.ReadString();
                    this.UseActiveFaceProfiles = reader.ReadBoolean();
                    this.guid = reader.ReadGuid();
                    this.UniqueInstanceID = reader.ReadOptimizedInt32();
                    UniqueID.SetMinID(this.UniqueInstanceID);

                    count = reader.ReadOptimizedInt32();
                    for (int i = 0; i < count; i++)
                        this.Activities.Add((Activity)reader.ReadObject());
                    // int TheCollectionSerFlags
                    reader.ReadOptimizedInt32();
                    this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    break;
                case 7:
                    this.name = reader.ReadString();
                    this.UseActiveFaceProfiles = reader.ReadBoolean();
                    this.guid = reader.ReadGuid();

                    this.UniqueInstanceID = reader.ReadInt32();
                    UniqueID.SetMinID(this.UniqueInstanceID);

                    count = reader.ReadOptimizedInt32();
                    for (int i = 0; i < count; i++)
                        this.Activities.Add((Activity)reader.ReadObject());
                    // int TheCollectionSerFlags
                    reader.ReadInt32();
                    this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    break;
                case 8:
                    this.name = reader.ReadString();
                    this.UseActiveFaceProfiles = reader.ReadBoolean();
                    this.guid = reader.ReadGuid();
                    this.UniqueInstanceID = reader.ReadInt32();
                    UniqueID.SetMinID(this.UniqueInstanceID);

                    count = reader.ReadOptimizedInt32();
                    for (int i = 0; i < count; i++)
                        this.Activities.Add((Activity)reader.ReadObject());
                    this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    break;
            }
        }

        private void DeserializeOldFormat(SerializationReader reader, object context)
        {
            // read version number
            short classVersion = reader.ReadOptimizedInt16();

            switch (classVersion)
            {
                case (1):
                    {
                        reader.ReadOptimizedInt32(); // TheCollectionSerializationFlags
                        name = reader.ReadString();
                        this.UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        this.UniqueInstanceID = UniqueID.GetID();
                    }
                    break;
                case (2):
                case (4):
                    {
                        name = reader.ReadString();
                        this.UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        this.UniqueInstanceID = UniqueID.GetID();
                    }
                    break;
                case (3):
                    {
                        name = reader.ReadString();
                        this.UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
                        this.UniqueInstanceID = UniqueID.GetID();
                    }
                    break;
                case (5):
                    {
                        name = reader.ReadString();
                        this.UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        this.UniqueInstanceID = reader.ReadOptimizedInt32();
                        UniqueID.SetMinID(this.UniqueInstanceID);
                    }
                    break;
            }
        }
        #endregion
    }
}
