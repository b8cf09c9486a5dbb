/*
 * Holds rock profiles in an ArrayList while giving typed access through a hiding indexer and a
 * typed enumerator that casts each element. Profiles can be found by numeric ID or by GUID.
 * Removing the default profile also clears the default GUID, and the list can tell each profile to
 * refresh its user activity affections. Like FaceProfileList, it stores a default profile GUID
 * that the property accepts only when a member carries it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
 
namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class containing a number of rock profiles.
    /// </summary>
    [Serializable()]
    public class RockProfileList : ArrayList, IEnumerable<RockProfile>
    {
        public System.Guid useAsDefaultGUID = System.Guid.Empty;

        #region public functions

        IEnumerator<RockProfile> IEnumerable<RockProfile>.GetEnumerator()
        {
            // The foreach uses the non-generic ArrayList enumerator, so an element that is not a
            // RockProfile throws an InvalidCastException here.
            foreach (RockProfile profile in this)
                yield return profile;
        }

        public void Remove(RockProfile obj)
        {
            // Clearing the default first keeps UseAsDefaultGUID from naming a profile that is no
            // longer in the list.
            if (obj.GUID.Equals(useAsDefaultGUID))
            {
                useAsDefaultGUID = System.Guid.Empty;
            }
            base.Remove(obj);
        }

        public void RemoveRockProfileAt(int index)
        {
            if (this[index].GUID.Equals(useAsDefaultGUID))
            {
                useAsDefaultGUID = System.Guid.Empty;
            }
            base.RemoveAt(index);
        }

        /// <summary>
        /// Find a profile by ID
        /// </summary>
        /// <param name="rockID">the ID</param>
        /// <returns>null if not found</returns>
        public RockProfile FindProfile(int rockID, out int index)
        {
            // Returns the first profile with the ID together with its index, or null with index
            // -1. The typed indexer throws if an element is not a RockProfile.
            int i = 0;
            while (i < Count && (this[i] as RockProfile).ID != rockID)
            {
                ++i;
            }
            if (i < Count)
            {
                index = i;
                return this[i] as RockProfile;
            }
            else
            {
                index = -1;
                return null;
            }
        }

        /// <summary>
        /// Find a profile by ID
        /// </summary>
        /// <param name="rockID">the ID</param>
        /// <returns>null if not found</returns>
        public RockProfile FindProfile(int rockID)
        {
            int i = 0;
            while (i < Count && (this[i] as RockProfile).ID != rockID)
            {
                ++i;
            }
            if (i < Count)
                return this[i] as RockProfile;
            else
                return null;
        }

        /// <summary>
        /// Find a profile by GUID
        /// </summary>
        /// <param name="guid">the GUID</param>
        /// <returns>null if not found</returns>
        public RockProfile FindProfile(Guid guid)
        {
            for (int i = 0; i < base.Count; ++i)
            {
                if (this[i].GUID == guid)
                    return this[i] as RockProfile;
            }
            return null;
        }

        public void UpdateActivities(ActivityCycle predefinedActivities, ActivityCycle userDefinedActivities)
        {
            for (int iR = 0; iR < Count; ++iR)
            {
                // Each profile brings its User affections into line with the user-defined cycle
                // through UpdateUserActivities.
                this[iR].UpdateUserActivities(userDefinedActivities);
            }
        }

        public List<System.Guid> FindExisting(RockProfileList list)
        {
            // Returns the GUIDs from the given list that also occur in this list, in the given
            // list's order. A GUID repeated in the given list is repeated in the result.
            List<System.Guid> foundList = new List<System.Guid>(5);
            for (int i = 0; i < list.Count; ++i)
            {
                if (FindProfile(list[i].GUID) != null)
                    foundList.Add(list[i].GUID);
            }
            return foundList;
        }

        #endregion

        #region properties

        public System.Guid UseAsDefaultGUID
        {
            get
            {
                return useAsDefaultGUID;
            }
            set
            {
                // Guid.Empty clears the default. Any other value is kept only if some profile has
                // it; otherwise the default becomes Guid.Empty.
                if (value == System.Guid.Empty)
                {
                    useAsDefaultGUID = value;
                    return;
                }

                if (Count == 0) //Shouldn't happen, but...
                {
                    useAsDefaultGUID = System.Guid.Empty;
                }

                int i = 0;
                for (i = 0; i < Count && !this[i].GUID.Equals(value); ++i) ;
                if (i < Count)
                    useAsDefaultGUID = value;
                else
                    useAsDefaultGUID = System.Guid.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Hides the ArrayList indexer with a read-only cast, so assigning by index through this
        /// type does not compile, while the base indexer still accepts any object.
        /// </summary>
        public new RockProfile this[int index]
        {
            get
            {
                return (RockProfile)base[index];
            }
        }
    }
}
