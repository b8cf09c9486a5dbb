/*
 * Events that can fire a dependency: the master object is done (its mining finished) or its
 * mining started. The importers' names for the same two events stand as aliases.
 */
namespace SyvoLia.Baseclasses {
    public enum TriggerOnEnum { 
        ObjectDone,
        Start,
        End = ObjectDone, SectionEnd = ObjectDone, FinishedMining = ObjectDone,
        SectionStart = Start, StartedMining = Start,
    }
}
