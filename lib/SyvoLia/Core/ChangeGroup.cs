/*
 * Groups lists of ValueChanged records under one section ID; StartStateSettings keys its
 * ChangeList by segment ID.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace SyvoLia.Core
{
    [DataContract]
    [Serializable]
    public class ChangeGroup
    {
        [DataMember]
        public Guid ID; // SectionID
        public Dictionary<Guid, List<ValueChanged>> ChangeList = new Dictionary<Guid, List<ValueChanged>>();

        public ChangeGroup(Guid id)
        {
            ID = id;
        }
    }
}
