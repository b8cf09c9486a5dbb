/*
 * Keeps Shift objects in a generic list with custom serialization and lookups by ID or GUID.
 * GetObjectData stores the count under "ssC" and each shift under "ssI0", "ssI1" and so on. The
 * reading constructor rebuilds the list in the same order from those keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ShiftList : List<Shift>, ISerializable
    {
        public ShiftList(): base()
        {
        }

        protected ShiftList(SerializationInfo info, StreamingContext context)
        {
            int c = info.GetInt32("ssC");

            for (int i = 0; i < c; ++i)
            {
                // Every key from ssI0 to the count minus one must exist, or GetValue throws.
                this.Add((Shift)info.GetValue(String.Format("ssI{0}", i), typeof(Shift)));
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ssC", this.Count);

            for (int i = 0; i < this.Count; ++i)
            {
                info.AddValue(String.Format("ssI{0}", i),this[i]);
            }
        }

        public Shift FindShift(int shiftID)
        {
            // List.Find returns null when no shift has the ID, the same result FindShift(Guid)
            // gives.
            return this.Find(delegate(Shift s) { return s.ID == shiftID; });
        }

        public Shift FindShift(Guid guid)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                if (this[i].GUID.Equals(guid))
                {
                    return this[i];
                }
            }

            return null;
        }
    }
}
