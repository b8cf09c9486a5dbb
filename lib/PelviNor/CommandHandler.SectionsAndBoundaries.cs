/*
 * Handles interactive section and boundary editing on the scene graph: turning a drawn line into a
 * section, building sections from the selection, picking sections and graph elements under the
 * mouse, collecting boundary vertices and marking a shortest-path boundary between them, and
 * correcting segment start points and direction across the layout. Nearly every method reads or
 * rewrites sceneGraph's selection. The methods also share handler state: toCreate for the pending
 * section, vertices for the boundary list, AlternateRoutes for traced fragments, and
 * previousSelection with selectionIndex for click cycling. BeginBoundary has to run before
 * ExpandBoundary or MarkBoundary, which use vertices without a null check. ShowAttachFragments
 * fills the AlternateRoutes that the ShowBoundary overloads read.
 */
namespace PelviNor
{
   using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using SyvoLia.Baseclasses;
    using SyvoLia.Baseclasses.Collections;
    using SyvoLia.Graphics;

    public partial class CommandHandler
    {
        #region Class: Command

        /// <summary>
        /// Turns the drawn line at the head of the selection into a new section. If the caller
        /// accepts it and its ends differ, the edge is registered with both end vertices, wrapped
        /// in a fresh section, validated, and added to the scene with its section. Otherwise only a
        /// message is printed. The first selected element must be an Edge: First() throws on an
        /// empty selection and the cast throws on any other type.
        /// </summary>
        public void EndLine(bool accept)
        {
            SyvoLia.Baseclasses.Edge attachLine = (SyvoLia.Baseclasses.Edge)sceneGraph.GetSelection().GetGraph().First().Value;
            // The selection is cleared before the check, so the drawn line leaves the selection
            // whether it is kept or discarded.
            sceneGraph.GetSelection().Clear();

            // A line whose Begin equals its End is dropped even when accepted, so no zero-length
            // section is created.
            if (accept && !attachLine.Begin.Equals(attachLine.End))
            {
                // Registering the edge in both endpoints' Connections is what connection counts
                // elsewhere in this class read, such as the three-connection intersection test in
                // SelectGraphElements and the two-connection walks in ExpandLineSelection.
                attachLine.Begin.Connections.Add(attachLine);
                attachLine.End.Connections.Add(attachLine);

                SyvoLia.Baseclasses.Section newSection = this.CreateSection();

                newSection.AddGraphElement(attachLine);
                // The element is added first, then the boundary is invalidated, and only then does
                // Validate run on the section.
                newSection.InvalidateBoundary();
                newSection.Validate();

                sceneGraph.AddGraphElement(attachLine);
                sceneGraph.AddSection(newSection);

                // After the new section joins the scene, every scene section is revalidated, not
                // only the new one.
                sceneGraph.ValidateSections();

                Console.WriteLine(newSection.Name + " is created and added to the scene.");
            }
            else
            {
                Console.WriteLine("Disregarded line from " + attachLine.Begin.Handle + " to " + attachLine.End.Handle + ".");
            }
        }

        /// <summary>
        /// Builds a section from whatever GetSelection currently returns.
        /// </summary>
        public void NewSection()
        {
            this.NewSection(this.GetSelection());
        }

        /// <summary>
        /// An empty selection creates nothing, but the selection is still cleared at the end. If no
        /// section is pending, a fresh one comes from CreateSection. Otherwise the pending section
        /// is re-instanced and given the colour, profile ID, name and empty graph of a freshly
        /// created section before the selected elements are moved into it.
        /// </summary>
        public void NewSection(SyvoLia.Baseclasses.Graph[] currentSelection)
        {
            if (currentSelection.Length > 0)
            {
                if (this.toCreate == null)
                {
                    this.toCreate = this.CreateSection();
                }
                else
                {
                    this.toCreate = this.toCreate.InstanceOf();

                    SyvoLia.Baseclasses.Section dataSection = this.CreateSection();

                    this.toCreate.Colour = dataSection.Colour;
                    this.toCreate.ProfileID = dataSection.ProfileID;
                    this.toCreate.Name = dataSection.Name;
                    ((SyvoLia.Baseclasses.Section)this.toCreate).SetGraph(dataSection.GetGraph());
                }

                // The selected elements are appended before Validate, so validation sees the
                // section's final contents.
                this.AppendSection((SyvoLia.Baseclasses.Section)this.toCreate, currentSelection);

                this.toCreate.Validate();
                sceneGraph.AddSection((SyvoLia.Baseclasses.Section)this.toCreate);

                // Clearing toCreate means the next call starts from a fresh section.
                // ExpandBoundary also passes whether toCreate is set on to MarkBoundary.
                this.toCreate = null;
            }

            this.ClearSelection();
        }

