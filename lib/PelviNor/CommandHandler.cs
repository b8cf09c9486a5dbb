/*
 * Runs the user-facing commands on one shared SceneGraph and on its selection. These commands
 * split the graph into connected fragments, hide and show sections, and select block models,
 * vehicles and points. They also detach hidden edges, build text listings of the selection,
 * rebuild vertex–edge links, and find or sample routes. Every method reaches the scene through the
 * sceneGraph field set by the constructor, and most of them read or rewrite the selection from
 * sceneGraph.GetSelection(), which is itself a SceneGraph. Open and Close on graph items serve as
 * temporary marks: CalculateFragmentation opens all items, closes the selected ones, runs
 * CalculateFragments and then closes everything, and FindRouteBetween links temporary split edges
 * in only while ShortestPath runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.DistinctByExtension;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;

namespace PelviNor
{
    public partial class CommandHandler
    {
        /// <summary>
        /// Static, so one value is shared by every CommandHandler; each constructor call sets it
        /// back to true for all instances.
        /// </summary>
        public static bool CheckHierarchy;
        /// <summary>
        /// Alternate sections kept to switch between different routes or paths.
        /// </summary>
        public List<Section> AlternateRoutes = null;
        /// <summary>
        /// The scene that every command works on, assigned once by the constructor; its
        /// GetSelection() result is a second SceneGraph that holds the current selection.
        /// </summary>
        private SceneGraph sceneGraph;

        public double ImportTolerance;

        public int DestCount;

        private Graph[] previousSelection;
        private int selectionIndex;
        private int selectedObject;
        private System.Drawing.Rectangle mouseTracker;
        private double zoom;
        private double angle = 0;
        private double angle2 = 0;
        private SceneElement toCreate;
        private GraphList vertices;
        private bool snapToLine;
        private bool snapToSection;
        private bool closed;
        private bool connectDrawing;
        private bool mergeDrawing;
        private bool fillToEndpoints;
        private bool allRoutes;
        /// <summary>
        /// Rubber band selection works either for the AABB rectangle (not necessrily containing exactly a whole
        /// item) or the tight region spanned by an item.
        /// </summary>
        private bool fullyWithin = false;
        private Vertex moveSectionOffset;

        #region ctors

        /// <summary>
        /// Stores the scene and resets the static CheckHierarchy flag to true, which also changes
        /// it for any handler created earlier.
        /// </summary>
        public CommandHandler(SceneGraph sceneGraph)
        {
            this.sceneGraph = sceneGraph;
            CheckHierarchy = true;
        }

        #endregion

        #region Filtering

        /// <summary>
        /// Calcualtes the section fragmentation of the SceneGraph
        /// </summary>
        /// <returns></returns>
        public List<SectionData> CalculateFragments(bool calculateFromSelections)
        {
            List<SectionData> toReturn = new List<SectionData>();
            ElementList sectionGraph;
            // When true, only the items of the current selection are used as search starts; when
            // false, every item of the whole scene graph is a candidate start.
            if (calculateFromSelections)
            {
                // Use the SceneGraph's Graph selection
                sectionGraph = sceneGraph.GetSelection().GetGraph();
            }
            else
            {
                sectionGraph = sceneGraph.GetGraph();
            }

            // One depth-first iterator is shared by all start items and closed once after the
            // loop; ConfineToVisible is applied before any search runs.
            GraphIterator iter = GraphIterator.DepthFirstSearch();
            iter.ConfineToVisible();
            GraphList searchResult = null;

            foreach (KeyValuePair<Guid, Graph> pair in sectionGraph)
            {
                Graph graph = pair.Value;
                // Open() acts as a gate: only items for which it returns true become search
                // starts. An item the iterator refuses to open is closed again, so its mark is
                // undone.
                if (graph.Open())
                {
                    if (iter.Open(graph))
                    {
                        SectionData section = new SectionData();
                        // The items returned by this run become one SectionData, so each accepted
                        // start item yields exactly one fragment.
                        searchResult = new GraphList(iter.Run());
                        section.SetGraph(searchResult);
                        toReturn.Add(section);
                    }
                    else
                    {
                        graph.Close();
                    }
                }
            }
            iter.Close();

            // Fragments whose Length is 0 are removed after the loop, so the returned list holds
            // only non-empty fragments and can be empty.
            List<SectionData> emptySections = (from o in toReturn where o.Length == 0 select o).ToList();
            if (emptySections.Count() > 0)
                foreach (SectionData emptySection in emptySections)
                {
                    toReturn.Remove(emptySection);
                }

            return toReturn;
        }
        /// <summary>
        /// Calcualtes the section fragmentation of the SceneGraph
        /// </summary>
        /// <returns></returns>
        public List<SectionData> CalculateFragmentation(List<SectionData> segments = null)
        {
            // Any exception turns into a null return instead of a list. When segments were passed,
            // the catch also closes all items so the open marks are not left behind.
            try
            {
                bool segmentReplacementSelection = false;

                // With segments given, their items replace the selection. The selection is
                // cleared, every scene item is opened, and then the selected ones are closed, so
                // CalculateFragments(true) walks just the union of the segments.
                if (segments != null)
                {
                    //Sections need to replace the SceneGraph's selection for the Traversal method to work
                    SceneGraph selection = sceneGraph.GetSelection();
                    selection.Clear();
                    sceneGraph.GetGraph().OpenAll();

                    List<Graph> tempGraphList = new List<Graph>();
                    foreach (SectionData segment in segments)
                    {
                        tempGraphList.AddRange(segment.GetGraph().ToList());
                    }

                    // DistinctBy on ID keeps only the first occurrence of each item. For example,
                    // two segments that meet at vertex V contribute V to the selection once.
                    selection.AddGraph(tempGraphList.DistinctBy(o => o.ID).ToArray());

                    sceneGraph.GetGraph().CloseSelectedItems(selection.GetGraph());

                    segmentReplacementSelection = true;
                }

                // Passing segmentReplacementSelection picks the source: true walks the selection
                // built above, and false (no segments) walks the whole scene graph.
                List<SectionData> selectionFragments = CalculateFragments(segmentReplacementSelection);

                // Closing everything undoes the OpenAll done before the fragments were computed.
                if (segmentReplacementSelection)
                    sceneGraph.GetGraph().CloseAll();

                // On a successful return the selection is always empty, whether or not segments
                // were passed.
                sceneGraph.GetSelection().Clear(); //SceneGraph selectin is set to empty
                return selectionFragments;
            }
            catch (Exception)
            {
                if (segments != null)
                    sceneGraph.GetGraph().CloseAll();
                return null;
            }
        }
        #endregion
        #region ChangeSectionSelection
        /// <summary>
        /// Hides every section, then makes only the chosen ones visible. Segments are shown as
        /// given; ConstructedSections are each expanded into their segments by
        /// GetSegmentsInConstructedSection, with showAdjacent passed through. Any other content
        /// type falls back to showing the list itself.
        /// </summary>
        public void HideAllExceptSelected(List<Section> sections, SectionListContentTypeEnum listContentType, bool showAdjacent)
        {
            sceneGraph.SetSectionVisible(false);

            List<Section> visibleSections = null;
            if (listContentType == SectionListContentTypeEnum.Segments)
                visibleSections = sections;
            else if (listContentType == SectionListContentTypeEnum.ConstructedSections)
            {
                visibleSections = new List<Section>();
                for (int i = 0; i < sections.Count; i++)
                {
                    visibleSections.AddRange(sceneGraph.GetSegmentsInConstructedSection(sections[i], showAdjacent));
                }
            }

            if (visibleSections == null)
                visibleSections = sections;

            for (int i = 0; i < visibleSections.Count; i++)
            {
                SceneElement se = visibleSections[i];
                // Both flags are set, so the section counts as visible to the view and as shown by
                // the user.
                se.Visible = se.VisibleByUser = true;
            }
        }
        #endregion
        #region Interface Operations

        /// <summary>
        /// With multipleSelect, the block model is toggled in or out of the selection. Without it,
        /// the selection is cleared and set to just this model, unless it is already the only
        /// selected block model, in which case nothing changes. selected must be a MovingObject, or
        /// the cast throws.
        /// </summary>
        public void SelectBlockModel(SceneElement selected, bool multipleSelect)
        {
            var newBlockModel = !sceneGraph.GetSelection().ContainsBlockModel((MovingObject)@selected);
            if (multipleSelect)
            {
                if (newBlockModel)
                    sceneGraph.GetSelection().AddBlockModel((MovingObject)selected);
                else
                    sceneGraph.GetSelection().RemoveBlockModel((MovingObject)selected);
            }
            else if (newBlockModel || sceneGraph.GetSelection().BlockModelCount > 1)
            {
                ClearSelection();
                sceneGraph.GetSelection().AddBlockModel((MovingObject)selected);
            }

        }

        public void RemoveBlockModels()
        {
            // Models are removed from the main scene by index; the selection list itself is only
            // emptied afterwards, so the indices read from it stay valid throughout the loop.
            SceneGraph toDelete = this.sceneGraph.GetSelection();
            var blockModelCount = toDelete.BlockModelCount;

            if (blockModelCount > 0)
            {
                //remove blockModels from sceneGraph
                for (int i = 0; i < blockModelCount; i++)
                {
                    var blockModel = toDelete.GetBlockModelAt(i);
                    sceneGraph.RemoveBlockModel(blockModel);
                }
                //empty blockModel List
                toDelete.ClearBlockModels();
            }
            else
                Console.WriteLine(@"An object has not been selected.");
        }
        /// <summary>
        /// Deletes the invisible edges reached from the selection: the selected edges themselves
        /// and, for each selected vertex, its connected edges. An edge that belongs to a section is
        /// first taken out of that section and recorded, and recorded edges are then dropped from
        /// the selection by ID. ValidateSections runs at the end whatever was found.
        /// </summary>
        public void DetachSelected()
        {
            List<Edge> removedAttchments = new List<Edge>();
            ElementList selectionGraph = sceneGraph.GetSelection().GetGraph();
            int selectionCount = selectionGraph.Count;
            for (int i = 0; i < selectionCount; i++)
            {
                Graph graphItem = selectionGraph[i];
                if (graphItem is Edge)
                {
                    Edge edge = (Edge)graphItem;
                    //If edge isn't visible (close enough to a line to be selected) delete it
                    if (edge.IsVisible() == false)
                    {
                        if (edge.Section != null)
                        {
                            edge.Section.RemoveGraphElement(edge);
                            removedAttchments.Add(edge);
                        }
                        sceneGraph.RemoveGraph(edge);
                    }
                }
                else if (graphItem is Vertex)
                {
                    Vertex vertex = (Vertex)graphItem;

                    for (int j = 0; j < vertex.Connections.Count; j++)
                    {
                        Edge edge = vertex.Connections[j];

                        //If edge isn't visible (close enough to a line to be selected) delete it
                        if (edge.IsVisible() == false)
                        {
                            if (edge.Section != null)
                            {
                                edge.Section.RemoveGraphElement(edge);
                                removedAttchments.Add(edge);
                            }
                            sceneGraph.RemoveGraph(edge);
                        }
                    }
                }
            }

            // Only edges that had a section are counted and unselected here; sectionless edges are
            // removed from the scene without being counted.
            if (removedAttchments.Count > 0)
            {
                Console.WriteLine(@"Removed {0} attachments from the drawing.", removedAttchments.Count);
                for (int i = 0; i < removedAttchments.Count; i++)
                {
                    sceneGraph.GetSelection().RemoveGraph(removedAttchments[i].ID);
                }
            }
            else
                Console.WriteLine(@"No attachments found in the selection.");
            sceneGraph.ValidateSections();
        }

        /// <summary>
        /// Builds one string that describes the selection for the given listing command. Unknown
        /// commands return null, and a selection with no matching items gives an empty string.
        /// </summary>
        public string GetDebugInfoFromSelection(CommandsAndStates command)
        {
            string result = "";

            switch (command)
            {
                // Each selected vertex adds its handle, ID and three coordinates, each entry
                // followed by a space. For example, vertex A at 1, 2, 3 gives Point "A" (ID: …):
                // {1, 2, 3}.
                case CommandsAndStates.ListPoints:

                    ElementList selectedPoints = sceneGraph.GetSelection().GetGraph();
                    int countSelectedPoints = selectedPoints.Count;
                    for (int i = 0; i < countSelectedPoints; i++)
                    {
                        if (selectedPoints[i] is Vertex)
                        {
                            Vertex vertex = (Vertex)selectedPoints[i];
                            result = result + "Point \"" + vertex.Handle + "\" (ID: " + vertex.ID.ToString() + "): {" + vertex.Coord[0].ToString() + ", " + vertex.Coord[1].ToString() + ", " + vertex.Coord[2].ToString() + "} ";
                        }
                    }
                    break;
                // Only vertices whose IsIntersection() is true are listed, and the entries are
                // joined with no separator between them.
                case CommandsAndStates.ListIntersections:
                    ElementList selectedIntersections = sceneGraph.GetSelection().GetGraph();
                    int countIntersections = selectedIntersections.Count;
                    for (int i = 0; i < countIntersections; i++)
                    {
                        if (selectedIntersections[i] is Vertex && ((Vertex)selectedIntersections[i]).IsIntersection())
                        {
                            Vertex v = (Vertex)selectedIntersections[i];
                            result += $"Point \"{v.Handle}\" (ID: {v.ID})";

                        }
                    }
                    break;
                // Sections take precedence: if any are selected, only their IDs are listed,
                // separated by commas, so three sections give "ID: a, ID: b, ID: c". Otherwise the
                // surroundings from GetImages() are listed as name and ID.
                case CommandsAndStates.ListObjects:
                    SceneGraph selection = sceneGraph.GetSelection();
                    if (selection.ContainsSections)
                    {
                        result = "ID: " + selection.GetSection(0).ID.ToString();
                        int selectedObjectsCount = selection.SectionCount;
                        for (int i = 1; i < selectedObjectsCount; i++)
                            result = result + ", ID: " + selection.GetSection(i).ID.ToString();
                    }
                    else if (selection.ContainsSurroundings)
                    {
                        var selectedItems = selection.GetImages();
                        SceneElement first = selectedItems[0];
                        result = $"{first.Name} (ID:{first.ID})";

                        int selectedObjectsCount = selectedItems.Count;
                        for (int i = 1; i < selectedObjectsCount; i++)
                        {
                            first = selectedItems[i];
                            result += $", {first.Name} (ID:{first.ID})";
                        }
                    }
                    else
                        result = "";
                    break;
                // The first section shows its name and ID; every later section adds only its ID.
                case CommandsAndStates.ListSurfaceClasses:
                    selection = sceneGraph.GetSelection();
                    if (selection.ContainsSections)
                    {
                        result = $"Section:{selection.GetSection(0).Name};\tpart ID: {selection.GetSection(0).ID}";
                        int selectedObjectsCount = selection.SectionCount;
                        for (int i = 1; i < selectedObjectsCount; i++)
                            result = result + ", ID: " + selection.GetSection(i).ID.ToString();
                    }
                    else
                        result = "";
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Updates invalidated sections
        /// </summary>
        /// <param name="eventAfterEachSection"></param>
        public void ValidateSections(bool eventAfterEachSection)
        {
            List<Section> selectedObjects = sceneGraph.GetSelection().GetSections();
            List<Section> invalidatedSections = new List<Section>();

            for (int i = 0; i < selectedObjects.Count(); i++)
            {
                Section section = selectedObjects[i];
                GraphList listGraph = section.GetGraph();

                for (int j = 0; j < listGraph.Count; j++)
                {
                    Graph item = listGraph[j];
                    // Open() is called only for its result; either way the item is closed
                    // afterwards. An item that reports not open marks its section in
                    // invalidatedSections.
                    if (item.Open())
                        item.Close();
                    else
                    {
                        item.Close();

                        if (!invalidatedSections.Contains(section))
                            invalidatedSections.Add(section);
                    }
                }

                section.Invalidate();

                if (!eventAfterEachSection)
                    section.Validate();
            }

            if (eventAfterEachSection)
            {
                sceneGraph.ValidateSections();
            }

        }
        /// <summary>
        /// Updates the ElementList of SceneGraph with the relevant vertexes
        /// </summary>
        /// <param name="edge">The Edge of which it's endpoints are retained</param>
        public void SelectPoints(Edge edge)
        {
            // A null edge clears the selection's graph list and returns. Otherwise the edge and
            // both endpoints are added without clearing, so repeated calls build up the selection.
            ElementList sceneGraphElementList = sceneGraph.GetSelection().GetGraph();
            if (edge == null)
            {
                sceneGraphElementList.Clear();
                return;
            }

            sceneGraphElementList.Add(edge.Begin.ID, edge.Begin);
            sceneGraphElementList.Add(edge.ID, edge);
            sceneGraphElementList.Add(edge.End.ID, edge.End);
        }
        /// <summary>
        /// Updates the ElementList of SceneGraph with the relevant vertexes
        /// </summary>
        /// <param name="edges">The list of Edges of which it's endpoints are retained</param>
        public void SelectPoints(List<Edge> edges)
        {
            //Clear
            this.sceneGraph.GetSelection().Clear();
            // Unlike the single-edge overload, this one clears the whole selection first, not just
            // its graph list. edges must not be null, because its Count is read.
            ElementList sceneGraphElementList = sceneGraph.GetSelection().GetGraph();

            //Select points
            if (edges.Count > 0)
            {
                for (int i = 0; i < edges.Count; i++)
                {
                    sceneGraphElementList.Add(edges[i].Begin.ID, edges[i].Begin);
                    sceneGraphElementList.Add(edges[i].ID, edges[i]);
                    sceneGraphElementList.Add(edges[i].End.ID, edges[i].End);
                }
            }
        }
        /// <summary>
        /// Hit-tests the click against objects, sections, images and block models. If any hit is
        /// already selected, it returns at once so that the existing selection is what gets moved.
        /// Otherwise it makes a new selection: SelectObject when fixedProjection is true,
        /// SelectStation when it is false.
        /// </summary>
        public void SelectForMove(ViewPanel currentView, int[] mousePos, bool fixedProjection)
        {
            List<Section> elements = new List<Section>();
            //Extruded images
            elements.AddRange(sceneGraph.GetObjects().Cast<Section>());
            //Section images
            elements.AddRange(sceneGraph.GetSections());
            //Images 
            elements.AddRange(sceneGraph.GetImages());
            //BlockModels
            int blockModelCount = sceneGraph.BlockModelCount;
            for (int i = 0; i < blockModelCount; i++)
            {
                elements.Add(sceneGraph.GetBlockModelAt(i));

            }

            SceneElement[] selected = currentView.SelectSceneElements(mousePos[0], mousePos[1], elements);

            int count = selected.Length;
            SceneGraph selection = sceneGraph.GetSelection();

            // Check if the selected already has the objects selected
            bool alreadySelected = false;
            for (int i = 0; i < count; i++)
            {
                SceneElement sceneElement = selected[i];
                // A MovingObject is sorted by whether its space position has a section. Without
                // one, it is checked as a block model or else an image; with one, it is checked as
                // a vehicle or else an object. Anything that is not a MovingObject is checked
                // against the selected sections.
                if (sceneElement is MovingObject)
                {
                    if (((MovingObject)sceneElement).GetSpace().GetPosition().Section == null)
                    {
                        if (sceneGraph.ContainsBlockModel((MovingObject)sceneElement))
                        {
                            if (selection.ContainsBlockModel((MovingObject)sceneElement))
                                alreadySelected = true;
                        }
                        else if (selection.GetImages().Contains(sceneElement))
                            alreadySelected = true;
                    }
                    else
                    {
                        if (sceneGraph.GetVehicles().Contains((MovingObject)sceneElement))
                        {
                            if (selection.GetVehicles().Contains((MovingObject)sceneElement))
                                alreadySelected = true;
                        }
                        else if (selection.GetObjects().Contains(sceneElement))
                            alreadySelected = true;
                    }
                }
                else
                {
                    if (selection.GetSections().Contains(sceneElement))
                        alreadySelected = true;
                }
            }
            // If the already selected object is used, these still need to be moved
            if (alreadySelected)
                return;

            // No objects are selected, select them
            {
                if (fixedProjection)
                {
                    SelectObject(currentView, mousePos, false);
                }
                else
                {
                    SelectStation(currentView, mousePos);
                }
            }
        }
        /// <summary>
        /// Uses the same toggle and replace rules as SelectBlockModel, but on the vehicle list.
        /// IndexOf returns -1 when the vehicle is not selected, which counts as a new vehicle.
        /// </summary>
        public void SelectVehicle(SceneElement selected, bool multipleSelect)
        {
            MovingObject vehicle = (MovingObject)selected;
            List<MovingObject> selectionList = sceneGraph.GetSelection().GetVehicles();
            int itemAt = selectionList.IndexOf(vehicle);

            if (multipleSelect)
            {
                if (itemAt < 0)
                    sceneGraph.GetSelection().AddVehicle(vehicle);
                else
                    sceneGraph.GetSelection().RemoveVehicle(vehicle);
            }
            else if (itemAt < 0 || selectionList.Count > 1)
            {
                ClearSelection();
                sceneGraph.GetSelection().AddVehicle(vehicle);
            }
        }
        /// <summary>
        /// Passes this handler's scene to ClipboardSection, which does the copying.
        /// </summary>
        public void CopySectionsToClipboard()
        {
            ClipboardSection.CopySelectedToClipboard(this.sceneGraph);
        }
        /// <summary>
        /// Passes this handler's scene to ClipboardSection for pasting.
        /// </summary>
        public void RestoreSectionsFromClipboard()
        {
            ClipboardSection.PasteFromClipboard(this.sceneGraph);
        }
        #endregion
        #region Import/Export Optimization
        private bool detailedSectioning = true;
        #endregion
        #region Validation
        public int ValidateIDs()
        {
            return 0;
        }
        /// <summary>
        /// Rebuilds the vertex-to-edge links from the edges alone. Every vertex's Connections list
        /// is cleared, each edge is re-added to its Begin and End, and vertices left with no
        /// connections are removed from the graph and from every section that holds them.
        /// </summary>
        public int ValidateReferences()
        {
            try
            {
                ElementList graph = sceneGraph.GetGraph();
                List<Vertex> badRefs = new List<Vertex>();
                //collect faulty endpoints of the Edges
                foreach (KeyValuePair<Guid, Graph> pair in graph)
                {
                    if (pair.Value is Vertex)
                    {
                        Vertex v = (Vertex)pair.Value;
                        // A vertex counts as inconsistent when one of its listed edges does not
                        // end at it, or when an edge is missing from its endpoint's list.
                        for (int i = 0; i < v.Connections.Count; i++)
                        {
                            if (v.Connections[i].EndsWith(v) == false && badRefs.Contains(v) == false)
                                badRefs.Add(v);
                        }
                    }
                    if (pair.Value is Edge)
                    {
                        Edge A = (Edge)pair.Value;
                        if (!A.Begin.Connections.Contains(A) && !badRefs.Contains(A.Begin))
                            badRefs.Add(A.Begin);
                        if (!A.End.Connections.Contains(A) && !badRefs.Contains(A.End))
                            badRefs.Add(A.End);
                    }
                }
                // badRefsCount first totals the links that exist before clearing, then is reused
                // to count two per edge, so the two console lines can be compared. For example, 3
                // edges should give 6.
                int badRefsCount = 0;
                //Remove ALL references from ALL Vertexes
                foreach (KeyValuePair<Guid, Graph> pair in graph)
                {
                    if (pair.Value is Vertex)
                    {
                        Vertex v = (Vertex)pair.Value;
                        badRefsCount += v.Connections.Count;
                        v.Connections.Clear();
                    }
                }
                Console.WriteLine(badRefsCount.ToString() + " line references found.");

                //REconstruct ALL references from ALL edges to the vertexes
                badRefsCount = 0;
                foreach (KeyValuePair<Guid, Graph> pair in graph)
                {
                    if (pair.Value is Edge)
                    {
                        Edge A = (Edge)pair.Value;
                        // An edge whose Begin and End are the same vertex adds itself to that
                        // vertex twice.
                        A.Begin.Connections.Add(A);
                        A.End.Connections.Add(A);
                        badRefsCount += 2;
                    }
                }
                Console.WriteLine(badRefsCount.ToString() + " would be the correct number, resetting done.");

                //Collect vertices without  references
                badRefs.Clear();
                foreach (KeyValuePair<Guid, Graph> pair in graph)
                {
                    if (pair.Value is Vertex)
                    {
                        Vertex v = (Vertex)pair.Value;
                        // Only vertices with no edges after the rebuild are treated as
                        // unreferenced, whatever the first pass found.
                        if (v.Connections.Count == 0)
                            badRefs.Add(v);
                    }
                }

                //Remove unreferenced vertices
                if (badRefs.Count > 0)
                {
                    for (int i = 0; i < badRefs.Count; i++)
                    {
                        Vertex v = badRefs[i];
                        graph.Remove(v.ID);
                        //remove from sections
                        for (int j = 0; j < sceneGraph.SectionCount; j++)
                        {
                            if (sceneGraph.GetSection(j).GetGraph().ContainsKey(v.ID))
                            {
                                sceneGraph.GetSection(j).GetGraph().Remove(v);
                                sceneGraph.GetSection(j).Invalidate();
                            }

                        }
                    }
                }

                sceneGraph.ValidateSections();
                sceneGraph.ValidateObjects();
                // The return value is the number of vertices removed, not the link counts written
                // to the console.
                return badRefs.Count;
            }
            catch (Exception) { throw; }
        }
        #endregion
        #region Future Code
        /// <summary>
        /// Replaces the scene's vehicle list and clears the selected vehicles. For each item that
        /// has Source bytes, it loads the item through OpenStation from a reader over those bytes
        /// and then drops Source. Each vehicle's GreatestXCoordinate is set from LengthProtrusion
        /// before it is added.
        /// </summary>
        public void SetVehicles(MovingObject[] items, List<int[]> colourTable)
        {
            List<MovingObject> vehicles = sceneGraph.GetVehicles();
            vehicles.Clear();
            sceneGraph.GetSelection().GetVehicles().Clear();

            int count = items.Length;
            for (int i = 0; i < count; i++)
            {
                MovingObject vehicle = items[i];
                if (vehicle.Source != null)
                {
                    MemoryStream ms = new MemoryStream(vehicle.Source);
                    OpenStation(vehicle, new StreamReader(ms), colourTable);
                    ms.Close();
                    vehicle.Source = null;
                }
                vehicle.GreatestXCoordinate = vehicle.LengthProtrusion;
                vehicles.Add(vehicle);
            }
        }
        /// <summary>
        /// Walks the route, adding up edge lengths until it reaches the edge that contains distance
        /// dist, then selects a vertex there. The path is read as vertex, edge, vertex, so an
        /// edge's neighbours in the array are its endpoints. Returns false for a null route or when
        /// dist is at or beyond the total length.
        /// </summary>
        public bool SelectVertex(SyvoLia.Baseclasses.Route route, double dist)
        {
            if (route == null)
                return false;

            double dtmp = 0;
            Vertex vertex = null;
            for (int i = 0; i < route.Path.Length; i++)
            {
                if (route.Path[i] is Edge)
                {
                    Edge tmpEdge = (Edge)route.Path[i];
                    double dLength = tmpEdge.Length;
                    // For example, with edges of length 4 and 6 and dist 7: the first edge gives
                    // 0+4 > 7, which is false, so dtmp becomes 4. The second gives 4+6 > 7, and
                    // fraction = (7-4)/6 = 0.5, so the point lies halfway along that edge.
                    if (dtmp + dLength > dist)
                    {
                        Vertex v0 = (Vertex)route.Path[i - 1];
                        Vertex v1 = (Vertex)route.Path[i + 1];
                        // A visible edge gets a new vertex at that fraction through CreateVertex.
                        // It is attached to the edge, or to the edge's Predecessor when the edge
                        // has no section, as with the edges FindRouteBetween builds. An invisible
                        // edge snaps to an existing endpoint, preferring v1 when it is an
                        // intersection or a section boundary.
                        if (tmpEdge.IsVisible())
                        {
                            VectorTransforms space = VectorSpace.LinearAlgebra();
                            double fraction = (dist - dtmp) / dLength;
                            double[] VertexpointOnLine = space.CentrePoint(v0.Coord, v1.Coord, fraction);
                            if (tmpEdge.Section != null)
                                vertex = CreateVertex(VertexpointOnLine, tmpEdge);
                            else
                                vertex = CreateVertex(VertexpointOnLine, (Edge)tmpEdge.Predecessor);
                        }
                        else
                        {
                            if (v1.IsIntersection() || v1.IsSectionBoundary())
                                vertex = v1;
                            else
                                vertex = v0;
                        }
                        SetSelection(vertex);

                        return true;
                    }
                    else
                        dtmp += dLength;
                }
            }
            return false;
        }
        /// <summary>
        /// A point whose Section is null is treated as lying on the edge given by its first
        /// connection. If both points share that edge, a three-item path of two new vertices and
        /// one new edge is built directly. Otherwise each sectionless point is replaced by a new
        /// vertex split into two edges, ShortestPath runs between the replacements, and then the
        /// split edges are unlinked from the original endpoints.
        /// </summary>
        public SyvoLia.Baseclasses.Route FindRouteBetween(Vertex point1, Vertex point2)
        {
            SyvoLia.Baseclasses.Route route = null;
            // Find the boundaries of the path
            if ((point1.Section == null) && (point2.Section == null) && (point1.Connections[0] == point2.Connections[0]))
            {
                // both points are on the same edge
                Edge StartEdge = point1.Connections[0];
                Vertex vs = new Vertex(point1.Coord);
                Vertex ve = new Vertex(point2.Coord);
                Edge medge = new Edge(vs, ve);
                // The new vertices link only to the new edge, so the original edge and its
                // endpoints stay unchanged; Predecessor keeps the way back to the original edge.
                vs.Connections.Add(medge);
                ve.Connections.Add(medge);
                medge.Predecessor = StartEdge;
                SyvoLia.Baseclasses.Graph[] path = new SyvoLia.Baseclasses.Graph[3];
                path[0] = vs;
                path[1] = medge;
                path[2] = ve;
                route = new SyvoLia.Baseclasses.Route(path);
            }
            else
            {
                Vertex vs = point1;
                Vertex ve = point2;
                if (point1.Section == null)
                {
                    // the first point is not on a section
                    Edge StartEdge = point1.Connections[0];
                    Vertex vs2 = new Vertex(point1.Coord);
                    vs = vs2; // correct vs
                    // need to create a split at the start point
                    Edge edge2 = new Edge(StartEdge.Begin, vs2);
                    // Links are added on both sides so ShortestPath can travel from the original
                    // endpoints into vs2 and out again.
                    StartEdge.Begin.Connections.Add(edge2);
                    vs2.Connections.Add(edge2);
                    Edge edge3 = new Edge(vs2, StartEdge.End);
                    vs2.Connections.Add(edge3);
                    StartEdge.End.Connections.Add(edge3);
                }
                if (point2.Section == null)
                {
                    // the second point is not on the section
                    Edge EndEdge = point2.Connections[0];
                    Vertex ve2 = new Vertex(point2.Coord);
                    ve = ve2;
                    // Need to create a split at the end point
                    Edge edge5 = new Edge(EndEdge.Begin, ve2);
                    EndEdge.Begin.Connections.Add(edge5);
                    ve2.Connections.Add(edge5);
                    Edge edge6 = new Edge(ve2, EndEdge.End);
                    ve2.Connections.Add(edge6);
                    EndEdge.End.Connections.Add(edge6);
                }
                // The search runs while the temporary splits are linked into the graph, so the
                // clean-up below has to come after it.
                route = SyvoLia.Baseclasses.Route.ShortestPath(vs, ve);
                if (point1.Section == null)
                {
                    // Reset the original edge
                    Edge StartEdge = point1.Connections[0];
                    // Connections[0] and [1] of the new vertex are edge2 and edge3, in the order
                    // they were added above. Only the original endpoints lose their links; the new
                    // vertex keeps both, so the edges in the returned route still reach it.
                    Edge edge2 = vs.Connections[0];
                    StartEdge.Begin.Connections.Remove(edge2);
                    Edge edge3 = vs.Connections[1];
                    StartEdge.End.Connections.Remove(edge3);
                    edge2.Predecessor = StartEdge;
                    edge3.Predecessor = StartEdge;
                }
                if (point2.Section == null)
                {
                    // Reset the original end edge
                    Edge EndEdge = point2.Connections[0];
                    // Mirrors the start-point clean-up: the end split edges are unlinked from the
                    // original edge's endpoints and point to it through Predecessor.
                    Edge edge2 = ve.Connections[0];
                    EndEdge.Begin.Connections.Remove(edge2);
                    Edge edge3 = ve.Connections[1];
                    EndEdge.End.Connections.Remove(edge3);
                    edge2.Predecessor = EndEdge;
                    edge3.Predecessor = EndEdge;
                }
            }
            return route;
        }
        #endregion
    }
}
