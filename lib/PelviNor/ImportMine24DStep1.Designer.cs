namespace PelviNor
{
  partial class ImportMine24DStep1
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      this.panelWarning = new System.Windows.Forms.Panel();
      this.labelWarning = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.buttonCentrelineFile = new System.Windows.Forms.Button();
      this.textBoxCentrelineFile = new System.Windows.Forms.TextBox();
      this.labelCentrelineFile = new System.Windows.Forms.Label();
      this.extendedPanelSections = new ExtendedPanel.ExtendedPanel();
      this.labelLinks = new System.Windows.Forms.Label();
      this.checkBoxLinks = new System.Windows.Forms.CheckBox();
      this.labelUnits = new System.Windows.Forms.Label();
      this.comboBoxUnits = new System.Windows.Forms.ComboBox();
      this.checkBoxAutoAttach = new System.Windows.Forms.CheckBox();
      this.labelSectionTitle = new System.Windows.Forms.Label();
      this.checkBoxUpdateExistingLayout = new System.Windows.Forms.CheckBox();
      this.extendedPanelFile.SuspendLayout();
      this.panelWarning.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.extendedPanelSections.SuspendLayout();
      this.SuspendLayout();
      // 
      // extendedPanelFile
      // 
      this.extendedPanelFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.extendedPanelFile.BorderColor = System.Drawing.Color.Gray;
      this.extendedPanelFile.CaptionColorOne = System.Drawing.Color.White;
      this.extendedPanelFile.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
      this.extendedPanelFile.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.extendedPanelFile.CaptionTextColor = System.Drawing.Color.Black;
      this.extendedPanelFile.Controls.Add(this.checkBoxUpdateExistingLayout);
      this.extendedPanelFile.Controls.Add(this.panelWarning);
      this.extendedPanelFile.Controls.Add(this.buttonCentrelineFile);
      this.extendedPanelFile.Controls.Add(this.textBoxCentrelineFile);
      this.extendedPanelFile.Controls.Add(this.labelCentrelineFile);
      this.extendedPanelFile.DirectionCtrlColor = System.Drawing.Color.DarkGray;
      this.extendedPanelFile.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
      this.extendedPanelFile.Location = new System.Drawing.Point(3, 3);
      this.extendedPanelFile.Name = "extendedPanelFile";
      this.extendedPanelFile.ShowCaption = false;
      this.extendedPanelFile.Size = new System.Drawing.Size(431, 94);
      this.extendedPanelFile.TabIndex = 26;
      // 
      // panelWarning
      // 
      this.panelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.panelWarning.Controls.Add(this.labelWarning);
      this.panelWarning.Controls.Add(this.pictureBox1);
      this.panelWarning.Location = new System.Drawing.Point(179, 54);
      this.panelWarning.Name = "panelWarning";
      this.panelWarning.Size = new System.Drawing.Size(239, 32);
      this.panelWarning.TabIndex = 30;
      // 
      // labelWarning
      // 
      this.labelWarning.Location = new System.Drawing.Point(52, 1);
      this.labelWarning.Name = "labelWarning";
      this.labelWarning.Size = new System.Drawing.Size(184, 29);
      this.labelWarning.TabIndex = 1;
      this.labelWarning.Text = "Importing the layout will clear the current layout";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = SimLink.Properties.Resources.Warning;
      this.pictureBox1.InitialImage = SimLink.Properties.Resources.Warning;
      this.pictureBox1.Location = new System.Drawing.Point(3, 3);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(35, 27);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // buttonCentrelineFile
      // 
      this.buttonCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCentrelineFile.AutoSize = true;
      this.buttonCentrelineFile.Location = new System.Drawing.Point(388, 26);
      this.buttonCentrelineFile.Margin = new System.Windows.Forms.Padding(2);
      this.buttonCentrelineFile.Name = "buttonCentrelineFile";
      this.buttonCentrelineFile.Size = new System.Drawing.Size(30, 27);
      this.buttonCentrelineFile.TabIndex = 25;
      this.buttonCentrelineFile.Text = "...";
      this.buttonCentrelineFile.UseVisualStyleBackColor = true;
      this.buttonCentrelineFile.Click += new System.EventHandler(this.buttonCentrelineFile_Click);
      // 
      // textBoxCentrelineFile
      // 
      this.textBoxCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxCentrelineFile.Location = new System.Drawing.Point(15, 29);
      this.textBoxCentrelineFile.Margin = new System.Windows.Forms.Padding(2);
      this.textBoxCentrelineFile.Name = "textBoxCentrelineFile";
      this.textBoxCentrelineFile.Size = new System.Drawing.Size(373, 20);
      this.textBoxCentrelineFile.TabIndex = 24;
      // 
      // labelCentrelineFile
      // 
      this.labelCentrelineFile.AutoSize = true;
      this.labelCentrelineFile.Location = new System.Drawing.Point(13, 10);
      this.labelCentrelineFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelCentrelineFile.Name = "labelCentrelineFile";
      this.labelCentrelineFile.Size = new System.Drawing.Size(267, 13);
      this.labelCentrelineFile.TabIndex = 23;
      this.labelCentrelineFile.Text = "Choose the file containing the centreline drawing model";
      // 
      // extendedPanelSections
      // 
      this.extendedPanelSections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.extendedPanelSections.BorderColor = System.Drawing.Color.Gray;
      this.extendedPanelSections.CaptionColorOne = System.Drawing.Color.White;
      this.extendedPanelSections.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
      this.extendedPanelSections.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.extendedPanelSections.CaptionTextColor = System.Drawing.Color.Black;
      this.extendedPanelSections.Controls.Add(this.labelLinks);
      this.extendedPanelSections.Controls.Add(this.checkBoxLinks);
      this.extendedPanelSections.Controls.Add(this.labelUnits);
      this.extendedPanelSections.Controls.Add(this.comboBoxUnits);
      this.extendedPanelSections.Controls.Add(this.checkBoxAutoAttach);
      this.extendedPanelSections.Controls.Add(this.labelSectionTitle);
      this.extendedPanelSections.DirectionCtrlColor = System.Drawing.Color.DarkGray;
      this.extendedPanelSections.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
      this.extendedPanelSections.Location = new System.Drawing.Point(3, 101);
      this.extendedPanelSections.Name = "extendedPanelSections";
      this.extendedPanelSections.ShowCaption = false;
      this.extendedPanelSections.Size = new System.Drawing.Size(434, 137);
      this.extendedPanelSections.TabIndex = 27;
      // 
      // labelLinks
      // 
      this.labelLinks.AutoSize = true;
      this.labelLinks.Location = new System.Drawing.Point(32, 49);
      this.labelLinks.Name = "labelLinks";
      this.labelLinks.Size = new System.Drawing.Size(347, 13);
      this.labelLinks.TabIndex = 27;
      this.labelLinks.Text = "(Sections may be divided to allow for dependencies at multiple locations)";
      // 
      // checkBoxLinks
      // 
      this.checkBoxLinks.AutoSize = true;
      this.checkBoxLinks.Location = new System.Drawing.Point(16, 29);
      this.checkBoxLinks.Name = "checkBoxLinks";
      this.checkBoxLinks.Size = new System.Drawing.Size(329, 17);
      this.checkBoxLinks.TabIndex = 26;
      this.checkBoxLinks.Text = "Create SyvoLia dependencies by using saved Links information.";
      this.checkBoxLinks.UseVisualStyleBackColor = true;
      // 
      // labelUnits
      // 
      this.labelUnits.AutoSize = true;
      this.labelUnits.Location = new System.Drawing.Point(15, 103);
      this.labelUnits.Name = "labelUnits";
      this.labelUnits.Size = new System.Drawing.Size(114, 13);
      this.labelUnits.TabIndex = 25;
      this.labelUnits.Text = "Unit of measurement is";
      // 
      // comboBoxUnits
      // 
      this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxUnits.FormattingEnabled = true;
      this.comboBoxUnits.Items.AddRange(new object[] {
            "meters",
            "feet"});
      this.comboBoxUnits.Location = new System.Drawing.Point(135, 99);
      this.comboBoxUnits.Name = "comboBoxUnits";
      this.comboBoxUnits.Size = new System.Drawing.Size(77, 21);
      this.comboBoxUnits.TabIndex = 24;
      // 
      // checkBoxAutoAttach
      // 
      this.checkBoxAutoAttach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.checkBoxAutoAttach.Location = new System.Drawing.Point(16, 66);
      this.checkBoxAutoAttach.Name = "checkBoxAutoAttach";
      this.checkBoxAutoAttach.Size = new System.Drawing.Size(415, 32);
      this.checkBoxAutoAttach.TabIndex = 23;
      this.checkBoxAutoAttach.Text = "Detect and attach all loose ends and intersections (this may take some time)";
      this.checkBoxAutoAttach.UseVisualStyleBackColor = true;
      // 
      // labelSectionTitle
      // 
      this.labelSectionTitle.AutoSize = true;
      this.labelSectionTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelSectionTitle.Location = new System.Drawing.Point(16, 11);
      this.labelSectionTitle.Name = "labelSectionTitle";
      this.labelSectionTitle.Size = new System.Drawing.Size(75, 15);
      this.labelSectionTitle.TabIndex = 20;
      this.labelSectionTitle.Text = "Sectioning";
      // 
      // checkBoxUpdateExistingLayout
      // 
      this.checkBoxUpdateExistingLayout.Location = new System.Drawing.Point(12, 57);
      this.checkBoxUpdateExistingLayout.Name = "checkBoxUpdateExistingLayout";
      this.checkBoxUpdateExistingLayout.Size = new System.Drawing.Size(144, 20);
      this.checkBoxUpdateExistingLayout.TabIndex = 31;
      this.checkBoxUpdateExistingLayout.Text = "Update existing layout";
      this.checkBoxUpdateExistingLayout.UseVisualStyleBackColor = true;
      this.checkBoxUpdateExistingLayout.CheckedChanged += new System.EventHandler(this.checkBoxUpdateExistingLayout_CheckedChanged);
      // 
      // ImportMine24DStep1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.extendedPanelSections);
      this.Controls.Add(this.extendedPanelFile);
      this.Name = "ImportMine24DStep1";
      this.Size = new System.Drawing.Size(440, 241);
      this.extendedPanelFile.ResumeLayout(false);
      this.extendedPanelFile.PerformLayout();
      this.panelWarning.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.extendedPanelSections.ResumeLayout(false);
      this.extendedPanelSections.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private ExtendedPanel.ExtendedPanel extendedPanelFile;
    private ExtendedPanel.ExtendedPanel extendedPanelSections;
    private System.Windows.Forms.Label labelUnits;
    private System.Windows.Forms.ComboBox comboBoxUnits;
    private System.Windows.Forms.CheckBox checkBoxAutoAttach;
    private System.Windows.Forms.Label labelSectionTitle;
    private System.Windows.Forms.Button buttonCentrelineFile;
    private System.Windows.Forms.TextBox textBoxCentrelineFile;
    private System.Windows.Forms.Label labelCentrelineFile;
    private System.Windows.Forms.Label labelLinks;
    private System.Windows.Forms.CheckBox checkBoxLinks;
    private System.Windows.Forms.Panel panelWarning;
    private System.Windows.Forms.Label labelWarning;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.CheckBox checkBoxUpdateExistingLayout;
  }
}
