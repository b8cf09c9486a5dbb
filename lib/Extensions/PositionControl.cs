/*
 * A settings panel for typing the segments of a polyline: six numeric fields hold the begin and
 * end X, Y and Z of the segment being edited, and labels show its distance and its grade as an
 * angle, a percent and a ratio. Open hands over the shared ElementList of lines, and ShowPosition
 * takes its last Edge as the segment on screen. Add point turns the fields into a new Edge, joins
 * it to the previous one, appends it and repaints. OK does the same and then triggers
 * ClosePolyline, while Cancel empties the list. Init must run before Open or Reset, since it
 * creates the backup edge they write to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ExtendedPanel;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	public class PositionControl : SettingsControl, DualBackgroundControl
	{
		private System.ComponentModel.Container components;
		private ExtendedPanel.ExtendedPanel extendedPanelCoordinates;
		private System.Windows.Forms.Label labelCoordinates;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditBeginZ;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditBeginY;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditBeginX;
		private System.Windows.Forms.Label labelBeginZ;
		private System.Windows.Forms.Label labelBeginY;
		private System.Windows.Forms.Label labelBeginX;
		private System.Windows.Forms.Label labelBegin;
		private System.Windows.Forms.Label labelEnd;
		private System.Windows.Forms.Label labelEndX;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditEndZ;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditEndY;
		private C1.Win.C1Input.C1NumericEdit c1NumericEditEndX;
		private System.Windows.Forms.Label labelEndZ;
		private System.Windows.Forms.Label labelEndY;
		private System.Windows.Forms.Label labelDistance;
		private System.Windows.Forms.Label labelSlope;
		private System.Windows.Forms.Label labelDistanceValue;
		private System.Windows.Forms.Label labelDistanceUnit;
		private System.Windows.Forms.Label labelSlopeUnitAngle;
		private System.Windows.Forms.Label labelSlopeValueAngle;
		private System.Windows.Forms.Label labelSlopeUnitPct;
		private System.Windows.Forms.Label labelSlopeValuePct;
		private System.Windows.Forms.Label labelSlopeUnitRatio;
		private System.Windows.Forms.Label labelSlopeValueRatio;
		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAddPoint;

		/// <summary>
		/// Last Edge of the opened list; SetPosition(Edge, ...) writes its Coord arrays element by
		/// element.
		/// </summary>
		private Edge currentCoordinates;
		/// <summary>
		/// Copy of the edited edge's coordinates, taken when a list is opened; Reset writes it
		/// back.
		/// </summary>
		private Edge backupCoordinates;
		/// <summary>
		/// True once the opened list ends with an Edge; coordinate writes and the distance and
		/// grade labels depend on it.
		/// </summary>
		private bool activeDrawing;
		/// <summary>
		/// The list given to Open; typed edges are appended to it and Cancel clears it.
		/// </summary>
		private ElementList lineArray;

		public PositionControl() : base()
		{
			InitializeComponent();
		}

		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			// Three-element zero arrays; SetPosition copies begin.Length entries into them, so
			// source coordinates may have at most three.
			this.backupCoordinates = new Edge(new Vertex(new double[3]), new Vertex(new double[3]));
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.extendedPanelCoordinates = new ExtendedPanel.ExtendedPanel();
			this.labelSlopeUnitRatio = new System.Windows.Forms.Label();
			this.labelSlopeValueRatio = new System.Windows.Forms.Label();
			this.labelSlopeUnitPct = new System.Windows.Forms.Label();
			this.labelSlopeValuePct = new System.Windows.Forms.Label();
			this.labelDistanceUnit = new System.Windows.Forms.Label();
			this.labelSlopeUnitAngle = new System.Windows.Forms.Label();
			this.labelSlopeValueAngle = new System.Windows.Forms.Label();
			this.labelDistanceValue = new System.Windows.Forms.Label();
			this.labelSlope = new System.Windows.Forms.Label();
			this.labelDistance = new System.Windows.Forms.Label();
			this.c1NumericEditEndZ = new C1.Win.C1Input.C1NumericEdit();
			this.c1NumericEditEndY = new C1.Win.C1Input.C1NumericEdit();
			this.c1NumericEditEndX = new C1.Win.C1Input.C1NumericEdit();
			this.labelEndZ = new System.Windows.Forms.Label();
			this.labelEndY = new System.Windows.Forms.Label();
			this.labelEndX = new System.Windows.Forms.Label();
			this.c1NumericEditBeginZ = new C1.Win.C1Input.C1NumericEdit();
			this.c1NumericEditBeginY = new C1.Win.C1Input.C1NumericEdit();
			this.c1NumericEditBeginX = new C1.Win.C1Input.C1NumericEdit();
			this.labelBeginZ = new System.Windows.Forms.Label();
			this.labelBeginY = new System.Windows.Forms.Label();
			this.labelBeginX = new System.Windows.Forms.Label();
			this.labelCoordinates = new System.Windows.Forms.Label();
			this.labelBegin = new System.Windows.Forms.Label();
			this.labelEnd = new System.Windows.Forms.Label();
			this.buttonAccept = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonAddPoint = new System.Windows.Forms.Button();
			this.extendedPanelCoordinates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginX)).BeginInit();
			this.SuspendLayout();
			// 
			// extendedPanelCoordinates
			// 
			this.extendedPanelCoordinates.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelCoordinates.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelCoordinates.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelCoordinates.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelCoordinates.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeUnitRatio);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeValueRatio);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeUnitPct);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeValuePct);
			this.extendedPanelCoordinates.Controls.Add(this.labelDistanceUnit);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeUnitAngle);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlopeValueAngle);
			this.extendedPanelCoordinates.Controls.Add(this.labelDistanceValue);
			this.extendedPanelCoordinates.Controls.Add(this.labelSlope);
			this.extendedPanelCoordinates.Controls.Add(this.labelDistance);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditEndZ);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditEndY);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditEndX);
			this.extendedPanelCoordinates.Controls.Add(this.labelEndZ);
			this.extendedPanelCoordinates.Controls.Add(this.labelEndY);
			this.extendedPanelCoordinates.Controls.Add(this.labelEndX);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditBeginZ);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditBeginY);
			this.extendedPanelCoordinates.Controls.Add(this.c1NumericEditBeginX);
			this.extendedPanelCoordinates.Controls.Add(this.labelBeginZ);
			this.extendedPanelCoordinates.Controls.Add(this.labelBeginY);
			this.extendedPanelCoordinates.Controls.Add(this.labelBeginX);
			this.extendedPanelCoordinates.Controls.Add(this.labelCoordinates);
			this.extendedPanelCoordinates.Controls.Add(this.labelBegin);
			this.extendedPanelCoordinates.Controls.Add(this.labelEnd);
			this.extendedPanelCoordinates.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelCoordinates.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelCoordinates.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelCoordinates.Name = "extendedPanelCoordinates";
			this.extendedPanelCoordinates.ShowCaption = false;
			this.extendedPanelCoordinates.Size = new System.Drawing.Size(264, 256);
			this.extendedPanelCoordinates.TabIndex = 9;
			// 
			// labelSlopeUnitRatio
			// 
			this.labelSlopeUnitRatio.Location = new System.Drawing.Point(128, 208);
			this.labelSlopeUnitRatio.Name = "labelSlopeUnitRatio";
			this.labelSlopeUnitRatio.Size = new System.Drawing.Size(56, 16);
			this.labelSlopeUnitRatio.TabIndex = 35;
			this.labelSlopeUnitRatio.Text = "(quotient)";
			// 
			// labelSlopeValueRatio
			// 
			this.labelSlopeValueRatio.Location = new System.Drawing.Point(80, 208);
			this.labelSlopeValueRatio.Name = "labelSlopeValueRatio";
			this.labelSlopeValueRatio.Size = new System.Drawing.Size(48, 16);
			this.labelSlopeValueRatio.TabIndex = 34;
			this.labelSlopeValueRatio.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSlopeUnitPct
			// 
			this.labelSlopeUnitPct.Location = new System.Drawing.Point(128, 184);
			this.labelSlopeUnitPct.Name = "labelSlopeUnitPct";
			this.labelSlopeUnitPct.Size = new System.Drawing.Size(56, 16);
			this.labelSlopeUnitPct.TabIndex = 33;
			this.labelSlopeUnitPct.Text = "percent";
			// 
			// labelSlopeValuePct
			// 
			this.labelSlopeValuePct.Location = new System.Drawing.Point(80, 184);
			this.labelSlopeValuePct.Name = "labelSlopeValuePct";
			this.labelSlopeValuePct.Size = new System.Drawing.Size(48, 16);
			this.labelSlopeValuePct.TabIndex = 32;
			this.labelSlopeValuePct.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDistanceUnit
			// 
			this.labelDistanceUnit.Location = new System.Drawing.Point(128, 136);
			this.labelDistanceUnit.Name = "labelDistanceUnit";
			this.labelDistanceUnit.Size = new System.Drawing.Size(56, 16);
			this.labelDistanceUnit.TabIndex = 31;
			this.labelDistanceUnit.Text = "meter";
			// 
			// labelSlopeUnitAngle
			// 
			this.labelSlopeUnitAngle.Location = new System.Drawing.Point(128, 160);
			this.labelSlopeUnitAngle.Name = "labelSlopeUnitAngle";
			this.labelSlopeUnitAngle.Size = new System.Drawing.Size(56, 16);
			this.labelSlopeUnitAngle.TabIndex = 30;
			this.labelSlopeUnitAngle.Text = "degree";
			// 
			// labelSlopeValueAngle
			// 
			this.labelSlopeValueAngle.Location = new System.Drawing.Point(80, 160);
			this.labelSlopeValueAngle.Name = "labelSlopeValueAngle";
			this.labelSlopeValueAngle.Size = new System.Drawing.Size(48, 16);
			this.labelSlopeValueAngle.TabIndex = 29;
			this.labelSlopeValueAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDistanceValue
			// 
			this.labelDistanceValue.Location = new System.Drawing.Point(80, 136);
			this.labelDistanceValue.Name = "labelDistanceValue";
			this.labelDistanceValue.Size = new System.Drawing.Size(48, 16);
			this.labelDistanceValue.TabIndex = 28;
			this.labelDistanceValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSlope
			// 
			this.labelSlope.Location = new System.Drawing.Point(16, 160);
			this.labelSlope.Name = "labelSlope";
			this.labelSlope.Size = new System.Drawing.Size(56, 16);
			this.labelSlope.TabIndex = 27;
			this.labelSlope.Text = "Grade:";
			this.labelSlope.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDistance
			// 
			this.labelDistance.Location = new System.Drawing.Point(16, 136);
			this.labelDistance.Name = "labelDistance";
			this.labelDistance.Size = new System.Drawing.Size(56, 16);
			this.labelDistance.TabIndex = 26;
			this.labelDistance.Text = "Distance:";
			this.labelDistance.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// c1NumericEditEndZ
			// 
			this.c1NumericEditEndZ.Location = new System.Drawing.Point(192, 104);
			this.c1NumericEditEndZ.Name = "c1NumericEditEndZ";
			this.c1NumericEditEndZ.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditEndZ.TabIndex = 25;
			this.c1NumericEditEndZ.Tag = null;
			this.c1NumericEditEndZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditEndZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditEndZ.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// c1NumericEditEndY
			// 
			this.c1NumericEditEndY.Location = new System.Drawing.Point(112, 104);
			this.c1NumericEditEndY.Name = "c1NumericEditEndY";
			this.c1NumericEditEndY.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditEndY.TabIndex = 24;
			this.c1NumericEditEndY.Tag = null;
			this.c1NumericEditEndY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditEndY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditEndY.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// c1NumericEditEndX
			// 
			this.c1NumericEditEndX.Location = new System.Drawing.Point(32, 104);
			this.c1NumericEditEndX.Name = "c1NumericEditEndX";
			this.c1NumericEditEndX.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditEndX.TabIndex = 23;
			this.c1NumericEditEndX.Tag = null;
			this.c1NumericEditEndX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditEndX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditEndX.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// labelEndZ
			// 
			this.labelEndZ.AutoSize = true;
			this.labelEndZ.Location = new System.Drawing.Point(176, 104);
			this.labelEndZ.Name = "labelEndZ";
			this.labelEndZ.Size = new System.Drawing.Size(17, 13);
			this.labelEndZ.TabIndex = 22;
			this.labelEndZ.Text = "Z:";
			this.labelEndZ.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelEndY
			// 
			this.labelEndY.AutoSize = true;
			this.labelEndY.Location = new System.Drawing.Point(96, 104);
			this.labelEndY.Name = "labelEndY";
			this.labelEndY.Size = new System.Drawing.Size(17, 13);
			this.labelEndY.TabIndex = 21;
			this.labelEndY.Text = "Y:";
			this.labelEndY.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelEndX
			// 
			this.labelEndX.AutoSize = true;
			this.labelEndX.Location = new System.Drawing.Point(16, 104);
			this.labelEndX.Name = "labelEndX";
			this.labelEndX.Size = new System.Drawing.Size(17, 13);
			this.labelEndX.TabIndex = 20;
			this.labelEndX.Text = "X:";
			this.labelEndX.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// c1NumericEditBeginZ
			// 
			this.c1NumericEditBeginZ.Location = new System.Drawing.Point(192, 56);
			this.c1NumericEditBeginZ.Name = "c1NumericEditBeginZ";
			this.c1NumericEditBeginZ.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditBeginZ.TabIndex = 19;
			this.c1NumericEditBeginZ.Tag = null;
			this.c1NumericEditBeginZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditBeginZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditBeginZ.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// c1NumericEditBeginY
			// 
			this.c1NumericEditBeginY.Location = new System.Drawing.Point(112, 56);
			this.c1NumericEditBeginY.Name = "c1NumericEditBeginY";
			this.c1NumericEditBeginY.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditBeginY.TabIndex = 18;
			this.c1NumericEditBeginY.Tag = null;
			this.c1NumericEditBeginY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditBeginY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditBeginY.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// c1NumericEditBeginX
			// 
			this.c1NumericEditBeginX.Location = new System.Drawing.Point(32, 56);
			this.c1NumericEditBeginX.Name = "c1NumericEditBeginX";
			this.c1NumericEditBeginX.Size = new System.Drawing.Size(48, 20);
			this.c1NumericEditBeginX.TabIndex = 17;
			this.c1NumericEditBeginX.Tag = null;
			this.c1NumericEditBeginX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c1NumericEditBeginX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.c1NumericEditBeginX.TextChanged += new System.EventHandler(this.SetPosition);
			// 
			// labelBeginZ
			// 
			this.labelBeginZ.AutoSize = true;
			this.labelBeginZ.Location = new System.Drawing.Point(176, 56);
			this.labelBeginZ.Name = "labelBeginZ";
			this.labelBeginZ.Size = new System.Drawing.Size(17, 13);
			this.labelBeginZ.TabIndex = 3;
			this.labelBeginZ.Text = "Z:";
			this.labelBeginZ.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelBeginY
			// 
			this.labelBeginY.AutoSize = true;
			this.labelBeginY.Location = new System.Drawing.Point(96, 56);
			this.labelBeginY.Name = "labelBeginY";
			this.labelBeginY.Size = new System.Drawing.Size(17, 13);
			this.labelBeginY.TabIndex = 2;
			this.labelBeginY.Text = "Y:";
			this.labelBeginY.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelBeginX
			// 
			this.labelBeginX.AutoSize = true;
			this.labelBeginX.Location = new System.Drawing.Point(16, 56);
			this.labelBeginX.Name = "labelBeginX";
			this.labelBeginX.Size = new System.Drawing.Size(17, 13);
			this.labelBeginX.TabIndex = 1;
			this.labelBeginX.Text = "X:";
			this.labelBeginX.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelCoordinates
			// 
			this.labelCoordinates.AutoSize = true;
			this.labelCoordinates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCoordinates.Location = new System.Drawing.Point(16, 16);
			this.labelCoordinates.Name = "labelCoordinates";
			this.labelCoordinates.Size = new System.Drawing.Size(114, 15);
			this.labelCoordinates.TabIndex = 0;
			this.labelCoordinates.Text = "Line coordinates";
			// 
			// labelBegin
			// 
			this.labelBegin.AutoSize = true;
			this.labelBegin.Location = new System.Drawing.Point(16, 40);
			this.labelBegin.Name = "labelBegin";
			this.labelBegin.Size = new System.Drawing.Size(72, 13);
			this.labelBegin.TabIndex = 10;
			this.labelBegin.Text = "Starting point:";
			// 
			// labelEnd
			// 
			this.labelEnd.AutoSize = true;
			this.labelEnd.Location = new System.Drawing.Point(16, 88);
			this.labelEnd.Name = "labelEnd";
			this.labelEnd.Size = new System.Drawing.Size(55, 13);
			this.labelEnd.TabIndex = 11;
			this.labelEnd.Text = "End point:";
			// 
			// buttonAccept
			// 
			this.buttonAccept.Location = new System.Drawing.Point(128, 280);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 10;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.FinishPoint);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(208, 280);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.Cancel);
			// 
			// buttonAddPoint
			// 
			this.buttonAddPoint.Location = new System.Drawing.Point(48, 280);
			this.buttonAddPoint.Name = "buttonAddPoint";
			this.buttonAddPoint.Size = new System.Drawing.Size(75, 23);
			this.buttonAddPoint.TabIndex = 12;
			this.buttonAddPoint.Text = "Add point";
			this.buttonAddPoint.Click += new System.EventHandler(this.AddPoint);
			// 
			// PositionControl
			// 
			this.Controls.Add(this.buttonAddPoint);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonAccept);
			this.Controls.Add(this.extendedPanelCoordinates);
			this.Name = "PositionControl";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyPressed);
			this.extendedPanelCoordinates.ResumeLayout(false);
			this.extendedPanelCoordinates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditEndX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBeginX)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// GetLine parses the fields, so a non-numeric field throws here, since nothing in this
		/// method catches. An edge whose begin equals its end counts as nothing typed and is not
		/// added; e.g. all six fields at 0 add nothing.
		/// </summary>
		private void AddPoint(bool finalPoint)
		{
			Edge edge = GetLine();
			bool typed = !edge.Begin.Equals(edge.End);
			if(typed)
			{
				if(activeDrawing)
					((Edge)lineArray[lineArray.Count-1]).End = edge.Begin;
				lineArray.Add(edge.ID, edge);
			}

			if(finalPoint)
			{
				// the polyline ends without its last line, the one that follows the mouse unless one was typed
				if(typed)
				{
					// The placeholder with null vertices becomes the dropped last line, so the
					// typed edge stays in the polyline.
					edge = new Edge(null, null);
					edge.Handle = "Disregard this.";
					lineArray.Add(edge.ID, edge);
				}
				Trigger(CommandsAndStates.ClosePolyline, true);
			}
			else
			{
				// Repaints, then shows the new edge's end as the next begin, with a zero end.
				Apply();
				ShowPosition(edge.End.Coord, new double[3]);
			}
		}

		/// <summary>
		/// Unlike the OK button, this closes the polyline without reading the fields.
		/// </summary>
		public override void Accept()
		{
			Trigger(CommandsAndStates.ClosePolyline, true);
		}

		public override void Cancel()
		{
			// Clears the shared list, so edges added earlier in this drawing are removed too.
			lineArray.Clear();
			Apply();
		}

		public override void Apply()
		{
			Trigger(CommandsAndStates.Repaint);
		}

		public override void Open(object values)
		{
			ShowPosition((ElementList)values);
		}

		public override void Close()
		{
			this.Close(CommandsAndStates.CloseLine);
		}

		private void Resume()
		{
			Trigger(CommandsAndStates.ResumeCommand);
		}

		public void ShowPosition(ElementList lines)
		{
			// When the list is empty, activeDrawing is cleared and the fields show zeros with
			// blank labels. When its last element is not an Edge, currentCoordinates and
			// activeDrawing keep their earlier values.
			int index = lines.Count;
			if(index > 0)
			{
				if(lines[index-1] is Edge)
				{
					currentCoordinates = (Edge)lines[index-1];
					activeDrawing = true;
					// Takes the backup before the fields are refreshed, so Reset can return to
					// these values.
					SetPosition(backupCoordinates, currentCoordinates.Begin.Coord, currentCoordinates.End.Coord);
				}
			}
			else 
				activeDrawing = false;
			lineArray = lines;
			Disable();
			ShowPosition();
			Enable();
		}

		public void EnableAddPoint(bool enable)
		{
			buttonAddPoint.Enabled = enable;
			buttonAccept.Enabled = enable;
			buttonCancel.Enabled = enable;
		}

		protected override void Reset()
		{
			// Only has an effect while activeDrawing is true, because SetPosition(Edge, ...)
			// checks it.
			SetPosition(currentCoordinates, backupCoordinates.Begin.Coord, backupCoordinates.End.Coord);
			Apply();
			
			Disable();
			ShowPosition();
			Enable();
		}

		private void ShowPosition()
		{
			if(activeDrawing)
				ShowPosition(currentCoordinates.Begin.Coord, 
					currentCoordinates.End.Coord);
			else
				ShowPosition(new double[5], new double[5]);
		}

		private void ShowPosition(double[] begin, double[] end)
		{
			VectorTransforms math = VectorSpace.LinearAlgebra();

			c1NumericEditBeginX.Value = math.Round(begin[0], 2);
			c1NumericEditBeginY.Value = math.Round(begin[1], 2);
			c1NumericEditBeginZ.Value = math.Round(begin[2], 2);

			c1NumericEditEndX.Value = math.Round(end[0], 2);
			c1NumericEditEndY.Value = math.Round(end[1], 2);
			c1NumericEditEndZ.Value = math.Round(end[2], 2);

			if(activeDrawing)
			{
				double dist = math.Diff(begin, end);
				double angle = math.GradeAngle(begin, end);
				double ratio = math.GradeRatio(begin, end);

				labelDistanceValue.Text = math.Round(dist, 2).ToString();
				labelSlopeValueAngle.Text = math.Round(math.Degree(angle), 2).ToString();

				// Percent is ratio times 100, and the ratio label shows one over the reciprocal:
				// ratio -0.25 gives -25 and "-1/4", ratio 0.5 gives 50 and "1/2". A zero ratio
				// shows 0 for both and avoids dividing by zero.
				if(ratio < 0)
				{
					labelSlopeValuePct.Text = math.Round(ratio*100.0, 2).ToString();
					labelSlopeValueRatio.Text = "-1/"+math.Round(-1.0/ratio, 2).ToString();
				}
				else if(ratio > 0)
				{
					labelSlopeValuePct.Text = math.Round(ratio*100.0, 2).ToString();
					labelSlopeValueRatio.Text = "1/"+math.Round(1.0/ratio, 2).ToString();
				}
				else
				{
					labelSlopeValuePct.Text = (0.0).ToString();
					labelSlopeValueRatio.Text = (0.0).ToString();
				}
			}
			else
			{
				labelDistanceValue.Text = "";
				labelSlopeValueAngle.Text = "";
				labelSlopeValuePct.Text = "";
				labelSlopeValueRatio.Text = "";
			}
		}

		private Edge GetLine()
		{
			Vertex beg = new Vertex(ValueOf(c1NumericEditBeginX),
				ValueOf(c1NumericEditBeginY), ValueOf(c1NumericEditBeginZ));
			Vertex end = new Vertex(ValueOf(c1NumericEditEndX),
				ValueOf(c1NumericEditEndY), ValueOf(c1NumericEditEndZ));
			
			return new Edge(beg, end);
		}

		private void SetPosition(double[] begin, double[] end)
		{
			if(IsEnabled())
			{
				SetPosition(currentCoordinates, begin, end);
				Apply();
			}
		}

		/// <summary>
		/// Copies begin.Length entries, so end must be at least that long; nothing is written
		/// unless activeDrawing is true.
		/// </summary>
		private void SetPosition(Edge coordinates, double[] begin, double[] end)
		{
			if(activeDrawing)
			{
				int count = begin.Length;
				for(int d = 0; d < count; d++)
				{
					coordinates.Begin.Coord[d] = begin[d];
					coordinates.End.Coord[d] = end[d];
				}
			}
		}

		private void SetStartPosition(int coordinate, double coordinateValue)
		{}

		private void SetStopPosition(int coordinate, double coordinateValue)
		{}

		private double ValueOf(C1.Win.C1Input.C1NumericEdit textField)
		{
			// double.Parse uses the current culture and throws on empty or non-numeric text.
			return double.Parse(textField.Text);
		}

		private void Cancel(object sender, System.EventArgs e)
		{
			// Clears and repaints first, then closes with CloseLine.
			Cancel();
			Close();
		}

		private void SetPosition(object sender, System.EventArgs e)
		{
			try
			{
				// A parse failure jumps to the empty catch, so partly typed text is ignored.
				double value = ValueOf((C1.Win.C1Input.C1NumericEdit)sender);

				// Axis index: X is 0, Y is 1 and Z is 2. Begin fields go to SetStartPosition and
				// end fields to SetStopPosition.
				if(sender == c1NumericEditBeginX)
					SetStartPosition(0, value);
				else if(sender == c1NumericEditBeginY)
					SetStartPosition(1, value);
				else if(sender == c1NumericEditBeginZ)
					SetStartPosition(2, value);
				else if(sender == c1NumericEditEndX)
					SetStopPosition(0, value);
				else if(sender == c1NumericEditEndY)
					SetStopPosition(1, value);
				else if(sender == c1NumericEditEndZ)
					SetStopPosition(2, value);

			}
			catch
			{}
		}

		private void AddPoint(object sender, System.EventArgs e)
		{
			this.AddPoint(false);
		}

		private void FinishPoint(object sender, System.EventArgs e)
		{
			this.AddPoint(true);
		}

		public void Resume(object sender, System.EventArgs e)
		{
			Resume();
		}

		private void KeyPressed(object sender, KeyPressEventArgs e)
		{
			char ch = Char.ToUpper(e.KeyChar);
			switch(ch)
			{
				// ASCII 13 is carriage return (Enter) and 27 is Escape; the KeyDown subscription
				// binds to the KeyEventArgs overload below, not to this one.
				case (char)13:
					this.Accept();
					break;
				case (char)27:
					this.Cancel();
					break;
			}
		}

		private void KeyPressed(object sender, KeyEventArgs e)
		{
			Keys ch = e.KeyCode;
			switch(ch)
			{
				// Enter closes the polyline without adding the typed edge, and Escape clears the
				// list without closing the panel.
				case Keys.Enter:
					this.Accept();
					break;
				case Keys.Escape:
					this.Cancel();
					break;
			}
		}

		/// <summary>
		/// Reads and sets the inner coordinates panel, not this control's own background.
		/// </summary>
		public Color PanelBackColor 
		{
			get {return extendedPanelCoordinates.BackColor;}
			set {extendedPanelCoordinates.BackColor = value;}
		}

		public CornerStyle PanelCornerStyle 
		{
			get {return extendedPanelCoordinates.CornerStyle;}
			set {extendedPanelCoordinates.CornerStyle = value;}
		}

	}
}
