namespace PelviNor
{
    partial class ExportDxfStep1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ExtendedPanel.ExtendedPanel extendedPanelFile;
        private System.Windows.Forms.Button buttonCentrelineFile;
        private System.Windows.Forms.TextBox textBoxCentrelineFile;
        private System.Windows.Forms.Label labelCentrelineFile;
        private System.Windows.Forms.Panel panelLineFormat;
        private System.Windows.Forms.RadioButton radioButtonPolyLine;
        private System.Windows.Forms.RadioButton radioButtonLines;
        private System.Windows.Forms.CheckBox checkBoxSelected;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
        

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.extendedPanelFile = new ExtendedPanel.ExtendedPanel();
            this.buttonCentrelineFile = new System.Windows.Forms.Button();
            this.textBoxCentrelineFile = new System.Windows.Forms.TextBox();
            this.labelCentrelineFile = new System.Windows.Forms.Label();
            this.radioButtonLines = new System.Windows.Forms.RadioButton();
            this.radioButtonPolyLine = new System.Windows.Forms.RadioButton();
            this.checkBoxSelected = new System.Windows.Forms.CheckBox();
            this.panelLineFormat = new System.Windows.Forms.Panel();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.extendedPanelFile.SuspendLayout();
            this.panelLineFormat.SuspendLayout();
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // extendedPanelFile
            // 
            this.extendedPanelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelFile.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelFile.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelFile.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelFile.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelFile.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelFile.Controls.Add(this.panelWarning);
            this.extendedPanelFile.Controls.Add(this.panelLineFormat);
            this.extendedPanelFile.Controls.Add(this.buttonCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.textBoxCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.labelCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.checkBoxSelected);
            this.extendedPanelFile.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelFile.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelFile.Location = new System.Drawing.Point(4, 4);
            this.extendedPanelFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.extendedPanelFile.Name = "extendedPanelFile";
            this.extendedPanelFile.ShowCaption = false;
            this.extendedPanelFile.Size = new System.Drawing.Size(575, 353);
            this.extendedPanelFile.TabIndex = 26;
            // 
            // buttonCentrelineFile
            // 
            this.buttonCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCentrelineFile.AutoSize = true;
            this.buttonCentrelineFile.Location = new System.Drawing.Point(517, 38);
            this.buttonCentrelineFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonCentrelineFile.Name = "buttonCentrelineFile";
            this.buttonCentrelineFile.Size = new System.Drawing.Size(40, 33);
            this.buttonCentrelineFile.TabIndex = 28;
            this.buttonCentrelineFile.Text = "...";
            this.buttonCentrelineFile.UseVisualStyleBackColor = true;
            this.buttonCentrelineFile.Click += new System.EventHandler(this.buttonCentrelineFile_Click);
            // 
            // textBoxCentrelineFile
            // 
            this.textBoxCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCentrelineFile.Location = new System.Drawing.Point(20, 42);
            this.textBoxCentrelineFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxCentrelineFile.Name = "textBoxCentrelineFile";
            this.textBoxCentrelineFile.Size = new System.Drawing.Size(496, 22);
            this.textBoxCentrelineFile.TabIndex = 27;
            // 
            // labelCentrelineFile
            // 
            this.labelCentrelineFile.AutoSize = true;
            this.labelCentrelineFile.Location = new System.Drawing.Point(17, 18);
            this.labelCentrelineFile.Name = "labelCentrelineFile";
            this.labelCentrelineFile.Size = new System.Drawing.Size(324, 17);
            this.labelCentrelineFile.TabIndex = 26;
            this.labelCentrelineFile.Text = "Select where to save the centreline drawing model";
            // 
            // radioButtonLines
            // 
            this.radioButtonLines.AutoSize = true;
            this.radioButtonLines.Location = new System.Drawing.Point(14, 3);
            this.radioButtonLines.Name = "radioButtonLines";
            this.radioButtonLines.Size = new System.Drawing.Size(209, 21);
            this.radioButtonLines.TabIndex = 29;
            this.radioButtonLines.TabStop = true;
            this.radioButtonLines.Text = "Saving in the dxf Line-format";
            this.radioButtonLines.UseVisualStyleBackColor = true;
            // 
            // radioButtonPolyLine
            // 
            this.radioButtonPolyLine.AutoSize = true;
            this.radioButtonPolyLine.Location = new System.Drawing.Point(14, 30);
            this.radioButtonPolyLine.Name = "radioButtonPolyLine";
            this.radioButtonPolyLine.Size = new System.Drawing.Size(236, 21);
            this.radioButtonPolyLine.TabIndex = 30;
            this.radioButtonPolyLine.TabStop = true;
            this.radioButtonPolyLine.Text = "Saving in the dxf PolyLine-format";
            this.radioButtonPolyLine.UseVisualStyleBackColor = true;
            // 
            // checkBoxSelected
            // 
            this.checkBoxSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxSelected.Location = new System.Drawing.Point(17, 73);
            this.checkBoxSelected.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxSelected.Name = "checkBoxSelected";
            this.checkBoxSelected.Size = new System.Drawing.Size(553, 39);
            this.checkBoxSelected.TabIndex = 23;
            this.checkBoxSelected.Text = "Save selected sections/lines only";
            this.checkBoxSelected.UseVisualStyleBackColor = true;
            // 
            // panelLineFormat
            // 
            this.panelLineFormat.Controls.Add(this.radioButtonLines);
            this.panelLineFormat.Controls.Add(this.radioButtonPolyLine);
            this.panelLineFormat.Location = new System.Drawing.Point(3, 119);
            this.panelLineFormat.Name = "panelLineFormat";
            this.panelLineFormat.Size = new System.Drawing.Size(569, 57);
            this.panelLineFormat.TabIndex = 31;
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.labelWarning);
            this.panelWarning.Controls.Add(this.pictureBoxWarning);
            this.panelWarning.Location = new System.Drawing.Point(21, 203);
            this.panelWarning.Margin = new System.Windows.Forms.Padding(4);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Size = new System.Drawing.Size(536, 70);
            this.panelWarning.TabIndex = 32;
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Location = new System.Drawing.Point(80, 21);
            this.labelWarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(432, 17);
            this.labelWarning.TabIndex = 1;
            this.labelWarning.Text = "The drawing model is empty and will produce a file without any lines";
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Image = global::SimLink.Properties.Resources.Warning;
            this.pictureBoxWarning.InitialImage = global::SimLink.Properties.Resources.Warning;
            this.pictureBoxWarning.Location = new System.Drawing.Point(4, 4);
            this.pictureBoxWarning.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(68, 62);
            this.pictureBoxWarning.TabIndex = 0;
            this.pictureBoxWarning.TabStop = false;
            // 
            // ExportDxfStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelFile);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ExportDxfStep1";
            this.Size = new System.Drawing.Size(587, 361);
            this.extendedPanelFile.ResumeLayout(false);
            this.extendedPanelFile.PerformLayout();
            this.panelLineFormat.ResumeLayout(false);
            this.panelLineFormat.PerformLayout();
            this.panelWarning.ResumeLayout(false);
            this.panelWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
