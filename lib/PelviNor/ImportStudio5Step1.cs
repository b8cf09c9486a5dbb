/*
 * Wizard page for a centreline drawing import. It keeps the file path, the length unit, dependency
 * links, auto-attach and the option to merge into the existing layout. Initialize or
 * InitializeData must run first so that an ImportData is known. LoadData then fills the controls
 * from it, SaveData writes them back to the same object, and Verify or VerifyData reject a path
 * that is not an existing file.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
    public partial class ImportStudio5Step1 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
    {
        #region Data members

        /// <summary>
        /// Set by Initialize; when present it takes precedence over the holder's UserData in every
        /// load and save.
        /// </summary>
        ImportData ImportDataInfo;
        SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

        #endregion

        #region Constructor

        public ImportStudio5Step1()
        {
            InitializeComponent();
        }

        #endregion

        #region IimportStep Members

        public void Initialize(ImportData importData)
        {
            ImportDataInfo = importData;
        }

        public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder info)
        {
            ImportInfo = info;
            // Hands the ImportData from Initialize to the holder so later steps reading UserData
            // get the same object; without it the holder's existing UserData is kept.
            if (ImportDataInfo != null)
                info.UserData = ImportDataInfo;
        }

        public void LoadData()
        {
            // If neither Initialize nor InitializeData ran first, both sources are null and this
            // line throws.
            var data = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            // The overwrite warning and the update option are shown only when a layout already
            // exists.
            checkBoxUpdateExistingLayout.Visible = !data.IsCurrentLayoutEmpty;
            checkBoxUpdateExistingLayout.Checked = data.MergeSections;
            panelWarning.Visible = !data.IsCurrentLayoutEmpty && !data.MergeSections;
            checkBoxLinks.Checked = data.ReadDependencies;
            checkBoxAutoAttach.Checked = data.AutoAttach;
            // Only an exact 1.0 maps to meters; any other factor, such as 0.3048, selects feet.
            comboBoxUnits.SelectedIndex = data.UnitLength == 1.0f ? 0 : 1;
        }

        public void SaveData()
        {
            ImportData data = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            data.FileNames = new[] {textBoxCentrelineFile.Text};
            data.ReadDependencies = checkBoxLinks.Checked;
            data.AutoAttach = checkBoxAutoAttach.Checked;
            data.MergeSections = checkBoxUpdateExistingLayout.Checked;
            // SelectedIndex is -1 when nothing is selected, which falls to the default and saves
            // meters.
            switch (comboBoxUnits.SelectedIndex)
            {
                case 0:
                    data.UnitLength = 1.0f;                 //Meters
                    break;
                case 1:
                    data.UnitLength = 0.3048f;              //Feet
                    break;
                default:
                    data.UnitLength = 1.0f;                 //Meters
                    break;
            }
        }

        public bool Verify(out string error)
        {
            error = "";
            // File.Exists also returns false for an empty or malformed path, so a blank text box
            // fails here.
            if (!System.IO.File.Exists(textBoxCentrelineFile.Text))
                error += "Centre line file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return true;
            return false;
        }

        public int VerifyData(out string error)
        {
            error = "";
            if (!System.IO.File.Exists(textBoxCentrelineFile.Text))
                error += "Centre line file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return 1;
            return -1;
        }

        #endregion

        #region Buttons callback functions

        private void buttonCentrelineFile_Click(object sender, EventArgs e)
        {
            using (var openFile = new OpenFileDialog { Filter = ImportData.FileFilterOf(ImportData.Format.Studio5), Multiselect = false })
            {
                if (openFile.ShowDialog() == DialogResult.OK)
                    textBoxCentrelineFile.Text = openFile.FileName;
            }
        }

        private void checkBoxUpdateExistingLayout_CheckedChanged(object sender, EventArgs e)
        {
            panelWarning.Visible = !checkBoxUpdateExistingLayout.Checked;
        }

        #endregion
    }
}
