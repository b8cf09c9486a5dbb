using System;
using System.Collections.Generic;
using System.Drawing;

using Animation;
using Extensions;
using PelviNor;
using DriveDevelopment;
using SyvoLia.Baseclasses;
using Transport;
using SyvoLia.Core;

// The SimOperatior class is responsible for carrying out the events of the 
// simulation.

namespace Extensions
{
	public class SimOperator : I3DEngine
	{
		public bool ControlOverSimulation = false;

		private Dictionary<Guid, object> work;

		private SceneGraph sceneGraph; //reference to scene graph

		// Timer
		private readonly BlockingTimer timer;

		// Development handler
		private readonly DevHandler handler;

		private readonly IViewListener display;

		public SimOperator(SceneGraph sceneGraph, DevHandler handler, IViewListener display)
		{
			this.sceneGraph = sceneGraph;

			this.handler = handler;
			this.display = display;

			work = new Dictionary<Guid, object>();

			// Create a timer that ticks every 40ms.
			timer = new BlockingTimer(40, null);

			// Set the simulation speed.
			this.SetSimulationSpeed(60);
		}

		public void Close()
		{
			sceneGraph.GetSelection().Clear();
			Console.WriteLine("Simulation closed");
		}

		public void Start()
		{
			if (!timer.IsRunning())
				timer.Start();
		}

		public void Stop()
		{
			if (timer.IsRunning())
				timer.Stop();
		}

		public void SimStart()
		{
			this.Start();
			Console.WriteLine("Simulation started");
		}

		public bool IsRunning()
		{
			return timer.IsRunning();
		}

		public void ToggleAnimation()
		{
			if (timer.IsRunning())
				this.Stop();
			else
				this.Start(); //pause->start 
		}

		public void SetSimulationSpeed(int modifier)
		{
			timer.SetRelativeSpeed(modifier);
		}

		public void SetUpdateInterval(int interval)
		{
			timer.SetUpdateInterval(interval);
		}

		public int GetUpdateInterval()
		{
			return timer.GetInterval();
		}

		public void SetDeveloperList(Dictionary<Guid, object> workList)
		{
			this.work = workList;
		}

		// Callback method that the simulator calls once it has finished.
		// Currently merely displays the result
		public void Callback(SimulationFinishStateEnum simState, string error)
		{
			Console.WriteLine("SimOperator.callback(  )");
			switch (simState)
			{
				case SimulationFinishStateEnum.FINISHED_SUCCESSFULLY:
					Console.WriteLine("    OK");
					break;
				case SimulationFinishStateEnum.FINISHED_WITH_ERROR:
					Console.WriteLine("    ERROR: " + error);
					break;
			}
		}


