namespace PelviNor {
    partial class ImportDeswikStep1 {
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
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.panelTasksAndDependencies = new System.Windows.Forms.Panel();
            this.panelDependency = new System.Windows.Forms.Panel();
            this.textBoxDependencyFile = new System.Windows.Forms.TextBox();
            this.buttonDependencyFile = new System.Windows.Forms.Button();
            this.labelDependencyFile = new System.Windows.Forms.Label();
            this.labelTaskFile = new System.Windows.Forms.Label();
            this.buttonTaskFile = new System.Windows.Forms.Button();
            this.textBoxTaskFile = new System.Windows.Forms.TextBox();
            this.checkBoxDependencies = new System.Windows.Forms.CheckBox();
            this.checkBoxApplyTasks = new System.Windows.Forms.CheckBox();
            this.buttonCentrelineFile = new System.Windows.Forms.Button();
            this.textBoxCentrelineFile = new System.Windows.Forms.TextBox();
            this.labelCentrelineFile = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoAttach = new System.Windows.Forms.CheckBox();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.checkBoxUpdateExistingLayout = new System.Windows.Forms.CheckBox();
            this.groupBoxOptions.SuspendLayout();
            this.panelTasksAndDependencies.SuspendLayout();
            this.panelDependency.SuspendLayout();
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxOptions.Controls.Add(this.panelTasksAndDependencies);
            this.groupBoxOptions.Controls.Add(this.checkBoxApplyTasks);
            this.groupBoxOptions.Location = new System.Drawing.Point(6, 117);
            this.groupBoxOptions.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxOptions.Size = new System.Drawing.Size(393, 129);
            this.groupBoxOptions.TabIndex = 12;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // 
            // panelTasksAndDependencies
            // 
            this.panelTasksAndDependencies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTasksAndDependencies.Controls.Add(this.panelDependency);
            this.panelTasksAndDependencies.Controls.Add(this.labelTaskFile);
            this.panelTasksAndDependencies.Controls.Add(this.buttonTaskFile);
            this.panelTasksAndDependencies.Controls.Add(this.textBoxTaskFile);
            this.panelTasksAndDependencies.Controls.Add(this.checkBoxDependencies);
            this.panelTasksAndDependencies.Enabled = false;
            this.panelTasksAndDependencies.Location = new System.Drawing.Point(5, 41);
            this.panelTasksAndDependencies.Margin = new System.Windows.Forms.Padding(2);
            this.panelTasksAndDependencies.Name = "panelTasksAndDependencies";
            this.panelTasksAndDependencies.Size = new System.Drawing.Size(377, 83);
            this.panelTasksAndDependencies.TabIndex = 10;
            // 
            // panelDependency
            // 
            this.panelDependency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDependency.Controls.Add(this.textBoxDependencyFile);
            this.panelDependency.Controls.Add(this.buttonDependencyFile);
            this.panelDependency.Controls.Add(this.labelDependencyFile);
            this.panelDependency.Enabled = false;
            this.panelDependency.Location = new System.Drawing.Point(9, 51);
            this.panelDependency.Margin = new System.Windows.Forms.Padding(2);
            this.panelDependency.Name = "panelDependency";
            this.panelDependency.Size = new System.Drawing.Size(377, 27);
            this.panelDependency.TabIndex = 17;
            // 
            // textBoxDependencyFile
            // 
            this.textBoxDependencyFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDependencyFile.Location = new System.Drawing.Point(123, 2);
            this.textBoxDependencyFile.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxDependencyFile.Name = "textBoxDependencyFile";
            this.textBoxDependencyFile.Size = new System.Drawing.Size(215, 20);
            this.textBoxDependencyFile.TabIndex = 7;
            // 
            // buttonDependencyFile
            // 
            this.buttonDependencyFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDependencyFile.AutoSize = true;
            this.buttonDependencyFile.Location = new System.Drawing.Point(342, 2);
            this.buttonDependencyFile.Margin = new System.Windows.Forms.Padding(2);
            this.buttonDependencyFile.Name = "buttonDependencyFile";
            this.buttonDependencyFile.Size = new System.Drawing.Size(26, 23);
            this.buttonDependencyFile.TabIndex = 8;
            this.buttonDependencyFile.Text = "...";
            this.buttonDependencyFile.UseVisualStyleBackColor = true;
            this.buttonDependencyFile.Click += new System.EventHandler(this.buttonDependencyFile_Click);
            // 
            // labelDependencyFile
            // 
            this.labelDependencyFile.AutoSize = true;
            this.labelDependencyFile.Location = new System.Drawing.Point(-1, 4);
            this.labelDependencyFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDependencyFile.Name = "labelDependencyFile";
            this.labelDependencyFile.Size = new System.Drawing.Size(121, 13);
            this.labelDependencyFile.TabIndex = 2;
            this.labelDependencyFile.Text = "Choose dependency file";
            // 
            // labelTaskFile
            // 
            this.labelTaskFile.AutoSize = true;
            this.labelTaskFile.Location = new System.Drawing.Point(6, 7);
            this.labelTaskFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTaskFile.Name = "labelTaskFile";
            this.labelTaskFile.Size = new System.Drawing.Size(82, 13);
            this.labelTaskFile.TabIndex = 14;
            this.labelTaskFile.Text = "Choose task file";
            // 
            // buttonTaskFile
            // 
            this.buttonTaskFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTaskFile.AutoSize = true;
            this.buttonTaskFile.Location = new System.Drawing.Point(348, 2);
            this.buttonTaskFile.Margin = new System.Windows.Forms.Padding(2);
            this.buttonTaskFile.Name = "buttonTaskFile";
            this.buttonTaskFile.Size = new System.Drawing.Size(26, 23);
            this.buttonTaskFile.TabIndex = 16;
            this.buttonTaskFile.Text = "...";
            this.buttonTaskFile.UseVisualStyleBackColor = true;
            this.buttonTaskFile.Click += new System.EventHandler(this.buttonTaskFile_Click);
            // 
            // textBoxTaskFile
            // 
            this.textBoxTaskFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTaskFile.Location = new System.Drawing.Point(131, 4);
            this.textBoxTaskFile.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxTaskFile.Name = "textBoxTaskFile";
            this.textBoxTaskFile.Size = new System.Drawing.Size(214, 20);
            this.textBoxTaskFile.TabIndex = 15;
            // 
            // checkBoxDependencies
            // 
            this.checkBoxDependencies.AutoSize = true;
            this.checkBoxDependencies.Location = new System.Drawing.Point(9, 29);
            this.checkBoxDependencies.Name = "checkBoxDependencies";
            this.checkBoxDependencies.Size = new System.Drawing.Size(145, 17);
            this.checkBoxDependencies.TabIndex = 1;
            this.checkBoxDependencies.Text = "Apply task dependencies";
            this.checkBoxDependencies.UseVisualStyleBackColor = true;
            this.checkBoxDependencies.CheckedChanged += new System.EventHandler(this.checkBoxDependencies_CheckedChanged);
            // 
            // checkBoxApplyTasks
            // 
            this.checkBoxApplyTasks.AutoSize = true;
            this.checkBoxApplyTasks.Location = new System.Drawing.Point(5, 19);
            this.checkBoxApplyTasks.Name = "checkBoxApplyTasks";
            this.checkBoxApplyTasks.Size = new System.Drawing.Size(80, 17);
            this.checkBoxApplyTasks.TabIndex = 1;
            this.checkBoxApplyTasks.Text = "Apply tasks";
            this.checkBoxApplyTasks.UseVisualStyleBackColor = true;
            this.checkBoxApplyTasks.CheckedChanged += new System.EventHandler(this.checkBoxApplyTasks_CheckedChanged);
            // 
            // buttonCentrelineFile
            // 
            this.buttonCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCentrelineFile.AutoSize = true;
            this.buttonCentrelineFile.Location = new System.Drawing.Point(357, 17);
            this.buttonCentrelineFile.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCentrelineFile.Name = "buttonCentrelineFile";
            this.buttonCentrelineFile.Size = new System.Drawing.Size(26, 23);
            this.buttonCentrelineFile.TabIndex = 11;
            this.buttonCentrelineFile.Text = "...";
            this.buttonCentrelineFile.UseVisualStyleBackColor = true;
            this.buttonCentrelineFile.Click += new System.EventHandler(this.buttonCentrelineFile_Click);
            // 
            // textBoxCentrelineFile
            // 
            this.textBoxCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCentrelineFile.Location = new System.Drawing.Point(4, 19);
            this.textBoxCentrelineFile.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCentrelineFile.Name = "textBoxCentrelineFile";
            this.textBoxCentrelineFile.Size = new System.Drawing.Size(352, 20);
            this.textBoxCentrelineFile.TabIndex = 10;
            // 
            // labelCentrelineFile
            // 
            this.labelCentrelineFile.AutoSize = true;
            this.labelCentrelineFile.Location = new System.Drawing.Point(2, 0);
            this.labelCentrelineFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCentrelineFile.Name = "labelCentrelineFile";
            this.labelCentrelineFile.Size = new System.Drawing.Size(267, 13);
            this.labelCentrelineFile.TabIndex = 9;
            this.labelCentrelineFile.Text = "Choose the file containing the centreline drawing model";
            // 
            // labelUnits
            // 
            this.labelUnits.AutoSize = true;
            this.labelUnits.Location = new System.Drawing.Point(3, 81);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(114, 13);
            this.labelUnits.TabIndex = 28;
            this.labelUnits.Text = "Unit of measurement is";
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.FormattingEnabled = true;
            this.comboBoxUnits.Items.AddRange(new object[] {
            "meters",
            "feet"});
            this.comboBoxUnits.Location = new System.Drawing.Point(123, 77);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(77, 21);
            this.comboBoxUnits.TabIndex = 27;
            // 
            // checkBoxAutoAttach
            // 
            this.checkBoxAutoAttach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAutoAttach.Location = new System.Drawing.Point(4, 44);
            this.checkBoxAutoAttach.Name = "checkBoxAutoAttach";
            this.checkBoxAutoAttach.Size = new System.Drawing.Size(433, 32);
            this.checkBoxAutoAttach.TabIndex = 26;
            this.checkBoxAutoAttach.Text = "Detect and attach all loose ends and intersections (this may take some time)";
            this.checkBoxAutoAttach.UseVisualStyleBackColor = true;
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.labelWarning);
            this.panelWarning.Controls.Add(this.pictureBox1);
            this.panelWarning.Location = new System.Drawing.Point(302, 69);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Size = new System.Drawing.Size(135, 47);
            this.panelWarning.TabIndex = 31;
            // 
            // labelWarning
            // 
            this.labelWarning.Location = new System.Drawing.Point(45, 3);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(91, 40);
            this.labelWarning.TabIndex = 1;
            this.labelWarning.Text = "Importing the layout will clear the current layout";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SimLink.Properties.Resources.Warning;
            this.pictureBox1.InitialImage = global::SimLink.Properties.Resources.Warning;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.checkBoxUpdateExistingLayout);
            this.panelMain.Controls.Add(this.labelCentrelineFile);
            this.panelMain.Controls.Add(this.panelWarning);
            this.panelMain.Controls.Add(this.textBoxCentrelineFile);
            this.panelMain.Controls.Add(this.labelUnits);
            this.panelMain.Controls.Add(this.buttonCentrelineFile);
            this.panelMain.Controls.Add(this.comboBoxUnits);
            this.panelMain.Controls.Add(this.groupBoxOptions);
            this.panelMain.Controls.Add(this.checkBoxAutoAttach);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(440, 248);
            this.panelMain.TabIndex = 32;
            // 
            // checkBoxUpdateExistingLayout
            // 
            this.checkBoxUpdateExistingLayout.Location = new System.Drawing.Point(206, 69);
            this.checkBoxUpdateExistingLayout.Name = "checkBoxUpdateExistingLayout";
            this.checkBoxUpdateExistingLayout.Size = new System.Drawing.Size(93, 43);
            this.checkBoxUpdateExistingLayout.TabIndex = 32;
            this.checkBoxUpdateExistingLayout.Text = "Update existing layout";
            this.checkBoxUpdateExistingLayout.UseVisualStyleBackColor = true;
            this.checkBoxUpdateExistingLayout.CheckedChanged += new System.EventHandler(this.checkBoxUpdateExistingLayout_CheckedChanged);
            // 
            // ImportDeswikStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "ImportDeswikStep1";
            this.Size = new System.Drawing.Size(440, 248);
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.panelTasksAndDependencies.ResumeLayout(false);
            this.panelTasksAndDependencies.PerformLayout();
            this.panelDependency.ResumeLayout(false);
            this.panelDependency.PerformLayout();
            this.panelWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxOptions;
        private System.Windows.Forms.Panel panelTasksAndDependencies;
        private System.Windows.Forms.Label labelDependencyFile;
        private System.Windows.Forms.Button buttonDependencyFile;
        private System.Windows.Forms.TextBox textBoxDependencyFile;
        private System.Windows.Forms.CheckBox checkBoxDependencies;
        private System.Windows.Forms.Button buttonCentrelineFile;
        private System.Windows.Forms.TextBox textBoxCentrelineFile;
        private System.Windows.Forms.Label labelCentrelineFile;
        private System.Windows.Forms.Label labelTaskFile;
        private System.Windows.Forms.Button buttonTaskFile;
        private System.Windows.Forms.TextBox textBoxTaskFile;
        private System.Windows.Forms.Panel panelDependency;
        private System.Windows.Forms.CheckBox checkBoxApplyTasks;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.CheckBox checkBoxAutoAttach;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.CheckBox checkBoxUpdateExistingLayout;

    }
}
