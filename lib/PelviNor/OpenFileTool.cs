/*
 * Imports drawing data into the current scene graph through a step-by-step import wizard.
 * CreateFormats builds the list of offered formats and binds each one to CreateStepControl, which
 * supplies the wizard page for a step, and to PerformStep, which runs that step through NextStep.
 * For most formats NextStep picks a reader plugin and calls OpenFile. OpenFile reads sections and
 * a layer map, then CloseFile feeds them to the command handler and either shows its own layer
 * dialog or stores them in readSections and readLayers for a later step. ApplyToDrawingModel
 * commits the chosen layers through the handler and relinks section dependencies. CreateFormats
 * must run first, since it sets currentDrawingModel and handler, which every later step uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.C1Excel;
using netDxf;
using netDxf.Entities;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Tool tied to the OPENDB command; the host hands it the GUI through localContext before
    /// CreateFormats is called.
    /// </summary>
    public class OpenFileTool : MiningTool
    {
        /// <summary>
        /// Host GUI, set through the localContext setter; CreateFormats returns null while this is
        /// still null.
        /// </summary>
        protected Extensions.DeveloperGUI mainControl;
        /// <summary>
        /// Scene graph taken from mainControl.ModelContent in CreateFormats; imported sections,
        /// images and block models are added here.
        /// </summary>
        protected SceneGraph currentDrawingModel;
        /// <summary>
        /// Command handler over currentDrawingModel, recreated on each CreateFormats call;
        /// CloseFile feeds sections to it and ApplyToDrawingModel finishes the open-file command on
        /// it.
        /// </summary>
        private CommandHandler handler;
        /// <summary>
        /// Closed by CloseTool when it is not null.
        /// </summary>
        private readonly Form toolForm;

        /// <summary>
        /// Set once by the constructor from onlyCentreLines.
        /// </summary>
        public bool CentrelineOnly { get; private set; }

        protected bool connectDrawing;
        /// <summary>
        /// Sets Multiselect on the file dialog that OpenFile shows when no reader plugin has been
        /// chosen yet.
        /// </summary>
        protected bool allowMultipleFiles;
        /// <summary>
        /// Reader chosen per format in NextStep, or from the dialog filter in OpenFile; it stays on
        /// the tool between steps so that step 1 can reuse what step 0 read, such as the Deswik
        /// reader's ApplyXPropertiesToSections.
        /// </summary>
        private IMDCPlugin formatReaderPlugin;
        /// <summary>
        /// Sections read in step 0 and kept by CloseFile for a later wizard step; OpenFile resets
        /// it to null on each call.
        /// </summary>
        List<SectionData> readSections;
        /// <summary>
        /// Layer options built by CloseFile; a null value after OpenFile means nothing usable was
        /// read, which NextStep turns into IncorrectInput.
        /// </summary>
        ImportOption[] readLayers;

        public OpenFileTool(bool onlyCentreLines) : base(ToolCategoryEnum.ImportExport)
        {
            CentrelineOnly = onlyCentreLines;
        }


        public override void Exec(int startMode)
        {
        }

        /// <summary>
        /// Each call rebinds currentDrawingModel and replaces handler, so it must run before any
        /// wizard step. DXF and static structure imports are always offered; Mine24d, Deswik and
        /// block model imports are offered only when their AdvancedFeatures flags are set. Each
        /// format stores its ImportData.Format value as a byte ID, which CreateStepControl casts
        /// back.
        /// </summary>
        public List<ImportExportFormat> CreateFormats()
        {
            if (mainControl != null)
            {
                currentDrawingModel = mainControl.ModelContent;
                handler = new CommandHandler(currentDrawingModel);
                List<ImportExportFormat> formats = new List<ImportExportFormat>();

                ImportExportFormat exportFormat = new ImportExportFormat("Import " + ImportData.NameOf(ImportData.Format.AutoCADdxf),
                    ImportData.DescriptionOf(ImportData.Format.AutoCADdxf),
                    true, 2, (byte)ImportData.Format.AutoCADdxf, null,
                        CreateStepControl, this.PerformStep);
                formats.Add(exportFormat);

                if (AdvancedFeatures.EnableM4DImport)
                {
                    exportFormat = new ImportExportFormat("Import " + ImportData.NameOf(ImportData.Format.Mine24d),
                        ImportData.DescriptionOf(ImportData.Format.Mine24d),
                        true, 1, (byte)ImportData.Format.Mine24d, new List<int>() { 24 },
                            CreateStepControl, this.PerformStep);
                    formats.Add(exportFormat);
                }

                if (AdvancedFeatures.EnableDCADImport)
                {
                    exportFormat = new ImportExportFormat("Import " + ImportData.NameOf(ImportData.Format.DeswikCADxml), ImportData.DescriptionOf(ImportData.Format.DeswikCADxml),
                        true, 2, (byte)ImportData.Format.DeswikCADxml, new List<int>() { 24 },
                            CreateStepControl, this.PerformStep);
                    formats.Add(exportFormat);
                }

                exportFormat = new ImportExportFormat("Import " + ImportData.NameOf(ImportData.Format.StaticStructure),
                    ImportData.DescriptionOf(ImportData.Format.StaticStructure),
                    true, 1, (byte)ImportData.Format.StaticStructure, null,
                        CreateStepControl, this.PerformStep);
                formats.Add(exportFormat);

                if (AdvancedFeatures.EnableTestMode)
                {
                    exportFormat = new ImportExportFormat("Import " + ImportData.NameOf(ImportData.Format.BlockModel),
                        ImportData.DescriptionOf(ImportData.Format.BlockModel),
                        true, 1, (byte)ImportData.Format.BlockModel, null,
                            CreateStepControl, this.PerformStep);
                    formats.Add(exportFormat);
                }
                return formats;
            }
            return null;
        }

        /// <summary>
        /// Returns the wizard page for a format and step. Step 0 pages get a fresh ImportData that
        /// records whether the drawing is empty and defaults to AsFoundRoutes. A step with no page
        /// falls through to the null return. Single-step formats ignore step and always return
        /// their first page. Any ID outside the listed formats throws.
        /// </summary>
        public IImportExportStep CreateStepControl(ImportExportFormat format, int step, out string error)
        {
            error = "";
            switch ((ImportData.Format)format.ID)
            {
                case ImportData.Format.AutoCADdxf:
                    //First Data File
                    switch (step)
                    {
                        case 0:
                            ImportDxfStep1 dxfModule = new ImportDxfStep1();
                            var dxfData = new ImportData(ImportData.Format.AutoCADdxf, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes);
                            dxfModule.Initialize(dxfData);
                            return dxfModule;
                        case 1:
                            return new ImportDxfStep2();
                    }
                    break;
                case ImportData.Format.Mine24d:
                    ImportMine24DStep1 mine24DModule = new ImportMine24DStep1();
                    mine24DModule.Initialize(new ImportData(ImportData.Format.Mine24d, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes));
                    return mine24DModule;
                case ImportData.Format.Studio5:
                    ImportStudio5Step1 studio5Module = new ImportStudio5Step1();
                    studio5Module.Initialize(new ImportData(ImportData.Format.Studio5, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes));
                    return studio5Module;
                case ImportData.Format.DeswikCADxml:
                    switch (step) {
                        case 0:
                            ImportDeswikStep1 deswikModule = new ImportDeswikStep1();
                            // Deswik data also carries the model as LayoutData; the as cast gives
                            // null if the model is not a LayoutData.
                            var deswikData = new ImportData(ImportData.Format.DeswikCADxml, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes) {
                                CurrentLayout = mainControl.ModelContent as LayoutData
                            };
                            deswikModule.Initialize(deswikData);
                            return deswikModule;
                        case 1:
                            return new ImportDeswikStep2();
                    }
                    break;
                case ImportData.Format.StaticStructure:
                    ImportStaticStructureStep1 staticStructureModule = new ImportStaticStructureStep1();
                    staticStructureModule.Initialize(new ImportData(ImportData.Format.StaticStructure, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes));
                    return staticStructureModule;
                case ImportData.Format.BlockModel:
                    switch (step)
                    {
                        case 0:
                            ImportBlockModelStep1 blockModelModule = new ImportBlockModelStep1();
                            blockModelModule.Initialize(new ImportData(ImportData.Format.BlockModel, currentDrawingModel.IsEmpty(), ImportMethodEnum.AsFoundRoutes));
                            return blockModelModule;
                        case 1:
                            // The block model's second page reuses the Deswik step 2 page.
                            return new ImportDeswikStep2();
                    }
                    break;
                default:
                    throw new Exception(string.Format("Import format ID {0} is not supported!", format.ID));
            }
            return null;
        }

        /// <summary>
        /// The step's data must arrive in UserData as ImportData; anything else, including null,
        /// returns IncorrectInput with a message. Otherwise the step is handed to NextStep, which
        /// replaces the message.
        /// </summary>
        public ImportStepResultEnum PerformStep(ImportExportDataHolder importExportInfo, ImportExportFormat importFormat, int step, out string message)
        {
            message = "";
            var importData = importExportInfo.UserData as ImportData;
            if(importData == null)
            {
                message += "Step do not contain any read data.\n";
                return ImportStepResultEnum.IncorrectInput;
            }
            return NextStep(importData, step, out message);
        }

        /// <summary>
        /// Runs one wizard step for the data's format and returns Success unless a branch decides
        /// otherwise; a step that a format does not handle returns Success without doing anything.
        /// resultMessage is set only through OpenFile. Every step 0 creates a new reader, and a
        /// step 1 relies on the plugin, readSections and readLayers left by step 0 on this same
        /// tool instance.
        /// </summary>
        public ImportStepResultEnum NextStep(ImportData importData, int currentStep, out string resultMessage)
        {
            resultMessage = null;
            var step = ImportStepResultEnum.Success;
            switch (importData.DataType)
            {
                #region DXF
                case ImportData.Format.AutoCADdxf:
                    switch (currentStep)
                    {
                        case 0:
                            {
                                // Setting the plugin before OpenFile makes it take the path from
                                // importData instead of showing its own file dialog.
                                formatReaderPlugin = new AutoCADdxfConnection();
                                //This is incorrect for opening more then one file, but since we have no indication of multiple file import, this will stay incorrect unless it is changed
                                OpenFile(importData, out resultMessage);

                                // The layer options are handed to the wizard through importData;
                                // nothing is added to the drawing in this step.
                                importData.LayerList = readLayers;
                                importData.ImportMethod = ImportMethodEnum.AsFoundRoutes;

                                step = readLayers != null ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                                break;
                            }
                        case 1:
                            {
                                // An empty LayerList ends the step as Success without touching the
                                // drawing.
                                if (importData.LayerList.Length == 0)
                                {
                                    break;
                                }
                                // Commits the sections read in step 0 with the layers held in
                                // importData; false means the section names are not already set,
                                // unlike the other formats below.
                                ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength,
                                    importData.LayerList, importData.ImportMethod, false, importData);
                                break;
                            }
                    }
                    break;
                #endregion
                #region M24D
                case ImportData.Format.Mine24d:
                    if (currentStep == 0)
                    {
                        // Mine24d and Studio5 read and apply in one step, using every read layer
                        // rather than a user selection.
                        formatReaderPlugin = new M24DConnection();
                        OpenFile(importData, out resultMessage);
                        if (readLayers != null)
                        {
                            ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength,
                                readLayers, importData.ImportMethod, true, importData);
                        }
                        step = readLayers != null ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                    }
                    break;
                #endregion
                #region S5
                case ImportData.Format.Studio5:
                    if (currentStep == 0)
                    {
                        formatReaderPlugin = new S5Connection();
                        OpenFile(importData, out resultMessage);
                        if (readLayers != null)
                        {
                            ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength,
                                readLayers, importData.ImportMethod, true, importData);
                        }
                        step = readLayers != null ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                    }
                    break;
                #endregion
                #region Deswik
                case ImportData.Format.DeswikCADxml:
                    switch (currentStep)
                    {
                        case 0:
                            {
                                formatReaderPlugin = new DeswikCADxmlConnection();
                                var reader = (DeswikCADxmlConnection)formatReaderPlugin;
                                // The reader gets its file names, and optionally tasks and
                                // dependencies file names, before OpenFile runs; a tasks file also
                                // makes OpenFile show a progress window.
                                reader.CentrelineFiles = importData.FileNames;
                                reader.IncludeTasksFilename = importData.TasksFile;
                                reader.IncludeDependenciesFilename = importData.DependenciesFile;

                                //This is correct for importing more then one file since info is stored in an xml file with identifying info
                                OpenFile(importData, out resultMessage);

                                // A tasks file that yielded no task attributes fails the step with
                                // ErrorOccured, leaving resultMessage as OpenFile set it.
                                if (reader.TaskAttributes == null && importData.TasksFile != null)
                                {
                                    step = ImportStepResultEnum.ErrorOccured;
                                    break;
                                }

                                importData.RockTypeOptions = reader.TaskAttributes;
                                // With a tasks file, nothing is applied here; the sections go in
                                // at step 1, after a rock-type property has been chosen from
                                // RockTypeOptions.
                                if (readLayers != null && importData.TasksFile == null)
                                {
                                    ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength,
                                        readLayers, importData.ImportMethod, true, importData);
                                }
                                step = readLayers != null ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                                break;
                            }
                        case 1:
                            {
                                // Ore and waste names stay null unless a rock-type property is
                                // selected and its index is in range. For example, with options
                                // [A, B, C], a SpecifiedOreIndex of 1 gives B, while 3 or -1
                                // leaves null.
                                string oreAttrName = null;
                                string wasteAttrName = null;
                                if (!String.IsNullOrEmpty(importData.SelectedRockTypePropertyName))
                                {
                                    // The options list for the selected property comes from the
                                    // reader.TaskAttributes stored in step 0.
                                    var correspondingOptions = importData.RockTypeOptions[importData.SelectedRockTypePropertyName];
                                    if (importData.SpecifiedOreIndex >= 0 && importData.SpecifiedOreIndex < correspondingOptions.Count)
                                        oreAttrName = correspondingOptions[importData.SpecifiedOreIndex];
                                    if (importData.SpecifiedWasteIndex >= 0 && importData.SpecifiedWasteIndex < correspondingOptions.Count)
                                        wasteAttrName = correspondingOptions[importData.SpecifiedWasteIndex];
                                }

                                //Not sure this is correct when importing multiple files, since only one importData is stored while readSections might be many.
                                ((DeswikCADxmlConnection)formatReaderPlugin).ApplyXPropertiesToSections(
                                    importData.SelectedRockTypePropertyName, oreAttrName, wasteAttrName, importData.SelectedDensityPropertyName);

                                if (readLayers != null)
                                {
                                    ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength,
                                        readLayers, importData.ImportMethod, true, importData);
                                }
                                break;
                            }
                    }
                    break;
                #endregion
                #region ST
                case ImportData.Format.StaticStructure:
                    {
                        if (currentStep == 0)
                        {
                            // Only the first file name is opened as a static-structure image; the
                            // view is repainted whether or not it loaded.
                            var imageName = importData.FileNames[0];
                            step = this.OpenImageFile(imageName) ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                            mainControl.RepaintAll();
                        }

                        break;
                    }
                #endregion
                #region BM
                case ImportData.Format.BlockModel:
                    {
                        if (currentStep == 0)
                        {
                            // Block data is read through the Deswik reader's OpenBlockData rather
                            // than through OpenFile, so readSections and readLayers play no part
                            // here.
                            formatReaderPlugin = new DeswikCADxmlConnection();
                            List<MovingObject> movObjs = ((DeswikCADxmlConnection)formatReaderPlugin).OpenBlockData(importData);
                            Console.WriteLine("Opened " + importData.FileNames[0]);
                            // A second file name is read as a dot-plot spreadsheet and its points
                            // join the same list; any further names are ignored.
                            if(importData.FileNames.Length > 1)
                            {
                                movObjs.AddRange(this.OpenDotPlotFile(importData.FileNames[1]));
                            }
                            // Clearing the selection first means that, afterwards, it holds
                            // exactly the objects imported here.
                            currentDrawingModel.GetSelection().Clear();

                            foreach (var m in movObjs)
                            {
                                currentDrawingModel.AddBlockModel(m);
                                currentDrawingModel.GetSelection().AddBlockModel(m);
                            }
                            // An import that produced no objects reports IncorrectInput.
                            step = movObjs.Count > 0 ? ImportStepResultEnum.Success : ImportStepResultEnum.IncorrectInput;
                            mainControl.RepaintAll();
                        }

                        break;
                    }
                    #endregion
            }
            return step;
        }

        public override void CloseTool()
        {
            if (toolForm != null)
                toolForm.Close();
            base.CloseTool();
        }

        #region IO Operations
        /// <summary>
        /// Reads sections and layers with formatReaderPlugin and passes them to CloseFile.
        /// readSections and readLayers are cleared first, so a cancelled or failed read leaves both
        /// null for NextStep to detect. With no plugin set, a file dialog offers DXF plus the
        /// enabled formats and the chosen filter selects the plugin; otherwise the path is the
        /// first of importData.FileNames. IO errors are shown in a message box and swallowed; any
        /// other exception closes the progress window and is rethrown.
        /// </summary>
        private void OpenFile(ImportData importData, out string resultMessage)
        {
            resultMessage = null;
            readSections = null;
            readLayers = null;
            bool open;
            string path = null;
            if (formatReaderPlugin == null)  //If a user is running a Step, we can assume the plugin is already there (because we are past step 1). But if a user import without stepping, plugin is needed...
            {
                OpenFileDialog openDialog = new OpenFileDialog();
                openDialog.Multiselect = allowMultipleFiles;
                IMDCPlugin plg = new AutoCADdxfConnection();
                // Each filter is a "Name (*suffix)|*suffix" pair, joined by "|"; a suffix of .dxf
                // gives "Name (*.dxf)|*.dxf".
                openDialog.Filter = string.Format("{0} (*{1})|*{1}", plg.FileFormatName, plg.FileFormatSuffix);
                List<IMDCPlugin> pList = new List<IMDCPlugin>() { plg };
                if (AdvancedFeatures.EnableM4DImport)
                {
                    //Add a filter for the M24D file format (usually .dxml)
                    plg = new M24DConnection();
                    openDialog.Filter += string.Format("|{0} (*{1})|*{1}", plg.FileFormatName, plg.FileFormatSuffix);
                    pList.Add(plg);
                }
                if (AdvancedFeatures.EnableDCADImport)
                {
                    //Add a filter for the Deswik CAD file format (usually .xml)
                    plg = new DeswikCADxmlConnection();
                    openDialog.Filter += string.Format("|{0} (*{1})|*{1}", plg.FileFormatName, plg.FileFormatSuffix);
                    pList.Add(plg);
                }
                open = openDialog.ShowDialog() == DialogResult.OK;
                if (open)
                {
                    path = openDialog.FileName;
                    // FilterIndex is 1-based, hence the minus one; pList must list the plugins in
                    // the same order as their filters were appended.
                    formatReaderPlugin = pList[openDialog.FilterIndex - 1];
                }
                openDialog.Dispose();
            }
            else
            {
                // Null FileNames means there is nothing to open, and the method returns with both
                // fields null.
                open = importData.FileNames != null;
                if (open)
                    path = importData.FileNames[0];
            }
            if (open)
            {
                // The first path's file name, without its folder, titles any message box shown
                // here or in CloseFile.
                string windowTitle = Path.GetFileName(path);
                ProgressClass progress = null;
                if (formatReaderPlugin != null)
                {
                    DeswikCADxmlConnection plg = formatReaderPlugin as DeswikCADxmlConnection;
                    if (plg != null && plg.IncludeTasksFilename != null)
                    {
                        // A progress window is shown only for the Deswik reader when a tasks file
                        // is included.
                        progress = new ProgressClass(new string[] { "Loading file" });
                    }
                }
                try
                {
                    var layerDictionary = new Dictionary<string, Guid>();
                    List<SectionData> sections;
                    // With several files the title gets ", ..." appended; both branches read all
                    // files in one OpenData call on importData.
                    if (importData.FileNames.Length > 1)
                    {
                        windowTitle += ", ...";
                        sections = new List<SectionData>();
                        sections.AddRange(formatReaderPlugin.OpenData(importData, layerDictionary, handler, progress, out resultMessage));
                    }
                    else
                    {
                        sections = formatReaderPlugin.OpenData(importData, layerDictionary, handler, progress, out resultMessage);
                    }
                    if (progress != null)
                    {
                        progress.Close();
                    }
                    // The reader fills a name-to-Guid layer map; inverting it keys the options by
                    // Guid, as CloseFile expects.
                    var layerDictInv = ImportOption.Invert(layerDictionary);
                    CloseFile(sections, importData.FileNames, layerDictInv, windowTitle, importData);
                }
                catch (IOException e)
                {
                    string message = string.Format("The file cannot be read.Internal error:\n{0}", e.Message);
                    Console.WriteLine(message);
                    Console.WriteLine("(" + e.Message + ")");
                    if (progress != null)
                        progress.Close();
                    open = MessageBox.Show(mainControl, message, windowTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK;
                }
                catch (Exception)
                {
                    if (progress != null)
                        progress.Close();
                    throw;
                }
            }
        }

        //This method is only used once
        private void CloseFile(List<SectionData> sections, string[] path, Dictionary<Guid, ImportOption> layerDictionary, string windowTitle, ImportData importInfo)
        {
            // A handler boundary is opened, AlternateRoutes is reset, and every read section is
            // passed to BeginOpenFile before the selection is inspected.
            handler.BeginBoundary();
            handler.AlternateRoutes = new List<Section>();
            for (int i = 0; i < sections.Count; i++)
            {
                handler.BeginOpenFile(sections[i]);
            }

            // An empty selection after loading is reported as a format that is not accepted; a
            // count differing from either layer count is only logged.
            List<Graph> selectionGraphs = currentDrawingModel.GetSelection().GetGraph().Select(o => o.Value).ToList();
            List<Guid> layerList = UniqueLayers(sections);

            if (selectionGraphs.Count != layerDictionary.Count || selectionGraphs.Count != layerList.Count)
            {
                Console.WriteLine("Layer count inconsistant");
                Logger.WriteLog(MessageTypeEnum.Information, "Layer count inconsistant");
            }

            // Builds the layer options from the Guid-keyed map and the layers actually used by
            // section elements.
            var arrLayersOption = ImportOption.ToArray(layerDictionary, layerList);
            if (selectionGraphs.Count > 0)
            {
                selectionGraphs.Clear();

                if (formatReaderPlugin == null) // show step in custom dialogue box
                {
                    Extensions.ImportControl form = new Extensions.ImportControl();
                    form.Init(mainControl.ModelView.GetListener(), arrLayersOption);
                    mainControl.CreateSubForm(form, windowTitle, true, true);
                    // The layer choice is read after CreateSubForm returns. An empty array imports
                    // nothing, and SectionByLayer chooses one section per layer over a single
                    // section.
                    ImportOption[] result = form.LayersToImport;
                    if (result.Length != 0)
                    {
                        ApplyToDrawingModel(sections, path, form.UnitLength,
                                result, form.SectionByLayer ? ImportMethodEnum.OneSectionPerLayer : ImportMethodEnum.OneSectionOnly, false, importInfo);
                    }
                }
                else //store data to be used through the step wizard
                {
                    // Kept on the tool so that NextStep can test readLayers and a later step can
                    // apply readSections.
                    readSections = sections;
                    readLayers = arrLayersOption;
                }
            }
            else
            {
                string message = "File format not accepted.";
                MessageBox.Show(mainControl, message, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Commits the sections to the drawing through the handler's BeginOpenFile and EndOpenFile
        /// pair. If Mine24d or Deswik import is enabled, it also rebuilds dependency links against
        /// the sections now in the model. The dependent masters are collected before the handler
        /// runs, one per section, so depMasters[i] belongs to sections[i]. The last EndOpenFile
        /// argument is true only for Deswik data.
        /// </summary>
        private void ApplyToDrawingModel(List<SectionData> sections, string[] path, float unit, ImportOption[] layers, ImportMethodEnum importMethod,
            bool sectionNamesAlreadySet, ImportData importInfo)
        {
            List<DependentObjectList> depMasters = new List<DependentObjectList>();
            if (AdvancedFeatures.EnableM4DImport || AdvancedFeatures.EnableDCADImport)
            {
                for (int i = 0; i < sections.Count; i++)
                {
                    depMasters.Add(sections[i].DependentMasters);
                }
            }
            handler.BeginOpenFile(importInfo.AutoAttach, importInfo.MergeSections); //Start BeginOpenFile - command
            handler.EndOpenFile(path, unit, layers, importMethod, sectionNamesAlreadySet, importInfo.AutoAttach, importInfo.DataType == ImportData.Format.DeswikCADxml); //Finish BeginOpenFile - command
            //Run only if M24D import is selected
            if (AdvancedFeatures.EnableM4DImport || AdvancedFeatures.EnableDCADImport)
            {
                // Sections present in the drawing after EndOpenFile; read sections absent from
                // this list are skipped below.
                List<Section> secsInDrawingModel = currentDrawingModel.GetSections();
                /*When sections are read they create new guids and the import into a drawing model also does the same. Thus we need to match sections in the drawing model with the read ones to begin with*/
                for (int i = 0; i < sections.Count; i++)
                {
                    if (depMasters[i] == null)
                        continue; //No dependency to map
                    if (!secsInDrawingModel.Contains(sections[i]))
                        continue; //No dependency to map since section is not in the drawing model (it was probably merged in)

                    //Find the corresponding section in the drawing model
                    for (int j = 0; j < depMasters[i].Count; j++)
                    {
                        
                        // Each read link whose DependentID matches a model section makes that
                        // section a master of sections[i], keeping the link's action, trigger and
                        // time; links with no match are dropped.
                        DependentObject depObjData = depMasters[i][j];
                        var correspondingSec = (SectionData)currentDrawingModel.GetSectionBy(depObjData.DependentID);
                        if (correspondingSec != null)
                        {
                            //The file we read is the dependent child, so we need to invert this, by parsing the layout data null and reading the sectionData as IDependentObjectData
                            //I.e. the file we read is child to the file correspondingSec is linked with.
                            sections[i].AddDependentMaster(null, correspondingSec, depObjData.LinkAction, depObjData.TriggerOn, depObjData.TimeFromEvent, ModifyDependentEnum.NothingChanged);
                        }
                    }
                    //Map the guid of the dependt master with what we read - i.e. if we read a sectiondata "A" and with this read link to something with GUID 123,
                    //then find the corresponding section to be 321, and create a new link between A and 321 using the current model. DependentMasters is likely read dicrectly from XML import plugin.
                }
            }
            mainControl.ContentChanged();//Label enabling IO buttons
        }

        /// <summary>
        /// Collects the LayerID of every element in all sections, in order of first appearance and
        /// without duplicates; elements on layers a, b, a, c give [a, b, c].
        /// </summary>
        private List<Guid> UniqueLayers(List<SectionData> sections)
        {
            List<Guid> layerList = new List<Guid>();
            for (int i = 0; i < sections.Count; i++)
            {
                SectionData sect = sections[i];
                int ec = sect.GetElementCount();
                for (int j = 0; j < ec; j++)
                {
                    if (!layerList.Contains(sect.GetElementAt(j).LayerID))
                    {
                        layerList.Add(sect.GetElementAt(j).LayerID);
                    }
                }
            }
            return layerList;
        }

        /// <summary>
        /// Loads an image through the handler with the colour table from Colour.ReadColourTable. It
        /// returns false after a warning box on IOException and lets any other exception propagate.
        /// </summary>
        public bool OpenImageFile(string path)
        {
            bool success;
            //The reason for using filename (without extension) is that it is used in CloseDB command equivalent CloseStaticStructure
            string imageName = System.IO.Path.GetFileNameWithoutExtension(path);
            try
            {
                List<int[]> colTab = Colour.ReadColourTable();

                handler.OpenImageFile(path, imageName, colTab);
                success = true;
            }
            catch (IOException e)
            {
                string message = "The file \"" + path + "\" cannot be read.";
                Console.WriteLine(message);
                Console.WriteLine("(" + e.Message + ")");
                string img_path = Path.GetFileName(path);
                MessageBox.Show(mainControl, message, img_path, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reads a spreadsheet into point objects, one for each data row of every sheet; row 0
        /// holds the X, Y and Z headers. Each object is named after the file plus its row number
        /// and holds a one-vertex model. On IOException a warning is shown and the points added so
        /// far are returned.
        /// </summary>
        public List<MovingObject> OpenDotPlotFile(string path)
        {
            List<MovingObject> movObjects = new List<MovingObject>();
            string name = System.IO.Path.GetFileNameWithoutExtension(path);
            try
            {
                C1XLBook importBook = new C1XLBook();
                importBook.Load(path, true);
                foreach (XLSheet sheet in importBook.Sheets)
                {
                    // Each stays -1 if row 0 has no such header.
                    int xColumn = -1;
                    int yColumn = -1;
                    int zColumn = -1;

                    //Find column indeces
                    for (int col = 0; col < sheet.Columns.Count; col++)
                    {
                        // Headers match by exact, case-sensitive text; if a name repeats, the last
                        // matching column wins.
                        var cell = sheet[0, col];
                        if (cell.Text.Equals("X"))
                        {
                            xColumn = col;
                        }
                        if (cell.Text.Equals("Y"))
                        {
                            yColumn = col;
                        }
                        if (cell.Text.Equals("Z"))
                        {
                            zColumn = col;
                        }
                    }
                    //Vertex 1 is the first item
                    for (int vertex = 1; vertex < sheet.Rows.Count; vertex++)
                    {
                        double x = Convert.ToDouble(sheet[vertex, xColumn].Text) - 589000d;
                        double y = Convert.ToDouble(sheet[vertex, yColumn].Text) - 7036000d;
                        double z = Convert.ToDouble(sheet[vertex, zColumn].Text);

                        GraphList geom = new GraphList();
                        geom.Add(new Vertex(x, y, z));

                        MovingObject obj = new MovingObject(name + " " + vertex.ToString());
                        obj.Set3DModel(geom, null);
                        // new double[3] is all zeros, so the object's space is placed at (0, 0,
                        // 0).
                        obj.GetSpace().SetPosition(new Vertex(new double[3]));

                        movObjects.Add(obj);
                    }
                }

            }
            catch (IOException e)
            {
                string message = "The file \"" + path + "\" cannot be read.";
                Console.WriteLine(message);
                Console.WriteLine("(" + e.Message + ")");
                string dp_path = Path.GetFileName(path);
                MessageBox.Show(mainControl, message, dp_path, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
            }

            return movObjects;
        }

        #endregion

        protected override bool Handles(CommandsAndStates command)
        {
            // The tool answers only the OPENDB command.
            return command == CommandsAndStates.OPENDB;
        }


        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.OPENDB; }
        }

        protected override object localContext
        {
            get { return mainControl; }
            // The setter casts to DeveloperGUI, so any other non-null type throws
            // InvalidCastException.
            set { mainControl = (Extensions.DeveloperGUI)value; }
        }

        private void ToolForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            base.ToolClosed();
        }
    }
}
