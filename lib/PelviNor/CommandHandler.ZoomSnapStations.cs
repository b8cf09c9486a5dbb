/*
 * Turns mouse gestures forwarded from the form into changes on the shared sceneGraph and the
 * ViewPanel. It covers rubber-band and drag zooming, snapping a marker to vertices, click
 * selection that cycles through overlapping hits, building sections from shortest routes, and
 * loading, removing and resizing DXF stations. Most gestures come as Begin/Follow/End groups that
 * share fields such as mouseTracker, zoom, toCreate, vertices and AlternateRoutes, so the Begin
 * call must run first to set them up. For sections, BeginSection seeds vertices and
 * AlternateRoutes, CreateRoute fills the selection with candidate routes, and EndSection commits
 * one and then sets toCreate, AlternateRoutes and vertices back to null.
 */
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using Number = System.Double;
using Double = System.Double;

namespace PelviNor
{
	/* Holds the state of commands
	   People interact with Winform, and winform asks this class to do things
	*/
	public partial class CommandHandler
	{
		#region Scaling
		/// <summary>
		/// Starts a zero-sized tracker at the press point and places the ZoomWindow graphic there.
		/// FollowZoomFrame and EndZoomFrame both read mouseTracker, so this call must come first.
		/// </summary>
		public void BeginZoomFrame(ViewPanel currentView, int[] mousePos)
		{
		    mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
			{
				((Area)currentView.GetGraphics(ViewFeatures.ZoomWindow)).SetPosition(mouseTracker.X, mouseTracker.Y, currentView);
			}
		}
		public void FollowZoomFrame(ViewPanel currentView, int[] mousePos)
		{
			// Width and height are signed offsets from the press point, so dragging left or up
			// gives negative values.
			mouseTracker.Width = mousePos[0] - mouseTracker.X;
			mouseTracker.Height = mousePos[1] - mouseTracker.Y;
		    // If only one side is zero, the ratio is 0 or infinity, and the matching branch below
		    // rebuilds the zero side from the other one.
		    if ((mouseTracker.Width != 0) || (mouseTracker.Height != 0))
		    {
		        Single aspectRatio = currentView.GetAspectRatio();
		        Number ratio = Math.Abs((Number) mouseTracker.Width/mouseTracker.Height);
		        // opp is true when the two signs differ. A side rebuilt from the other side takes
		        // that side's sign, so it must be negated to keep the frame in the quadrant the
		        // mouse was dragged into.
		        bool opp = ((mouseTracker.Width > 0) && (mouseTracker.Height < 0)) ||
		                   ((mouseTracker.Width < 0) && (mouseTracker.Height > 0));
		        int mode = 0;
		        bool fitWithinBoundary = true;
		        if (mode != 0)
		        {
		            if (ratio < aspectRatio)
		            {
		                mouseTracker.Height = (int) ((Number) mouseTracker.Width/aspectRatio);
		                if (opp)
		                {
		                    mouseTracker.Height = -mouseTracker.Height;
		                }
		            }
		            else if (ratio > aspectRatio)
		            {
		                mouseTracker.Width = (int) (mouseTracker.Height*aspectRatio);
		                if (opp)
		                {
		                    mouseTracker.Width = -mouseTracker.Width;
		                }
		            }
		        }
		        else if (fitWithinBoundary)
		        {
		            // Enlarges the short side so the frame matches the view's aspect ratio and
		            // still contains the dragged rectangle. For example, width 30, height 60 and
		            // aspect 1.5 give ratio 0.5, so width becomes 90.
		            if (ratio < aspectRatio)
		            {
		                mouseTracker.Width = (int) (mouseTracker.Height*aspectRatio);
		                if (opp)
		                {
		                    mouseTracker.Width = -mouseTracker.Width;
		                }
		            }
		            else if (ratio > aspectRatio)
		            {
		                // For example, width 100, height -20 and aspect 1.5 give ratio 5. Height
		                // becomes (int)(100/1.5) = 66, and opp negates it to -66.
		                mouseTracker.Height = (int) ((Number) mouseTracker.Width/aspectRatio);
		                if (opp)
		                {
		                    mouseTracker.Height = -mouseTracker.Height;
		                }
		            }
		        }
		    }
			((Area)currentView.GetGraphics(ViewFeatures.ZoomWindow)).SetExtent(mouseTracker.Width, mouseTracker.Height, currentView);
		}
		/// <summary>
		/// If accepted, centres the view on the frame and zooms so the frame's height fills the
		/// client area. The frame graphic is hidden whether or not the zoom was accepted.
		/// </summary>
		public void EndZoomFrame(ViewPanel currentView, bool accept)
		{
			if (accept)
			{
				// The centre is computed in screen pixels with integer division. For example, X
				// 100 and Width -40 give a centre of 80.
				Centre(currentView, mouseTracker.X + (mouseTracker.Width / 2), mouseTracker.Y + (mouseTracker.Height / 2));
				// A zero-height frame skips the zoom, which avoids dividing by zero. For example,
				// client height 600 and frame height -150 give a factor of 4.
				if (mouseTracker.Height != 0)
				{
					Double factor = Math.Abs((Double) currentView.ClientSize.Height/mouseTracker.Height);
					currentView.ZoomBy(factor);
				}
			}
			((ViewGraphics)currentView.GetGraphics(ViewFeatures.ZoomWindow)).SetVisible(false);
		}
		
