namespace PelviNor
{
    partial class ImportBlockModelStep1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ExtendedPanel.ExtendedPanel extendedPanelFile;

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

        private System.Windows.Forms.Button buttonObjectModelFile;
        private System.Windows.Forms.TextBox textBoxObjectModelFile;
        private System.Windows.Forms.Label labelObjectModelFile;
        private System.Windows.Forms.Button buttonDotPlotFile;
        private System.Windows.Forms.TextBox textBoxDotPlotFile;
        private System.Windows.Forms.Label labelDotPlotFile;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanelFile = new ExtendedPanel.ExtendedPanel();
            this.buttonObjectModelFile = new System.Windows.Forms.Button();
            this.textBoxObjectModelFile = new System.Windows.Forms.TextBox();
            this.labelObjectModelFile = new System.Windows.Forms.Label();
            this.buttonDotPlotFile = new System.Windows.Forms.Button();
            this.textBoxDotPlotFile = new System.Windows.Forms.TextBox();
            this.labelDotPlotFile = new System.Windows.Forms.Label();
            this.extendedPanelFile.SuspendLayout();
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
            this.extendedPanelFile.Controls.Add(this.buttonDotPlotFile);
            this.extendedPanelFile.Controls.Add(this.textBoxDotPlotFile);
            this.extendedPanelFile.Controls.Add(this.labelDotPlotFile);
            this.extendedPanelFile.Controls.Add(this.buttonObjectModelFile);
            this.extendedPanelFile.Controls.Add(this.textBoxObjectModelFile);
            this.extendedPanelFile.Controls.Add(this.labelObjectModelFile);
            this.extendedPanelFile.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelFile.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelFile.Location = new System.Drawing.Point(4, 4);
            this.extendedPanelFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.extendedPanelFile.Name = "extendedPanelFile";
            this.extendedPanelFile.ShowCaption = false;
            this.extendedPanelFile.Size = new System.Drawing.Size(575, 353);
            this.extendedPanelFile.TabIndex = 26;
            // 
            // buttonObjectModelFile
            // 
            this.buttonObjectModelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonObjectModelFile.AutoSize = true;
            this.buttonObjectModelFile.Location = new System.Drawing.Point(517, 38);
            this.buttonObjectModelFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonObjectModelFile.Name = "buttonObjectModelFile";
            this.buttonObjectModelFile.Size = new System.Drawing.Size(40, 33);
            this.buttonObjectModelFile.TabIndex = 28;
            this.buttonObjectModelFile.Text = "...";
            this.buttonObjectModelFile.UseVisualStyleBackColor = true;
            this.buttonObjectModelFile.Click += new System.EventHandler(this.buttonObjectModelFile_Click);
            // 
            // textBoxObjectModelFile
            // 
            this.textBoxObjectModelFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxObjectModelFile.Location = new System.Drawing.Point(20, 42);
            this.textBoxObjectModelFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxObjectModelFile.Name = "textBoxObjectModelFile";
            this.textBoxObjectModelFile.Size = new System.Drawing.Size(496, 22);
            this.textBoxObjectModelFile.TabIndex = 27;
            // 
            // labelObjectModelFile
            // 
            this.labelObjectModelFile.AutoSize = true;
            this.labelObjectModelFile.Location = new System.Drawing.Point(17, 18);
            this.labelObjectModelFile.Name = "labelObjectModelFile";
            this.labelObjectModelFile.Size = new System.Drawing.Size(349, 17);
            this.labelObjectModelFile.TabIndex = 26;
            this.labelObjectModelFile.Text = "Choose the file containing the solid object block model";
            // 
            // buttonDotPlotFile
            // 
            this.buttonDotPlotFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDotPlotFile.AutoSize = true;
            this.buttonDotPlotFile.Location = new System.Drawing.Point(517, 170);
            this.buttonDotPlotFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonDotPlotFile.Name = "buttonDotPlotFile";
            this.buttonDotPlotFile.Size = new System.Drawing.Size(40, 33);
            this.buttonDotPlotFile.TabIndex = 31;
            this.buttonDotPlotFile.Text = "...";
            this.buttonDotPlotFile.UseVisualStyleBackColor = true;
            this.buttonDotPlotFile.Click += new System.EventHandler(this.buttonDotPlotFile_Click);
            // 
            // textBoxDotPlotFile
            // 
            this.textBoxDotPlotFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDotPlotFile.Location = new System.Drawing.Point(20, 174);
            this.textBoxDotPlotFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxDotPlotFile.Name = "textBoxDotPlotFile";
            this.textBoxDotPlotFile.Size = new System.Drawing.Size(496, 22);
            this.textBoxDotPlotFile.TabIndex = 30;
            // 
            // labelDotPlotFile
            // 
            this.labelDotPlotFile.AutoSize = true;
            this.labelDotPlotFile.Location = new System.Drawing.Point(17, 150);
            this.labelDotPlotFile.Name = "labelDotPlotFile";
            this.labelDotPlotFile.Size = new System.Drawing.Size(234, 17);
            this.labelDotPlotFile.TabIndex = 29;
            this.labelDotPlotFile.Text = "Choose the file containing a dot plot";
            // 
            // ImportBlockModelStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelFile);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ImportBlockModelStep1";
            this.Size = new System.Drawing.Size(587, 361);
            this.extendedPanelFile.ResumeLayout(false);
            this.extendedPanelFile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
