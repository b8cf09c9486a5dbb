/*
 * Holds a named, GUID-tagged list of ShiftExceptionItem periods. EditItem passes items to
 * CheckAndResort, which keeps those items ordered by start date and throws on overlap. The lookups
 * walk from index 0 and return the first match, so they depend on that order. Verify reports
 * unassigned schedules and overlaps as text rather than throwing. Saving writes version 2. Loading
 * also reads versions 0 and 1, whose items come through LoadOldFormat.
 */
using System;
using System.Text;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ShiftExceptions : ArrayList, ISerializable
    {
        private string m_Name = "Shift exception";
        /// <summary>
        /// This stays Guid.Empty after loading versions 0 and 1 unless the inner format is version
        /// 2, because the deserialization constructor does not run the public constructor.
        /// </summary>
        private Guid guid = Guid.Empty;

        public ShiftExceptions(Guid g)
        {
            // Guid.Empty means that a fresh GUID is created.
            if (g == Guid.Empty)            
                guid = Guid.NewGuid();            
            else
                guid = g;
        }
        protected ShiftExceptions(SerializationInfo info, StreamingContext context)
        {
            // When "gseVersion" is missing, GetInt32 throws, the empty catch swallows it, and ver
            // stays 0, which selects the oldest format keyed "m_Name".
            int ver = 0;
            try
            {
                ver = info.GetInt32("gseVersion");
            }
            catch { }
            switch (ver)
            {
                case 0:
                    // The value goes through the Name setter, so a stored name that fails
                    // Helper.CheckString throws during loading.
                    Name = info.GetString("m_Name");
                    LoadOldFormat(info, context);
                    break;
                case 1:
                    Name = info.GetString("gseName");
                    LoadOldFormat(info, context);
                    break;
                case 2:
                    Name = info.GetString("gseName");
                    // Items are read from keys "se0" to "se{s-1}" and appended in stored order,
                    // without the overlap check or re-sort of CheckAndResort.
                    int s = info.GetInt32("seC");
                    for (int i = 0; i < s; i++)
                        Add(info.GetValue(string.Format("se{0}", i), typeof(ShiftExceptionItem)));
                    guid = (Guid)info.GetValue("seG", typeof(Guid));
                    break;
                default:
                    throw new Exception("This serialization version isn't supported for graphic shift exception class!");
            }
        }
        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must stay in step with case 2 of the deserialization constructor.
            info.AddValue("gseVersion", 2);
            info.AddValue("gseName", m_Name);
            info.AddValue("seC", Count);
            for (int i = 0; i < Count; i++)
                info.AddValue(string.Format("se{0}", i), this[i]);
            info.AddValue("seG", guid);
        }

        protected void LoadOldFormat(SerializationInfo info, StreamingContext context)
        {
            // When "seVersion" is missing, ver stays 0, matches no case, and nothing is loaded.
            int ver = 0;
            try
            {
                ver = info.GetInt32("seVersion");
            }
            catch { }
            switch (ver)
            {                
                case 1:
                    int s = info.GetInt32("seCount");
                    for (int i = 0; i < s; i++)
                        Add(info.GetValue(string.Format("se{0}", i), typeof(ShiftExceptionItem)));
                    break;
                case 2:
                    s = info.GetInt32("seCount");
                    for (int i = 0; i < s; i++)
                        Add(info.GetValue(string.Format("se{0}", i), typeof(ShiftExceptionItem)));
                    guid = (Guid)info.GetValue("seG", typeof(Guid));
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Items tied to the shift's ID are not removed: they become Free periods with ID -1 and no
        /// Shift, so their dates still block overlapping exceptions.
        /// </summary>
        public void RemoveShift(Shift shift)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].ShiftScheduleID == shift.ID)
                {
                    this[i].ShiftScheduleID = -1;
                    this[i].Shift = null;
                    this[i].Type = ShiftExceptionItem.ExceptionTypeEnum.Free;
                }
        }
        /// <summary>
        /// The item may be new or already in the list; either way it ends up at its sorted
        /// position. An overlap throws before the list changes.
        /// </summary>
        public void EditItem(ShiftExceptionItem item)
        {
            CheckAndResort(item);
        }
                
        /// <summary>
        /// Both ends are inclusive, so if one item ends exactly when the next starts, a date equal
        /// to that boundary returns the earlier item.
        /// </summary>
        public ShiftExceptionItem GetShiftException(System.DateTime date)
        {
            ShiftExceptionItem sei = null;
            for (int i = 0; i < Count; i++)
            {
                sei = this[i];
                if (sei.StartDate <= date && sei.EndDate >= date)
                    return sei;
            }
            return null;
        }
        /// <summary>
        /// This returns the first item whose end is after currentDate. That item may already be
        /// running or may still be ahead.
        /// </summary>
        public ShiftExceptionItem NextExceptionItem(System.DateTime currentDate)
        {
            ShiftExceptionItem sei = null;
            for (int i = 0; i < Count; i++)
            {
                sei = (ShiftExceptionItem)this[i];
                if (sei.EndDate > currentDate)
                    return sei;
            }
            return null;
        }
        public bool Verify(out string error)
        {
            error = "";
            // An ID of 0 or less counts as unassigned, which covers the default of -1.
            for (int i =0;i < Count;i++)
                if (this[i].Type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule &&
                    this[i].ShiftScheduleID <= 0)
                    error = error + "A shift schedule exception for a period with another shift schedule does not have any shift schedule assigned to it!\n";
            int j;
            ShiftExceptionItem sei;
            ShiftExceptionItem sei2;
            // Each pair is tested once, for three cases: sei straddles sei2's start, sei straddles
            // sei2's end, or sei lies within sei2. For example, sei 1–10 with sei2 5–15 hits the
            // first test. Periods that only touch, where one ends at the other's start, are not
            // flagged.
            for (int i = 0; i < Count - 1; i++)
            {
                sei = (ShiftExceptionItem)this[i];
                for (j = i + 1; j < Count; j++)
                {
                    sei2 = (ShiftExceptionItem)this[j];
                    if (sei.StartDate < sei2.StartDate && sei.EndDate > sei2.StartDate)
                        error = error + string.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
                                                                    sei.StartDate.ToShortDateString(), sei.EndDate.ToShortDateString());
                    if (sei.StartDate < sei2.EndDate && sei.EndDate > sei2.EndDate)
                        error = error + string.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
                                                                    sei.StartDate.ToShortDateString(), sei.EndDate.ToShortDateString());
                    if (sei.StartDate >= sei2.StartDate && sei.EndDate <= sei2.EndDate)
                        error = error + string.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
                                                                    sei.StartDate.ToShortDateString(), sei.EndDate.ToShortDateString());
                }
            }
            if (error != "")
                return false;
            return true;
        }
        /// <summary>
        /// index is the first other item starting at or after item.StartDate, which is the
        /// insertion point, with -1 meaning the end. An overlap throws before any change is made,
        /// so the list is left as it was.
        /// </summary>
        private int CheckAndResort(ShiftExceptionItem item)
        {
            ShiftExceptionItem sei;
            int index = -1;
            int deleteIndex = -1; // need to delete the item cause its just edited an need to make sure it doesnt overlap it self
            for (int i = 0; i < Count; i++)
            {
                sei = (ShiftExceptionItem)this[i];
                if (sei != item)
                {
                    if (sei.StartDate >= item.StartDate && index == -1)
                        index = i;
                    if (sei.StartDate < item.StartDate && sei.EndDate > item.StartDate)
                        throw new Exception("The new added shift exception overlaps an already defined exception!");
                    if (sei.StartDate < item.EndDate && sei.EndDate > item.EndDate)
                        throw new Exception("The new added shift exception overlaps an already defined exception!");
                    if (sei.StartDate >= item.StartDate && sei.EndDate <= item.EndDate)
                        throw new Exception("The new added shift exception overlaps an already defined exception!");
                }
                else
                    deleteIndex = i;
            }
            // delete old
            if (deleteIndex >= 0)
            {
                // Removing the old entry shifts later positions down by one. For [X, A, B], with X
                // now starting between A and B: index is 2 and deleteIndex is 0. After the
                // removal, index becomes 1, giving [A, X, B].
                this.RemoveAt(deleteIndex);
                // update the other index if needed
                if (deleteIndex < index)
                    index--;
            }
            if (index == -1)
            {
                Add(item);
                return Count - 1;
            }
            else
            {
                Insert(index, item);
                return index;
            }
        }
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (Helper.CheckString(value))
                    m_Name = value;
                else
                    throw new Exception("Name of shift exception isn't correct. Enter a valid name!");
            }
        }
        public Guid GUID
        {
            get { return guid; }
        }
        public new ShiftExceptionItem this[int index]
        {
            get { return (ShiftExceptionItem)base[index]; }
        }
        /// <summary>
        /// Each item whose ShiftScheduleID is not found among the IDs in list, by a linear scan, is
        /// reset to -1. Its Shift reference and Type are left unchanged.
        /// </summary>
        private void DataStorage_ShiftScheduleListChangedEvent(ShiftList list)
        {
            ShiftExceptionItem sei = null;
            for (int i = 0; i < Count; i++)
            {
                sei = this[i];
                if (sei.ShiftScheduleID >= 0)
                {
                    int index = 0;
                    for (; index < list.Count && list[index].ID != sei.ShiftScheduleID; index++) ;
                    if (index >= list.Count)
                        sei.ShiftScheduleID = -1;
                }
            }
        }
    }
}
