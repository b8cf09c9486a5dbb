/*
 * Exports the visible edges of the current drawing model to a DXF file as plain 3D lines, through
 * a one-step wizard. CreateFormats offers a single DXF export format bound to CreateStepControl
 * and PerformStep, and it also sets currentDrawingModel and handler, so it must run before any
 * step. PerformStep unwraps the wizard's ImportData, and NextStep writes the file, turning a save
 * failure into IncorrectInput.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using System.Collections.Generic;
using netDxf.Entities;

namespace PelviNor
{
    /// <summary>
    /// Tool tied to the SAVEDB command; mainControl arrives through localContext.
    /// </summary>
    public class SaveFileTool : MiningTool
    {
        protected Extensions.DeveloperGUI mainControl;
        protected SceneGraph currentDrawingModel;
        private CommandHandler handler;
        public SaveFileTool()
            :base(ToolCategoryEnum.ImportExport)
        {
            
        }

        public override void Exec(int startMode)
        {
        }

        /// <summary>
        /// Returns null until localContext has supplied mainControl.
        /// </summary>
        public List<ImportExportFormat> CreateFormats()
        {
            if (mainControl != null)
            {
                currentDrawingModel = mainControl.ModelContent;
                handler = new CommandHandler(currentDrawingModel);
                List<ImportExportFormat> formats = new List<ImportExportFormat>();

                string exportDescription = "Saves a centreline model to a dxf-file. No dependencies nor any properties are saved - only the centrelines.";
                ImportExportFormat exportFormat = new ImportExportFormat("Export layout to " + ImportData.NameOf(ImportData.Format.AutoCADdxf),
                    exportDescription,
                    false, 1, (byte)ImportData.Format.AutoCADdxf, new List<int>() { 1 },
                        CreateStepControl, this.PerformStep);
                formats.Add(exportFormat);

                return formats;
            }
            return null;
        }

        /// <summary>
        /// Only step 0 of the DXF format has a page; other steps return null. Any other format ID
        /// sets error and then throws.
        /// </summary>
        public IImportExportStep CreateStepControl(ImportExportFormat format, int step, out string error)
        {
            error = "";
            if (format.ID == (byte)ImportData.Format.AutoCADdxf)
            {
                //First Data File
                switch (step)
                {
                    case 0:
                        ExportDxfStep1 module = new ExportDxfStep1();
                        var importData = new ImportData(ImportData.Format.AutoCADdxf, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes);
                        module.Initialize(importData);
                        return module;
                }
            }
            else
            {
                error = string.Format("Export format ID {0} is not supported!", format.ID);
                throw new Exception(string.Format("Export format ID {0} is not supported!", format.ID));
            }

            return null;
        }

        public ImportStepResultEnum PerformStep(ImportExportDataHolder importExportInfo, ImportExportFormat exportFormat, int step, out string error)
        {
            error = "";
            var exportData = importExportInfo.UserData as ImportData;
            if (exportData == null)
            {
                error += "Step do not contain any read data.\n";
                return ImportStepResultEnum.IncorrectInput;
            }
            if (!NextStep(exportData, step))
            {
                return ImportStepResultEnum.IncorrectInput;
            }
            return ImportStepResultEnum.Success;
        }

        /// <summary>
        /// Only DXF step 0 does any work; every other format and step returns true. Each visible
        /// Edge in the graph becomes one line from Begin to End, and other element types are
        /// skipped. A failed save shows the exception text in an error box and returns false.
        /// </summary>
        public bool NextStep(ImportData exportData, int step)
        {
            bool success = true;
            if (exportData.DataType == ImportData.Format.AutoCADdxf && step == 0)
            {
                //Export to DXF
                string pathToExport = exportData.FileNames[0];
                ElementList model = currentDrawingModel.GetGraph();
                List<EntityObject> exportList = new List<EntityObject>();
                for (int i = 0; i < model.Count; i++)
                {
                    SyvoLia.Baseclasses.Edge edge = model[i] as SyvoLia.Baseclasses.Edge;
                    if (edge != null)
                    {
                        if(model[i].IsVisible())
                        {
                            double[] begin = edge.Begin.Coord;
                            double[] end = edge.End.Coord;
                            exportList.Add(new netDxf.Entities.Line(new netDxf.Vector3(begin[0],begin[1],begin[2]),
                                                    new netDxf.Vector3(end[0],end[1],end[2])));
                        }
                        
                    }
                }
                var doc = new netDxf.DxfDocument();
                doc.AddEntity(exportList);
                try
                {
                    // The false argument makes netDxf write an ASCII DXF rather than a binary one.
                    doc.Save(pathToExport, false);
                }
                catch (Exception e)
                {
                    success = false;
                    MessageBox.Show(e.Message, "Error during save", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return success;
        }

        protected override bool Handles(CommandsAndStates command)
        {
            return command == CommandsAndStates.SAVEDB;
        }

        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.SAVEDB; }
        }

        protected override object localContext
        {
            get { return mainControl; }
            // The setter casts to DeveloperGUI, so any other non-null type throws
            // InvalidCastException.
            set { mainControl = (Extensions.DeveloperGUI)value; }
        }
    }
}
