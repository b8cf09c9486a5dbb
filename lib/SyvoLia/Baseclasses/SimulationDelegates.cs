/*
 * Callbacks for a simulation finishing, carrying its finish state and error text, and for a
 * simulation becoming ready, handing over model data and the location lookup table.
 */
using SyvoLia.Core;
using System;
namespace SyvoLia.Baseclasses {
    public delegate void SimulationDelegate(SimulationFinishStateEnum simState, Guid simulationID, string Error);
    public delegate void SimulationReadyDelegate(Guid simulationID, ModelDataHolder modelData, LookupTable locationLookupTable);
}
