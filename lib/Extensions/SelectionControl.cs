/*
 * Holds the colour and size settings for the selection marker and overrides the SettingsControl
 * members. Show takes the colour from a section and puts the size options into fixed-size mode
 * with the percent option locked. A colour picked with OK is written to profile as RGBA when
 * profile is set. Apply then sends SetViewGraphics with false through Trigger. Both size checkboxes
 * have AutoCheck off, so their Checked state changes only where code sets it, as in ShowSize.
 * Open takes the view's selection marker (ViewPanel.SelectionMarker, its size in metres in
 * ViewPanel.SelectionMarkerSize); Cancel puts back what it held when the page was opened.
 */
using C1.Win.C1Input;
using PelviNor;
using SyvoLia.Baseclasses;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions {
	public partial class SelectionControl : SettingsControl, DualBackgroundControl {
		private DisplayGraphics profile;
		// The marker's colour and size when the page was opened
		private float[] backupColour;
		private double backupSize;

		public SelectionControl() {
			InitializeComponent();
		}

		#region ISettings Members

		public override void Accept() {
		}

		public override void Cancel() {
			if (profile != null) {
				profile.Colour = backupColour;
				ViewPanel.SelectionMarkerSize = backupSize;
			}
			Apply();
		}

		public override void Apply() {
			Trigger(CommandsAndStates.SetViewGraphics, false);
		}

		/// <summary>Shows the selection marker's colour and size: values is its painter.</summary>
		public override void Open(object values) {
			profile = (DisplayGraphics)values;
			backupColour = profile.Colour;
			backupSize = ViewPanel.SelectionMarkerSize;
			buttonColour.SetColour(Colour.FromRGBA(profile.Colour));
			buttonColour.Enabled = true;
			Disable();
			ShowSize();
			checkBoxPercent.Enabled = false;
			Enable();
		}

		public override void Close() {
		}

		#endregion ISettings Members

		public void Show(Section selectionType) {
			// Show the colour of the selection marker.
			buttonColour.SetColour(selectionType.WinColour);
			buttonColour.Enabled = true;
			// The size controls are updated between Disable and Enable.
			Disable();
			ShowSize();
			checkBoxPercent.Enabled = false;
			Enable();
		}

		protected override void Reset() {
		}

		private void ApplySize(bool relative) {
			// An empty C1NumericEdit holds DBNull, which the cast to double would reject, so that
			// case is filtered out first.
			if (IsEnabled() == true && relative == false && textBoxFixed.Value is DBNull == false) {
				double size = (double)textBoxFixed.Value;
				if (size > 0) {
					ViewPanel.SelectionMarkerSize = size;
					Apply();
				}
			}
		}

		private void SetColour() {
			// The dialog's colour is used only when the result is OK.
			if (buttonColour.ShowDialog() == DialogResult.OK && profile != null) {
				profile.Colour = Colour.ToRGBA(buttonColour.GetColour());
				Apply();
			}
		}

		private void SetSize(bool relative) {
		}

		private void ShowSize() {
			checkBoxFixed.Checked = true;
			textBoxFixed.Enabled = true;
			checkBoxPercent.Checked = false;
			textBoxPercent.Enabled = false;
			textBoxFixed.Value = ViewPanel.SelectionMarkerSize;
		}

		private void SelectColour(object sender, EventArgs e) => SetColour();

		private void SelectFixedSize(object sender, EventArgs e) {
			// With AutoCheck off, Checked still shows the state before the click, so false means
			// fixed size is not yet selected.
			if (((CheckBox)sender).Checked == false) {
				SetSize(false);
			}
		}

		private void SelectRelativeSize(object sender, EventArgs e) {
			if (((CheckBox)sender).Checked == false) {
				SetSize(true);
			}
		}

		/// <summary>
		/// These handle ValueChanged for the numeric boxes: textBoxFixed is bounded below by 0, and
		/// textBoxPercent by 0 and 100.
		/// </summary>
		private void SetFixedSize(object sender, EventArgs e) => ApplySize(false);

		private void SetRelativeSize(object sender, EventArgs e) => ApplySize(true);

		#region DualBackgroundControl Members

		public Color PanelBackColor {
			get => extendedPanelSelection.BackColor;
			set => extendedPanelSelection.BackColor = value;
		}

		public ExtendedPanel.CornerStyle PanelCornerStyle {
			get => extendedPanelSelection.CornerStyle;
			set => extendedPanelSelection.CornerStyle = value;
		}
		#endregion DualBackgroundControl Members
	}
}
