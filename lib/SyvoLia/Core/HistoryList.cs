/*
 * Keeps the saved-run histories in a list and works out the next free numeric suffix for a run
 * name, so runs named from a common base do not collide. GetNextSequenceNumber reads only the
 * Savename of each item. The new indexer gives read-only access by index when the list is used
 * through this type.
 */
using System.Collections.Generic;

namespace SyvoLia.Core
{
    /// <summary>
    /// HistoryList
    /// Holds a list of simulation histories.
    /// Each with a unique ID for easy DB management.
    /// ID's must be numbered from 0 to Count-1
    /// </summary>
    public class HistoryList : List<History>
    {
        public void Add(History value)
        {
            base.Add(value);
        }
        /// <summary>
        /// Get the next save sequence number for adding models with the same base-name
        /// For example if we have models with names in "ore_buildup000" etc.
        /// we scan all names and try to get the highest number
        /// </summary>
        /// <returns></returns>
        public int GetNextSequenceNumber(string saveName)
        {
            string current = "";
            int i = 0;
            int found = -1;

            //Remove all numbers from the saveName
            i = saveName.Length - 1;
            // find the last index of the non-numeric part of the name
            for (; i >= 0 && (char.IsNumber(saveName[i])); i--) ;
            // Strips the trailing digits, e.g. "ore_buildup007" becomes "ore_buildup"; a name made
            // only of digits becomes empty, and then every item matches at index 0 below.
            saveName = saveName.Substring(0, i + 1);

            foreach (History item in this)
            {
                current = item.Savename;
                //Find the first occurrence of the saveName
                i = item.Savename.IndexOf(saveName);

                // If it's in the start
                if (i == 0)
                {
                    try
                    {
                        // Parse rest of the string for a number
                        current = current.Substring(saveName.Length, current.Length - saveName.Length);
                        // A suffix that is not a whole number, such as "ore_buildupX", or an exact
                        // base-name match with an empty suffix makes Convert.ToInt32 throw, and
                        // that item is skipped.
                        int n = System.Convert.ToInt32(current);
                        if (n > found)
                            found = n;
                    }
                    catch
                    {
                        // do nothing on error
                    }
                }
            }
            // With ore_buildup000 and ore_buildup004 in the list, found is 4 and 5 is returned;
            // with no numbered match found stays -1 and 0 is returned.
            found += 1;
            return found;
        }
        /// <summary>
        /// Add methods for working with the list
        /// </summary>
        /// <param name="index">The index you request</param>
        /// <returns>The history at the index</returns>
        public new History this[int index]
        {
            get
            {
                return base[index];
            }
        }
    }
}
