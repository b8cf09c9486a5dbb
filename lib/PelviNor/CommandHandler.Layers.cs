/*
 * Commands that tidy vertex connections, fit and rotate the view, build sections from selected
 * lines and manage layers. They all work on sceneGraph and on the selection it returns from
 * GetSelection(). The layer commands act on the layers held in that selection, so BeginLayer,
 * SelectLayer and AddNewLayer decide what AddSelectionToLayer, ClearLayer, RemoveLayer and
 * MergeLayers later touch. Rotation is a two-step drag: BeginRotateObject stores the press point
 * and the starting angles in mouseTracker, angle, angle2 and toCreate, and FollowRotateObject
 * reads them on every move. Whenever an edge's layer or layer visibility changes, its section's
 * drawing cache is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Collections;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;

namespace PelviNor
{
	public partial class CommandHandler
	{
		/// <summary>
		/// Validates the connections of a list of vertices in an attempt to remove unneeded edges.
		/// </summary>
		/// <returns>the number of elements removed.</returns>
		public int ValidateConnections(List<Vertex> points)
		{
			try
			{
				// The first pass only picks suspect vertices. A vertex is suspect when none of its
				// connections is visible, or when two of its connections reach the same opposite
				// vertex and at least one of those two is hidden.
				int N = points.Count;
				if (N == 0) return 0;
				List<Vertex> check = new List<Vertex>();

				for (int j = 0; j < N; j++)
				{
					Vertex vert = points[j];
					bool any = false;
					bool interferance = false;
					// The loops stop at the first interference, so `any` may be left unfinished;
					// that does not matter, because interference alone already marks the vertex.
					for (int k = 0; !interferance && k < vert.Connections.Count; k++)
					{
						Edge edge1 = vert.Connections[k];
						if (edge1.IsVisible())
						{
							any = true;
						}

						for (int m = k + 1; !interferance && m < vert.Connections.Count; m++)
						{
							Edge edge2 = vert.Connections[m];
							if (edge2.Opposite(vert) == edge1.Opposite(vert))
							{
								if (!edge2.IsVisible() || !edge1.IsVisible())
								{
									interferance = true;
								}
							}
						}

					}
					// Example: a vertex A with a visible edge A–B and a hidden edge A–B has
					// interference, so A goes into check.
					if (!any | interferance)
					{
						check.Add(vert);
					}
				}

				N = check.Count;
				// With no suspect vertex the method returns before revalidating sections and
				// objects, so the scene is left untouched.
				if (N == 0) return 0;

				int removed = 0;

				for (int j = 0; j < N; j++)
				{
					Vertex vert = check[j];

					Edge edge;
					Vertex op;

					// The second pass looks only at hidden edges of each suspect vertex; visible
					// edges are never removed here.
					for (int k = 0; k < vert.Connections.Count; k++)
					{
						edge = vert.Connections[k];
						if (!edge.IsVisible())
						{
							// A hidden edge that is the vertex's only connection dangles, so it is
							// taken out of its section (if it has one) and out of the scene graph.
							if (vert.Connections.Count == 1)
							{
								// remove the edge.
								if (edge.Section != null) edge.Section.RemoveGraphElement(edge); sceneGraph.RemoveGraph(edge);
								removed++;
							}
							else if (edge.Begin == edge.End)
							{
								// A hidden edge whose Begin and End are the same vertex is a
								// self-loop and is removed.
								if (edge.Section != null) edge.Section.RemoveGraphElement(edge); sceneGraph.RemoveGraph(edge);

								// k-- makes the next step look at index k again, so whatever the
								// list now holds at k is also checked.
								k--; removed++;
							}
							else
							{
								// check for other more proper connection.
								bool otherbetter = false;
								// Another connection reaching the same opposite vertex makes this
								// hidden edge a duplicate of it.
								for (int m = 0; !otherbetter && m < vert.Connections.Count; m++)
								{
									if (m != k && vert.Connections[m].Opposite(vert) == edge.Opposite(vert))
									{
										otherbetter = true;
									}
								}

								if (otherbetter)
								{

									if (edge.Section != null) edge.Section.RemoveGraphElement(edge); sceneGraph.RemoveGraph(edge);
									k--; removed++;
								}
								else
								{
									// check for any other active connects.
									bool anyother = false;
									// The search ends at the first other connection found visible.
									for (int m = 0; !anyother && m < vert.Connections.Count; m++)
									{
										if (m != k)
										{
											anyother = vert.Connections[m].IsVisible();
										}
									}

									// No other visible connection: the hidden edge is re-pointed
									// instead of deleted. Its end at vert moves to the far vertex
									// of the next connection, wrapping round; for example, with 3
									// connections and k = 2 it uses connection 0.
									if (!anyother)
									{
										if (edge.Section != null) edge.Section.RemoveGraphElement(edge);

										op = vert.Connections[(k + 1) % vert.Connections.Count].Opposite(vert);
										// On success the edge joins the section of its other end;
										// otherwise it leaves the scene graph. This branch does
										// not add to removed.
										if (edge.Replace(vert, op))
										{
											edge.Opposite(op).Section.AddGraphElement(edge);
										}
										else
										{
											sceneGraph.RemoveGraph(edge);
										}

										k--;
									}
								}
							}
						}
					}
				}
				// Sections and objects are revalidated once, after all edits.
				sceneGraph.ValidateSections();
				sceneGraph.ValidateObjects();
				return removed;
			}
			catch (Exception)
			{
				throw;
			}


		}

		/// <summary>
		/// Candidates are taken in order of preference: elements of the selected sections, then
		/// loose selected elements, then the whole scene graph. Only vertices from that set are
		/// checked.
		/// </summary>
		public void ValidateConnections()
		{
			var selected = new System.Collections.ArrayList();
			int c = sceneGraph.GetSelection().SectionCount;
			if (c > 0)
			{
				for (int j = 0; j < c; j++)
				{
					selected.AddRange(sceneGraph.GetSelection().GetSection(j).GetGraph());
				}
			}

			if (selected.Count == 0 && sceneGraph.GetSelection().GetGraph().Count > 0)
			{
				selected.AddRange(sceneGraph.GetSelection().GetGraph().Select(o => o.Value).ToList());
			}

			if (selected.Count == 0)
			{
				selected.AddRange(sceneGraph.GetGraph().Select(o => o.Value).ToList());
			}

			var vertices = selected.OfType<Vertex>().ToList();

			if (vertices.Count > 0)
			{
				int removed = ValidateConnections(vertices);
				if (removed > 0)
				{
					// A message is printed only when something was removed.
					Console.WriteLine("Found and removed " + removed + " faulty bindings.");
				}
			}
		}

		/// <summary>
		/// Scale the image to contain the current selection.
		/// </summary>
		public void ZoomSelection(ViewPanel currentView)
		{
			// Collects world coordinates of everything selected, projects their bounding cube into
			// the view and zooms to it.
			SceneGraph select = sceneGraph.GetSelection();
			List<Coordinate> coords = new List<Coordinate>();
			int c;
			foreach (KeyValuePair<Guid, Graph> gra in select.GetGraph())
			{
				Graph g = gra.Value;
				// A selected element that is not a vertex is read as an edge and adds both of its
				// end points.
				if (g is SyvoLia.Baseclasses.Vertex)
				{
					coords.Add(new Coordinate(((Vertex)g).Coord));
				}
				else
				{
					coords.Add(new Coordinate(((Edge)g).Begin.Coord));
					coords.Add(new Coordinate(((Edge)g).End.Coord));
				}
			}

			c = select.SectionCount;

			for (int j = 0; j < c; j++)
			{
				coords.AddRange(Coordinate.ExtractCoordinates(select.GetSection(j).GetGraph()));
			}

			c = select.ObjectCount;
			for (int j = 0; j < c; j++)
			{
				coords.Add(new Coordinate(select.GetObject(j).GetSpace().GetPosition().Coord));
			}

			c = select.GetVehicles().Count;
			for (int j = 0; j < c; j++)
			{
				coords.Add(new Coordinate(select.GetVehicleAt(j).GetSpace().GetPosition().Coord));
			}


			c = select.GetImages().Count;
			for (int j = 0; j < c; j++)
			{
				// set the bound rectangle to that of the background image.
				if (select.GetImageAt(j).GetGraph() != null)
				{
					coords.AddRange(Coordinate.ExtractCoordinates(select.GetImageAt(j).GetGraph()));
				}

				ItemVisualisationModel visual = select.GetImageAt(j).VisualisationModel;

				// Images and block models also add every corner of their model's drawing surfaces,
				// so the zoom covers the drawn picture as well as the graph.
				if (visual != null && visual.DrawingSurface != null)
				{
					for (int m = 0; m < visual.DrawingSurface.Count; m++)
					{
						for (int b = 0; b < visual.DrawingSurface[m].CornerCount; b++)
						{
							coords.Add(visual.DrawingSurface[m].GetCorner(b));
						}
					}
				}
			}

			c = select.BlockModelCount;
			for (int j = 0; j < c; j++)
			{
				coords.AddRange(Coordinate.ExtractCoordinates(select.GetBlockModelAt(j).GetGraph()));

				ItemVisualisationModel visual = select.GetBlockModelAt(j).VisualisationModel;

				if (visual != null && visual.DrawingSurface != null)
				{
					for (int m = 0; m < visual.DrawingSurface.Count; m++)
					{
						for (int b = 0; b < visual.DrawingSurface[m].CornerCount; b++)
						{
							coords.Add(visual.DrawingSurface[m].GetCorner(b));
						}
					}
				}
			}

			// With nothing selected the view is left unchanged.
			if (coords.Count > 0)
			{
				Cube selection = Cube.CreateFromCoordinates(coords);
				Rectangle clip = currentView.Project(selection);

				// Pads the projected box by 10 pixels on each side. Example: a point projecting to
				// (100, 50, 0, 0) becomes (90, 40, 20, 20); the next test recognises that size and
				// centres on (100, 50).
				clip = new Rectangle(clip.X - 10, clip.Y - 10, clip.Width + 20, clip.Height + 20);

				// a point has no extent to zoom to: it is centred at the zoom the view has
				if (clip.Width == 20 && clip.Height == 20)
					Centre(currentView, clip.X + 10, clip.Y + 10);
				else
					ZoomToRectangle(currentView, clip);

				Coordinate center = selection.Centerpoint;
				// The rotation centre moves to the middle of the selection's bounding cube, in
				// world coordinates.
				currentView.SetRotCenter(center.X, center.Y,center.Z);
			}
		}

		/// <summary>
		/// Scale the image to contain the whole scene.
		/// </summary>
		public void ZoomAll(ViewPanel currentView)
		{
			// Only the scene graph's elements are measured, and the projected box is used without
			// padding or a single-point case.
			Cube selection = Cube.CreateFromCoordinates(Coordinate.ExtractCoordinates(
				new GraphList(sceneGraph.GetGraph().Select(o => o.Value).ToList())));
			Rectangle clip = currentView.Project(selection);

			ZoomToRectangle(currentView, clip);

			Coordinate center = selection.Centerpoint;
			currentView.SetRotCenter(center.X, center.Y,center.Z);
		}

		public void BeginRotateObject(ViewPanel currentView, int[] mousePos)
		{
			// only allow for rotation when a single object is selected.
			SceneGraph select = sceneGraph.GetSelection();
			// All selectable object kinds are counted together. A selection of plain elements
			// only, or of two objects, leaves toCreate null, and FollowRotateObject then does
			// nothing.
			if (select.ObjectCount + select.GetImages().Count + select.BlockModelCount + select.GetVehicles().Count == 1)
			{
				MovingObject create = null;
				// only objects that can hold a 3d model are rotatable.
				if (select.ContainsInstallations)
				{
					create = select.GetObject(0);
					if (create.RotationCentre == null)
					{
						create.RotationCentre = new Coordinate(0, 0, 0);
					}
				}
				else if (select.ContainsVehicles)
				{
					create = select.GetVehicleAt(0);
					if (create.RotationCentre == null)
					{
						create.RotationCentre = new Coordinate(0, 0, 0);
					}
				}
				else if (select.ContainsSurroundings)
				{
					create = select.GetImageAt(0);
					create.RotationCentre = create.CalcCentre(true);
				}
				else if (select.ContainsBlockModels)
				{
					create = select.GetBlockModelAt(0);
					create.RotationCentre = create.CalcCentre(true);
				}

				// A zero-size rectangle at the press point; FollowRotateObject turns its width and
				// height into the drag distance.
				mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
				// The starting angles are stored so each move adds to them. Objects without a 3D
				// model start from 0, and FollowRotateObject does not rotate them.
				if (create.Contains3DModel)
				{
					ItemVisualisationModel model = create.VisualisationModel;
					angle = model.RotationAngle;
					angle2 = model.TiltAngle;
				}
				else
				{
					angle = 0;
					angle2 = 0;
				}

				toCreate = create;
			}
			else
			{
				toCreate = null;
			}
		}
		public void FollowRotateObject(ViewPanel currentView, int[] mousePos)
		{
			// Width and Height hold the offset from the press point, not from the last move, so
			// each call sets the angles afresh from angle and angle2.
			mouseTracker.Width = mousePos[0] - mouseTracker.X;
			mouseTracker.Height = mousePos[1] - mouseTracker.Y;

			if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
			{
				MovingObject movable = (MovingObject)toCreate;
				if (movable != null && movable.Contains3DModel)
				{
					ItemVisualisationModel model = movable.VisualisationModel;

					double size = currentView.ClientSize.Height;

					// A drag across the full client height equals 180 degrees. Example: with a
					// height of 600, dragging 150 px sideways adds 45 to the rotation angle.
					double offset = mouseTracker.Width / size * 180;
					model.RotationAngle = angle + offset;

					offset = mouseTracker.Height / size * 180;
					model.TiltAngle = angle2 + offset;
				}
			}
		}

		/// <summary>
		/// Show or hide images in the scene, either for all objects or just the selected ones.
		/// </summary>
		/// <param name="visible">true to sow, false to hide.</param>
		/// <param name="selectedOnly">true to affect only the selected images.</param>
		public void ShowImages(bool visible, bool selectedOnly)
		{
			// Both VisibleByUser and Visible are set, and the selection is then cleared.
			List<MovingObject> images;
			if (selectedOnly)
			{
				images = sceneGraph.GetSelection().GetImages();
			}
			else
			{
				images = sceneGraph.GetImages();
			}

			for (int j = 0; j < images.Count; j++)
			{
				images[j].VisibleByUser = visible;
				images[j].Visible = visible;
			}

			ClearSelection();
		}


		public void SaveFile(string path)
		{
			// Writes the whole scene graph as DXF. Close runs in finally, so it is called even
			// when Open fails or writing throws.
			DXFWriter writer = new DXFWriter();
			try
			{
				if (writer.Open(path))
				{
					writer.WriteGraphicalObject(sceneGraph.GetGraph(), true);
				}
			}
			finally
			{
				writer.Close();
			}
		}

		/// <summary>
		/// Set specific sensitivity for selection.
		/// </summary>
		public void SetSelectAreaSensitivity(bool touch)
		{
			// With touch true, an element only has to touch the selection area; with false, it
			// must lie fully within it.
			fullyWithin = !touch;
		}

		/// <summary>
		/// Change visibility of selected sections.
		/// </summary>
		public void SetVisible(bool visible)
		{
			// Sections get only VisibleByUser, while objects get Visible as well; VisualChange is
			// then set on the scene.
			SceneGraph select = sceneGraph.GetSelection();
			int c = select.SectionCount;
			for (int j = 0; j < c; j++)
			{
				select.GetSection(j).VisibleByUser = visible;
			}

			c = select.GetObjects().Count;
			for (int j = 0; j < c; j++)
			{
				select.GetObject(j).VisibleByUser = visible;
				select.GetObject(j).Visible = visible;
			}

			sceneGraph.VisualChange = true;
		}

		public void SetAsSection()
		{
			// Builds a section from the selected visible lines together with their end points.
			var lines = sceneGraph.GetSelection().Lines;
			GraphList inside = new GraphList();
			int l = lines.Count;
			for (int j = 0; j < l; j++)
			{
				Edge edge = lines[j];
				if (edge.IsVisible())
				{
					inside.Add(edge.Begin);
					inside.Add(edge);
					inside.Add(edge.End);

					// check for the existing of any deadend branches...
					int cc = edge.Begin.Connections.Count;
					// An end point with exactly two connections is a pass-through point. The
					// hidden edge beyond it is added only if its far vertex is an intersection, a
					// section boundary or already collected, and that last test depends on the
					// order in which lines are processed.
					if (cc == 2)
					{
						for (int k = 0; k < cc; k++)
						{
							Edge check = edge.Begin.Connections[k];
							if (check != edge && !check.IsVisible())
							{
								Vertex other = check.Opposite(edge.Begin);
								if (other.IsIntersection() || other.IsSectionBoundary() || inside.Contains(other))
								{
									inside.Add(check.Begin);
									inside.Add(check);
									inside.Add(check.End);
								}
							}
						}
					}

					cc = edge.End.Connections.Count;
					if (cc == 2)
					{
						for (int k = 0; k < cc; k++)
						{
							Edge check = edge.End.Connections[k];
							if (check != edge && !check.IsVisible())
							{
								Vertex other = check.Opposite(edge.End);
								if (other.IsIntersection() || other.IsSectionBoundary() || inside.Contains(other))
								{
									inside.Add(check.Begin);
									inside.Add(check);
									inside.Add(check.End);
								}
							}
						}
					}
				}
			}

			// The collected elements go into a temporary section in the selection. The scene then
			// turns the selection's sections into an element array and finds a section at it; the
			// final section is created from that, seeded with graph[0], extended by AppendSection,
			// validated and added, and the selection is set to those elements.
			Section makesec = new Section((string)null);
			makesec.SetGraph(inside);
			sceneGraph.GetSelection().GetSections().Add(makesec);

			Graph[] graph = sceneGraph.GetGraphElements(sceneGraph.GetSelection().GetSections());
			Section newsec = sceneGraph.GetSectionAt(graph);

			makesec = CreateSection(newsec);
			makesec.AddGraphElement(graph[0]);
			AppendSection(makesec, graph);

			makesec.Validate();
			sceneGraph.ValidateSections();
			sceneGraph.AddSection(makesec);

			SetSelection(graph);
		}

		public void SetAsSection2()
		{
			// Follows the same steps as SetAsSection, but takes the edges of the selected sections
			// instead of loose selected lines; elements that are not edges are skipped.
			var pretend = sceneGraph.GetSelection().GetSections();
			GraphList inside = new GraphList();
			int l = pretend.Count;

			for (int j = 0; j < l; j++)
			{
				var edges = pretend[j].GetGraph();
				for (int k = 0; k < edges.Count; k++)
				{
					if (edges[k] is Edge)
					{
						Edge edge = (Edge)edges[k];
						if (edge.IsVisible())
						{
							inside.Add(edge.Begin);
							inside.Add(edge);
							inside.Add(edge.End);

							// check for the existing of any deadend branches...
							int cc = edge.Begin.Connections.Count;
							if (cc == 2)
							{
								for (int m = 0; m < cc; m++)
								{
									Edge check = edge.Begin.Connections[m];
									if (check != edge && !check.IsVisible())
									{
										Vertex other = check.Opposite(edge.Begin);
										if (other.IsIntersection() || other.IsSectionBoundary() || inside.Contains(other))
										{
											inside.Add(check.Begin);
											inside.Add(check);
											inside.Add(check.End);
										}
									}
								}
							}

							cc = edge.End.Connections.Count;
							if (cc == 2)
							{
								for (int m = 0; m < cc; m++)
								{
									Edge check = edge.End.Connections[m];
									if (check != edge && !check.IsVisible())
									{
										Vertex other = check.Opposite(edge.End);
										if (other.IsIntersection() || other.IsSectionBoundary() || inside.Contains(other))
										{
											inside.Add(check.Begin);
											inside.Add(check);
											inside.Add(check.End);
										}
									}
								}
							}
						}
					}
				}
			}

			Section makesec = new Section((string)null);
			makesec.SetGraph(inside);
			sceneGraph.GetSelection().GetSections().Add(makesec);

			Graph[] graph = sceneGraph.GetGraphElements(sceneGraph.GetSelection().GetSections());
			Section newsec = sceneGraph.GetSectionAt(graph);

			makesec = CreateSection(newsec);
			makesec.AddGraphElement(graph[0]);
			AppendSection(makesec, graph);

			makesec.Validate();
			sceneGraph.ValidateSections();
			sceneGraph.AddSection(makesec);

			SetSelection(graph);
		}

		/// <summary>
		/// Set the current selection as a new layer.
		/// </summary>
		public void SetAsLayer()
		{
			// AddNewLayer must run first: it makes the new layer the only selected one, which
			// AddSelectionToLayer requires.
			AddNewLayer();
			AddSelectionToLayer();
		}

		/// <summary>
		/// Begin setting as layer.
		/// </summary>
		public void BeginLayer()
		{
			// clear the selection of any existing layers
			sceneGraph.GetSelection().GetLayers().Clear();
		}

		/// <summary>
		/// Select the currently set layer.
		/// </summary>
		/// <param name="index">index of the layer to toggle in the selection.</param>
		public void SelectLayer(int index)
		{
			// Toggles the layer's membership in the selection: a layer already there is removed,
			// otherwise it is added.
			Layer layer = sceneGraph.GetLayerAt(index);
			if (sceneGraph.GetSelection().GetLayers().Contains(layer))
			{
				sceneGraph.GetSelection().RemoveLayer(layer);
			}
			else
			{
				sceneGraph.GetSelection().AddLayer(layer);
			}
		}

		/// <summary>
		/// Toggle between visible and invisible for the selected layer.
		/// </summary>
		public void ToggleLayerVisibility(int index)
		{
			Layer layer = sceneGraph.GetLayerAt(index);
			// Flips the layer, then clears the drawing cache of every section holding an edge on
			// that layer.
			layer.Visible = !layer.Visible;

			foreach (KeyValuePair<Guid, Graph> element in sceneGraph.GetGraph())
			{
				if (element.Value is Edge)
				{
					Edge edge = (Edge)element.Value;
					if (edge.Layer == layer)
					{
						// cause it to redraw.
						edge.Section.ClearDrawingCache();
					}
				}
			}
		}

		/// <summary>
		/// Toogle the visibility of all the layers.
		/// </summary>
		public void ToggleLayerVisibility()
		{
			int c = sceneGraph.LayerCount;
			// visible stays true only when every layer is visible, which includes the case of
			// having no layers.
			bool visible = true;
			for (int j = 0; j < c && visible; j++)
			{
				if (!sceneGraph.GetLayerAt(j).Visible)
				{
					visible = false;
				}
			}

			// If all layers were visible they are all hidden; otherwise they are all shown. Caches
			// are cleared only for edges whose layer is about to change: any layer when visible is
			// true, only hidden layers when it is false. Edges with no layer are skipped.
			foreach (KeyValuePair<Guid, Graph> element in sceneGraph.GetGraph())
			{
				if (element.Value is Edge)
				{
					Edge edge = (Edge)element.Value;
					if (edge.Layer != null && edge.Layer.Visible == visible)
					{
						// cause it to redraw.
						edge.Section.ClearDrawingCache();
					}
				}
			}

			for (int j = 0; j < c; j++)
			{
				sceneGraph.GetLayerAt(j).Visible = !visible;
			}
		}

		/// <summary>
		/// Clear the current selection, add a new cleared layer, and set it as the layer for any new selection.
		/// </summary>
		public void AddNewLayer()
		{
			// The new layer becomes the only selected layer; the selected elements stay as they
			// are.
			Layer layer = new Layer();

			sceneGraph.AddLayer(layer);
			sceneGraph.GetSelection().GetLayers().Clear();
			sceneGraph.GetSelection().AddLayer(layer);
		}

		/// <summary>
		/// Remove the selected layers from the scene.
		/// </summary>
		public void RemoveLayer()
		{
			// Elements are detached first, so none still refers to a layer after it leaves the
			// scene.
			ClearLayer();
			int c = sceneGraph.GetSelection().LayerCount;
			for (int j = 0; j < c; j++)
			{
				Layer select = sceneGraph.GetSelection().GetLayerAt(j);
				sceneGraph.RemoveLayer(select);
			}

			sceneGraph.GetSelection().GetLayers().Clear();
		}

		/// <summary>
		/// Detach all elements from the selected layers.
		/// </summary>
		public void ClearLayer()
		{
			int c = sceneGraph.GetSelection().LayerCount;
			for (int j = 0; j < c; j++)
			{
				Layer select = sceneGraph.GetSelection().GetLayerAt(j);
				// Elements with no layer count as visible (as AddSelectionToLayer also treats
				// them), so only a hidden layer's edges change on detaching and need their cache
				// cleared.
				bool undrawn = (!select.Visible);

				foreach (KeyValuePair<Guid, Graph> element in sceneGraph.GetGraph())
				{
					Graph graph = element.Value;
					if (graph.Layer == select)
					{
						graph.Layer = null;
						if (undrawn && graph is Edge)
						{
							((Edge)graph).Section.ClearDrawingCache();
						}
					}
				}
			}
		}

		public void AddSelectionToLayer()
		{
			// Does nothing unless exactly one layer is selected.
			if (sceneGraph.GetSelection().LayerCount == 1)
			{
				Layer layer = sceneGraph.GetSelection().GetLayerAt(0);

				bool visible = layer.Visible;

				// The loose selected elements are copied out before ExpandLineSelection runs.
				GraphList c = new GraphList(sceneGraph.GetSelection().GetGraph().Select(o => o.Value).ToList());

				// lines must be expanded...
				if (c.Count > 0)
				{
					ExpandLineSelection();
				}

				int cc = sceneGraph.GetSelection().SectionCount;
				if (cc > 0)
				{
					c = c.CloneShallow();
					for (int j = 0; j < cc; j++)
					{
						c.AddRange(sceneGraph.GetSelection().GetSection(j).GetGraph());
					}
				}

				for (int j = 0; j < c.Count; j++)
				{
					Graph d = c[j];

					if (d is Edge)
					{
						// An edge's cache is cleared only when its current visibility, with no
						// layer counting as visible, differs from the target layer's. Example: an
						// unlayered edge moved to a hidden layer gives true != false, so it is
						// cleared.
						if ((d.Layer == null || d.Layer.Visible) != visible)
						{
							((Edge)d).Section.ClearDrawingCache();
						}
					}

					d.Layer = layer;
				}
			}
		}

		public void MergeLayers()
		{
			int c = sceneGraph.GetSelection().LayerCount;
			// Needs at least two selected layers; the first one is kept and the rest are folded
			// into it.
			if (c > 1)
			{
				Layer main = sceneGraph.GetSelection().GetLayerAt(0);

				ElementList graph = sceneGraph.GetGraph();

				for (int j = 1; j < c; j++)
				{
					Layer sub = sceneGraph.GetSelection().GetLayerAt(j);

					foreach (KeyValuePair<Guid, Graph> element in graph)
					{
						Graph g = element.Value;
						if (g.Layer == sub)
						{
							g.Layer = main;
							// A redraw is needed only when the two layers differ in visibility.
							if (g is Edge && sub.Visible != main.Visible)
							{
								((Edge)g).Section.ClearDrawingCache();
							}
						}
					}

					sceneGraph.RemoveLayer(sub);
				}

				// The selection is left holding only the merged layer.
				sceneGraph.GetSelection().GetLayers().Clear();
				sceneGraph.GetSelection().AddLayer(main);
			}
		}

		public void PushSelection()
		{
			// Stores a clone of the selected sections. PopSelection adds them back to the
			// selection's sections without clearing what is already there, and does nothing if
			// nothing was stored.
			AlternateRoutes = (List<SyvoLia.Baseclasses.Section>)Cloner.Clone(sceneGraph.GetSelection().GetSections());
		}

		public void PopSelection()
		{
			if (AlternateRoutes != null) sceneGraph.GetSelection().GetSections().AddRange(AlternateRoutes);
		}

		public void MergeSections()
		{
			SceneGraph sg = sceneGraph.GetSelection();

			int c = sg.SectionCount;
			if (c > 0)
			{
				// The first selected section is the target. The others are merged only if the
				// target is a top-level section of the scene; otherwise just a warning is printed.
				SyvoLia.Baseclasses.Section primary = sg.GetSection(0);

				// main database section.
				if (sceneGraph.GetSections().Contains(primary))
				{
					// append to the first.
					for (int j = 1; j < c; j++)
					{
						SyvoLia.Baseclasses.Section extract = sg.GetSection(j);
						AppendSection(primary, extract.ToArray());
						sceneGraph.RemoveSection(extract);
					}

					// merge lists
					sceneGraph.ValidateSections();
				}
				else
				{
					Console.WriteLine("Warning: attempting to merge \"{0}\", which is not a proper section, possible a subsection", primary.Name);
				}

				// The selection is cleared in both cases.
				sg.Clear();
			}
		}
	}
}
