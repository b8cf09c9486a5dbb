/*
 * Holds the colour and size settings for the selection marker and overrides the SettingsControl
 * members. Show takes the colour from a section and puts the size options into fixed-size mode
 * with the percent option locked. A colour picked with OK is written to profile as RGBA when
 * profile is set. Apply then sends SetViewGraphics with false through Trigger. Both size checkboxes
 * have AutoCheck off, so their Checked state changes only where code sets it, as in ShowSize.
 */
using C1.Win.C1Input;
using PelviNor;
using SyvoLia.Baseclasses;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions {
	public partial class SelectionControl : SettingsControl, DualBackgroundControl {
		private readonly DisplayGraphics profile;

		public SelectionControl() {
			InitializeComponent();
		}

		#region ISettings Members

		public override void Accept() {
		}

		public override void Cancel() {
			if (profile != null) {
				Apply();
			}
			Apply();
		}

		public override void Apply() {
			Trigger(CommandsAndStates.SetViewGraphics, false);
		}

		public override void Open(object values) {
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
				_ = (double)textBoxFixed.Value;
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