        /// <summary>
        /// Moves the given elements into the section through RelocateGraphElements. In detailed
        /// sectioning mode the lines at those elements are also restored afterwards.
        /// </summary>
        public void AppendSection(SyvoLia.Baseclasses.Section baseSection, SyvoLia.Baseclasses.Graph[] currentGraph)
        {
            baseSection.RelocateGraphElements(currentGraph);

            if (this.detailedSectioning)
            {
                this.RestoreLinesAt(currentGraph);
            }
        }

        /// <summary>
        /// Hit-tests the sections at the mouse position. If multi-selecting while the selection
        /// already holds installations, surroundings, block models or vehicles, no sections are
        /// picked at all. With selectAll, every hit section goes to the array overload, first
        /// filtered by FilterPartialHits against the graph elements at the same point when
        /// fullyWithin is set. Without selectAll, only the first hit is handed to SectionSelect.
        /// </summary>
        public void SelectSection(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll)
        {
            // selectedIndex holds the hit count. It stays 0 when there are no sections or the
            // add-on guard applies, and the final clear relies on that.
            int selectedIndex = 0;
            List<SyvoLia.Baseclasses.Section> dataSections = sceneGraph.GetSections();

            bool hasAddons = (multipleSelect && (sceneGraph.GetSelection().ContainsInstallations || sceneGraph.GetSelection().ContainsSurroundings || sceneGraph.GetSelection().ContainsBlockModels || sceneGraph.GetSelection().ContainsVehicles));
            if ((dataSections.Count > 0) && (!hasAddons))
            {
                SyvoLia.Baseclasses.SceneElement[] sceneElements = currentView.SelectSceneElements(mousePos[0], mousePos[1], dataSections);
                selectedIndex = sceneElements.Length;

                if (selectedIndex > 0)
                {
                    if (selectAll)
                    {
                        if (fullyWithin)
                        {
                            Guid[] elementIDs = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
                            sceneElements = this.FilterPartialHits(sceneElements, sceneGraph.GetGraph(elementIDs));

                            // Filtering can remove every hit, in which case nothing is selected
                            // and the zero count lets the single-select path clear the selection.
                            selectedIndex = sceneElements.Length;
                            if (selectedIndex > 0)
                            {
                                this.SelectSection(sceneElements, multipleSelect);
                            }
                        }
                        else
                        {
                            this.SelectSection(sceneElements, multipleSelect);
                        }
                    }
                    else
                    {
                        this.SectionSelect((SyvoLia.Baseclasses.Section)sceneElements[0], multipleSelect);
                    }
                }
            }

            // A single-select click that hits nothing empties the selection. A multi-select click
            // that hits nothing leaves it as it was.
            if ((selectedIndex == 0) && (!multipleSelect))
            {
                this.ClearSelection();
            }
        }

        /// <summary>
        /// Single-selects the scene section at the given index.
        /// </summary>
        public void SectionSelect(int selected)
        {
            this.SectionSelect(sceneGraph.GetSection(selected), false);
        }