		// UpdateGraphics method. Carries out the events for the current time.
		public void UpdateGraphics(List<SimEvent> events)
		{
			int count = events.Count;
			try
			{

			for (int i = 0; i < count; i++)
			{
				SimEvent Ev = events[i];

				// Lookup development or location object in the developer list by using provided ids.
				object o;
				work.TryGetValue(Ev.ID, out o);		// first ID refers to the following:
													// development: the development object
													// movement: the vehicle/machine that needs to drive
													// location: the event object 

				if (o == null)
				{
					Console.WriteLine("Warning: SimEvent " + Ev.ID + " invalid.");
					continue; // skip the rest of the loop and process the next event
				}

				// Retrieve Data
				double dist = Ev.Data;

				object o2, o3;
				work.TryGetValue(Ev.ID2, out o2);
				work.TryGetValue(Ev.ID3, out o3);

				//
				// Carry out events
				//
				switch (Ev.EventType)
				{
					// Start/Stop development
					case SimEvent.EventTypeEnum.DEVELOPMENT:
						Development d = (Development)o;

						sceneGraph.Threadlock.AcquireWriterLock(-1);
						try
						{

						switch (Ev.Event)
						{
							case SimEvent.SimEventEnum.Development_Start:

								if (d.Plan((o2 as SimVertexInfo?).Value.TheVertex))
								{
									handler.OpenDevelopment(d);
								}
								else
								{
									Console.WriteLine("Unable to prepare section (ID:" + Ev.ID + ") for development.");
								}
								break;
							case SimEvent.SimEventEnum.Development_Excavate:
								if (d.MiningScale > 0)
									dist *= d.MiningScale;

								if (d.Excavated(dist))
								{

								}
								break;
							case SimEvent.SimEventEnum.Development_End:
								if (d.Complete())
								{
									handler.CloseDevelopment(d);
								}
								else
								{
									Console.WriteLine("Unable to finalise development of section (ID:" + Ev.ID + ").");
								}
								break;
							default:
								Console.WriteLine("Warning: SimEvent " + Ev.ID + " with invalid SimEventEnum.");
								break;
						}

						sceneGraph.VisualChange = true;
						d.GetPlanned().ClearDrawingCache();
						d.GetCompleted().ClearDrawingCache();
						}
						finally
						{
						sceneGraph.Threadlock.ReleaseWriterLock();
						}
						break;

					// Move vehicle
					case SimEvent.EventTypeEnum.MOVEMENT:
						Movable m = (Movable)o;

						switch (Ev.Event)
						{
							// Place vehicle
							case SimEvent.SimEventEnum.Vehicle_Place:
								if (!(o2 is SimVertexInfo) || !(o3 is SimVertexInfo))
								{
									Console.WriteLine("Warning: VehicleStart event " + Ev.ID + " does not specify a starting point (Vertex)!");
									continue; // skip the rest of the loop and process the next event
								}
								m.SetPosition(((SimVertexInfo)o2).TheVertex, ((SimVertexInfo)o3).TheVertex, 0.0);
								break;
							case SimEvent.SimEventEnum.Vehicle_Travel:
								Development dev = null;

								// Check if either vertex belongs to a development object.
								Development tempDev = o2 as Development;
								if (tempDev != null)
								{
									dev = tempDev;
									o2 = dev.GetFace();
								}
								else
								{
									if (o2 == null)
										continue; // skip the rest of the loop and process the next event

									o2 = (o2 as SimVertexInfo?).Value.TheVertex;
								}

								Development dev1 = o3 as Development;
								if (dev1 != null) // development 
								{
									dev = dev1;
									o3 = dev.GetFace();
									if (o3 == o2)
									{
										o3 = dev.GetCompleted().GetElementAt(0);
									}
								}
								else
								{
									if (o3 == null)
										continue; // skip the rest of the loop and process the next event

									o3 = (o3 as SimVertexInfo?).Value.TheVertex;
								}

								if (o2 != null && o3 != null)
								{
									if (dev != null && dev.MiningScale > 0)
										dist *= dev.MiningScale;

									if (dev != null)
										m.Init((o2 as Vertex), dev.GetCompleted()); // Use completed development as 'arguments' for this process
									if (double.IsNaN(dist))
									{
										Console.WriteLine("Warning: SimEvent " + Ev.ID + " with invalid distance.");
										continue;
									}

									m.Travel((o2 as Vertex), (o3 as Vertex), dist);
								}
								else
								{
									Console.WriteLine("Warning: VehicleMove event " + Ev.ID + " on a section that has not yet been developed!");
									continue;
								}
								break;
							case SimEvent.SimEventEnum.Vehicle_Excavate:
								if (o2 == null)
									continue;

								m.ReachDestination((o2 as SimVertexInfo?).Value.TheVertex);
								break;
							case SimEvent.SimEventEnum.Vehicle_UseAnimation:
								if (AdvancedFeatures.EnableVehicleAnimationStates && !m.Vehicle.Is3DModelEmpty(Ev.Data2))
									m.Vehicle.CurrentModel = Ev.Data2;
								break;
							case SimEvent.SimEventEnum.Vehicle_SetIsVisible:
								switch (Ev.Data2)
								{
									case 0: m.Vehicle.Visible = false; break;
									case 1: m.Vehicle.Visible = true; break;
								}
								break;

							default:
								Console.WriteLine("Warning: SimEvent " + Ev.ID + " with invalid SimEventEnum.");
								break;
						}
						break;

					// Use location for some advanced features
					case SimEvent.EventTypeEnum.LOCATION:
						MovingObject spatial = ((SimVertexInfo?)o).Value.TheLocation;
						switch (Ev.Event)
						{
							// Color the location according to the started events info
							case SimEvent.SimEventEnum.Location_Colour:
								((Section)spatial).WinColour = Ev.Data2 != 0 ? Color.LightGreen : Color.Red;
								break;
							// Set Progress bar value
							case SimEvent.SimEventEnum.Location_Progress:
								spatial.Progress = Ev.Data;
								break;
							default:
								Console.WriteLine("Warning: SimEvent " + Ev.ID + " with invalid SimEventEnum.");
								break;
						}
						break;

					// Erroneous event, skip to next
					default:
						Console.WriteLine("Warning: SimEvent " + Ev.ID + " with invalid EventTypeEnum.");
						continue;
				}
			}

			// Required by the multithreaded scene grahp
			((DevManager)this.display).ViewArea.GetViews()[0].GLDrawingMethods.ForAnimation = true;

			// Indicate changes
			display.RepaintAll();
			}
			finally
			{
			// Release the timer, otherwise the last blocked thread will not be released
			timer.Release();
			}
		}


		public void SetGraph(SceneGraph sceneGraph)
		{
			this.sceneGraph = sceneGraph;
		}

		// For debugging
		private void DisplayLayout(System.Collections.ArrayList sections)
		{
			for (int i = 0; i < sections.Count; i++)
			{
				Section section = (Section)sections[i];
				if (section as DevelopmentSection != null)
				{
					DevelopmentSection devsect = (DevelopmentSection)section;
					if (devsect.IsDevelopment())
						Console.WriteLine("  development section: " + section.Name);
					else Console.WriteLine("  common section: " + section.Name);
					Console.WriteLine("    with " + section.GetElementCount() + " graph segments");
					Console.WriteLine("    availability is " + devsect.IsAvailable());
				}
			}
		}
	}

	// Convenience class to simplify location and vertex use.
	public struct SimVertexInfo
	{
		public Vertex TheVertex;
		public MovingObject TheLocation;

		public SimVertexInfo(Vertex vx, MovingObject loc)
		{
			this.TheVertex = vx;
			this.TheLocation = loc;
		}
	}

	[Serializable]
	public class SimRecHeader
	{
		public string Marker = "SIMREC";
		public int Version = 1;

		public DateTime StartDate;
		public DateTime EndDate;
		public long EventCounter;

		public string Comment;

		public SimRecHeader() { }
	}
}
