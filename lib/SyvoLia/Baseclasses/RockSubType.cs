/*
 * Identifies a rock subtype by a numeric ID, a GUID and a name. Any negative ID is stored as -1,
 * and an empty GUID is replaced with a newly generated one.
 */
using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class RockSubType
    {
        public int ID;
        private Guid guid = Guid.Empty;
        public string Name = "Rock type";

        public RockSubType(Guid guid, int id)
        {
            if (id < 0)
            {
                this.ID = -1;
            }
            else
            {
                ID = id;
            }
            if (guid == Guid.Empty)
            {
                this.guid = System.Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }

        public Guid GUID
        {
            get { return guid; }
        }
    }
}
