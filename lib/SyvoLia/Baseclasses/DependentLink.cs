/*
 * Two mirror contracts link work objects as masters and slaves: a master adds and removes slaves,
 * a slave adds and removes masters, and each keeps its links in a DependentObjectList. Adding
 * takes the LayoutData, a trigger type and event, a link type, a time offset from the event, and a
 * ModifyDependentEnum choosing one side or both.
 */
using System;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses {
    public interface IDependentMasterData {
        DependentObject AddDependentSlave(LayoutData layout, IDependentSlaveData slave, TriggerTypeEnum depType, TriggerOnEnum triggerOn, 
            DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum addInfo);
        void RemoveDependentSlave(LayoutData layout, int slaveID);
        DependentObjectList DependentSlaves { get; } 

        int ID { get; }

        ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject obj);

        String Name { get; }

        bool IsSection { get; }
    }

    public interface IDependentSlaveData {
        DependentObject AddDependentMaster(LayoutData layout, IDependentMasterData master, TriggerTypeEnum depType, TriggerOnEnum triggerOn,
            DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum addInfo);
        void RemoveDependentMaster(LayoutData layout, int masterID);

        int ID { get; }
        DependentObjectList DependentMasters { get; }

        ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject obj);

        /// <summary>
        /// Asks whether the given master may be linked to this slave within the given layout.
        /// </summary>
        bool CanSlaveHaveMaster(LayoutData layout, IDependentMasterData master);

        String Name { get;}

        bool IsSection { get; }
    }
}
