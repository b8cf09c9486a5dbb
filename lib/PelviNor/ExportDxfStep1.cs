/*
 * Provides the wizard page that collects the DXF target path for the centreline export and warns
 * when the drawing is empty. Its ImportData comes from Initialize or, failing that, from the
 * UserData of the holder given to InitializeData. InitializeData copies the first into the holder
 * when both are present. LoadData fills the path box and shows the warning, the browse button
 * replaces the path, and SaveData writes the path back as the only file name.
 */
using System;
using System.IO;
using System.Windows.Forms;

using SyvoLia.Graphics.Base;

using Transport;

using netDxf;
using netDxf.Header;
using netDxf.Tables;
using netDxf.Objects;

using SyvoLia.Core;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Export file to dxf format.
    /// </summary>
    public partial class ExportDxfStep1 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
    {
        #region variables

        ImportData ImportDataInfo;
        SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

        #endregion

        public ExportDxfStep1()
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
            // When Initialize ran first, its object is placed in the holder so that later steps
            // reading UserData share this same ImportData.
            if (ImportDataInfo != null)
            {
                info.UserData = ImportDataInfo;
            }
        }

        public void LoadData()
        {
            // Initialize or InitializeData must have run before this call, since one of them
            // supplies the data read here.
            ImportData m = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            string fileNames = "";
            // Only the first stored name is shown; a null or empty array leaves the box blank.
            if (m.FileNames != null && m.FileNames.Length > 0)
                fileNames = m.FileNames[0];
            textBoxCentrelineFile.Text = fileNames;
            checkBoxSelected.Visible = false;
            panelLineFormat.Visible = false;
            // The line format panel and the selection checkbox are always hidden, so only the path
            // and, for an empty layout, the warning are visible.
            panelWarning.Visible = m.IsCurrentLayoutEmpty;
        }

        public void SaveData()
        {
            ImportData m = ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            // Any earlier names are replaced by a single entry holding the box text, even when
            // that text is empty.
            m.FileNames = new string[] { textBoxCentrelineFile.Text };
        }

        public bool Verify(out string error)
        {
            error = "";
            bool exists = File.Exists(textBoxCentrelineFile.Text);
            if (String.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }

        public int VerifyData(out string error)
        {
            error = "";
            if (!File.Exists(textBoxCentrelineFile.Text)) error += "Centre line file does not exist!\n";
            if (String.IsNullOrEmpty(error))
                return 1;
            else
                return -1;
        }

        private void buttonCentrelineFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog d = new SaveFileDialog())
            {
                d.Filter = ImportData.FileFilterOf(ImportData.Format.AutoCADdxf);
                DialogResult r = d.ShowDialog();
                // Cancelling the dialog leaves the current path unchanged.
                if (r == System.Windows.Forms.DialogResult.OK)
                    textBoxCentrelineFile.Text = d.FileName;
            }
        }
    }
}
