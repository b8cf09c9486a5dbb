/*
 * Imports AutoCAD DXF files as sections. For each listed file with a .dxf extension, OpenData
 * creates a section named after the file and reads graphical objects batch by batch from a
 * DXFReader. Each batch is coloured from a colour table that is read once and cached in a field.
 * Progress is reported as the reader's file position. A section is returned only if it ends up
 * with elements, and a null reference while reading is logged as an unaccepted format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class AutoCADdxfConnection : IMDCPlugin
    {
        public AutoCADdxfConnection()
        {
        }

        /// <summary>
        /// Read AutoCAD dxf file
        /// </summary>
        /// <param name="importData">Files to import</param>
        /// <param name="progressStatus">ProgressStatus state</param>
        /// <returns>Drawing model</returns>
        public List<SectionData> OpenData(ImportData importData,
                                          Dictionary<string, Guid> layerDictionary,
                                          CommandHandler handler,
                                          ProgressClass progressStatus,
                                          out string resultMessage)
        {
            // resultMessage is always null on return; problems are written to the log instead.
            resultMessage = null;
            List<SectionData> data = new List<SectionData>();
            foreach (string path in importData.FileNames)
            {
                // Other extensions are skipped silently; ToLower lets "PLAN.DXF" match ".dxf".
                if (Path.GetExtension(path).ToLower() != FileFormatSuffix)
                {
                    continue;
                }

                SectionData section = handler.CreateSection();
                section.Name = Path.GetFileNameWithoutExtension(path);

                // Loaded for the first accepted file and reused for later files and later calls on
                // this instance.
                if (colourCodeTable == null)
                {
                    colourCodeTable = Colour.ReadColourTable();
                }

                DXFReader dxfReader = new DXFReader();
                // Open throws only before a stream exists, so there is nothing to close then
                bool opened = dxfReader.Open(path, progressStatus, layerDictionary);
                try
                {
                // When Open reports failure nothing is read, so the section stays empty and is
                // dropped, but Close still runs in the finally block.
                if (opened)
                {
                    try
                    {
                        Colour col = null;
                        int colourCode = -1;
                        ArrayList graphElementsInArray = dxfReader.ReadGraphicalObject(out colourCode);
                        // A null batch ends the loop; an empty batch adds nothing and reading
                        // continues.
                        while (graphElementsInArray != null)
                        {
                            if (progressStatus != null)
                            {
                                progressStatus.SetProgressValue(dxfReader.CurrentFilePosition);
                            }

                            int graphCount = graphElementsInArray.Count;
                            if (graphCount > 0)
                            {
                                // One colour per batch; an unknown code gives null and falls back
                                // to a default Colour.
                                col = Colour.FromColourTable(colourCode, colourCodeTable);
                                if (col == null)
                                {
                                    col = new Colour();
                                }

                                // The first element's layer is applied to the whole batch, so a
                                // batch always lands on a single layer.
                                Guid layerID = (graphElementsInArray[0] as Graph).LayerID;
                                for (int i = 0; i < graphCount; i++)
                                {
                                    Graph graph = graphElementsInArray[i] as Graph;
                                    graph.Colour = col.RGBa;
                                    graph.LayerID = layerID;
                                    section.AddGraphElement(graph);
                                }
                            }
                            graphElementsInArray = dxfReader.ReadGraphicalObject(out colourCode);
                        }
                        // The section takes the colour of the last nonempty batch; col stays null
                        // if no batch had elements.
                        if (col != null)
                        {
                            section.Colour = col.RGBa;
                        }
                    }
                    catch (NullReferenceException nre)
                    {
                        Logger.WriteLog(MessageTypeEnum.Error, string.Format("File format not accepted. {0}", nre.Message));
                        // Clearing also drops elements added from earlier batches, so the
                        // emptiness check below discards a partly read file completely.
                        section.ClearElements();
                    }
                }
                else
                {
                    Logger.WriteLog(MessageTypeEnum.Error, "File format not accepted.");
                }
                }
                finally
                {
                    dxfReader.Close();
                }

                if (!section.IsEmpty())
                {
                    data.Add(section);
                }
            }
            return data;
        }

        /// <summary>
        /// Method that returns the file format name, which will be listed 
        /// in the dialog box's list of available formats.
        /// </summary>
        /// <returns>File format name</returns>
        public string FileFormatName
        {
            get
            {
                return "AutoCAD";
            }
        }

        /// <summary>
        /// Method that returns the default extension for a particular file format.
        /// </summary>
        /// <returns>File format extension</returns>
        public string FileFormatSuffix
        {
            get
            {
                return ".dxf";
            }
        }

        private List<int[]> colourCodeTable;
    }
}
