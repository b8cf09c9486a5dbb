/*
 * Flattened record of one section ID, one key and its ValueChanged list, which
 * SectionStateListForWCF builds from ChangeGroup dictionaries and rebuilds them from.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{
    /// <summary> Used to avoid problems wtih dictonary and generics in WCF </summary>
    [DataContract]
    public class DictionaryEntryType
    {
        [DataMember]
        public Guid SectionID;
        [DataMember]
        public Guid Key;
        [DataMember]
        public List<ValueChanged> ValueList;

        public DictionaryEntryType(Guid secID, Guid key, List<ValueChanged> list)
        {
            SectionID = secID;
            Key = key;
            ValueList = list;
        }

        /// <summary>
        /// Replaces only Key and ValueList; SectionID keeps the value set by the constructor.
        /// </summary>
        public void AddEntry(Guid key, List<ValueChanged> list)
        {
            Key = key;
            ValueList = list;
        }
    }
}