		/// <summary>
		/// Stores the view angle of the press point in the angle field.
		/// </summary>
		public void BeginRotation(ViewPanel currentView, int[] mousePos)
		{
			int x = mousePos[0];
			int y = mousePos[1];
			angle = currentView.AngleOf(x, y);
		}
		public void EndRotation(ViewPanel currentView)
		{

		}
		/// <summary>
		/// Passes the unit length straight to the scene graph's own normalisation.
		/// </summary>
		public void NormaliseGraph(float unitLength)
		{
			sceneGraph.NormaliseGraph(unitLength);
		}
		#endregion

		#region Snapping
		/// <summary>
		/// Shows the snap marker and picks exactly one mode. FollowSnap reads snapToSection to
		/// choose between section boundaries and plain vertices.
		/// </summary>
		public void BeginSnap(ViewPanel currentView, bool sectionBoundary)
		{
			((ViewGraphics)currentView.GetGraphics(ViewFeatures.Snap)).SetVisible(true);
			snapToLine = !sectionBoundary;
			snapToSection = sectionBoundary;
		}
		public void EndSnap(ViewPanel currentView)
		{
			((ViewGraphics)currentView.GetGraphics(ViewFeatures.Snap)).SetVisible(false);
		}
		/// <summary>
		/// Hit-tests the vertices under the cursor. If a snap target is found, the marker moves to
		/// that vertex's projected screen point and turns green. Otherwise it stays at the raw
		/// mouse point and turns red.
		/// </summary>
		public void FollowSnap(ViewPanel currentView, int[] mousePos)
		{
			Snap snap = (Snap)currentView.GetGraphics(ViewFeatures.Snap);
			int mouseX = mousePos[0];
			int mouseY = mousePos[1];
			Graph[] selected = GetVertices(currentView.SelectGraphElements(mouseX, mouseY, true));
			Vertex snapObj;
			if (snapToSection)
			{
				snapObj = GetSectionBoundary(selected);
			}
			else
			{
				snapObj = GetVertex(selected);
			}
			if (snapObj == null)
			{
				snap.SetColour(Colour.Red.RGBa);
			}
			else
			{
			    Double x = snapObj.Coord[0];
			    Double y = snapObj.Coord[1];
			    Double z = snapObj.Coord[2];
			    // Projecting the vertex back to screen makes the marker sit exactly on it, even
			    // when the cursor is a few pixels off.
			    int[] screen = currentView.Project(x, y, z);
				mouseX = screen[0];
				mouseY = screen[1];
				snap.SetColour(Colour.Green.RGBa);
			}
			// Both cases end in screen coordinates, so a single ToOgl conversion gives the
			// marker's world position.
			Coordinate world = currentView.ToOgl(mouseX, mouseY);
			snap.SetPosition(world.X, world.Y, currentView);
		}
		#endregion

