/*
 * Holds a list of ShiftExceptions sets that are found by GUID. Saving writes version 1, a count,
 * and each set under "elI{i}". Loading accepts only version 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ShiftExceptionsList : ArrayList, ISerializable
    {
        public ShiftExceptionsList()
        {
        }
        protected ShiftExceptionsList(SerializationInfo info, StreamingContext context)
        {
            int ver = 0;
            try
            {
                // A missing "elVer" leaves ver at 0, which falls to the default case and throws.
                ver = info.GetInt32("elVer");
            }
            catch { }
            switch (ver)
            {
                case 1:
                    int c = info.GetInt32("elC");
                    for (int i = 0; i < c; i++)
                        Add(info.GetValue(string.Format("elI{0}", i), typeof(ShiftExceptions)));
                    break;
                default:
                    throw new Exception("This serialization version isn't supported for shift exception list class!");
            }
        }
        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("elVer", 1);
            info.AddValue("elC", Count);
            for (int i = 0; i < Count; i++)
                info.AddValue(string.Format("elI{0}", i), this[i]);
        }

        #endregion
        public ShiftExceptions FindExceptions(Guid guid)
        {
            int index = 0;
            // This is a linear scan that returns the first set with a matching GUID, or null if
            // there is none.
            for (; index < Count && this[index].GUID != guid; index++) ;
            if (index < Count)
                return this[index];
            else
                return null;
        }
        /// <summary>
        /// Find ids that allready exist in list
        /// </summary>
        public List<Guid> FindExisting(ShiftExceptionsList list)
        {
            // This collects the GUIDs of the sets in the argument list that already exist in this
            // list. The 5 is only the initial capacity.
            List<Guid> re = new List<Guid>(5);
            for (int i = 0; i < list.Count; i++)
                if (FindExceptions(list[i].GUID) != null)
                    re.Add(list[i].GUID);
            return re;
        }
        public new ShiftExceptions this[int index]
        {
            get { return (ShiftExceptions)base[index]; }
        }
    }
}
