namespace PelviNor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using SyvoLia.Baseclasses;
    using SyvoLia.Graphics.Base;

    /// <summary>
    ///     The parser for Deswik CAD XML file format
    /// </summary>
    /// <seealso cref="PelviNor.IMDCPlugin" />
    public class DeswikCADxmlConnection : IMDCPlugin
    {
        /// <summary>
        ///     Whether or not to visualise polylines which are not applied to any sections
        /// </summary>
        public bool VisualiseNonSimulationData = false;

        /// <summary>
        ///     The file(s) to read Deswik.CAD Centreline(s) from.
        /// </summary>
        public string[] CentrelineFiles = null;

        /// <summary>
        ///     The file to read Deswik.CAD tasks from.
        /// </summary>
        public string IncludeTasksFilename = null;

        /// <summary>
        ///     The file to read Deswik.CAD dependencies from.
        /// </summary>
        public string IncludeDependenciesFilename = null;

        /// <summary>
        ///     The complete attribute list from the task file. Each attribute key exists once.
        /// </summary>
        public Dictionary<string, List<string>> TaskAttributes = null;

        /// <summary>
        ///     The command handler.
        /// </summary>
        private CommandHandler handler;

        /// <summary>
        ///     The progress status.
        /// </summary>
        private ProgressClass progressStatus;

        /// <summary>
        ///     The nfi.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo nfi;

        /// <summary>
        ///     List of tasks from the task file.
        /// </summary>
        private List<DCADTask> taskList;

        /// <summary>
        ///     The shared import data.
        /// </summary>
        private ImportData importData = null;

        /// <summary>
        ///     Whether or not to create sections for each polyline. If not, they will all be merged together into one section.
        /// </summary>
        private readonly bool oneSectionPerPolyline = true;

        /// <summary>
        ///     The tag decimal.
        /// </summary>
        private readonly string tagDecimal = ".";

        /// <summary>
        ///     The tag polylines.
        /// </summary>
        private readonly string tagPolylines = "polylines";

        /// <summary>
        ///     The tag polyline count.
        /// </summary>
        private readonly string tagPolylineCount = "polylinecount";

        /// <summary>
        ///     The tag polyline.
        /// </summary>
        private readonly string tagPolyline = "polyline";

        /// <summary>
        ///     The tag vertex list.
        /// </summary>
        private readonly string tagVertexList = "vertexlist";

        /// <summary>
        ///     The tag vertex count.
        /// </summary>
        private readonly string tagVertexCount = "vertexcount";

        /// <summary>
        ///     The tag vertex.
        /// </summary>
        private readonly string tagVertex = "vertex";

        /// <summary>
        ///     The tag x.
        /// </summary>
        private readonly string tagX = "x";

        /// <summary>
        ///     The tag y.
        /// </summary>
        private readonly string tagY = "y";

        /// <summary>
        ///     The tag z.
        /// </summary>
        private readonly string tagZ = "z";

        /// <summary>
        ///     The tag x properties.
        /// </summary>
        private readonly string tagXProperties = "xproperties";

        /// <summary>
        ///     The tag x properties count.
        /// </summary>
        private readonly string tagXPropertiesCount = "xpropertiescount";

        /// <summary>
        ///     The tag x property.
        /// </summary>
        private readonly string tagXProperty = "xproperty";

        /// <summary>
        ///     The tag name.
        /// </summary>
        private readonly string tagName = "name";

        /// <summary>
        ///     The tag description.
        /// </summary>
        private readonly string tagDescription = "description";

        /// <summary>
        ///     The tag value.
        /// </summary>
        private readonly string tagValue = "value";

        /// <summary>
        ///     The tag colour.
        /// </summary>
        private readonly string tagColour = "color";

        /// <summary>
        ///     The tag index.
        /// </summary>
        private readonly string tagIndex = "index";

        /// <summary>
        ///     The tag a.
        /// </summary>
        private readonly string tagA = "a";

        /// <summary>
        ///     The tag r.
        /// </summary>
        private readonly string tagR = "r";

        /// <summary>
        ///     The tag g.
        /// </summary>
        private readonly string tagG = "g";

        /// <summary>
        ///     The tag b.
        /// </summary>
        private readonly string tagB = "b";

        /// <summary>
        ///     The tag id.
        /// </summary>
        private readonly string tagID = "id";

        /// <summary>
        ///     The tag link type.
        /// </summary>
        private readonly string tagLinkType = "link type";

        /// <summary>
        ///     The tag link delay.
        /// </summary>
        private readonly string tagLinkDelay = "link delay";

        /// <summary>
        ///     The tag link from id.
        /// </summary>
        private readonly string tagLinkFromID = "link from id";

        /// <summary>
        ///     The tag link to id.
        /// </summary>
        private readonly string tagLinkToID = "link to id";

        /// <summary>
        ///     The tag finish start.
        /// </summary>
        private readonly string tagFinishStart = "FinishStart";

        /// <summary>
        ///     The tag start start.
        /// </summary>
        private readonly string tagStartStart = "StartStart";

        /// <summary>
        ///     The polyfaces.
        /// </summary>
        private readonly string tagPolyfaces = "polyfaces";

        /// <summary>
        ///     The polyfacesCount.
        /// </summary>
        private readonly string tagPolyfacesCount = "polyfacesCount";

        /// <summary>
        ///     The polyface.
        /// </summary>
        private readonly string tagPolyface = "polyface";

        /// <summary>
        ///     The facelist.
        /// </summary>
        private readonly string tagFaceList = "facelist";

        /// <summary>
        ///     The facecount.
        /// </summary>
        private readonly string tagFaceCount = "facecount";

        /// <summary>
        ///     The face.
        /// </summary>
        private readonly string tagFace = "face";

        /// <summary>
        ///     The pointindex.
        /// </summary>
        private readonly string tagPointIndex = "pointindex";

        /// <summary>
        ///     The width.
        /// </summary>
        private readonly string tagWidth = "width";

        /// <summary>
        ///     The height.
        /// </summary>
        private readonly string tagHeight = "height";

        /// <summary>
        ///     Our own xml external id for linking tasks together with dependencies
        /// </summary>
        private Dictionary<string, Guid> layerDictionary = new Dictionary<string, System.Guid>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeswikCADxmlConnection" /> class.
        /// </summary>
        public DeswikCADxmlConnection()
        {
            this.nfi = new System.Globalization.NumberFormatInfo();
            this.SetDecimalSeparator(this.tagDecimal);
        }

        /// <summary>
        ///     Opens the data.
        /// </summary>
        /// <param name="importData">The import data.</param>
        /// <param name="layerDictionary">The layer dictionary.</param>
        /// <param name="handler">The command handler.</param>
        /// <param name="progressWindow">The progress window.</param>
        /// <param name="resultMessage">The result message.</param>
        /// <returns>The generated sections.</returns>
        public List<SectionData> OpenData(ImportData importData, Dictionary<string, Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow, out string resultMessage)
        {
            resultMessage = null;
            this.importData = importData;

            string filename = importData.FileNames[0];
            if (Path.GetExtension(filename).ToLower() != this.FileFormatSuffix)
            {
                return new List<SectionData>();
            }

            this.handler = handler;
            this.layerDictionary = layerDictionary;
            this.progressStatus = progressWindow;

            List<SectionData> result = new List<SectionData>();

            if (this.progressStatus != null)
            {
                progressWindow.Maximum = 1;
                progressWindow.SetProgressValue(0);
            }

            List<DCADPolyline> centrelineList = this.ReadFile(filename, out Dictionary<TagTypeEnum, int> noneOfInterest).PolylineList;
            int tmp = centrelineList == null ? 0 : centrelineList.Count;
            resultMessage = string.Format("Found {0} polyline entities in file.\nCreates {1} center line objects.\nMissed or invalid entites in file not handled:{2}\n",
                           noneOfInterest[TagTypeEnum.PolyLine], tmp, noneOfInterest[TagTypeEnum.PolyLine] - tmp);

            if (centrelineList != null)
            {
                this.taskList = null;

                // Read Task-file
                if (this.IncludeTasksFilename != null)
                {
                    List<DCADPolyline> lineList = this.ReadFile(this.IncludeTasksFilename, out Dictionary<TagTypeEnum, int> ___).PolylineList;
                    this.TaskAttributes = this.FindAllAttributes(lineList); // Used to create Import dialog
                    this.taskList = this.ConvertToTasks(lineList);
                    if (!this.ApplyTasksToCentrelines(centrelineList, this.taskList, out string error, out string msg))
                    {
                        throw new Exception("Could not apply task file:" + error);
                    }

                    if (!this.TaskAttributes.ContainsKey(this.tagID))
                    {
                        resultMessage += "Tasks are applied successfully. No ID property exist in task file, which will make dependencies not to apply!\n";
                    }

                    resultMessage += msg;

                    if (this.VisualiseNonSimulationData)
                    {
                        this.CreateSectionFromTasks(this.taskList, result, this.IncludeTasksFilename);
                    }
                }

                // Read Dependency-file
                List<DCADDependency> dependencyList = null;

                if (this.IncludeDependenciesFilename != null)
                {
                    List<DCADPolyline> depList = this.ReadFile(this.IncludeDependenciesFilename, out Dictionary<TagTypeEnum, int> ___1).PolylineList;
                    Dictionary<string, SectionData> idListForCurrentLayout = null;
                    if (depList != null && this.taskList != null && importData.CurrentLayout != null)
                    {
                        _ = importData.CurrentLayout.GetSectionList().Count;
                    }

                    dependencyList = this.ConvertToDependencies(depList, this.taskList, centrelineList, idListForCurrentLayout, out string error, out string msg);
                    resultMessage += msg;
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new Exception("Could not apply dependencies:" + error);
                    }

                    if (this.VisualiseNonSimulationData)
                    {
                        this.CreateSectionFromDependencies(dependencyList, result, this.IncludeDependenciesFilename);
                    }
                }
                
                // Create sections from polylines
                this.CreateSectionsFromPolylines(centrelineList, result, filename);

                // Apply dependencies
                this.ApplyDependenciesToSections(dependencyList);
            }
            else
            {
                throw new Exception("No center lines could be read from the file! No layout can thus be created from the data in the file.");
            }

            this.progressStatus = null;

            return result;
        }

        /// <summary>
        ///     Opens the block data.
        /// </summary>
        /// <returns>The created <see cref="MovingObject" />s.</returns>
        public List<MovingObject> OpenBlockData(ImportData importData)
        {
            List<MovingObject> result = new List<MovingObject>();

            string filename = importData.FileNames[0];
            if (Path.GetExtension(filename).ToLower() != this.FileFormatSuffix)
            {
                return result;
            }

            // Create moving object from polyfaces
            List<DCADPolyface> blockList = this.ReadFile(filename, out Dictionary<TagTypeEnum, int> noneOfInterest).PolyfaceList;
            if (blockList == null)
            {
                return result;
            }

            for (int i = 0; i < blockList.Count; i++)
            {
                DCADPolyface polyFace = blockList[i];

                string name = Path.GetFileNameWithoutExtension(filename);
                if (blockList.Count > 1)
                {
                    name += " " + (i + 1).ToString();
                }

                MovingObject movingObject = new MovingObject(name);
                if (polyFace.Colour != null)
                {
                    movingObject.Colour = polyFace.Colour.RGBa;
                }

                // Correct vertices for being offset in this model coordinate system (to match Deswik), each
                // once: the faces share them
                foreach (Coordinate vert in polyFace.VertexList)
                {
                    vert.X -= 589000;
                    vert.Y -= 7036000;
                }

                List<Face> faces = new List<Face>(polyFace.FaceList.Count);
                GraphList vertices = new GraphList();
                foreach (DCADFace dcadFace in polyFace.FaceList)
                {
                    Face face = new Face(dcadFace.PointList.ToArray());
                    if (dcadFace.Colour != null)
                    {
                        face.Colour = dcadFace.Colour.RGBa;
                    }

                    for (int vertInd = 0; vertInd < face.CornerCount; vertInd++)
                    {
                        vertices.Add(new Vertex(face.GetCorner(vertInd)));
                    }

                    faces.Add(face);
                }

                movingObject.Set3DModel(vertices, faces);
                movingObject.GetSpace().SetPosition(new Vertex(new[] { 0.0, 0, 0 }));
                movingObject.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + movingObject.Name;
                result.Add(movingObject);
            }

            return result;
        }

        /// <summary>
        ///     Sets the decimal separator.
        /// </summary>
        /// <param name="separator">The separator.</param>
        public void SetDecimalSeparator(string separator)
        {
            this.nfi.NumberDecimalSeparator = separator;
        }

        /// <summary>
        ///     Gets the name of the file format.
        /// </summary>
        /// <value>
        ///     The name of the file format.
        /// </value>
        public string FileFormatName => "Deswik.CAD";

        /// <summary>
        ///     Gets the file format suffix.
        /// </summary>
        /// <value>
        ///     The file format suffix.
        /// </value>
        public string FileFormatSuffix => ".xml";

        /// <summary>
        ///     Applies the X properties to sections.
        /// </summary>
        /// <param name="selectedRockTypePropertyName">
        ///     The selected rock type property name of a <see cref="DCADTask" />. Identifies the rock type as
        ///     ore or waste.
        /// </param>
        /// <param name="oreName">Name of the ore.</param>
        /// <param name="wasteName">Name of the waste.</param>
        /// <param name="selectedDensityPropertyName">
        ///     The selected density property name of a <see cref="DCADTask" />. Identifies
        ///     the density.
        /// </param>
        public void ApplyXPropertiesToSections(
            string selectedRockTypePropertyName,
            string oreName, string wasteName,
            string selectedDensityPropertyName)
        {
            if (!string.IsNullOrEmpty(selectedRockTypePropertyName) && this.taskList != null)
            {
                // Find or create rock profiles
                RockProfile oreProfile = null;
                RockProfile wasteProfile = null;
                bool hasDensityProperty = !string.IsNullOrEmpty(selectedDensityPropertyName);
                if (!string.IsNullOrEmpty(oreName))
                {
                    oreProfile = ModelDataHolder.DefinedRockProperties
                        .FirstOrDefault(o => o.Name == oreName);

                    if (oreProfile == null)
                    {
                        oreProfile = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities)
                        {
                            Rocktype = RockTypeEnum.Ore,
                            Name = oreName
                        };

                        ModelDataHolder.DefinedRockProperties.Add(oreProfile);
                    }
                }

                if (!string.IsNullOrEmpty(wasteName))
                {
                    wasteProfile = ModelDataHolder.DefinedRockProperties
                        .FirstOrDefault(o => o.Name == wasteName);

                    if (wasteProfile == null)
                    {
                        wasteProfile = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities)
                        {
                            Rocktype = RockTypeEnum.Waste,
                            Name = wasteName
                        };

                        ModelDataHolder.DefinedRockProperties.Add(wasteProfile);
                    }
                }

                // Apply properties
                if (hasDensityProperty)
                {
                    double oreDensityTotal = 0;
                    double wasteDensityTotal = 0;
                    int oreDensityCount = 0;
                    int wasteDensityCount = 0;
                    double density = 0;
                    for (int ind = 0; ind < this.taskList.Count; ind++)
                    {
                        DCADTask task = this.taskList[ind];
                        if (task.XProperties == null || task.CreatedSection == null ||
                            !task.XProperties.TryGetValue(selectedRockTypePropertyName, out string rocktypeStr))
                        {
                            continue;
                        }

                        if (oreProfile != null && rocktypeStr.Equals(oreName))
                        {
                            task.CreatedSection.RockPropertyGUID = oreProfile.GUID;
                            if (task.XProperties.TryGetValue(
                                selectedDensityPropertyName,
                                out string densityStr))
                            {
                                density = this.ParseDouble(densityStr);
                                if (density > 0)
                                {
                                    oreDensityTotal += density;
                                    oreDensityCount++;
                                }
                            }
                        }
                        else if (rocktypeStr.Equals(wasteName))
                        {
                            task.CreatedSection.RockPropertyGUID = wasteProfile.GUID;
                            if (task.XProperties.TryGetValue(
                                selectedDensityPropertyName,
                                out string densityStr))
                            {
                                density = this.ParseDouble(densityStr);
                                if (density > 0)
                                {
                                    wasteDensityTotal += density;
                                    wasteDensityCount++;
                                }
                            }
                        }
                    }

                    // Apply average density from all tasks
                    if (oreDensityCount > 0)
                    {
                        if (this.importData != null)
                        {
                            oreDensityTotal = this.importData.ConvertDenityToKilosPerCubicMeter(oreDensityTotal);
                        }

                        oreProfile.Density = (int)(oreDensityTotal / (double)oreDensityCount);
                    }

                    if (wasteDensityCount > 0)
                    {
                        if (this.importData != null)
                        {
                            wasteDensityTotal = this.importData.ConvertDenityToKilosPerCubicMeter(wasteDensityTotal);
                        }

                        wasteProfile.Density = (int)(wasteDensityTotal / (double)wasteDensityCount);
                    }
                }
            }
        }

        /// <summary>
        ///     The read file.
        /// </summary>
        /// <param name="file">
        ///     The file.
        /// </param>
        /// <param name="readTagCount">
        ///     Count how many time each type of tag was read in the file
        /// </param>
        /// <returns>
        ///     The <see cref="DCADFile" />.
        /// </returns>
        private DCADFile ReadFile(string file, out Dictionary<TagTypeEnum, int> readTagCount)
        {
            readTagCount = new Dictionary<TagTypeEnum, int>();
            foreach (TagTypeEnum tagType in Enum.GetValues(typeof(TagTypeEnum)))
            {
                readTagCount.Add(tagType, 0);
            }

            List<DCADPolyline> polylineList = new List<DCADPolyline>();
            List<DCADPolyface> polyfaceList = new List<DCADPolyface>();

            XmlTextReader reader = new XmlTextReader(file) { XmlResolver = null };
            try
            {
            while (reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagPolylines) || curTagLow.Equals(this.tagPolylineCount))
                        {
                            // Do nothing
                        }
                        else if (curTagLow.Equals(this.tagPolyline))
                        {
                            // Found a centre line
                            readTagCount[TagTypeEnum.PolyLine]++;
                            DCADPolyline line = this.ReadLineData(reader);
                            if (line != null && line.VertexList != null && line.VertexList.Count > 1)
                            {
                                polylineList.Add(line);
                            }
                        }
                        else if (curTagLow.Equals(this.tagPolyfaces) || curTagLow.Equals(this.tagPolyfacesCount))
                        {
                            // Do nothing
                        }
                        else if (curTagLow.Equals(this.tagPolyface))
                        {
                            // Found a block
                            DCADPolyface block = this.ReadFaceData(reader);
                            if (block != null && block.FaceList != null && block.FaceList.Count > 0)
                            {
                                polyfaceList.Add(block);
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        break;
                    case XmlNodeType.EndElement:
                        break;
                    case XmlNodeType.XmlDeclaration:
                        break;
                }
            }

            }
            finally
            {
                reader.Close();
            }

            DCADFile dcadFile = new DCADFile { path = file };
            if(polylineList.Count > 0)
            { 
                dcadFile.PolylineList = polylineList;
            }

            if(polyfaceList.Count > 0)
            {
                dcadFile.PolyfaceList = polyfaceList;
            }

            return dcadFile;
        }

        /// <summary>
        ///     Evaluates each <see cref="DCADPolyline" />. Creates a list of tasks (sections) according to the input data.
        ///     Every polyline with X properties is converted to a task; the task ID is taken from the 'ID' property when present.
        /// </summary>
        /// <param name="polylineList">The <see cref="DCADPolyline" /> list to convert.</param>
        /// <returns>See above.</returns>
        private List<DCADTask> ConvertToTasks(List<DCADPolyline> polylineList)
        {
            int listSize = polylineList == null ? 0 : polylineList.Count;
            List<DCADTask> result = new List<DCADTask>(listSize);
            VectorTransforms vectoranalysis = VectorSpace.LinearAlgebra();
            for (int i = 0; i < listSize; i++)
            {
                DCADPolyline dcadPolyline = polylineList[i];
                if (dcadPolyline.XProperties != null)
                {
                    DCADTask task = new DCADTask();
                    if (dcadPolyline.XProperties.ContainsKey(this.tagID))
                    {
                        task.ID = dcadPolyline.XProperties[this.tagID.ToLower()];
                    }

                    if(dcadPolyline.XProperties.ContainsKey(this.tagDescription))
                    {
                        task.Description = dcadPolyline.XProperties[this.tagDescription];
                    }

                    task.XProperties = dcadPolyline.XProperties;
                    task.VertexList = dcadPolyline.VertexList;
                    
                    if (vectoranalysis.Angle(
                            vectoranalysis.Sub(
                                task.VertexList[0]
                                    .ToArray(),
                                task.VertexList[task.VertexList.Count - 1]
                                    .ToArray()),
                            vectoranalysis.Sub(
                                task.VertexList[task.VertexList.Count - 1]
                                    .ToArray(),
                                task.VertexList[task.VertexList.Count - 2]
                                    .ToArray())) < 0.01)
                    {
                        // Straight vertical task
                        task.taskStart = task.VertexList[task.VertexList.Count - 1].ToArray();
                        if (vectoranalysis.IsEven(task.VertexList.Count))
                        {
                            task.taskStop = task.VertexList[task.VertexList.Count / 2 - 1].ToArray();
                        }
                        else
                        {
                            double[] p1 = task.VertexList[(task.VertexList.Count - 1) / 2 - 1].ToArray();
                            double[] p2 = task.VertexList[(task.VertexList.Count - 1) / 2].ToArray();
                            task.taskStop = vectoranalysis.CentrePoint(p1, p2);
                        }
                    }
                    else
                    {
                        // Regular Task
                        task.taskStart = vectoranalysis.CentrePoint(task.VertexList[0]
                                                                        .ToArray(),
                            task.VertexList[task.VertexList.Count - 1]
                                .ToArray());
                        if (vectoranalysis.IsEven(task.VertexList.Count))
                        {
                            double[] p1 = task.VertexList[task.VertexList.Count / 2 - 1].ToArray();
                            double[] p2 = task.VertexList[task.VertexList.Count / 2].ToArray();
                            task.taskStop = vectoranalysis.CentrePoint(p1, p2);
                        }
                        else
                        {
                            task.taskStop = task.VertexList[(task.VertexList.Count - 1) / 2]
                                                .ToArray();
                        }
                    }

                    result.Add(task);
                }
            }

            return result;
        }

        /// <summary>
        ///     Evaluates each <see cref="DCADPolyline" />. Creates a list of dependencies (connection) according to the input
        ///     data. If a polyline do not contain Deswik dependency properties (named 'Link from ID', 'Link to ID') that can be
        ///     resolved to a task or section, the polyline will not be converted to a dependency and not included in the result.
        /// </summary>
        /// <param name="polylineList">The <see cref="DCADPolyline" /> list to convert.</param>
        /// <param name="taskList">The task list.</param>
        /// <param name="centrelineList">The centreline list.</param>
        /// <param name="idListForCurrentLayout">
        ///     Sections of the current layout by external ID, used when no task matches a link ID.
        /// </param>
        /// <param name="error">The error, if any.</param>
        /// <param name="message">The result message.</param>
        /// <returns>
        ///     The <see cref="List{T}" />.
        /// </returns>
        private List<DCADDependency> ConvertToDependencies(
            List<DCADPolyline> polylineList,
            List<DCADTask> taskList,
            List<DCADPolyline> centrelineList,
            Dictionary<string, SectionData> idListForCurrentLayout,
            out string error,
            out string message)
        {
            error = null;
            message = null;
            
            int listSize = polylineList == null ? 0 : polylineList.Count;
            int dependencyNotFound = 0;
            List<DCADDependency> result = new List<DCADDependency>();

            if(taskList == null || taskList.Count == 0)
            {
                error = string.Format("The task list doesn't contain any {0} tag, which is required to set an ID for each section.\n", this.tagID);
            }
            else
            {
                for (int i = 0; i < listSize; i++)
                {
                    DCADPolyline dcadPolyline = polylineList[i];
                    DCADDependency dependency = new DCADDependency
                    {
                        FirstCoord = dcadPolyline.VertexList[0],
                        SecondCoord = dcadPolyline.VertexList[1]
                    };

                    if (dcadPolyline.XProperties != null)
                    {
                        if (dcadPolyline.XProperties.TryGetValue(this.tagLinkType, out string linkType))
                        {
                            if (linkType.Equals(this.tagFinishStart))
                            {
                                dependency.LinkType = LinkType.FS;
                            }
                            else if (linkType.Equals(this.tagStartStart))
                            {
                                dependency.LinkType = LinkType.SS;
                            }
                        }

                        if (dcadPolyline.XProperties.TryGetValue(this.tagLinkDelay, out string linkDelay))
                        {
                            if(linkDelay.EndsWith("d") )
                            {
                                linkDelay = linkDelay.Remove(linkDelay.Length - 1);
                            }
                            dependency.LinkDelay = this.ParseDouble(linkDelay);
                        }

                        if (taskList != null)
                        {
                            if (dcadPolyline.XProperties.TryGetValue(this.tagLinkFromID, out string fromId))
                            {
                                DCADTask task = FindTask(fromId, taskList);
                                if(task != null)
                                {
                                    dependency.LinkFrom = task;
                                }
                                else if(idListForCurrentLayout != null && idListForCurrentLayout.TryGetValue(fromId, out SectionData section)) // No task found, look for section instead
                                {
                                    dependency.LinkFromSection = section;
                                }
                            }

                            if (dcadPolyline.XProperties.TryGetValue(this.tagLinkToID, out string toId))
                            {
                                DCADTask task = FindTask(toId, taskList);
                                if (task != null)
                                {
                                    dependency.LinkTo = task;
                                }
                                else if (idListForCurrentLayout != null && idListForCurrentLayout.TryGetValue(toId, out SectionData section)) // No task found, look for section instead
                                {
                                    dependency.LinkToSection = section;
                                }
                            }
                        }
                    }

                    if ((dependency.LinkFrom != null || dependency.LinkFromSection != null)
                        && (dependency.LinkTo != null || dependency.LinkToSection != null))
                    {
                        result.Add(dependency);
                    }
                    else
                    {
                        dependencyNotFound++;
                    }
                }
            }

            message += string.Format("Dependencies found:{0}. Dependencies not applied:{1} (not found link from or link to section)\n", listSize, dependencyNotFound);
            return result;
        }

        /// <summary>
        ///     Create sections from polylines. Each polyline is converted to sections, with vertices from the polyline as
        ///     section's vertices. If the polyline contains ID properties, the same section will be used for multiple polylines.
        ///     If the polyline contain width and height properties, the section will get a FaceProfile with the exact size,
        ///     otherwise the previously selected face profile will be used.
        /// </summary>
        /// <param name="centrelineList">
        ///     The <see cref="DCADPolyline" /> and the corresponding vertices from the mesh to benerate
        ///     sections from.
        /// </param>
        /// <param name="secList">
        ///     Where generated sections will be added.
        /// </param>
        /// <param name="file">
        ///     The name of the loaded file. Can be used to name sections in case they do not exist in Deswik.CAD file.
        /// </param>
        private void CreateSectionsFromPolylines(
            List<DCADPolyline> centrelineList,
            List<SectionData> secList,
            string file)
        {
            SectionData section = null;
            if (!this.oneSectionPerPolyline)
            {
                section = this.handler.CreateSection();
                section.Name = Path.GetFileNameWithoutExtension(file);
            }

            Dictionary<string, int> taskSectionCountDic = new Dictionary<string, int>();

            // Create sections
            int lineCount = centrelineList.Count;
            for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                DCADPolyline line = centrelineList[lineIndex];
                string name;
                bool nameExists;
                if (line.XProperties == null || !line.XProperties.TryGetValue(this.tagName, out name))
                {
                    name = "Polyline " + (lineIndex + 1).ToString();
                    nameExists = false;
                }
                else
                {
                    nameExists = true;
                    if (!string.IsNullOrEmpty(line.ID))
                    {
                        // Always preset with ID to not mix two sections which might have the same name
                        name += string.Format("-{0}", line.ID);
                    }
                }

                Guid layerID = ImportOption.FindID(this.layerDictionary, name);
                float[] lineColor = null;
                FaceProfile defaultProfile = null;
                if (this.oneSectionPerPolyline)
                {
                    section = this.handler.CreateSection();
                    section.Name = name;
                    secList.Add(section);

                    // Create a FaceProfile per line if exists
                    if (line.XProperties != null)
                    {
                        double width = 0;
                        if (line.XProperties.ContainsKey(this.tagWidth))
                        {
                            width = this.ParseDouble(line.XProperties[this.tagWidth]);
                        }

                        double height = 0;
                        if (line.XProperties.ContainsKey(this.tagHeight))
                        {
                            height = this.ParseDouble(line.XProperties[this.tagHeight]);
                        }

                        ExcavationShape shape = ExcavationShape.Rectangular;
                        if (width > 0 && height > 0)
                        {
                            defaultProfile = this.AddOrFindFaceProfile(name, width, height, shape);
                            if(defaultProfile != null)
                            {
                                section.FaceProfileGuid = defaultProfile.GUID;
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(line.ID))
                {
                    section.ExternalId = line.ID;
                }

                if (line.Colour != null)
                {
                    lineColor = line.Colour.RGBa;
                    if (this.oneSectionPerPolyline)
                    {
                        section.Colour = lineColor;
                    }
                }
            
                if (line.TaskedVertexList == null)
                {
                    List<Coordinate> vertices = line.VertexList;
                    int vertexCount = vertices.Count;
                    Vertex prevVertex = new Vertex(vertices[0])
                    {
                        Handle = string.Format("P {0}: pt {1}", lineIndex, 0),
                        LayerID = layerID,
                        Colour = lineColor
                    };

                    section.AddGraphElement(prevVertex);

                    for (int i = 1; i < vertexCount; i++)
                    {
                        Vertex vertex = new Vertex(vertices[i])
                        {
                            Handle = string.Format("P {0}: pt {1}", lineIndex, i),
                            LayerID = layerID,
                            Colour = lineColor
                        };

                        Edge edge = new Edge(prevVertex, vertex)
                        {
                            Handle = string.Format("P {0}: Edg {1}"  , lineIndex, i - 1),
                            LayerID = layerID,
                            Colour = lineColor
                        };

                        prevVertex.Connections.Add(edge);
                        vertex.Connections.Add(edge);

                        section.AddGraphElement(edge);
                        section.AddGraphElement(vertex);

                        prevVertex = vertex;
                    }
                }
                else
                {
                    List<DCADVertex> taskedVertices = line.TaskedVertexList;
                    int vertexCount = taskedVertices.Count;
                    Vertex prevVertex = new Vertex(taskedVertices[0].Coord)
                    {
                        Handle = string.Format("P {0}: pt {1}", lineIndex, 0),
                        LayerID = layerID,
                        Colour = lineColor
                    };

                    section.AddGraphElement(prevVertex);

                    List<DCADTask> curSectionTaskList = null;
                    if (taskedVertices[0].IsTaskStartingPoint)
                    {
                        curSectionTaskList = taskedVertices[0].StartingTasks;
                    }

                    for (int i = 1; i < vertexCount; i++)
                    {
                        Vertex vertex = new Vertex(taskedVertices[i].Coord)
                        {
                            Handle = string.Format("P {0}: pt {1}", lineIndex, i),
                            LayerID = layerID,
                            Colour = lineColor
                        };

                        Edge edge = new Edge(prevVertex, vertex)
                        {
                            Handle = string.Format("P {0}: Edg {1}", lineIndex, i - 1),
                            LayerID = layerID,
                            Colour = lineColor
                        };

                        prevVertex.Connections.Add(edge);
                        vertex.Connections.Add(edge);

                        section.AddGraphElement(edge);
                        section.AddGraphElement(vertex);

                        prevVertex = vertex;

                        if (curSectionTaskList == null)
                        {
                            if (taskedVertices[i].IsTaskStartingPoint)
                            {
                                curSectionTaskList = taskedVertices[i].StartingTasks;
                            }
                        }
                        else
                        {
                            if (taskedVertices[i].IsTaskEndingPoint)
                            {
                                DCADTask corresponsdTask = null;
                                List<DCADTask> endingTasks = taskedVertices[i].EndingTasks;
                                for (int j = 0; j < endingTasks.Count; j++)
                                {
                                    if (curSectionTaskList.Contains(endingTasks[j]))
                                    {
                                        corresponsdTask = endingTasks[j];
                                    }
                                }

                                if (corresponsdTask != null)
                                {
                                    if (this.oneSectionPerPolyline)
                                    {
                                        // Re-name section to Task Description + running number if polyline task
                                        string taskDescription = corresponsdTask.Description ?? "Task";
                                        if (!taskSectionCountDic.TryGetValue(taskDescription, out int runningTaskNr))
                                        {
                                            taskSectionCountDic.Add(taskDescription, 0); // Always have 0
                                        }
    
                                        runningTaskNr += 1;
                                        if (!nameExists)
                                        {
                                        section.Name = string.Format("{0} {1}", taskDescription, runningTaskNr);
                                        }

                                        Guid layer = ImportOption.FindID(this.layerDictionary, section.Name);
                                        taskSectionCountDic[taskDescription] = runningTaskNr; // Update the task count in dictionary

                                        // Apply the section's layer to all graph elements
                                        GraphList allGraph = section.GetGraph();
                                        for (int k = 0; k < allGraph.Count; k++)
                                        {
                                            allGraph[k].LayerID = layer;
                                        }
                                    }

                                    corresponsdTask.CreatedSection = section;

                                    if (i != vertexCount - 1)
                                    {
                                        // Create a new section to continue with the next task
                                        if (this.oneSectionPerPolyline)
                                        {
                                            section = this.handler.CreateSection();
                                            if (!nameExists)
                                            {
                                                section.Name = name;
                                            }

                                            secList.Add(section);
                                            if (defaultProfile != null)
                                            {
                                                section.FaceProfileGuid = defaultProfile.GUID;
                                            }
                                        }
                                        else
                                        {
                                            Vertex detachedVertex = new Vertex(prevVertex.Coord);
                                            detachedVertex.Handle = prevVertex.Handle;
                                            detachedVertex.LayerID = prevVertex.LayerID;
                                            detachedVertex.Colour = lineColor;
                                            prevVertex = detachedVertex;
                                        }

                                        section.AddGraphElement(prevVertex);
                                        curSectionTaskList = null;
                                        if (taskedVertices[i].IsTaskStartingPoint)
                                        {
                                            curSectionTaskList = taskedVertices[i].StartingTasks;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        
            if (!this.oneSectionPerPolyline)
            {
                if (!section.IsEmpty())
                {
                    secList.Add(section);
                }
            }
        }

        /// <summary>
        ///     Create one section from tasks. Each task outline, and its centreline if found, is added as vertices and edges
        ///     to the section.
        /// </summary>
        /// <param name="taskList">
        ///     The <see cref="DCADTask" /> list to generate sections from.
        /// </param>
        /// <param name="secList">
        ///     Where generated sections will be added.
        /// </param>
        /// <param name="file">
        ///     The name of the loaded file. Used to name the section.
        /// </param>
        private void CreateSectionFromTasks(
            List<DCADTask> taskList,
            List<SectionData> secList,
            string file)
        {
            SectionData section = this.handler.CreateSection();
            section.Name = Path.GetFileNameWithoutExtension(file);
            Guid layerID = ImportOption.FindID(this.layerDictionary, section.Name);

            // Create sections
            int taskCount = taskList.Count;
            for (int taskIndex = 0; taskIndex < taskCount; taskIndex++)
            {
                DCADTask task = taskList[taskIndex];
                List<Coordinate> vertices = task.VertexList;
                int taskVertexCount = vertices.Count;
                Vertex prevVertex = new Vertex(vertices[0])
                {
                    Handle = string.Format("Task {0}: point {1}", taskIndex, 0),
                    LayerID = layerID
                };

                section.AddGraphElement(prevVertex);

                for (int i = 1; i < taskVertexCount; i++)
                {
                    Vertex vertex = new Vertex(vertices[i])
                    {
                        Handle = string.Format("Task {0}: point {1}", taskIndex, i),
                        LayerID = layerID
                    };

                    Edge edge = new Edge(prevVertex, vertex)
                    {
                        Handle = string.Format("Task {0}: edge {1}", taskIndex, i - 1),
                        LayerID = layerID
                    };

                    prevVertex.Connections.Add(edge);
                    vertex.Connections.Add(edge);

                    section.AddGraphElement(edge);
                    section.AddGraphElement(vertex);

                    prevVertex = vertex;
                }

                List<DCADVertex> centreline = task.Centreline;
                if (centreline != null && centreline.Count > 1)
                {
                    int centrelineCount = centreline.Count;
                    prevVertex = new Vertex(centreline[0].Coord)
                    {
                        Handle = string.Format("Task {0}: point {1}", taskIndex, taskVertexCount),
                        LayerID = layerID
                    };

                    section.AddGraphElement(prevVertex);

                    for (int i = 1; i < centrelineCount; i++)
                    {
                        Vertex vertex = new Vertex(centreline[i].Coord)
                        {
                            Handle = string.Format("Task {0}: point {1}", taskIndex, i + taskVertexCount),
                            LayerID = layerID
                        };

                        Edge edge = new Edge(prevVertex, vertex)
                        {
                            Handle = string.Format("Task {0}: edge {1}", taskIndex, i - 1 + taskVertexCount),
                            LayerID = layerID
                        };

                        prevVertex.Connections.Add(edge);
                        vertex.Connections.Add(edge);

                        section.AddGraphElement(edge);
                        section.AddGraphElement(vertex);

                        prevVertex = vertex;
                    }
                }
            }

            if (!section.IsEmpty())
            {
                secList.Add(section);
            }
        }

        /// <summary>
        ///     Create one section from dependencies. Each dependency is added as an edge between its two points.
        /// </summary>
        /// <param name="dependencyList">
        ///     The <see cref="DCADDependency" /> list to generate sections from.
        /// </param>
        /// <param name="secList">
        ///     Where generated sections will be added.
        /// </param>
        /// <param name="file">
        ///     The name of the loaded file. Used to name the section.
        /// </param>
        private void CreateSectionFromDependencies(
            List<DCADDependency> dependencyList,
            List<SectionData> secList,
            string file)
        {
            SectionData section = this.handler.CreateSection();
            section.Name = Path.GetFileNameWithoutExtension(file);
            Guid layerID = ImportOption.FindID(this.layerDictionary, section.Name);

            // Create sections
            int dependencyCount = dependencyList.Count;
            for (int dependencyIndex = 0; dependencyIndex < dependencyCount; dependencyIndex++)
            {
                DCADDependency dependency = dependencyList[dependencyIndex];
                Vertex prevVertex = new Vertex(dependency.FirstCoord)
                {
                    Handle = string.Format("Link {0}: point 0", dependencyIndex),
                    LayerID = layerID
                };

                section.AddGraphElement(prevVertex);

                Vertex vertex = new Vertex(dependency.SecondCoord)
                {
                    Handle = string.Format("Link {0}: point 1", dependencyIndex),
                    LayerID = layerID
                };

                Edge edge = new Edge(prevVertex, vertex)
                {
                    Handle = string.Format("Link {0}", dependencyIndex),
                    LayerID = layerID
                };

                prevVertex.Connections.Add(edge);
                vertex.Connections.Add(edge);

                section.AddGraphElement(edge);
                section.AddGraphElement(vertex);
            }

            if (!section.IsEmpty())
            {
                secList.Add(section);
            }
        }

        /// <summary>
        ///     The read line data.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="DCADPolyline" />.
        /// </returns>
        private DCADPolyline ReadLineData(XmlTextReader reader)
        {
            DCADPolyline line = new DCADPolyline();

            while (reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagVertexList))
                        {
                            line.VertexList = new List<Coordinate>();

                            Coordinate vertex = this.ReadVertex(reader);
                            while (vertex != null)
                            {
                                line.VertexList.Add(vertex);
                                vertex = this.ReadVertex(reader);
                            }
                        }
                        else if (curTagLow.Equals(this.tagXProperties))
                        {
                            line.XProperties = new Dictionary<string, string>();

                            DCADXProperty xProperty = this.ReadXProperty(reader);
                            while (xProperty != null)
                            {
                                if (!line.XProperties.ContainsKey(xProperty.Name))
                                {
                                    line.XProperties.Add(xProperty.Name, xProperty.Value);
                                }

                                xProperty = this.ReadXProperty(reader);
                            }
                        }
                        else if (curTagLow.Equals(this.tagColour))
                        {
                            line.Colour = this.ReadColour(reader);
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (curTagLow.Equals(this.tagPolyline))
                        {
                            return line;
                        }

                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        ///     The read face data.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="DCADPolyface" />.
        /// </returns>
        private DCADPolyface ReadFaceData(XmlTextReader reader)
        {
            DCADPolyface pface = new DCADPolyface();

            while (reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagVertexList))
                        {
                            pface.VertexList = new List<Coordinate>();

                            Coordinate vertex = this.ReadVertex(reader);
                            while (vertex != null)
                            {
                                pface.VertexList.Add(vertex);
                                vertex = this.ReadVertex(reader);
                            }
                        }
                        else if (curTagLow.Equals(this.tagFaceList))
                        {
                            pface.FaceList = new List<DCADFace>();

                            DCADFace face = this.ReadFace(reader);
                            while (face != null)
                            {
                                if (face.PointIndexList != null && face.PointIndexList.Count > 0)
                                {
                                    face.PointList = new List<Coordinate>();
                                    foreach (int corner in face.PointIndexList)
                                    {
                                        face.PointList.Add(pface.VertexList[corner - 1]);
                                    }
                                }

                                pface.FaceList.Add(face);

                                face = this.ReadFace(reader);
                            }
                        }
                        else if (curTagLow.Equals(this.tagXProperties))
                        {
                            pface.XProperties = new Dictionary<string, string>();

                            DCADXProperty xProperty = this.ReadXProperty(reader);
                            while (xProperty != null)
                            {
                                if (!pface.XProperties.ContainsKey(xProperty.Name))
                                {
                                    pface.XProperties.Add(xProperty.Name, xProperty.Value);
                                }

                                xProperty = this.ReadXProperty(reader);
                            }
                        }
                        else if (curTagLow.Equals(this.tagColour))
                        {
                            pface.Colour = this.ReadColour(reader);
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (curTagLow.Equals(this.tagPolyface))
                        {
                            return pface;
                        }

                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        ///     The read vertex.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="Coordinate" />.
        /// </returns>
        private Coordinate ReadVertex(XmlTextReader reader)
        {
            Coordinate vertex = null;
            bool readOn = true;

            while (readOn && reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagVertexCount))
                        {
                            // Do nothing
                        }
                        else if (curTagLow.Equals(this.tagVertex))
                        {
                            vertex = new Coordinate();
                        }
                        else if (vertex != null)
                        {
                            if (curTagLow.Equals(this.tagX))
                            {
                                vertex.X = this.ReadDouble(reader);
                            }
                            else if (curTagLow.Equals(this.tagY))
                            {
                                vertex.Y = this.ReadDouble(reader);
                            }
                            else if (curTagLow.Equals(this.tagZ))
                            {
                                vertex.Z = this.ReadDouble(reader);
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        readOn = !(curTagLow.Equals(this.tagVertex) || curTagLow.Equals(this.tagVertexList));

                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            return vertex;
        }

        /// <summary>
        ///     The read x property.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="DCADXProperty" />.
        /// </returns>
        private DCADXProperty ReadXProperty(XmlTextReader reader)
        {
            DCADXProperty prop = null;
            bool readOn = true;

            while (readOn && reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagXPropertiesCount))
                        {
                            // Do nothing
                        }
                        else if (curTagLow.Equals(this.tagXProperty))
                        {
                            prop = new DCADXProperty();
                        }
                        else if (prop != null)
                        {
                            if (curTagLow.Equals(this.tagName))
                            {
                                prop.Name = this.ReadString(reader).ToLower();
                            }
                            else if (curTagLow.Equals(this.tagValue))
                            {
                                prop.Value = this.ReadString(reader);
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        readOn = !(curTagLow.Equals(this.tagXProperty) || curTagLow.Equals(this.tagXProperties));

                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            return prop;
        }

        /// <summary>
        ///     The read colour.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="Colour" />.
        /// </returns>
        private Colour ReadColour(XmlTextReader reader)
        {
            int[] color = new int[3];
            int alpha = -1;
            int index = -2;

            bool readOn = true;

            while (readOn && reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagIndex))
                        {
                            index = this.ReadInt(reader);
                        }
                        else if (curTagLow.Equals(this.tagA))
                        {
                            alpha = this.ReadInt(reader);
                        }
                        else if (curTagLow.Equals(
                            this
                                .tagR)) // Either it is defined both by RGB and Index or arbitrarily by RGB. Just taking RGB values from the color tag R, G, B is therefore good enough
                        {
                            color[0] = this.ReadInt(reader);
                        }
                        else if (curTagLow.Equals(this.tagG))
                        {
                            color[1] = this.ReadInt(reader);
                        }
                        else if (curTagLow.Equals(this.tagB))
                        {
                            color[2] = this.ReadInt(reader);
                        }

                        break;
                    case XmlNodeType.EndElement:
                        readOn = !curTagLow.Equals(this.tagColour);
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            // Index == -1 means no color information is set in Deswik.CAD
            if (index == -1)
            {
                return null;
            }

            // Black or white colours get a default colour
            if (Colour.IsBlackOrWhite(color))
            {
                return new Colour();
            }

            // Otherwise returns the R, G, B values assigned from the Deswik.CAD tag colour.
            return new Colour(color[0], color[1], color[2], alpha);
        }

        /// <summary>
        ///     The read face.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="DCADFace" />.
        /// </returns>
        private DCADFace ReadFace(XmlTextReader reader)
        {
            DCADFace face = null;
            bool readOn = true;

            while (readOn && reader.Read())
            {
                string curTagLow = reader.Name.ToLower();

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (curTagLow.Equals(this.tagFaceCount))
                        {
                            // Do nothing
                        }
                        else if (curTagLow.Equals(this.tagFace))
                        {
                            face = new DCADFace { PointIndexList = new List<int>() };
                        }
                        else if (face != null)
                        {
                            if (curTagLow.Equals(this.tagPointIndex))
                            {
                                face.PointIndexList.Add(this.ReadInt(reader));
                            }
                            else if (curTagLow.Equals(this.tagColour))
                            {
                                face.Colour = this.ReadColour(reader);
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        readOn = !(curTagLow.Equals(this.tagFace) || curTagLow.Equals(this.tagFaceList));

                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }

            return face;
        }

        /// <summary>
        ///     The read string.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        private string ReadString(XmlTextReader reader)
        {
            reader.Read();
            string val;
            if (reader.NodeType == XmlNodeType.Text)
            {
                val = reader.Value;
            }
            else
            {
                val = string.Empty;
            }

            return val;
        }

        /// <summary>
        ///     The read int.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="int" />.
        /// </returns>
        private int ReadInt(XmlTextReader reader)
        {
            int val = 0;
            reader.Read();
            if (reader.NodeType == XmlNodeType.Text)
            {
                val = reader.ReadContentAsInt();
            }

            return val;
        }

        /// <summary>
        ///     The read double.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <returns>
        ///     The <see cref="double" />.
        /// </returns>
        private double ReadDouble(XmlTextReader reader)
        {
            double val = 0.0;
            reader.Read();
            if (reader.NodeType == XmlNodeType.Text)
            {
                val = reader.ReadContentAsDouble();
            }

            return val;
        }

        /// <summary>
        ///     Either finds an existing face profile, or creates a new one.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="shape">The shape.</param>
        /// <returns>Either a new or existng <see cref="FaceProfile" />.</returns>
        private FaceProfile AddOrFindFaceProfile(string name, double width, double height, ExcavationShape shape)
        {
            double area = 0;
            FaceProfile result = null;
            try
            {
                switch (shape)
                {
                    case ExcavationShape.Rectangular:
                        area = System.Math.Round(width * height, 2);
                        break;
                    case ExcavationShape.Circular:
                        area = System.Math.Round(System.Math.Pow(width / 2, 2) * System.Math.PI, 2);
                        break;
                    default:
                        area = System.Math.Round(width * height, 2);
                        break;
                }

                // Check if exist
                result = ModelDataHolder.DefinedFaceProfiles.Find(delegate(FaceProfile f)
                    {
                        return f.Width == width && f.Area == area;
                    });

                if (result == null)
                {
                    result = new FaceProfile(Guid.Empty)
                    {
                        Name = name,
                        Width = width,
                        Area = area
                    };

                    ModelDataHolder.DefinedFaceProfiles.Add(result);
                }
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        ///     Finds the task that has the given ID
        /// </summary>
        /// <param name="id">The task ID to find.</param>
        /// <param name="taskList">The list of tasks to look in.</param>
        /// <returns>
        ///     Returns the task if found, otherwise null.
        /// </returns>
        private DCADTask FindTask(string id, List<DCADTask> taskList)
        {
            int count = taskList.Count;
            for (int i = 0; i < count; i++)
            {
                if (!string.IsNullOrEmpty(taskList[i].ID) && taskList[i].ID.Equals(id))
                {
                    return taskList[i];
                }
            }

            return null;
        }

        private Dictionary<string, List<string>> FindAllAttributes(List<DCADPolyline> taskList)
        {
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();

            int count = taskList == null ? 0 : taskList.Count;
            for (int i = 0; i < count; i++)
            {
                if (taskList[i].XProperties == null)
                {
                    continue;
                }

                foreach (KeyValuePair<string, string> att in taskList[i].XProperties)
                {
                    List<string> values;
                    if (result.ContainsKey(att.Key))
                    {
                        values = result[att.Key];
                        if (!values.Contains(att.Value))
                        {
                            values.Add(att.Value);
                        }
                    }
                    else
                    {
                        values = new List<string> { att.Value };
                        result.Add(att.Key, values);
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Uses the fetched <see cref="DeswikCADxmlConnection.DCADTask" />s to
        ///     mark which <see cref="DCADPolyline.VertexList" /> is a Task start/stop and wwhich Task(s) they belong to. The
        ///     function also adds/splits vertices to exactly match each Task start/stop
        /// </summary>
        /// <param name="centrelineList">
        ///     The <see cref="DCADPolyline" /> list. Most likely fetched from a 'CL' layer in a Deswik.CAD xml file.
        /// </param>
        /// <param name="taskList">
        ///     The <see cref="DCADTask" /> list to use when dividing the
        ///     centreline.
        /// </param>
        private bool ApplyTasksToCentrelines(
            List<DCADPolyline> centrelineList,
            List<DCADTask> taskList,
            out string error,
            out string message)
        {
            error = null;
            message = null;

            double epsilon = 1; // 1 meter epsilon
            VectorTransforms linalg = VectorSpace.LinearAlgebra();
            int taskCount = taskList.Count;
            if(taskCount == 0)
            {
                error = string.Format("Tasks in task list doesn't contain any {0} tag. No tasks will be applied!", this.tagID);
                return false;
            }

            if (this.progressStatus != null)
            {
                this.progressStatus.Maximum = taskCount;
            }

            int nextUpdate = 0;
            int progressCount = 0;
            int lineCount = 0;
            int taskNoCentrelineCount = 0;
            for (lineCount = 0; lineCount < centrelineList.Count; lineCount++)
            {
                DCADPolyline dcadPolyline = centrelineList[lineCount];
                dcadPolyline.TaskedVertexList = new List<DCADVertex>();
                for (int i = 0; i < dcadPolyline.VertexList.Count; i++)
                {
                    DCADVertex dcadVertex = new DCADVertex { Coord = dcadPolyline.VertexList[i] };
                    dcadPolyline.TaskedVertexList.Add(dcadVertex);
                }
            }

            for (int taskIndex = 0; taskIndex < taskCount; taskIndex++)
            {
                DCADTask task = taskList[taskIndex];
                if (this.progressStatus != null && taskIndex >= nextUpdate)
                {
                    this.progressStatus.SetProgressValue(taskIndex);
                    progressCount++;

                    nextUpdate = progressCount * taskCount / 100;
                }

                for (lineCount = 0; lineCount < centrelineList.Count; lineCount++)
                {
                    DCADPolyline dcadPolyline = centrelineList[lineCount];
                    DCADVertex endPoint = dcadPolyline.TaskedVertexList[0];
                    DCADVertex beginPoint = dcadPolyline.TaskedVertexList[dcadPolyline.TaskedVertexList.Count - 1];
                    if (task.VertexList.Count < 4
                        || (endPoint.EqualsTo(task.VertexList[0])
                            && beginPoint.EqualsTo(
                                task.VertexList[task.VertexList.Count - 1])))
                    {
                        if (endPoint.EqualsTo(task.VertexList[0])
                            && beginPoint.EqualsTo(task.VertexList[task.VertexList.Count - 1]))
                        {
                            endPoint.IsTaskStartingPoint = true;
                            if (endPoint.StartingTasks == null)
                            {
                                endPoint.StartingTasks = new List<DCADTask>();
                            }

                            endPoint.StartingTasks.Add(task);

                            beginPoint.IsTaskEndingPoint = true;
                            if (beginPoint.EndingTasks == null)
                            {
                                beginPoint.EndingTasks = new List<DCADTask>();
                            }

                            beginPoint.EndingTasks.Add(task);
                            dcadPolyline.ID = task.ID;

                            break;
                        }

                        continue;
                    }

                    DCADVertex startVertex = null;
                    int startDCADVertexIndex = -1;
                    if (linalg.Diff(task.taskStart, endPoint.Coord.ToArray()) <= epsilon)
                    {
                        startVertex = endPoint;
                        startDCADVertexIndex = 0;
                    }
                    else if (linalg.Diff(task.taskStart, beginPoint.Coord.ToArray()) > epsilon)
                    {
                        double mindiffStart = -1;

                        // Do NOT check first(equals StartPoint) or the LAST (equals to EndPoint)
                        for (int vertexIndex = 1;
                            vertexIndex < dcadPolyline.TaskedVertexList.Count - 1;
                            vertexIndex++)
                        {
                            double[] vert = dcadPolyline.TaskedVertexList[vertexIndex]
                                .Coord.ToArray();
                            double diff = linalg.Diff(task.taskStart, vert);
                            if (diff <= epsilon)
                            {
                                if (diff < mindiffStart || mindiffStart < 0)
                                {
                                    mindiffStart = diff;
                                    startDCADVertexIndex = vertexIndex;
                                    startVertex = dcadPolyline.TaskedVertexList[vertexIndex];
                                }
                            }
                        }

                        if (mindiffStart < 0)
                        {
                            double[] prevVert = endPoint.Coord.ToArray();

                            // If vertices doesn't have the exact coordinates as task start/end, try to see
                            // if there is any possible projections in the 3d-line which has a
                            // length shorter than the task epsilon

                            // Do NOT check first(equals StartPoint)
                            for (int vertexIndex = 1;
                                vertexIndex < dcadPolyline.TaskedVertexList.Count;
                                vertexIndex++)
                            {
                                double[] vertex = dcadPolyline.TaskedVertexList[vertexIndex]
                                    .Coord.ToArray();
                                double diff = linalg.Diff(task.taskStart, prevVert, vertex);
                                if (diff <= epsilon)
                                {
                                    double[] projPoint = linalg.Project(task.taskStart, prevVert, vertex);
                                    if (projPoint != null)
                                    {
                                        if (diff < mindiffStart || mindiffStart < 0)
                                        {
                                            mindiffStart = diff;
                                            startDCADVertexIndex = vertexIndex;
                                            startVertex = new DCADVertex { Coord = new Coordinate(projPoint) };
                                        }
                                    }
                                }

                                prevVert = vertex;
                            }

                            if (mindiffStart >= 0)
                            {
                                dcadPolyline.TaskedVertexList.Insert(startDCADVertexIndex, startVertex);
                            }
                        }
                    }

                    if (startVertex != null)
                    {
                        startVertex.IsTaskStartingPoint = true;
                        if (startVertex.StartingTasks == null)
                        {
                            startVertex.StartingTasks = new List<DCADTask>();
                        }

                        startVertex.StartingTasks.Add(task);

                        // Clear for easy compare below
                        endPoint = startVertex;
                        startVertex = null;
                        int temp = startDCADVertexIndex;
                        startDCADVertexIndex = -1;

                        // STOP
                        if (linalg.Diff(task.taskStop, endPoint.Coord.ToArray()) <= epsilon)
                        {
                            // Reuse startPoint
                            startDCADVertexIndex = temp;
                        }
                        else if (linalg.Diff(task.taskStop, beginPoint.Coord.ToArray()) <= epsilon)
                        {
                            startVertex = beginPoint;
                            startDCADVertexIndex = dcadPolyline.TaskedVertexList.Count - 1;
                        }
                        else
                        {
                            double mindiffStopp = -1;

                            // Do NOT check first (equals StartPoint) or the LAST (equals to EndPoint)
                            for (int vertexIndex = temp + 1;
                                vertexIndex < dcadPolyline.TaskedVertexList.Count - 1;
                                vertexIndex++)
                            {
                                double[] vert = dcadPolyline.TaskedVertexList[vertexIndex]
                                    .Coord.ToArray();
                                double diff = linalg.Diff(task.taskStop, vert);
                                if (diff <= epsilon)
                                {
                                    if (diff < mindiffStopp || mindiffStopp < 0)
                                    {
                                        mindiffStopp = diff;
                                        startDCADVertexIndex = vertexIndex;
                                        startVertex = dcadPolyline.TaskedVertexList[vertexIndex];
                                    }
                                }
                            }

                            if (mindiffStopp < 0)
                            {
                                double[] prevVert = endPoint.Coord.ToArray();

                                // If vertices doesn't have the exact coordinates as task start/end, try to see
                                // if there is any possible projections in the 3d-line which has a
                                // length shorter than the task epsilon

                                // Do NOT check first(equals StartPoint)
                                for (int vertexIndex = temp + 1;
                                    vertexIndex < dcadPolyline.TaskedVertexList.Count;
                                    vertexIndex++)
                                {
                                    double[] vert = dcadPolyline.TaskedVertexList[vertexIndex]
                                        .Coord.ToArray();
                                    double diff = linalg.Diff(task.taskStop, prevVert, vert);
                                    if (diff <= epsilon)
                                    {
                                        double[] projPoint = linalg.Project(task.taskStop, prevVert, vert);
                                        if (projPoint != null)
                                        {
                                            if (diff < mindiffStopp || mindiffStopp < 0)
                                            {
                                                mindiffStopp = diff;
                                                startDCADVertexIndex = vertexIndex;
                                                startVertex = new DCADVertex { Coord = new Coordinate(projPoint) };
                                            }
                                        }
                                    }

                                    prevVert = vert;
                                }

                                if (mindiffStopp >= 0)
                                {
                                    dcadPolyline.TaskedVertexList.Insert(startDCADVertexIndex, startVertex);
                                }
                            }
                        }

                        if (startVertex != null)
                        {
                            startVertex.IsTaskEndingPoint = true;
                            if (startVertex.EndingTasks == null)
                            {
                                startVertex.EndingTasks = new List<DCADTask>();
                            }

                            startVertex.EndingTasks.Add(task);

                            task.Centreline = dcadPolyline.TaskedVertexList
                                .GetRange(temp, startDCADVertexIndex + 1 - temp);
                        }
                    }
                }

                // If nothing found for this task, count it
                if (lineCount >= centrelineList.Count && task.Centreline == null)
                {
                    taskNoCentrelineCount++;
                }
            }

            message += string.Format("Tasks have been applied for {0} tasks. {1} task(s) existed where no section was found to apply it to.\n", taskCount, taskNoCentrelineCount);
            return true;
        }

        /// <summary>
        ///     Applies the dependencies to linked sections
        /// </summary>
        /// <param name="dependencyList">The dependency list.</param>
        private void ApplyDependenciesToSections(List<DCADDependency> dependencyList)
        {
            if (dependencyList != null)
            {
                int count = dependencyList.Count;
                for (int i = 0; i < count; i++)
                {
                    DCADDependency dependency = dependencyList[i];
                    if (dependency.LinkFrom != null || dependency.LinkFromSection != null)
                    {
                        if (dependency.LinkTo != null || dependency.LinkToSection != null)
                        {
                            SectionData from = dependency.LinkFrom == null ? dependency.LinkFromSection : dependency.LinkFrom.CreatedSection;
                            SectionData to = dependency.LinkTo == null ? dependency.LinkToSection : dependency.LinkTo.CreatedSection;
                            if (from != null && to != null && from != to)
                            {
                                LinkActionTypeEnum linkType = LinkActionTypeEnum.FlagAsDependent;

                                int delay = Convert.ToInt32(dependency.LinkDelay);
                                ModifyDependentEnum modifyDependentEnum = ModifyDependentEnum.MoveToFollowIfEarlier;

                                switch (dependency.LinkType)
                                {
                                    case LinkType.FS:
                                        to.AddDependentMaster(null, from, linkType, TriggerOnEnum.FinishedMining, delay, modifyDependentEnum);
                                        break;
                                    case LinkType.SS:
                                        to.AddDependentMaster(null, from, linkType, TriggerOnEnum.StartedMining, delay, modifyDependentEnum);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Parses an string to a <see cref="double" /> value. The value can either be separated by '.' or ','depending on the
        ///     set culture.
        /// </summary>
        /// <param name="number">
        ///     The number (ie 23.232 or 23,232).
        /// </param>
        /// <returns>
        ///     The <see cref="double" />.
        /// </returns>
        private double ParseDouble(string number)
        {
            double res = 0;
            if (!string.IsNullOrEmpty(number) && !double.TryParse(number, System.Globalization.NumberStyles.Float, this.nfi, out res))
            {
                // Just to be safe
                double.TryParse(number, out res);
            }

            return res;
        }

        /// <summary>
        ///     A small Deswik.CAD XProperty convenience class. This is a simple class used for storing a Property fetched from a
        ///     Deswik.CAD xml file. The property holds a name, e.i a tag, and a value. Extracted from.XML files by the function
        ///     DeswikCADxmlConnection.ReadXProperty(xmlTextReader)
        /// </summary>
        private class DCADXProperty
        {
            /// <summary>
            ///     The name.
            /// </summary>
            public string Name;

            /// <summary>
            ///     The value.
            /// </summary>
            public string Value;
        }

        /// <summary>
        ///     A small Deswik.CAD polyline convenience class. This is a simple class used for storing
        ///     a polyline/centre line fetched from a Deswik.CAD xml file.
        ///     The line holds a list of vertices, and optional a list of X properties. Optional it can also hold
        ///     a list of tasked vertices, which contain information on where tasks start and stop.
        ///     This class is extracted from.xml files by the functions
        ///     DeswikCADxmlConnection.ReadLineData(xmlTextReader),
        ///     DeswikCADxmlConnection.ReadVertex(xmlTextReader) and
        ///     DeswikCADxmlConnection.ReadXProperty(xmlTextReader)
        /// </summary>
        private class DCADPolyline
        {
            /// <summary>
            ///     The vertex list.
            /// </summary>
            public List<Coordinate> VertexList;

            /// <summary>
            ///     The x properties.
            /// </summary>
            public Dictionary<string, string> XProperties;

            /// <summary>
            ///     The colour.
            /// </summary>
            public Colour Colour;

            /// <summary>
            ///     The tasked vertex/centreline list.
            /// </summary>
            public List<DCADVertex> TaskedVertexList;

            /// <summary>
            ///     The ID.
            /// </summary>
            public string ID;
        }

        /// <summary>
        ///     A small Deswik.CAD task convenience class. This is a simple class used for storing
        ///     a task/section extracted from a Deswik.CAD xml file. The task holds a list of vertices, and a
        ///     list of X properties.
        /// </summary>
        private class DCADTask
        {
            /// <summary>
            ///     The ID.
            /// </summary>
            public string ID;

            /// <summary>
            ///     The description.
            /// </summary>
            public string Description;

            /// <summary>
            ///     The x properties.
            /// </summary>
            public Dictionary<string, string> XProperties;

            /// <summary>
            ///     The vertex list.
            /// </summary>
            public List<Coordinate> VertexList;

            /// <summary>
            ///     The position to start the task.
            /// </summary>
            public double[] taskStart;

            /// <summary>
            ///     The position to stop the task.
            /// </summary>
            public double[] taskStop;

            /// <summary>
            ///     The centreline vertices covered by the task.
            /// </summary>
            public List<DCADVertex> Centreline;

            /// <summary>
            ///     The created section.
            /// </summary>
            public SectionData CreatedSection;
        }

        /// <summary>
        ///     A small Deswik.CAD Dependency convenience class.
        /// </summary>
        private class DCADDependency
        {
            /// <summary>
            ///     The first coord.
            /// </summary>
            public Coordinate FirstCoord;

            /// <summary>
            ///     The second coord.
            /// </summary>
            public Coordinate SecondCoord;

            /// <summary>
            ///     The link type.
            /// </summary>
            public LinkType LinkType;

            /// <summary>
            ///     The link delay.
            /// </summary>
            public double LinkDelay;

            /// <summary>
            ///     The link from.
            /// </summary>
            public DCADTask LinkFrom;

            /// <summary>
            ///     The link to.
            /// </summary>
            public DCADTask LinkTo;

            /// <summary>
            ///     The link from section.
            /// </summary>
            public SectionData LinkFromSection;

            /// <summary>
            ///     The link to section.
            /// </summary>
            public SectionData LinkToSection;
        }

        /// <summary>
        ///     A small Deswik.CAD vertex convenience class.
        /// </summary>
        private class DCADVertex
        {
            /// <summary>
            ///     The stored value.
            /// </summary>
            public Coordinate Coord;

            /// <summary>
            ///     The is task starting point.
            /// </summary>
            public bool IsTaskStartingPoint;

            /// <summary>
            ///     The task list.
            /// </summary>
            public List<DCADTask> StartingTasks;

            /// <summary>
            ///     The is task ending point.
            /// </summary>
            public bool IsTaskEndingPoint;

            /// <summary>
            ///     The task list.
            /// </summary>
            public List<DCADTask> EndingTasks;

            /// <summary>
            ///     Equalses the specified coord.
            /// </summary>
            /// <param name="coord">The coord.</param>
            /// <returns>Whether or not it is equal.</returns>
            public bool EqualsTo(Coordinate coord)
            {
                return coord.X == this.Coord.X && coord.Y == this.Coord.Y && coord.Z == this.Coord.Z;
            }
        }

        /// <summary>
        ///     A small Deswik.CAD XML file convenience class. Contains a list either polylines or polyfaces
        /// </summary>
        private class DCADFile
        {
            /// <summary>
            ///     To info about path name
            /// </summary>
            public string path;

            /// <summary>
            ///     The polyline list.
            /// </summary>
            public List<DCADPolyline> PolylineList;

            /// <summary>
            ///     The polyface list.
            /// </summary>
            public List<DCADPolyface> PolyfaceList;
        }

        /// <summary>
        ///     A small Deswik.CAD Polyface convenience class. This is a simple class used for storing
        ///     a polyface/block fetched from a Deswik.CAD xml file.
        ///     The line holds a list of vertices, and a
        ///     list of faces. A face contain a list of the vertexes that it encloses.
        /// </summary>
        private class DCADPolyface
        {
            /// <summary>
            ///     The vertex list.
            /// </summary>
            public List<Coordinate> VertexList;

            /// <summary>
            ///     The face list.
            /// </summary>
            public List<DCADFace> FaceList;

            /// <summary>
            ///     The x properties.
            /// </summary>
            public Dictionary<string, string> XProperties;

            /// <summary>
            ///     The colour.
            /// </summary>
            public Colour Colour;
        }

        /// <summary>
        ///     The DCAD face.
        /// </summary>
        private class DCADFace
        {
            /// <summary>
            ///     The point index list.
            /// </summary>
            public List<int> PointIndexList;

            /// <summary>
            ///     The point list.
            /// </summary>
            public List<Coordinate> PointList;

            /// <summary>
            ///     The colour.
            /// </summary>
            public Colour Colour;
        }

        /// <summary>
        ///     The excavation shape.
        /// </summary>
        private enum ExcavationShape
        {
            /// <summary>
            ///     The undefined.
            /// </summary>
            Undefined, 

            /// <summary>
            ///     The rectangular.
            /// </summary>
            Rectangular, 

            /// <summary>
            ///     The circular.
            /// </summary>
            Circular
        }

        /// <summary>
        ///     The link type.
        /// </summary>
        private enum LinkType
        {
            /// <summary>
            ///     The fs.
            /// </summary>
            FS, 

            /// <summary>
            ///     The ss.
            /// </summary>
            SS
        }

        /// <summary>
        ///     The tag type enum.
        /// </summary>
        private enum TagTypeEnum
        {
            /// <summary>
            ///     The polyline.
            /// </summary>
            PolyLine
        }
    }
}
