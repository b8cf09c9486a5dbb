/*
 * Describes one timed event of a simulation run. EventType says whether a section, vehicle or
 * object is concerned, Event names what happened, ID identifies the subject and Time places the
 * event in the run. The class and both enums carry data contract attributes so events can pass
 * through DataContractSerializer. Data, Data2, ID2 and ID3 are extra payload slots whose meaning
 * depends on the kind of event.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{

  /// <summary>
  /// SimEvent
  /// </summary>
  [Serializable, DataContract]
  public class SimEvent
  {
    /// <summary> Event OOP - Simulation Events Clip By Index
    /// </summary> 
    [DataContract]
    public enum EventTypeEnum
    {
      /// <summary>
      /// Under DataContractSerializer an enum value without EnumMember cannot be serialized, so any
      /// value added to these enums needs the attribute too.
      /// </summary>
      [EnumMember]
      Section,
			   [EnumMember]
			   Vehicle,
			   [EnumMember]
			   Object,
      [EnumMember]
      Graph,
      // The recorder keeps the graphics updates, which are the graph's metering events that
      // the Player plays: one value under both names.
      GraphicsUpdate = Graph,
      [EnumMember]
      DEVELOPMENT,
      [EnumMember]
      MOVEMENT,
      [EnumMember]
      LOCATION,
    }
    /// <summary> Event OOP - Simulation Events Clip By Index
    /// </summary> 
    [DataContract]
    public enum SimEventEnum
    {
      [EnumMember]
      SecLength,
      [EnumMember]
      SecStart,
      [EnumMember]
      SecDone,
      [EnumMember]
      VehicleStart,
      [EnumMember]
      VehicleMove,
      [EnumMember]
      VehicleStop,
      [EnumMember]
      VehicleVisible,
      [EnumMember]
      ObjectStatus,
      [EnumMember]
      ObjectProgress,
      [EnumMember]
      VehicleAnimationState,
      [EnumMember]
      AddMeters,
      [EnumMember]
      SubtractMeters,
      [EnumMember]
      Development_Start,
      [EnumMember]
      Development_Excavate,
      [EnumMember]
      Development_End,
      [EnumMember]
      Vehicle_Place,
      [EnumMember]
      Vehicle_Travel,
      [EnumMember]
      Vehicle_Excavate,
      [EnumMember]
      Vehicle_UseAnimation,
      [EnumMember]
      Vehicle_SetIsVisible,
      [EnumMember]
      Location_Colour,
      [EnumMember]
      Location_Progress
    }
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public SimEventEnum Event;
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public double Data;
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public int Data2;
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public Guid ID2;
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public Guid ID3;
    /// <summary> Vehicle index for animation
    /// </summary> 
    [DataMember] public Guid ID;
    /// <summary> Action of the vehicle
    /// </summary> 
    [DataMember] public EventTypeEnum EventType;
    /// <summary> Time for the action
    /// </summary> 
    [DataMember] public double Time;

    /// <summary> Constructor for the simulation event
    /// </summary> 
    public SimEvent(EventTypeEnum et, SimEventEnum simEvent, Guid id, double time)
    {
      // Data, Data2, ID2 and ID3 keep their defaults (0 and Guid.Empty) here; callers that need
      // them assign the public fields after construction.
      EventType = et;
      Event = simEvent;
      ID = id;
      Time = time;
    }
    /// <summary> Constructor for the simulation event
    /// </summary> 
    public SimEvent(EventTypeEnum et, SimEventEnum simEvent, Guid id, double time, int data2)
    {
      EventType = et;
      Event = simEvent;
      ID = id;
      Time = time;
      Data2 = data2;
    }
  }
}
