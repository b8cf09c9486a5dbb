/*
 * Collects the centreline file, its length unit and the dependency, auto-attach and update-layout
 * options as a wizard step, moving them between the controls and a shared ImportData. Both
 * LoadData and SaveData take that object from Initialize or else from the holder's UserData.
 * Verify and VerifyData fail with a message while the chosen file does not exist.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
  public partial class ImportMine24DStep1 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
  {
    private ImportData ImportDataInfo;
    private SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

    #region Public API

    public ImportMine24DStep1()
    {
      InitializeComponent();
    }

    #region Implementation of IimportStep

    public void Initialize(ImportData importData)
    {
      ImportDataInfo = importData;
    }

    #endregion
    #endregion

    #region SyvoLia.Baseclasses.IImportExportStep

    public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder info)
    {
      ImportInfo = info;

      if (ImportDataInfo != null)
      {
        info.UserData = ImportDataInfo;
      }
    }

    public void LoadData()
    {
      var importDataInfo = ImportDataInfo ?? (ImportData)ImportInfo.UserData;

      // The update option and the clear-layout warning appear only when a layout already exists.
      checkBoxUpdateExistingLayout.Visible = !importDataInfo.IsCurrentLayoutEmpty;
      checkBoxUpdateExistingLayout.Checked = importDataInfo.MergeSections;
      panelWarning.Visible = !importDataInfo.IsCurrentLayoutEmpty && !importDataInfo.MergeSections;
      checkBoxLinks.Checked = importDataInfo.ReadDependencies;
			checkBoxAutoAttach.Checked = importDataInfo.AutoAttach;
			// Only a factor of exactly 1.0 selects meters; any other value, such as 0.3048,
			// selects feet.
			comboBoxUnits.SelectedIndex = (importDataInfo.UnitLength == 1.0f ? 0 : 1);
		}

		public void SaveData()
    {
      var importDataInfo = ImportDataInfo ?? (ImportData)ImportInfo.UserData;

      // The text box path becomes a one-element file list whether or not the file exists, since
      // the verify methods do that check.
      importDataInfo.FileNames = new string[] { textBoxCentrelineFile.Text };
      importDataInfo.ReadDependencies = checkBoxLinks.Checked;
      importDataInfo.AutoAttach = checkBoxAutoAttach.Checked;
      importDataInfo.MergeSections = checkBoxUpdateExistingLayout.Checked;

			// Index 1 stores 0.3048 metres per foot, and no selection (index -1) falls through to
			// 1.0.
			switch (comboBoxUnits.SelectedIndex)
			{
				case 0:
					importDataInfo.UnitLength = 1.0f;
					break;
				case 1:
					importDataInfo.UnitLength = 0.3048f; // Feet to meters.
					break;
				default:
					importDataInfo.UnitLength = 1.0f;
					break;
      }
    }

    public bool Verify(out string error)
    {
      error = "";

      // File.Exists is false for an empty path, so an untouched text box fails here.
      if (!File.Exists(textBoxCentrelineFile.Text))
      {
        error += "Centre line file does not exist!\n";
      }

      if (string.IsNullOrEmpty(error))
      {
        return true;
      }

      return false;
    }

    public int VerifyData(out string error)
    {
      error = "";

      if (!File.Exists(textBoxCentrelineFile.Text))
      {
        error += "Centre line file does not exist!\n";
			}

      if (string.IsNullOrEmpty(error))
      {
        return 1;
      }

      return -1;
    }

    #endregion

    private void buttonCentrelineFile_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog centrelineFile = new OpenFileDialog())
      {
        centrelineFile.Filter = ImportData.FileFilterOf(ImportData.Format.Mine24d);
        centrelineFile.Multiselect = false;

        if (centrelineFile.ShowDialog() == DialogResult.OK)
        {
          textBoxCentrelineFile.Text = centrelineFile.FileName;
        }
      }
    }

    private void checkBoxUpdateExistingLayout_CheckedChanged(object sender, EventArgs e)
    {
      // The warning about clearing the layout is hidden while the update option is ticked.
      panelWarning.Visible = !checkBoxUpdateExistingLayout.Checked;
    }
  }
}
