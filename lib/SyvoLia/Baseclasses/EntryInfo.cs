/*
 * Keeps a tree of entries, each wrapping an arbitrary object with two integer IDs, visibility and
 * expansion flags, and an optional list of child entries. The list type counts the rows to show
 * and sorts its entries by the name of their wrapped objects.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public class ObjectInfoList : List<EntryInfo>
    {
        public enum SortEnum
        {
            Name
        }
        SortEnum SortType;
        /// <summary>
        /// Counts each visible entry, plus all its children when it is expanded; the children's own
        /// Visible flags are not checked. With three entries, two of them visible and one of those
        /// expanded with four children, the total is 2 + 4 = 6.
        /// </summary>
        public int TotalVisibleItems
        {
            get
            {
                int items = 0;
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Visible)
                    {
                        items++;
                        if (this[i].Expanded) items += this[i].SubCount;
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Hides the list's own indexer; through this type the indexer is read-only.
        /// </summary>
        public new EntryInfo this[int index]
        {
            get
            {
                return base[index];
            }
        }

        /// <summary>
        /// The chosen order is stored in a field that the comparison reads. Name ordering casts
        /// every wrapped object to SectionData, so the list must hold only entries wrapping
        /// SectionData.
        /// </summary>
        public void Sort(SortEnum sortType)
        {
            SortType = sortType;
            base.Sort(delegate(EntryInfo e1, EntryInfo e2)
            {
                switch (SortType)
                {
                    case SortEnum.Name:
                        return ((SectionData)e1.Object).Name.CompareTo(((SectionData)e2.Object).Name);
                    default:
                        return 0;
                }
            });
        }
    }
	public class EntryInfo
	{
		public double TotalCost;
        public int SmallID = -1;
        public int BigID = -1;
        public int LevelOverride = -1;
        public bool Expanded = true;
        public bool Visible = true;
        public object Object;
        public ObjectInfoList SubEntries;

        public EntryInfo(int smallID, int bigID, object obj)
		{
            SmallID = smallID;
            BigID = bigID;
			Object = obj;
        }
        /// <summary>
        /// Any negative SmallID, including the default -1, marks a big section.
        /// </summary>
        public bool IsBigSection
        {
            get { return SmallID < 0; }
        }
        public void Add(EntryInfo ei)
        {
            if (SubEntries == null)
            {
                SubEntries = new ObjectInfoList();
            }
            SubEntries.Add(ei);
        }

        public int SubCount
        {
            get { return SubEntries == null ? 0 : SubEntries.Count; }
        }
        /// <summary>
        /// SubEntries stays null until Add is first called, so call this only after children were
        /// added.
        /// </summary>
        public EntryInfo GetSubEntry(int index)
        {
            return SubEntries[index];
        }
	}
}
