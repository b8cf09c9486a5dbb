/*
 * Copies the selected part of a SceneGraph to the Windows clipboard and pastes it back as new
 * sections. A copy gathers selected edges and sections into a fresh SceneGraph, binary-serializes
 * it and stores the bytes under a custom clipboard format. A paste reads those bytes, deserializes
 * them, gives every vertex and section a new ID and adds them to the target model with renamed
 * sections. Exec drives both paths through the DeveloperGUI set via localContext, which must be
 * set before Exec does anything.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization.Formatters.Binary;

namespace PelviNor
{
    public class CopyPasteTool : MiningTool
    {

        /// <summary>
        /// Host control supplying the model and repaint; set only through localContext, and Exec
        /// does nothing while it is null.
        /// </summary>
        private Extensions.DeveloperGUI mainControl = null;

        public CopyPasteTool()
            : base(ToolCategoryEnum.ModifierTool)
        {

        }


        /// <summary>
        /// Returns false and leaves the clipboard untouched when the gathered copy has no sections,
        /// so a selection with nothing to copy never overwrites the clipboard.
        /// </summary>
        public static bool CopySelectedToClipboard(SceneGraph drawingModel)
        {
            SceneGraph copyOfSelection = Copy(drawingModel);
            if (copyOfSelection.ContainsSections)
            {
                copyOfSelection.ResetBeforeSave();
                copyOfSelection.GetGraph().OverrideDataInflation = true;

                Save(copyOfSelection);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false if the clipboard holds nothing under SMFormat; otherwise loads, pastes and
        /// reports success.
        /// </summary>
        public static bool PasteFromClipboard(SceneGraph drawingModel)
        {
            if (IsDataPresent)
            {
                SceneGraph copyOfSelection = Load();

                Paste(drawingModel, copyOfSelection);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Branches on the inherited state rather than startMode; only the paste branch repaints,
        /// since copying does not change the model.
        /// </summary>
        public override void Exec(int startMode)
        {
            if (mainControl != null)
            {
                SceneGraph drawingModel = mainControl.ModelContent;

                switch (state)
                {
                    case CommandsAndStates.CopySection:
                        {

                            CopySelectedToClipboard(drawingModel);

                        }
                        break;
                    case CommandsAndStates.PasteSection:
                        {
                            PasteFromClipboard(drawingModel);
                            mainControl.RepaintAll();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts both the copy and paste commands.
        /// </summary>
        protected override bool Handles(CommandsAndStates command)
        {
            return command == CommandsAndStates.CopySection || command == CommandsAndStates.PasteSection;
        }

        /// <summary>
        /// GetFormat registers the format name with Windows if it is not yet known; Save, Load and
        /// both presence checks all key on this name.
        /// </summary>
        public static DataFormats.Format SMFormat = DataFormats.GetFormat("SyvoLiaFormat");

        /// <summary>
        /// Builds the copy from two sources: each selected edge together with its owning section,
        /// and each selected section together with all its edges. Contains checks keep any edge or
        /// section from being added twice when both sources overlap.
        /// </summary>
        private static SceneGraph Copy(SceneGraph drawingModel)
        {
            SceneGraph selection = drawingModel.GetSelection();

            SceneGraph copyOfSelection = new SceneGraph();

            if (selection.ContainsDrawingElements)
            {
                List<Edge> selectedEdges = selection.Lines;
                for (int i = 0; i < selectedEdges.Count; i++)
                {
                    copyOfSelection.AddGraphElement(selectedEdges[i]);
                    if (!copyOfSelection.ContainsSection(selectedEdges[i].Section))
                    {
                        copyOfSelection.AddSection(selectedEdges[i].Section);
                    }
                }
            }

            if (selection.ContainsSections)
            {
                List<Section> sections = selection.GetSections();

                for (int j = 0; j < sections.Count; j++)
                {
                    // For a section that is not in the model, its edges are still copied and each
                    // edge's own section is added instead of the listed one.
                    if (drawingModel.ContainsSection(sections[j]))
                    {
                        Section section = sections[j];

                        if (!copyOfSelection.ContainsSection(section))
                        {
                            copyOfSelection.AddSection(section);
                        }

                        GraphList graph = section.GetGraph();

                        for (int k = 0; k < graph.Count; k++)
                        {
                            if (graph[k] is Edge && !copyOfSelection.ContainsGraphElement(graph[k]))
                            {
                                Edge edge = (Edge)graph[k];
                                copyOfSelection.AddGraphElement(edge);
                            }
                        }
                    }
                    else
                    {
                        GraphList graph = sections[j].GetGraph();

                        for (int k = 0; k < graph.Count; k++)
                        {
                            if (graph[k] is Edge && !copyOfSelection.ContainsGraphElement(graph[k]))
                            {
                                Edge edge = (Edge)graph[k];
                                copyOfSelection.AddGraphElement(edge);

                                if (!copyOfSelection.ContainsSection(edge.Section))
                                {
                                    copyOfSelection.AddSection(edge.Section);
                                }
                            }
                        }
                    }
                }
            }

            return copyOfSelection;
        }

        private static void Paste(SceneGraph drawingModel, SceneGraph copyOfSelection)
        {
            // References and sections are rebuilt on the deserialized copy before IDs change.
            copyOfSelection.SetReferences(true);
            copyOfSelection.ValidateSections();

            List<Graph> vertices = copyOfSelection.GetGraph().Select(kvp => kvp.Value).ToList();
            List<Section> sections = copyOfSelection.GetSections();

            // generate new Ids
            foreach (Graph vertex in vertices)
            {
                vertex.GenerateNewID2();
            }
            foreach (Section section in sections)
            {
                section.GenerateNewID();
            }

            // add it to the model
            foreach (Graph vertex in vertices)
            {
                drawingModel.AddGraph(vertex);
            }
            // The loop variable is typed SectionData, so each Section is cast as it is iterated.
            foreach (SectionData section in sections)
            {
                section.Colour = new Colour().RGBa;

                string sectionName = section.Name + " - copy";

                // Picks a unique name: "Roof" becomes "Roof - copy"; if that exists, "Roof - copy
                // (2)" is tried, then "(3)" and so on until the model has no section by that name.
                if (drawingModel.ContainsSection(sectionName))
                {
                    int indexSuffix = 2;
                    string sectionNameIndexed = string.Format("{0} ({1})", sectionName,indexSuffix++);

                    while (drawingModel.ContainsSection(sectionNameIndexed))
                        sectionNameIndexed = string.Format("{0} ({1})", sectionName, indexSuffix++);

                    sectionName = sectionNameIndexed;
                }

                section.Name = sectionName;

                drawingModel.AddSection((Section)section);



                // Pasted sections are added to the selection, so they are the ones selected right
                // after the paste.
                drawingModel.GetSelection().AddSection((Section)section);
            }
        }

        /// <summary>
        /// Serializes the whole graph into a byte array first, then places it on the clipboard
        /// under SMFormat.
        /// </summary>
        private static void Save(SceneGraph drawingModel)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter serializer = new BinaryFormatter();
            byte[] data = null;

            try
            {
                serializer.Serialize(ms, drawingModel);
                data = ms.ToArray();
                ms.Close();
                ms.Dispose();
                ms = null;
            }
            catch (Exception)
            {
                if (ms != null && ms.CanRead)
                {
                    ms.Close();
                }
                throw;
            }

            Clipboard.SetDataObject(new DataObject(SMFormat.Name, data));
        }



        /// <summary>
        /// Returns null when the clipboard has no bytes under SMFormat.
        /// </summary>
        private static SceneGraph Load()
        {
            SceneGraph drawingModel = null;

            //Get the data from memory
            IDataObject iData = Clipboard.GetDataObject();

            MemoryStream ms = null;
            
            byte[] data =  (byte[])iData.GetData(SMFormat.Name);

            if (data != null)
            {
                      
                BinaryFormatter serializer = new BinaryFormatter();
                // Types in the stream are resolved through KnownTypesBinder during
                // deserialization.
                serializer.Binder = new SyvoLia.Core.KnownTypesBinder();
                ms = new MemoryStream(data);

                drawingModel = (SceneGraph)serializer.Deserialize(ms);
            }
                       


            return drawingModel;
        }


        /// <summary>
        /// Asks the clipboard directly for the format; IsDataPresent checks the same name through
        /// the data object.
        /// </summary>
        public static bool ClipboardContainsData
        {
            get
            {
                return Clipboard.ContainsData(SMFormat.Name);
            }
        }

        public static bool IsDataPresent
        {
            get
            {
                IDataObject iData = Clipboard.GetDataObject();
                return iData.GetDataPresent(SMFormat.Name);
            }
        }

        /// <summary>
        /// Reports CopySection even though Handles also accepts PasteSection.
        /// </summary>
        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.CopySection; }
        }

        protected override object localContext
        {
            get
            {
                return this.mainControl;
            }
            set
            {
                // Casts the supplied context to DeveloperGUI, so any other type throws here.
                this.mainControl = (Extensions.DeveloperGUI)value;
            }
        }


        #region UserInputEvents
        public void MousePressed(object sender, MouseEventArgs e)
        {
          
        }
        #endregion

    }
}
