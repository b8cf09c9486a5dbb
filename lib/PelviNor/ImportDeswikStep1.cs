/*
 * Wizard step control that moves the user's import choices between its controls and an ImportData
 * object, and checks the chosen files before the wizard moves on. The ImportData comes from
 * Initialize when that was called, otherwise from the UserData of the holder passed to
 * InitializeData. One of the two must have run before LoadData or SaveData. LoadData fills the
 * controls from the data, SaveData writes them back, and Verify or VerifyData report missing
 * files.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.IO;

namespace PelviNor {
    public  partial class ImportDeswikStep1 : UserControl,IimportStep, IImportExportStep {
        /// <summary>
        /// Import data set through Initialize; when it is non-null, LoadData and SaveData use it
        /// instead of the holder's UserData.
        /// </summary>
        ImportData ImportDataInfo = null;

        ImportExportDataHolder ImportInfo;

        public ImportDeswikStep1() {
            InitializeComponent();
        }

        public void Initialize(ImportData importData) {
            ImportDataInfo = importData;
        }

        #region IimportStep Members

        public void InitializeData(ImportExportDataHolder info) {
            ImportInfo = info;
            // Stores the object set through Initialize as the holder's UserData, so anything
            // reading UserData gets the object this step edits.
            if (ImportDataInfo != null) {
                info.UserData = ImportDataInfo;
            }
        }

        public void LoadData() {
            ImportData data;
            if(ImportDataInfo != null)
                data = (ImportData)ImportDataInfo;
            else
                data = (ImportData)ImportInfo.UserData;
            // The clear-layout warning and the update option show only when a layout already
            // exists, since an empty layout has nothing to clear.
            checkBoxUpdateExistingLayout.Visible = !data.IsCurrentLayoutEmpty;
            checkBoxUpdateExistingLayout.Checked = data.MergeSections;
            panelWarning.Visible = !data.IsCurrentLayoutEmpty && !data.MergeSections;
            checkBoxDependencies.Checked = data.ReadDependencies; ;
            checkBoxAutoAttach.Checked = data.AutoAttach;
            // A UnitLength of exactly 1 selects metres (index 0); any other value, such as 0.3048,
            // selects feet.
            comboBoxUnits.SelectedIndex = (data.UnitLength == 1 ? 0 : 1);
        }

        public void SaveData() {
            ImportData data;
            if (ImportDataInfo != null)
                data = (ImportData)ImportDataInfo;
            else
                data = (ImportData)ImportInfo.UserData;
            // Only the single centreline path is passed, as a one-element array.
            data.FileNames = new string[] { textBoxCentrelineFile.Text };// open file dialog should not support multiselect;

            if (checkBoxApplyTasks.Checked) {
                data.TasksFile = textBoxTaskFile.Text;
                if (checkBoxDependencies.Checked)
                    data.DependenciesFile = textBoxDependencyFile.Text;
                else
                    data.DependenciesFile = null;
            }
            else
                data.TasksFile = null;

            data.AutoAttach = checkBoxAutoAttach.Checked;
            data.MergeSections = checkBoxUpdateExistingLayout.Checked;
            // UnitLength is metres per file unit, so feet gives 0.3048 and a 100 ft drive becomes
            // 30.48 m. An index outside the list falls back to metres.
            switch (comboBoxUnits.SelectedIndex) {
                case 0:
                    data.UnitLength = 1.0f;
                    break;
                case 1:
                    data.UnitLength = 0.3048f;
                    break;
                default:
                    data.UnitLength = 1.0f;
                    break;
            }
        }

        /// <summary>
        /// Adds a message for every missing file instead of stopping at the first one, and succeeds
        /// only if no message was added. Task and dependency files are checked only when their
        /// boxes are ticked.
        /// </summary>
        public bool Verify(out string error) {
            error = "";
            string file = textBoxCentrelineFile.Text;
            // File.Exists returns false for an empty path, so a blank centreline box always fails.
            if (!File.Exists(file))
                error += "Centre line file does not exist!\n";
            if (checkBoxApplyTasks.Checked) {
                file = textBoxTaskFile.Text;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    error += "Task file does not exist!\n";
                if (checkBoxDependencies.Checked) {
                    file = textBoxDependencyFile.Text;
                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                        error += "Dependecy file does not exist!\n";
                }
            }
            return string.IsNullOrEmpty(error);
        }

        #endregion

        #region IImportExportStep Members

        /// <summary>
        /// Runs the same checks as Verify but returns a code: -1 on failure, 1 when tasks are
        /// applied and 2 otherwise, so the caller can tell the two successful cases apart.
        /// </summary>
        public int VerifyData(out String error) {
            error = "";
            string file = textBoxCentrelineFile.Text;
            if (!File.Exists(file))
                error += "Centre line file does not exist!\n";
            if (checkBoxApplyTasks.Checked) {
                file = textBoxTaskFile.Text;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    error += "Task file does not exist!\n";
                if (checkBoxDependencies.Checked) {
                    file = textBoxDependencyFile.Text;
                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                        error += "Dependecy file does not exist!\n";
                }
            }
            if (string.IsNullOrEmpty(error))
                return checkBoxApplyTasks.Checked ? 1 : 2;
            else
                return -1;
        }

        #endregion

        private void buttonCentrelineFile_Click(object sender, EventArgs e) {
            using (OpenFileDialog openDialog = new OpenFileDialog()) {
                // The centreline, task and dependency pickers all use the same filter and allow only
                // one file.
                openDialog.Filter = ImportData.FileFilterOf(ImportData.Format.DeswikCADxml);
                openDialog.Multiselect = false;
                if (openDialog.ShowDialog() == DialogResult.OK)
                    textBoxCentrelineFile.Text = openDialog.FileName;
            }
        }

        /// <summary>
        /// panelDependency sits inside panelTasksAndDependencies, so the dependency controls work
        /// only when both boxes are ticked.
        /// </summary>
        private void checkBoxDependencies_CheckedChanged(object sender, EventArgs e) {
            panelDependency.Enabled = checkBoxDependencies.Checked;
        }

        private void buttonDependencyFile_Click(object sender, EventArgs e) {
            using (OpenFileDialog openDialog = new OpenFileDialog()) {
                openDialog.Filter = ImportData.FileFilterOf(ImportData.Format.DeswikCADxml);
                openDialog.Multiselect = false;
                if (openDialog.ShowDialog() == DialogResult.OK)
                    textBoxDependencyFile.Text = openDialog.FileName;
            }

        }

        private void buttonTaskFile_Click(object sender, EventArgs e) {
            using (OpenFileDialog openDialog = new OpenFileDialog()) {
                openDialog.Filter = ImportData.FileFilterOf(ImportData.Format.DeswikCADxml);
                openDialog.Multiselect = false;
                if (openDialog.ShowDialog() == DialogResult.OK)
                    textBoxTaskFile.Text = openDialog.FileName;
            }
        }

        private void checkBoxApplyTasks_CheckedChanged(object sender, EventArgs e) {
            panelTasksAndDependencies.Enabled = checkBoxApplyTasks.Checked;
        }

        private void checkBoxUpdateExistingLayout_CheckedChanged(object sender, EventArgs e) {
            // Ticking "update existing layout" hides the clear-layout warning; SaveData then sets
            // MergeSections from this box.
            panelWarning.Visible = !checkBoxUpdateExistingLayout.Checked;
        }
    }
}