		#region Select Object
		/// <summary>
		/// Collects the boundary vertices of every selected section into vertices for route
		/// building. It keeps those sections selected but sets AlternateRoutes to null.
		/// </summary>
		public void SelectBoundary()
		{

			SceneGraph old = sceneGraph.GetSelection();
			if (old.ContainsSections)
			{
				// The section list is copied before ClearSelection and appended afterwards, so the
				// sections are still in the selection when the boundaries are read.
				List<Section> tmpSections = new List<Section>(old.GetSections());
				ClearSelection();
				AlternateRoutes = null;
				old.GetSections().AddRange(tmpSections);
				Section current = old.GetSection(0);
				// The first section's boundary seeds the list. Later sections add only vertices
				// not already present, so a vertex shared by adjacent sections appears once.
				vertices = new GraphList(current.GetBoundary());
				int c = old.SectionCount;
				for (int i = 1; i < c; i++)
				{
					current = old.GetSection(i);
					GraphList tmp = new GraphList(current.GetBoundary());
					for (int j = 0; j < tmp.Count; j++)
					{
						if (!vertices.Contains(tmp[j]))
						{
							vertices.Add(tmp[j]);
						}
					}
				}
			}
		}
		/// <summary>
		/// Empties the free-hand graph selection and drops the boundary vertices gathered for route
		/// building.
		/// </summary>
		public void CancelBoundary()
		{
			sceneGraph.GetSelection().GetGraph().Clear();
			vertices = null;
		}
		/// <summary>
		/// Builds a hit list from five categories: vehicles, objects, sections, block models and
		/// images. With multipleSelect, a category is offered only when the current selection holds
		/// none of the other categories, so mixed selections cannot form. For example, if the
		/// selection holds sections, only sections are hit-testable. A plain click offers all
		/// categories.
		/// </summary>
		public void SelectObject(ViewPanel currentView, int[] mousePos, bool multipleSelect)
		{
			List<Section> hitList = new List<Section>();
			SceneGraph current = sceneGraph.GetSelection();
			bool containsInstallations = current.ContainsInstallations;
			bool containsSections = current.ContainsSections;
			bool containsSurroundings = current.ContainsSurroundings;
		    bool containsBlockModels = current.ContainsBlockModels;
			bool containsVehicles = current.ContainsVehicles;
			if ((!multipleSelect) ||
				(!(containsInstallations || containsSections || containsBlockModels || containsSurroundings)))
			{
				hitList.AddRange(sceneGraph.GetVehicles());
			}
			if ((!multipleSelect) ||
				(!(containsVehicles || containsSections || containsBlockModels || containsSurroundings)))
			{
				hitList.AddRange(sceneGraph.GetObjects().Cast<Section>());
			}
			if ((!multipleSelect) ||
				(!(containsVehicles || containsInstallations || containsBlockModels || containsSurroundings)))
			{
				hitList.AddRange(sceneGraph.GetSections());
			}
		    if ((!multipleSelect) ||
		        (!(containsVehicles || containsInstallations || containsSections || containsSurroundings)))
		    {
		        int c = sceneGraph.BlockModelCount;
		        for (int i = 0; i < c; i++)
		        {
		            hitList.Add(sceneGraph.GetBlockModelAt(i));
		        }
		    }
			if ((!multipleSelect) ||
				(!(containsVehicles || containsInstallations || containsSections || containsBlockModels)))
			{
				hitList.AddRange(sceneGraph.GetImages());
			}
			// AlternateRoutes is reused here to remember the previous hit set, so repeated clicks
			// on the same overlap can be recognised.
			SceneElement[] selected = currentView.SelectSceneElements(mousePos[0], mousePos[1], hitList);
			int selLength = selected.Length;
			if (AlternateRoutes == null)
			{
				AlternateRoutes = new List<Section>();
			}
			else if (multipleSelect || (selLength <= 1))
			{
				AlternateRoutes.Clear();
			}
			if (selLength > 0)
			{
				// selectedObject is a rotating index kept across clicks. For example, with 3 hits
				// and index 2, element 2 is chosen and the index wraps to 0.
				if (selectedObject >= selected.Length)
				{
					selectedObject = 0;
				}
				SceneElement se = selected[selectedObject];
				selectedObject++;
				if (selectedObject >= selected.Length)
				{
					selectedObject = 0;
				}
				if (AlternateRoutes.Count > 0)
				{   // check whether the set of choices has changed.
					// The stored hits only count as the same when they match the current ones in
					// both length and order.
					bool same = selLength == AlternateRoutes.Count;
					int i = 0;
					while (same && (i < selLength))
					{
						if (selected[i] == AlternateRoutes[i])
						{
							i++;
						}
						else
						{
							same = false;
						}
					}
					if (same)
					{
						// The first element of the current selection, in category priority order,
						// marks where the cycle currently stands.
						SceneElement last = null;
						if (containsVehicles)
						{
							last = current.GetVehicleAt(0);
						}
						else if (containsInstallations)
						{
							last = current.GetObject(0);
						}
						else if (containsSections)
						{
							last = current.GetSection(0);
						}
						else if (containsBlockModels)
						{
							last = current.GetBlockModelAt(0);
						}
						else if (containsSurroundings)
						{
							last = current.GetImageAt(0);
						}
						// Select the next section in the list.
						if (last != null)
						{
							// Picks the hit after the one already selected, wrapping at the end.
							// With 3 stored hits and the selection at index 2, next becomes 0. If
							// the element is not in the list, IndexOf returns -1, so next is 0.
							int next = AlternateRoutes.IndexOf((Section) last) + 1;
							if (next >= selLength)
							{
								next = 0;
							}
							se = selected[next];
						}
					}
					else
					{
						AlternateRoutes.Clear();
						AlternateRoutes.AddRange(selected.Cast<Section>().ToArray());
					}
				}
				// A MovingObject whose position vertex has no Section is either a block model or
				// an image. A MovingObject listed among vehicles is a vehicle, and any other
				// MovingObject is a station. Everything else is handled as a Section.
				if (se is MovingObject)
				{
					Vertex v = ((MovingObject)se).GetSpace().GetPosition();
					if (v.Section == null)
					{
                        if (sceneGraph.ContainsBlockModel((MovingObject)se))
						{
							SelectBlockModel(se, multipleSelect);
						}
                        else
						{
							SelectImage((MovingObject)se, multipleSelect);
						}
					}
					else if (sceneGraph.GetVehicles().Contains((MovingObject)se))
					{
						SelectVehicle(se, multipleSelect);
					}
					else
					{
						StationSelect((MovingObject)se, multipleSelect);
					}
				}
				else
				{
					SectionSelect((Section)se, multipleSelect);
				}
			}
			else if (!multipleSelect)
			{
				// Clicking empty space clears the selection, unless multi-select is held.
				ClearSelection();
			}
		}
		/// <summary>
		/// Picks vertices under the cursor. With no vertex hit and detailed sectioning on, the
		/// first edge hit gives the vertex: a visible edge gets a new vertex at the mouse, and a
		/// hidden edge yields its End if that is an intersection or section boundary, otherwise its
		/// Begin. A single hit is applied only when it differs from previousSelection. Repeated
		/// clicks on the same multiple hits cycle through them.
		/// </summary>
		public void SelectVertex(ViewPanel currentView, int[] mousePos)
		{
			Guid[] selected = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
			Graph[] tmp = GetVertices(selected);
			int length = tmp.Length;
			switch (length)
			{
			case 0:
				ClearSelection();
				if (detailedSectioning)
				{
					length = selected.Length;
					Vertex newSelectedVertex = null;
					int counter = 0;
					//although maybe there will always be only 1 element in selected
					while ((counter < length) && (newSelectedVertex == null))
					{
						Graph tmpGraph = sceneGraph.GetGraph(selected[counter]);
						if (tmpGraph is Edge)
						{
							Edge tmp_edge = (Edge)tmpGraph;
							if (tmp_edge.IsVisible())
							{
								newSelectedVertex = CreateVertex(currentView, mousePos, (Edge)tmpGraph);
								SetSelection(newSelectedVertex);
							}
							else
							{
								if (tmp_edge.End.IsIntersection() || tmp_edge.End.IsSectionBoundary())
								{
									newSelectedVertex = tmp_edge.End;
								}
								else
								{
									newSelectedVertex = tmp_edge.Begin;
								}
								SetSelection(newSelectedVertex);
							}
						}
						counter++;
					}
				}
				break;
			case 1:
				if (previousSelection == null || !tmp.SequenceEqual(previousSelection))
				{
					SetSelection(tmp);
				}
				break;
			default:
				if (previousSelection != null && tmp.SequenceEqual(previousSelection))
				{
					// Steps to the next vertex of the unchanged hit set, wrapping. For example, 3
					// vertices with selectionIndex 2 give sel 3, which becomes 0.
					int sel = selectionIndex + 1;
					if (sel >= previousSelection.Length)
					{
						sel = 0;
					}
					SetSelection(sel);
				}
				else
				{
					// A new hit set replaces the stored one, and its first vertex is selected.
					SetSelection(tmp);
					SetSelection(0);
				}
				break;
			}
		}
		#endregion
		#region Selection Info
		/// <summary>
		/// Writes a text report to the console, either for every section in the scene or for the
		/// current selection.
		/// </summary>
		public void PrintScene(bool allLayout)
		{
			string tab = "    ";
			if (allLayout)
			{
				List<Section> sections = sceneGraph.GetSections();
				int count = sections.Count;
				Console.WriteLine("Number of sections: " + count);
				for (int i = 0; i < count; i++)
				{
					Section section = sections[i];
					Console.WriteLine(tab + "Section " + (i + 1) + ": " + section.Name);
					PrintSection(section, tab);
				}
			}
			else
			{
				//Free-Selection
				GraphList tmpGraph = new GraphList(sceneGraph.GetSelection().GetGraph().Select(o => o.Value).ToList());
				int count = tmpGraph.Count;
				Console.WriteLine("Free-hand selection:");
				Section tmpSection = new Section(null);
				tmpSection.SetGraph(tmpGraph);
				// This total is the count for the whole scene graph, while the details below cover
				// only the free-hand selection.
				Console.WriteLine(tab + "Total number of elements: " + sceneGraph.GetGraph().Count);
				PrintSection(tmpSection, tab);
				Console.WriteLine();
				List<Section> sections = sceneGraph.GetSelection().GetSections();
				count = sections.Count;
				Console.WriteLine("Number of sections: " + count);
				for (int i = 0; i < count; i++)
				{
					tmpSection = sections[i];
					Console.WriteLine(tab + "Section " + (i + 1) + ": " + tmpSection.Name);
					PrintSection(tmpSection, tab);
				}
			}
		}
		#endregion
		#region Zooming
		/// <summary>
		/// Remembers the zoom value and the press point, so FollowZoom can work from the starting
		/// state and EndZoom can restore it.
		/// </summary>
		public void BeginZoom(ViewPanel currentView, int[] mousePos)
		{
            zoom = currentView.ZoomValue;
            mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
        }
        public void FollowZoom(ViewPanel currentView, int[] mousePos)
        {
            // The starting zoom is restored before each translation, and the offset is measured
            // from the press point. The depth change therefore follows the total drag rather than
            // adding up across moves.
            currentView.ZoomValue = (Single) zoom;
            mouseTracker.Width = mousePos[0] - mouseTracker.X;
            mouseTracker.Height = mousePos[1] - mouseTracker.Y;
            if((mouseTracker.Width != 0) || (mouseTracker.Height != 0))
		    {
		        currentView.TranslateDepth(mouseTracker.Width, mouseTracker.Height);
		    }
        }
        public void EndZoom(ViewPanel currentView, bool accept)
        {
            // Cancelling returns the view to the zoom saved in BeginZoom. Accepting keeps whatever
            // FollowZoom produced.
            if (!accept)
            {
                currentView.ZoomTo((Single) zoom);
            }
        }
        #endregion

