using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// Provide layering functionalities.
	/// </summary>
	public class LayeringTool : MiningTool
	{
		#region Fields

		protected DeveloperGUI mainControl;
		protected SceneGraph currentDrawingModel;
		protected CommandHandler handler;
		private ActionListener eventManager;

		private List<DrawingLayer> layers;
		private LayerControl layerGUI;

		public bool SelfControlledForm = true;

		#endregion

		#region Constructor

		public LayeringTool() : base(ToolCategoryEnum.UtilityTool)
		{
			layers = new List<DrawingLayer>();
			layers.Add(new DrawingLayer("Default"));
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
				OpenLayer();
			}
		}

		/// <summary>
		/// Show the interface for the service.
		/// </summary>
		public void OpenLayer()
		{
			handler.BeginLayer();
			DevManager context = mainControl.GetManager();
			if (layerGUI == null)
			{
				layerGUI = new LayerControl(context.RegistryRoot);
				layerGUI.Init(currentDrawingModel.GetLayers(), this, "Layers");
				if (SelfControlledForm)
				{
					mainControl.CreateSubForm(layerGUI, layerGUI.GetText(), false, true).Closed +=
						new EventHandler(layerGUI.Close);
				}
				context.LayerGUI = layerGUI;
			}

			Repaint();
			context.ShowCommand(CommandsAndStates.ShowLayers);
		}

		/// <summary>
		/// Hides the interface for the service.
		/// </summary>
		public void CloseLayer()
		{
			handler.BeginLayer();
			DevManager context = mainControl.GetManager();
			if (layerGUI != null)
			{
				Form form = (Form)layerGUI.Parent;
				layerGUI = null;
				form.Close();
				context.LayerGUI = layerGUI;
			}
			context.ShowCommand(CommandsAndStates.ShowLayers);
		}

		/// <summary>
		/// Updates the layer interface with the current layers and selection.
		/// </summary>
		public void Repaint()
		{
			if (layerGUI != null)
			{
				layerGUI.UpdateInterface(currentDrawingModel.GetLayers(), 
					currentDrawingModel.GetSelection().GetLayers());
			}
		}

		public void ZoomToArea()
		{
			if (eventManager != null)
			{
				eventManager.ActionPerformed(CommandsAndStates.ZoomSelect, null);			
			}
		}

		/// <summary>
		/// Toggles layer display mode.
		/// </summary>
		public void ToggleLayerVisibility()
		{
			handler.ToggleLayerVisibility();
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.ShowLayers);
		}

		public void ToggleLayerVisibility(int index)
		{
			handler.ToggleLayerVisibility(index);
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.ShowLayers);
		}

		/// <summary>
		/// Selects a particular layer.
		/// </summary>
		/// <param name="index">Layer indicator.</param>
		public void SelectLayer(int index)
		{
			handler.SelectLayer(index);
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.SelectLayer);
		}

		/// <summary>
		/// Adds currently selected objects to active layer.
		/// </summary>
		public void AddSelectionToLayer()
		{
			handler.AddSelectionToLayer();	
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.AddLayer);
		}

		/// <summary>
		/// Clears active layer.
		/// </summary>
		public void ClearLayer()
		{
			handler.ClearLayer();
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.ClearLayer);
		}

		/// <summary>
		/// Creates a new layer in front of the current layer. Currently selected objects is 
		/// moved to the new layer.
		/// </summary>
		public void CreateNewLayer()
		{
			handler.AddNewLayer();
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.AddLayer);
		}

		/// <summary>
		/// Removes the current layer.
		/// </summary>
		public void DeleteLayer()
		{
			handler.RemoveLayer();

			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.ClearLayer);
		}

		/// <summary>
		/// Merges current layer with the previous layer.
		/// </summary>
		public void MergeLayers()
		{
			handler.MergeLayers();
			DevManager context = mainControl.GetManager();
			Repaint();
			context.RepaintAll();
			context.ShowCommand(CommandsAndStates.MergeLayers);
		}

		#endregion

		#region Properties

		protected override CommandsAndStates handledCommand
		{
			get { return CommandsAndStates.ShowLayers; }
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
