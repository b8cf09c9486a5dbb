/*
 * The DXF layer choice shown in a dialogue of its own when an import runs outside the import
 * wizard: the wizard's layer step (ImportDxfStep2) with an OK button. OK saves the choice; closing
 * the dialogue any other way leaves LayersToImport empty, so nothing is imported.
 */
using System;
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
    public class ImportControl : ImportDxfStep2
    {
        private ImportData importData;
        private bool accepted;

        public ImportControl()
        {
            var buttonOk = new Button { Text = "OK", Dock = DockStyle.Bottom };
            buttonOk.Click += ButtonOk_Click;
            Controls.Add(buttonOk);
        }

        /// <summary>
        /// Shows the layers read from the file, all ticked, with one section per layer preselected.
        /// The listener is the one of the view the import goes to; the choice itself needs none of it.
        /// </summary>
        public void Init(ActionListener listener, ImportOption[] layers)
        {
            importData = new ImportData(ImportData.Format.AutoCADdxf, true, ImportMethodEnum.OneSectionPerLayer) { LayerList = layers };
            Initialize(importData);
            LoadData();
        }

        /// <summary>
        /// The ticked layers once OK was pressed, otherwise none.
        /// </summary>
        public ImportOption[] LayersToImport
        {
            get { return accepted && importData.LayerList != null ? importData.LayerList : new ImportOption[0]; }
        }

        public float UnitLength
        {
            get { return importData.UnitLength; }
        }

        public bool SectionByLayer
        {
            get { return importData.ImportMethod == ImportMethodEnum.OneSectionPerLayer; }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            SaveData();
            accepted = true;
            FindForm()?.Close();
        }
    }
}
