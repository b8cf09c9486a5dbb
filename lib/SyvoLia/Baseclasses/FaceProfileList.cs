/*
 * Keeps face profiles in a list that can be searched by GUID, sorted by name, and switched active
 * or inactive all at once. It also records which profile is the default by GUID; the property
 * accepts a GUID only when a member carries it. The delegate, the events and the EventsEnabled
 * flag are static, so every list instance shares them.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class FaceProfileList : List<FaceProfile>
    {
        public delegate void FaceProfileDelegate(FaceProfile face);

        public static bool EventsEnabled = true;

        public static event FaceProfileDelegate FaceProfileAddedEvent;
        public static event FaceProfileDelegate FaceProfileRemovedEvent;

        public System.Guid useAsDefaultGUID = System.Guid.Empty;

        #region public functions

        public FaceProfile FindProfile(Guid guid)
        {
            int i = 0;
            // Scans the list in order and returns the first profile with the GUID, or null when
            // none matches.
            while (i < Count && !this[i].GUID.Equals(guid))
            {
                ++i;
            }
            if (i < Count)
                return this[i];
            else
                return null;
        }

        public void SetActiveStateForAll(bool active)
        {
            for (int i = 0; i < Count; ++i)
            {
                this[i].Active = active;
            }
        }

        public FaceProfileList Sort()
        {
            // Calls the List Sort overload that takes a Comparison, which orders the list in place
            // by culture-aware comparison of the names.
            this.Sort(CompareFaceProfilesByName);
            return this; //Enables nesting.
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
                // Guid.Empty is always accepted and means there is no default. Any other value
                // that matches no profile is stored as Guid.Empty instead.
                if (value.Equals(System.Guid.Empty))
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

        #region private

        private static int CompareFaceProfilesByName(FaceProfile x, FaceProfile y)
        {
            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
