/*
 * Copies the user's choices for this page between its controls and a shared ImportData object: one
 * or more centreline drawing files, the length unit, automatic attaching of loose ends, and
 * whether to update the existing layout. The object comes from Initialize or, failing that, from
 * the UserData of the holder given to InitializeData, so one of these must run before LoadData or
 * SaveData. LoadData fills the controls and SaveData writes them back. Verify and VerifyData check
 * that every listed file exists, and several file names share one text box, joined by semicolons.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class ImportDxfStep1 :UserControl, IimportStep, IImportExportStep
    {
        /// <summary>
        /// Import data handed over directly by Initialize; when it is null, every method falls back
        /// to ImportInfo.UserData instead.
        /// </summary>
        private ImportData ImportDataInfo;
        private ImportExportDataHolder ImportInfo;

        private System.ComponentModel.IContainer components = null;
        private ExtendedPanel.ExtendedPanel extendedPanelFile;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.CheckBox checkBoxAutoAttach;
        private System.Windows.Forms.Button buttonCentrelineFile;
        private System.Windows.Forms.TextBox textBoxCentrelineFile;
        private System.Windows.Forms.Label labelCentrelineFile;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
        private System.Windows.Forms.CheckBox checkBoxUpdateExistingLayout;

        #region Constructor
        public ImportDxfStep1()
        {
            InitializeComponent();
        }

        public void Initialize(ImportData importData)
        {
            ImportDataInfo = importData;
        }

        #endregion Constructor

        //from interface IImportExportStep
        public void InitializeData(ImportExportDataHolder info)
        {
            // When Initialize supplied data first, that object is placed in UserData, so the
            // holder and ImportDataInfo refer to the same instance.
            ImportInfo = info;

            if (ImportDataInfo != null)
                info.UserData = ImportDataInfo;
        }

        /// <summary>
        /// Only an exact UnitLength of 1 selects meters; any other factor, such as 0.3048, selects
        /// feet.
        /// </summary>
        public void LoadData()
        {
            ImportData importData =  (ImportDataInfo != null)? ImportDataInfo : (ImportData)ImportInfo.UserData ;
            // The update option is kept as the data holds it, also where it is hidden.
            this.checkBoxUpdateExistingLayout.Checked = importData.MergeSections;
            // The warning and the update option show only when the current layout has content and,
            // for data given through Initialize, merging is not already set.
            this.panelWarning.Visible = this.checkBoxUpdateExistingLayout.Visible =
                (ImportDataInfo == null || !ImportDataInfo.MergeSections) && !importData.IsCurrentLayoutEmpty;
            // Centreline file
            string file = "";
            // Joins the names with semicolons, so {"a.dxf", "b.dxf"} gives "a.dxf;b.dxf"; a null
            // or empty array leaves the box empty.
            if (importData.FileNames != null && importData.FileNames.Length > 0)
            {
                for (int i = 0; i < importData.FileNames.Length; i++)
                {
                    file += importData.FileNames[i];
                    if ( i < importData.FileNames.Length - 1)
                        file += ";";
                }
            }
            this.textBoxCentrelineFile.Text = file;

            //auto Attach
            this.checkBoxAutoAttach.Checked = importData.AutoAttach;

            //Units
            this.comboBoxUnits.SelectedIndex = importData.UnitLength == 1 ? 0 : 1;
        }

        public void SaveData()
        {
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;

            #region centreline files
            // Update File list
            string[] splittedFile = textBoxCentrelineFile.Text.Split(';');

            // Split returns at least one element, so an empty box stores a single empty file name.
            if (splittedFile != null && splittedFile.Length > 0)
            {
                importData.FileNames = new string[splittedFile.Length];
                for (int i = 0; i < splittedFile.Length; i++)
                {
                    importData.FileNames[i] = splittedFile[i];
                }
            }
            else
                importData.FileNames = null;
            #endregion

            importData.AutoAttach = checkBoxAutoAttach.Checked;
            importData.MergeSections = this.checkBoxUpdateExistingLayout.Checked;

            // Index 0 is meters (factor 1) and index 1 is feet, stored as 0.3048, the length of
            // one foot in meters; any other index falls back to 1.
            switch (this.comboBoxUnits.SelectedIndex)
            {
                case 0:
                    importData.UnitLength = 1.0f;
                    break;
                case 1:
                    importData.UnitLength = 0.3048f;     //feet
                    break;
                default:
                    importData.UnitLength = 1.0f;
                    break;
            }
        }

        /// <summary>
        /// Stops at the first name that File.Exists rejects, so error holds at most one line. An
        /// empty box also fails, because splitting it yields one empty name.
        /// </summary>
        public bool Verify(out string error) 
        {
            error = "";
            foreach (string fileName in textBoxCentrelineFile.Text.Split(';'))
            {
                if (!System.IO.File.Exists(fileName))
                {
                    error += "Centre line file does not exist!\n";
                    break;
                }
            }
          
            if (String.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs the same file check as Verify but reports success as 1 and failure as -1.
        /// </summary>
        public int VerifyData(out string error)
        {
            error = "";
            foreach (string fileName in textBoxCentrelineFile.Text.Split(';'))
            {
                if (!System.IO.File.Exists(fileName))
                {
                    error += "Centre line file does not exist!\n";
                    break;
                }
            }

            if (String.IsNullOrEmpty(error))
                return 1;
            else
                return -1;
        }

        #region Eventhandler

        /// <summary>
        /// If ShowDialog throws or the user cancels, the text box is left unchanged; chosen names
        /// are joined with semicolons as in LoadData.
        /// </summary>
        private void buttonCentrelineFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = ImportData.FileFilterOf( ImportData.Format.AutoCADdxf);
            openDialog.Multiselect = true;

            bool validated = false;
            try
            {
                validated = openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
            catch
            {
                openDialog.Dispose();
                return;
            }

            if (validated == true)
            {
                string file = "";
                if (openDialog.FileNames != null && openDialog.FileNames.Length > 0)
                {
                    for (int i = 0; i < openDialog.FileNames.Length; i++)
                    {
                        file += openDialog.FileNames[i];
                        if (i < openDialog.FileNames.Length - 1)
                            file += ";";
                    }
                }
                textBoxCentrelineFile.Text = file;
            }
            openDialog.Dispose();
        }

        /// <summary>
        /// Ticking the update option hides the warning that the current layout will be cleared, and
        /// unticking it shows the warning again.
        /// </summary>
        private void checkBoxUpdateExistingLayout_CheckedChanged(object sender, EventArgs e)
        {
            this.panelWarning.Visible = !this.checkBoxUpdateExistingLayout.Checked;
        }
        
        #endregion EventHandler

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The update checkbox and warning panel start visible here, and LoadData then decides
        /// whether they show.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanelFile = new ExtendedPanel.ExtendedPanel();
            this.checkBoxUpdateExistingLayout = new System.Windows.Forms.CheckBox();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.buttonCentrelineFile = new System.Windows.Forms.Button();
            this.labelUnits = new System.Windows.Forms.Label();
            this.textBoxCentrelineFile = new System.Windows.Forms.TextBox();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.labelCentrelineFile = new System.Windows.Forms.Label();
            this.checkBoxAutoAttach = new System.Windows.Forms.CheckBox();
            this.extendedPanelFile.SuspendLayout();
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
            this.extendedPanelFile.Controls.Add(this.checkBoxUpdateExistingLayout);
            this.extendedPanelFile.Controls.Add(this.panelWarning);
            this.extendedPanelFile.Controls.Add(this.buttonCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.labelUnits);
            this.extendedPanelFile.Controls.Add(this.textBoxCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.comboBoxUnits);
            this.extendedPanelFile.Controls.Add(this.labelCentrelineFile);
            this.extendedPanelFile.Controls.Add(this.checkBoxAutoAttach);
            this.extendedPanelFile.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelFile.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelFile.Location = new System.Drawing.Point(4, 4);
            this.extendedPanelFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.extendedPanelFile.Name = "extendedPanelFile";
            this.extendedPanelFile.ShowCaption = false;
            this.extendedPanelFile.Size = new System.Drawing.Size(575, 353);
            this.extendedPanelFile.TabIndex = 26;
            // 
            // checkBoxUpdateExistingLayout
            // 
            this.checkBoxUpdateExistingLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxUpdateExistingLayout.Location = new System.Drawing.Point(17, 167);
            this.checkBoxUpdateExistingLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxUpdateExistingLayout.Name = "checkBoxUpdateExistingLayout";
            this.checkBoxUpdateExistingLayout.Size = new System.Drawing.Size(553, 32);
            this.checkBoxUpdateExistingLayout.TabIndex = 30;
            this.checkBoxUpdateExistingLayout.Text = "Update existing layout";
            this.checkBoxUpdateExistingLayout.UseVisualStyleBackColor = true;
            this.checkBoxUpdateExistingLayout.CheckedChanged += new System.EventHandler(this.checkBoxUpdateExistingLayout_CheckedChanged);
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.labelWarning);
            this.panelWarning.Controls.Add(this.pictureBoxWarning);
            this.panelWarning.Location = new System.Drawing.Point(21, 203);
            this.panelWarning.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Size = new System.Drawing.Size(536, 70);
            this.panelWarning.TabIndex = 29;
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Location = new System.Drawing.Point(80, 21);
            this.labelWarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(304, 17);
            this.labelWarning.TabIndex = 1;
            this.labelWarning.Text = "Importing the layout will clear the current layout";
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Image = global::SimLink.Properties.Resources.Warning;
            this.pictureBoxWarning.InitialImage = global::SimLink.Properties.Resources.Warning;
            this.pictureBoxWarning.Location = new System.Drawing.Point(4, 4);
            this.pictureBoxWarning.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(68, 62);
            this.pictureBoxWarning.TabIndex = 0;
            this.pictureBoxWarning.TabStop = false;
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
            // labelUnits
            // 
            this.labelUnits.AutoSize = true;
            this.labelUnits.Location = new System.Drawing.Point(16, 118);
            this.labelUnits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(153, 17);
            this.labelUnits.TabIndex = 25;
            this.labelUnits.Text = "Unit of measurement is";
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
            // comboBoxUnits
            // 
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.FormattingEnabled = true;
            this.comboBoxUnits.Items.AddRange(new object[] {
            "meters",
            "feet"});
            this.comboBoxUnits.Location = new System.Drawing.Point(176, 113);
            this.comboBoxUnits.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(101, 24);
            this.comboBoxUnits.TabIndex = 24;
            // 
            // labelCentrelineFile
            // 
            this.labelCentrelineFile.AutoSize = true;
            this.labelCentrelineFile.Location = new System.Drawing.Point(17, 18);
            this.labelCentrelineFile.Name = "labelCentrelineFile";
            this.labelCentrelineFile.Size = new System.Drawing.Size(363, 17);
            this.labelCentrelineFile.TabIndex = 26;
            this.labelCentrelineFile.Text = "Choose the files containing the centreline drawing model";
            // 
            // checkBoxAutoAttach
            // 
            this.checkBoxAutoAttach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAutoAttach.Location = new System.Drawing.Point(17, 73);
            this.checkBoxAutoAttach.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxAutoAttach.Name = "checkBoxAutoAttach";
            this.checkBoxAutoAttach.Size = new System.Drawing.Size(553, 39);
            this.checkBoxAutoAttach.TabIndex = 23;
            this.checkBoxAutoAttach.Text = "Detect and attach all loose ends and intersections (this may take some time)";
            this.checkBoxAutoAttach.UseVisualStyleBackColor = true;
            // 
            // ImportDxfStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelFile);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ImportDxfStep1";
            this.Size = new System.Drawing.Size(587, 361);
            this.extendedPanelFile.ResumeLayout(false);
            this.extendedPanelFile.PerformLayout();
            this.panelWarning.ResumeLayout(false);
            this.panelWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
