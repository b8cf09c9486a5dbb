/*
 * The layers window that LayeringTool opens. It lists the drawing model's layers with a tick for
 * each visible layer and marks the selected layers; every button and tick goes back to the tool,
 * which changes the model through its CommandHandler and then calls UpdateInterface.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	public class LayerControl : UserControl
	{
		private LayeringTool tool;
		private string text;
		private bool updating;
		private bool closing;

		private readonly ListView listViewLayers;
		private readonly FlowLayoutPanel panelButtons;

		/// <summary>
		/// Settings root of the window that owns the layers window.
		/// </summary>
		public string RegistryRoot { get; private set; }

		public LayerControl(string registryRoot)
		{
			RegistryRoot = registryRoot;

			listViewLayers = new ListView
			{
				Dock = DockStyle.Fill,
				View = System.Windows.Forms.View.List,
				CheckBoxes = true,
				HideSelection = false,
				MultiSelect = false
			};
			listViewLayers.ItemCheck += listViewLayers_ItemCheck;
			listViewLayers.MouseClick += listViewLayers_MouseClick;

			panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			AddButton("New", (s, e) => tool.CreateNewLayer());
			AddButton("Add selection", (s, e) => tool.AddSelectionToLayer());
			AddButton("Clear", (s, e) => tool.ClearLayer());
			AddButton("Delete", (s, e) => tool.DeleteLayer());
			AddButton("Merge", (s, e) => tool.MergeLayers());
			AddButton("Show/hide all", (s, e) => tool.ToggleLayerVisibility());
			AddButton("Zoom", (s, e) => tool.ZoomToArea());

			Controls.Add(listViewLayers);
			Controls.Add(panelButtons);
			Size = new Size(260, 300);
		}

		/// <summary>
		/// Fills the list and keeps the tool that carries out the user's choices.
		/// </summary>
		public void Init(ArrayList layers, LayeringTool tool, string text)
		{
			this.tool = tool;
			this.text = text;
			UpdateInterface(layers, new ArrayList());
		}

		public string GetText()
		{
			return text;
		}

		/// <summary>
		/// Shows the layers with their visibility ticked and the selected layers highlighted.
		/// </summary>
		public void UpdateInterface(ArrayList layers, ArrayList selectedLayers)
		{
			updating = true;
			listViewLayers.BeginUpdate();
			listViewLayers.Items.Clear();
			foreach (Layer layer in layers)
			{
				var item = listViewLayers.Items.Add(layer.GetName());
				item.Checked = layer.Visible;
				item.Selected = selectedLayers != null && selectedLayers.Contains(layer);
			}
			listViewLayers.EndUpdate();
			updating = false;
		}

		/// <summary>
		/// Closes the layers window through the tool; also the handler of the hosting form's Closed.
		/// </summary>
		public void Close(object sender, EventArgs e)
		{
			// The tool closes the hosting form, which raises Closed once more while closing is set.
			if (tool != null && Parent != null && !closing)
			{
				closing = true;
				tool.CloseLayer();
				closing = false;
			}
		}

		private void AddButton(string caption, EventHandler click)
		{
			var button = new Button { Text = caption, AutoSize = true };
			button.Click += (s, e) => { if (tool != null) click(s, e); };
			panelButtons.Controls.Add(button);
		}

		private void listViewLayers_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!updating && tool != null)
			{
				// The tool redraws the list, which must not happen while the list is ticking the item.
				int index = e.Index;
				BeginInvoke((Action)(() => tool.ToggleLayerVisibility(index)));
			}
		}

		private void listViewLayers_MouseClick(object sender, MouseEventArgs e)
		{
			var hit = listViewLayers.HitTest(e.Location);
			if (tool != null && hit.Item != null && hit.Location != ListViewHitTestLocations.StateImage)
			{
				tool.SelectLayer(hit.Item.Index);
			}
		}
	}
}
