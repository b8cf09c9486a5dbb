using C1.Win.C1Input;
using ExtendedPanel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Extensions {
	partial class SelectionControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.extendedPanelSelection = new ExtendedPanel.ExtendedPanel();
			this.buttonColour = new ColourButton();
			this.labelSelection = new System.Windows.Forms.Label();
			this.textBoxPercent = new C1.Win.C1Input.C1NumericEdit();
			this.labelPercent = new System.Windows.Forms.Label();
			this.textBoxFixed = new C1.Win.C1Input.C1NumericEdit();
			this.labelFixed = new System.Windows.Forms.Label();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxPercent = new System.Windows.Forms.CheckBox();
			this.labelSelectionText = new System.Windows.Forms.Label();
			this.extendedPanelSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).BeginInit();
			this.SuspendLayout();
			// 
			// extendedPanelSelection
			// 
			this.extendedPanelSelection.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelSelection.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelSelection.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelSelection.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelSelection.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelSelection.Controls.Add(this.labelSelectionText);
			this.extendedPanelSelection.Controls.Add(this.buttonColour);
			this.extendedPanelSelection.Controls.Add(this.labelSelection);
			this.extendedPanelSelection.Controls.Add(this.textBoxFixed);
			this.extendedPanelSelection.Controls.Add(this.checkBoxFixed);
			this.extendedPanelSelection.Controls.Add(this.textBoxPercent);
			this.extendedPanelSelection.Controls.Add(this.labelFixed);
			this.extendedPanelSelection.Controls.Add(this.labelPercent);
			this.extendedPanelSelection.Controls.Add(this.checkBoxPercent);
			this.extendedPanelSelection.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelSelection.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelSelection.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelSelection.Name = "extendedPanelSelection";
			this.extendedPanelSelection.ShowCaption = false;
			this.extendedPanelSelection.Size = new System.Drawing.Size(264, 184);
			this.extendedPanelSelection.TabIndex = 2;
			// 
			// buttonColour
			// 
			this.buttonColour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonColour.Enabled = false;
#pragma warning disable CS0618
			this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
#pragma warning restore CS0618
			this.buttonColour.Location = new System.Drawing.Point(24, 144);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.TabIndex = 10;
			this.buttonColour.Text = "Colour";
			this.buttonColour.Click += new System.EventHandler(this.SelectColour);
			// 
			// labelSelection
			// 
			this.labelSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSelection.Location = new System.Drawing.Point(16, 16);
			this.labelSelection.Name = "labelSelection";
			this.labelSelection.Size = new System.Drawing.Size(240, 23);
			this.labelSelection.TabIndex = 8;
			this.labelSelection.Text = "Selection options";
			// 
			// textBoxPercent
			// 
			this.textBoxPercent.DataType = typeof(double);
			this.textBoxPercent.Location = new System.Drawing.Point(48, 104);
			this.textBoxPercent.Name = "textBoxPercent";
			this.textBoxPercent.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(((object)(0)), ((object)(100)), false, true)});
			this.textBoxPercent.Size = new System.Drawing.Size(56, 20);
			this.textBoxPercent.TabIndex = 20;
			this.textBoxPercent.Tag = null;
			this.textBoxPercent.TrimStart = true;
			this.textBoxPercent.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxPercent.ValueChanged += new System.EventHandler(this.SetRelativeSize);
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(104, 104);
			this.labelPercent.Name = "labelPercent";
			this.labelPercent.Size = new System.Drawing.Size(112, 24);
			this.labelPercent.TabIndex = 19;
			this.labelPercent.Text = "percent of height";
			this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFixed
			// 
			this.textBoxFixed.DataType = typeof(double);
			this.textBoxFixed.Location = new System.Drawing.Point(48, 72);
			this.textBoxFixed.Name = "textBoxFixed";
			this.textBoxFixed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(((object)(0)), ((object)(null)), false, true)});
			this.textBoxFixed.Size = new System.Drawing.Size(56, 20);
			this.textBoxFixed.TabIndex = 18;
			this.textBoxFixed.Tag = null;
			this.textBoxFixed.TrimStart = true;
			this.textBoxFixed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxFixed.ValueChanged += new System.EventHandler(this.SetFixedSize);
			// 
			// labelFixed
			// 
			this.labelFixed.Location = new System.Drawing.Point(104, 72);
			this.labelFixed.Name = "labelFixed";
			this.labelFixed.Size = new System.Drawing.Size(112, 24);
			this.labelFixed.TabIndex = 17;
			this.labelFixed.Text = "meters wide";
			this.labelFixed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxFixed
			// 
			this.checkBoxFixed.AutoCheck = false;
			this.checkBoxFixed.Location = new System.Drawing.Point(24, 72);
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.checkBoxFixed.Size = new System.Drawing.Size(16, 24);
			this.checkBoxFixed.TabIndex = 15;
			this.checkBoxFixed.Click += new System.EventHandler(this.SelectFixedSize);
			// 
			// checkBoxPercent
			// 
			this.checkBoxPercent.AutoCheck = false;
			this.checkBoxPercent.Location = new System.Drawing.Point(24, 104);
			this.checkBoxPercent.Name = "checkBoxPercent";
			this.checkBoxPercent.Size = new System.Drawing.Size(16, 24);
			this.checkBoxPercent.TabIndex = 16;
			this.checkBoxPercent.Click += new System.EventHandler(this.SelectRelativeSize);
			// 
			// labelSelectionText
			// 
			this.labelSelectionText.Location = new System.Drawing.Point(24, 48);
			this.labelSelectionText.Name = "labelSelectionText";
			this.labelSelectionText.Size = new System.Drawing.Size(224, 23);
			this.labelSelectionText.TabIndex = 21;
			this.labelSelectionText.Text = "Set the size of the selection marker (cube).";
			// 
			// SelectionControl
			// 
			this.Controls.Add(this.extendedPanelSelection);
			this.Name = "SelectionControl";
			this.Size = new System.Drawing.Size(296, 312);
			this.extendedPanelSelection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private ColourButton buttonColour;
		private C1NumericEdit textBoxPercent;
		private Label labelPercent;
		private C1NumericEdit textBoxFixed;
		private CheckBox checkBoxFixed;
		private CheckBox checkBoxPercent;
		private ExtendedPanel.ExtendedPanel extendedPanelSelection;
		private Label labelSelection;
		private Label labelSelectionText;
		private Label labelFixed;
	}
}
