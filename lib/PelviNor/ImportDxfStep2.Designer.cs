namespace PelviNor
{
  partial class ImportDxfStep2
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
      this.extendedPanelLayers = new ExtendedPanel.ExtendedPanel();
      this.listViewLayers = new System.Windows.Forms.ListView();
      this.checkBoxAllLayers = new System.Windows.Forms.CheckBox();
      this.labelLayerTitle = new System.Windows.Forms.Label();
      this.extendedPanelSections = new ExtendedPanel.ExtendedPanel();
      this.radioButtonSectionByLayer = new System.Windows.Forms.RadioButton();
      this.radioButtonSectionByFile = new System.Windows.Forms.RadioButton();
      this.labelSectionTitle = new System.Windows.Forms.Label();
      this.extendedPanelLayers.SuspendLayout();
      this.extendedPanelSections.SuspendLayout();
      this.SuspendLayout();
      // 
      // extendedPanelLayers
      // 
      this.extendedPanelLayers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.extendedPanelLayers.BorderColor = System.Drawing.Color.Gray;
      this.extendedPanelLayers.CaptionColorOne = System.Drawing.Color.White;
      this.extendedPanelLayers.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
      this.extendedPanelLayers.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.extendedPanelLayers.CaptionTextColor = System.Drawing.Color.Black;
      this.extendedPanelLayers.Controls.Add(this.listViewLayers);
      this.extendedPanelLayers.Controls.Add(this.checkBoxAllLayers);
      this.extendedPanelLayers.Controls.Add(this.labelLayerTitle);
      this.extendedPanelLayers.DirectionCtrlColor = System.Drawing.Color.DarkGray;
      this.extendedPanelLayers.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
      this.extendedPanelLayers.Location = new System.Drawing.Point(3, 3);
      this.extendedPanelLayers.Name = "extendedPanelLayers";
      this.extendedPanelLayers.ShowCaption = false;
      this.extendedPanelLayers.Size = new System.Drawing.Size(431, 198);
      this.extendedPanelLayers.TabIndex = 26;
      // 
      // listViewLayers
      // 
      this.listViewLayers.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.listViewLayers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listViewLayers.BackColor = System.Drawing.SystemColors.Control;
      this.listViewLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.listViewLayers.CheckBoxes = true;
      this.listViewLayers.Location = new System.Drawing.Point(16, 60);
      this.listViewLayers.Name = "listViewLayers";
      this.listViewLayers.Size = new System.Drawing.Size(407, 134);
      this.listViewLayers.TabIndex = 23;
      this.listViewLayers.UseCompatibleStateImageBehavior = false;
      this.listViewLayers.View = System.Windows.Forms.View.List;
      this.listViewLayers.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewLayers_ItemCheck);
      this.listViewLayers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewLayers_ItemChecked);
      // 
      // checkBoxAllLayers
      // 
      this.checkBoxAllLayers.AutoCheck = false;
      this.checkBoxAllLayers.AutoSize = true;
      this.checkBoxAllLayers.Location = new System.Drawing.Point(18, 40);
      this.checkBoxAllLayers.Name = "checkBoxAllLayers";
      this.checkBoxAllLayers.Size = new System.Drawing.Size(98, 17);
      this.checkBoxAllLayers.TabIndex = 22;
      this.checkBoxAllLayers.Text = "Import all layers";
      this.checkBoxAllLayers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxAllLayers_MouseClick);
      // 
      // labelLayerTitle
      // 
      this.labelLayerTitle.AutoSize = true;
      this.labelLayerTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelLayerTitle.Location = new System.Drawing.Point(16, 16);
      this.labelLayerTitle.Name = "labelLayerTitle";
      this.labelLayerTitle.Size = new System.Drawing.Size(49, 15);
      this.labelLayerTitle.TabIndex = 20;
      this.labelLayerTitle.Text = "Layers";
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
      this.extendedPanelSections.Controls.Add(this.radioButtonSectionByLayer);
      this.extendedPanelSections.Controls.Add(this.radioButtonSectionByFile);
      this.extendedPanelSections.Controls.Add(this.labelSectionTitle);
      this.extendedPanelSections.DirectionCtrlColor = System.Drawing.Color.DarkGray;
      this.extendedPanelSections.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
      this.extendedPanelSections.Location = new System.Drawing.Point(3, 207);
      this.extendedPanelSections.Name = "extendedPanelSections";
      this.extendedPanelSections.ShowCaption = false;
      this.extendedPanelSections.Size = new System.Drawing.Size(434, 83);
      this.extendedPanelSections.TabIndex = 25;
      // 
      // radioButtonSectionByLayer
      // 
      this.radioButtonSectionByLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.radioButtonSectionByLayer.AutoSize = true;
      this.radioButtonSectionByLayer.Location = new System.Drawing.Point(16, 52);
      this.radioButtonSectionByLayer.Name = "radioButtonSectionByLayer";
      this.radioButtonSectionByLayer.Size = new System.Drawing.Size(196, 17);
      this.radioButtonSectionByLayer.TabIndex = 22;
      this.radioButtonSectionByLayer.TabStop = true;
      this.radioButtonSectionByLayer.Text = "Create one section per (above) layer";
      this.radioButtonSectionByLayer.UseVisualStyleBackColor = true;
      // 
      // radioButtonSectionByFile
      // 
      this.radioButtonSectionByFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.radioButtonSectionByFile.AutoSize = true;
      this.radioButtonSectionByFile.Checked = true;
      this.radioButtonSectionByFile.Location = new System.Drawing.Point(16, 29);
      this.radioButtonSectionByFile.Name = "radioButtonSectionByFile";
      this.radioButtonSectionByFile.Size = new System.Drawing.Size(148, 17);
      this.radioButtonSectionByFile.TabIndex = 21;
      this.radioButtonSectionByFile.TabStop = true;
      this.radioButtonSectionByFile.Text = "Create one section per file";
      this.radioButtonSectionByFile.UseVisualStyleBackColor = true;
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
      // ImportDxfStep2
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.extendedPanelLayers);
      this.Controls.Add(this.extendedPanelSections);
      this.Name = "ImportDxfStep2";
      this.Size = new System.Drawing.Size(440, 293);
      this.extendedPanelLayers.ResumeLayout(false);
      this.extendedPanelLayers.PerformLayout();
      this.extendedPanelSections.ResumeLayout(false);
      this.extendedPanelSections.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private ExtendedPanel.ExtendedPanel extendedPanelLayers;
    private System.Windows.Forms.ListView listViewLayers;
    private System.Windows.Forms.CheckBox checkBoxAllLayers;
    private System.Windows.Forms.Label labelLayerTitle;
    private ExtendedPanel.ExtendedPanel extendedPanelSections;
    private System.Windows.Forms.RadioButton radioButtonSectionByLayer;
    private System.Windows.Forms.RadioButton radioButtonSectionByFile;
    private System.Windows.Forms.Label labelSectionTitle;
  }
}