		/// <summary>
		/// Sets the flag CreateRoute reads to add alternate bypaths. BeginSection resets this flag
		/// to false, so it only takes effect if called afterwards.
		/// </summary>
		public void SetFillEndpoint(bool fill)
		{
			fillToEndpoints = fill;
			MarkBoundary(toCreate != null);
			ClearSelection();
		}

		#region Create Section
		/// <summary>
		/// In expand mode, the first selected section becomes toCreate. A copy of its graph goes
		/// into a new selection entry recorded in AlternateRoutes, and its boundary seeds vertices.
		/// With no section selected, only a message is printed and toCreate and vertices are left
		/// as they were. Otherwise it starts an empty section via BeginBoundary. Both paths clear
		/// allRoutes and fillToEndpoints.
		/// </summary>
		public void BeginSection(bool expandSection)
		{
			if (expandSection)
			{
				if (sceneGraph.GetSelection().ContainsSections)
				{
					Section tmp = sceneGraph.GetSelection().GetSection(0);
					Console.WriteLine("Expanding section: " + tmp.Name + ".");
					Section tmpAlternateRoute = CreateSelection(0);
					tmpAlternateRoute.AddGraph(tmp.GetGraph());
					toCreate = tmp;
					if (AlternateRoutes == null)
					{
						AlternateRoutes = new List<Section>();
					}
					AlternateRoutes.Add(tmpAlternateRoute);
					vertices = new GraphList(tmp.GetBoundary());
					ClearSelection();
				}
				else
				{
					Console.WriteLine("No selection has been made.");
				}
			}
			else
			{
				toCreate = null;
				AlternateRoutes = new List<Section>();
				BeginBoundary();
			}
			allRoutes = false;
			fillToEndpoints = false;
		}
		/// <summary>
		/// If accepted and sections are selected, their combined graph elements become a new
		/// section when toCreate is null, or are appended to the section being expanded. Otherwise,
		/// with detailed sectioning on, the lines at each boundary vertex are restored. A created
		/// section is left selected. toCreate, AlternateRoutes and vertices are always reset, so
		/// the next BeginSection starts clean.
		/// </summary>
		public Section EndSection(bool accept)
		{
			Section result = null;
			if (accept)
			{
				{
					SceneGraph sel = sceneGraph.GetSelection();
					if (sel.SectionCount > 0)
					{
						Graph[] tmp = sceneGraph.GetGraphElements(sel.GetSections());
						int len = tmp.Length;
						if (toCreate == null)
						{
							// The result is read as the last section in the scene graph after
							// NewSection runs.
							toCreate = sceneGraph.GetSectionAt(tmp);
							NewSection(tmp);
							result = sceneGraph.GetSection(sceneGraph.SectionCount - 1);
							Console.WriteLine("Added section " + result.Name + ".");
						}
						else
						{
							result = (Section) toCreate;
							AppendSection(result, tmp);
							Console.WriteLine("Expanded section " + result.Name + ".");
						}
						// Sections are validated after every commit so the scene stays consistent
						// with the merged elements.
						sceneGraph.ValidateSections();
					}
					else
					{
						Console.WriteLine("    Creating no section at all since nothing is selected.");
					}
				}
			}
			ClearSelection();
			if (result == null)
			{
				if (detailedSectioning)
				{
					if (vertices != null)
					{
						int count = vertices.Count;
						for (int i = 0; i < count; i++)
						{
							Vertex tmp = (Vertex) vertices[i];
							RestoreLineAt(tmp);
						}
					}
					sceneGraph.ValidateSections();
				}
			}
			else
			{
				sceneGraph.GetSelection().AddSection(result);
			}
			toCreate = null;
			AlternateRoutes = null;
			vertices = null;
			return result;
		}
		/// <summary>
		/// Uses the first and last entries of vertices as the route's endpoints. It needs vertices
		/// and AlternateRoutes to be non-null, which BeginSection or SelectBoundary provide. The
		/// shortest path is stored first. With fillToEndpoints on, each bypath from GetBypath
		/// follows as an extra section. All of them are then put into the selection's sections in
		/// that order. If no path is found, AlternateRoutes stays empty.
		/// </summary>
		public void CreateRoute()
		{
			ClearSelection();
			AlternateRoutes.Clear();
			int count = vertices.Count;
			// With fewer than two vertices, nothing happens beyond clearing the selection and the
			// alternatives.
			if (count > 1)
			{   // Must at least have a start and end points.
				Vertex start = (Vertex) vertices[0];
				Vertex end = (Vertex) vertices[count - 1];
				Route path = Route.ShortestPath(start, end);
				if (path == null)
				{
					Console.WriteLine("No path found from " + start.Handle + " to " + end.Handle);
				}
				else
				{
					Console.WriteLine("Path found from " + start.Handle + " to " + end.Handle);
					Section tmpSectionDesign = CreateSelection(0);
					GraphList bypath = tmpSectionDesign.GetGraph();
					Graph[] route = path.Path;
					count = route.Length;
					for (int i = 0; i < count; i++)
					{
						bypath.Add(route[i]);
					}
					AlternateRoutes.Add(tmpSectionDesign); // result 1(preferred)
					if (fillToEndpoints)
					{
						List<GraphList> secondary = GetBypath(path); //results 2+(alternate)
						count = secondary.Count;
						for (int i = 0; i < count; i++)
						{
							tmpSectionDesign = CreateSection();
							tmpSectionDesign.SetGraph(secondary[i]);
							AlternateRoutes.Add(tmpSectionDesign);
						}
					}
					ClearSelection();
					List<Section> output = sceneGraph.GetSelection().GetSections();
					count = AlternateRoutes.Count;
					for (int i = 0; i < count; i++)
					{
						output.Add(AlternateRoutes[i]);
					}
				}
			}
		}
		/// <summary>
		/// Clear runs before the new scene graph is assigned, so state from the old graph is reset
		/// before the new one is used.
		/// </summary>
		public void SetGraph(SceneGraph sceneGraph)
		{
			Clear();
			this.sceneGraph = sceneGraph;
		}
		/// <summary>
		/// Loads the sample using the Straight layout.
		/// </summary>
		public void LoadSampleGraph()
		{
			LoadSampleGraph(DrawingModel.Straight);
		}
		/// <summary>
		/// When a sample topology is produced, the scene is cleared and a section is built from
		/// topology[0]. toCreate is set before AddGraph because AddGraph writes into it, and it is
		/// set back to null once the section has been validated and added.
		/// </summary>
		public void LoadSampleGraph(DrawingModel layout)
		{
			Vertex[] topology = CreateSample(layout);
			if (topology != null)
			{
				sceneGraph.Clear();
				toCreate = CreateSection();
				AddGraph(topology[0]);
				toCreate.Validate();
				sceneGraph.AddSection((Section)toCreate);
				toCreate = null;
			}
		}
		#endregion
		/// <summary>
		/// Requires toCreate to hold a Section. A depth-first traversal from the given element adds
		/// every reachable element to it, and the scene graph's graph is then replaced by that
		/// section's graph list.
		/// </summary>
		public void AddGraph(Graph graph)
		{
			Section section = (Section) toCreate;
			GraphIterator iterator = GraphIterator.DepthFirstSearch();
			iterator.Open(graph);
			while (iterator.HasNext())
			{
				section.AddGraphElement(iterator.Next());
			}
			iterator.Close();
			sceneGraph.SetGraph(section.GetGraph());
		}
		/// <summary>
		/// Flips the visibility of the view graphic identified by the given index.
		/// </summary>
		public void ToggleVisibility(ViewPanel currentView, int selected)
		{
			ViewGraphics graphics = currentView.GetGraphics(selected);
		    if (graphics.IsVisible())
		    {
		        graphics.SetVisible(false);
		    }
		    else
		    {
		        graphics.SetVisible(true);
		    }
		}
		#region Station Object
		
