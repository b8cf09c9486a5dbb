using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// Provides functionalities for mine topology navigation and distance measuring.
	/// </summary>
	public class DistanceTool: MiningTool
	{
		#region Fields

		protected DeveloperGUI mainControl;
		protected SceneGraph currentDrawingModel;
		protected CommandHandler handler;
		private ActionListener eventManager;

		private Vertex startingPoint;
		private Vertex endPoint;
		private List<Edge> tracedPath;
		private Edge linearPath;

		private DistanceControl distanceGUI;
		private bool showRoute;
		public bool showLinear;

		public bool SelfControlledForm = true;

		#endregion

		#region Constructor

		public DistanceTool() : base(ToolCategoryEnum.UtilityTool)
		{
		}

		#endregion

		#region ApplicationTool overrides

		public override void Exec(int startMode)
		{
			if (mainControl != null)
			{
				currentDrawingModel = mainControl.ModelContent;
				eventManager = mainControl.ModelView.GetListener();
				handler = new CommandHandler(currentDrawingModel);
				OpenWindow();
				CalculateDistance();
				Repaint();
			}
		}

		/// <summary>
		/// Show the interface for the service.
		/// </summary>
		public void OpenWindow()
		{
			DevManager context = mainControl.GetManager();
			if (distanceGUI == null)
			{
				distanceGUI = new DistanceControl();
				distanceGUI.Init(this);
				mainControl.CreateSubForm(distanceGUI, "Measuring distance", false, false).Closed += 
					new EventHandler(distanceFrame_Closed);

				context.DistanceGUI = distanceGUI;
			}
		}

		/// <summary>
		/// Hides the interface for the service.
		/// </summary>
		/// <param name="closeForm"></param>
		public void CloseWindow(bool closeForm)
		{
			DevManager context = mainControl.GetManager();
			if (closeForm)
			{
				Form form = (Form)distanceGUI.Parent;
				distanceGUI = null;
				form.Close();
			}
			else
			{
				distanceGUI = null;
			}
			context.DistanceGUI = distanceGUI;
			ClearPath();
			mainControl.RepaintAll();
		}

		/// <summary>
		/// Calculates the distance.
		/// </summary>
		private void CalculateDistance()
		{
			List<Vertex> selection = currentDrawingModel.GetSelection().Points;
			double len = 0;
			double strLen = 0;
			if (selection.Count == 2)
			{
				startingPoint = selection[0];
				endPoint = selection[1];

				Route path = Route.ShortestPath(startingPoint, endPoint);
				if (path == null)
				{
					tracedPath = null;
				}
				else
				{
					len = path.Length;
					Graph[] segments = path.Path;

					tracedPath = new List<Edge>();
					for (int i = 0; i < segments.Length; i++)
					{
						if (segments[i] is Edge)
							tracedPath.Add((Edge)segments[i]);
					}
				}
				linearPath = Edge.CreateEdge(startingPoint.Coord, endPoint.Coord);
				strLen = linearPath.Length;
			}
			else // less or more than two items are selected
			{
				startingPoint = null;
				endPoint = null;
				tracedPath = null;
				linearPath = null;
			}
			if (distanceGUI != null)
			{
				distanceGUI.UpdateDistance(startingPoint, endPoint, len, strLen);
			}
		}

		/// <summary>
		/// Repaints the model to show the distance between two vertices.
		/// </summary>
		private void Repaint()
		{
			if (mainControl != null)
			{
				SceneGraph selection = currentDrawingModel.GetSelection();
				ClearPath();
				if (showRoute && tracedPath != null)
				{
					for (int i = 0; i < tracedPath.Count; i++)
					{
						selection.AddGraph(tracedPath[i]);
					}
				}
				if (showLinear && linearPath != null)
				{
					selection.AddGraph(linearPath);
				}
				mainControl.RepaintAll();
			}
		}

		/// <summary>
		/// Clears the selections.
		/// </summary>
		private void ClearPath()
		{
			SceneGraph selection = currentDrawingModel.GetSelection();
			selection.Clear();

			if (startingPoint != null)
			{
				selection.AddGraph(startingPoint);
				if (endPoint != null)
				{
					selection.AddGraph(endPoint);
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get or sets whether the route along the mine pathways should be shown.
		/// </summary>
		public bool ShowRoute
		{
			get
			{
				return showRoute;
			}
			set
			{
				showRoute = value;
				Repaint();
			}
		}

		/// <summary>
		/// Get or sets whetherthe linear distance between two points should be shown.
		/// </summary>
		public bool ShowLinear
		{
			get
			{
				return showLinear;
			}
			set
			{
				showLinear = value;
				Repaint();
			}
		}

		protected override CommandsAndStates handledCommand
		{
			get { return CommandsAndStates.ShowDistance; }
		}

		protected override object localContext
		{
			get
			{
				return mainControl;
			}
			set
			{
				mainControl = (DeveloperGUI)value;
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Closes the window
		/// </summary>
		private void distanceFrame_Closed(object sender, EventArgs e)
		{
			if (distanceGUI != null)
			{
				CloseWindow(false);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks whether the event is to be handled.
		/// </summary>
		/// <param name="command">Incoming command.</param>
		/// <returns>True only when the command is the handled command.</returns>
		protected override bool Handles(CommandsAndStates command)
		{
			return command == handledCommand;
		}

		#endregion
	}
}