        /// <summary>
        /// With multipleSelect, the section's membership in the selection is toggled. Without it,
        /// the selection is replaced by just this section unless the section is already the only
        /// one selected. Example: selection {A, B} and a single click on A gives index 0 and count
        /// 2, so the selection is cleared and A is re-added. Any exception is caught and only its
        /// message printed.
        /// </summary>
        public void SectionSelect(SyvoLia.Baseclasses.Section selected, bool multipleSelect)
        {
            try
            {
                List<SyvoLia.Baseclasses.Section> selection = sceneGraph.GetSelection().GetSections();
                int index = selection.IndexOf(selected);

                if (multipleSelect)
                {
                    if (index < 0)
                    {
                        sceneGraph.GetSelection().AddSection(selected);
                    }
                    else
                    {
                        sceneGraph.GetSelection().RemoveSection(index);
                    }
                }
                else if ((index < 0) || (selection.Count > 1))
                {
                    this.ClearSelection();
                    sceneGraph.GetSelection().AddSection(selected);
                }

                // Every scene section with a matching ID gets its Selected flag set from the
                // selection's current contents, which keeps the flag in step after both toggling
                // and replacing.
                for (int i = 0; i < sceneGraph.GetSections().Count; i++)
                {
                    if (sceneGraph.GetSection(i).ID == selected.ID)
                    {
                        sceneGraph.GetSection(i).Selected = sceneGraph.GetSelection().GetSections().Contains(selected);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Starts a boundary by creating or emptying the vertex list and clearing the selection.
        /// The list object is reused once it exists.
        /// </summary>
        public void BeginBoundary()
        {
            if (this.vertices == null)
            {
                this.vertices = new GraphList();
            }
            else
            {
                this.vertices.Clear();
            }

            this.ClearSelection();
        }

        /// <summary>
        /// A point has been picked that ExpandBoundary has not yet added to the boundary.
        /// </summary>
        public bool BoundaryPointPicked
        {
            // Reads only whether GetVertex finds a vertex in the current selection.
            get { return this.GetVertex(this.GetSelection()) != null; }
        }

        /// <summary>
        /// Picks a vertex from the selection, trying the section boundary first when snapToSection
        /// is set and falling back to a plain vertex otherwise. It then toggles that vertex in the
        /// boundary list and calls MarkBoundary with whether a section is pending. The selection is
        /// cleared even when nothing was found.
        /// </summary>
        public void ExpandBoundary()
        {
            Vertex selected = null; // vertex to be added to boundary list
            if (this.snapToSection)
            {
                selected = this.GetSectionBoundary(this.GetSelection());
            }

            if (selected == null)
            {
                selected = this.GetVertex(this.GetSelection());
            }

            if (selected == null)
            {
                Console.WriteLine("No selection has been made.");
            }
            else
            {
                // Picking a vertex already in the list removes it, so a second pick undoes the
                // first.
                int existing = this.vertices.IndexOf(selected);
                if (existing < 0)
                {
                    // Break the line at selected
                    if (this.detailedSectioning && selected.Section == null)
                    {
                        this.BreakLineAt(selected);
                    }

                    this.vertices.Add(selected);
                }
                else
                {
                    this.vertices.RemoveAt(existing);

                    // Restore the line at selected
                    if (this.detailedSectioning)
                    {
                        this.RestoreLineAt(selected);
                    }
                }

                this.MarkBoundary(this.toCreate != null);
            }

            this.ClearSelection();
        }

        /// <summary>
        /// Toggles the selected vertex in the boundary list as ExpandBoundary does, except that a
        /// line is only restored at a vertex that is not visible. Once at least two vertices are
        /// held, the list is cut down to its first and latest vertex, and the shortest route from
        /// the latest back to the first is shown as a section in the selection.
        /// </summary>
        public void MarkBoundary()
        {
            Vertex selected = this.GetVertex(this.GetSelection());

            if (selected == null)
            {
                Console.WriteLine("No selection has been made.");
                return;
            }

            int existing = this.vertices.IndexOf(selected);
            if (existing < 0)
            {
                // The printed number is the vertex's 1-based position in the boundary list just
                // after it is added.
                this.vertices.Add(selected);
                Console.WriteLine("Placing boundary " + this.vertices.Count + " at vertex: " + selected.Handle);

                // Break the line at selected
                if (this.detailedSectioning && selected.Section == null)
                {
                    this.BreakLineAt(selected);
                }
            }
            else
            {
                this.vertices.RemoveAt(existing);

                // Restore the line at selected
                if (this.detailedSectioning && !selected.IsVisible())
                {
                    this.RestoreLineAt(selected);
                }
            }

            // The selection is cleared before the path is added, so after a successful route it
            // holds only the boundary section.
            this.ClearSelection();

            int cnt = this.vertices.Count;
            if (cnt < 2)
            {
                // Cannot draw path with fewer than two vertices
                return;
            }

            // With more than two vertices, the one before the last is dropped. Example: [A, B, C]
            // gives cnt 2, removes B at index 1, and leaves [A, C]. The list therefore never holds
            // more than two entries after this step.
            if (cnt > 2)
            {
                cnt--;
                selected = (Vertex)this.vertices[cnt - 1];

                this.vertices.RemoveAt(cnt - 1);

                // Restore the line at selected
                if (this.detailedSectioning && !selected.IsVisible())
                {
                    this.RestoreLineAt(selected);
                }
            }

            // After the trim, previous is the most recently added vertex and current is the first,
            // so the route runs from the latest pick back to the start.
            Vertex previous = (Vertex)this.vertices[cnt - 1];
            Vertex current = (Vertex)this.vertices[0];

            // When no route exists, only a message is printed and nothing is added to the
            // selection.
            Route path = Route.ShortestPath(previous, current);
            if (path == null)
            {
                Console.WriteLine("No path found from " + previous.Handle + " to " + current.Handle);
            }
            else
            {
                GraphList pathVertices = new GraphList(path.Path);

                Console.WriteLine("Path marked from " + previous.Handle + " to " + current.Handle);

                // The route is wrapped in a section object and shown only through the selection's
                // section list. It is not added to the scene's sections here.
                SyvoLia.Baseclasses.SectionData boundary = this.CreateSelection(0);
                boundary.SetGraph(path.Path);

                sceneGraph.GetSelection().GetSections().Add(boundary);
            }
        }

        /// <summary>
        /// Shows the boundary in the selection: each boundary vertex not already in the selection's
        /// graph list is added, then every alternate route is appended to the selection's sections.
        /// The routes are appended without a duplicate check.
        /// </summary>
        public void ShowBoundary()
        {
            if (this.vertices != null)
            {
                ElementList selection = sceneGraph.GetSelection().GetGraph();
                int length = this.vertices.Count;

                Graph graph = null;
                for (int i = 0; i < length; i++)
                {
                    graph = this.vertices[i];

                    // add vertex only if not already added
                    if (!selection.Contains(graph))
                    {
                        selection.Add(graph.ID, graph);
                    }
                }
            }

            if (this.AlternateRoutes != null)
            {
                List<SyvoLia.Baseclasses.Section> selection = sceneGraph.GetSelection().GetSections();
                int length = this.AlternateRoutes.Count;
                for (int i = 0; i < length; i++)
                {
                    selection.Add(this.AlternateRoutes[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the selection's graph list with the single boundary vertex at the given index.
        /// An index outside the list throws.
        /// </summary>
        public void ShowBoundary(int selected)
        {
            if (this.vertices != null)
            {
                ElementList selection = sceneGraph.GetSelection().GetGraph();
                selection.Clear();
                selection.Add(this.vertices[selected].ID, this.vertices[selected]);
            }
        }

        /// <summary>
        /// Adds or removes the alternate route at the given index from the selection's sections.
        /// AlternateRoutes must already be filled, for example by ShowAttachFragments.
        /// </summary>
        public void ShowBoundary(int selected, bool check)
        {
            List<SyvoLia.Baseclasses.Section> selection = sceneGraph.GetSelection().GetSections();
            if (check)
            {
                selection.Add(this.AlternateRoutes[selected]);
            }
            else
            {
                selection.Remove(this.AlternateRoutes[selected]);
            }
        }

        /// <summary>
        /// Picks graph elements at the mouse position. With inter, only vertices that have three or
        /// more connections are kept. With selectAll and fullyWithin, partial hits are filtered
        /// out. Multi-select adds every hit (selectAll) or toggles the first hit. Single select
        /// either cycles through a repeated hit list or replaces the selection with the new hits.
        /// </summary>
        public void SelectGraphElements(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll, bool inter)
        {
            // intersections are vertices, which the view finds with PickFlag set
            ViewPanel.PickFlag = inter;
            Guid[] elementIDs = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
            // PickFlag is static, so it is reset straight after the pick and later picks run
            // without it.
            ViewPanel.PickFlag = false;
            int elementsCount = elementIDs.Length;
            Graph[] elements = null;

            if (elementsCount > 0)
            {
                elements = sceneGraph.GetGraph(elementIDs);

                // Want only Vertex elements with 3 or more connections
                if (inter)
                {
                    // Rejected entries are set to null in place and counted down, then compacted
                    // into a new array. Example: hits [edge, vertex with 2 connections, vertex
                    // with 4 connections] give a count of 1 and temp = [the four-connection
                    // vertex].
                    int count = elements.Length;
                    int j = 0;
                    for (int i = 0; i < elements.Length; i++)
                    {
                        if (elements[i] is Vertex)
                        {
                            Vertex v = (Vertex)elements[i];
                            if (v.Connections.Count < 3)
                            {
                                elements[i] = null;
                            }
                        }
                        else
                        {
                            elements[i] = null;
                        }

                        if (elements[i] == null)
                        {
                            count--;
                        }
                    }

                    Graph[] temp = new Graph[count];
                    for (int i = 0; i < elements.Length; i++)
                    {
                        if (elements[i] != null)
                        {
                            temp[j++] = elements[i];
                        }
                    }

                    if (temp.Length > 0)
                    {
                        elements = temp;
                    }
                    else
                    {
                        // When no intersection survives, elements becomes null and the count
                        // becomes 0, so both selection branches treat the click as a miss.
                        elements = null;
                        elementsCount = 0;
                    }
                }

                // no intersection within the region leaves nothing to filter
                if (selectAll && fullyWithin && elements != null)
                {
                    elements = this.FilterPartialHits(elements);
                    elementsCount = elements.Length;
                }
            }

            if (multipleSelect)
            {
                if (elementsCount > 0)
                {
                    if (selectAll)
                    {
                        // Elements already in the selection are skipped, so selectAll only ever
                        // adds to the selection.
                        for (int i = 0; i < elementsCount; i++)
                        {
                            Graph current = elements[i];

                            if (!sceneGraph.GetSelection().GetGraph().ContainsKey(current.ID))
                            {
                                sceneGraph.GetSelection().AddGraph(current);
                            }
                        }
                    }
                    else
                    {
                        Graph first = elements[0];

                        if (!sceneGraph.GetSelection().GetGraph().ContainsKey(first.ID))
                        {
                            sceneGraph.GetSelection().AddGraph(first);
                        }
                        else
                        {
                            sceneGraph.GetSelection().RemoveGraph(first.ID);
                        }
                    }
                }
            }
            else
            {
                if (elementsCount > 0)
                {
                    // SequenceEqual compares the arrays element by element, so clicking the same
                    // spot again is recognised even though a new array is returned.
                    if ((this.previousSelection != null) && elements.SequenceEqual(this.previousSelection))
                    {
                        if (elementsCount > 1)
                        {
                            // selectionIndex advances by one and wraps to 0 past the end. Example:
                            // three hits and index 2 give index 0. With a single hit, a repeat
                            // click changes nothing.
                            int newIndex = this.selectionIndex + 1;

                            if (newIndex >= this.previousSelection.Length)
                            {
                                newIndex = 0;
                            }

                            this.SetSelection(newIndex);
                        }
                    }
                    else
                    {
                        this.SetSelection(elements);
                    }
                }
                else
                {
                    this.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Selects every scene graph element whose Handle equals the given string, using
        /// string.Equals, which is case-sensitive. Elements with a null Handle are skipped. If
        /// there is no match, the selection is cleared.
        /// </summary>
        public void SelectByID(string handle)
        {
            int selectedIndex = 0;
            ArrayList selection = new ArrayList();
            ElementList dataGraph = sceneGraph.GetGraph();

            // selectedIndex first bounds the scan over the scene graph, then is reused for the
            // match count.
            selectedIndex = dataGraph.Count;
            for (int i = 0; i < selectedIndex; i++)
            {
                Graph current = dataGraph[i];
                if ((current.Handle != null) && (current.Handle.Equals(handle)))
                {
                    selection.Add(current);
                }
            }

            selectedIndex = selection.Count;
            if (selectedIndex > 0)
            {
                this.SetSelection(this.ToArray(selection));
            }
            else
            {
                this.ClearSelection();
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Translates the scene so the window point (winX, winY) moves to the centre of the client
        /// area. Example: an 800x600 view and point (500, 200) give a translate of (100, -100), so
        /// TranslateScene is called with (-100, 100).
        /// </summary>
        private void Centre(ViewPanel currentView, int winX, int winY)
        {
            int currentWindowXLength = currentView.ClientSize.Width;
            int currentWindowYLength = currentView.ClientSize.Height;

            int translateX = winX - (currentWindowXLength / 2);
            int translateY = winY - (currentWindowYLength / 2);

            currentView.TranslateScene(-translateX, -translateY);
            currentView.EndTranslateScene();
        }

        /// <summary>
        /// Returns the first index whose entry is the same reference as obj, or -1 if none is. The
        /// == on object does not call Equals, so two separately boxed equal values do not match.
        /// </summary>
        public int IndexOf(object[] list, object obj)
        {
            int length = list.Length;
            for (int i = 0; i < length; i++)
            {
                if (list[i] == obj)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds an empty, directed section with its own colour from the scene's design sample.
        /// Directed is set on the design sample itself before it is instanced, and the cast
        /// requires that sample to be a DevelopmentSection. The copy gets a new empty GraphList, so
        /// it shares no elements with the sample.
        /// </summary>
        public SyvoLia.Baseclasses.SectionData CreateSection()
        {
            // The Player sets no design sample: a plain section stands for it then
            Section design = SceneGraph.SectionUndevelopedDesign ?? new SectionData();
            ((DevelopmentSection)design).Directed = true;
            SectionData dataSample = (SectionData)design.InstanceOf();
            dataSample.SetGraph(new GraphList());
            dataSample.Colour = new Colour().RGBa;

            return dataSample;
        }

        /// <summary>
        /// Marks the destination of the next vehicle in turn, cycling through the scene objects
        /// with DestCount. The colour is computed before the wrap-around, as red 1, green 1 -
        /// 1/(n+1), blue 1/(n+1) and alpha 0.2. Example: n = 0 gives (1, 0, 1, 0.2) and n = 3 gives
        /// (1, 0.75, 0.25, 0.2).
        /// </summary>
        public void MarkDestination()
        {
            float[] destColour = { 1.0f, 1.0f - ((float)1 / (this.DestCount + 1)), (float)1 / (this.DestCount + 1), 0.2f };

            if (this.DestCount >= sceneGraph.GetObjects().Count)
            {
                this.DestCount = 0;
            }

            MovingObject vehicle = sceneGraph.GetObject(this.DestCount);
            if (vehicle != null)
            {
                sceneGraph.MarkDestination(destColour, vehicle);
            }

            // DestCount is incremented even when no vehicle was found, so the next call moves on
            // to the next index.
            this.DestCount++;
        }

        public void ClearDestinations()
        {
            sceneGraph.ClearDestinations();
        }

        /// <summary>
        /// Adds a line between two coordinates to an existing section. An existing vertex at each
        /// point is reused; otherwise a new vertex is made there. After the line is added, the
        /// section's boundary is invalidated, the section validated, the line added to the scene
        /// and every section revalidated.
        /// </summary>
        public void ExtendSection(Section sec, double[] startCoord, double[] endCoord)
        {
            Vertex start = sceneGraph.GetVertexAtPoint(startCoord);
            Vertex end = sceneGraph.GetVertexAtPoint(endCoord);

            if (start == null)
            {
                start = new Vertex(startCoord);
            }

            if (end == null)
            {
                end = new Vertex(endCoord);
            }

            Edge line = this.CreateSample(start, end, null);
            sec.AddGraphElement(line);
            sec.InvalidateBoundary();
            sec.Validate();

            sceneGraph.AddGraphElement(line);
            sceneGraph.ValidateSections();

            Console.WriteLine("Extended section " + sec.Name + ".");
        }

        /// <summary>
        /// Walks every segment of every layout section and fixes segments whose start point touches
        /// more than one of the segment's own edges. For such a segment, the first vertex after
        /// index 0 that touches exactly one segment edge becomes the start, and the segment is
        /// aligned. A directed segment then has its direction matched to a neighbouring segment and
        /// is returned. A segment that is not directed is never returned, and its scan goes on, so
        /// later end vertices can be set as its start in turn.
        /// </summary>
        public List<SyvoLia.Baseclasses.SectionData> VerifyLayout()
        {
            List<SyvoLia.Baseclasses.SectionData> sectionsA = new List<SectionData>();
            LayoutData l = (LayoutData)(this.sceneGraph);
            List<SyvoLia.Baseclasses.SectionData> sections = l.GetSectionList();

            if (sections != null)
            {
                List<SyvoLia.Baseclasses.SectionData> segments;

                for (int i = 0; i < sections.Count; i++)
                {
                    var section = sections[i];
                    segments = section.GetSegmentList();

                    for (int j = 0; j < segments.Count; j++)
                    {
                        var segment = segments[j];
                        
                        GraphList glist = segment.GetGraph();

                        List<Vertex> vertices;
                        // Vertices keep their graph-list order, which decides which end is found
                        // first in the scan below.
                        vertices = glist.Where(o => o is Vertex).Cast<Vertex>().ToList();

                        HashSet<Guid> edgesSet;
                        // Only the segment's own edges are counted, so connections into other
                        // segments do not raise a vertex's count.
                        edgesSet = new HashSet<Guid>(glist
                       .Where(o => o is Edge)
                       .Cast<Edge>()
                       .Select(o => o.ID));
                        int cntr = 0;
                        Guid startPointID = Guid.Empty;
                        if (((DevelopmentSection)segment).GetStartpoint() != null)
                        {
                            Vertex startPoint = ((DevelopmentSection)segment).GetStartpoint();
                            startPointID = startPoint.ID;
                            for (int k = 0; k < startPoint.Connections.Count; k++)
                            {
                                Edge edge = startPoint.Connections[k];
                                if (edgesSet.Contains(edge.ID))
                                {
                                    cntr++;
                                }
                            }
                        }

                        // Example: segment edges A-B and B-C with start B give a count of 2. A at
                        // index 0 is skipped, B counts 2, and C at index 2 counts 1, so C becomes
                        // the start.
                        if(cntr > 1)
                        {
                            cntr = 0;
                            SectionData targetSection = section;
                            for(int vrtx = 0; vrtx<vertices.Count; vrtx++)
                            {
                                cntr = 0;
                                for(int k = 0; k<vertices[vrtx].Connections.Count; k++)
                                {
                                    Edge edge = vertices[vrtx].Connections[k];
                                    if (edgesSet.Contains(edge.ID))
                                    {
                                        cntr++;
                                    }
                                }

                                if (cntr == 1)
                                {
                                    if (vrtx > 0)
                                    {
                                        ((DevelopmentSection)segment).SetStartpoint(vertices[vrtx]);
                                        segment.Align();

                                        if (((DevelopmentSection)segment).Directed)
                                        {
                                            for (int k = 0; k < vertices[vrtx].Connections.Count; k++)
                                            {
                                                Edge edge = vertices[vrtx].Connections[k];
                                                if (!edgesSet.Contains(edge.ID))
                                                {
                                                    // The neighbouring segment is looked up in this
                                                    // section first, then in the section that owns the
                                                    // edge.
                                                    SyvoLia.Baseclasses.SectionData targetSegment = (SyvoLia.Baseclasses.SectionData)((SegmentedSection)targetSection).GetSegmentAt(edge);

                                                    if (targetSegment == null)
                                                    {
                                                        targetSegment = (SyvoLia.Baseclasses.SectionData)((SegmentedSection)edge.Section).GetSegmentAt(edge);
                                                    }
                                                    Vertex targetVertex = l.GetStartPointForDevelopment(((DevelopmentSection)targetSegment), out bool targetDirection);
                                                    // If the neighbour reports a direction, this segment
                                                    // is made undirected. It is still returned, because
                                                    // the code after the edge loop runs either way.
                                                    if (targetDirection)
                                                    {
                                                        ((DevelopmentSection)segment).Directed = false;
                                                    }
                                                    else
                                                    {
                                                        Vertex targetEndPoint = targetSegment.GetOppositeVertex(targetVertex);
                                                        bool targetReversed = true;
                                                        Vertex secFirstVertex = segment.GetFirstVertex();
                                                        Vertex secLastVertex = segment.GetLastVertex();
                                                        // The neighbour's end, taken as the vertex opposite
                                                        // its start, must meet this segment's first or last
                                                        // vertex. Otherwise the next outside edge is tried.
                                                        if (targetEndPoint.ID == secFirstVertex.ID)
                                                        {
                                                            targetReversed = true;
                                                        }
                                                        else if (targetEndPoint.ID == secLastVertex.ID)
                                                        {
                                                            targetReversed = false;
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        Vertex currentStartPoint = l.GetStartPointForDevelopment(((DevelopmentSection)segment), out bool currentDirection);
                                                        // Reversed is flipped when this segment starts at
                                                        // its first vertex and the neighbour ends at its
                                                        // last, or starts at its last and the neighbour ends
                                                        // at its first. Matching ends leave it unchanged.
                                                        if (currentStartPoint.ID == secFirstVertex.ID)
                                                        {
                                                            if (!targetReversed)
                                                            {
                                                                ((DevelopmentSection)segment).Reversed = !((DevelopmentSection)segment).Reversed;
                                                            }
                                                        }
                                                        else if (currentStartPoint.ID == secLastVertex.ID)
                                                        {
                                                            if (targetReversed)
                                                            {
                                                                ((DevelopmentSection)segment).Reversed = !((DevelopmentSection)segment).Reversed;
                                                            }
                                                        }

                                                        // Only the first neighbour whose end meets this
                                                        // segment decides its direction.
                                                        break;
                                                    }
                                                }
                                            }

                                            if (startPointID == Guid.Empty)
                                            {
                                                ((DevelopmentSection)segment).SetStartPointWithoutRecalculation(null);
                                            }

                                            sectionsA.Add(segment);
                                            // The break stops the vertex scan once a directed
                                            // segment is recorded, so each segment is returned at
                                            // most once.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return sectionsA;

        }
        /// <summary>
        /// Centres the view on the rectangle's midpoint (halves truncated by integer division),
        /// then zooms by the ratio of the view's client size to the rectangle along whichever side
        /// limits. Example: a 200x100 rectangle has ratio 2. If AspectRatio were 1.33, width
        /// decides and the zoom is 800/200 = 4 in an 800-wide view.
        /// </summary>
        private void ZoomToRectangle(ViewPanel currentView, Rectangle rec)
        {
            this.Centre(currentView, rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2));

            if ((float)rec.Width / rec.Height > currentView.AspectRatio)
            {
                currentView.ZoomBy(currentView.ClientSize.Width / (double)rec.Width);
            }
            else
            {
                currentView.ZoomBy(currentView.ClientSize.Height / (double)rec.Height);
            }
        }

        /// <summary>
        /// Rebuilds the line selection. It keeps each visible selected edge, and at each end of
        /// that edge that has exactly two connections, it adds the hidden neighbouring edge. The
        /// neighbour is added when its far vertex is an intersection or section boundary, or when
        /// one of that vertex's first two connections is already kept. Vertices and hidden edges in
        /// the selection are dropped. The selection is replaced only when the kept count differs
        /// from the original count.
        /// </summary>
        private void ExpandLineSelection()
        {
            ElementList selection = sceneGraph.GetSelection().GetGraph();
            List<Graph> temp = new List<Graph>();

            int count = selection.Count;
            for (int i = 0; i < count; i++)
            {
                if (selection[i] is Edge)
                {
                    Edge edge = (Edge)selection[i];
                    if (edge.IsVisible())
                    {
                        temp.Add(edge);

                        int length = edge.Begin.Connections.Count;
                        if (length == 2)
                        {
                            for (int j = 0; j < length; j++)
                            {
                                Edge adjacent = edge.Begin.Connections[j];
                                if ((adjacent != edge) && (!adjacent.IsVisible()))
                                {
                                    Vertex opposite = adjacent.Opposite(edge.Begin);

                                    // Only the far vertex's first two connections are checked
                                    // against the kept list.
                                    if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                        ((opposite.Connections.Count > 0) && (temp.Contains(opposite.Connections[0]))) ||
                                        ((opposite.Connections.Count > 1) && (temp.Contains(opposite.Connections[1]))))
                                    {
                                        temp.Add(adjacent);
                                    }
                                }
                            }
                        }

                        length = edge.End.Connections.Count;
                        if (length == 2)
                        {
                            for (int j = 0; j < length; j++)
                            {
                                Edge adjacent = edge.End.Connections[j];
                                if ((adjacent != edge) && (!adjacent.IsVisible()))
                                {
                                    Vertex opposite = adjacent.Opposite(edge.End);
                                    if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                        ((opposite.Connections.Count > 0) && (temp.Contains(opposite.Connections[0]))) ||
                                        ((opposite.Connections.Count > 1) && (temp.Contains(opposite.Connections[1]))))
                                    {
                                        temp.Add(adjacent);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (temp.Count != count)
            {
                selection.Clear();
                selection.AddRange(temp);
            }
        }

        private GraphList UniqueElements(GraphList newElements, bool approximate)
        {
            // Merges the new elements into the scene graph using ImportTolerance and returns the
            // merged results as a new list.
            return new GraphList(sceneGraph.MergeGraph(newElements, this.ImportTolerance).Select(o => o.Value).ToList());
        }

        /// <summary>
        /// Traces visible fragments for display. A depth-first iterator restricted to visible
        /// elements is run from each scene element whose Open() returns true. Each run that opens
        /// produces a path, which is wrapped in a new section and added both to the selection and
        /// to a freshly created AlternateRoutes list. When the iterator cannot open at an element,
        /// that element is closed instead.
        /// </summary>
        private void ShowAttachFragments()
        {
            List<SyvoLia.Baseclasses.Section> selection = sceneGraph.GetSelection().GetSections();
            this.AlternateRoutes = new List<SyvoLia.Baseclasses.Section>();

            GraphIterator iterator = GraphIterator.DepthFirstSearch();
            iterator.ConfineToVisible();
            GraphList path = null;

            foreach (KeyValuePair<Guid, Graph> item in sceneGraph.GetGraph())
            {
                Graph currentStart = item.Value;

                if (currentStart.Open())
                {
                    if (iterator.Open(currentStart))
                    {
                        SyvoLia.Baseclasses.SectionData templateSample = new SyvoLia.Baseclasses.SectionData();
                        path = new GraphList(iterator.Run());

                        templateSample.SetGraph(path);
                        selection.Add(templateSample);
                        this.AlternateRoutes.Add(templateSample);
                    }
                    else
                    {
                        currentStart.Close();
                    }
                }
            }

            // The iterator is closed once, after all scene elements have been tried.
            iterator.Close();
        }
        #endregion
    }
}