		/// <summary>
		/// Gives every selected object the same new name. If nothing is selected, it only prints a
		/// message.
		/// </summary>
		public void RenameStation(string newName)
		{
			List<MovingObject> selectedList = sceneGraph.GetSelection().GetObjects();
			int count = selectedList.Count;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					selectedList[i].Name = newName;
				}
				return;
			}
			Console.WriteLine("An object has not been selected");
		}
		/// <summary>
		/// Names the station after the file name, extension included. It reads the file through the
		/// stream overload and then normalises the station's graph with a size of 2.0.
		/// </summary>
		public void OpenStation(string path, List<int[]> colourTable)
		{
			MovingObject station = new MovingObject(Path.GetFileName(path));
			using (StreamReader source = new StreamReader(path))
			{
				OpenStation(station, source, colourTable);
			}
			ViewPanel.NormaliseGraph(station.GetGraph(), 2.0,false);
			Console.WriteLine("Opened " + path);
		}
		/// <summary>
		/// Reads DXF objects one at a time until the reader returns null, adding each one's
		/// elements to the station graph. When an object's first vertex belongs to a section, that
		/// section's faces are coloured and collected, and then detached. The station's own colour
		/// comes from the last colour ID read. A NullReferenceException is logged as a warning, and
		/// whatever was read before it is still set on the station.
		/// </summary>
		public void OpenStation(MovingObject station, StreamReader source, List<int[]> colourTable)
		{
			GraphList graph = new GraphList();
			DXFReader reader = new DXFReader();
			if (reader.Open(source, null))
			{
				try
				{
					ArrayList faces = new ArrayList();
					// sectionColour carries over between objects. If an object's ID is out of
					// range or maps to black or white, its faces reuse the previous object's
					// colour, starting from opaque red.
					Single[] sectionColour = new Single[]{1.0f, 0.0f, 0.0f, 1.0f};
					int currentColourID = 0;
					int lastColourID = 0;
					ArrayList tmpGraph = (ArrayList) reader.ReadGraphicalObject(out currentColourID);
					while (tmpGraph != null)
					{
						if (tmpGraph.Count > 0) // this should never be false
						{
							graph.AddRange(tmpGraph.Cast<Graph>().ToList());
							Vertex v = (Vertex) tmpGraph[0];
							if (v.Section != null)
							{
							    GraphList tmpGraphList = v.Section.GetGraph();
								if ((colourTable != null) && (currentColourID >= 0) && (currentColourID < colourTable.Count)
									&& (!Colour.IsBlackOrWhite(colourTable[currentColourID])))
								{
									sectionColour =
										Colour.FromColourTable(currentColourID, colourTable).RGBa;
								}
							    int tmpGraphListCount = tmpGraphList.Count;
								for (int j = 0; j < tmpGraphListCount; j++)
								{
									((Face) tmpGraphList[j]).Colour = sectionColour;
								}
								faces.AddRange(tmpGraphList);
								v.Section = null; //Remove from the graph temporary
							}
						}
						tmpGraph = (ArrayList) reader.ReadGraphicalObject(out lastColourID);
						// currentColourID only advances when another object was actually read, so
						// after the loop it holds the ID of the last object.
						if (tmpGraph != null)
						{
							currentColourID = lastColourID;
						}
					}
					// no section, no colour
					Color temporaryColor = Color.Red;
					if ((colourTable != null) && (currentColourID >= 0) && (currentColourID < colourTable.Count))
					{
						temporaryColor = Color.FromArgb(colourTable[currentColourID][0],
							colourTable[currentColourID][1], colourTable[currentColourID][2]);
						station.WinColour = temporaryColor;
					}
                    // A black or white station colour is replaced with red.
                    if (Colour.IsBlackOrWhite(station.Colour))
                    {
                        station.WinColour = Color.Red;
                    }
					if (faces.Count > 0)
					{
						station.SetFaces(faces.OfType<Face>().ToList());
					}
				}
				catch (NullReferenceException e)
				{
					Logger.WriteLog(MessageTypeEnum.Warning, string.Format("File format not accepted. ({0})", e.Message));
				}
			}
			reader.Close();
			station.SetGraph(graph);
			source.Close();
		}
		/// <summary>
		/// Removes every selected object, with validation switched off for each one. RemoveStation
		/// then leaves the live selection list untouched while it is being iterated. The list is
		/// cleared and the sections are validated once at the end.
		/// </summary>
		public void RemoveStations()
		{
			List<MovingObject> selected = sceneGraph.GetSelection().GetObjects();
			int count = selected.Count;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					RemoveStation(selected[i], false);
				}
				selected.Clear();
				sceneGraph.ValidateSections();
				return;
			}
			Console.WriteLine("An object has not been selected.");
		}
		/// <summary>
		/// Removes the object from the scene. With detailed sectioning on, it restores the line at
		/// each of its positions, or at its single position. With validate set, it also drops the
		/// object from the selection and revalidates the sections.
		/// </summary>
		public void RemoveStation(MovingObject station, bool validate)
		{
			sceneGraph.RemoveObject(station);
			if (station.IsMultiplePositionObject())
			{
                List<Vertex> tmpPositions = station.GetPosition();
			    int tmpPositionsCount = tmpPositions.Count;
				for (int j = 0; j < tmpPositionsCount; j++)
				{
                    Vertex current = tmpPositions[j];
					if (detailedSectioning)
					{
						RestoreLineAt(current);
					}
				}
			}
			else
			{
			    Vertex v = station.GetSpace().GetPosition();
				
				if (detailedSectioning)
				{
					RestoreLineAt(v);
				}
			}
			if (validate)
			{
				sceneGraph.GetSelection().RemoveObject(station);
				sceneGraph.ValidateSections();
			}
		}
		/// <summary>
		/// Hit-tests only the scene's objects. The first hit becomes the only selection, and a miss
		/// clears the selection.
		/// </summary>
		public void SelectStation(ViewPanel currentView, int[] mousePos)
		{
			SceneElement[] selected = currentView.SelectSceneElements(mousePos[0], mousePos[1],
				sceneGraph.GetObjects().Cast<Section>().ToList());
			if (selected.Length > 0)
			{
				StationSelect((MovingObject) selected[0], false);
			}
			else
			{
				ClearSelection();
			}
		}
		/// <summary>
		/// Selects the scene object at the given index exclusively.
		/// </summary>
		public void StationSelect(int selected)
		{
			StationSelect(sceneGraph.GetObject(selected), false);
		}
		/// <summary>
		/// With multipleSelect, toggles the object's membership in the selection. Without it, the
		/// selection becomes just this object, unless it already was the only selected item, in
		/// which case nothing changes. Every scene object with the same ID then has Selected set to
		/// false only when a multi-select click removed it, and to true otherwise.
		/// </summary>
		public void StationSelect(MovingObject selected, bool multipleSelect)
		{
			List<MovingObject> tmpSelection = sceneGraph.GetSelection().GetObjects();
			int index = tmpSelection.IndexOf(selected);
			if (multipleSelect)
			{   // we do not want to de-select anything else when holding shift down.
				if (index < 0)
				{
					sceneGraph.GetSelection().AddObject(selected);
				}
				else
				{
					sceneGraph.GetSelection().RemoveObject(index);
				}
			}
			else if ((index < 0) || (tmpSelection.Count > 1))
			{   // deselect everything else.
				ClearSelection();
				sceneGraph.GetSelection().AddObject(selected);
			}
			int tmpSGObjectCount = sceneGraph.GetObjects().Count;
			for (int counter = 0; counter < tmpSGObjectCount; counter++)
			{
				if (sceneGraph.GetObject(counter).ID == selected.ID)
				{
					sceneGraph.GetObject(counter).Selected = !(multipleSelect && (index >= 0));
				}
			}
		}

		/// <summary>
		/// Runs only while toCreate holds the station being placed, which is cast to MovingObject.
		/// The position is a vertex under the cursor if there is one. Otherwise, with detailed
		/// sectioning on, it comes from the first hit taken as an Edge, resolved as in
		/// SelectVertex. Failing both, it is a new free vertex at the unprojected mouse point.
		/// </summary>
		public void FollowMoveStation(ViewPanel currentView, int[] mousePos)
		{
            if (toCreate != null)
            {
                Guid[] selected = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
                Graph[] citadel = GetVertices(selected);
                Vertex stationPosition;
                if (citadel.Length > 0)
                {
                    stationPosition = (Vertex) citadel[0];
                }
                else
                {
                    if (detailedSectioning && (selected.Length > 0))
                    {
                        Edge tmp = (Edge)sceneGraph.GetGraph(selected[0]);
                        if (tmp.IsVisible())
                        {
                            stationPosition = CreateVertex(currentView, mousePos, tmp);
                        }
                        else
                        {
                            if (tmp.End.IsIntersection() || tmp.End.IsSectionBoundary())
                            {
                                stationPosition = tmp.End;
                            }
                            else
                            {
                                stationPosition = tmp.Begin;
                            }
                        }
                    }
                    else
                    {
                        stationPosition = new Vertex(currentView.Unproject(mousePos[0], mousePos[1]));
                    }
                }
                ((MovingObject)toCreate).GetSpace().SetPosition(stationPosition);
            }
		}
		#endregion

		#region Resize Object
		/// <summary>
		/// scale is a power-of-two step applied to transform element 2. For example, 1 doubles the
		/// size, -1 halves it, and 0.5 multiplies it by about 1.414. The steps compound over
		/// repeated calls, and if nothing is selected only a message is printed.
		/// </summary>
		public void ResizeBy(double scale)
		{
			List<MovingObject> selectedList = sceneGraph.GetSelection().GetObjects();
			int c = selectedList.Count;
			if (c > 0)
			{
				for (int i = 0; i < c; i++)
				{
					MovingObject tmp = selectedList[i];
					double currentScale = tmp.GetSpace().GetTransform()[2];
					currentScale *= Math.Pow(2, scale);
					tmp.GetSpace().SetScale(currentScale);
				}
			}
			else
			{
				Console.WriteLine("An object has not been selected");
			}
		}
		#endregion
	}
}
