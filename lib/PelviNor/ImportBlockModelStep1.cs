/*
 * Provides the wizard page that collects a solid block model file and an optional dot plot file
 * for import. It gets its ImportData the same way as the DXF export page: Initialize stores it
 * directly, and InitializeData either pushes it into the holder's UserData or relies on what the
 * holder already carries. LoadData turns the stored file names into one ';'-separated string, and
 * the browse buttons fill the two text boxes. SaveData splits the model box on ';' and appends the
 * dot plot path as the last name. Only the model path is checked for existence.
 */
using System;
using System.IO;
using System.Windows.Forms;

using SyvoLia.Graphics.Base;

using Transport;
using SyvoLia.Core;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Import a solid object block model file and an optional dot plot file.
    /// </summary>
    public partial class ImportBlockModelStep1 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
    {
        #region variables

        ImportData ImportDataInfo;
        SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

        #endregion

        public ImportBlockModelStep1()
        {
            InitializeComponent();
        }

        #region IimportStep Members

        public void Initialize(ImportData importData)
        {
            ImportDataInfo = importData;
        }

        #endregion
        public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder info)
        {
            this.ImportInfo = info;
            if (ImportDataInfo != null)
            {
                info.UserData = ImportDataInfo;
            }
        }

        public void LoadData()
        {
            // Initialize or InitializeData must have run first. When more than one name is stored,
            // the last one is the dot plot path that SaveData appended and goes into the dot plot
            // box; the rest go into the model box.
            ImportData iData = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            string fileNames = "";
            if (iData.FileNames != null && iData.FileNames.Length > 0)
            {
                int count = iData.FileNames.Length > 1 ? iData.FileNames.Length - 1 : iData.FileNames.Length;
                for (int i = 0; i < count; i++)
                {
                    fileNames += iData.FileNames[i];
                    // The separator goes only between names, with no trailing ';'.
                    if (i < count - 1) fileNames += ";";
                }
                if (count < iData.FileNames.Length) textBoxDotPlotFile.Text = iData.FileNames[count];
            }
            textBoxObjectModelFile.Text = fileNames;
        }

        public void SaveData()
        {
            ImportData iData = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            // Split always returns at least one element, so an empty box yields a single empty
            // name.
            string[] strings = textBoxObjectModelFile.Text.Split(';');
            if (strings != null && strings.Length > 0)
            {
                iData.FileNames = new string[strings.Length];
                for (int i = 0; i < strings.Length; i++)
                {
                    iData.FileNames[i] = strings[i];
                }
                // With a dot plot path the array is rebuilt one slot longer: model "a.blk" and dot
                // plot "d.dot" give {"a.blk","d.dot"}.
                if (textBoxDotPlotFile.Text.Length > 0)
                {
                    iData.FileNames = new string[strings.Length + 1];
                    for (int i = 0; i < strings.Length; i++)
                    {
                        iData.FileNames[i] = strings[i];
                    }
                    iData.FileNames[strings.Length] = textBoxDotPlotFile.Text;
                }
            }
            else iData.FileNames = null;
        }

        public bool Verify(out string error)
        {
            error = "";
            // The whole text is tested as one path, so a ';'-joined list of several names fails
            // this check.
            bool exists = File.Exists(textBoxObjectModelFile.Text);
            if (!exists) error += "Object model file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }

        public int VerifyData(out string error)
        {
            error = "";
            bool exists = File.Exists(textBoxObjectModelFile.Text);
            if (!exists) error += "Object model file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return 1;
            else
                return -1;
        }

        private void buttonObjectModelFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = ImportData.FileFilterOf(ImportData.Format.BlockModel);
            // With Multiselect off, FileNames has at most one entry, so the join loop yields just
            // that path.
            d.Multiselect = false;
            DialogResult r = d.ShowDialog();
            // Cancelling the dialog leaves the current text unchanged.
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                string fileNames = "";
                if (d.FileNames != null && d.FileNames.Length > 0)
                {
                    for (int i = 0; i < d.FileNames.Length; i++)
                    {
                        fileNames += d.FileNames[i];
                        if (i < d.FileNames.Length - 1) fileNames += ";";
                    }                
                }
                textBoxObjectModelFile.Text = fileNames;
            }
            d.Dispose();
        }

        private void buttonDotPlotFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = ImportData.FileFilterOf(ImportData.Format.DotPlot);
            // As with the model file, only one dot plot file can be picked, and its path replaces
            // the box text.
            d.Multiselect = false;
            DialogResult r = d.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                string fileNames = "";
                if (d.FileNames != null && d.FileNames.Length > 0)
                {
                    for (int i = 0; i < d.FileNames.Length; i++)
                    {
                        fileNames += d.FileNames[i];
                        if (i < d.FileNames.Length - 1) fileNames += ";";
                    }
                }
                textBoxDotPlotFile.Text = fileNames;
            }
            d.Dispose();
        }
    }
}
