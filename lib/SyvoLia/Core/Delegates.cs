/*
 * Callback signatures for a finished simulation run and for step-by-step progress reports.
 */
using System;

namespace SyvoLia.Core
{
	public delegate void SimulationFinishedDelegate(SimulationFinishStateEnum simState, Guid simulationID, bool runningOnClient, string Error);

	public delegate void StepDelegate(int totalSteps, int currentStep, string text);
}
