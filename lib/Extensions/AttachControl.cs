/*
 * A user control that takes a connect distance and a mode, lists the gaps (edges) found by the
 * host so the user can tick them, and lists fragments with their lengths, reporting each change to
 * an ActionListener. Init stores the listener and the starting distance. The host then fills the
 * lists through SetDrawingGaps and SetDrawingFragments and reads back GetDistance, GetAttachMode
 * and GetDrawingGaps. Ticking items rebuilds the shared checkedGaps array before AttachChanged is
 * sent. Accept or Cancel sends one final AttachLines with true or false and drops the listener, so
 * later Accept, Cancel or Resume calls send nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using SimLink.Properties;
using Menu = C1.Win.C1Command.C1ContextMenu;
namespace Extensions {
	/// <summary>
	/// The graph connect control.
	/// </summary>
	public class AttachControl : System.Windows.Forms.UserControl, DualBackgroundControl {
		#region Fields
		/// <summary>
		/// One flag per row of listViewKeyPoints, not per entry of the list passed to
		/// SetDrawingGaps, because vertices are left out. It stays null until the user ticks a gap
		/// or Select all, and SetDrawingGaps resets it to null.
		/// </summary>
		private bool[] checkedGaps;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonCancel;
		private ExtendedPanel.ExtendedPanel extendedPanelAttach;
		private System.Windows.Forms.Label labelAttachUnit;
		private C1.Win.C1Input.C1NumericEdit textBoxAttachValue;
		private System.Windows.Forms.Label labelAttachText;
		private System.Windows.Forms.Label labelAttachTitle;
		private System.Windows.Forms.ListView listViewFragments;
		private System.Windows.Forms.Label labelFragmentsTitle;
		private System.Windows.Forms.ListView listViewKeyPoints;
		private ExtendedPanel.ExtendedPanel extendedPanelFragments;
		private System.Windows.Forms.CheckBox checkBoxAttach;
		private System.Windows.Forms.CheckBox checkBoxEndPointsOnly;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Label labelGapCount;
		private System.Windows.Forms.Label labelFragmentCount;
		private System.Windows.Forms.Panel panelWarning;
		private System.Windows.Forms.Panel panelAttach;
		private System.Windows.Forms.Panel panelFragment;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.PictureBox pictureBoxWarning;
		private System.Windows.Forms.Label labelWarningInfo;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuFragments;
		private C1.Win.C1Command.C1Command c1CommandZoomToFragment;

		/// <summary>
		/// Set by Init; Accept and Cancel set it back to null.
		/// </summary>
		private ActionListener eventManager;
		// Commands
		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomTo;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AttachControl"/> class.
		/// </summary>
		public AttachControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Initializes the specified manager.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="defaultDistance">The default distance.</param>
		public void Init(ActionListener manager, double defaultDistance) {
			eventManager = manager;
			// A negative distance turns off the distance input, its labels and the end-points
			// option, leaving only gap selection usable.
			if (defaultDistance < 0) {
				labelAttachText.Enabled = false;
				textBoxAttachValue.Enabled = false;
				labelAttachUnit.Enabled = false;
				checkBoxEndPointsOnly.Enabled = false;
			} else {
				// The colour goes back to black after the value is set, because the TextChanged
				// handler turns edited text red.
				textBoxAttachValue.Value = defaultDistance;
				textBoxAttachValue.ForeColor = Color.Black;
			}
			// Clears the designer placeholder text until the lists are first filled.
			labelGapCount.Text = "";
			labelFragmentCount.Text = "";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.buttonAccept = new System.Windows.Forms.Button();
			this.labelAttachUnit = new System.Windows.Forms.Label();
			this.textBoxAttachValue = new C1.Win.C1Input.C1NumericEdit();
			this.extendedPanelAttach = new ExtendedPanel.ExtendedPanel();
			this.labelGapCount = new System.Windows.Forms.Label();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.checkBoxEndPointsOnly = new System.Windows.Forms.CheckBox();
			this.checkBoxAttach = new System.Windows.Forms.CheckBox();
			this.labelAttachText = new System.Windows.Forms.Label();
			this.listViewKeyPoints = new System.Windows.Forms.ListView();
			this.labelAttachTitle = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.extendedPanelFragments = new ExtendedPanel.ExtendedPanel();
			this.labelFragmentCount = new System.Windows.Forms.Label();
			this.listViewFragments = new System.Windows.Forms.ListView();
			this.labelFragmentsTitle = new System.Windows.Forms.Label();
			this.panelWarning = new System.Windows.Forms.Panel();
			this.labelWarningInfo = new System.Windows.Forms.Label();
			this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
			this.panelAttach = new System.Windows.Forms.Panel();
			this.panelFragment = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.c1ContextMenuFragments = new C1.Win.C1Command.C1ContextMenu();
			this.c1CommandZoomToFragment = new C1.Win.C1Command.C1Command();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.c1CommandLinkZoomTo = new C1.Win.C1Command.C1CommandLink();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAttachValue)).BeginInit();
			this.extendedPanelAttach.SuspendLayout();
			this.extendedPanelFragments.SuspendLayout();
			this.panelWarning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
			this.panelAttach.SuspendLayout();
			this.panelFragment.SuspendLayout();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAccept.Location = new System.Drawing.Point(191, 14);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 19;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// labelAttachUnit
			// 
			this.labelAttachUnit.Location = new System.Drawing.Point(172, 38);
			this.labelAttachUnit.Name = "labelAttachUnit";
			this.labelAttachUnit.Size = new System.Drawing.Size(42, 16);
			this.labelAttachUnit.TabIndex = 18;
			this.labelAttachUnit.Text = "meter.";
			this.labelAttachUnit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// textBoxAttachValue
			// 
			this.textBoxAttachValue.ErrorInfo.CanLoseFocus = true;
			this.textBoxAttachValue.Label = this.labelAttachUnit;
			this.textBoxAttachValue.Location = new System.Drawing.Point(129, 38);
			this.textBoxAttachValue.Name = "textBoxAttachValue";
			this.textBoxAttachValue.Size = new System.Drawing.Size(40, 20);
			this.textBoxAttachValue.TabIndex = 16;
			this.textBoxAttachValue.Tag = null;
			this.textBoxAttachValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAttachValue.Value = new decimal(new int[] {
            10,
            0,
            0,
            -2147418112});
			this.textBoxAttachValue.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAttachValue.TextChanged += new System.EventHandler(this.textBoxAttachValue_TextChanged);
			// 
			// extendedPanelAttach
			// 
			this.extendedPanelAttach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.extendedPanelAttach.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelAttach.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelAttach.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelAttach.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelAttach.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelAttach.Controls.Add(this.labelGapCount);
			this.extendedPanelAttach.Controls.Add(this.btnRefresh);
			this.extendedPanelAttach.Controls.Add(this.textBoxAttachValue);
			this.extendedPanelAttach.Controls.Add(this.checkBoxEndPointsOnly);
			this.extendedPanelAttach.Controls.Add(this.checkBoxAttach);
			this.extendedPanelAttach.Controls.Add(this.labelAttachText);
			this.extendedPanelAttach.Controls.Add(this.listViewKeyPoints);
			this.extendedPanelAttach.Controls.Add(this.labelAttachTitle);
			this.extendedPanelAttach.Controls.Add(this.labelAttachUnit);
			this.extendedPanelAttach.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelAttach.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelAttach.Location = new System.Drawing.Point(13, 14);
			this.extendedPanelAttach.Name = "extendedPanelAttach";
			this.extendedPanelAttach.ShowCaption = false;
			this.extendedPanelAttach.Size = new System.Drawing.Size(323, 200);
			this.extendedPanelAttach.TabIndex = 20;
			// 
			// labelGapCount
			// 
			this.labelGapCount.AutoSize = true;
			this.labelGapCount.Location = new System.Drawing.Point(122, 85);
			this.labelGapCount.Name = "labelGapCount";
			this.labelGapCount.Size = new System.Drawing.Size(77, 13);
			this.labelGapCount.TabIndex = 27;
			this.labelGapCount.Text = "labelGapCount";
			// 
			// btnRefresh
			// 
			this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRefresh.Location = new System.Drawing.Point(208, 36);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(54, 23);
			this.btnRefresh.TabIndex = 24;
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// checkBoxEndPointsOnly
			// 
			this.checkBoxEndPointsOnly.AutoSize = true;
			this.checkBoxEndPointsOnly.Checked = true;
			this.checkBoxEndPointsOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxEndPointsOnly.Location = new System.Drawing.Point(19, 61);
			this.checkBoxEndPointsOnly.Name = "checkBoxEndPointsOnly";
			this.checkBoxEndPointsOnly.Size = new System.Drawing.Size(131, 17);
			this.checkBoxEndPointsOnly.TabIndex = 26;
			this.checkBoxEndPointsOnly.Text = "Check end points only";
			this.checkBoxEndPointsOnly.UseVisualStyleBackColor = true;
			this.checkBoxEndPointsOnly.CheckedChanged += new System.EventHandler(this.checkBoxEndPointsOnly_CheckedChanged);
			// 
			// checkBoxAttach
			// 
			this.checkBoxAttach.AutoSize = true;
			this.checkBoxAttach.Location = new System.Drawing.Point(18, 84);
			this.checkBoxAttach.Name = "checkBoxAttach";
			this.checkBoxAttach.Size = new System.Drawing.Size(69, 17);
			this.checkBoxAttach.TabIndex = 25;
			this.checkBoxAttach.Text = "Select all";
			this.checkBoxAttach.UseVisualStyleBackColor = true;
			this.checkBoxAttach.CheckedChanged += new System.EventHandler(this.checkBoxAttach_CheckedChanged);
			// 
			// labelAttachText
			// 
			this.labelAttachText.Location = new System.Drawing.Point(16, 38);
			this.labelAttachText.Name = "labelAttachText";
			this.labelAttachText.Size = new System.Drawing.Size(119, 16);
			this.labelAttachText.TabIndex = 24;
			this.labelAttachText.Text = "Connect points within";
			this.labelAttachText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// listViewKeyPoints
			// 
			this.listViewKeyPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewKeyPoints.BackColor = System.Drawing.SystemColors.Control;
			this.listViewKeyPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewKeyPoints.CheckBoxes = true;
			this.listViewKeyPoints.Location = new System.Drawing.Point(16, 106);
			this.listViewKeyPoints.MultiSelect = false;
			this.listViewKeyPoints.Name = "listViewKeyPoints";
			this.listViewKeyPoints.Size = new System.Drawing.Size(299, 88);
			this.listViewKeyPoints.TabIndex = 23;
			this.listViewKeyPoints.UseCompatibleStateImageBehavior = false;
			this.listViewKeyPoints.View = System.Windows.Forms.View.List;
			this.listViewKeyPoints.SelectedIndexChanged += new System.EventHandler(this.listViewKeyPoints_SelectedIndexChanged);
			this.listViewKeyPoints.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewKeyPoints_ItemCheck);
			// 
			// labelAttachTitle
			// 
			this.labelAttachTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAttachTitle.Location = new System.Drawing.Point(16, 16);
			this.labelAttachTitle.Name = "labelAttachTitle";
			this.labelAttachTitle.Size = new System.Drawing.Size(100, 23);
			this.labelAttachTitle.TabIndex = 20;
			this.labelAttachTitle.Text = "Attachment";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(271, 14);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// extendedPanelFragments
			// 
			this.extendedPanelFragments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.extendedPanelFragments.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelFragments.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelFragments.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelFragments.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelFragments.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelFragments.Controls.Add(this.labelFragmentCount);
			this.extendedPanelFragments.Controls.Add(this.listViewFragments);
			this.extendedPanelFragments.Controls.Add(this.labelFragmentsTitle);
			this.extendedPanelFragments.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelFragments.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelFragments.Location = new System.Drawing.Point(13, 13);
			this.extendedPanelFragments.Name = "extendedPanelFragments";
			this.extendedPanelFragments.ShowCaption = false;
			this.extendedPanelFragments.Size = new System.Drawing.Size(322, 125);
			this.extendedPanelFragments.TabIndex = 23;
			// 
			// labelFragmentCount
			// 
			this.labelFragmentCount.AutoSize = true;
			this.labelFragmentCount.Location = new System.Drawing.Point(122, 18);
			this.labelFragmentCount.Name = "labelFragmentCount";
			this.labelFragmentCount.Size = new System.Drawing.Size(101, 13);
			this.labelFragmentCount.TabIndex = 24;
			this.labelFragmentCount.Text = "labelFragmentCount";
			// 
			// listViewFragments
			// 
			this.listViewFragments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewFragments.BackColor = System.Drawing.SystemColors.Control;
			this.listViewFragments.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1CommandHolder1.SetC1ContextMenu(this.listViewFragments, this.c1ContextMenuFragments);
			this.listViewFragments.Location = new System.Drawing.Point(16, 40);
			this.listViewFragments.MultiSelect = false;
			this.listViewFragments.Name = "listViewFragments";
			this.listViewFragments.Size = new System.Drawing.Size(298, 77);
			this.listViewFragments.TabIndex = 23;
			this.listViewFragments.UseCompatibleStateImageBehavior = false;
			this.listViewFragments.View = System.Windows.Forms.View.List;
			this.listViewFragments.SelectedIndexChanged += new System.EventHandler(this.listViewFragments_SelectedIndexChanged);
			// 
			// labelFragmentsTitle
			// 
			this.labelFragmentsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFragmentsTitle.Location = new System.Drawing.Point(16, 16);
			this.labelFragmentsTitle.Name = "labelFragmentsTitle";
			this.labelFragmentsTitle.Size = new System.Drawing.Size(100, 23);
			this.labelFragmentsTitle.TabIndex = 20;
			this.labelFragmentsTitle.Text = "Fragments";
			// 
			// panelWarning
			// 
			this.panelWarning.Controls.Add(this.labelWarningInfo);
			this.panelWarning.Controls.Add(this.pictureBoxWarning);
			this.panelWarning.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelWarning.Location = new System.Drawing.Point(0, 0);
			this.panelWarning.Name = "panelWarning";
			this.panelWarning.Size = new System.Drawing.Size(349, 56);
			this.panelWarning.TabIndex = 24;
			this.panelWarning.Visible = false;
			// 
			// labelWarningInfo
			// 
			this.labelWarningInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelWarningInfo.Location = new System.Drawing.Point(71, 3);
			this.labelWarningInfo.Name = "labelWarningInfo";
			this.labelWarningInfo.Size = new System.Drawing.Size(275, 50);
			this.labelWarningInfo.TabIndex = 25;
			this.labelWarningInfo.Text = "Some parts of the layout are hidden, which can affect the number of attach points" +
				" and fragments shown.";
			this.labelWarningInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBoxWarning
			// 
			this.pictureBoxWarning.Image = SimLink.Properties.Resources.Warning;
			this.pictureBoxWarning.Location = new System.Drawing.Point(13, 3);
			this.pictureBoxWarning.Name = "pictureBoxWarning";
			this.pictureBoxWarning.Size = new System.Drawing.Size(52, 50);
			this.pictureBoxWarning.TabIndex = 0;
			this.pictureBoxWarning.TabStop = false;
			// 
			// panelAttach
			// 
			this.panelAttach.Controls.Add(this.extendedPanelAttach);
			this.panelAttach.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAttach.Location = new System.Drawing.Point(0, 56);
			this.panelAttach.Name = "panelAttach";
			this.panelAttach.Size = new System.Drawing.Size(349, 217);
			this.panelAttach.TabIndex = 24;
			// 
			// panelFragment
			// 
			this.panelFragment.Controls.Add(this.extendedPanelFragments);
			this.panelFragment.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelFragment.Location = new System.Drawing.Point(0, 273);
			this.panelFragment.Name = "panelFragment";
			this.panelFragment.Size = new System.Drawing.Size(349, 141);
			this.panelFragment.TabIndex = 24;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonAccept);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 414);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(349, 43);
			this.panelButtons.TabIndex = 24;
			// 
			// c1ContextMenuFragments
			// 
			this.c1ContextMenuFragments.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkZoomTo});
			this.c1ContextMenuFragments.Name = "c1ContextMenuFragments";
			this.c1ContextMenuFragments.ShortcutText = "";
			this.c1ContextMenuFragments.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
			// 
			// c1CommandZoomToFragment
			// 
			this.c1CommandZoomToFragment.Name = "c1CommandZoomToFragment";
			this.c1CommandZoomToFragment.ShortcutText = "";
			this.c1CommandZoomToFragment.Text = "Zoom to";
			this.c1CommandZoomToFragment.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandZoomToFragment_Click);
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuFragments);
			this.c1CommandHolder1.Commands.Add(this.c1CommandZoomToFragment);
			this.c1CommandHolder1.Owner = this;
			// 
			// c1CommandLinkZoomTo
			// 
			this.c1CommandLinkZoomTo.Command = this.c1CommandZoomToFragment;
			// 
			// AttachControl
			// 
			this.Controls.Add(this.panelAttach);
			this.Controls.Add(this.panelFragment);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.panelWarning);
			this.Name = "AttachControl";
			this.Size = new System.Drawing.Size(349, 457);
			((System.ComponentModel.ISupportInitialize)(this.textBoxAttachValue)).EndInit();
			this.extendedPanelAttach.ResumeLayout(false);
			this.extendedPanelAttach.PerformLayout();
			this.extendedPanelFragments.ResumeLayout(false);
			this.extendedPanelFragments.PerformLayout();
			this.panelWarning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
			this.panelAttach.ResumeLayout(false);
			this.panelFragment.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Public methods

		#region Implemented Methods
		/// <summary>
		/// Passes true to report acceptance. Because the field is nulled first, whichever of Accept
		/// or Cancel runs first sends the only AttachLines event.
		/// </summary>
		public void Accept() {
			// Set the reference to eventmanager to null, so no more events will be sent out through this component
			if(this.eventManager != null) {
				ActionListener temp = this.eventManager;
				this.eventManager = null;
				// Call the eventmanager directly for the last time
				temp.ActionPerformed(CommandsAndStates.AttachLines, true);
			}
		}

		/// <summary>
		/// Same as Accept but passes false; calls after the listener is dropped do nothing.
		/// </summary>
		public void Cancel() {
			// Set the reference to eventmanager to null, so no more events will be sent out through this component
			if(this.eventManager != null) {
				ActionListener temp = this.eventManager;
				this.eventManager = null;
				// Call the eventmanager directly for the last time
				temp.ActionPerformed(CommandsAndStates.AttachLines, false);
			}
		}
		
		
		/// <summary>
		/// Gets the distance.
		/// </summary>
		/// <returns></returns>
		public double GetDistance() {
			// Reads the displayed text rather than Value, using the current culture. Any parse
			// failure, including empty text, gives 0 instead of an exception.
			try{
				double value = Convert.ToDouble(this.textBoxAttachValue.Text);
				return value;
			} catch (Exception){ }
			return 0; 
		}
		
		/// <summary>
		/// Gets the gaps to show.
		/// </summary>
		/// <returns></returns>
		public bool[] GetDrawingGaps() {
			// Returns null if no gap has been ticked since the last SetDrawingGaps.
			return checkedGaps;
		}
		
		
		/// <summary>
		/// Gets the attach mode.
		/// </summary>
		/// <returns></returns>
		public AttachMode GetAttachMode() {
			// The box is ticked by default, so KEY is the default mode; unticking it gives AREA.
			if (!checkBoxEndPointsOnly.Checked) {
				return AttachMode.AREA;
			} else {
				return AttachMode.KEY;
			}
		}

		/// <summary>
		/// Sets the drawing fragments.
		/// </summary>
		/// <param name="fragments">The fragments.</param>
		public void SetDrawingFragments(ArrayList fragments) {
			// The list is rebuilt with no selection, so Zoom to stays off until a fragment is
			// selected again. Labels: 0 gives "(none)", 1 gives "(1 item)", 3 gives "(3 items)".
			listViewFragments.Clear();
			c1CommandZoomToFragment.Enabled = false;
			int count = fragments.Count;
			switch (count) {
				case 0:
					labelFragmentCount.Text = "(none)";
					break;
				case 1:
					labelFragmentCount.Text = "(" + count + " item)";
					break;
				default:
					labelFragmentCount.Text = "(" + count + " items)";
					break;
			}
			VectorTransforms vt = VectorSpace.LinearAlgebra();
			for (int n = 0; n < count; n++) {
				// Each element must be a Section, or the cast throws. A length of 12.3456 is
				// rounded to 12.35 and shown as "Area 1, 12.35m", with numbering starting at 1.
				double length = vt.Round(((Section) fragments[n]).GetLength(), 2);
				this.listViewFragments.Items.Add("Area " + (n + 1) + ", " + length + "m");
			}
		}

		/// <summary>
		/// Sets the attach points to show.
		/// </summary>
		/// <param name="keyPoints">The key points.</param>
		public void SetDrawingGaps(ArrayList keyPoints) {
			// Select all is unticked while disabled so its CheckedChanged handler skips
			// CheckAllGaps and does not tick every new row.
			if (checkBoxAttach.Checked) {
				this.checkBoxAttach.Enabled = false;
				this.checkBoxAttach.Checked = false;
				this.checkBoxAttach.Enabled = true;
			}
			listViewKeyPoints.Clear();
			int count = keyPoints.Count;
			VectorTransforms vt = VectorSpace.LinearAlgebra();
			for (int n = 0; n < count; n++) {
				// Vertices are skipped and every other entry is cast to Edge. For [Vertex, Edge,
				// Edge], row 0 is entry 1 and row 1 is entry 2.
				if (!(keyPoints[n] is Vertex)) {
					Edge graph = (Edge)keyPoints[n];
					double length = vt.Round(graph.AbsoluteLength, 4);
					string s = graph.Begin.Handle + " -> " + graph.End.Handle + ", " + length + "m";
					ListViewItem item = new ListViewItem(s);
					this.listViewKeyPoints.Items.Add(item);
				}
			}
			// The count is taken from the rows added, so the label counts edges only.
			count = listViewKeyPoints.Items.Count;
			// Old flags no longer match the new rows, so they are discarded.
			checkedGaps = null;
			switch (count) {
				case 0:
					labelGapCount.Text = "(none)";
					break;
				case 1:
					labelGapCount.Text = "(" + count + " item)";
					break;
				default:
					labelGapCount.Text = "(" + count + " items)";
					break;
			}
		}

		/// <summary>
		/// Sets the warning.
		/// </summary>
		/// <param name="invisibleParts">if set to <c>true</c> [invisible parts].</param>
		public void SetWarning(bool invisibleParts) {
			// The warning panel is docked at the top and pushes the other panels down while shown.
			panelWarning.Visible = invisibleParts;
		}
		

		/// <summary>
		/// Resumes this instance.
		/// </summary>
		public void Resume() {
			// Sends AttachChanged again only while a listener is still held.
			if (eventManager != null) {
				eventManager.ActionPerformed(CommandsAndStates.AttachChanged);
			}
		}
		#endregion
		#endregion
		#region Private methods
		/// <summary>
		/// Checks the gaps.
		/// </summary>
		/// <param name="keypointIndex">Index of the keypoint.</param>
		/// <param name="selected">if set to <c>true</c> [selected].</param>
		private void CheckGap(int keypointIndex, bool selected) {
			// ItemCheck fires before the item's Checked changes, so the row states are copied
			// first and the changing row is then overwritten with its new value.
			int count = listViewKeyPoints.Items.Count;
			checkedGaps = new bool[count];
			for (int n = 0; n < count; n++) {
				checkedGaps[n] = listViewKeyPoints.Items[n].Checked;
			}
			checkedGaps[keypointIndex] = selected;
			// Unticks Select all without running CheckAllGaps, since not every gap is ticked any
			// more.
			if (checkBoxAttach.Checked) {
				this.checkBoxAttach.Enabled = false;
				this.checkBoxAttach.Checked = false;
				this.checkBoxAttach.Enabled = true;
			}
			eventManager.ActionPerformed(CommandsAndStates.AttachChanged);
		}

		/// <summary>
		/// Checks the gaps.
		/// </summary>
		/// <param name="selected">if set to <c>true</c> [selected].</param>
		private void CheckAllGaps(bool selected) {
			// The list is disabled while the rows are set, so its ItemCheck handler skips CheckGap
			// for each row. Only one AttachChanged is sent, at the end.
			int count = listViewKeyPoints.Items.Count;
			checkedGaps = new bool[count];
			listViewKeyPoints.Enabled = false;
			for (int n = 0; n < count; n++) {
				listViewKeyPoints.Items[n].Checked = selected;
				checkedGaps[n] = selected;
			}
			listViewKeyPoints.Enabled = true;
			eventManager.ActionPerformed(CommandsAndStates.AttachChanged);
		}
		
		
		/// <summary>
		/// Clears the key points.
		/// </summary>
		private void ClearKeyPoints() {
			listViewKeyPoints.Clear();
		}
		
		/// <summary>
		/// Clears the selected.
		/// </summary>
		private void ClearSelected() {
			int count = listViewKeyPoints.Items.Count;
			// Walks backwards so that RemoveAt does not shift rows that have not been visited yet.
			for (int n = count - 1; n >= 0; n--) {
				if (this.listViewKeyPoints.Items[n].Checked) {
					this.listViewKeyPoints.Items.RemoveAt(n);
				}
			}
		}

		/// <summary>
		/// Resets the form to its default dialog state.
		/// </summary>
		private void Reset() {
			this.textBoxAttachValue.Value = 1.0;
			this.textBoxAttachValue.ForeColor = Color.Black;
			this.listViewKeyPoints.Clear();
		}
		
		/// <summary>
		/// Selects the fragment
		/// </summary>
		/// <param name="selected">index of the selected item (&lt;0, if no item).</param>
		private void SelectFragment(int selected) {
			eventManager.ActionPerformed(CommandsAndStates.AttachChanged, selected);
		}
		
		/// <summary>
		/// Selects the gap.
		/// </summary>
		/// <param name="selected">index of the selected item (&lt;0, if no item).</param>
		private void SelectGap(int selected) {
			eventManager.ActionPerformed(CommandsAndStates.SelectDrawingGap, selected);
		}
		
		/// <summary>
		/// Updates the display.
		/// </summary>
		private void UpdateDisplay() {
			// Text that cannot be parsed leaves value at 0, which passes the range check.
			double value = 0;
			try{
				value = Convert.ToDouble(this.textBoxAttachValue.Text);
			} catch (Exception){}
			// The accepted range is 0 to 50 inclusive. A value of 50 is sent; 50.1 shows the error
			// and the text stays red.
			if (value >= 0 && value <= 50) {
				eventManager.ActionPerformed(CommandsAndStates.AttachChanged);
				this.textBoxAttachValue.ForeColor = Color.Black;
			} else {
				MessageBox.Show("Wrong value. Correct distance is in the range 0 - 50 meters! Change it, please!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the color of the panel back.
		/// </summary>
		/// <value>The color of the panel back.</value>
		public System.Drawing.Color PanelBackColor {
			get { return this.extendedPanelAttach.BackColor; }
			// The setter colours both panels and both lists; the getter reads only the attachment
			// panel.
			set { this.extendedPanelAttach.BackColor = value; this.listViewKeyPoints.BackColor = value; this.extendedPanelFragments.BackColor = value; this.listViewFragments.BackColor = value; }
		}

		/// <summary>
		/// Gets or sets the corner style of the panels.
		/// </summary>
		/// <value>The corner style of the panels.</value>
		public ExtendedPanel.CornerStyle PanelCornerStyle {
			get { return this.extendedPanelAttach.CornerStyle; }
			set { this.extendedPanelAttach.CornerStyle = value; this.extendedPanelFragments.CornerStyle = value;}
		}

		#endregion

		#region Events
		private void buttonAccept_Click(object sender, System.EventArgs e) {
			Accept();
		}

		public void buttonCancel_Click(object sender, System.EventArgs e) {
			Cancel();
		}

		private void ClearSelected(object sender, System.EventArgs e) {
			ClearSelected();
		}		
		

		private void listViewKeyPoints_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e) {
			// Skipped while CheckAllGaps has the list disabled, so setting every row does not run
			// CheckGap once per row.
			if (((System.Windows.Forms.ListView)sender).Enabled) CheckGap(e.Index, e.NewValue == System.Windows.Forms.CheckState.Checked);
		}

		private void checkBoxAttach_CheckedChanged(object sender, System.EventArgs e) {
			// Skipped while SetDrawingGaps or CheckGap untick the box with it disabled.
			if (((System.Windows.Forms.CheckBox)sender).Enabled) CheckAllGaps(((System.Windows.Forms.CheckBox)sender).Checked);
		}

		private void listViewFragments_SelectedIndexChanged(object sender, System.EventArgs e) {
			// MultiSelect is off, so there is at most one index. Zoom to is on only while a
			// fragment is selected, and -1 reports no selection.
			if (listViewFragments.SelectedIndices.Count > 0) {
				c1CommandZoomToFragment.Enabled = true;
				SelectFragment(listViewFragments.SelectedIndices[0]);
			} else {
				c1CommandZoomToFragment.Enabled = false;
				SelectFragment(-1);
			}
		}
		
		private void listViewKeyPoints_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Sends the row index, which counts edges only, or -1 when nothing is selected.
			if (listViewKeyPoints.SelectedIndices.Count > 0) {
				SelectGap(listViewKeyPoints.SelectedIndices[0]);
			} else {
				SelectGap(-1);
			}
		}
		
		
		/// <summary>
		/// closes the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
		private void Close(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Escape cancels and Enter accepts; every other key is ignored.
			switch (Char.ToUpper(e.KeyChar)) {
				case (char) Keys.Escape:
					Cancel();
					break;
				case (char) Keys.Enter:
					Accept();
					break;
			}
		}
		
		/// <summary>
		/// Resumes the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void Resume(object sender, System.EventArgs e) {
			Resume();
		}

		/// <summary>
		/// Mouses the entered.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void MouseEntered(object sender, System.EventArgs e) {
			this.Focus();
		}
		

		private void textBoxAttachValue_TextChanged(object sender, System.EventArgs e) {
			this.textBoxAttachValue.ForeColor = Color.Red;
		}

		private void btnRefresh_Click(object sender, System.EventArgs e) {
			this.UpdateDisplay();
		}

		public void OnSizeChanged(object sender, System.EventArgs e) {
			// Keeps the parent form at least 298 by 400. For example, 250 by 500 becomes 298 by
			// 500.
			if (this.ParentForm.Size.Width < 298 || this.ParentForm.Size.Height < 400) {
				this.ParentForm.Size = new Size(Math.Max(this.ParentForm.Size.Width, 298), Math.Max(this.ParentForm.Size.Height, 400));
			}
		}

		private void checkBoxEndPointsOnly_CheckedChanged(object sender, System.EventArgs e) {
			// Changing the mode runs the same range check and notification as Refresh.
			UpdateDisplay();
		}

		private void c1CommandZoomToFragment_Click(object sender, C1.Win.C1Command.ClickEventArgs e) {
			// Sends no index with the event; the command is enabled only while a fragment is
			// selected.
			eventManager.ActionPerformed(CommandsAndStates.ZoomSelect);
		}
		#endregion
		#endregion
	}

}
