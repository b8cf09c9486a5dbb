/*
 * Graph-editing and selection helpers for the command handler. Hidden helper geometry (invisible
 * vertices and edges) is created to split a line, and later removed or merged back. DXF files are
 * read into sections and merged into or swapped for the scene graph. Routes between picked
 * vertices are turned into boundary candidates. The cached selection is kept in previousSelection
 * and selectionIndex. BreakLineAt expects a vertex whose first connection is the edge to split,
 * which is what CreateVertex(double[], Edge) builds; RestoreLineAt undoes such a split. ReadFile
 * produces the section that OpenFile then scales and adds. SetSelection and ClearSelection reset
 * selectionIndex to -1, and GetSelection reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;

namespace PelviNor
{
    public partial class CommandHandler
    {
        /// <summary>
        /// Removes all disposable lines from the scenegraph, a disposable line is an invisible edge.
        /// </summary>
        private void Detach()
        {
            // Only Edge elements that report themselves invisible are taken out; visible edges and
            // all vertices stay in place.
            ElementList velist = sceneGraph.GetGraph();
            // The list is walked from the last index down to zero, so if removing an edge shrinks
            // it, the indexes still to be visited are not shifted.
            for (int n = velist.Count, i = n - 1; i >= 0; i--)
            {
                Graph g = velist[i];

                if (g is Edge)
                {
                    Edge e = (Edge)g;

                    if (!e.IsVisible())
                    {
                        // The edge is removed from its owning section first and then from the
                        // scene graph, so neither container keeps a reference to it.
                        e.Section.RemoveGraphElement(e);
                        sceneGraph.RemoveGraph(e);
                    }
                }
            }
        }

        /// <summary>
        /// Adds an invisible connection between two vertices.
        /// </summary>
        /// <param name="v1">Start node</param>
        /// <param name="v2">End node</param>
        /// <returns>The new edge</returns>
        private Edge CreateConnection(Vertex v1, Vertex v2)
        {
            // The new edge is registered only in the connection lists of its two vertices; it is
            // not added to the scene graph or to a section here.
            Edge connection = new Edge(v1, v2);
            // The section is taken from v1 alone, so a connection between vertices of two sections
            // belongs to the start vertex's section.
            connection.Section = v1.Section;
            v1.Connections.Add(connection);
            v2.Connections.Add(connection);
            // Hiding the edge marks it as helper geometry, which Detach later removes.
            connection.SetVisible(false);
            return connection;
        }


        /// <summary>
        /// Creates a vertex on the edge e that matches the current cursor. It will take the distance of the cursor inbetween the vertices of
        /// edge e as imaginary pivot points. The current cursor onto edge e and this imaginary cursor are considered to be on a single line.
        /// </summary>
        /// <param name="currentView">The current camera view of the SceneGraph</param>
        /// <param name="mousePos">The position of the mouse cursor on the screen</param>
        /// <param name="e">The edge onto which the new vertex is projected</param>
        /// <returns>The new vertex</returns>
        private Vertex CreateVertex(ViewPanel currentView, int[] mousePos, Edge e)
        {
            // The edge endpoints are projected to screen pixels, so the split ratio is measured in
            // screen space rather than in model space.
            double[] begin = e.Begin.Coord;
            double[] end = e.End.Coord;
            int[] xb = currentView.Project(begin[0], begin[1], begin[2]);
            int[] xe = currentView.Project(end[0], end[1], end[2]);
            double distbegin = Math.Sqrt(Math.Pow(mousePos[0] - xb[0], 2) + Math.Pow(mousePos[1] - xb[1], 2));
            double distend = Math.Sqrt(Math.Pow(mousePos[0] - xe[0], 2) + Math.Pow(mousePos[1] - xe[1], 2));
            // The fraction is the cursor's pixel distance to the begin point over the sum of both
            // distances. For example, 30 px from begin and 10 px from end gives 30/40 = 0.75. If
            // both projected endpoints sit exactly under the cursor, the sum is zero and the
            // fraction is NaN.
            double[] xyz = VectorSpace.LinearAlgebra().CentrePoint(begin, end, distbegin / (distbegin + distend));
            return CreateVertex(xyz, e);
        }


        /// <summary>
        /// Creates an invisible vertex from coordinates and connects it to edge e.
        /// </summary>
        /// <param name="v0">Position for the new vertex</param>
        /// <param name="e">An edge on which the end node lies</param>
        /// <returns>The new vertex</returns>
        public Vertex CreateVertex(double[] v0, Edge e)
        {
            // The vertex is hidden and knows only edge e, but e is not told about it; the link
            // becomes two-way only when BreakLineAt splits e.
            Vertex v = new Vertex(v0);
            v.SetVisible(false);
            v.Connections.Add(e);
            // The handle is copied from the edge, so the new point reports the same handle as the
            // line it lies on.
            v.Handle = e.Handle;
            return v;
        }

        /// <summary>
        /// Breaks an edge in two edges at a vertex.
        /// </summary>
        /// <param name="v">New Vertex that breaks up the line. There should only be a single edge attached to it.</param>
        private void BreakLineAt(Vertex v)
        {
            // The first connection is taken as the edge to split, which holds for a vertex made by
            // CreateVertex(double[], Edge) because that method adds exactly one connection.
            Edge from = v.Connections[0];
            // SplitAt returns the second part of the line; from keeps the first part.
            Edge to = from.SplitAt(v);

            // The vertex and the new edge are registered in the scene graph's element list, keyed
            // by their IDs, so later lookups by ID find them.
            ElementList peg = sceneGraph.GetGraph();
            peg.Add(v.ID, v);
            peg.Add(to.ID, to);

            // The vertex and the second edge are inserted into the original edge's section, which
            // aligns them with its existing elements.
            from.Section.InsertElementsAndAlign(new List<Graph>() { v, to });
            v.Handle = from.Handle;
            // Handle and layer are taken from the original edge after the split, so both halves
            // and the breakpoint stay on the same layer.
            v.LayerID = from.LayerID;
        }

        /// <summary>
        /// Restores a broken line
        /// </summary>
        /// <param name="v">The vertex at the breakpoint</param>
        /// <returns>True when successful</returns>
        private bool RestoreLineAt(Vertex v)
        {
            // Only invisible vertices are joined back; a visible vertex is treated as a real point
            // in the drawing and the method returns false.
            if (!v.IsVisible())
            {
                // check if criteria are met
                if (v.IsIntersection() || v.IsEndpoint() || v.IsSectionBoundary() || sceneGraph.GetObjectAt(v) != null)
                {
                    // A vertex that is an intersection, an endpoint or a section boundary, or that
                    // has an object placed on it, still has a purpose, so the line is left split.
                    return false;
                }
                // restore wireframe
                Edge e1 = v.Connections[0];
                // The second connection is read here without a count check; the conditions above
                // are relied on to leave a vertex with two edges.
                Edge e2 = v.Connections[1];
                // Joining only happens when both halves are visible and parallel, so a real corner
                // in the wireframe is never flattened.
                if (e1.IsVisible() && e2.IsVisible() && e1.IsParallelTo(e2))
                {
                    // Directional normalise
                    if (e1.End != v || e2.Begin != v)
                    {
                        // If the pair is stored the other way round, with e2 ending at v and e1
                        // beginning at v, the edges are swapped. Any other layout, such as both
                        // edges starting at v, returns false.
                        if (e2.End == v && e1.Begin == v)
                        {
                            Edge temp = e1;
                            e1 = e2;
                            e2 = temp;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // Join
                    Edge result = e1;
                    // e1 is stretched to end where e2 ended, and it survives as the joined line.
                    result.End = e2.End;
                    // The far vertex swaps e2 for e1 in its connections, so it no longer points at
                    // the edge that is about to be dropped.
                    result.End.Replace(e2, result);
                    // Clean-up
                    ElementList graph = sceneGraph.GetGraph();
                    // Removing v and e2 by ID takes them out of the scene graph, and the next two
                    // removals take them out of the section list.
                    graph.Remove(v.ID);
                    graph.Remove(e2.ID);
                    // The section's graph is cast to List<Graph>; if the section returned another
                    // collection type, this cast would throw InvalidCastException.
                    List<Graph> glist = (List<Graph>)result.Section.GetGraph();
                    glist.Remove(v);
                    glist.Remove(e2);
                    // The section is invalidated because its element list changed.
                    result.Section.Invalidate();
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Helper method that applies RestoreLineAt() to a list of Vertices is input is usable
        /// </summary>
        /// <param name="vertices">A array of Graph elements that need to be tested</param>
        private void RestoreLinesAt(Graph[] vertices)
        {
            // Each invisible vertex in the array is tried; the results of RestoreLineAt are
            // ignored, so vertices that fail the criteria are skipped without notice.
            for (int n = vertices.Length, i = 0; i < n; i++)
            {
                Graph g = vertices[i];
                if (g is Vertex && !g.IsVisible())
                    RestoreLineAt((Vertex)g);
            }
        }

        /// <summary>
        /// Builds a section named after the file, without its extension. Only ".dxf" files are
        /// parsed, compared case-insensitively; any other extension returns the empty named
        /// section.
        /// </summary>
        private Section ReadFile(string filePath, List<int[]> colourTable, Dictionary<string, Guid> layerDictionary, ProgressClass progressStatus)
        {
            SectionData newSection = CreateSection();

            newSection.Name = Path.GetFileNameWithoutExtension(filePath);

            //grab the extention and see if there is a reader for it
            if (Path.GetExtension(filePath).ToLower() == ".dxf")
            {
                DXFReader dxfReader = new DXFReader();

                // colour holds the colour index of the object being processed, and body receives
                // the index of the object read next.
                int colour = 0;
                int body = 0;
                // currentColour lives across all objects, so an object whose index is outside the
                // table reuses the last colour that was set.
                Colour currentColour = new Colour();
                // open the file if possible
                if (dxfReader.Open(filePath, progressStatus, layerDictionary))
                {
                    ArrayList arrayList;

                    try
                    {
                        // read the next graphical object, first time round
                        arrayList = dxfReader.ReadGraphicalObject(out colour);
                        while (arrayList != null)
                        {
                            // update the progress bar
                            if (progressStatus != null)
                            {
                                // The reader's position in the file is reported as the progress
                                // value.
                                progressStatus.SetProgressValue(dxfReader.CurrentFilePosition);
                            }

                            int j = arrayList.Count;
                            // get the colour
                            if (colourTable != null && colour >= 0 &&
                                     colour < colourTable.Count)
                            {
                                // Table entries on a 0..255 scale become 0..1 floats. For example,
                                // [255, 128, 0] gives R = 1.0, G of about 0.502, and B = 0.
                                currentColour.R = (float)colourTable[colour][0] / 255;
                                currentColour.G = (float)colourTable[colour][1] / 255;
                                currentColour.B = (float)colourTable[colour][2] / 255;
                            }
                            if (j > 0)
                            {
                                // The layer of the first element is applied to every element of
                                // this object, so all elements of one object share one layer.
                                Guid currentLayerID = ((Graph)arrayList[0]).LayerID;
                                // add the new graphical object
                                for (int i = 0; i < j; i++)
                                {
                                    Graph graph = (Graph)arrayList[i];

                                    // take the last read colour
                                    graph.Colour = currentColour.RGBa;
                                    graph.LayerID = currentLayerID;
                                    newSection.AddGraphElement(graph);
                                }
                                // The section colour is overwritten for every non-empty object, so
                                // it ends up as the colour of the last one.
                                newSection.Colour[0] = currentColour.R;
                                newSection.Colour[1] = currentColour.G;
                                newSection.Colour[2] = currentColour.B;
                            }

                            // read the next graphical object
                            arrayList = dxfReader.ReadGraphicalObject(out body);
                            if (arrayList != null)
                                colour = body;
                        }
                        // add key colours if necessary
                        Color defaultColour = Color.Red;
                        if (colourTable != null && colour >= 0 && colour < colourTable.Count)
                            Color.FromArgb(colourTable[colour][0], colourTable[colour][1], colourTable[colour][2]);

                        // A section whose colour is pure black or white gets red as its window
                        // colour.
                        if (Colour.IsBlackOrWhite(newSection.Colour))
                            newSection.WinColour = Color.Red;
                    }
                    catch (NullReferenceException excp)
                    {
                        // A NullReferenceException during parsing is logged as an unaccepted
                        // format. All elements read so far are discarded, and the empty section is
                        // still returned.
                        Logger.WriteLog(MessageTypeEnum.Error, string.Format("File format not accepted. ({0})", excp.Message));
                        newSection.GetGraph().Clear();
                    }
                    finally
                    {
                        // close the file
                        dxfReader.Close();
                    }
                }
                else
                {
                    // When Open returns false, the error is logged, the reader is closed, and the
                    // section is returned with no elements.
                    Logger.WriteLog(MessageTypeEnum.Error, "File format not accepted.");
                    // close the file
                    dxfReader.Close();
                }
            }
            return newSection;
        }

        private void OpenFile(Section newSection, float unit, string path, bool addWithoutComparison)
        {
            // Read
            GraphList source = newSection.GetGraph();

            // unique starts as the number of read elements, which lets the check below skip adding
            // a section when the file produced nothing.
            int unique = source.Count;
            string name = Path.GetFileName(path);
            // A unit of exactly 1.0 skips scaling; any other value scales the section's geometry
            // by that factor.
            if (unit != 1.0)
            {
                newSection.Scale(unit);
            }

            if (mergeDrawing)
            {
                GraphList merge;
                // handle overlaying
                if (addWithoutComparison)
                {
                    // Without comparison, every read element goes into the scene graph as it is,
                    // and unique keeps the full source count.
                    merge = source;
                    sceneGraph.AddGraph(source);
                }
                else
                {
                    // Unique check per new line
                    merge = UniqueElements(source, false);
                    unique = merge.Count;
                }
                if (unique > 0)
                {
                    // If filtering dropped anything, the section is rebuilt from the surviving
                    // Edge elements only; the survivors are not otherwise added to the section
                    // here.
                    if (merge.Count != source.Count)
                    {
                        newSection.SetGraph(new GraphList());
                        for (int n = merge.Count, i = 0; i < n; i++)
                            if (merge[i] is Edge)
                                newSection.AddGraphElement((Edge)merge[i]);
                    }
                    // The boundary is invalidated and the segments are rebuilt before Validate.
                    // The cast needs the section to be a SegmentedSection, otherwise it throws
                    // InvalidCastException.
                    newSection.InvalidateBoundary();
                    ((SegmentedSection)newSection).GetSegments();
                    newSection.Validate();

                    // Hierarchy checking is off while the section is added and is switched back on
                    // right after.
                    CheckHierarchy = false;
                    sceneGraph.AddSection(newSection);
                    CheckHierarchy = true;
                }
            }
            else
            {
                // Without merging, the scene graph's element list is replaced by the new file's
                // elements instead of being extended.
                sceneGraph.SetGraph(source);
                if (unique > 0)
                {
                    ((SegmentedSection)newSection).GetSegments();
                    newSection.Validate();
                    CheckHierarchy = false;
                    sceneGraph.AddSection(newSection);
                    CheckHierarchy = true;
                }
            }
        }

        /// <summary>
        /// Adds a unique collection in another collection. All the vertices in the collection are thereby
        /// assumed to be unique.
        /// </summary>
        private void AddGraph(ArrayList source, ArrayList destination)
        {
            // Case 2
            int n = source.Count;
            // Elements are copied only into an empty destination; a non-empty destination is left
            // unchanged.
            if (destination.Count <= 0)
            {
                for (int j = 0; j < n; j++)
                    destination.Add(source[j]);
            }
        }

        /// <summary>
        /// Identifies all the Graph objects in a collection that are not contained by a second collection. Returns
        /// the result as a collection. Also, all the edges that touch upon vertices in the destination collection
        /// are joined by vertices from the source collection.
        /// </summary>
        private ElementList UniqueElements(ElementList source, ArrayList destination)
        {
            // Returns a new list; source is not changed, but connections of its vertices may be
            // redirected to destination vertices.
            ElementList result = new ElementList();
            int m = destination.Count; // allow for dynamic collections

            // An empty destination skips all comparison, and every source entry is copied under
            // its own key.
            if (m > 0)
            {
                // case 1 unique vertice, edge may be dynamic array size *2
                foreach (KeyValuePair<Guid, Graph> elem in source)
                {
                    Graph g = elem.Value;
                    if (g is Vertex) // redirect endpoints
                    {
                        Vertex v = (Vertex)g;
                        bool unique = true;
                        // Each source vertex is compared with the destination items using Equals,
                        // and the loop stops at the first match.
                        for (int i = 0; i < m & unique; i++)
                        {
                            Graph graph = (Graph)destination[i];
                            if (v.Equals(graph))   // strict comparison
                            {
                                unique = false;
                                // redirect connections
                                for (int j = 0; j < v.Connections.Count; j++)
                                {
                                    Edge connection = v.Connections[j];
                                    // Every edge attached to the duplicate vertex is rewired to
                                    // the matching destination vertex. An edge that does not begin
                                    // at v is assumed to end at v.
                                    if (connection.Begin == v)
                                    {
                                        connection.Begin = (Vertex)graph;
                                    }
                                    else
                                    {
                                        connection.End = (Vertex)graph;
                                    }
                                }
                            }
                        }
                        // Only vertices without a match are kept; matched ones are dropped, and
                        // their edges now point at destination vertices.
                        if (unique)
                        {
                            // point is appended
                            result.Add(v.ID, v);
                        }
                    }
                }

                // case 2 host edges
                foreach (KeyValuePair<Guid, Graph> elem in source)
                {
                    Graph g = elem.Value;
                    if (g is Edge)
                    {
                        Edge edge = (Edge)g;
                        bool unique = true;
                        for (int i = 0; i < m & unique; i++)
                        {
                            Graph graph = (Graph)destination[i];
                            if (edge.Equals(graph)) // strict comparison
                            {
                                unique = false;
                            }
                        }
                        if (unique)
                        {
                            // edge is appended
                            result.Add(edge.ID, edge);
                            // A kept edge is added to its endpoints' connection lists if missing,
                            // which links it to destination vertices it was redirected to.
                            if (!edge.Begin.Connections.Contains(edge))
                                edge.Begin.Connections.Add(edge);
                            if (!edge.End.Connections.Contains(edge))
                                edge.End.Connections.Add(edge);
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<Guid, Graph> item in source)
                    result.Add(item.Key, item.Value);
            }
            return result;
        }

        /// <summary>
        /// Set the current selection in the scenegraph.
        /// </summary>
        /// <param name="selected">Current selection in the drawing panel</param>
        /// <param name="multipleSelect">Toggle selecting multiple elements</param>
        private void SelectSection(SceneElement[] selected, bool multipleSelect)
        {
            // The current selection's sections are read once, before any toggling, and their
            // indexes are used for RemoveSection.
            List<Section> currentSelection = sceneGraph.GetSelection().GetSections();
            int m = selected.Length;

            // In multiple-select mode each hit toggles: a section already selected is removed by
            // its index, and any other section is added.
            if (multipleSelect)
            {
                for (int i = 0; i < m; i++)
                {
                    int n = currentSelection.IndexOf((Section)selected[i]);
                    if (n < 0)
                        sceneGraph.GetSelection().AddSection((Section)selected[i]);
                    else
                        sceneGraph.GetSelection().RemoveSection(n);
                } // endfor
            }
            else
            {
                // Single-select mode clears the whole selection first, including the cached graph
                // selection, then adds every hit.
                ClearSelection();
                for (int i = 0; i < m; i++)
                    sceneGraph.GetSelection().AddSection((Section)selected[i]);
            } // endif
        }

        private void MarkBoundary(bool expandSection)
        {
            // Every call rebuilds AlternateRoutes from scratch; the first entry, when present, is
            // the main boundary.
            AlternateRoutes.Clear();

            int n = vertices.Count;
            int i = 0;
            bool temp = Route.InvisibleBlocked;
            // The previous InvisibleBlocked setting is saved and restored at the end, so invisible
            // edges are blocked only while routes are computed here.
            Route.InvisibleBlocked = true;
            SectionData boundary = CreateSelection(0);

            if (expandSection)
            {
                // find all elements within the toCreate edge buffer and add with the shortest path command
                boundary.AddGraph(((Section)toCreate).GetGraph());
                AlternateRoutes.Add(boundary);
            }
            else
            {
                // With at least two picked vertices, the first two define the route; with fewer,
                // the boundary stays empty and nothing further happens.
                if (n > 1)
                {
                    Vertex v;
                    Vertex w;
                    // find the first occurrence of parenting to a boundary
                    v = (Vertex)vertices[i];
                    w = (Vertex)vertices[i + 1];

                    if (allRoutes)
                    {
                        try
                        {
                            Route[] routes = Route.AllPath(v, w);

                            if (routes == null)
                            {
                                Console.WriteLine("No path found from " + v.Handle + " to " + w.Handle);
                            }
                            else
                            {
                                // The first route forms the main boundary; each further route
                                // becomes its own alternate selection, in the order AllPath
                                // returned them.
                                boundary.AddGraph(routes[0].Path);
                                AlternateRoutes.Add(boundary);
                                int m = routes.Length;
                                for (int j = 1; j < m; j++)
                                {
                                    SectionData alt = CreateSelection(0);
                                    alt.SetGraph(routes[j].Path);
                                    AlternateRoutes.Add(alt);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors from AllPath are written to the console and the method goes
                            // on with the boundary it has.
                            Console.WriteLine(e.Message);
                        }
                    }
                    else
                    {
                        Route r = Route.ShortestPath(v, w);

                        if (r == null)
                        {
                            Console.WriteLine("No path found from " + v.Handle + " to " + w.Handle);
                        }
                        else
                        {
                            boundary.AddGraph(r.Path);
                            AlternateRoutes.Add(boundary);
                        }
                    }
                    // connect all to path
                    i = i + 2;
                }
            }

            if (!boundary.IsEmpty())
            {
                for (int j = i; j < n; j++)
                {
                    Vertex v = (Vertex)vertices[j];
                    GraphList section = boundary.GetGraph();
                    // Each remaining vertex is routed to the nearest part of the boundary graph.
                    Route r = Route.ShortestPath(v, section);
                    if (r == null)
                    {
                        Console.WriteLine("No path found to " + v.Handle);
                    }
                    else
                    {
                        // Path elements are appended from the second-to-last back to the first, so
                        // the path's last element is not appended.
                        for (int k = r.Path.Length - 2; k >= 0; --k)
                            section.Add(r.Path[k]);
                    }
                }

                if (fillToEndpoints)
                {
                    // With fill enabled, each flood result becomes a separate alternate selection
                    // appended after the routes.
                    var list = Route.FloodPath(boundary.GetGraph(), vertices);
                    for (int j = list.Count, i1 = 0; i1 < j; i1++)
                    {
                        boundary = CreateSelection(0);
                        boundary.SetGraph(new GraphList((ArrayList)list[i1]));
                        AlternateRoutes.Add(boundary);
                    }
                }
            }

            Route.InvisibleBlocked = temp;
        }

        /// <summary>
        /// Helper method that removes edges whose vertices are not both part of the selection.
        /// </summary>
        /// <param name="selection">The unfiltered selection</param>
        private Graph[] FilterPartialHits(Graph[] selection)
        {
            // check every vertex
            ArrayList result = new ArrayList(selection);
            // Keeps an edge only when both its endpoints are also in the selection. For example,
            // [v1, e(v1,v2)] becomes [v1].
            for (int i = 0; i < result.Count; ++i)
            {
                if (result[i] is Edge) // with endpoints
                {
                    Edge edge = (Edge)result[i];
                    if (!result.Contains(edge.Begin) || !result.Contains(edge.End))
                    {
                        result.RemoveAt(i);
                        // After RemoveAt the next element moves into index i, so i is stepped back
                        // to check that slot again.
                        --i;
                    }
                }
            }

            return (Graph[])result.ToArray(typeof(Graph));
        }

        /// <summary>
        /// Helper method that removes sections holding vertices that are not part of the filtered list of vertices.
        /// </summary>
        /// <param name="selection">The unfiltered section collection</param>
        /// <param name="points">A filtered list of vertices</param>
        private SceneElement[] FilterPartialHits(SceneElement[] selection, Graph[] points)
        {
            // check every vertex
            ArrayList result = new ArrayList(selection);
            ArrayList list = new ArrayList(points);
            for (int i = 0; i < result.Count; ++i)
            {
                // Each element is cast to Section; a section is removed as soon as one of its
                // vertices is missing from points.
                Section s = (Section)result[i];
                // check for unusable points and remove entire up the edges as well
                bool unic = true;
                // unic stops the scan of this section once it has been removed, and i is stepped
                // back so the shifted next section is not skipped.
                for (int j = 0; j < s.GetElementCount() && unic; ++j)
                {
                    Graph g = s.GetElementAt(j);
                    if (g is Vertex && !list.Contains(g))
                    {
                        result.RemoveAt(i);
                        unic = false;
                        --i;
                    }
                }
            }
            return (SceneElement[])result.ToArray(typeof(SceneElement));
        }


        /// <summary>
        /// Helper method to process a SceneElement[] in Pan()
        /// </summary>
        private bool Equals(Graph[] section1, Graph[] section2)
        {
            // A null array on either side counts as unequal, even when both are null.
            if (section1 == null || section2 == null)
                return false;
            if (section1.Length != section2.Length)
                return false;
            else
            {
                for (int i = 0; i < section1.Length; ++i)
                {
                    // Elements are compared pairwise by position with !=, so the same elements in
                    // another order count as unequal.
                    if (section1[i] != section2[i])
                        return false;
                }
            }
            return true;
        }

        private Vertex FirstBreakpoint(Graph[] currentSelection)
        {
            int m = currentSelection.Length;
            Vertex result = null;
            for (int i = 0; i < m; i++)
            {
                if (currentSelection[i] is Vertex)
                {
                    Vertex v = ((Vertex)currentSelection[i]);
                    // Returns the first vertex whose connection count is not two, such as an
                    // endpoint with one or a junction with three or more. Returns null if there is
                    // none.
                    if (v.Connections.Count != 2)
                        return v;
                }
            }
            return result;
        }

        private Graph FirstSection(Graph[] currentSelection)
        {
            int m = currentSelection.Length;
            Graph result = null;
            for (int i = 0; i < m; i++)
            {
                Graph g = currentSelection[i];
                // Prefers the first element that belongs to a section. If none does, returns the
                // first element, or null for an empty array.
                if (g.Section != null)
                {
                    return g;
                }

                if (result == null)
                    result = g;
            }
            return result;
        }

        private SyvoLia.Baseclasses.Graph[] ToArray(ArrayList list)
        {
            int n = list.Count;
            Graph[] result = new Graph[n];
            for (int i = 0; i < n; i++)
            {
                // Each item is cast to Graph, so an item of another type throws
                // InvalidCastException.
                result[i] = (Graph)list[i];
            }
            return result;
        }

        private Graph[] ToArray(ArrayList list, Graph[] extension)
        {
            int n = list.Count;
            int m = n + extension.Length;
            // The list items come first and the extension follows. For example, 2 list items and 3
            // extension items give length 5, with the extension at indexes 2 to 4.
            Graph[] result = new Graph[m];
            int i;
            for (i = 0; i < n; i++)
            {
                result[i] = (Graph)list[i];
            }
            int j = n;
            int k = 0;
            while (j < m)
            {
                result[j] = extension[k];
                j++;
                k++;
            }
            return result;
        }

        private Section CreateSection(Section type)
        {
            // A new instance of the given section's type gets the colour, profile, name and graph
            // of a freshly created default section.
            Section result = (Section)type.InstanceOf();
            Section temp = CreateSection();
            result.Colour = temp.Colour;
            result.ProfileID = temp.ProfileID;
            result.Name = temp.Name;
            result.SetGraph(temp.GetGraph());
            return result;
        }

        private SectionData CreateSelection(int type)
        {
            // The result is always an instance of SceneGraph.SectionUndevelopedDesign with an
            // empty graph, whatever type is passed.
            SectionData result = (SectionData)SceneGraph.SectionUndevelopedDesign.InstanceOf();
            result.SetGraph(new GraphList());
            return result;
        }

        private Graph[] GetVertices(Guid[] hitList)
        {
            int n = hitList.Length;
            ArrayList temp = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                // IDs that do not resolve to a Vertex are skipped; the vertices found are ordered
                // by InsertionSort.
                Graph graph = sceneGraph.GetGraph(hitList[i]);
                if (graph is Vertex)
                    temp.Add(graph);
            }
            Graph[] result = this.ToArray(temp);
            InsertionSort(result);
            return result;
        }

        private Vertex GetVertex(Graph[] currentSelection)
        {
            int n = currentSelection.Length;
            for (int i = 0; i < n; i++)
            {
                if (currentSelection[i] is Vertex)
                {
                    // Returns the first vertex in array order, or null when there is none.
                    return (Vertex)currentSelection[i];
                }
            }
            return null;
        }

        private Vertex GetSectionBoundary(Graph[] currentSelection)
        {
            int n = currentSelection.Length;
            for (int i = 0; i < n; i++)
            {
                if (currentSelection[i] is Vertex)
                {
                    Vertex ver = (Vertex)currentSelection[i];
                    // Returns the first vertex that is an endpoint or a section boundary, or null.
                    if (ver.IsEndpoint() || ver.IsSectionBoundary())
                        return ver;
                }
            }
            return null;
        }

        private Edge GetEdge(ArrayList currentSelection)
        {
            int n = currentSelection.Count;
            for (int i = 0; i < n; i++)
            {
                if (currentSelection[i] is Edge)
                {
                    // Returns the first edge in list order, or null.
                    return (Edge)currentSelection[i];
                }
            }
            return null;
        }

        private List<Vertex> SortedVertexArray(ElementList list)
        {
            List<Vertex> result = new List<Vertex>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is Vertex)
                {
                    int importance = ((Vertex)list[i]).Connections.Count;
                    int j = result.Count;
                    if (j > 0)
                    {
                        // The new vertex is placed after every vertex with the same or more
                        // connections, so the result runs from most to fewest connections. Equal
                        // counts keep their input order; for example, counts 1, 3, 2 become 3, 2,
                        // 1.
                        while (j > 0 && importance > result[j - 1].Connections.Count) { j--; }
                        result.Insert(j, (Vertex)list[i]);
                    }
                    else
                    {
                        result.Add((Vertex)list[i]);
                    }
                }
            }
            return result;
        }

        private ArrayList SortedEdgeArray(ArrayList list)
        {
            ArrayList result = new ArrayList();
            for (int i = 0, j = list.Count; i < j; i++)
            {
                if (list[i] is Edge)
                {
                    double length = ((Edge)list[i]).AbsoluteLength;
                    int k = result.Count;
                    if (k > 0)
                    {
                        // Edges are kept in ascending AbsoluteLength, and equal lengths keep their
                        // input order; elements that are not edges are dropped.
                        while (k > 0 && length < ((Edge)result[k - 1]).AbsoluteLength) { k--; }
                        result.Insert(k, list[i]);
                    }
                    else
                    {
                        result.Add(list[i]);
                    }
                }
            }
            return result;
        }

        private void InsertionSort(Graph[] list)
        {
            // Every element is cast to Vertex, so the array must contain vertices only.
            int key;
            // Sort the array A[0..n-1] into increasing order
            for (int i = 1; i < list.Length; i++)
            {
                // Move the elements A[i-1], A[i-2], A[i-3] … A[0],
                // whichever are greater than A[i] up one position in the array.
                int m = ((Vertex)list[i - 1]).Connections.Count;
                key = ((Vertex)list[i]).Connections.Count;
                // A vertex moves ahead of its predecessor only if the predecessor has more than
                // one connection, and the vertex has exactly one connection or more than the
                // predecessor. For example, counts [3, 2, 1] become [1, 3, 2].
                if (m > 1)
                {
                    if (key == 1 || key > m)
                    {
                        Vertex temp = (Vertex)list[i];
                        list[i] = list[i - 1];
                        bool earlyout = false;
                        int j = i - 2;
                        while (j >= 0 && !earlyout)
                        {
                            m = ((Vertex)list[j]).Connections.Count;
                            if (m > 1)
                            {
                                if (key == 1 || key > m)
                                {
                                    list[j + 1] = list[j];
                                    --j;
                                }
                                else
                                {
                                    earlyout = true;
                                }
                            }
                            else
                            {
                                // A predecessor with one or no connections stops the shift, so
                                // vertices with one connection gather at the front in their input
                                // order.
                                earlyout = true;
                            }
                        }
                        // The held vertex drops into the slot freed by the last shift.
                        list[j + 1] = temp;
                    }
                }
            }
        }

        private Graph[] GetSelection()
        {
            // Once the user has stepped to index 1 or higher in a multi-element cache, only that
            // element is returned. Index 0 or -1 returns the whole cache, and the index must stay
            // below the cache length.
            if (previousSelection.Length > 1 && selectionIndex > 0)
            {
                return new Graph[1] { previousSelection[selectionIndex] };
            }
            else
            {
                return previousSelection;
            }
        }

        /// <summary>
        /// Helper function to deselect all selected and (tracked) objects
        /// </summary>
        private void ClearSelection()
        {
            // The scene selection and the cached selection are cleared together, and every
            // section's and object's Selected flag is reset.
            sceneGraph.GetSelection().Clear();
            previousSelection = new Graph[0];
            selectionIndex = -1;
            for (int i = 0; i < sceneGraph.GetSections().Count; i++)
                sceneGraph.GetSection(i).Selected = false;
            for (int i = 0; i < sceneGraph.GetObjects().Count; i++)
                sceneGraph.GetObject(i).Selected = false;
        }

        /// <summary>
        /// Helper function to set the selection state of an object and cache the selection
        /// </summary>
        /// <param name="toSelect">Graph to select</param>
        private void SetSelection(Graph toSelect)
        {
            sceneGraph.GetSelection().Clear();
            // Replaces the selection with this single element and caches it; selectionIndex -1
            // makes GetSelection return the whole cache.
            sceneGraph.GetSelection().AddGraph(toSelect);
            previousSelection = new Graph[1] { toSelect };
            selectionIndex = -1;
        }

        /// <summary>
        /// (overload) Helper function to set the selection state of an object and cache the selection
        /// </summary>
        /// <param name="toSelect">Graph to select</param>
        private void SetSelection(Graph[] toSelect)
        {
            sceneGraph.GetSelection().Clear();
            sceneGraph.GetSelection().AddGraph(toSelect);
            // The caller's array is stored by reference, not copied, so later changes to it also
            // change the cached selection.
            previousSelection = toSelect;
            selectionIndex = -1;
        }
    }
}
