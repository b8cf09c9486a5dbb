/*
 * Edits a view's snap marker while the page is open: visibility, snapping to all points or only
 * section boundaries, size as a fixed width or a percent of height, and colour. Open or ShowSnap
 * must run first, since it stores the marker and takes the backup values every other method relies
 * on. Each edit goes straight to the marker and then to Apply, which triggers a repaint. Cancel
 * and Reset put the backup values back, and Accept stores the relative flag and size in the
 * settings repository.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLia.Core.Settings;

namespace Extensions
{
    public class SnapControl : SettingsControl, DualBackgroundControl
    {
        // The view's snap marker, and its settings when the page was opened
        private Snap snap;
        private bool backupVisible;
        private bool backupRelative;
        private double backupSize;
        private float[] backupColour;
        private System.ComponentModel.Container components = null;
        private ColourButton buttonColour;
        private System.Windows.Forms.CheckBox checkBoxVisible;
        private C1.Win.C1Input.C1NumericEdit textBoxPercent;
        private System.Windows.Forms.Label labelPercent;
        private C1.Win.C1Input.C1NumericEdit textBoxFixed;
        private System.Windows.Forms.Label labelFixed;
        private System.Windows.Forms.CheckBox checkBoxFixed;
        private System.Windows.Forms.CheckBox checkBoxPercent;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Label labelSnap;
        private System.Windows.Forms.RadioButton radioButtonSnapPoint;
        private System.Windows.Forms.RadioButton radioButtonSnapBoundary;
        private ExtendedPanel.ExtendedPanel extendedPanelSnap;
        private System.Windows.Forms.Panel panelSnapProperties;
        private System.Windows.Forms.Label labelBoundary;

        public SnapControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

      #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanelSnap = new ExtendedPanel.ExtendedPanel();
            this.buttonColour = new ColourButton();
            this.labelSnap = new System.Windows.Forms.Label();
            this.checkBoxVisible = new System.Windows.Forms.CheckBox();
            this.panelSnapProperties = new System.Windows.Forms.Panel();
            this.labelBoundary = new System.Windows.Forms.Label();
            this.radioButtonSnapBoundary = new System.Windows.Forms.RadioButton();
            this.radioButtonSnapPoint = new System.Windows.Forms.RadioButton();
            this.textBoxPercent = new C1.Win.C1Input.C1NumericEdit();
            this.labelPercent = new System.Windows.Forms.Label();
            this.textBoxFixed = new C1.Win.C1Input.C1NumericEdit();
            this.labelFixed = new System.Windows.Forms.Label();
            this.checkBoxFixed = new System.Windows.Forms.CheckBox();
            this.checkBoxPercent = new System.Windows.Forms.CheckBox();
            this.buttonReset = new System.Windows.Forms.Button();
            this.extendedPanelSnap.SuspendLayout();
            this.panelSnapProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).BeginInit();
            this.SuspendLayout();
            // 
            // extendedPanelSnap
            // 
            this.extendedPanelSnap.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelSnap.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelSnap.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelSnap.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelSnap.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelSnap.Controls.Add(this.buttonColour);
            this.extendedPanelSnap.Controls.Add(this.labelSnap);
            this.extendedPanelSnap.Controls.Add(this.checkBoxVisible);
            this.extendedPanelSnap.Controls.Add(this.panelSnapProperties);
            this.extendedPanelSnap.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelSnap.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelSnap.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelSnap.Name = "extendedPanelSnap";
            this.extendedPanelSnap.ShowCaption = false;
            this.extendedPanelSnap.Size = new System.Drawing.Size(264, 248);
            this.extendedPanelSnap.TabIndex = 8;
            // 
            // buttonColour
            // 
            this.buttonColour.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.buttonColour.Location = new System.Drawing.Point(24, 208);
            this.buttonColour.Name = "buttonColour";
            this.buttonColour.TabIndex = 14;
            this.buttonColour.Text = "Colour";
            this.buttonColour.Click += new System.EventHandler(this.SelectColour);
            // 
            // labelSnap
            // 
            this.labelSnap.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSnap.Location = new System.Drawing.Point(16, 16);
            this.labelSnap.Name = "labelSnap";
            this.labelSnap.TabIndex = 13;
            this.labelSnap.Text = "Snap options";
            // 
            // checkBoxVisible
            // 
            this.checkBoxVisible.Location = new System.Drawing.Point(24, 40);
            this.checkBoxVisible.Name = "checkBoxVisible";
            this.checkBoxVisible.Size = new System.Drawing.Size(168, 24);
            this.checkBoxVisible.TabIndex = 11;
            this.checkBoxVisible.Text = "Visible snap marker";
            this.checkBoxVisible.CheckedChanged += new System.EventHandler(this.SetVisible);
            // 
            // panelSnapProperties
            // 
            this.panelSnapProperties.Controls.Add(this.labelBoundary);
            this.panelSnapProperties.Controls.Add(this.radioButtonSnapBoundary);
            this.panelSnapProperties.Controls.Add(this.radioButtonSnapPoint);
            this.panelSnapProperties.Controls.Add(this.textBoxPercent);
            this.panelSnapProperties.Controls.Add(this.labelPercent);
            this.panelSnapProperties.Controls.Add(this.textBoxFixed);
            this.panelSnapProperties.Controls.Add(this.labelFixed);
            this.panelSnapProperties.Controls.Add(this.checkBoxFixed);
            this.panelSnapProperties.Controls.Add(this.checkBoxPercent);
            this.panelSnapProperties.Controls.Add(this.buttonReset);
            this.panelSnapProperties.Enabled = false;
            this.panelSnapProperties.Location = new System.Drawing.Point(40, 64);
            this.panelSnapProperties.Name = "panelSnapProperties";
            this.panelSnapProperties.Size = new System.Drawing.Size(216, 176);
            this.panelSnapProperties.TabIndex = 12;
            // 
            // labelBoundary
            // 
            this.labelBoundary.Location = new System.Drawing.Point(32, 56);
            this.labelBoundary.Name = "labelBoundary";
            this.labelBoundary.Size = new System.Drawing.Size(176, 23);
            this.labelBoundary.TabIndex = 23;
            this.labelBoundary.Text = "(including section endpoints)";
            // 
            // radioButtonSnapBoundary
            // 
            this.radioButtonSnapBoundary.Location = new System.Drawing.Point(16, 32);
            this.radioButtonSnapBoundary.Name = "radioButtonSnapBoundary";
            this.radioButtonSnapBoundary.Size = new System.Drawing.Size(192, 24);
            this.radioButtonSnapBoundary.TabIndex = 22;
            this.radioButtonSnapBoundary.Text = "Snap to section boundaries only";
            this.radioButtonSnapBoundary.CheckedChanged += new System.EventHandler(this.SetVisible);
            // 
            // radioButtonSnapPoint
            // 
            this.radioButtonSnapPoint.Checked = true;
            this.radioButtonSnapPoint.Location = new System.Drawing.Point(16, 8);
            this.radioButtonSnapPoint.Name = "radioButtonSnapPoint";
            this.radioButtonSnapPoint.Size = new System.Drawing.Size(192, 24);
            this.radioButtonSnapPoint.TabIndex = 21;
            this.radioButtonSnapPoint.TabStop = true;
            this.radioButtonSnapPoint.Text = "Snap to all points";
            // 
            // textBoxPercent
            // 
            this.textBoxPercent.DataType = typeof(double);
            this.textBoxPercent.Location = new System.Drawing.Point(40, 112);
            this.textBoxPercent.Name = "textBoxPercent";
            this.textBoxPercent.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, 100, false, true)});
            this.textBoxPercent.Size = new System.Drawing.Size(56, 20);
            this.textBoxPercent.TabIndex = 20;
            this.textBoxPercent.Tag = null;
            this.textBoxPercent.TrimStart = true;
            this.textBoxPercent.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxPercent.ValueChanged += new System.EventHandler(this.SetRelativeSize);
            // 
            // labelPercent
            // 
            this.labelPercent.Location = new System.Drawing.Point(96, 112);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(112, 24);
            this.labelPercent.TabIndex = 19;
            this.labelPercent.Text = "percent of height";
            this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxFixed
            // 
            this.textBoxFixed.DataType = typeof(double);
            this.textBoxFixed.Location = new System.Drawing.Point(40, 80);
            this.textBoxFixed.Name = "textBoxFixed";
            this.textBoxFixed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, false, true)});
            this.textBoxFixed.Size = new System.Drawing.Size(56, 20);
            this.textBoxFixed.TabIndex = 18;
            this.textBoxFixed.Tag = null;
            this.textBoxFixed.TrimStart = true;
            this.textBoxFixed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxFixed.ValueChanged += new System.EventHandler(this.SetFixedSize);
            // 
            // labelFixed
            // 
            this.labelFixed.Location = new System.Drawing.Point(96, 80);
            this.labelFixed.Name = "labelFixed";
            this.labelFixed.Size = new System.Drawing.Size(112, 24);
            this.labelFixed.TabIndex = 17;
            this.labelFixed.Text = "meters wide";
            this.labelFixed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxFixed
            // 
            this.checkBoxFixed.AutoCheck = false;
            this.checkBoxFixed.Location = new System.Drawing.Point(16, 80);
            this.checkBoxFixed.Name = "checkBoxFixed";
            this.checkBoxFixed.Size = new System.Drawing.Size(16, 24);
            this.checkBoxFixed.TabIndex = 15;
            this.checkBoxFixed.Click += new System.EventHandler(this.SelectFixedSize);
            // 
            // checkBoxPercent
            // 
            this.checkBoxPercent.AutoCheck = false;
            this.checkBoxPercent.Location = new System.Drawing.Point(16, 112);
            this.checkBoxPercent.Name = "checkBoxPercent";
            this.checkBoxPercent.Size = new System.Drawing.Size(16, 24);
            this.checkBoxPercent.TabIndex = 16;
            this.checkBoxPercent.Click += new System.EventHandler(this.SelectRelativeSize);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(128, 144);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.TabIndex = 8;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // SnapControl
            // 
            this.Controls.Add(this.extendedPanelSnap);
            this.Name = "SnapControl";
            this.Size = new System.Drawing.Size(296, 312);
            this.extendedPanelSnap.ResumeLayout(false);
            this.panelSnapProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region public methods
        /// <summary>
        /// Writes the two size values as the marker holds them now; the visibility and colour edits
        /// already sit on the marker itself.
        /// </summary>
        public override void Accept()
        {
            SettingsRepository.Write(SettingseyNames.GraphicSettings, "SnapRelative", snap.IsRelative());
            SettingsRepository.Write(SettingseyNames.GraphicSettings, "SnapSize", snap.GetSize());
        }

        /// <summary>
        /// The backup values are put back only while the page is enabled, but Apply runs and
        /// triggers a repaint in either case.
        /// </summary>
        public override void Cancel()
        {
            if (IsEnabled())
            {
                SetSize(backupRelative, backupSize);
                snap.SetColour(backupColour);
                // Assigning Checked raises CheckedChanged, which runs SetVisible and sends the
                // mouse trigger again with the restored state.
                if (checkBoxVisible.Checked != backupVisible)
                    checkBoxVisible.Checked = backupVisible;
            }
            Apply();
        }

        public override void Apply()
        {
            Trigger(CommandsAndStates.Repaint);
        }

        /// <summary>
        /// values must be a Snap, or the cast throws InvalidCastException.
        /// </summary>
        public override void Open(object values)
        {
            ShowSnap((Snap)values);
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Takes the backups before any control is touched. Disable and Enable bracket the updates,
        /// so ApplySize, which checks IsEnabled, ignores the value changes these updates raise.
        /// </summary>
        public void ShowSnap(Snap snap)
        {
            this.snap = snap;
            backupVisible = snap.IsVisible();
            backupRelative = snap.IsRelative();
            backupSize = snap.GetSize();
            backupColour = snap.GetColour();

            Disable();
            // This can raise CheckedChanged, and the SetVisible handler does not check IsEnabled,
            // so the mouse trigger may be sent here.
            checkBoxVisible.Checked = backupVisible;
            panelSnapProperties.Enabled = backupVisible;
            ShowSize();
            buttonColour.SetColour(Colour.FromRGBA(snap.GetColour()));
            Enable();
        }

        /// <summary>
        /// Restores only the size kind and value; colour and visibility keep their current state.
        /// </summary>
        protected override void Reset()
        {
            Disable();
            SetSize(backupRelative, backupSize);
            ShowSize();
            Enable();
            Apply();
        }

        private void SetColour()
        {
            if (buttonColour.ShowDialog() == DialogResult.OK)
            {
                snap.SetColour(Colour.ToRGBA(buttonColour.GetColour()));
                Apply();
            }
        }

        /// <summary>
        /// A relative size is a fraction of the view height. A fixed size is truncated to an int,
        /// so 2.7 becomes 2.
        /// </summary>
        private void SetSize(bool relative, double size)
        {
            if (relative)
                snap.SetRelativeSize(size);
            else
                snap.SetSize((int)size);
        }

        /// <summary>
        /// Takes the size typed into the box of the chosen kind: a percent of the view height
        /// above 0 and up to 100, or a fixed size above 0; an empty box changes nothing.
        /// </summary>
        private void ApplySize(bool relative)
        {
            // ShowSnap and Reset disable the page while they fill the boxes, and this check makes
            // those updates change nothing.
            if (IsEnabled())
            {
                object value = relative ? textBoxPercent.Value : textBoxFixed.Value;
                if (value is DBNull || value == null)
                    return;
                double size = Convert.ToDouble(value);
                if (size > 0 && (!relative || size <= 100))
                {
                    // A typed 25 percent becomes 0.25, while 0 or 150 is dropped without a
                    // message.
                    SetSize(relative, relative ? size / 100.0 : size);
                    Apply();
                }
            }
        }

        /// <summary>
        /// Turns the marker's fraction back into a percent, so 0.25 is shown as 25. Only the box
        /// for the active kind is filled and enabled.
        /// </summary>
        private void ShowSize()
        {
            bool relative = snap.IsRelative();
            checkBoxPercent.Checked = relative;
            textBoxPercent.Enabled = relative;
            checkBoxFixed.Checked = !relative;
            textBoxFixed.Enabled = !relative;
            if (relative)
                textBoxPercent.Value = snap.GetSize() * 100;
            else
                textBoxFixed.Value = snap.GetSize();
        }

        /// <summary>
        /// The visible marker is the snap tool: on, the marker follows the mouse to the nearest
        /// point, or to the nearest section boundary.
        /// </summary>
        private void SetVisible(bool visible)
        {
            panelSnapProperties.Enabled = visible;
            // The snap mode is read at the moment the marker is switched, so a change to the radio
            // buttons has to call this again to take effect.
            Trigger(radioButtonSnapBoundary.Checked ? CommandsAndStates.MoveMouseAttach : CommandsAndStates.MoveMouse, visible);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Forwarded to the inner extended panel and hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public Color PanelBackColor
        {
            get 
            {
                return this.extendedPanelSnap.BackColor;
            }
            set
            {
                this.extendedPanelSnap.BackColor = value;
            }
        }

        [
        Browsable(false)
        ]
        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return extendedPanelSnap.CornerStyle; }
            set { extendedPanelSnap.CornerStyle = value; }
        }

        #endregion

        #region event handlers
        private void SelectColour(object sender, EventArgs e)
        {
            SetColour();
        }

        private void SetVisible(object sender, EventArgs e)
        {
            // A change to the boundary radio button only matters while the marker is visible, but
            // unticking the check box itself must still send the off trigger.
            if (checkBoxVisible.Checked || sender == checkBoxVisible)
                SetVisible(checkBoxVisible.Checked);
        }

        private void SelectFixedSize(object sender, EventArgs e)
        {
            // AutoCheck is off, so a click doesn't toggle the box. A click on the box that is
            // already ticked does nothing, and these two boxes act as a radio pair.
            if (!((CheckBox)sender).Checked)
            {
                checkBoxFixed.Checked = textBoxFixed.Enabled = true;
                checkBoxPercent.Checked = textBoxPercent.Enabled = false;
                ApplySize(false);
            }
        }

        private void SelectRelativeSize(object sender, EventArgs e)
        {
            if (!((CheckBox)sender).Checked)
            {
                // Switching the kind applies whatever value the percent box already holds, if any.
                checkBoxPercent.Checked = textBoxPercent.Enabled = true;
                checkBoxFixed.Checked = textBoxFixed.Enabled = false;
                ApplySize(true);
            }
        }

        private void SetFixedSize(object sender, EventArgs e)
        {
            ApplySize(false);
        }

        private void SetRelativeSize(object sender, EventArgs e)
        {
            ApplySize(true);
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            Reset();
        }
        #endregion
    }
}
