/*
 * Finds gaps in a drawing, imports files into sections, moves and centres the view, removes
 * sections and graph elements, and sets how sections are displayed. All of it works on the shared
 * sceneGraph and its selection. An import runs in order: BeginOpenFile(bool, bool) sets
 * connectDrawing and mergeDrawing, the path overloads read each file into AlternateRoutes and
 * select one element per layer, and EndOpenFile filters and regroups those sections, opens them
 * into the scene and empties AlternateRoutes. FindGaps returns hidden edges that mark gaps; they
 * are used for display and are not added to the scene graph. Removing edges can call ReAttach,
 * which rewires edges around an intersection left with only hidden edges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.Linq;
using SyvoLia.Baseclasses.Collections;

namespace PelviNor
{
    /// <summary>
    /// Summary description for CommandHandler.
    /// </summary>
    public partial class CommandHandler
    {
        /// <summary>
        /// Puts the gap's begin vertex, the gap edge and its end vertex into the selection graph,
        /// skipping any ID already there so each element is held once; a null gap clears the
        /// selection instead.
        /// </summary>
        public void SelectGapInLayout(Edge gap)
        {
            ElementList selection = sceneGraph.GetSelection().GetGraph();
            if (gap == null)
            {
                selection.Clear();
                return;
            }

            if (!selection.ContainsKey(gap.Begin.ID))
                selection.Add(gap.Begin.ID, gap.Begin);
            if (!selection.ContainsKey(gap.ID))
                selection.Add(gap.ID, gap);
            if (!selection.ContainsKey(gap.End.ID))
                selection.Add(gap.End.ID, gap.End);
        }

        /// <summary>
        /// The selection is always cleared first, so a null or empty list leaves nothing selected;
        /// the fragments are added to the selection's section list as Section items.
        /// </summary>
        public void SelectFragments(List<SectionData> fragments)
        {
            sceneGraph.GetSelection().Clear();
            List<Section> selection = sceneGraph.GetSelection().GetSections();
            if (fragments != null)
            {
                selection.AddRange(fragments);
            }
        }

        /// <summary>
        /// Runs up to three passes and collects hidden edges: vertex to nearby vertex, vertex to
        /// its projection on a nearby edge, and edge to nearby edge through LineIntercept. The ids
        /// set is shared by all passes, so each element is examined only once as a source and each
        /// pair only once. Progress is reported in steps of callProgressprogressIntervalUpdate,
        /// counting vertices first and then edges as if they followed on.
        /// </summary>
        public List<Edge> FindGaps(List<Vertex> vertexList, List<Edge> edgeList, 
                                   SearchGapsInfo searchInfo, 
                                   ProgressClass progressWindow,
                                   int callProgressprogressIntervalUpdate)
        {
            var gapsInDrawing = new List<Edge>();
            var verticesToCheck = vertexList.Count;
            Vertex begin, end = null;
            var transform = VectorSpace.LinearAlgebra();
            var nextProgressLimit = callProgressprogressIntervalUpdate;

            // Holds the IDs of vertices and edges already handled as a source, plus vertices to
            // ignore because a hidden edge already joins them to a source.
            HashSet<Guid> ids = new HashSet<Guid>();

            if (progressWindow != null)
            {
                progressWindow.IncreaseProgressValue(0);
            }

            int i;
            for (i = 0; i < verticesToCheck; i++)
            {
                // With an interval of 100, the window advances at i = 100, 200 and so on, and the
                // limit moves up by 100 each time.
                if (i >= nextProgressLimit && progressWindow != null)
                {
                    progressWindow.IncreaseProgressValue(callProgressprogressIntervalUpdate);
                    nextProgressLimit += callProgressprogressIntervalUpdate;
                }

                begin = vertexList[i];
                // A vertex seen before, whether as a duplicate in the list or marked below, is not
                // used as a source again.
                if (ids.Contains(begin.ID))
                    continue;
                else
                    ids.Add(begin.ID);

                // Compare all vertices with vertices and edges in the list if distance between points is small
                if (searchInfo.VertexesToCompareAgainst != null)
                {
                    for (int j = 0; j < searchInfo.VertexesToCompareAgainst.Count; j++)
                    {
                        end = searchInfo.VertexesToCompareAgainst[j];

                        // Skipping processed vertices stops a pair from producing two gaps: if A
                        // came before B, then when B is the source A is already in ids and A–B is
                        // not added again.
                        if (ids.Contains(end.ID))
                            continue;

                        // Do not do anything if vertices are connected to each other by an edge
                        if (begin.ConnectsTo(end))
                        {
                            // Vertices joined by an edge never get a gap; when that edge is
                            // hidden, end is also marked so it is skipped later, both as a source
                            // and as a target.
                            if (!begin.ConnectionTo(end).IsVisible())
                                ids.Add(end.ID);
                        }
                        else if (searchInfo.AttachMode != AttachMode.Endpoints || end.IsEndpoint())
                        {
                            // Reached only when no edge joins the pair and, in Endpoints mode, end
                            // is an endpoint; in any other mode every vertex can be a target.
                            if (begin.CloserThan(searchInfo.Distance, end, true))
                            {
                                var edge = new Edge(begin, end);

                                // This edge will not appear in the scene graph. It is merely used in a list of edges
                                // that this class uses to display lines visualizing gaps in drawings, and to keep track
                                // of what these gaps are when merging gaps.
                                edge.SetVisible(false);
                                gapsInDrawing.Add(edge);
                            }
                        }
                    }
                }

                // The vertex-to-edge pass is done only for endpoint sources in Endpoints mode, and
                // for every source in other modes.
                if (searchInfo.AttachMode != AttachMode.Endpoints || begin.IsEndpoint())
                {
                    // Compare all vertices with vertices and edges in the list if distance between points is small
                    if (searchInfo.EdgesToCompareAgainst != null)
                    {
                        foreach (var edgeCompare in searchInfo.EdgesToCompareAgainst)
                        {
                            // Does not contain any of the vertices, is visible and closer than the specified distance
                            if (edgeCompare.IsVisible() && !begin.ConnectsTo(edgeCompare) && begin.CloserThan(searchInfo.Distance, edgeCompare))
                            {
                                // A vertex-to-edge gap is dropped when a vertex-to-vertex gap from
                                // this same source already ends at a vertex that edgeCompare ends
                                // with, so the same gap is not shown twice.
                                bool connection = true;

                                // Check if no other edge exists that connects the compare edge with this vertex
                                foreach (var edge in gapsInDrawing)
                                {
                                    // The scan stops at the first gap that matches.
                                    if (!connection) break;

                                    if (begin == edge.Begin)
                                    {
                                        if (edgeCompare.EndsWith(edge.End))
                                        {
                                            connection = false;
                                        }
                                    }
                                }

                                if (connection)
                                {
                                    // Projects the source onto the segment of edgeCompare; a null
                                    // result gives no gap.
                                    var point_diff = transform.Project(begin.Coord, edgeCompare.Begin.Coord, edgeCompare.End.Coord);
                                    if (point_diff != null)
                                    {
                                        // A new vertex is made on edgeCompare at the projected
                                        // point. The gap runs from that vertex to the source, the
                                        // opposite direction from the vertex-to-vertex gaps.
                                        end = CreateVertex(point_diff, edgeCompare);

                                        var edge = new Edge(end, begin);
                                        edge.SetVisible(false);
                                        gapsInDrawing.Add(edge);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // After the loop i equals verticesToCheck, so a threshold reached by the last vertex
            // still advances the window once.
            if (i >= nextProgressLimit && progressWindow != null)
            {
                progressWindow.IncreaseProgressValue(callProgressprogressIntervalUpdate);
                nextProgressLimit += callProgressprogressIntervalUpdate;
            }

            // The edge-to-edge pass is skipped in Endpoints mode or when no edge list is given.
            if (searchInfo.AttachMode != AttachMode.Endpoints && edgeList != null)
            {
                // Compare all edges with other edges in the list if they are close together
                for (i = 0; i < edgeList.Count; i++)
                {
                    // Counting goes on from the vertex total. With 250 vertices and an interval of
                    // 100, the limit is 300 after the vertex pass, so edge 50 (50 + 250) triggers
                    // the next step. Here the limit advances even when there is no window.
                    if (i + verticesToCheck >= nextProgressLimit)
                    {
                        if (progressWindow != null)
                        {
                            progressWindow.IncreaseProgressValue(callProgressprogressIntervalUpdate);
                        }
                        nextProgressLimit += callProgressprogressIntervalUpdate;
                    }

                    var edge = edgeList[i];
                    // Edge IDs go into the same set as vertex IDs. A later edge that has already
                    // been a source is skipped as a target, so each edge pair is tried once.
                    if (ids.Contains(edge.ID))
                        continue;
                    else
                        ids.Add(edge.ID);


                    // Compare all edges with edges in the list if distance between points is small
                    if (edge.IsVisible() && searchInfo.EdgesToCompareAgainst != null)
                    {
                        for (int j = 0; j < searchInfo.EdgesToCompareAgainst.Count; j++)
                        {
                            var edgeCompare = searchInfo.EdgesToCompareAgainst[j];

                            if (ids.Contains(edgeCompare.ID))
                                continue;

                            if (edgeCompare.IsVisible() && !edge.ConnectsTo(edgeCompare))
                            {
                                // LineIntercept gives a point on edge as [0] and a point on
                                // edgeCompare as [1]. The pair is kept only when they are no more
                                // than searchInfo.Distance apart, and new vertices are made at
                                // both points for the gap.
                                var point_diff = LineIntercept(edge, edgeCompare, searchInfo.Distance);
                                if (point_diff != null && !transform.GreaterThan(point_diff[0], point_diff[1], searchInfo.Distance))
                                {
                                    begin = CreateVertex(point_diff[0], edge);
                                    end = CreateVertex(point_diff[1], edgeCompare);

                                    var gap = new Edge(end, begin);
                                    gap.SetVisible(false);
                                    gapsInDrawing.Add(gap);
                                }
                            }
                        }
                    }
                }
            }

            if (progressWindow != null)
            {
                progressWindow.IncreaseProgressValue(verticesToCheck - (nextProgressLimit - callProgressprogressIntervalUpdate));
            }

            return gapsInDrawing;
        }

        /// <summary>
        /// This flag decides whether Centre, on hitting an edge, makes a new vertex at the mouse
        /// point or looks for a vertex among the other hits.
        /// </summary>
        public void AllowDetailedSectioning(bool allow)
        {
            detailedSectioning = allow;
        }

        /// <summary>
        /// Detailed sectioning stays off between BeginAttach and EndAttach.
        /// </summary>
        public void BeginAttach()
        {
            detailedSectioning = false;
        }

        /// <summary>
        /// Clears the selection and turns detailed sectioning back on, undoing what BeginAttach
        /// turned off.
        /// </summary>
        public void EndAttach(bool accept)
        {
            ClearSelection();
            detailedSectioning = true;
        }

        /// <summary>
        /// The first path goes through the single-path overload, which resets the boundary and
        /// starts a new AlternateRoutes list. Every later file is read and appended to that list.
        /// An empty array does nothing and leaves AlternateRoutes as it was.
        /// </summary>
        public void BeginOpenFile(string[] path, List<int[]> colourTable, Dictionary<string,Guid> layerDictionary, ProgressClass progressStatus)
        {
            int length = path.Length;
            if (length > 0)
            {
                BeginOpenFile(path[0], colourTable, layerDictionary, progressStatus);
                for (int i = 1; i < length; i++)
                {
                    BeginOpenFile(ReadFile(path[i], colourTable, layerDictionary, progressStatus));
                }
            }
        }

        /// <summary>
        /// AlternateRoutes is replaced with a new list, so any sections left from an earlier import
        /// are dropped before this file's section is added.
        /// </summary>
        public void BeginOpenFile(string path, List<int[]> colourTable, Dictionary<string, Guid> layerDictionary, ProgressClass progressStatus)
        {
            BeginBoundary();
            AlternateRoutes = new List<Section>();
            BeginOpenFile(ReadFile(path, colourTable, layerDictionary, progressStatus));
        }

        /// <summary>
        /// A drawing with no graph elements is ignored and never reaches AlternateRoutes. For the
        /// rest, an element is selected and added to vertices only when no selected element shares
        /// its layer. So with three elements on layer L1 and one on L2, and nothing selected yet,
        /// the first L1 element and the L2 element are taken.
        /// </summary>
        public void BeginOpenFile(Section newDrawing)
        {
            GraphList list = newDrawing.GetGraph();

            if (list.Count > 0)
            {
                AlternateRoutes.Add(newDrawing);
                ElementList selection = sceneGraph.GetSelection().GetGraph();

                for (int i = 0; i < list.Count; i++)
                {
                    Graph graph = list[i];
                    // Scans the whole selection for each element, so the cost grows with elements
                    // times selected items.
                    if (selection.Where(o => o.Value.LayerID == graph.LayerID).Count() == 0)
                    {
                        selection.Add(graph.ID, graph);

                        vertices.Add(graph);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no sections were collected. Otherwise it drops disabled layers,
        /// regroups the sections by importMethod, opens each one into the scene, attaches new
        /// elements if asked, and validates the sections. AlternateRoutes is empty afterwards.
        /// </summary>
        public void EndOpenFile(string[] path, float unit, ImportOption[] layers, ImportMethodEnum importMethod, bool sectionNamesAlreadyAssigned, bool autoAttach, bool forceDuplicateIdCheck)
        {
            if (AlternateRoutes.Count > 0)
            {
                this.connectDrawing = autoAttach;

                // Whether one path or several were imported changes both the regrouping and the
                // duplicate-ID check below.
                var singleFile = path.Length == 1;

                // We need to filter out unapproved layers
                List<Guid> selectedOptions = new List<Guid>();
                // includeAll stays true only if every layer is enabled, and the loop stops at the
                // first disabled one; an empty layers array counts as all enabled.
                var includeAll = true;
                for (int i = 0; i < layers.Length && includeAll; i++)
                {
                    includeAll = layers[i].Enabled;
                }
                if (!includeAll)
                {
                    // Only when some layer is disabled are the enabled IDs collected and every
                    // section filtered down to them.
                    for (int i = 0; i < layers.Length; i++)
                    {
                        if (layers[i].Enabled)
                        {
                            selectedOptions.Add(layers[i].ID);
                        }
                    }

                    // Remove sections with layers not included in the import
                    for (int i = 0; i < AlternateRoutes.Count; i++)
                    {
                        AlternateRoutes[i].FilterLayers(selectedOptions);
                    }
                }

                ProgressClass progress = null;
                switch (importMethod)
                {
                    case ImportMethodEnum.OneSectionPerLayer:
                        // Changes strucure to have at least one section per layer

                        // Add all items to check selected list
                        if (includeAll)
                        {
                            // When all layers were enabled, selectedOptions is still empty at this
                            // point, so it is filled with every layer ID; otherwise it already
                            // holds the enabled ones.
                            for (int i = 0; i < layers.Length; i++)
                            {
                                selectedOptions.Add(layers[i].ID);
                            }
                        }

                        // open progress window
                        progress = new ProgressClass(new[] { "Creating sections" });
                        // The window counts one step per selected layer, and sections[i] belongs
                        // to selectedOptions[i].
                        progress.Maximum = selectedOptions.Count;

                        // Create the new sections
                        Section[] sections = new Section[selectedOptions.Count];

                        // Go through the layers and add the according alternative routes, if singlefile is true
                        for (int i = 0; i < selectedOptions.Count; i++)
                        {
                            progress.SetProgressValue(i);
                            Guid layerID = selectedOptions[i];
                            String sectionName = "";

                            // Find the name of the selected layer
                            for (int j = 0; j < layers.Length; j++)
                            {
                                if (layers[j].ID == layerID)
                                {
                                    sectionName = layers[j].Name;
                                    j = layers.Length;
                                }
                            }

                            // For one file read into several sections, a section is matched to a
                            // layer by its Name being equal to the layer name. The first match is
                            // reused as the layer's section and later matches have their graph
                            // merged into it.
                            if (singleFile && AlternateRoutes.Count > 1)
                            {
                                // Add graph elements from all alternative routes with the selected layer
                                for (int j = 0; j < AlternateRoutes.Count; j++)
                                {
                                    Section alternative = AlternateRoutes[j];
                                    if (alternative.Name.Equals(sectionName))
                                    {
                                        if (sections[i] != null)
                                        {
                                            sections[i].AddGraph(alternative.GetGraph());
                                        }
                                        else
                                        {
                                            // This is an optimazition. If there is
                                            //   only one alternate route and this
                                            //   original section is not added from
                                            //   multiple files.
                                            sections[i] = alternative;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise a new section named after the layer gathers every Edge
                                // on that layer from all sections; elements that are not edges are
                                // not copied directly.
                                Section section = CreateSection();
                                section.Name = sectionName;

                                // Add graph elements from all alternative routes with the selected layer
                                for (int j = 0; j < AlternateRoutes.Count; j++)
                                {
                                    Section alternative = AlternateRoutes[j];
                                    for (int k = 0; k < alternative.GetElementCount(); k++)
                                    {
                                        Graph graph = alternative.GetElementAt(k);
                                        if (graph is Edge && graph.LayerID == layerID)
                                        {
                                            section.AddGraphElement((Edge)graph);
                                        }
                                    }
                                }
                                sections[i] = section;
                            }
                        }
                        // Use as new sections

                        AlternateRoutes.Clear();
                        // The regrouped sections replace the collected ones, in selectedOptions
                        // order.
                        AlternateRoutes.AddRange(sections);

                        // Close progress window
                        progress.Close();
                        break;
                    case ImportMethodEnum.OneSectionOnly:
                        // Only a single file read into several sections is merged here, into the
                        // first section. Several files, or one section, are left as they are, and
                        // import methods other than these two cases do no regrouping.
                        if (singleFile && AlternateRoutes.Count > 1)
                        {
                            Section section = AlternateRoutes[0];

                            if (!sectionNamesAlreadyAssigned)
                            {
                                // The section takes the file name without folder or extension, so
                                // a path ending in plan.dxf gives plan.
                                section.Name = Path.GetFileNameWithoutExtension(path[0]);
                            }

                            // Add graph elements from all alternative routes with the selected layer
                            for (int j = 1; j < AlternateRoutes.Count; j++)
                            {
                                GraphList list = AlternateRoutes[j].GetGraph();
                                for (int k = 0; k < list.Count; k++)
                                {
                                    section.AddGraphElement(list[k]);
                                }
                            }

                            AlternateRoutes.Clear();
                            AlternateRoutes.Add(section);
                        }
                        break;
                }


                // A window is made whenever merging or more than one section exists, which covers
                // every case where the loop below runs, so progress is set whenever that loop uses
                // it.
                if (mergeDrawing || AlternateRoutes.Count > 1)
                {
                    progress = new ProgressClass(new[] { "Creating main drawing model" });
                    progress.Maximum = AlternateRoutes.Count;
                    progress.SetProgressValue(0);
                }

                int oldElements = 0;
                // oldElements is the baseline for counting added elements; without merging it
                // stays zero.
                if (mergeDrawing)
                {
                    oldElements = sceneGraph.GetGraph().Count;
                }

                // Duplicate IDs need checking when forced, when several files are combined, or
                // when adding to an existing drawing. OpenFile gets the inverse of this flag.
                var checkDuplicateIds = forceDuplicateIdCheck || !singleFile || mergeDrawing;

                OpenFile(AlternateRoutes[0], unit, path[0], !checkDuplicateIds);
                // After the first section every further one is merged into the drawing. The flag
                // stays true after this method until BeginOpenFile(bool, bool) sets it again.
                mergeDrawing = true;

                for (int i = 1; i < AlternateRoutes.Count; i++)
                {
                    progress.SetProgressValue(i);

                    // Each section is passed the first path, even in a multi-file import.
                    OpenFile(AlternateRoutes[i], unit, path[0], !checkDuplicateIds);
                }
                AlternateRoutes.Clear();

                Console.WriteLine("Added {0} new elements from {1}.", sceneGraph.GetGraph().Count - oldElements, Path.GetFileName(path[0]));

                if (progress != null)
                {
                    progress.Close();
                }

                if (connectDrawing)
                {
                    // Attach runs only if the import changed the scene's element count.
                    if (sceneGraph.GetGraph().Count != oldElements)
                    {
                        Attach();
                    }

                }

                sceneGraph.ValidateSections();
            }
        }

        /// <summary>
        /// Clamps the mouse pointer into the panel's screen rectangle, moves the pointer there, and
        /// moves the scene by the same clamping offset. If the panel's left edge is at screen X 100
        /// and its width is 800, the right edge is 899, so a pointer at 950 moves to 899 and the
        /// scene moves by -51 in X. A pointer inside the panel gives no move.
        /// </summary>
        public void ScrollPanel(ViewPanel currentView)
        {
            // Determine new scene loaded position, which is at the cursor
            Point cursor = Cursor.Position;
            Point topLeft = currentView.PointToScreen(new Point(0, 0));
            // Width and height minus one, so the bottom-right point is the last pixel inside the
            // panel.
            Point bottomRight = new Point(topLeft.X + currentView.Width - 1, topLeft.Y + currentView.Height - 1);

            Point prepared = new Point(cursor.X, cursor.Y);

            // Sets it always to stay inside the viewing panel.
            if (cursor.X < topLeft.X)
            {
                prepared.X = topLeft.X;
            }
            else if (cursor.X > bottomRight.X)
            {
                prepared.X = bottomRight.X;
            }

            if (cursor.Y < topLeft.Y)
            {
                prepared.Y = topLeft.Y;
            }
            else if (cursor.Y > bottomRight.Y)
            {
                prepared.Y = bottomRight.Y;
            }

            Cursor.Position = prepared;

			// Scroll everything by the amount that the pointer has moved.
            currentView.TranslateSceneDelta(prepared.X - cursor.X, cursor.Y - prepared.Y);
        }

        public void Centre(ViewPanel currentView, int[] mousePos)
        {
            // Only the first two entries of mousePos are used, and the first hit decides how a
            // vertex is chosen.
            Guid[] ids = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
            int length = ids.Length;

            Vertex v = null;
            if (length > 0)
            {
                Graph graph = sceneGraph.GetGraph(ids[0]);
                if (graph is Vertex)
                {
                    v = (Vertex) graph;
                }
                else
                {
                    // When the top hit is not a vertex it is taken to be an edge. With detailed
                    // sectioning a vertex is made on it at the mouse point; without it, the other
                    // hits are searched in order for the first vertex.
                    if (detailedSectioning)
                    {
                        v = CreateVertex(currentView, mousePos, (Edge) graph);
                    }
                    else
                    {
                        for (int i = 1; i < length && v == null; i++)
                        {
                            graph = sceneGraph.GetGraph(ids[i]);
                            if (graph is Vertex)
                            {
                                v = (Vertex) graph;
                            }
                        }
                    }
                }
            }

            // if there was a graph element at position, center on that element, otherwise center on that pixel.
            if (v == null)
            {
                // With no vertex found, the view centres on the clicked pixel itself.
                Centre(currentView, mousePos[0], mousePos[1]);
            }
            else 
            {
                // Project scene coordinate to viewplane coordinate
                var v1 = v.Coord[0];
                var v2 = v.Coord[1];
                var v3 = v.Coord[2];
                // The vertex's three scene coordinates are projected to panel pixels so the same
                // pixel-based Centre can be used.
                int[] scene = currentView.Project(v1,
                                                  v2,
                                                  v3);
                int x = scene[0];
                int y = scene[1];
                Centre(currentView, x, y);
            }
        }

        /// <summary>
        /// Reuses an existing vertex at either coordinate so the new section joins the geometry
        /// already there, and makes a free vertex only where none exists. The single sample edge is
        /// added to the section, and the section is validated before both are added to the scene.
        /// </summary>
        public void NewSection(double[] startCoord, double[] endCoord)
        {
            Section section = CreateSection();

            Vertex start = sceneGraph.GetVertexAtPoint(startCoord);

            if (start == null)
            {
                start = new Vertex(startCoord);
            }

            Vertex end = sceneGraph.GetVertexAtPoint(endCoord);

            if (end == null)
            {
                end = new Vertex(endCoord);
            }

            Edge sample = CreateSample(start, end);

            section.AddGraphElement(sample);
            section.InvalidateBoundary();

            section.Validate();
            sceneGraph.AddGraphElement(sample);
            sceneGraph.AddSection(section);
            sceneGraph.ValidateSections();
        }

        /// <summary>
        /// Each kind of object found in the selection is removed by its own call. The selection is
        /// cleared in every case, including when nothing removable was selected.
        /// </summary>
        public void RemoveObjects()
        {
            SceneGraph selection = sceneGraph.GetSelection();
            bool installations = selection.ContainsInstallations;
            bool sections = selection.ContainsSections;
            bool surroundings = selection.ContainsSurroundings;
            bool blockModels = selection.ContainsBlockModels;

            if (installations || sections || surroundings || blockModels)
            {
                if (installations)
                {
                    RemoveStations();
                }
                if (sections)
                {
                    RemoveSections(selection.GetSections(), false);
                }
                if (surroundings)
                {
                    RemoveImages();
                }
                if (blockModels)
                {
                    RemoveBlockModels();
                }
            }
            else
            {
                Console.WriteLine("An object or section has not been selected.");
            }

            ClearSelection();
        }

        public void RemoveSections()
        {
            // Only sections are removed; other selected objects are dropped from the selection by
            // ClearSelection without being removed.
            SceneGraph selection = sceneGraph.GetSelection();
            if (selection.ContainsSections)
            {
                RemoveSections(selection.GetSections(), false);
            }
            else
            {
                Console.WriteLine("A section has not been selected.");
            }
            
            ClearSelection();
        }

        /// <summary>
        /// Each section is removed without validation, and the scene is validated once at the end.
        /// With selected set, each section is also taken out of the selection.
        /// </summary>
        public void RemoveSections(List<Section> sections, bool selected)
        {
            // Clone list since the list of sections in the scene graph is changed for each removal
            List<SectionData> clonedList = new List<SectionData>(sections.Cast<SectionData>().ToList());

            // The Cast to SectionData throws if any item is of another type.
            for (int index = 0; index < clonedList.Count; index++)
            {
                if (selected)
                {
                    sceneGraph.GetSelection().RemoveSection(clonedList[index]);
                }
                RemoveSection(clonedList[index], false);
            }

            sceneGraph.ValidateSections();
            sceneGraph.ValidateObjects();
        }

        /// <summary>
        /// A section the scene graph knows is detached, then removed along with its graph. An
        /// unknown section only has its elements removed through RemoveGraphElements, which also
        /// fixes intersections. Callers removing many sections pass false and validate once
        /// themselves.
        /// </summary>
        public void RemoveSection(Section sec, bool validate)
        {
            if (sceneGraph.GetSections().Contains(sec))
            {
                sec.InvalidateBoundary();
                Detach(sec, false);
                sceneGraph.RemoveSection(sec);
                sceneGraph.RemoveGraph(sec.GetGraph());
            }
            else
            {
                RemoveGraphElements(sec.GetGraph());
            }

            if (validate)
            {
                sceneGraph.ValidateSections();
                sceneGraph.ValidateObjects();
                sceneGraph.GetSelection().RemoveSection(sec);
            }
        }

        public void RemoveSelection()
        {
            // The selected elements are copied into a new list before removal, and the selection
            // is cleared only after the removal.
            GraphList selection = new GraphList(GetSelection());
            RemoveGraphElements(selection);
            ClearSelection();
        }


        /// <summary>
        /// Only edges are removed; selected vertices are not removed here. The return value is the
        /// drop in the scene's element count, so it also counts edges removed by ReAttach and can
        /// be larger than the number of edges in the selection.
        /// </summary>
        public int RemoveGraphElements(GraphList selection)
        {
            int oldElements = sceneGraph.GetGraph().Count;

            for (int i = 0; i < selection.Count; i++)
            {
                if (selection[i] is Edge)
                {
                    Edge selected = (Edge)selection[i];

                    // Every section meeting an intersection at either end is invalidated, because
                    // removing this edge changes that junction.
                    if (selected.Begin.IsIntersection())
                    {
                        for (int j = 0; j < selected.Begin.Connections.Count; j++)
                        {
                            Section sec = selected.Begin.Connections[j].Section;
                            if (sec != null)
                            {
                                sec.Invalidate();
                            }
                        }
                    }

                    if (selected.End.IsIntersection())
                    {
                        for (int j = 0; j < selected.End.Connections.Count; j++)
                        {
                            Section sec = selected.End.Connections[j].Section;
                            if (sec != null)
                            {
                                sec.Invalidate();
                            }
                        }
                    }

                    // Only visible edges trigger ReAttach, and the whole selection is passed as
                    // excluded so edges also being deleted do not count as remaining.
                    if (selected.IsVisible())
                    {
                        // Fix intersections
                        ReAttach(selected.Begin, selection);
                        ReAttach(selected.End, selection);
                    }

                    // Remove edge
                    if (selected.Section != null)
                    {
                        selected.Section.RemoveGraphElement(selected);
                    }
                    sceneGraph.RemoveGraph(selected);
                }
            }

            int result = oldElements - sceneGraph.GetGraph().Count;

            Console.WriteLine("Removed " + result + " elements from selection.");
            return result;
        }

        /// <summary>
        /// The idea behind this method is that an intersection should not be required when there
        /// is only two elements connected to it. So the result is that the intersection is
        /// removed and the edges are reattached.
        /// </summary>
        private void ReAttach(Vertex intersection, GraphList excluded)
        {
            // A vertex with one connection or none is left alone. Edges that remain at the
            // intersection, and are not being deleted, are collected. When at least one remains
            // and all of them are hidden, the first one is removed and every other one is rewired
            // to the first's far vertex. Example: hidden edges G1 (intersection to A) and G2
            // (intersection to B) remain, so G2 is rewired to run from A to B and G1 is removed.
            int count = intersection.Connections.Count;
            if (count > 1)
            {
                bool visible = false;
                bool deleted = false;
                ArrayList elements = new ArrayList();

                // Check if there are any edges left connected to
                // the intersection
                for (int i = 0; i < count; i++)
                {
                    Edge edge = intersection.Connections[i];

                    // If the selected object does not contain one of the
                    // connections to this intersection
                    if (!excluded.ContainsKey(edge.ID))
                    {
                        elements.Add(edge);

                        if (edge.IsVisible())
                        {
                            visible = true;
                        }
                        else
                        {
                            deleted = true;
                        }
                    }
                }

                // Any remaining visible edge keeps the intersection; with no edges left at all,
                // nothing is rewired.
                if (deleted && !visible)
                {
                    Edge first = (Edge)elements[0];
                    Vertex rebeginning = first.Opposite(intersection);

                    count = elements.Count;
                    for (int i = 1; i < count; i++)
                    {
                        ((Edge)elements[i]).Replace(intersection, rebeginning);
                    }

                    // The removed edge's section is validated again after losing it.
                    Section section = first.Section;
                    if (section != null)
                    {
                        section.RemoveGraphElement(first);
                        section.Validate();
                    }

                    sceneGraph.RemoveGraph(first);
                }
            }
        }

        private void SplitIntersection(Vertex v, ArrayList edges)
        {
        }

        /// <summary>
        /// The closed flag is stored before BeginBoundary so the new boundary starts with it
        /// already set.
        /// </summary>
        public void BeginPolyLine(bool closedLine)
        {
            closed = closedLine;
            BeginBoundary();
        }

        public void SetAlternatePathList(bool all)
        {
            // After the route mode changes, the boundary is marked again, passing whether toCreate
            // is set, and the selection is cleared.
            allRoutes = all;
            MarkBoundary(toCreate != null);
            ClearSelection();
        }

        public void SetDefaultSection(Section section)
        {
            // Merge current section settigns with new settings.
            Section oldSettingsSectionDesign = SceneGraph.SectionUndevelopedDesign;
            // The given section takes the current default's ProfileID before it replaces that
            // default, so any profile it carried is overwritten.
            section.ProfileID = oldSettingsSectionDesign.ProfileID;

            // Use profile settigns for new sections.
            SceneGraph.SectionUndevelopedDesign = section;
        }

        public void ShowNormals()
        {
            // The toggle follows the default design profile's extrusion. If that profile is not an
            // Extrusion nothing changes; otherwise its new state is copied to every section whose
            // profile is an Extrusion.
            DisplayGraphics graphics = ViewPanel.GetGraphicsByIdFromProfiles(SceneGraph.SectionUndevelopedDesign.ProfileID);
            if (graphics is Extrusion)
            {
                Extrusion extrude = (Extrusion) graphics;
                bool visible = !extrude.ShowingNormals();
                extrude.ShowNormals(visible);

                int count = sceneGraph.SectionCount;
                for (int i = 0; i < count; i++)
                {
                    Extrusion sectionExtrude = ViewPanel.GetGraphicsByIdFromProfiles(sceneGraph.GetSection(i).ProfileID) as Extrusion;
                    if (sectionExtrude != null)
                    {
                        sectionExtrude.ShowNormals(visible);
                    }
                }
            }
        }

        /// <summary>
        /// A horizontal extrusion is classed by cross-section length: 4 gives HORISONTAL, and 8
        /// gives COLOUR, SIXCOLOUR when blended, or FRAME when unfilled. Any other length, or any
        /// other graphics type, stays WIREFRAME.
        /// </summary>
        public SectionProfileEnum GetFormType(DisplayGraphics drawing)
        {
            SectionProfileEnum result = SectionProfileEnum.WIREFRAME;

            // If this is a horisontal Extrusion element.
            if (drawing is HorisontalExtrusion)
            {
                HorisontalExtrusion hExtrude = (HorisontalExtrusion)drawing;

                // If this has one color only. ie: Not colorfull.
                if (hExtrude.GetCrossSection().Length == 4)
                {
                    result = SectionProfileEnum.HORISONTAL;
                }

                // If this is a color non-gray Horisontal Extrusion element.
                if (hExtrude.GetCrossSection().Length == 8)
                {
                    // Needs to handle gray as well as standard colours.
                    if (hExtrude.GetFill())
                    {
                        if (hExtrude.Blend)
                        {
                            result = SectionProfileEnum.HORISONTAL_SIXCOLOUR;
                        }
                        else
                        {
                            result = SectionProfileEnum.HORISONTAL_COLOUR;
                        }
                    }
                    else
                    {
                        result = SectionProfileEnum.HORISONTAL_FRAME;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This will set the default section appareance and depending on flags will set
        /// current section appearance from the graphics enum.
        /// 
        /// This can be quite confusing since you can set three properties, which are
        /// It can be set to,
        ///   Animation or Design
        ///   Directed or Undirected (not sure about the last bit meant)
        ///   Developed. We will call this "applied", since that tends to seem to
        ///   be the meaning here
        /// </summary>
        /// <param name="profileType"></param>
        /// <param name="graphics"></param>
        public void SetDefaultSectionAppearance(SectionProfileTypeEnum profileType, SectionProfileEnum graphics)
        {
            // Sets the chosen default profile. Only the two design types then update existing
            // sections; the animation types change the default alone.
            switch (profileType)
            {
                case SectionProfileTypeEnum.ANIMATION_APPLIED:
                    SceneGraph.SectionDevelopedAnimation.ProfileID = (int)graphics;
                    break;
                case SectionProfileTypeEnum.ANIMATION_UNAPPLIED:
                    SceneGraph.SectionUndevelopedAnimation.ProfileID = (int)graphics;
                    break;
                case SectionProfileTypeEnum.DESIGN_UNAPPLIED:
                    SceneGraph.SectionUndevelopedDesign.ProfileID = (int)graphics;
                    break;
                case SectionProfileTypeEnum.DESIGN_APPLIED:
                    SceneGraph.SectionDevelopedDesign.ProfileID = (int)graphics;
                    break;
                default:
                    // Nothing happens. Enum has no defienition of what to do for other
                    // enums that this.
                    break;
            }

            if (profileType == SectionProfileTypeEnum.DESIGN_UNAPPLIED || profileType == SectionProfileTypeEnum.DESIGN_APPLIED)
            {
                // TYPE_1 sections take the new profile for either design type. TYPE_0 sections,
                // and their segments, take it only when their applied state matches the type; a
                // null section marks one to skip.
                int count = sceneGraph.SectionCount;
                for (int index = 0; index < count; index++)
                {
                    SectionData section = (SectionData)sceneGraph.GetSection(index);
                    if (section.Type == SectionType.TYPE_0)
                    {

                        // Special rule for the case when the type is 0.
                        if (section.DevelopmentSection &&
                             Math.Round(section.Length + section.ProductionDistanceDiff - section.MetersDoneAtStart, 2) <= 0d)
                        {
                            // Remaining length is Length + ProductionDistanceDiff -
                            // MetersDoneAtStart, rounded to two places. With 120, 0 and 120 it is
                            // 0, so a development section counts as applied and changes only for
                            // DESIGN_APPLIED. With 120, 5 and 100 it is 25, so it counts as
                            // unapplied.
                            if (profileType != SectionProfileTypeEnum.DESIGN_APPLIED)
                            {
                                section = null;
                            }
                        }
                        else
                        {
                            if (profileType != SectionProfileTypeEnum.DESIGN_UNAPPLIED)
                            {
                                section = null;
                            }
                        }

                        if (section != null)
	                    {
                            section.ProfileID = (int)graphics;
                        
                            if (section != null)
                            {
                                // Changing segments
                                List<Section> segments = ((SegmentedSection) section).GetSegments();
                                // Every segment is given the same profile as its parent section.
                                for (int j = 0; j < segments.Count; j++)
                                {
                                    ((SectionData) segments[j]).ProfileID = (int) graphics;
                                }
                            }
                        } 
                    }

                    if (section != null && section.Type == SectionType.TYPE_1)
                    {
                        section.ProfileID = (int) graphics;
                    }
                }

                // Set after any design change, even when no section matched.
                sceneGraph.VisualChange = true;
            }
        }

        
        public void ResetGraphics()
        {

        }

        public void ShowAxis(ViewPanel currentView)
        {
            ViewGraphics axis = (ViewGraphics) currentView.GetGraphics(ViewFeatures.AXIS);     // this is a ViewGraphics element and cast cannot fail.

            // Toggles the axis display; the overload below sets it explicitly instead.
            axis.SetVisible(!axis.IsVisible());
        }

        public void ShowAxis(ViewPanel currentView, bool visible)
        {
            ViewGraphics axis = (ViewGraphics)currentView.GetGraphics(ViewFeatures.AXIS);     // this is a ViewGraphics element and cast cannot fail.

            axis.SetVisible(visible);
        }

        public void ShowGrid(ViewPanel currentView)
        {
            // Grid handling is passed to the panel's ScaleGrid with the scene graph.
            currentView.ScaleGrid(sceneGraph);
        }

        public void ShowGrid(ViewPanel currentView, bool visible)
        {
            Grid grid = (Grid) currentView.GetGraphics(ViewFeatures.GRID);

            grid.SetVisible(visible);

            // A grid that is not auto-sized is recentred on the global view origin each time its
            // visibility is set.
            if (!grid.IsAutoSize())
            {
                grid.SetCentre(ViewPanel.GlobalViewOrigin);
            }
        }

        public void ShowGrid(ViewPanel currentView, Projection gridPlane, bool visible)
        {
            Grid grid = (Grid) currentView.GetGraphics(ViewFeatures.GRID);

            // Visibility is set for the grid on the given projection plane only.
            grid.SetVisible(gridPlane, visible);
        }

        public void BeginOpenFile(bool connect, bool merge)
        {
            // Both flags are read by EndOpenFile. It overwrites connectDrawing with its autoAttach
            // argument, so this value lasts only until then, while mergeDrawing decides how the
            // first section is opened.
            connectDrawing = connect;
            mergeDrawing = merge;
        }
        
	}
}
