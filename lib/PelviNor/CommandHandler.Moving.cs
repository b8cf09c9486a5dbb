/*
 * Edits to the scene graph as part of the command handler: merging gap endpoints, dragging a
 * single vertex, images and whole sections, selecting scene elements, pruning near-parallel edges
 * and recomputing fragments with temporary gap edges. The interactive moves each run as a Begin,
 * Follow, End sequence that shares the fields vertices, toCreate, mouseTracker and
 * moveSectionOffset, so a Follow or End only acts on what the matching Begin stored. Section moves
 * drag a MovingObject proxy that shares the section's graph, and the section itself is shifted
 * only when the move is accepted. Most edits end by revalidating sections or objects, or by
 * resetting the selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using System.Collections.Concurrent;

using System.Linq;


namespace PelviNor
{
	// These areguys invoked when you want to change something in the
	// model graph. 

	public partial class CommandHandler
	{
		/// <summary>
		/// Collapses each gap edge by moving every connection of its End vertex onto its Begin
		/// vertex and then deleting End from the scene graph. Gaps are handled in list order, and
		/// later gaps may refer to vertices that earlier iterations already removed.
		/// </summary>
		public void MergePoints(List<Edge> gaps) {
			for(int i = 0, n = gaps.Count; i < n; i++) {
				Edge ginpussi = gaps[i];
				Vertex first = ginpussi.Begin;
				Vertex last = ginpussi.End;

				// Switch last's connections over to first
	
				for (int j = (last.Connections.Count - 1); j >= 0; j--) {
					Edge current = last.Connections[j];
					Section section = current.Section;
					// The edge is taken out of its section before its endpoint changes and put
					// back afterwards, so the section registers it with the new endpoint. If
					// Replace fails, the edge is dropped from the scene graph instead.
					section.RemoveGraphElement(current);
					if (current.Replace(last, first)) {
						section.AddGraphElement(current);
					} else {
						// This should NEVER happen
						sceneGraph.RemoveGraph(current);
					}
				}
				sceneGraph.GetGraph().Remove(last.ID);
				// After the merge, first is absent from the graph only if an earlier gap already
				// removed it, so the following gaps that begin at it are skipped.
				if (!sceneGraph.GetGraph().Contains(first)) {
					// first was "last". CreateGap sets last vertex of each
					// gap into first element of next.
					while((i + 1) < n  &&  gaps[i + 1].Begin == first) {
						i++;
					}
				}
			}
			// Sections and objects are revalidated once after all merges rather than after each
			// one, and the selection is cleared because it may still hold removed elements.
			sceneGraph.ValidateSections();
			sceneGraph.ValidateObjects();
			sceneGraph.GetSelection().Clear();
		}


		/// <summary>
		/// Starts a vertex drag by recording the first selected vertex in vertices and replacing
		/// the selection with a clone plus new edges from each neighbour to that clone. The
		/// original stays untouched until EndMoveLine. The first selection entry must be a Vertex.
		/// With an empty selection, vertices stays empty and the Follow and End steps do nothing.
		/// </summary>
		public void BeginMoveLine() {
			ElementList selGraph = sceneGraph.GetSelection().GetGraph();
			vertices.Clear();
			if (selGraph.Count > 0) {
				Vertex selVertex = (Vertex)selGraph.First().Value;
				vertices.Add(selVertex);
				selGraph.Clear();

				Vertex newVertex = (Vertex)selVertex.Clone();
				selGraph.Add(newVertex.ID, newVertex);
				for (int i = 0, n = selVertex.Connections.Count; i < n; i++) {
					// The preview edges are added only to the clone's connection list, so the
					// neighbours never see them.
					Edge newEdge = new Edge(selVertex.Connections[i].Opposite(selVertex), newVertex);
					newVertex.Connections.Add(newEdge);
					selGraph.Add(newEdge.ID, newEdge);
				}
			}
		}


		/// <summary>
		/// Chooses the drag target in priority order: a visible vertex under the cursor, then, with
		/// detailedSectioning, the first edge hit, and otherwise the unprojected cursor position.
		/// The result is written into the clone, which is the first selection entry.
		/// </summary>
		public void FollowMoveLine(ViewPanel currentView, int[] mousePos) {
			if (vertices.Count > 0) {
				Guid[] vertGuids = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
				Graph[] visVertices = GetVertices(vertGuids);
				int visVerticesLength = visVertices.Length;
				double[] coords = null;
				if (visVerticesLength > 0) {
					// if vertex of installation, line or surr was selected, 
					// use its coordinates
					coords = ((Vertex)visVertices[0]).Coord;
				} else if (detailedSectioning && vertGuids.Length > 0) {
					// if non-visible element was selected, project a point on it
					Edge edge = (Edge)sceneGraph.GetGraph(vertGuids[0]);
					if (edge.IsVisible()) {
						coords = CreateVertex(currentView, mousePos, edge).Coord;
					} else {
						// A hidden edge cannot be snapped along, so one of its ends is used: End
						// when it is an intersection or section boundary, otherwise Begin.
						if (edge.End.IsIntersection() || edge.End.IsSectionBoundary()) {
							coords = edge.End.Coord;
						} else {
							coords = edge.Begin.Coord;
						}
					}
				} else {
					// otherwise, use point in plane defined by selected object
					Vertex selected = (Vertex)vertices[0];
					coords = currentView.Unproject(mousePos[0], mousePos[1]);
	
					// Keeps the original vertex's coordinate along the viewing axis. For example,
					// in a Top view with the vertex at z = 12.5, an unprojected point (3, 4, 0)
					// becomes (3, 4, 12.5). Any other projection keeps the unprojected point as it
					// is.
					switch(currentView.GetProjection()) {
						case Projection.Top		:
						case Projection.Bottom	:
							coords[2] = selected.Coord[2];
							break;
						case Projection.Left	:
						case Projection.Right	:
							coords[0] = selected.Coord[0];
							break;
						case Projection.Front	:
						case Projection.Back	:
							coords[1] = selected.Coord[1];
							break;
						default	:
							break;
					}
				}
				((Vertex)sceneGraph.GetSelection().GetGraph().First().Value).Coord = coords;
			}
		}

		//  'accept' tells if the changes should be kept. this is set by
		//	the user when he's moving objects with the mouse in the drawing window. 
		public void EndMoveLine(bool accept) {
			if (vertices.Count > 0) {
				ElementList selGraph = sceneGraph.GetSelection().GetGraph();
				Vertex selVertex = (Vertex)vertices[0];
				if (accept) {
					// acceptable, replace old vertex coordinates with new ones
					Vertex selected = (Vertex)selGraph.First().Value;
					VectorTransforms lina = VectorSpace.LinearAlgebra();
					double[] diff = lina.Sub(selected.Coord, selVertex.Coord);
					if (lina.Abs(diff) > 0) {
						selVertex.Coord = selected.Coord;

						// we need to adjust section coordinates after move
						for (int j = 0, n = selVertex.Connections.Count; j < n; j++) {
							Edge edge = selVertex.Connections[j];
							if (!edge.IsVisible()) {
								Vertex point = edge.Opposite(selVertex);
								point.Coord = lina.AddVectors(point.Coord, diff);
							}
							edge.Section.Invalidate();
						}
						sceneGraph.ValidateSections();
					}
				}
				selGraph.Clear();
				selGraph.Add(selVertex.ID, selVertex);
			}
		}


		// Load a map file into memory
		public void OpenImageFile(string path, string desc, List<int[]> colourTable) {
			// Builds a new instance from the scene defaults' base location definition, then fills
			// it from the file through OpenStation. The reader is disposed as soon as OpenStation
			// returns.
			MovingObject mo = (MovingObject)sceneGraph.GetDefaults().BaseLocationDefinition.InstanceOf();
			mo.Name = desc;
			using (StreamReader source = new StreamReader(path))
				OpenStation(mo, source, colourTable);

			// The new image starts at the origin, since a new double[3] holds zeros, and its
			// position handle is the image prefix followed by the name. The selection is then
			// replaced by this image alone.
			mo.GetSpace().SetPosition(new Vertex(new double[3]));
			mo.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + mo.Name; 
			sceneGraph.AddImage(mo);
			
			Console.WriteLine("Opened " + path);
			ClearSelection();
			sceneGraph.GetSelection().AddImage(mo);
		}


		// Select surface and make it active
		public void SelectImage(MovingObject selected, bool multipleSelect) {
			// Looks the image up in a copy of the selected images. With multipleSelect it toggles:
			// added if absent, removed if present. Otherwise the selection is reset to this image
			// unless it is already the only one selected. For example, with [A, B] selected, a
			// single click on A gives idx 0 and count 2, so the selection becomes [A].
			ArrayList single = new ArrayList(sceneGraph.GetSelection().GetImages());
			int idx = single.IndexOf(selected);
			if (multipleSelect) {
				if (idx < 0) {
					sceneGraph.GetSelection().AddImage(selected);
				} else {
					sceneGraph.GetSelection().RemoveImageAt(idx);
				}
			} else {
				// select enough if this obj is not already active
				if ((idx < 0) || (1 < single.Count)) {
					ClearSelection();
					sceneGraph.GetSelection().AddImage(selected);
				}
			}
		}


		// Remove all selected map files
		public void RemoveImages() {

			SceneGraph sg = sceneGraph.GetSelection();

			// The count is read once, then each selected image is removed from the scene before
			// the selection's own image list is emptied.
			int i = sg.GetImages().Count;
			if (i > 0) {
				for (int j = 0; j < i; j++) {

					MovingObject so = sg.GetImageAt(j);
					sceneGraph.RemoveImage(so);
				}
				sg.GetImages().Clear();
			} else {
				Console.WriteLine("An object has not been selected.");
			}
		}


		/// <summary>
		/// Starts an image drag. A selected block model takes precedence over a selected image. The
		/// press point goes into mouseTracker with zero size, and the object's current position
		/// vertex is kept in vertices so the drag can be offset from it or restored to it. When
		/// neither kind is selected, toCreate is null, and FollowMoveImage and EndMoveImage do
		/// nothing.
		/// </summary>
		public void BeginMoveImage(ViewPanel currentView, int[] mousePos) {
			SceneGraph selected = sceneGraph.GetSelection();
			if (selected.ContainsSurroundings || selected.ContainsBlockModels) {
				MovingObject mo = null;
				if (0 < selected.BlockModelCount) {
					mo = selected.GetBlockModelAt(0);
				} else {
					mo = selected.GetImageAt(0);
				}
				mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
				if (vertices == null) {
					vertices = new GraphList();
				}
				vertices.Clear();
				vertices.Add(mo.GetSpace().GetPosition());
				toCreate = mo;
			} else {
				toCreate = null;
			}
		}


		/// <summary>
		/// The new position is the stored start position plus the world-space offset between the
		/// press point and the cursor. For example, press (10,0,0), cursor (13,2,0) and start
		/// (100,50,0) give (103,52,0). A fresh Vertex is assigned each time, so the stored start
		/// vertex is not changed.
		/// </summary>
		public void FollowMoveImage(ViewPanel currentView, int[] mousePos) {
			if(toCreate != null) {
				double[] orig = currentView.Unproject(mouseTracker.X, mouseTracker.Y);
				double[] current = currentView.Unproject(mousePos[0], mousePos[1]);
				VectorTransforms lina = VectorSpace.LinearAlgebra();
				double[] v1 = lina.Sub(current, orig);
				Vertex moveOffset = new Vertex(v1);
                moveOffset.Coord = lina.AddVectors(((Vertex)vertices[0]).Coord, moveOffset.Coord);
				((MovingObject)toCreate).GetSpace().SetPosition(moveOffset);
			}
		}


		public void EndMoveImage(bool accept) {
			if(toCreate != null) {
				MovingObject mo = (MovingObject)toCreate;
				Vertex orig = (Vertex)vertices[0];
				// On accept, the handle is reapplied because the position is now a new Vertex
				// created during the drag. On reject, the original position vertex is put back.
				if (accept) {
					mo.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + mo.Name;
				} else {
					mo.GetSpace().SetPosition(orig);
				}
				vertices.Clear();
			}
		}


		public void ValidateDrawingContent() {
			sceneGraph.ValidateSectionContent();
		}


		// Clear up selection before something/nothing is selected
		public void BeginSelection(SelectionLevel type) {
			// Decides whether the current selection survives entering a selection level. SECTION
			// keeps it while it holds a section still in the scene, or any installations,
			// surroundings, block models or vehicles. GRAPH keeps it only when the first selected
			// section is no longer in the scene. POINT and OBJECT clear it only when no graph
			// elements are selected.
			SceneGraph selected = sceneGraph.GetSelection();
			switch (type) {
				case SelectionLevel.SECTION :
					if (((!selected.ContainsSections)
						 || (!sceneGraph.GetSections().Contains(selected.GetSection(0))))
						&& (!selected.ContainsInstallations)
						&& (!selected.ContainsSurroundings)
						&& (!selected.ContainsBlockModels)
						&& (!selected.ContainsVehicles))
							ClearSelection();
					break;
				case SelectionLevel.GRAPH	 : 
					if ((!selected.ContainsSections) || sceneGraph.GetSections().Contains(selected.GetSection(0)))
						ClearSelection();
					break;
				case SelectionLevel.POINT	 : 
					if (selected.GetGraph().Count <= 0)
						ClearSelection();
					break;
				case SelectionLevel.OBJECT	 : 
					if (selected.GetGraph().Count <= 0)
						ClearSelection();
					break;
				default						 : 
					break;
			}
		}


		public void SelectSubsection(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll) {
			List<Section> localSections = new List<Section>();
			// Only the segments of visible sections that are segmented can be picked. With no such
			// section, the method returns without touching the selection.
			for (int i = 0, n = sceneGraph.SectionCount; i < n; i++) {
				Section sect = sceneGraph.GetSection(i);
				if	((sect.Visible)	&&
					 (sect is SegmentedSection)	&&
					 (((SegmentedSection)sect).IsSegmented())) {
					localSections.AddRange(((SegmentedSection)sect).GetSegments());
				}
			}

			if (localSections.Count > 0) {
				SceneElement[] segments = currentView.SelectSceneElements(mousePos[0], mousePos[1], localSections);
				if (segments.Length > 0) {
					if (selectAll) {
						// With fullyWithin set, the segment hits are filtered against the graph
						// elements under the cursor before they are all selected. Without
						// selectAll, only the first segment hit is selected.
						if (fullyWithin) {
							Guid[] edges = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
							segments = FilterPartialHits(segments, sceneGraph.GetGraph(edges));
						}
						SelectSection(segments, multipleSelect);
					} else {
						SectionSelect((Section)segments[0], multipleSelect);
					}
				} else if (!multipleSelect) {
					ClearSelection();
				}
			}
		}


		/// <summary>
		/// Objects, images and block models get both VisibleByUser and Visible set, but sections
		/// get only VisibleByUser. VisualChange then flags the scene for redraw.
		/// </summary>
		public void SetAllElementsVisible() {
			SetAllSectionsVisible();
			int j = sceneGraph.ObjectCount;
			for (int i = 0; i < j; i++) {
				sceneGraph.GetObject(i).VisibleByUser = true;
				sceneGraph.GetObject(i).Visible = true;
			}
			j = sceneGraph.GetImages().Count;
			for (int i = 0; i < j; i++) {
				sceneGraph.GetImageAt(i).VisibleByUser = true;
				sceneGraph.GetImageAt(i).Visible = true;
			}
			j = sceneGraph.BlockModelCount;
			for (int i = 0; i < j; i++) {
				sceneGraph.GetBlockModelAt(i).VisibleByUser = true;
				sceneGraph.GetBlockModelAt(i).Visible = true;
			}
			sceneGraph.VisualChange = true;
		}

		public void SetAllSectionsVisible() {
			int n = sceneGraph.SectionCount;
			for (int i = 0; i < n; i++) {
				sceneGraph.GetSection(i).VisibleByUser = true;
			}
		}


		// Select all sections
		public void SelectAllSections() {

			ClearSelection();

			SceneGraph selected = sceneGraph.GetSelection();
			for (int i = 0, n = sceneGraph.SectionCount; i < n; i++) {
				selected.AddSection(sceneGraph.GetSection(i));
			}
		}


		/// <summary>
		/// When sections are preselected, the first one becomes toCreate and is wrapped in a
		/// MovingObject that shares its graph. That proxy is the selection's first object, which
		/// FollowMoveSection later positions.
		/// </summary>
		public void BeginMove(bool preSelected) {
			SceneGraph selected = sceneGraph.GetSelection();
			if (preSelected && (selected.ContainsSections)) {
				Section sect = selected.GetSection(0);
				toCreate = sect;
				MovingObject obj = new MovingObject(sect.Name);
				obj.SetGraph(sect.GetGraph());
				selected.AddObject(obj);
			} else {
				toCreate = null;
			}
		}


		/// <summary>
		/// Requires a selected section. It also stores the press point in mouseTracker, which
		/// FollowMoveSection measures against.
		/// </summary>
		public void BeginMoveSection(ViewPanel currentView, int[] mousePos) {
			SceneGraph selected = sceneGraph.GetSelection();
			Section sect = selected.GetSection(0);
			toCreate = sect;
			mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
			MovingObject obj = new MovingObject(sect.Name);
			obj.SetGraph(sect.GetGraph());
			selected.AddObject(obj);
		}


		/// <summary>
		/// mouseTracker's width and height hold the pixel delta, for example press (100,100) and
		/// cursor (130,90) give 30 and -10. The proxy's position is the world-space offset, not an
		/// absolute location.
		/// </summary>
		public void FollowMoveSection(ViewPanel currentView, int[] mousePos) {
			mouseTracker.Width  = mousePos[0] - mouseTracker.X;
			mouseTracker.Height = mousePos[1] - mouseTracker.Y;
			VectorTransforms lina = VectorSpace.LinearAlgebra();
			double[] orig = currentView.Unproject(mouseTracker.X, mouseTracker.Y);
			double[] current = currentView.Unproject(mousePos[0], mousePos[1]);
			Vertex newCoord = new Vertex(lina.Sub(current, orig));

			sceneGraph.GetSelection().GetObject(0).GetSpace().SetPosition(newCoord);
		}


		/// <summary>
		/// A Section that is not a MovingObject is undone as a section move, and a MovingObject as
		/// a station move.
		/// </summary>
		public void UndoMove() {
			if(toCreate!=null && toCreate is Section && !(toCreate is MovingObject)) {
				UndoMoveSection();
			}
			if(toCreate!=null && toCreate is MovingObject) {
				UndoMoveStation();
			}
		}


		/// <summary>
		/// Negates the stored offset in place and shifts the section back. For example, (4,-2,0)
		/// becomes (-4,2,0). This relies on moveSectionOffset having been set by an accepted
		/// EndMoveSection.
		/// </summary>
		public void UndoMoveSection() {
			Section sect = (Section)toCreate;
			Detach(sect, true);
			for(int i = 0; i < 3; i++) {
				moveSectionOffset.Coord[i]*=-1;
			}
			sect.Shift(moveSectionOffset.Coord);
			toCreate = null;
		}


		/// <summary>
		/// On accept, the section is detached and shifted by the proxy's final offset, and toCreate
		/// is kept so UndoMove can reverse it. On reject, toCreate is cleared. Either way, clearing
		/// the selection drops the proxy.
		/// </summary>
		public void EndMoveSection(bool accept) {
			Section sect = (Section)toCreate;
			if (accept) {
				Detach(sect, true);
				MovingObject obj = sceneGraph.GetSelection().GetObject(0);
				moveSectionOffset = obj.GetSpace().GetPosition();
				sect.Shift(moveSectionOffset.Coord);
				sceneGraph.ContentChanged(true);
			} else {
				toCreate = null;
			}
			ClearSelection();
		}


		/// <summary>
		/// Among the visible vertices under the cursor, the first one already in vertices wins, and
		/// its Weight is set to its index there. Otherwise the first hit is used with Weight -1.
		/// The choice replaces an ElementList selection or is appended to an ArrayList one.
		/// </summary>
		public void SelectBoundary(ViewPanel currentView, int[] mousePos) {
			Guid[] vertGuids = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
			Graph[] visVertices = GetVertices(vertGuids);
			int visVerticesLength = visVertices.Length;
			if (visVerticesLength > 0) {
				Vertex markV = null;
				int idx = -1;
				for (int i = 0; (i < visVerticesLength)  &&  (idx < 0); i++) {
					idx = vertices.IndexOf(visVertices[i]);
				}
				if (idx < 0) {
					markV = (Vertex)visVertices[0];
					markV.Weight = -1;
				} else {
					markV = (Vertex)vertices[idx];
					markV.Weight = idx;
				}
				Object list = sceneGraph.GetSelection().GetGraph();
				if (list is ElementList) {
					// the clicked point alone is the start point, as a point checked in the list is
					((ElementList)list).Clear();
					((ElementList)list).Add(markV.ID, markV);
				} else {
					((ArrayList)list).Add(markV);
				}
			}
		}


		// Remove all duplicate lines from the drawing
		public void RemoveAngles() {
			// Uses a 5 degree cutoff over the whole scene graph.
			RemoveAngles(5, sceneGraph.GetGraph());
		}

		/// <summary>
		/// For each vertex, builds direction vectors toward the next vertex along each connection
		/// and compares every pair. Connections already marked are skipped, and so are those whose
		/// next vertex is the vertex itself. A hidden connection is replaced by the edge that
		/// reaches the same next vertex.
		/// </summary>
		public void RemoveAngles(double cutoffAngle, ElementList points) {
			GraphIterator iter = new GraphIterator();
			VectorTransforms lina = VectorSpace.LinearAlgebra();

			GraphList completed = new GraphList();
			foreach(KeyValuePair<Guid,Graph> kvpp in points) {
				if (kvpp.Value is Vertex) {
					Vertex oint = (Vertex)kvpp.Value;
					int n = oint.Connections.Count;
					double[][] cc = new double[n][];
					Edge[] conns = new Edge[n];
					for(int i = 0; i < n; i++) {
						Edge conn = oint.Connections[i];
						Vertex that = iter.NextVertex(oint, conn);
						if (that != oint) {
							if (!conn.IsVisible()) {
								conn = conn.Opposite(oint).ConnectionTo(that);
							}
							if (!completed.ContainsKey(conn.ID)) {
								cc[i] = lina.Sub(that.Coord, oint.Coord);
								conns[i] = conn;
								for (int j = 0; j < i; j++) {
									if (cc[j] != null) {
										double alpha = lina.Degree(lina.Angle(cc[j], cc[i]));
										if (alpha < cutoffAngle) {
											Console.WriteLine("At point " + oint.Handle + ": " + alpha.ToString() + 
															  " degree angle between " + conns[j].Handle + 
															  " and " + conns[i].Handle);
											sceneGraph.GetSelection().AddGraph(oint);
											// Picks which edge of a near-parallel pair to remove.
											// conns[j] goes if it touches an endpoint, or, when
											// that is not an endpoint, if its two ends have fewer
											// connections in total. For example, 2+3 against 3+3
											// removes conns[j]. Otherwise conns[i] goes, and
											// setting j to i ends its comparisons.
											if (conns[j].Begin.IsEndpoint() || conns[j].End.IsEndpoint() ||
											    ((!that.IsEndpoint()) && (((conns[j].Begin.Connections.Count + conns[j].End.Connections.Count) <
									            (conns[i].Begin.Connections.Count + conns[i].End.Connections.Count))))) {
												conn = conns[j];
												// Nulling the direction keeps a marked edge out of
												// any later comparison at this vertex.
												cc[j] = null;
											} else {
												conn = conns[i];
												cc[i] = null;
												j = i;
											}
											Console.WriteLine("    marked " + conn.Handle + " for removal");
											completed.Add(conn);
											sceneGraph.GetSelection().AddGraph(conn);
										}
									}
								}
							}
						}
					}
				}
			}
			if (0 < completed.Count) {
				// Each marked edge is reattached at both ends against the marked list, then
				// removed from its section and the scene before one final validation.
				for(int i = 0; i < completed.Count; i++) {
					Edge conn = (Edge)completed[i];
					Console.WriteLine("Removing new: " + conn.Handle);
					Console.WriteLine("            : " + conn.AbsoluteLength + " meters");
					Console.WriteLine("            : " + conn.Begin.Handle + " (" + conn.Begin.Connections.Count + ") -> " + 
									  conn.End.Handle + " (" + conn.End.Connections.Count + ")");
					ReAttach(conn.Begin, completed);
					ReAttach(conn.End, completed);
					conn.Section.RemoveGraphElement(conn);
					sceneGraph.RemoveGraph(conn);
				}
				sceneGraph.ValidateSections();
				sceneGraph.ValidateObjects();
				Console.WriteLine("Removed " + completed.Count + " duplicate lines from the drawing");
			} else {
				Console.WriteLine("No duplicate lines found in the drawing");
			}
		}

		/// <summary>
		/// Temporarily links each gap edge into its endpoints' connection lists, splits the edge at
		/// any sectionless gap endpoint into two hidden edges, runs CalculateFragments, and then
		/// undoes these graph changes. It returns the fragments found.
		/// </summary>
		public List<SectionData> RecalculateFragmentsWithConnectedGaps(List<Edge> connectedGaps, bool oldAttachFunction) {
			List<SectionData> newSections = null;

			bool fragmentationFound = true;


			Edge[] beginners = new Edge[connectedGaps.Count];
			Edge[] closers = new Edge[connectedGaps.Count];

			for (int i = 0; i < connectedGaps.Count; i++) {
				Edge connectedGap = connectedGaps[i];
				connectedGap.Begin.Connections.Add(connectedGap);
				connectedGap.End.Connections.Add(connectedGap);
				Vertex commonPoint = null;
				// A sectionless endpoint loses its first existing connection, which is kept in
				// beginners or closers. Two edges, from that connection's Begin to the point and
				// from the point to its End, take its place for the fragment calculation.
				if (connectedGap.Begin.Section == null) {
					commonPoint = connectedGap.Begin;
					Edge connectedGapNewConnection = commonPoint.Connections[0];
					commonPoint.Connections.RemoveAt(0);

					beginners[i] = connectedGapNewConnection;
					Edge begining = new Edge(connectedGapNewConnection.Begin, commonPoint);
					begining.Begin.Connections.Add(begining);
					begining.End.Connections.Add(begining);
					Edge closing = new Edge(commonPoint, connectedGapNewConnection.End);
					closing.Begin.Connections.Add(closing);
					closing.End.Connections.Add(closing);


					if (!fragmentationFound) {
						connectedGapNewConnection.Open();
						begining.Begin.Connections.Remove(connectedGapNewConnection);
						closing.End.Connections.Remove(connectedGapNewConnection);
					} else {
						begining.SetVisible(false);
						closing.SetVisible(false);
					}

				}
				if (connectedGap.End.Section == null) {
					commonPoint = connectedGap.End;
					Edge connectedGapNewConnection = commonPoint.Connections[0];
					commonPoint.Connections.RemoveAt(0);

					closers[i] = connectedGapNewConnection;

					Edge begining = new Edge(connectedGapNewConnection.Begin, commonPoint);
					begining.Begin.Connections.Add(begining);
					begining.End.Connections.Add(begining);
					Edge closing = new Edge(commonPoint, connectedGapNewConnection.End);
					closing.Begin.Connections.Add(closing);
					closing.End.Connections.Add(closing);


					if (!fragmentationFound) {
						connectedGapNewConnection.Open();
						begining.Begin.Connections.Remove(connectedGapNewConnection);
						closing.End.Connections.Remove(connectedGapNewConnection);
					} else {
						begining.SetVisible(false);
						closing.SetVisible(false);
					}
				}
			}

			// The selected sections are cleared before fragments are calculated.
			sceneGraph.GetSelection().GetSections().Clear();
			newSections = CalculateFragments(false);
			for (int i = 0; i < connectedGaps.Count; i++) {
				Edge connectedGap = connectedGaps[i];
				connectedGap.Begin.Connections.Remove(connectedGap);
				connectedGap.End.Connections.Remove(connectedGap);

				Vertex commonPoint = null;
				if (connectedGap.Begin.Section == null) {
					commonPoint = connectedGap.Begin;
					Edge beginner = beginners[i];

					// ConnectionTo finds the temporary split edges, which are removed from the
					// original edge's endpoints. The common point's connections are then reset to
					// the original edge alone.
					beginner.Begin.Connections.Remove(beginner.Begin.ConnectionTo(commonPoint));
					beginner.End.Connections.Remove(beginner.End.ConnectionTo(commonPoint));

					commonPoint.Connections.Clear();
					commonPoint.Connections.Add(beginner);

					if (!fragmentationFound) {
						beginner.Close();
						if (!beginner.Begin.Connections.Contains(beginner))
							beginner.Begin.Connections.Add(beginner);
						if (!beginner.End.Connections.Contains(beginner))
							beginner.End.Connections.Add(beginner);
					}
				}
				if (connectedGap.End.Section == null) {
					commonPoint = connectedGap.End;
					Edge closer = closers[i];

					closer.Begin.Connections.Remove(closer.Begin.ConnectionTo(commonPoint));
					closer.End.Connections.Remove(closer.End.ConnectionTo(commonPoint));

					commonPoint.Connections.Clear();
					commonPoint.Connections.Add(closer);

					if (!fragmentationFound) {
						closer.Close();
						if (!closer.Begin.Connections.Contains(closer))
							closer.Begin.Connections.Add(closer);
						if (!closer.End.Connections.Contains(closer))
							closer.End.Connections.Add(closer);
					}
				}
			}

			// With oldAttachFunction, the gap edges are made visible after restoration.
			if (oldAttachFunction) {
				for (int i = 0; i < connectedGaps.Count; i++) {
					connectedGaps[i].SetVisible(true);
				}
			}



			return newSections;
		}
	}
}
