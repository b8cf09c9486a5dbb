/*
 * A serializable ArrayList of ExceptionInfo entries, with an add method that returns the position
 * and a typed read-only indexer.
 */
using System;
using System.Collections;

namespace SyvoLia.Baseclasses.OldFormat
{
    [Serializable()]
    public class ExceptionInfoListOldFormat : ArrayList
    {
        public int AddAndSort(ExceptionInfo value)
        {
            Add(value);
            // IndexOf returns the first equal element, so adding a duplicate reports the earlier
            // item's index rather than the end.
            int iPos = this.IndexOf(value);

            return iPos;
        }

        public new ExceptionInfo this[int index]
        {
            // The cast throws InvalidCastException if another type was stored through the base
            // ArrayList methods.
            get { return ((ExceptionInfo)(base[index]));}
        }
    }
}
