using System;
using System.Collections.Generic;


namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class RockSubTypeList : List<RockSubType>
    {
        private Guid SearchGuid = Guid.Empty;

        public RockSubType Find(Guid guid)
        {
            SearchGuid = guid;
            return base.Find(Compare);
        }

        private bool Compare(RockSubType rock)
        {
            return rock.GUID.Equals(SearchGuid);
        }

        /// <summary>
        /// Find out which guids in the supplied list that also has a matching guid in this list.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<Guid> FindExisting(RockSubTypeList list)
        {
            List<Guid> foundList = new List<Guid>(5);
            for (int i = 0; i < list.Count; ++i)
            {
                if (Find(list[i].GUID) != null)
                    foundList.Add(list[i].GUID);
            }
            return foundList;
        }
    }
}
