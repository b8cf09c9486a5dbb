using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionList.
	/// </summary>
    [Serializable]
    public class FunctionList : List<FunctionInfo>
	{
        #region construction and destruction
        public FunctionList() : base() { }
        #endregion
        #region help methods

        /// <summary>
        /// Checks if an activity of the requested type is available in the list of functions.
        /// </summary>
        /// <param name="actType">Activity type to check for</param>
        /// <param name="typeID">Activity type ID, specially for User defined type</param>
        /// <returns>True if found</returns>
        public bool CanPerformActivity(ActivityTypeEnum actType, int typeID)
        {
            for (int i = 0; i < this.Count; ++i)
                if (actType == ActivityTypeEnum.User)
                {
                    if (this[i].FunctionType == actType && this[i].TypeID == typeID)
                        return true;
                }
                else if (this[i].FunctionType == actType)
                        return true;
            return false;
        }

        /// <summary>
        /// Searches for a function with a particular activity type in the function list
        /// </summary>
        /// <param name="actType">Activity type to search for</param>
        /// <param name="typeID">Activity type ID, specially for User defined type</param>
        /// <returns>The function if found</returns>
        public FunctionInfo GetFunction(ActivityTypeEnum actType, int typeID)
        {
            if (actType != ActivityTypeEnum.User)
            {
                for (int i = 0; i < this.Count; ++i)
                    if (this[i].FunctionType == actType)
                    {
                        return this[i];
                    }
            }
            else for (int i = 0; i < this.Count; ++i)
                    if (this[i].FunctionType == actType && this[i].TypeID == typeID)
                    {
                        return this[i];
                    }
            return null;
        }

        /// <summary>
        /// Found all user defined functions in function list.
        /// </summary>
        /// <returns>List of all functions</returns>
        public List<FunctionInfo> GetUserDefinedFunctions()
        {
            List<FunctionInfo> functionList = new List<FunctionInfo>();

            for (int i = 0; i < Count; ++i)
            {
                if (this[i].FunctionType == ActivityTypeEnum.User)
                {
                    functionList.Add(this[i]);
                }
            }
            return functionList;
        }

        /// <summary>
        /// Removes a function with a particular activity type from the function list
        /// </summary>
        /// <param name="type">Activity type to search for</param>
        /// <param name="typeID">Activity type ID, specially for User defined type</param>
        /// <returns>True if a function were found and removed</returns>
        public bool RemoveFunction(ActivityTypeEnum type, int typeID)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                if (this[i].FunctionType == type)
                {
                    if (type == ActivityTypeEnum.User)
                    {
                        if (this[i].TypeID == typeID)
                        {
                            this.RemoveAt(i);
                            return true;
                        }
                    }
                    else
                    {
                        this.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        public void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                for (int j = 0; j < this[i].ActivityTimes.Length; ++j)
                {
                    if (list == null)
                        this[i].ActivityTimes[j].SetAllFaceProfilesActiveState(true);
                    else
                    {
                        for (int k = 0; k < list.Count; ++k)
                        {
                            this[i].ActivityTimes[j].SetActiveState(list[k].GUID, list[k].Active);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when a face profile is removed from the list of active faces. The 
        /// entry is just nulled - the list is not changed permanently
        /// </summary>
        /// <param name="faceID">ID of the removed face profile</param>
        public virtual void RemoveFaceProfile(Guid faceID)
        {
            DistributionInfo dinfo = null;
            for (int i = 0; i < this.Count; ++i)
            {
                // Go through all distributions lists, if there are any assigned.
                for (int j = 0; j < this[i].ActivityTimes.Length; ++j)
                {
                    this[i].ChangeFaceProfiles(faceID, false, j, dinfo);
                }
            }
        }

        /// <summary>
        /// This method is called when a face profile is added to the active list of faces. 
        /// This means, if not all faces were previously activated, this activation means that 
        /// the specific face must be taken into account all the activity functions that are using 
        /// this list - even if the face profile OPERATION ID is 0
        /// </summary>
        /// <param name="list">The current list of face profiles</param>
        public virtual void FaceProfileListChange(FaceProfileList list)
        {
            List<Guid> faceIds = null;
            DistributionInfo.DistributionEnum dtType = DistributionInfo.DistributionEnum.Constant;
            DistributionInfo dInfo = null;
            FaceProfile profile = null;

            for (int i = 0; i < this.Count; ++i)
            {
                // Go through all distributions lists, if there are any assigned.
                for (int j = 0; j < this[i].ActivityTimes.Length; ++j)
                {
                    faceIds = this[i].ActivityTimes[j].GetFaceProfileIDs();

                    // Check that all face profiles that are included in the distribution list are
                    // still existing in the face profile list, otherwise remove them
                    if (faceIds != null)
                    {
                        // Remove faces that have been deleted
                        bool changed = false;
                        for (int k = 0; k < faceIds.Count; ++k)
                        {
                            profile = list.FindProfile(faceIds[k]);
                            if (profile == null)
                            {
                                // Remove this ID!
                                this[i].ActivityTimes[j].Remove4Face(faceIds[k]);
                                changed = true;
                            }
                        }

                        if (changed)
                            faceIds = this[i].ActivityTimes[j].GetFaceProfileIDs();
                        for (int k = 0; k < list.Count; ++k)
                        {
                            if (list[k].Active)
                            {
                                int idx = 0;
                                if (faceIds != null)
                                {
                                    for (idx = 0; idx < faceIds.Count; ++idx)
                                    {
                                        if (faceIds[idx].Equals(list[k].GUID))
                                            break;
                                    }
                                }
                                if (faceIds == null || idx >= faceIds.Count)
                                {
                                    // Add all faces that are not registered in this list
                                    dtType = this[i].ActivityTimes[j].DistributionType;
                                    dInfo = new DistributionInfo(dtType);
                                
                                    this[i].ChangeFaceProfiles(list[k].GUID, true, j, dInfo);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region create functions

        public FunctionInfo CreateFunction(Activity act, FunctionInfo.SubTypeEnum subType)
        {
            switch (act.Type)
            {
                case ActivityTypeEnum.Drilling:
                    return new FunctionInfoDrilling();
                case ActivityTypeEnum.LoadingBlast:
                    return new FunctionInfoCharging();
                case ActivityTypeEnum.Scaling:
                    return new FunctionInfoScaling();
                case ActivityTypeEnum.FaceScaling:
                    return new FunctionInfoFaceScaling();
                case ActivityTypeEnum.Shotcreting:
                    return new FunctionInfoShotcrete(subType);
                case ActivityTypeEnum.Bolting:
                    return new FunctionInfoBolting(subType);
                case ActivityTypeEnum.Cablebolting:
                    return new FunctionInfoCableBolting();
                case ActivityTypeEnum.FaceBolting:
                    return new FunctionInfoFaceBolting(subType);
                case ActivityTypeEnum.Other:
                    return new FunctionInfoOther(0, null);
                case ActivityTypeEnum.User:
                    return new FunctionInfoOther(act.ActivityTypeID, act.ActivityName);
                default:
                    return new FunctionInfo(act.Type, subType);
            }
        }
        public FunctionInfo CreateFunction(ActivityTypeEnum actType, int activityTypeID, string actName, FunctionInfo.SubTypeEnum subType)
        {
            switch (actType)
            {
                case ActivityTypeEnum.Drilling:
                    return new FunctionInfoDrilling();
                case ActivityTypeEnum.LoadingBlast:
                    return new FunctionInfoCharging();
                case ActivityTypeEnum.Scaling:
                    return new FunctionInfoScaling();
                case ActivityTypeEnum.FaceScaling:
                    return new FunctionInfoFaceScaling();
                case ActivityTypeEnum.Shotcreting:
                    return new FunctionInfoShotcrete(subType);
                case ActivityTypeEnum.Bolting:
                    return new FunctionInfoBolting(subType);
                case ActivityTypeEnum.Cablebolting:
                    return new FunctionInfoCableBolting();
                case ActivityTypeEnum.FaceBolting:
                    return new FunctionInfoFaceBolting(subType);
                case ActivityTypeEnum.Other:
                    return new FunctionInfoOther(0, null);
                case ActivityTypeEnum.User:
                    return new FunctionInfoOther(activityTypeID, actName);
                default:
                    return new FunctionInfo(actType, subType);
            }

        }
        public void CreateDistributionList(FaceProfileList faceList)
        {
        }

        #endregion
    }
}
