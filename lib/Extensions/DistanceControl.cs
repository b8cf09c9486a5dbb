/*
 * Shows the coordinates of two measure points and the route and straight-line distances between
 * them, and lets two toggle buttons switch the tool's matching display flags. Init copies the
 * tool's current flags into the buttons before it stores the tool. On the first call the field is
 * still null, so any CheckedChanged events raised by those assignments don't write back to the
 * tool.
 */
using System.Drawing;
using System.Windows.Forms;
using ExtendedPanel;
using SyvoLia.Baseclasses;

namespace Extensions {
	public partial class DistanceControl : UserControl, DualBackgroundControl {
		private PelviNor.DistanceTool tool;

		public DistanceControl() {
			InitializeComponent();
		}

		public void Init(PelviNor.DistanceTool manager) {
			checkBoxRouting.Checked = manager.ShowRoute;
			checkBoxLinear.Checked = manager.ShowLinear;
			tool = manager;
		}

		/// <summary>
		/// A null vertex shows a placeholder. Otherwise the first three Coord entries are printed
		/// in literal braces, for example {10; 20; 5}. Distances use default double formatting, so
		/// 12.5 becomes "12.5 m".
		/// </summary>
		public void UpdateDistance(Vertex begin, Vertex end, double metersRoute, double metersLinear) {
			if (begin == null) {
				labelPoint1Coordinates.Text = "No measure point";
			} else {
				labelPoint1Coordinates.Text = $"{{{begin.Coord[0]}; {begin.Coord[1]}; {begin.Coord[2]}}}";
			}

			if (end == null) {
				labelPoint2Coordinates.Text = "No measure point";
			} else {
				labelPoint2Coordinates.Text = $"{{{end.Coord[0]}; {end.Coord[1]}; {end.Coord[2]}}}";
			}

			labelRoutingMeters.Text = $"{metersRoute} m";
			labelLinearMeters.Text = $"{metersLinear} m";
		}

		public Color PanelBackColor {
			get => extendedPanelDistance.BackColor;
			set => extendedPanelDistance.BackColor = value;
		}

		public CornerStyle PanelCornerStyle {
			get => extendedPanelDistance.CornerStyle;
			set => extendedPanelDistance.CornerStyle = value;
		}

		private void checkBoxRouting_CheckedChanged(object sender, System.EventArgs e) {
			// Skips the write until Init has supplied a tool.
			if (tool != null) {
				tool.ShowRoute = checkBoxRouting.Checked;
			}
		}

		private void checkBoxLinear_CheckedChanged(object sender, System.EventArgs e) {
			if (tool != null) {
				tool.ShowLinear = checkBoxLinear.Checked;
			}
		}
	}
}
