/*
 * Wizard page that holds the path of a static structure model file for import. Initialize or
 * InitializeData supplies the ImportData first. LoadData then shows its FileNames joined by ';' in
 * the text box, and SaveData splits the text back into FileNames. Verify or VerifyData accept only
 * a text that names an existing file.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
    public partial class ImportStaticStructureStep1 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
    {
        #region Data members

        ImportData ImportDataInfo;
        SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

        #endregion

        #region Constructor

        public ImportStaticStructureStep1()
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
            // Hands the ImportData from Initialize to the holder so later steps share it.
            if (ImportDataInfo != null)
                info.UserData = ImportDataInfo;
        }

        public void LoadData()
        {
            // Throws if neither Initialize nor InitializeData ran before this call.
            var data = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;

            string joinedFilenames = "";
            // A null or empty FileNames leaves the box blank; {"a.x", "b.x"} becomes "a.x;b.x",
            // with no separator after the last name.
            if (data.FileNames != null && data.FileNames.Length > 0)
            {
                for (int i = 0; i < data.FileNames.Length; ++i)
                {
                    joinedFilenames += data.FileNames[i];
                    if (i < data.FileNames.Length - 1)
                        joinedFilenames += ";";
                }
            }
            textBoxObjectModelFile.Text = joinedFilenames;
        }

        public void SaveData()
        {
            var data = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;

            // Split always returns at least one element: "a.x;b.x" gives two names, and an empty
            // box gives one empty name rather than none.
            string[] filenames = textBoxObjectModelFile.Text.Split(';');
            if (filenames != null && filenames.Length > 0)
            {
                // Builds a new array and assigns it, so the previous FileNames array is replaced
                // rather than changed.
                data.FileNames = new string[filenames.Length];
                for (int i = 0; i < filenames.Length; ++i)
                    data.FileNames[i] = filenames[i];
            }
            else
                data.FileNames = null;
        }

        public bool Verify(out string error)
        {
            error = "";
            // The whole text is tested as one path, without the split on ';' that SaveData
            // applies.
            if (!System.IO.File.Exists(textBoxObjectModelFile.Text))
                error = error + "Object model file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return true;
            return false;
        }

        /// <summary>
        /// Same check as Verify, reporting 1 for success and -1 for failure.
        /// </summary>
        public int VerifyData(out string error)
        {
            error = "";
            if (!System.IO.File.Exists(textBoxObjectModelFile.Text))
                error += "Object model file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return 1;
            return -1;
        }

        #endregion

        #region Buttons callback functions

        private void buttonObjectModelFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = ImportData.FileFilterOf(ImportData.Format.StaticStructure);
            // With single selection, FileNames holds just the chosen file after OK, so the join
            // below yields that path alone; on Cancel the text box keeps its previous value.
            openFile.Multiselect = false;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                string joinedFilenames = "";
                if (openFile.FileNames != null && openFile.FileNames.Length > 0)
                {
                    for (int i = 0; i < openFile.FileNames.Length; ++i)
                    {
                        joinedFilenames += openFile.FileNames[i];
                        if (i < openFile.FileNames.Length - 1)
                            joinedFilenames += ";";
                    }
                }
                textBoxObjectModelFile.Text = joinedFilenames;
            }
            openFile.Dispose();
        }

        #endregion
    }
}
