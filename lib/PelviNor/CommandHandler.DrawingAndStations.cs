/*
 * Handles the interactive editing commands of the scene: placing and moving stations on graph
 * vertices, drawing polylines into new sections, zooming, rotating and panning a view, rubber-band
 * selection, joining loose vertices and edges into the mesh, and a few counting and path reports.
 * The methods share state through fields: toCreate holds the object being inserted or moved,
 * vertices collects picked or computed vertices between calls, and mouseTracker keeps the press
 * point in X/Y and the drag offset from it in Width/Height. Most commands come in Begin, Follow
 * and End (or Cancel) steps that must be called in that order. The drag handlers call
 * currentView.PopMatrix first, so PushMatrix must have been called when the drag began.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;

namespace PelviNor
{
  public partial class CommandHandler {

    /// <summary>
    /// A negative type clears toCreate, so no object is inserted; any other value takes the
    /// matching default object from the scene. BeginBoundary runs in both cases before toCreate
    /// changes.
    /// </summary>
    public void BeginInsertStation(int type)
    {
      BeginBoundary();
      if (type < 0)
      {
        toCreate = null;
      }
      else
      {
        toCreate = sceneGraph.GetDefaults().GetObject(type);
        System.Console.WriteLine("The object type " + toCreate.Name + " selected.");
      }
    }

    public void FollowInsertStation()
    {
      // Only objects with several positions collect vertices here. Each pick toggles the picked
      // vertex in vertices: a vertex not yet in the list is added, and one already in it is
      // removed. With detailedSectioning, an added vertex that has no section breaks its line, and
      // a removed vertex has its line restored.
      if (((MovingObject) toCreate).IsMultiplePositionObject())
      {
        Vertex point = GetVertex(GetSelection());
        if (point != null)
        {
          int index;

          index = vertices.IndexOf(point);
          if (index < 0)
          {
            vertices.Add(point);
            if (detailedSectioning && (point.Section == null))
            {
              BreakLineAt(point);
            }
          }
          else
          {
            vertices.RemoveAt(index);
            if (detailedSectioning)
            {
              RestoreLineAt(point);
            }
          }
        }
      }
    }

    public void CancelInsertStation()
    {
      ClearSelection();
    }

    /// <summary>
    /// Multi-position objects get one instance placed at all collected vertices. If none were
    /// collected, nothing is added, but every section is still validated when detailedSectioning is
    /// on. Single-position objects are placed at the picked vertex, and in that branch toCreate is
    /// treated as a Section.
    /// </summary>
    public void EndInsertStation()
    {
      if (((MovingObject) toCreate).IsMultiplePositionObject())
      {
        int count;

        count = vertices.Count;
        if (count > 0)
        {
          MovingObject instance;

          instance = (MovingObject) toCreate.InstanceOf();
          instance.SetPosition(vertices);
          sceneGraph.AddObject(instance);
          BeginBoundary();
        }
        if (detailedSectioning)
        {
          int i;

          count = sceneGraph.SectionCount;
          for (i = 0; i < count; i++)
          {
            sceneGraph.GetSection(i).Validate();
          }
        }
      }
      else 
      {
        Vertex point;

        point = GetVertex(GetSelection());
        if (point != null)
        {
          MovingObject instance;

          // A template without a graph gets a default star: a centre vertex at the origin joined
          // by four edges to (10,10,0), (-10,10,0), (-10,-10,0) and (10,-10,0). That makes 5
          // vertices and 4 edges spanning a 20 by 20 square in the z = 0 plane.
          if (((Section) toCreate).GetGraph() == null)
          {
            GraphList graph;
            Vertex v1, v2;
            Edge conn;

            graph = new GraphList();
            v1 = new Vertex(0, 0, 0);
            graph.Add(v1);
            v2 = new Vertex(10, 10, 0);
            graph.Add(v2);
            conn = new Edge(v1, v2);
            graph.Add(conn);
            v2 = new Vertex(-10, 10, 0);
            graph.Add(v2);
            conn = new Edge(v1, v2);
            graph.Add(conn);
            v2 = new Vertex(-10, -10, 0);
            graph.Add(v2);
            conn = new Edge(v1, v2);
            graph.Add(conn);
            v2 = new Vertex(10, -10, 0);
            graph.Add(v2);
            conn = new Edge(v1, v2);
            graph.Add(conn);

            ((Section) toCreate).SetGraph(graph);
          }
          ((Section) toCreate).ResetBeforeSave();
          instance = (MovingObject) toCreate.InstanceOf();
          // The instance is moved to the picked vertex before PositionStation, because
          // PositionStation works from the instance's current position.
          instance.GetSpace().SetPosition(point);
          PositionStation(instance);

          sceneGraph.AddObject(instance);

          sceneGraph.ValidateSections();
          BeginBoundary();
        }
      }
    }

    /// <summary>
    /// Does nothing when no vertex is picked. Otherwise it splits the line at a picked vertex that
    /// has no section (only with detailedSectioning), then validates sections and clears the
    /// selection.
    /// </summary>
    public void EndInsertPoint()
    {
      Vertex point;

      point = GetVertex(GetSelection());
      if (point != null)
      {
        if (detailedSectioning && (point.Section == null))
        {
          BreakLineAt(point);
        }
        sceneGraph.ValidateSections();
        ClearSelection();
      }
    }

    /// <summary>
    /// With a mouse position, the zoom runs between two opposite translations by the mouse's offset
    /// from the centre of the client area, so the mouse point rather than the centre decides where
    /// the zoom applies. Example: an 800 by 600 view with the mouse at (500, 200) gives dx = 100
    /// and dy = -100, so the scene is translated by (-100, 100), zoomed, then translated by (100,
    /// -100). Each translation is ended at once.
    /// </summary>
    public void ZoomBy(ViewPanel currentView, int[] mousePos, float stride)
    {
      if (mousePos == null)
      {
        currentView.ZoomBy(stride);
      }
      else
      {
        int dx, dy;

        dx = (mousePos[0] - currentView.ClientSize.Width / 2);
        dy = (mousePos[1] - currentView.ClientSize.Height / 2);

        currentView.TranslateScene(-dx, -dy);
        currentView.EndTranslateScene();

        currentView.ZoomBy(stride);

        currentView.TranslateScene(dx, dy);
        currentView.EndTranslateScene();
      }
    }

    /// <summary>
    /// The last edge of the selection is the segment following the mouse. Once it has distinct
    /// ends, a new zero-length edge is started at its end, so the polyline continues from there.
    /// While begin and end still compare equal nothing is added, which stops repeated calls from
    /// stacking empty segments.
    /// </summary>
    public void FollowPolyLine()
    {
      Edge seg;
      Vertex v;

      seg = (Edge) sceneGraph.GetSelection().GetGraph().Last().Value;
      if (!seg.Begin.Equals(seg.End))
      {
        v = seg.End;
        seg = new Edge(v, v);
        sceneGraph.GetSelection().AddGraph(seg);
      }
    }

    public void EndPolyLine()
    {
      ElementList selection;
      int count;

      selection = sceneGraph.GetSelection().GetGraph();
      // The last edge is the segment still following the mouse, so it is left out. If only that
      // edge exists, count is 0 and no section is made.
      count = selection.Count - 1;
      if (count > 0)
      {
        Section sect;

        sect = CreateSection();
        // A closed line of at least two real edges reuses the trailing slot for a closing edge
        // from the last end back to the first begin. Example: 4 entries (3 drawn + 1 trailing)
        // give count 3, selection[3] becomes Edge(end of [2], begin of [0]) and count becomes 4.
        if (closed && (count > 1))
        {
          Vertex v1, v2;

          v1 = ((Edge) selection[0]).Begin;
          v2 = ((Edge) selection[count - 1]).End;
          selection[count] = new Edge(v2, v1);
          count++;
        }

        int i;

        for (i = 0; i < count; i++)
        {
          Edge conn;

          conn = (Edge) selection[i];
          // Each edge is registered with both of its end vertices before it joins the section and
          // the scene graph, so the vertices' Connections lists match the edges that were added.
          conn.Begin.Connections.Add(conn);
          conn.End.Connections.Add(conn);
          sect.AddGraphElement(conn);
          sceneGraph.AddGraphElement(conn);
        }
        sect.InvalidateBoundary();
        sect.Validate();
        sceneGraph.AddSection(sect);
        sceneGraph.ValidateSections();
      }
      // The selection is cleared whether or not a section was created.
      sceneGraph.GetSelection().Clear();
    }

    // actions

    public void RenameSection(string newName)
    {
      List<Section> selList;
      int count;

      // Every selected section gets the same name. With no section selected, only a console
      // message is written.
      selList = sceneGraph.GetSelection().GetSections();
      count = selList.Count;
      if (count > 0)
      {
        int i;

        for (i = 0; i < count; i++)
        {
          selList[i].Name = newName;
        }
      }
      else
      {
        System.Console.WriteLine("A section has not been selected");
      }
    }

    public void PushMatrix(ViewPanel currentView, int[] mousePos)
    {
      currentView.PushMatrix();
      // Records the press point with zero size. The Follow handlers set Width and Height to the
      // total drag from this point, not to the step since their last call.
      mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
    }

    public void PopMatrix(ViewPanel currentView)
    {
      currentView.PopMatrix();
    }

    public void FollowRotate(ViewPanel currentView, int[] mousePos)
    {
      currentView.PopMatrix();

      mouseTracker.Width = mousePos[0] - mouseTracker.X;
      mouseTracker.Height = mousePos[1] - mouseTracker.Y;

      // A drag that is back at the press point applies no rotation. Under constrained orbit, when
      // a tool handles ROTATE_EYE, that tool rotates the view with the whole drag rectangle;
      // otherwise the scene is rotated by the x and y drag.
      if ((mouseTracker.Width != 0) || (mouseTracker.Height != 0))
      {
        if (RotationTool.ConstrainedOrbit && MiningTool.IsHandled(CommandsAndStates.ROTATE_EYE))
        {
          RotationTool tool;
          tool = (RotationTool) MiningTool.CommandHandlerFor(CommandsAndStates.ROTATE_EYE, null);
          tool.RotateView(currentView, mouseTracker);
        }
        else
        {
          currentView.RotateScene(mouseTracker.Width, mouseTracker.Height);
        }
      }
    }

    public void FollowRotatePlane(ViewPanel currentView, int[] mousePos)
    {
      currentView.PopMatrix();

      mouseTracker.Width = mousePos[0] - mouseTracker.X;
      mouseTracker.Height = mousePos[1] - mouseTracker.Y;

      // Here the drag offset only gates the rotation. The amount is the angle of the current mouse
      // point in the view minus the angle field, applied about the Z axis.
      if ((mouseTracker.Width != 0) || (mouseTracker.Height != 0))
      {
        int x, y;
        double deltaAngle;

        x = mousePos[0];
        y = mousePos[1];
        deltaAngle = currentView.AngleOf(x, y) - angle;
        currentView.Rotate(deltaAngle, VectorSpace.ZAxis);
      }
    }

    public void FollowTranslate(ViewPanel currentView, int[] mousePos)
    {
      currentView.PopMatrix();

      mouseTracker.Width = mousePos[0] - mouseTracker.X;
      mouseTracker.Height = mousePos[1] - mouseTracker.Y;

      // Translates by the total offset from the press point; a zero offset skips the translation.
      if ((mouseTracker.Width != 0) || (mouseTracker.Height != 0))
      {
        currentView.TranslateScene(mouseTracker.Width, mouseTracker.Height);
      }
    }

    public void EndTranslate(ViewPanel currentView, int[] mousePos)
    {
      currentView.PopMatrix();
      currentView.EndTranslateScene();
    }

    // The routine tries to find vertices and edges that are not connected closely enough
    // to keep them together and keep the mesh integrity.
    public void Attach()
    {
      double allowance;
      double extra;

      // The horizontal and vertical tolerances are read once and used for every distance test
      // below. A negative horizontal tolerance skips the whole routine.
      allowance = Coordinate.Tolerance;
      extra = Coordinate.VerticalTolerance;
      if (!(allowance < 0))
      {
        VectorTransforms alg;
        alg = VectorSpace.LinearAlgebra();

        BeginBoundary();

        ElementList graph;

        int count, j, overCount;

        Vertex[] ends;

        graph = sceneGraph.GetGraph();
        // The progress display has two groups: the first phase joins vertices and the second
        // merges intersections.
        ProgressClass watch = new ProgressClass(new string[] { "Attaching " + graph.Count + " points", "Validating intersections"});
        watch.Maximum = 1;
        watch.SetProgressValue(0);
        ends = SortedVertexArray(graph).ToArray();
        count = ends.Length;
        overCount = 0;
        watch.Maximum = count;

        long updateCount = 0;
        long updateWatch = 0;
        // Progress is updated about a hundred times rather than on every vertex: updateCount =
        // updateWatch*count/100. Example: count 5000 updates at ii = 0, 50, 100 and so on. The
        // values are long so the product cannot overflow int.
        for (var ii = 0; ii < count; ii++)
        {
          if (ii >= updateCount)
          {
            watch.SetProgressValue(ii);
            updateWatch++;
            updateCount = updateWatch*count/100;
          }
          Vertex end;
          end = ends[ii];
          // Only vertices for which Open() returns true are processed, and each is closed once it
          // has been handled. Each pair is tested once, because j starts after ii.
          if (end.Open())
          {
            for (j = ii + 1; j < count; j++)
            {
              Vertex otherend;
              otherend = ends[j];
              if (otherend.Open())
              {
                otherend.Close();
                // For vertices that are already connected, the other end is reopened only when
                // that connection is not visible. Unconnected vertices within both tolerances get
                // a new connecting edge.
                if (end.ConnectsTo(otherend))
                {
                  if (!(end.ConnectionTo(otherend)).IsVisible())
                    otherend.Open();
                }
                else 
                {
                  if (end.CloserThan(allowance, extra, otherend))
                  {
                    // need to extend the surface as well
                    sceneGraph.InvalidateSectionAt(end);
                    Edge newConn;
                    newConn = CreateConnection(end, otherend);
                    overCount++;
                    // The new edge goes into the section of otherend's first connection and into
                    // the scene graph only when that connection exists and has a section.
                    if ((otherend.Connections != null) && (otherend.Connections.Count > 0)
                      && (otherend.Connections[0].Section != null))
                    {
                      otherend.Connections[0].Section.AddGraphElement(newConn);
                      sceneGraph.AddGraph(newConn);
                    }
                    otherend.Open();
                  }
                }
              }
            }
            // With detailedSectioning, end is also projected onto every visible edge it is not
            // connected to and lies within tolerance of. Each projection that is not null becomes
            // a new vertex on that edge, collected in vertices.
            if (detailedSectioning)
            {
              for (j = 0; j < graph.Count; j++)
              {
                if (graph[j] is Edge)
                {
                  Edge otherline;
                  double[] project;
                  
                  otherline = (Edge)graph[j];
                  if (otherline.IsVisible() && !end.ConnectsTo(otherline) && end.CloserThan(allowance, otherline))
                  {
                    project = alg.Project(end.Coord, otherline.Begin.Coord, otherline.End.Coord);
                    if (project != null)
                    {
                      vertices.Add(CreateVertex(project, otherline));
                    }
                  }
                }
              }
              // Each collected vertex splits its line and is joined to end. The new edge always
              // enters the scene graph, but it joins a section only if end's first connection has
              // one.
              for (j = 0; j < vertices.Count; j++)
              {
                Vertex intersect;
                intersect = (Vertex) vertices[j];
                BreakLineAt(intersect);

                Edge newConn;
                newConn = CreateConnection(intersect, end);
                overCount++;
                if ((end.Connections != null) && (end.Connections.Count > 0) && (end.Connections[0].Section != null))
                {
                  end.Connections[0].Section.AddGraphElement(newConn);
                }
                sceneGraph.AddGraph(newConn);

                int i;
                // Invisible edges of end that have a section are moved from end onto the new
                // intersection vertex. The index is stepped back so the same slot is checked again
                // after an edge has been moved off end.
                for (i = 0; i < end.Connections.Count - 1; i++)
                {
                  Edge e = end.Connections[i];
                  if (!e.IsVisible() && e.Section != null)
                  {
                    Section sect = e.Section;
                    sect.RemoveGraphElement(e);
                    e.Replace(end, intersect);
                    sect.AddGraphElement(e);
                    i--;
                  }
                }
              }
              // Emptied so the projections of one end are never applied to the next.
              vertices.Clear();
            }
          }
          end.Close();
        }
        System.Console.WriteLine("Used " + overCount + " connectors to attach loose ends within " + allowance +
                                 " meters.");
        watch.StartNextGroup(1);
        watch.SetProgressValue(0);
        // check intersections and remove detached edges
        ends = SortedVertexArray(graph).ToArray();
        count = ends.Length;
        watch.Maximum = count;
        overCount = 0;
        for (var ii = 0; ii < count; ii++)
        {
          watch.SetProgressValue(ii);
          Vertex end;
          end = ends[ii];
          // An open intersection is merged with each intersection it reaches through an invisible
          // edge. Connections are walked from the last to the first, so removals behind the index
          // do not shift entries still to be visited.
          if (end.Open() && end.IsIntersection())
          {
            for (j = end.Connections.Count - 1; j >= 0; j--)
            {
              Edge otherline;
              Vertex otherend;
              
              otherline = end.Connections[j];
              if (otherline.IsVisible())
                continue;
              otherend = otherline.Opposite(end);
              if (!otherend.IsIntersection())
                continue;
              for (int mm = otherend.Connections.Count - 1; mm >= 0; mm--)
              {
                Edge twoline;
                twoline = otherend.Connections[mm];
                if (twoline == otherline)
                  continue;
                if (twoline.Section != null)
                {
                  Section sect = twoline.Section;
                  sect.RemoveGraphElement(twoline);
                  // The other edges of otherend are moved onto end. An edge whose Replace returns
                  // false is taken out of the scene graph instead of going back into its section.
                  if (twoline.Replace(otherend, end))
                  {
                    sect.AddGraphElement(twoline);
                  }
                  else
                  {
                    sceneGraph.RemoveGraph(twoline);
                  }
                }
              }
              if (otherline.Section != null)
              {
                otherline.Section.RemoveGraphElement(otherline);
              }
              // The invisible edge between the two intersections is removed. Each merge joins two
              // vertices, hence 2*overCount in the message: 3 merges report 6 vertices and 3
              // intersections.
              sceneGraph.RemoveGraph(otherline);
              otherend.Open();
              overCount++;
            }
          }
          end.Close();
        }
        System.Console.WriteLine("Merged " + 2*overCount + " connected vertices to create " + overCount +
                                 " larger intersections.");
        watch.Close();
      }
    }

    public void AttachWithTasks(double tolerance)
    {
    }

    public void MarkPath()
    {
      SceneGraph selection;

      // Works in two clicks. With vertices empty, the picked vertex becomes the start. After that,
      // each pick computes the shortest route from vertices[0] and replaces the selection with it.
      // The start stays in vertices, so later picks also route from it.
      if (vertices.Count > 0)
      {
        Vertex point;

        point = GetVertex(GetSelection());
        if (point != null)
        {
          Route newRoute;

          System.Console.WriteLine("end path at: " + point.Handle);
          newRoute = Route.ShortestPath((Vertex) vertices[0], point);
          if (newRoute != null)
          {
            System.Console.WriteLine("length of route: " + newRoute.Length + " (" + (newRoute.Path.Length/2) +
                                     " parts)");
            selection = sceneGraph.GetSelection();
            selection.Clear();
            selection.AddGraph(newRoute.Path);
          }
          else
          {
            System.Console.WriteLine("no route found");
          }
        }
      }
      else
      {
        Vertex point;

        point = GetVertex(GetSelection());
        if (point != null)
        {
          System.Console.WriteLine("begin path at: " + point.Handle);
          vertices.Add(point);
        }
      }
    }

    public void TotalLines()
    {
      int count;

      count = 0;
      ElementList selection;

      selection = sceneGraph.GetGraph();
      // i takes the element count once, before the loop starts; only Edge elements are counted.
      for (int i = selection.Count, j = 0; j < i; j++)
        if (selection[j] is Edge)
          count++;
      System.Console.WriteLine("Total number of lines: " + count);
    }

    public void TotalVertices()
    {
      int count;

      count = 0;
      ElementList selection;

      selection = sceneGraph.GetGraph();
      // Same scan as TotalLines, counting Vertex elements.
      for (int i = selection.Count, j = 0; j < i; j++)
        if (selection[j] is Vertex)
          count++;
      System.Console.WriteLine("Total number of vertices: " + count);
    }

    public void DisjointLines()
    {
      int count;
      ElementList selection;
      int j, i;

      count = 0;
      selection = sceneGraph.GetGraph();
      i = selection.Count;
      GraphIterator opener = GraphIterator.DepthFirstSearch();
      for (j = 0; j < i; j++)
      {
        Graph line = selection[j];
        // A new group is counted for each element that is still open when reached. The depth-first
        // run from that element is relied on to close everything it reaches, so each connected
        // group counts once.
        if (line.Open())
        {
          count++;
          opener.Open(line);
          opener.RunQuiet();
        }
      }
      opener.Close();
      System.Console.WriteLine("number of disjoint lines: " + count);
    }

    public void ResetScene()
    {
      sceneGraph.Clear();
      ClearSelection();
    }

    public void OpenFile(string path, float unit, List<int[]> colourTable, ProgressClass progressStatus)
    {
      Section rebaser;

      rebaser = ReadFile(path, colourTable, null, progressStatus);
      // A file that yields an empty section opens nothing.
      if (!rebaser.IsEmpty())
      {
        OpenFile(rebaser, unit, path, false);
      }
    }

    public void BeginMoveStation()
    {
      SceneGraph sel;
      MovingObject inst;

      sel = sceneGraph.GetSelection();
      // The first object of a selection with installations becomes toCreate. For a single-position
      // object, its current position is kept as vertices[0], which EndMoveStation later uses as
      // the old position.
      if (sel.ContainsInstallations)
      {
        inst = sel.GetObject(0);
        if (!inst.IsMultiplePositionObject())
        {
          BeginBoundary();
          vertices.Add(inst.GetSpace().GetPosition());
          sel.AddObject(inst);
        }
        toCreate = inst;
      }
      else
      {
        toCreate = null;
      }
    }

    public void UndoMoveStation()
    {
      MovingObject inst;
      Vertex p1;

      // Requires toCreate to hold the station moved by EndMoveStation. Its current position and
      // moveSectionOffset are swapped. If placement at the old position fails, the station returns
      // to where it was, and toCreate is cleared either way.
      inst = ((MovingObject) toCreate);
      p1 = inst.GetSpace().GetPosition();

      // swap positions
      inst.GetSpace().SetPosition(moveSectionOffset);
      if (PositionStation(inst))
      {
        if (detailedSectioning)
        {
          RestoreLineAt(p1);
        }
        sceneGraph.ValidateSections();
      }
      else
      {
        inst.GetSpace().SetPosition(p1);
      }
      toCreate = null;
    }

    public void EndMoveStation(bool accept)
    {
      // p2 is the position recorded in BeginMoveStation and is kept in moveSectionOffset for
      // UndoMoveStation. On accept, a station that places at its new position restores the line at
      // p2. A failed placement and a cancel both put the station back at p2.
      if ((toCreate != null) && (vertices != null) && (vertices.Count > 0))
      {
        MovingObject inst;
        Vertex p1, p2;

        inst = ((MovingObject) toCreate);
        p2 = (Vertex) vertices[0];
        p1 = inst.GetSpace().GetPosition();
        moveSectionOffset = p2;
        if (accept)
        {
          if (PositionStation(inst))
          {
            if (detailedSectioning)
            {
              RestoreLineAt(p2);
            }
            sceneGraph.ValidateSections();
          }
          else
          {
            inst.GetSpace().SetPosition(p2);
          }
        }
        else
        {
          inst.GetSpace().SetPosition(p2);
        }
      }
    }

    public bool PositionStation(MovingObject station)
    {
      Vertex position;

      position = station.GetSpace().GetPosition();
      // A position without a section succeeds only with detailedSectioning and an invisible
      // position, which then breaks its line. In every other such case the method returns false
      // and changes nothing.
      if (position.Section == null)
      {
        if (detailedSectioning && (!position.IsVisible()))
        {
          BreakLineAt(position);
        }
        else
        {
          return false;
        }
      }
      else if (!position.IsEndpoint() && !position.IsIntersection() && !position.IsSectionBoundary())
      {
        int j;
        Edge link;

        // A position on a plain mid-line vertex moves to the far end of an invisible link when
        // that end is an intersection or a section boundary. The loop does not stop at a match, so
        // the last matching link wins.
        for (j = 0; j < position.Connections.Count; j++)
        {
          link = position.Connections[j];
          if (!link.IsVisible())
          {
            Vertex end;

            end = link.Opposite(position);
            if (end.IsIntersection() || end.IsSectionBoundary())
            {
              station.GetSpace().SetPosition(end);
            }
          }
        }
      }
      sceneGraph.ContentChanged(true);
      return true;
    }

    // Selection routines

    public void BeginSelectArea(ViewPanel currentView, int[] mousePos)
    {
      Guid[] selection;

      // The press point is stored in any case. A rubber band starts at it only when nothing lies
      // under the cursor, and the Follow and End steps treat the drag as an area only while the
      // band is visible.
      selection = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
      mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
      if (selection.Length <= 0)
      {
        Area region;
        region = (Area) currentView.GetGraphics(ViewFeatures.RubberbandView);
        region.SetPosition(mouseTracker.X, mouseTracker.Y, currentView);
      }
    }

    public void FollowSelectArea(ViewPanel currentView, int[] mousePos)
    {
      Area region;

      region = (Area) currentView.GetGraphics(ViewFeatures.RubberbandView);
      if (region.IsVisible())
      {
        mouseTracker.Width = mousePos[0] - mouseTracker.X;
        mouseTracker.Height = mousePos[1] - mouseTracker.Y;
        region.SetExtent(mouseTracker.Width, mouseTracker.Height, currentView);
      }
    }

    public void EndSelectArea(ViewPanel currentView, bool accept, SelectionLevel type, bool multipleSelect)
    {
      Area region;

      region = (Area) currentView.GetGraphics(ViewFeatures.RubberbandView);
      if (accept)
      {
        int[] offset;

        // Half the drag becomes both the offset to the centre and the pick radius. Example: a
        // press at (100,100) released at (160,103) gives offset (30,1), centre (130,101) and
        // radius (30,1).
        offset = new[] {mouseTracker.Width/2, mouseTracker.Height/2};
        // A drag whose halves both round to 0, such as 1 by 1 pixel, is treated as a click. A drag
        // that leaves one half at 0 gets a radius of 1 on that axis. A backwards drag gives a
        // negative offset, so the radius uses absolute values.
        if (region.IsVisible() && ((offset[0] != 0) || (offset[1] != 0)))
        {
          int[] mid;
          float[] oldRadius;

          mid = new[] {mouseTracker.X + offset[0], mouseTracker.Y + offset[1]};
          if (offset[0] == 0)
            offset[0] = 1;
          if (offset[1] == 0)
            offset[1] = 1;
          // area selection is transitive
          oldRadius = currentView.PickRadius;
          currentView.PickRadius = new float[] {Math.Abs(offset[0]), Math.Abs(offset[1])};
          switch (type)
          {
            case SelectionLevel.Section:
              SelectSection(currentView, mid, multipleSelect, true);
              break;
            case SelectionLevel.Subsection:
              SelectSubsection(currentView, mid, multipleSelect, true);
              break;
            case SelectionLevel.Lines:
              SelectGraphElements(currentView, mid, multipleSelect, true, false);
              break;
            case SelectionLevel.Sectors:
              SelectGraphElements(currentView, mid, multipleSelect, true, true);
              break;
            default:
              break;
          }
          // The view's pick radius is put back after the area selection, so later clicks use the
          // normal radius.
          currentView.PickRadius = oldRadius;
          selectedObject = 0;
        }
        else
        {
          int[] pt;

          pt = new[] {mouseTracker.X, mouseTracker.Y};
          switch (type)
          {
            case SelectionLevel.Section:
              SelectObject(currentView, pt, multipleSelect);
              break;
            case SelectionLevel.Subsection:
              SelectSubsection(currentView, pt, multipleSelect, false);
              break;
            case SelectionLevel.Lines:
              SelectGraphElements(currentView, pt, multipleSelect, false, false);
              break;
            case SelectionLevel.Sectors:
              SelectGraphElements(currentView, pt, multipleSelect, false, true);
              break;
            default:
              break;
          }
        }
      }
      // The rubber band is hidden whether or not the selection was accepted.
      if (region.IsVisible())
        region.SetVisible(false);
    }

    public void BeginLine(ViewPanel currentView, int[] mousePos)
    {
      Guid[] selection;
      Graph[] vertices;
      Vertex v;
      Edge conn;

      // The drawn line starts at a picked existing vertex when there is one, or else at a new
      // vertex at the unprojected mouse point. The selection is replaced by a zero-length edge
      // there, which FollowLine stretches.
      selection = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
      vertices = GetVertices(selection);
      if (vertices.Length > 0)
      {
        v = (Vertex) vertices[0];
      }
      else
      {
        v = new Vertex(currentView.Unproject(mousePos[0], mousePos[1]));
      }
      conn = new Edge(v, v);
      sceneGraph.GetSelection().Clear();
      sceneGraph.GetSelection().AddGraph(conn);
    }

    public void FollowLine(ViewPanel currentView, int[] mousePos)
    {
      Guid[] selection;
      Graph[] vertices;
      Edge seg;

      // PickFlag is set only around this pick and reset right after it.
      ViewPanel.PickFlag = true;
      selection = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
      vertices = GetVertices(selection);
      ViewPanel.PickFlag = false;
      seg = (Edge) sceneGraph.GetSelection().GetGraph().Last().Value;

      {
        Vertex v;

        if (vertices.Length > 0)
        {
          v = (Vertex) vertices[0];
        }
        else
        {
          double[] where;

          where = currentView.Unproject(mousePos[0], mousePos[1]);
          v = new Vertex(where);

          // A new point is not snapped to a vertex. Instead one coordinate, x for side
          // projections, y for front and z for top, is copied from the segment's begin into the
          // array the new vertex was created from. Other projections leave it unchanged.
          switch (currentView.GetProjection())
          {
            case Projection.SideView:
            case Projection.Left:
            case Projection.SideRotated:
              where[0] = seg.Begin.Coord[0];
              break;
            case Projection.FrontView:
            case Projection.Back:
            case Projection.FrontRotated:
              where[1] = seg.Begin.Coord[1];
              break;
            case Projection.TopView:
            case Projection.Bottom:
            case Projection.TopRotated:
              where[2] = seg.Begin.Coord[2];
              break;
          }
        }
        // Only the end of the trailing segment moves; its begin stays fixed.
        seg.End = v;
      }
    }
  }
}
