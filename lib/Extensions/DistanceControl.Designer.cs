using ExtendedPanel;

namespace Extensions {
	partial class DistanceControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			extendedPanelDistance = new ExtendedPanel.ExtendedPanel();
			labelLinearMeters = new System.Windows.Forms.Label();
			labelRoutingMeters = new System.Windows.Forms.Label();
			labelPoint2Coordinates = new System.Windows.Forms.Label();
			labelPoint1Coordinates = new System.Windows.Forms.Label();
			checkBoxLinear = new System.Windows.Forms.CheckBox();
			checkBoxRouting = new System.Windows.Forms.CheckBox();
			labelLinear = new System.Windows.Forms.Label();
			labelRouting = new System.Windows.Forms.Label();
			labelPoint2 = new System.Windows.Forms.Label();
			labelPoint1 = new System.Windows.Forms.Label();
			extendedPanelDistance.SuspendLayout();
			SuspendLayout();
			// 
			// extendedPanelDistance
			// 
			extendedPanelDistance.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			extendedPanelDistance.BorderColor = System.Drawing.Color.Gray;
			extendedPanelDistance.CaptionColorOne = System.Drawing.Color.White;
			extendedPanelDistance.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			extendedPanelDistance.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			extendedPanelDistance.CaptionTextColor = System.Drawing.Color.Black;
			extendedPanelDistance.Controls.Add(labelLinearMeters);
			extendedPanelDistance.Controls.Add(labelRoutingMeters);
			extendedPanelDistance.Controls.Add(labelPoint2Coordinates);
			extendedPanelDistance.Controls.Add(labelPoint1Coordinates);
			extendedPanelDistance.Controls.Add(checkBoxLinear);
			extendedPanelDistance.Controls.Add(checkBoxRouting);
			extendedPanelDistance.Controls.Add(labelLinear);
			extendedPanelDistance.Controls.Add(labelRouting);
			extendedPanelDistance.Controls.Add(labelPoint2);
			extendedPanelDistance.Controls.Add(labelPoint1);
			extendedPanelDistance.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			extendedPanelDistance.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			extendedPanelDistance.Location = new System.Drawing.Point(24, 24);
			extendedPanelDistance.Margin = new System.Windows.Forms.Padding(4);
			extendedPanelDistance.Name = "extendedPanelDistance";
			extendedPanelDistance.ShowCaption = false;
			extendedPanelDistance.Size = new System.Drawing.Size(402, 152);
			extendedPanelDistance.TabIndex = 28;
			// 
			// labelLinearMeters
			// 
			labelLinearMeters.AutoSize = true;
			labelLinearMeters.Location = new System.Drawing.Point(170, 109);
			labelLinearMeters.Name = "labelLinearMeters";
			labelLinearMeters.Size = new System.Drawing.Size(19, 17);
			labelLinearMeters.TabIndex = 42;
			labelLinearMeters.Text = "m";
			// 
			// labelRoutingMeters
			// 
			labelRoutingMeters.AutoSize = true;
			labelRoutingMeters.Location = new System.Drawing.Point(170, 82);
			labelRoutingMeters.Name = "labelRoutingMeters";
			labelRoutingMeters.Size = new System.Drawing.Size(19, 17);
			labelRoutingMeters.TabIndex = 41;
			labelRoutingMeters.Text = "m";
			// 
			// labelPoint2Coordinates
			// 
			labelPoint2Coordinates.AutoSize = true;
			labelPoint2Coordinates.Location = new System.Drawing.Point(86, 51);
			labelPoint2Coordinates.Name = "labelPoint2Coordinates";
			labelPoint2Coordinates.Size = new System.Drawing.Size(54, 17);
			labelPoint2Coordinates.TabIndex = 40;
			labelPoint2Coordinates.Text = "{x; y; z}";
			// 
			// labelPoint1Coordinates
			// 
			labelPoint1Coordinates.AutoSize = true;
			labelPoint1Coordinates.Location = new System.Drawing.Point(86, 24);
			labelPoint1Coordinates.Name = "labelPoint1Coordinates";
			labelPoint1Coordinates.Size = new System.Drawing.Size(54, 17);
			labelPoint1Coordinates.TabIndex = 39;
			labelPoint1Coordinates.Text = "{x; y; z}";
			// 
			// checkBoxLinear
			// 
			checkBoxLinear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			checkBoxLinear.Appearance = System.Windows.Forms.Appearance.Button;
			checkBoxLinear.AutoSize = true;
			checkBoxLinear.Location = new System.Drawing.Point(347, 104);
			checkBoxLinear.Name = "checkBoxLinear";
			checkBoxLinear.Size = new System.Drawing.Size(52, 27);
			checkBoxLinear.TabIndex = 38;
			checkBoxLinear.Text = "Show";
			checkBoxLinear.UseVisualStyleBackColor = true;
			checkBoxLinear.CheckedChanged += new System.EventHandler(checkBoxLinear_CheckedChanged);
			// 
			// checkBoxRouting
			// 
			checkBoxRouting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			checkBoxRouting.Appearance = System.Windows.Forms.Appearance.Button;
			checkBoxRouting.AutoSize = true;
			checkBoxRouting.Location = new System.Drawing.Point(347, 77);
			checkBoxRouting.Name = "checkBoxRouting";
			checkBoxRouting.Size = new System.Drawing.Size(52, 27);
			checkBoxRouting.TabIndex = 37;
			checkBoxRouting.Text = "Show";
			checkBoxRouting.UseVisualStyleBackColor = true;
			checkBoxRouting.CheckedChanged += new System.EventHandler(checkBoxRouting_CheckedChanged);
			// 
			// labelLinear
			// 
			labelLinear.Location = new System.Drawing.Point(24, 109);
			labelLinear.Name = "labelLinear";
			labelLinear.Size = new System.Drawing.Size(140, 17);
			labelLinear.TabIndex = 35;
			labelLinear.Text = "Linear distance:";
			labelLinear.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelRouting
			// 
			labelRouting.Location = new System.Drawing.Point(24, 82);
			labelRouting.Name = "labelRouting";
			labelRouting.Size = new System.Drawing.Size(140, 17);
			labelRouting.TabIndex = 34;
			labelRouting.Text = "Routing distance:";
			labelRouting.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelPoint2
			// 
			labelPoint2.AutoSize = true;
			labelPoint2.Location = new System.Drawing.Point(24, 51);
			labelPoint2.Name = "labelPoint2";
			labelPoint2.Size = new System.Drawing.Size(56, 17);
			labelPoint2.TabIndex = 33;
			labelPoint2.Text = "Point 2:";
			// 
			// labelPoint1
			// 
			labelPoint1.AutoSize = true;
			labelPoint1.Location = new System.Drawing.Point(24, 24);
			labelPoint1.Name = "labelPoint1";
			labelPoint1.Size = new System.Drawing.Size(56, 17);
			labelPoint1.TabIndex = 32;
			labelPoint1.Text = "Point 1:";
			// 
			// DistanceControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(extendedPanelDistance);
			Margin = new System.Windows.Forms.Padding(4);
			Name = "DistanceControl";
			Size = new System.Drawing.Size(450, 200);
			extendedPanelDistance.ResumeLayout(false);
			extendedPanelDistance.PerformLayout();
			ResumeLayout(false);
		}

		#endregion

		private ExtendedPanel.ExtendedPanel extendedPanelDistance;
		private System.Windows.Forms.Label labelPoint2Coordinates;
		private System.Windows.Forms.Label labelPoint1Coordinates;
		private System.Windows.Forms.CheckBox checkBoxLinear;
		private System.Windows.Forms.CheckBox checkBoxRouting;
		private System.Windows.Forms.Label labelLinear;
		private System.Windows.Forms.Label labelRouting;
		private System.Windows.Forms.Label labelPoint2;
		private System.Windows.Forms.Label labelPoint1;
		private System.Windows.Forms.Label labelLinearMeters;
		private System.Windows.Forms.Label labelRoutingMeters;
	}
}
