/*
 * Edits a Grid object through a settings panel. ShowGrid, reached through Open, keeps the passed
 * grid as currentGrid, stores a binary clone as backupGrid and fills the check boxes and numeric
 * fields from it. User edits go from the control event handlers through typed helpers into
 * currentGrid, and each is followed by Apply, which raises the ShowGrid command so the display
 * redraws. The helpers write to currentGrid only while IsEnabled() is true, and the code that
 * fills the controls runs between Disable() and Enable(), so the change events it raises are kept
 * apart from real edits. Accept saves currentGrid to the graphic settings, while Cancel and Reset
 * copy values back from backupGrid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Implements DualBackgroundControl by forwarding PanelBackColor and PanelCornerStyle to
	/// extendedPanel1, which hosts every other child control.
	/// </summary>
	public class GridControl : SettingsControl,DualBackgroundControl
	{
        Panel panelGridProperties;
        Panel panelGridValues;
        CheckBox checkBoxLeft;
        CheckBox checkBoxBack;
        CheckBox checkBoxBottom;
        CheckBox checkBoxAutoAdjust;
        Button buttonReset;
        C1.Win.C1Input.C1NumericEdit textBoxGroundLevel;
        C1.Win.C1Input.C1NumericEdit textBoxGridLines;
        C1.Win.C1Input.C1NumericEdit textBoxGridSize;
        Label labelGridLines;
        Label labelGroundLevel;
        Label labelGridSize;
        CheckBox checkBoxGrid;
        ExtendedPanel.ExtendedPanel extendedPanel1;
        Button buttonColour;
        Label labelGridOptions;

        /// <summary>
        /// Snapshot made by ShowGrid with Cloning.BinaryClone. Cancel and Reset read from it, so it
        /// must be a separate object and not a second reference to currentGrid.
        /// </summary>
        Grid backupGrid;
        /// <summary>
        /// The grid being edited, shared with whoever called Open. Edits go straight into it, so
        /// the display follows them before Accept or Cancel. It is null until ShowGrid runs, and
        /// most members dereference it.
        /// </summary>
        Grid currentGrid;

        private System.ComponentModel.Container components = null;

        public GridControl()
		{
			//This call is required by the Win Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

		}
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxGrid = new System.Windows.Forms.CheckBox();
            this.panelGridProperties = new System.Windows.Forms.Panel();
            this.checkBoxLeft = new System.Windows.Forms.CheckBox();
            this.checkBoxBack = new System.Windows.Forms.CheckBox();
            this.checkBoxBottom = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoAdjust = new System.Windows.Forms.CheckBox();
            this.panelGridValues = new System.Windows.Forms.Panel();
            this.textBoxGroundLevel = new C1.Win.C1Input.C1NumericEdit();
            this.labelGroundLevel = new System.Windows.Forms.Label();
            this.textBoxGridLines = new C1.Win.C1Input.C1NumericEdit();
            this.labelGridLines = new System.Windows.Forms.Label();
            this.textBoxGridSize = new C1.Win.C1Input.C1NumericEdit();
            this.labelGridSize = new System.Windows.Forms.Label();
            this.buttonReset = new System.Windows.Forms.Button();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.buttonColour = new System.Windows.Forms.Button();
            this.labelGridOptions = new System.Windows.Forms.Label();
            this.panelGridProperties.SuspendLayout();
            this.panelGridValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGroundLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridSize)).BeginInit();
            this.extendedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxGrid
            // 
            this.checkBoxGrid.Location = new System.Drawing.Point(20, 40);
            this.checkBoxGrid.Name = "checkBoxGrid";
            this.checkBoxGrid.Size = new System.Drawing.Size(168, 24);
            this.checkBoxGrid.TabIndex = 7;
            this.checkBoxGrid.Text = "Visible background grid";
            this.checkBoxGrid.CheckedChanged += new System.EventHandler(this.SetVisible);
            // 
            // panelGridProperties
            // 
            this.panelGridProperties.Controls.Add(this.checkBoxLeft);
            this.panelGridProperties.Controls.Add(this.checkBoxBack);
            this.panelGridProperties.Controls.Add(this.checkBoxBottom);
            this.panelGridProperties.Enabled = false;
            this.panelGridProperties.Location = new System.Drawing.Point(32, 64);
            this.panelGridProperties.Name = "panelGridProperties";
            this.panelGridProperties.Size = new System.Drawing.Size(224, 56);
            this.panelGridProperties.TabIndex = 7;
            // 
            // checkBoxLeft
            // 
            this.checkBoxLeft.Location = new System.Drawing.Point(120, 32);
            this.checkBoxLeft.Name = "checkBoxLeft";
            this.checkBoxLeft.Size = new System.Drawing.Size(88, 24);
            this.checkBoxLeft.TabIndex = 14;
            this.checkBoxLeft.Text = "Left";
            this.checkBoxLeft.CheckedChanged += new System.EventHandler(this.ShowGridPlaneLeft);
            // 
            // checkBoxBack
            // 
            this.checkBoxBack.Location = new System.Drawing.Point(16, 8);
            this.checkBoxBack.Name = "checkBoxBack";
            this.checkBoxBack.Size = new System.Drawing.Size(88, 24);
            this.checkBoxBack.TabIndex = 15;
            this.checkBoxBack.Text = "Behind";
            this.checkBoxBack.CheckedChanged += new System.EventHandler(this.ShowGridPlaneBack);
            // 
            // checkBoxBottom
            // 
            this.checkBoxBottom.Location = new System.Drawing.Point(120, 8);
            this.checkBoxBottom.Name = "checkBoxBottom";
            this.checkBoxBottom.Size = new System.Drawing.Size(88, 24);
            this.checkBoxBottom.TabIndex = 16;
            this.checkBoxBottom.Text = "Below";
            this.checkBoxBottom.CheckedChanged += new System.EventHandler(this.ShowGridPlaneBottom);
            // 
            // checkBoxAutoAdjust
            // 
            this.checkBoxAutoAdjust.Location = new System.Drawing.Point(20, 128);
            this.checkBoxAutoAdjust.Name = "checkBoxAutoAdjust";
            this.checkBoxAutoAdjust.Size = new System.Drawing.Size(168, 24);
            this.checkBoxAutoAdjust.TabIndex = 5;
            this.checkBoxAutoAdjust.Text = "Adjust gridsize automatically";
            this.checkBoxAutoAdjust.CheckedChanged += new System.EventHandler(this.SetAutoAdjust);
            // 
            // panelGridValues
            // 
            this.panelGridValues.Controls.Add(this.textBoxGroundLevel);
            this.panelGridValues.Controls.Add(this.textBoxGridLines);
            this.panelGridValues.Controls.Add(this.textBoxGridSize);
            this.panelGridValues.Controls.Add(this.labelGridLines);
            this.panelGridValues.Controls.Add(this.labelGroundLevel);
            this.panelGridValues.Controls.Add(this.labelGridSize);
            this.panelGridValues.Controls.Add(this.buttonReset);
            this.panelGridValues.Location = new System.Drawing.Point(32, 152);
            this.panelGridValues.Name = "panelGridValues";
            this.panelGridValues.Size = new System.Drawing.Size(224, 120);
            this.panelGridValues.TabIndex = 5;
            // 
            // textBoxGroundLevel
            // 
            this.textBoxGroundLevel.CustomFormat = null;
            this.textBoxGroundLevel.DataType = typeof(double);
            this.textBoxGroundLevel.Label = this.labelGroundLevel;
            this.textBoxGroundLevel.Location = new System.Drawing.Point(120, 56);
            this.textBoxGroundLevel.Name = "textBoxGroundLevel";
            this.textBoxGroundLevel.Size = new System.Drawing.Size(96, 20);
            this.textBoxGroundLevel.TabIndex = 16;
            this.textBoxGroundLevel.Tag = null;
            this.textBoxGroundLevel.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGroundLevel.TextChanged += new System.EventHandler(this.SetGroundLevel);
            // 
            // labelGroundLevel
            // 
            this.labelGroundLevel.AutoSize = true;
            this.labelGroundLevel.Location = new System.Drawing.Point(8, 56);
            this.labelGroundLevel.Name = "labelGroundLevel";
            this.labelGroundLevel.Size = new System.Drawing.Size(94, 13);
            this.labelGroundLevel.TabIndex = 13;
            this.labelGroundLevel.Text = "Grid display depth:";
            this.labelGroundLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxGridLines
            // 
            this.textBoxGridLines.CustomFormat = null;
            this.textBoxGridLines.DataType = typeof(int);
            this.textBoxGridLines.Label = this.labelGridLines;
            this.textBoxGridLines.Location = new System.Drawing.Point(120, 32);
            this.textBoxGridLines.Name = "textBoxGridLines";
            this.textBoxGridLines.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxGridLines.Size = new System.Drawing.Size(96, 20);
            this.textBoxGridLines.TabIndex = 15;
            this.textBoxGridLines.Tag = null;
            this.textBoxGridLines.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGridLines.TextChanged += new System.EventHandler(this.SetGridLineInterval);
            // 
            // labelGridLines
            // 
            this.labelGridLines.AutoSize = true;
            this.labelGridLines.Location = new System.Drawing.Point(8, 32);
            this.labelGridLines.Name = "labelGridLines";
            this.labelGridLines.Size = new System.Drawing.Size(67, 13);
            this.labelGridLines.TabIndex = 11;
            this.labelGridLines.Text = "Line interval:";
            this.labelGridLines.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxGridSize
            // 
            this.textBoxGridSize.CustomFormat = null;
            this.textBoxGridSize.DataType = typeof(int);
            this.textBoxGridSize.Label = this.labelGridSize;
            this.textBoxGridSize.Location = new System.Drawing.Point(120, 8);
            this.textBoxGridSize.Name = "textBoxGridSize";
            this.textBoxGridSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxGridSize.Size = new System.Drawing.Size(96, 20);
            this.textBoxGridSize.TabIndex = 14;
            this.textBoxGridSize.Tag = null;
            this.textBoxGridSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGridSize.TextChanged += new System.EventHandler(this.SetGridSize);
            // 
            // labelGridSize
            // 
            this.labelGridSize.AutoSize = true;
            this.labelGridSize.Location = new System.Drawing.Point(8, 8);
            this.labelGridSize.Name = "labelGridSize";
            this.labelGridSize.Size = new System.Drawing.Size(75, 13);
            this.labelGridSize.TabIndex = 9;
            this.labelGridSize.Text = "Total grid size:";
            this.labelGridSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(132, 88);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 8;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.Reset);
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.buttonColour);
            this.extendedPanel1.Controls.Add(this.labelGridOptions);
            this.extendedPanel1.Controls.Add(this.checkBoxGrid);
            this.extendedPanel1.Controls.Add(this.panelGridProperties);
            this.extendedPanel1.Controls.Add(this.panelGridValues);
            this.extendedPanel1.Controls.Add(this.checkBoxAutoAdjust);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(16, 16);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(264, 280);
            this.extendedPanel1.TabIndex = 2;
            // 
            // buttonColour
            // 
            this.buttonColour.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonColour.Location = new System.Drawing.Point(24, 240);
            this.buttonColour.Name = "buttonColour";
            this.buttonColour.Size = new System.Drawing.Size(75, 23);
            this.buttonColour.TabIndex = 9;
            this.buttonColour.Text = "Colour";
            this.buttonColour.Click += new System.EventHandler(this.SetColour);
            // 
            // labelGridOptions
            // 
            this.labelGridOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.labelGridOptions.Location = new System.Drawing.Point(16, 16);
            this.labelGridOptions.Name = "labelGridOptions";
            this.labelGridOptions.Size = new System.Drawing.Size(100, 23);
            this.labelGridOptions.TabIndex = 8;
            this.labelGridOptions.Text = "Grid options";
            // 
            // GridControl
            // 
            this.Controls.Add(this.extendedPanel1);
            this.Name = "GridControl";
            this.panelGridProperties.ResumeLayout(false);
            this.panelGridValues.ResumeLayout(false);
            this.panelGridValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGroundLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridSize)).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Object control

        /// <summary>
        /// Save the current settings
        /// </summary>
        public override void Accept()
        {
            // Each colour float becomes its four BitConverter bytes, in the machine's byte order,
            // placed one after another. With four floats the array holds 16 bytes, and float 2
            // fills bytes 8 to 11.
            float[] colourFloats = currentGrid.GetColour();
            byte[] colourBytes = new byte[colourFloats.Length * 4];

            for (int i = 0; i < colourFloats.Length; i++)
            {
                byte[] bytes = BitConverter.GetBytes(colourFloats[i]);

                for (int j = 0; j < 4; j++)
                {
                    colourBytes[i * 4 + j] = bytes[j];
                }
            }

            // The key-to-plane mapping matches the check boxes: ShowBack is XY, ShowBottom is YZ
            // and ShowLeft is XZ. The grid centre is not stored.
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowGrid", currentGrid.IsVisible());
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowBack", currentGrid.IsVisible(Projection.XY));
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowBottom", currentGrid.IsVisible(Projection.YZ));
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowLeft", currentGrid.IsVisible(Projection.XZ));
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "GridAuto", currentGrid.IsAutoSize());
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "GridSize", currentGrid.GetSize());
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "GridInterval", currentGrid.GetLineInterval());
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "GridGround", currentGrid.GetGround());
            SyvoLia.Core.Settings.SettingsRepository.Write(SettingseyNames.GraphicSettings, "GridColor", colourBytes);
        }

        /// <summary>
        /// Reset to last state
        /// </summary>
        public override void Cancel()
		{
            // Values are restored only while the control is enabled, but Apply redraws in every
            // case. Unlike Reset, this also restores visibility, auto-size, colour and centre. It
            // does not refresh the controls, so they keep showing the edited values.
            if (IsEnabled())
            {
                currentGrid.SetVisible(backupGrid.IsVisible());
                currentGrid.SetVisible(Projection.XY, backupGrid.IsVisible(Projection.XY));
                currentGrid.SetVisible(Projection.YZ, backupGrid.IsVisible(Projection.YZ));
                currentGrid.SetVisible(Projection.XZ, backupGrid.IsVisible(Projection.XZ));
                currentGrid.SetSize(backupGrid.IsAutoSize());
                currentGrid.SetSize(backupGrid.GetSize(), backupGrid.GetLineInterval());
                currentGrid.SetGround(backupGrid.GetGround());
                currentGrid.SetColour(backupGrid.GetColour());
                currentGrid.SetCentre(backupGrid.GetCentre());
            }

			Apply();
		}

        /// <summary>
        /// Apply new settings
        /// </summary>
        public override void Apply()
		{
            ShowGrid();
		}
        #endregion

        #region User interface

        /// <summary>
        /// Load object values
        /// </summary>
        public override void Open(object values)
        {
            // values must be a Grid; any other type makes the cast throw InvalidCastException.
            ShowGrid((Grid)values);
        }
        /// <summary>
        /// Close control
        /// </summary>
        public override void Close()
        {
            Close(CommandsAndStates.CloseGrid);
        }

        /// <summary>
        /// Load grid values and adapt GUI
        /// </summary>
        public void ShowGrid(Grid grid)
        {
            currentGrid = grid;
            // The clone is taken before any control is touched, so it records the grid exactly as
            // passed in.
            backupGrid = (Grid)Cloning.BinaryClone(grid);

            Disable();

            // While disabled, SetColour only repaints the button icon and leaves the grid alone.
            SetColour(Colour.FromRGBA(currentGrid.GetColour()));
            // This raises SetVisible, which has no IsEnabled guard. So even during loading it
            // enables the plane panel and fires the ShowGrid command with this flag.
            checkBoxGrid.Checked = currentGrid.IsVisible();
            checkBoxBack.Checked = currentGrid.IsVisible(Projection.XY);
            checkBoxBottom.Checked = currentGrid.IsVisible(Projection.YZ);
            checkBoxLeft.Checked = currentGrid.IsVisible(Projection.XZ);
            ShowPosition();
            // Set last. Its handler also enables or disables panelGridValues according to the
            // flag, even while the control is disabled.
            checkBoxAutoAdjust.Checked = currentGrid.IsAutoSize();

            Enable();
        }
        public void ToArgbToStringExample(PaintEventArgs e)
        {
            System.Drawing.Graphics graphics = e.Graphics;
            Color color = Color.FromArgb(0);

            // Array knownColorCount will hold all colors, that
            // are not system-colored, Grayscale or won't have G component

            KnownColor[] knownColorsCount = new KnownColor[167];
            int knownColorsFound = 0;

            // Walks KnownColor values from the first up to YellowGreen. It keeps those with
            // nonzero green, zero red and no system flag: Lime (0,255,0) qualifies, while Yellow
            // (255,255,0) does not.
            for (KnownColor index = 0; index <= KnownColor.YellowGreen; index++)
            {
                color = Color.FromKnownColor(index);

                // We don't want system colors
                if ((color.G != 0) && (color.R == 0) && (color.IsSystemColor == false))
                {
                    knownColorsCount[knownColorsFound++] = index;
                }
            }

            // The brush starts with the colour the scan ended on, and each swatch replaces it.
            SolidBrush knownColorsBrush = new SolidBrush(color);
            Font knownColorsFont = new Font("Arial", 9);
            int currentX = 40;
            int currentY = 40;

            // Each kept colour gets a 50x30 swatch with two captions beside it, one entry every 40
            // pixels down from (40,40).
            for (int index = 0; index < knownColorsFound; index++)
            {
                color = Color.FromKnownColor(knownColorsCount[index]);
                knownColorsBrush.Color = color;
                graphics.FillRectangle(knownColorsBrush, currentX, currentY, 50, 30);
                graphics.DrawString(color.ToString(), knownColorsFont,
                                Brushes.Black, currentX + 55, currentY);

                color = Color.FromArgb(color.ToArgb()); // cutting transparency and getting name, ARGB value
                graphics.DrawString(color.ToString(), knownColorsFont,
                                Brushes.Black, currentX + 55, currentY + 15);

                currentY += 40;
            }
        }
        #endregion

        #region object and GUI control

        /// <summary>
        /// Ignore new settings
        /// </summary>
        protected override void Reset()
        {
            // Restores only size, interval and ground level from backupGrid; visibility, colour
            // and centre keep their edited values.
            currentGrid.SetSize(backupGrid.GetSize(), backupGrid.GetLineInterval());
            currentGrid.SetGround(backupGrid.GetGround());

            // The fields are refreshed between Disable and Enable, so their TextChanged handlers
            // run without writing back into currentGrid.
            Disable();
            
            ShowPosition();
            
            Enable();

            Apply();
        }


        /// <summary>
        /// (De)activate autozoom
        /// </summary>

        private void SetAutoAdjust(bool auto)
        {
            if (IsEnabled())
            {
                currentGrid.SetSize(auto);

                // Turning auto on applies first so the grid's own sizing takes effect, then shows
                // the resulting size in the fields without feeding it back. Turning it off
                // recentres the grid on ViewPanel.GlobalViewOrigin and, through Reset, returns to
                // the backup size, interval and ground.
                if (auto)
                {
                    Apply();
                    Disable();
                    ShowPosition();
                    Enable();
                }
                else
                {
                    currentGrid.SetCentre(ViewPanel.GlobalViewOrigin);
                    Reset();
                }
            }

            panelGridValues.Enabled = !auto;                // gridsize fixed if autozoom off
        }

        /// <summary>
        /// Pick new active colour
        /// </summary>
        private void SetColour()
        {
            using (ColorDialog colourDialog = new ColorDialog())
            {
                // The dialog opens on the grid's current colour; cancelling the dialog changes
                // nothing.
                colourDialog.Color = Colour.FromRGBA(currentGrid.GetColour());

                if (colourDialog.ShowDialog() == DialogResult.OK)
                {
                    SetColour(colourDialog.Color);
                }
            }
        }

        private void SetColour(Color colour)
        {
            // Display
            if (IsEnabled())
            {
                currentGrid.SetColour(Colour.ToRGBA(colour));
                Apply();
            }

            // The icon is redrawn whether or not the grid changed. The 15x15 fill leaves the last
            // row and column of the 16x16 bitmap untouched. The old image is disposed only after
            // the new one is assigned.
            Bitmap icon = new Bitmap(16, 16);
            using (System.Drawing.Graphics icongraphics = System.Drawing.Graphics.FromImage(icon))
            using (Brush brush = new SolidBrush(colour))
            {
                icongraphics.FillRectangle(brush, 0, 0, 15, 15);
            }
            Image old = buttonColour.Image;
            buttonColour.Image = icon;
            if (old != null)
            {
                old.Dispose();
            }
            buttonColour.Refresh();
        }

        /// <summary>
	    /// Set new horizontal level
	    /// </summary>
        private void SetGround(double level)
        {
            if (IsEnabled())
            {
                currentGrid.SetGround(level);
            }

            // Apply runs even when the guard skipped the change, so a redraw always follows.
            Apply();
        }

        /// <summary>
        /// Set new gridsize
        /// </summary>
        private void SetSize(int size, int interval)
        {
            if (IsEnabled())
            {
                currentGrid.SetSize(size, interval);
            }

            Apply();
        }

        /// <summary>
        /// Grid visibility travels with the triggered command; currentGrid.SetVisible is not called
        /// here.
        /// </summary>
        private void SetVisible(bool visible)
        {
            panelGridProperties.Enabled = visible;
            Trigger(CommandsAndStates.ShowGrid, visible);
        }

        /// <summary>
        /// Display grid using the current settings
        /// </summary>
        private void ShowGrid()
        {
            // Trigger without a flag redraws using currentGrid's settings; this is all Apply does.
            Trigger(CommandsAndStates.ShowGrid);
        }
        private void ShowGridPlane(Projection plane, bool visible)
        {
            if (IsEnabled())
            {
                currentGrid.SetVisible(plane, visible);
            }

            Apply();
        }
        /// <summary>
        /// Display all grid properties
        /// </summary>
        private void ShowPosition()
        {
            // Setting Value can raise the fields' TextChanged handlers, which is why the callers
            // wrap this in Disable and Enable.
            textBoxGridSize.Value = currentGrid.GetSize();
            textBoxGridLines.Value = currentGrid.GetLineInterval();
            textBoxGroundLevel.Value = currentGrid.GetGround();
        }
        #endregion

        #region DualBackgroundControl Members

        /// <summary>
        /// Forwarded to extendedPanel1, which covers the control's visible area.
        /// </summary>
        public Color PanelBackColor
        {
            get { return this.extendedPanel1.BackColor; }
            set { this.extendedPanel1.BackColor = value; }
        }

        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return this.extendedPanel1.CornerStyle; }
            set { this.extendedPanel1.CornerStyle = value; }
        }

        #endregion

        #region Eventhandlers

        private void SetVisible(object sender, EventArgs e)
        {
            SetVisible(checkBoxGrid.Checked);
        }


        /// <summary>
        /// Behind maps to XY, Below to YZ and Left to XZ, matching the keys Accept writes.
        /// </summary>
        private void ShowGridPlaneBack(object sender, EventArgs e)
        {
            ShowGridPlane(Projection.XY, checkBoxBack.Checked);
        }

        private void ShowGridPlaneBottom(object sender, EventArgs e)
        {
            ShowGridPlane(Projection.YZ, checkBoxBottom.Checked);
        }

        private void ShowGridPlaneLeft(object sender, EventArgs e)
        {
            ShowGridPlane(Projection.XZ, checkBoxLeft.Checked);
        }




        /// <summary>
        /// Set "Autozoom"
        /// </summary>

        private void SetAutoAdjust(object sender, EventArgs e)
        {
            SetAutoAdjust(checkBoxAutoAdjust.Checked);
        }

  

        /// <summary>
        /// Set new gridsize
        /// </summary>
        private void SetGridSize(object sender, EventArgs e)
        {
            try
            {
                // TextChanged fires on each keystroke, so typing 25 applies 2 and then 25. Text
                // that does not parse, such as an empty field, throws and is ignored. Values below
                // 1 are dropped, and the current line interval is kept.
                int size = Convert.ToInt32(textBoxGridSize.Text);

                if (size >= 1)
                {
                    SetSize(size, currentGrid.GetLineInterval());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set new gridinterval
        /// </summary>
        private void SetGridLineInterval(object sender, EventArgs e)
        {
            try
            {
                // Same rules as the grid size handler, with the current size kept.
                int interval = Convert.ToInt32(textBoxGridLines.Text);

                if (interval >= 1)
                {
                    SetSize(currentGrid.GetSize(), interval);
                }
            }
            catch
            {
            }
        }


        /// <summary>
	    /// Set new horizontal level
	    /// </summary>
        private void SetGroundLevel(object sender, EventArgs e)
        {
            try
            {
                // Any text that parses as a double is accepted, including negative values; text
                // that does not parse is ignored.
                double level = Convert.ToDouble(textBoxGroundLevel.Text);
                SetGround(level);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pick new active colour
        /// </summary>
        private void SetColour(object sender, EventArgs e)
        {
            SetColour();
        }

        #endregion Eventhandlers
    }
}
