using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Implements method for saving, loading, pasting and copying mining section to/from clipboard
    /// </summary>
    [Serializable]
    public class ClipboardSection
    {
        // Clipboard section format
        public static DataFormats.Format SMFormat = DataFormats.GetFormat("SyvoLiaFormat");

        public static bool ClipboardContainsData
        {
            get
            {
                return Clipboard.ContainsData(ClipboardSection.SMFormat.Name);
            }
        }

        public static bool IsDataPresent
        {
            get
            {
                return Clipboard.GetDataObject().GetDataPresent(ClipboardSection.SMFormat.Name);
            }
        }


        /// <summary>
        /// Copies selected object in the drawing model to clipboard
        /// </summary>
        /// <param name="drawingModel">Drawing model</param>
        public static bool CopySelectedToClipboard(SceneGraph drawingModel)
        {
            ClipboardSection cbSection = new ClipboardSection();

            if (cbSection.Copy(drawingModel))
            {
                drawingModel.ResetBeforeSave();

                Save(cbSection);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Pastes mining section and all connected mining section and elements from clipboard
        /// </summary>
        /// <param name="drawingModel">Drawing model</param>
        public static bool PasteFromClipboard(SceneGraph drawingModel)
        {

            if (IsDataPresent)
            {
                ClipboardSection clipArray = Load();

                clipArray.Paste(drawingModel);
                return true;
            }

            return false;
        }


        private ClipboardSection() { }

        /// <summary>
        /// Copies selected elements from drawingmodel to the clipboard
        /// </summary>
        /// <param name="drawingModel">Drawing model</param>
        private bool Copy(SceneGraph drawingModel)
        {
            copiedSections = new List<Section>();
            copiedContent = new GraphList();

            List<Section> sectionsInSelection = drawingModel.GetSelection().GetSections();
            // Adds all selected Graphs or sections to copied lists
            if (sectionsInSelection.Count > 0)
            {
                if (drawingModel.ContainsSection(sectionsInSelection[0]))
                {  // Copy data
                    for (int i = 0; i < sectionsInSelection.Count; i++)
                    {
                        copiedSections.Add(sectionsInSelection[i]);
                        GraphList secGraph = copiedSections[i].GetGraph();
                        for (int j = 0; j < secGraph.Count; j++)
                        {
                            Graph g = secGraph[j];
                            if (!copiedContent.Contains(g))
                            {
                                copiedContent.Add(g);
                            }
                        }
                    }
                }
                else
                {  // Copy master data
                    for (int i = 0; i < sectionsInSelection.Count; i++)
                    {
                        Section section = sectionsInSelection[i];
                        Section sectionData = drawingModel.GetSectionAt(section);

                        if (!copiedSections.Contains(sectionData))
                        {
                            copiedSections.Add(sectionData);
                        }
                        GraphList secGraph = section.GetGraph();
                        for (int j = 0; j < secGraph.Count; j++)
                        {
                            Graph g = secGraph[j];
                            if (!copiedContent.Contains(g))
                            {
                                copiedContent.Add(g);
                            }
                        }
                    }
                }
            }
            else
            {
                ElementList selectedContent = drawingModel.GetSelection().GetGraph();
                if (selectedContent.Count > 0)
                {
                    foreach (var item in selectedContent)
                    {
                        Graph g = item.Value;
                        if (g is Edge)
                        {
                            Edge e = g as Edge;
                            //  Keep order (begin node, edge, end node, section) !!!
                            if (!copiedContent.Contains(e.Begin))
                            {
                                copiedContent.Add(e.Begin);
                            }
                            copiedContent.Add(e);
                            if (!copiedContent.Contains(e.End))
                            {
                                copiedContent.Add(e.End);
                            }
                            if (!copiedSections.Contains(e.Section))
                            {
                                copiedSections.Add(e.Section);
                            }
                        }
                    }
                }
            }

            return copiedSections.Count > 0;
        }


        /// <summary>
        /// Pastes sections and all connected sections and graph elements from clipboard array
        /// </summary>
        /// <param name="drawingModel">Drawing model</param>
        private void Paste(SceneGraph drawingModel)
        {
            // Copy of graph list used to establish collections of elements (within a section or any collection)
            GraphList tempGraph = new GraphList();
            for (int i = 0; i < copiedContent.Count; i++)
            {
                tempGraph.Add(copiedContent[i]);
            }

            // Add all sections in the clipboard array to a dictionary, to get all connected sections
            Dictionary<Guid, Section> tempSecDict = new Dictionary<Guid, Section>();
            for (int i = 0; i < copiedSections.Count; i++)
            {
                tempSecDict.Add(copiedSections[i].ID, copiedSections[i]);
            }

            // Sets all quantities that used to tell how to organize  the drawing, and which predecessors
            // a graph element have, when its is added to the drawingmodel       
            drawingModel.SetReferences(true, tempSecDict, new ElementList(tempGraph));

            tempGraph.Clear();

            foreach (var item in tempSecDict)
            {
                tempGraph.AddRange(item.Value.GetGraph());
                item.Value.GenerateNewID();
            }

            GraphList gl2 = tempGraph.CloneShallow();
            tempGraph.Clear();

            foreach (Graph item in gl2)
            {
                item.GenerateNewID2();
                tempGraph.Add(item);
            }

            // Add all elements in the temp section to the new drawingmodel
            for (int i = 0; i < tempGraph.Count; i++)
            {
                drawingModel.AddGraph(tempGraph[i]);
            }


            // Add all sections to the drawingmodel
            foreach (var item in tempSecDict)
            {
                item.Value.Colour = new Colour().RGBa;

                string sectionName = item.Value.Name + " - copy";
                if (drawingModel.ContainsSection(sectionName))
                {
                    int duplicationNumber = 2;
                    string newSectionName = string.Format("{0} ({1})", sectionName, duplicationNumber++);
                    while (drawingModel.ContainsSection(newSectionName))
                    {
                        newSectionName = string.Format("{0} ({1})", sectionName, duplicationNumber++);
                    }
                    sectionName = newSectionName;
                }
                item.Value.Name = sectionName;

                drawingModel.AddSection(item.Value);
                drawingModel.GetSelection().AddSection(item.Value);
            }
        }


        /// <summary>
        /// Loads a clipboard array from the clipboard
        /// </summary>
        private static ClipboardSection Load()
        {
            ClipboardSection clipArray = null;
            IDataObject iData = Clipboard.GetDataObject();
            MemoryStream ms = null;
            byte[] b = (byte[])iData.GetData(ClipboardSection.SMFormat.Name);

            if (b != null)
            {
                BinaryFormatter bf2 = new BinaryFormatter();
                bf2.Binder = new SyvoLia.Core.KnownTypesBinder();
                ms = new MemoryStream(b);
                clipArray = (ClipboardSection)bf2.Deserialize(ms);
            }
            return clipArray;
        }


        /// <summary>
        /// Saves a section to the clipboard
        /// </summary>
        /// <param name="clipArray">The clipboard section object to serialize in clipboard</param>
        private static void Save(ClipboardSection clipArray)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            byte[] b = null;

            try
            {
                bf.Serialize(ms, clipArray);
                b = ms.ToArray();
                ms.Close();
                ms.Dispose();
                ms = null;
            }
            catch (Exception)
            {
                if (ms != null)
                {
                    if (ms.CanRead)
                    {
                        ms.Close();
                    }
                }
                throw;
            }

            DataObject tempDObj = new DataObject(ClipboardSection.SMFormat.Name, b);
            Clipboard.SetDataObject(tempDObj);
        }


        private List<Section> copiedSections;
        private GraphList copiedContent;
    }
}
