/*
 * Carries the switches a caller passes when starting a simulation: whether to start at once,
 * whether it is managed automatically, which simulation ID to use and whether to verify the data
 * first.
 */
using System;

namespace SyvoLia.Core
{
  /// <summary>
  /// Information about how to start the simulation
  /// </summary>    
  public class SimulationStartInfo
  {
    public bool ManagedAutomatically = false;
    public bool StartDirectly = true;
    public Guid SimulationID = Guid.Empty;
    public bool VerifyData = true;

    /// <summary>
    /// Constructor
    /// </summary>    
    public SimulationStartInfo(bool startDirectly, bool managedAutomatically, Guid simulationID, bool verifyData)
    {
      StartDirectly = startDirectly;
      ManagedAutomatically = managedAutomatically;
      SimulationID = simulationID;
      VerifyData = verifyData;
    }
  }
}
