/*
 * Keeps a vehicle's visualisation model and a set of numeric editors in sync in both directions.
 * Init stores the vehicle and view manager, registers this control with the manager, then fills
 * every editor from the model. The Update methods do that refresh with eventsEnabled cleared, so
 * writing an editor's value is not fed back into the model. Each ValueChanged handler writes one
 * model field while eventsEnabled is set, then asks the manager to repaint. The percent and metre
 * editors show one Scale value in two ways, so changing either refreshes the other.
 */
using SyvoLia.Baseclasses;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    public class VehiclePositionControl : UserControl, DualBackgroundControl
    {
        /// <summary>
        /// Names which size editor the user changed, so UpdateSize refreshes only the other one;
        /// Any refreshes both and also handles a vehicle without a size.
        /// </summary>
        public enum ResizeBy
        {
            Percentage,
            Meter,
            Any
        }

        /// <summary>
        /// Every editor reads from and writes to this vehicle's VisualisationModel.
        /// </summary>
        private MovingObject vehicle;
        private DevManager viewManager;
        /// <summary>
        /// False while the code itself writes to the editors, and every change handler checks it,
        /// so refreshes from the model are neither written back nor repainted; it starts false, so
        /// any change before Init is ignored.
        /// </summary>
        private bool eventsEnabled;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelViewingRotation;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingRZ;
        private System.Windows.Forms.Label labelViewingRZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingRX;
        private System.Windows.Forms.Label labelViewingRX;
        private System.Windows.Forms.Label labelViewingDisplacement;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDZ;
        private System.Windows.Forms.Label labelViewingDZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDY;
        private System.Windows.Forms.Label labelViewingDY;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDX;
        private System.Windows.Forms.Label labelViewingDX;
        private System.Windows.Forms.CheckBox checkBoxShowPivotPoint;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditScale;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.Label labelScalePercent;
        private System.Windows.Forms.Label labelLengthMeter;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditLength;
        private ExtendedPanel.ExtendedPanel extendedPanelPosition;

        /// <summary>
        /// Implemented explicitly so the colour goes to the inner panel rather than to the
        /// control's own background.
        /// </summary>
        Color DualBackgroundControl.PanelBackColor
        {
            get { return extendedPanelPosition.BackColor; }
            set { extendedPanelPosition.BackColor = value; }
        }

        ExtendedPanel.CornerStyle DualBackgroundControl.PanelCornerStyle
        {
            get { return extendedPanelPosition.CornerStyle; }
            set { extendedPanelPosition.CornerStyle = value; }
        }

        public VehiclePositionControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must run before any Update method or change handler, since all of them use vehicle and
        /// viewManager without a null check.
        /// </summary>
        public void Init(MovingObject vehicle, DevManager viewManager)
        {
            this.vehicle = vehicle;
            this.viewManager = viewManager;
            this.viewManager.VehiclePositionGUI = this;

            UpdateAngles();
            UpdateDisplacement();
            UpdateCheckBoxes();
            // Any is used here because it is the only case that hides the metre editor and its
            // label when the vehicle has no size.
            UpdateSize(ResizeBy.Any);
        }

        public void UpdateAngles()
        {
            this.eventsEnabled = false;
            this.c1NumericEditViewingRX.Value = this.vehicle.VisualisationModel.TiltAngle;
            this.c1NumericEditViewingRZ.Value = this.vehicle.VisualisationModel.RotationAngle;
            this.eventsEnabled = true;
        }

        public void UpdateDisplacement()
        {
            this.eventsEnabled = false;
            this.c1NumericEditViewingDX.Value = this.vehicle.VisualisationModel.Displacement.X;
            this.c1NumericEditViewingDY.Value = this.vehicle.VisualisationModel.Displacement.Y;
            this.c1NumericEditViewingDZ.Value = this.vehicle.VisualisationModel.Displacement.Z;
            this.eventsEnabled = true;
        }

        public void UpdateCheckBoxes()
        {
            this.eventsEnabled = false;
            this.checkBoxShowPivotPoint.Checked = viewManager.ViewArea.ViewFeature(PelviNor.ViewFeatures.PivotPoint).Visible;
            this.eventsEnabled = true;
        }

        /// <summary>
        /// Percent is Scale * 100 and metres is Size.MaxDimension * Scale; for example,
        /// MaxDimension 8 and Scale 1.5 give 150 % and 12 m.
        /// </summary>
        public void UpdateSize(ResizeBy sizeType)
        {
            this.eventsEnabled = false;
            switch (sizeType) {

                case VehiclePositionControl.ResizeBy.Percentage:
                    // With no size there is no length in metres to show, so the editor is left
                    // unchanged.
                    if (this.vehicle.Size != null) {
                        this.c1NumericEditLength.Value = this.vehicle.Size.MaxDimension * this.vehicle.VisualisationModel.Scale;
                    }
                    break;

                case VehiclePositionControl.ResizeBy.Meter:
                    this.c1NumericEditScale.Value = this.vehicle.VisualisationModel.Scale * 100.0;
                    break;

                default:
                    this.c1NumericEditScale.Value = this.vehicle.VisualisationModel.Scale * 100.0;
                    if (this.vehicle.Size == null) {
                        this.c1NumericEditLength.Visible = false;
                        this.labelLengthMeter.Visible = false;
                    } else {
                        this.c1NumericEditLength.Value = this.vehicle.Size.MaxDimension * this.vehicle.VisualisationModel.Scale;
                    }
                    break;
            }
            this.eventsEnabled = true;
        }

        /// <summary>
        /// Every change handler calls this after it updates the model, so each edit is drawn at
        /// once.
        /// </summary>
        public void UpdateView()
        {
            this.viewManager.GetFrame().Dirty = true;
            this.viewManager.RepaintAll();
        }

        public void FocusOnRotation()
        {
            this.c1NumericEditViewingRX.Focus();
        }

        public void FocusOnDisplacement()
        {
            this.c1NumericEditViewingDX.Focus();
        }

        public void FocusOnScale()
        {
            this.c1NumericEditScale.Focus();
        }

        /// <summary>
        /// Has the event handler signature so it can be attached to a close event; it passes this
        /// control to the view manager's Closed.
        /// </summary>
        public void Closed(object sender, EventArgs e)
        {
            this.viewManager.Closed(this);
        }

        private void checkBoxShowPivotPoint_CheckedChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                viewManager.ViewArea.ViewFeature(PelviNor.ViewFeatures.PivotPoint).Visible = this.checkBoxShowPivotPoint.Checked;
                this.UpdateView();
            }
        }

        private void c1NumericEditViewingRX_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                this.vehicle.VisualisationModel.TiltAngle = (double)this.c1NumericEditViewingRX.Value;
                this.UpdateView();
            }
        }

        private void c1NumericEditViewingRZ_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                this.vehicle.VisualisationModel.RotationAngle = (double)this.c1NumericEditViewingRZ.Value;
                this.UpdateView();
            }
        }

        private void c1NumericEditViewingDX_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                this.vehicle.VisualisationModel.Displacement.X = (double)this.c1NumericEditViewingDX.Value;
                this.UpdateView();
            }
        }

        private void c1NumericEditViewingDY_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                this.vehicle.VisualisationModel.Displacement.Y = (double)this.c1NumericEditViewingDY.Value;
                this.UpdateView();
            }
        }

        private void c1NumericEditViewingDZ_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                this.vehicle.VisualisationModel.Displacement.Z = (double)this.c1NumericEditViewingDZ.Value;
                this.UpdateView();
            }
        }

        private void c1NumericEditScale_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                // Turns the percentage into a factor (150 becomes 1.5), then refreshes the metre
                // editor from the new Scale; UpdateSize turns events off, so that write does not
                // trigger the length handler.
                this.vehicle.VisualisationModel.Scale = (double)this.c1NumericEditScale.Value / 100;
                this.UpdateSize(ResizeBy.Percentage);
                this.UpdateView();
            }
        }

        private void c1NumericEditLength_ValueChanged(object sender, EventArgs e)
        {
            if (this.eventsEnabled) {
                // Turns metres back into a factor: 12 m with MaxDimension 8 gives Scale 1.5, and
                // UpdateSize(Meter) then shows 150 in the percent editor. When the vehicle has no
                // size this editor is hidden during Init.
                this.vehicle.VisualisationModel.Scale = (double)this.c1NumericEditLength.Value / this.vehicle.Size.MaxDimension;
                this.UpdateSize(ResizeBy.Meter);
                this.UpdateView();
            }
        }

        /// <summary>
        /// All seven numeric editors share this KeyUp handler; on Enter it finds the focused editor
        /// and assigns its current Text to Value, so the typed entry is applied without leaving the
        /// field.
        /// </summary>
        private void VehiclePositionControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                C1.Win.C1Input.C1NumericEdit Ctrl = null;

                if (this.c1NumericEditViewingDX.Focused) {
                    Ctrl = this.c1NumericEditViewingDX;
                } else if (this.c1NumericEditViewingDY.Focused) {
                    Ctrl = this.c1NumericEditViewingDY;
                } else if (this.c1NumericEditViewingDZ.Focused) {
                    Ctrl = this.c1NumericEditViewingDZ;
                } else if (this.c1NumericEditViewingRX.Focused) {
                    Ctrl = this.c1NumericEditViewingRX;
                } else if (this.c1NumericEditViewingRZ.Focused) {
                    Ctrl = this.c1NumericEditViewingRZ;
                } else if (this.c1NumericEditScale.Focused) {
                    Ctrl = this.c1NumericEditScale;
                } else if (this.c1NumericEditLength.Focused) {
                    Ctrl = this.c1NumericEditLength;
                }
                // Enter was pressed with no numeric editor focused, so the key is left unhandled
                // for other handlers.
                if (Ctrl == null) {
                    e.Handled = false;
                    return;
                }

                Ctrl.Value = Ctrl.Text;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Frees the designer's component container before the base control releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout inside the rounded panel; the percent and metre editors get a
        /// validation range bounded below by zero, and only the displacement editors show up/down
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelScalePercent = new System.Windows.Forms.Label();
            this.c1NumericEditScale = new C1.Win.C1Input.C1NumericEdit();
            this.labelScale = new System.Windows.Forms.Label();
            this.labelViewingRotation = new System.Windows.Forms.Label();
            this.c1NumericEditViewingRZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingRZ = new System.Windows.Forms.Label();
            this.c1NumericEditViewingRX = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingRX = new System.Windows.Forms.Label();
            this.labelViewingDisplacement = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDZ = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDY = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDY = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDX = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDX = new System.Windows.Forms.Label();
            this.checkBoxShowPivotPoint = new System.Windows.Forms.CheckBox();
            this.labelLengthMeter = new System.Windows.Forms.Label();
            this.c1NumericEditLength = new C1.Win.C1Input.C1NumericEdit();
            this.extendedPanelPosition = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditLength)).BeginInit();
            this.extendedPanelPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelScalePercent
            // 
            this.labelScalePercent.AutoSize = true;
            this.labelScalePercent.Location = new System.Drawing.Point(95, 222);
            this.labelScalePercent.Name = "labelScalePercent";
            this.labelScalePercent.Size = new System.Drawing.Size(15, 13);
            this.labelScalePercent.TabIndex = 26;
            this.labelScalePercent.Text = "%";
            // 
            // c1NumericEditScale
            // 
            this.c1NumericEditScale.DataType = typeof(double);
            this.c1NumericEditScale.Location = new System.Drawing.Point(44, 219);
            this.c1NumericEditScale.Name = "c1NumericEditScale";
            this.c1NumericEditScale.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(0, null, false, true)});
            this.c1NumericEditScale.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditScale.TabIndex = 24;
            this.c1NumericEditScale.Tag = null;
            this.c1NumericEditScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditScale.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.c1NumericEditScale.ValueChanged += new System.EventHandler(this.c1NumericEditScale_ValueChanged);
            this.c1NumericEditScale.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelScale
            // 
            this.labelScale.AutoSize = true;
            this.labelScale.Location = new System.Drawing.Point(13, 198);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new System.Drawing.Size(65, 13);
            this.labelScale.TabIndex = 25;
            this.labelScale.Text = "Display size:";
            // 
            // labelViewingRotation
            // 
            this.labelViewingRotation.AutoSize = true;
            this.labelViewingRotation.Location = new System.Drawing.Point(13, 144);
            this.labelViewingRotation.Name = "labelViewingRotation";
            this.labelViewingRotation.Size = new System.Drawing.Size(121, 13);
            this.labelViewingRotation.TabIndex = 23;
            this.labelViewingRotation.Text = "Rotation (angle) around:";
            // 
            // c1NumericEditViewingRZ
            // 
            this.c1NumericEditViewingRZ.DataType = typeof(double);
            this.c1NumericEditViewingRZ.Location = new System.Drawing.Point(137, 165);
            this.c1NumericEditViewingRZ.Name = "c1NumericEditViewingRZ";
            this.c1NumericEditViewingRZ.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditViewingRZ.TabIndex = 22;
            this.c1NumericEditViewingRZ.Tag = null;
            this.c1NumericEditViewingRZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditViewingRZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.c1NumericEditViewingRZ.ValueChanged += new System.EventHandler(this.c1NumericEditViewingRZ_ValueChanged);
            this.c1NumericEditViewingRZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelViewingRZ
            // 
            this.labelViewingRZ.AutoSize = true;
            this.labelViewingRZ.Location = new System.Drawing.Point(114, 168);
            this.labelViewingRZ.Name = "labelViewingRZ";
            this.labelViewingRZ.Size = new System.Drawing.Size(17, 13);
            this.labelViewingRZ.TabIndex = 21;
            this.labelViewingRZ.Text = "Z:";
            // 
            // c1NumericEditViewingRX
            // 
            this.c1NumericEditViewingRX.DataType = typeof(double);
            this.c1NumericEditViewingRX.Location = new System.Drawing.Point(44, 165);
            this.c1NumericEditViewingRX.Name = "c1NumericEditViewingRX";
            this.c1NumericEditViewingRX.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditViewingRX.TabIndex = 17;
            this.c1NumericEditViewingRX.Tag = null;
            this.c1NumericEditViewingRX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditViewingRX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.c1NumericEditViewingRX.ValueChanged += new System.EventHandler(this.c1NumericEditViewingRX_ValueChanged);
            this.c1NumericEditViewingRX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelViewingRX
            // 
            this.labelViewingRX.AutoSize = true;
            this.labelViewingRX.Location = new System.Drawing.Point(21, 168);
            this.labelViewingRX.Name = "labelViewingRX";
            this.labelViewingRX.Size = new System.Drawing.Size(17, 13);
            this.labelViewingRX.TabIndex = 18;
            this.labelViewingRX.Text = "X:";
            // 
            // labelViewingDisplacement
            // 
            this.labelViewingDisplacement.AutoSize = true;
            this.labelViewingDisplacement.Location = new System.Drawing.Point(13, 41);
            this.labelViewingDisplacement.Name = "labelViewingDisplacement";
            this.labelViewingDisplacement.Size = new System.Drawing.Size(138, 13);
            this.labelViewingDisplacement.TabIndex = 16;
            this.labelViewingDisplacement.Text = "Displacement (meter) along:";
            // 
            // c1NumericEditViewingDZ
            // 
            this.c1NumericEditViewingDZ.DataType = typeof(double);
            this.c1NumericEditViewingDZ.Location = new System.Drawing.Point(44, 111);
            this.c1NumericEditViewingDZ.Name = "c1NumericEditViewingDZ";
            this.c1NumericEditViewingDZ.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditViewingDZ.TabIndex = 15;
            this.c1NumericEditViewingDZ.Tag = null;
            this.c1NumericEditViewingDZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditViewingDZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.c1NumericEditViewingDZ.ValueChanged += new System.EventHandler(this.c1NumericEditViewingDZ_ValueChanged);
            this.c1NumericEditViewingDZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelViewingDZ
            // 
            this.labelViewingDZ.AutoSize = true;
            this.labelViewingDZ.Location = new System.Drawing.Point(21, 114);
            this.labelViewingDZ.Name = "labelViewingDZ";
            this.labelViewingDZ.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDZ.TabIndex = 14;
            this.labelViewingDZ.Text = "Z:";
            // 
            // c1NumericEditViewingDY
            // 
            this.c1NumericEditViewingDY.DataType = typeof(double);
            this.c1NumericEditViewingDY.Location = new System.Drawing.Point(44, 87);
            this.c1NumericEditViewingDY.Name = "c1NumericEditViewingDY";
            this.c1NumericEditViewingDY.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditViewingDY.TabIndex = 13;
            this.c1NumericEditViewingDY.Tag = null;
            this.c1NumericEditViewingDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditViewingDY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.c1NumericEditViewingDY.ValueChanged += new System.EventHandler(this.c1NumericEditViewingDY_ValueChanged);
            this.c1NumericEditViewingDY.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelViewingDY
            // 
            this.labelViewingDY.AutoSize = true;
            this.labelViewingDY.Location = new System.Drawing.Point(21, 90);
            this.labelViewingDY.Name = "labelViewingDY";
            this.labelViewingDY.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDY.TabIndex = 12;
            this.labelViewingDY.Text = "Y:";
            // 
            // c1NumericEditViewingDX
            // 
            this.c1NumericEditViewingDX.DataType = typeof(double);
            this.c1NumericEditViewingDX.Location = new System.Drawing.Point(44, 62);
            this.c1NumericEditViewingDX.Name = "c1NumericEditViewingDX";
            this.c1NumericEditViewingDX.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditViewingDX.TabIndex = 9;
            this.c1NumericEditViewingDX.Tag = null;
            this.c1NumericEditViewingDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditViewingDX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.c1NumericEditViewingDX.ValueChanged += new System.EventHandler(this.c1NumericEditViewingDX_ValueChanged);
            this.c1NumericEditViewingDX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // labelViewingDX
            // 
            this.labelViewingDX.AutoSize = true;
            this.labelViewingDX.Location = new System.Drawing.Point(21, 65);
            this.labelViewingDX.Name = "labelViewingDX";
            this.labelViewingDX.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDX.TabIndex = 11;
            this.labelViewingDX.Text = "X:";
            // 
            // checkBoxShowPivotPoint
            // 
            this.checkBoxShowPivotPoint.AutoSize = true;
            this.checkBoxShowPivotPoint.Location = new System.Drawing.Point(16, 16);
            this.checkBoxShowPivotPoint.Name = "checkBoxShowPivotPoint";
            this.checkBoxShowPivotPoint.Size = new System.Drawing.Size(105, 17);
            this.checkBoxShowPivotPoint.TabIndex = 4;
            this.checkBoxShowPivotPoint.Text = "Show pivot point";
            this.checkBoxShowPivotPoint.UseVisualStyleBackColor = true;
            this.checkBoxShowPivotPoint.CheckedChanged += new System.EventHandler(this.checkBoxShowPivotPoint_CheckedChanged);
            // 
            // labelLengthMeter
            // 
            this.labelLengthMeter.AutoSize = true;
            this.labelLengthMeter.Location = new System.Drawing.Point(188, 222);
            this.labelLengthMeter.Name = "labelLengthMeter";
            this.labelLengthMeter.Size = new System.Drawing.Size(33, 13);
            this.labelLengthMeter.TabIndex = 28;
            this.labelLengthMeter.Text = "meter";
            // 
            // c1NumericEditLength
            // 
            this.c1NumericEditLength.DataType = typeof(double);
            this.c1NumericEditLength.Location = new System.Drawing.Point(137, 219);
            this.c1NumericEditLength.Name = "c1NumericEditLength";
            this.c1NumericEditLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(0, null, false, true)});
            this.c1NumericEditLength.Size = new System.Drawing.Size(50, 20);
            this.c1NumericEditLength.TabIndex = 27;
            this.c1NumericEditLength.Tag = null;
            this.c1NumericEditLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.c1NumericEditLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.c1NumericEditLength.ValueChanged += new System.EventHandler(this.c1NumericEditLength_ValueChanged);
            this.c1NumericEditLength.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VehiclePositionControl_KeyUp);
            // 
            // extendedPanelPosition
            // 
            this.extendedPanelPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelPosition.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelPosition.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelPosition.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelPosition.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelPosition.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelPosition.Controls.Add(this.labelLengthMeter);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditLength);
            this.extendedPanelPosition.Controls.Add(this.checkBoxShowPivotPoint);
            this.extendedPanelPosition.Controls.Add(this.labelScalePercent);
            this.extendedPanelPosition.Controls.Add(this.labelViewingDX);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditScale);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditViewingDX);
            this.extendedPanelPosition.Controls.Add(this.labelScale);
            this.extendedPanelPosition.Controls.Add(this.labelViewingDY);
            this.extendedPanelPosition.Controls.Add(this.labelViewingRotation);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditViewingDY);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditViewingRZ);
            this.extendedPanelPosition.Controls.Add(this.labelViewingDZ);
            this.extendedPanelPosition.Controls.Add(this.labelViewingRZ);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditViewingDZ);
            this.extendedPanelPosition.Controls.Add(this.c1NumericEditViewingRX);
            this.extendedPanelPosition.Controls.Add(this.labelViewingDisplacement);
            this.extendedPanelPosition.Controls.Add(this.labelViewingRX);
            this.extendedPanelPosition.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelPosition.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelPosition.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelPosition.Name = "extendedPanelPosition";
            this.extendedPanelPosition.ShowCaption = false;
            this.extendedPanelPosition.Size = new System.Drawing.Size(240, 258);
            this.extendedPanelPosition.TabIndex = 21;
            // 
            // VehiclePositionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelPosition);
            this.MinimumSize = new System.Drawing.Size(272, 290);
            this.Name = "VehiclePositionControl";
            this.Size = new System.Drawing.Size(272, 290);
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditLength)).EndInit();
            this.extendedPanelPosition.ResumeLayout(false);
            this.extendedPanelPosition.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
