/*
 * Reads a DXF text stream as alternating group-code and value lines, and turns drawing entities
 * into flat lists of Vertex and Edge objects linked through Connections. Open scans section
 * headers, loads every block definition into named MovingObjects, and stops just inside the
 * entities section. The caller then calls ReadGraphicalObject repeatedly until it returns null.
 * Each entity reader gathers attribute pairs through Accept until a coordinate code arrives, then
 * builds the geometry and stores the layer ID on one vertex of the list. An insert entity copies a
 * stored block, translated to its insertion point.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace PelviNor {
  public class DXFReader : DXFFormat {
    /// <summary>
    /// Shared cursor for every Read, Seek and Accept call, so each helper continues from wherever
    /// the previous one stopped.
    /// </summary>
    private TextReader reader;
    /// <summary>
    /// MovingObject per named block, filled by LoadBlocks and searched by name in ReadInsertData.
    /// </summary>
    private ArrayList blocks;
    
    /// <summary>
    /// Layer-name map passed to ImportOption.FindID; it is set to null while blocks load and
    /// restored afterwards.
    /// </summary>
    private Dictionary<string, Guid> layerDictionary;

    public DXFReader() {}

    /// <summary>
    /// Opens the file as a StreamReader, so CurrentFilePosition works, and delegates parsing to the
    /// TextReader overload.
    /// </summary>
    public bool Open(string filename, ProgressClass progressStatus, Dictionary<string, Guid> layers) {
      layerDictionary = layers;

      if (progressStatus != null) {
        FileInfo finfo = new FileInfo(filename);
        // The maximum is the file length in bytes, which matches the byte position
        // CurrentFilePosition reports.
        progressStatus.Maximum = finfo.Length;
      }

      // The StreamReader created here stays open after Open returns and is released only by Close.
      return Open(new StreamReader(filename), progressStatus);
    }

    /// <summary>
    /// Returns true with the reader positioned just after the entities section name, ready for
    /// ReadGraphicalObject; returns false if no entities section is reached or if any exception
    /// occurs while scanning.
    /// </summary>
    public bool Open(TextReader stream, ProgressClass progressStatus) {
      this.reader = stream;

      try {

        // Create list for blocks
        blocks = new ArrayList();
        // Each pass finds a section marker, then expects the name code on the next line; sections
        // other than blocks and entities are skipped by the next Seek.
        while (Seek(tag_sec)) { // "SECTIONS" found
          if (ReadLine().Equals("2")) {
            string section = ReadLine();
            if (section.Equals(tag_blocks)) {
              // Disable searching for unique layer handles
              Dictionary<string, Guid> layersholder = layerDictionary;
              // While blocks load, every FindID call inside a block entity receives null instead
              // of the caller's layer map.
              layerDictionary = null;

              LoadBlocks();

              // Restore code that handles the layer handles if they are present
              layerDictionary = layersholder;
            }
            else if (section.Equals(tag_entities)) {
              // Sections after the entities section are never read, because reading continues from
              // this position.
              return true;
            }
          }
        }
      } catch {
      }
      // Reached when the end-of-file tag is found before an entities section, or after a caught
      // exception.
      return false;
    }

    public void Close() {
      this.reader.Close();
    }

    /// <summary>
    /// colourCode stays -1 unless the entity's colour pair is read. Returns an empty list for
    /// entity kinds with no reader, and null when the section or block ends or no label is found,
    /// so null signals the end to a read loop.
    /// </summary>
    public ArrayList ReadGraphicalObject(out int colourCode) {
      colourCode = -1;
      string[] labels = {tag_polyline, tag_line, tag_circle, tag_text, tag_lwpolyline,
      tag_point, tag_arc, tag_solid, tag_insert, tag_endsec,
      tag_endblk, tag_3dline, tag_3dsolid};
      // With 13 labels, Accept steps one line at a time here, so the entity name is matched on
      // whichever line holds it.
      switch (Accept(labels)) {
        case 0: return ReadPolyData(out colourCode);
        case 1: return ReadLineData(out colourCode);
        case 2: return ReadCircleData();
        case 3: return ReadTextData();
        case 4: return ReadLWPolyData(out colourCode);
        case 5: return ReadPointData();
        case 6: return ReadArcData();
        case 7: return ReadSolidData();
        case 8: return ReadInsertData(out colourCode);
        case 9:
        // Returning null for ENDSEC and ENDBLK is what ends the read loops in LoadBlocks and in
        // the caller.
        case 10: return null;
        case 11: return ReadLineData(out colourCode);
        case 12: return null;
      }
      return null;
    }

    /// <summary>
    /// Each block yields one MovingObject holding all its entities as a single graph; blocks that
    /// produce no items are not stored.
    /// </summary>
    private void LoadBlocks() {      
      ArrayList items;
      // Read the blocks and put the list of entities found in a list
      while (Seek(tag_block, tag_endsec)) { // "BLOCK" or "ENDSEC"
        // The scope ends the search at ENDBLK, so a block with no name pair is skipped.
        if (Seek("2", tag_endblk)) { // "NAME" or "ENDBLK"
          string blockname = ReadLine();
          items = new ArrayList();
          List<Face> blockFaces = null;
          // Reads entities until ReadGraphicalObject hits ENDBLK and returns null, appending each
          // list in order so the block graph keeps entity order.
          for (ArrayList part = ReadGraphicalObject(out int _); part != null; part = ReadGraphicalObject(out int _)) {
            // Mesh polylines attach their faces to the first vertex's Section; here they are moved
            // into one list for the block and the vertex is detached from them, so faces belong to
            // the block object.
            if (part.Count > 0 && part[0] is Vertex partFirst && partFirst.Section != null) {
              if (blockFaces == null) blockFaces = new List<Face>();
              blockFaces.AddRange(partFirst.Section.GetGraph().OfType<Face>());
              partFirst.Section = null;
            }
            items.AddRange(part);
          }
          // An empty block, for example one holding only circles or text, produces no list items
          // and is left out of blocks.
          if (items.Count > 0) {
            // The items in the collection are considered a single 'block'
            // Make them all a single object
            MovingObject obj = new MovingObject(null)
            {
              Name = blockname
            };
            GraphList graph = new GraphList();
            graph.AddRange(items.Cast<Graph>());
            obj.SetGraph(graph); // collect all as if a single object

            // All items are considered a single block of graphical items
            // Once the items are added to a graph, they will be considered separate items
            if (blockFaces != null) { // Forcefully add the faces (if present) to the movingobject
              obj.SetFaces(blockFaces);
            }

            blocks.Add(obj);
          }
        }
      }
    }

    // insert block into graphlist, link vertex & connections in edges to new entries as well;
    private ArrayList InsertBlock(MovingObject blockDef, double[] insertionPoint) {
      // Returns new translated copies of every block element, in the block's element order. Each
      // element's Predecessor is used as a temporary link from original to copy. Each call
      // overwrites these links, so repeated inserts of one block yield independent copies.
      VectorTransforms vop = VectorSpace.LinearAlgebra(); // Class for vector operations

      int n = blockDef.GetGraph().Count;

      // Pass 1: Create copies of all the vertices in blockdef and associate them
      for (int i=0; i<n; i++) {
        // For example, a block vertex at (1, 2, 0) inserted at (10, 20, 0) gets a copy at (11, 22,
        // 0), reachable from the original through Predecessor.
        Graph g = blockDef.GetElementAt(i);
        // Only copy the vertices, not the edges
        if (g is Vertex v) {
          // Translate the original block coordinates by the given insertion coordinates
          double[] coords = vop.AddVectors(v.Coord, insertionPoint);
          // We need separate copies of the original block entity to support multiple insertions of the same block
          g.Predecessor = new Vertex(coords)
          {
            Handle = g.Handle // pass the handle around so the layer can be found
          };
        }
      }

      // Pass 2: Create copies of the edges using the vertices just created
      for (int i=0; i<n; i++) {
        // This pass must follow the vertex pass, because each new edge finds its endpoints through
        // the originals' Predecessor links set there.
        Graph g = blockDef.GetElementAt(i);
        // Consider the edges, but not the faces which are considered children of the vertices
        if (g is Edge oldEdge) {
          Vertex begin = (Vertex)oldEdge.Begin.Predecessor;
          Vertex end = (Vertex)oldEdge.End.Predecessor;

          g.Predecessor = new Edge(begin, end)
          {
            Handle = g.Handle // pass the handle around so the layer can be found          
          };

          // Done in ReadLineData, but not here
          begin.Connections.Add( (Edge)g.Predecessor);
          end.Connections.Add( (Edge)g.Predecessor);
        }
      }

      // Gather the new items in one list
      ArrayList items = new ArrayList();
      for (int i=0; i<n; i++) {
        // Collecting in the block's element order keeps each edge next to the vertices it joins,
        // as in the entity readers' lists.
        items.Add( blockDef.GetElementAt(i).Predecessor );
      }

      // The block's first element must be a Vertex, because the faces and the caller's layer ID
      // are attached to its copy.
      Vertex first = (Vertex)items[0];

      // Create the transformed faces if any
      List<Face> faces = blockDef.GetFaces();
      // Face corners are translated by the same insertion point and attached to the first copy's
      // Section, the same place ReadPolyData stores mesh faces.
      if (faces != null) {
        n = faces.Count;
        GraphList grlist = new GraphList(n);
        for (int i=0; i<n; i++) {
          Face oldFace = faces[i];

          Coordinate[] coords = new Coordinate[oldFace.CornerCount];
          for (int j=0; j<coords.Length; j++) {
            coords[j] = new Coordinate( vop.AddVectors(oldFace.GetCorner(j).ToArray(), insertionPoint) );
          }

          grlist.Add( new Face(coords) );
        }

        first.Section = new Section(null);
        first.Section.SetGraph(grlist);
      }

      return items;
    }

    /// <summary>
    /// Trimming lets padded group codes, such as the writer's three-character codes, compare equal
    /// to the unpadded tag strings.
    /// </summary>
    private string ReadLine() { return this.reader.ReadLine().Trim(); }

    /// <summary>
    /// An empty value line yields 0 instead of being parsed.
    /// </summary>
    private double ReadDouble() {
      string line = ReadLine();
      double dval = 0;
      if (line.Length > 0) {
        dval = ParseDouble(line);
      }
      return dval;
    }

    /// <summary>
    /// An empty value line yields 0, as in ReadDouble.
    /// </summary>
    private int ReadInt() {
      string line = ReadLine();
      int ival = 0;
      if (line.Length > 0) {
        ival = ParseInt(line);
      }
      return ival;
    }

    #region Find<->Seek methods

    // search for next occurance of label
    private bool Seek(string label) {
      // Consumes every line up to and including the match, or up to the end-of-file tag, which is
      // then consumed as well and gives false.
      for (String line = ReadLine(); !line.Equals(tag_eof); line = ReadLine()) {
        if (line.Equals(label)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Like Seek(label), but it also stops with false at the scope line, which is consumed too, so
    /// a search cannot run past the current entity or block.
    /// </summary>
    private bool Seek(string label, string scope) {
      for (String line = ReadLine(); !line.Equals(tag_eof) && !line.Equals(scope); line = ReadLine()) {
        if (line.Equals(label)) {
          return true;
        }
      }
      return false;
    }

    // search for next occurance of any label in labels
    private int Accept(string[] labels) {
      // Returns the index of the first label equal to the current line, or -1 at the end-of-file
      // tag; the matched line is consumed, so the caller's next read gets the value.
      int n = labels.Length;
      string line = ReadLine();
      while (!line.Equals(tag_eof)) {
        for (int i=0; i<n; i++) {
          if (line.Equals(labels[i])) {
            return i;
          }
        }
        line = ReadLine();
        // For 7 or 11 labels, each miss skips one more line so the scan stays on code lines of
        // code/value pairs. For other counts every line is tested, including value lines.
        if (n == 7 || n == 11) // readlwpolydata & readpolydata
          line = ReadLine();
      }

      return -1;
    }
    #endregion

    /// <summary>
    /// Returns the next vertex in the current polyline, or null once the sequence end is reached
    /// first, which ends the vertex loops in ReadPolyData.
    /// </summary>
    private Vertex ReadVertex() {
      // The layer and colour values are read but discarded; only the handle and coordinates are
      // kept.
      if (Seek(tag_vertex, tag_seqend)) {
        string handle = null;
        string[] labels = {"5", "8", tag_colour_number, tag_coord_x};

        int label = 0;
        while (label >= 0) {
          label = Accept(labels);
          switch (label) {
            case 0: handle = ReadLine(); break;
            case 1: ReadLine(); break;
            case 2: ReadInt(); break;
            case 3: {
              double x = ReadDouble();
              Seek(tag_coord_y);
              double y = ReadDouble();
              Seek(tag_coord_z);
              double z = ReadDouble();

              Vertex vertex = new Vertex(x, y, z);

              // v.layer attribute (if present) should be read before reaching this point!
              if (Seek("70", "0")) {
                string flag = ReadLine();
                // When the vertex flag passes this check, Open() is called on the vertex; the mesh
                // branch of ReadPolyData calls Open() on each vertex to choose between a
                // coordinate point and a face record.
                if (!flag.Equals(tag_3D_polyline_vertex) && !flag.Equals(tag_3D_polygon_mesh) && flag.Equals("128")) {
                  vertex.Open();
                }
              }

              // The handle is null when no handle pair preceded the x code; callers then give the
              // vertex the polyline's handle.
              vertex.Handle = handle;
              return vertex;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Reads up to four 1-based indices into mesh, the points read so far, and adds one edge per
    /// visible side to entity. A negative index hides the side from that corner to the next. For 1,
    /// 2, -3, 4: edges 1-2 and 2-3, none from 3 to 4, then 4-1 closes the face.
    /// </summary>
    private Face ReadFace(ArrayList mesh, string handle, ArrayList entity) {
      Vertex[] vertex = new Vertex[4];

      // Returns null when fewer than three index pairs are found before the next entity code; each
      // index must lie between 1 and mesh.Count.
      if (Seek("71", "0")) {
        int index = ReadInt();
        bool v1b = index < 0;

        if (index < 0) index = -index;
        Vertex v1 = (Vertex)mesh[index-1];
        Vertex previous = v1;
        vertex[0] = previous;
        bool previousb = v1b;
        if (Seek("72", "0")) {
          index = ReadInt();
          bool v2b = index < 0;

          if (index < 0) index = -index;
          Vertex vertex2 = (Vertex)mesh[index-1];
          if (!previousb) { // a negative index on the previous vertex marks its edge as invisible
            Edge edge = new Edge(previous, vertex2);
            edge.Handle = handle;
            previous.Connections.Add(edge);
            vertex2.Connections.Add(edge);
            entity.Add(edge);
          }
          previous = vertex2;
          vertex[1] = previous;
          previousb = v2b;
          if (Seek(tag_mesh_vertex_3, "0")) {
            index = ReadInt();
            bool v3b = index < 0;

            if (index < 0) index = -index;
            vertex2 = (Vertex)mesh[index-1];
            if (!previousb) {
              Edge edge = new Edge(previous, vertex2);
              edge.Handle = handle;
              previous.Connections.Add(edge);
              vertex2.Connections.Add(edge);
              entity.Add(edge);
            }
            previous = vertex2;
            vertex[2] = previous;
            previousb = v3b;
            if (Seek(tag_mesh_vertex_4, "0")) {
              index = ReadInt();
              bool v4b = index < 0;

              if (index < 0) index = -index;
              vertex2 = (Vertex)mesh[index-1];
              if (!previousb) {
                Edge edge = new Edge(previous, vertex2);
                edge.Handle = handle;
                previous.Connections.Add(edge);
                vertex2.Connections.Add(edge);
                entity.Add(edge);
              }
              previous = vertex2;
              vertex[3] = previous;
              previousb = v4b;
            }

            // If the last corner read is the first one again, for example indices 1, 2, 3, 1, the
            // face is a triangle and no closing edge is added.
            vertex2 = v1;
            if (previous == vertex2) {
              return new Face(new Vertex[] {vertex[0], vertex[1], vertex[2]});
            }
            if (!previousb) {
              Edge edge = new Edge(previous,vertex2);
              edge.Handle = handle;
              previous.Connections.Add(edge);
              vertex2.Connections.Add(edge);
              entity.Add(edge);
            }
            // When no fourth index exists, the face is the three corners read and the closing edge
            // runs from the third corner back to the first.
            if (vertex[3] == null) {
              return new Face(new Vertex[] {vertex[0], vertex[1], vertex[2]});
            }
            return new Face(vertex);
          }
        }
      }
      return null;
    }

    // returns {xmin, ymin, width, height}
    private double[] ReadExtent() {

      // Width and height are max minus min: extents min x 2 and max x 12 give width 10. The z
      // values are read only to move past them.
      if (Seek(tag_extmin)) {
        Seek(tag_coord_x);
        double xMin = ReadDouble();
        Seek(tag_coord_y);
        double yMin = ReadDouble();
        Seek(tag_coord_z);
        double zMin = ReadDouble();
        // The scope stops the max search at the next header variable code, so a missing max falls
        // through to the limits.
        if (Seek(tag_extmax, "9")) {
          Seek(tag_coord_x);
          double width = ReadDouble() - xMin;
          Seek(tag_coord_y);
          double height = ReadDouble() - yMin;
          Seek(tag_coord_z);
          ReadDouble();

          Console.WriteLine("graph extent: {" + xMin + ", " + yMin + ", " + width + ", " + height + "}");
          return new double[] {xMin,yMin,width,height};
        }
      }
      // Limits are used only when extents are missing or incomplete; they carry no z values.
      if (Seek(tag_limmin)) {
        Seek(tag_coord_x);
        double xMin = ReadDouble();
        Seek(tag_coord_y);
        double yMin = ReadDouble();
        if (Seek(tag_limmax, "9")) {
          Seek(tag_coord_x);
          double width = ReadDouble() - xMin;
          Seek(tag_coord_y);
          double height = ReadDouble() - yMin;

          Console.WriteLine("graph limit: {" + xMin + ", " + yMin + ", " + width + ", " + height + "}");
          return new double[] {xMin,yMin,width,height};
        }
      }

      return null;
    }

    /// <summary>
    /// Collects header pairs until the first "0" code, which starts the vertex entities. It then
    /// builds either a chained polyline or a mesh according to the 70 mode value. Returns null when
    /// the end-of-file tag is reached first.
    /// </summary>
    private ArrayList ReadPolyData(out int colourCode) {
      colourCode = -1;
      string handle = null;
      string layer = null;
      string flag = null;
      double elevation = 0.0D;
      Vertex extrusionVector = null;
      string mode = "0";

      string[] labels = {"5", "8", tag_colour_number, tag_subclass_marker, tag_coord_z, tag_extrusion_x, tag_thickness,
          "70", "71", "72", "0"};

      int label = 0;
      while (label >= 0) {
        // Eleven labels make Accept step over pairs, so values are never matched as codes.
        label = Accept(labels);
        switch (label) {
          case 0: handle = ReadLine(); break;
          case 1: layer = ReadLine(); break;
          case 2: colourCode = ReadInt(); break;
          case 3: flag = ReadLine(); break;
          case 4: elevation = ReadDouble(); break;
          case 5: {
            double x = ReadDouble();
            Seek(tag_extrusion_y);
            double y = ReadDouble();
            Seek(tag_extrusion_z);
            double z = ReadDouble();
            extrusionVector = new Vertex(x, y, z); break;
          }
          case 6: ReadDouble(); break;
          case 7: {
            mode = ReadLine(); // 0 = 2D polyline, 1 = 3D polyline
            // 8 = polyface mesh or BIM cage and 9 = closed polyface
            // 64 = polygon mesh
            break;
          }
          case 8: ReadInt(); break;
          case 9: ReadInt(); break;
          case 10: {
            // polyface mesh, 2D polylines, 3D polylines, 3D polygon meshes
            if (flag == null || (flag.Equals(tag_2D_polyline_subclass) || flag.Equals(tag_3D_polyline_subclass)
              || flag.Equals(tag_polyface_mesh_subclass))) {
              ArrayList entity = new ArrayList();
              // Modes 1 and 9 add a closing edge from the last vertex back to the first.
              bool closed = mode.Equals("1") || mode.Equals("9");

              // Builds the list as v, e, v, e, ..., v: closed vertices A, B, C give A, AB, B, BC,
              // C, then CA.
              if (mode.Equals("0") || mode.Equals("1")) {
                Vertex vertex = ReadVertex();
                Vertex first = vertex;
                if (first.Handle == null) {
                  first.Handle = handle;
                }

                Vertex next = ReadVertex();
                for (; next != null; next = ReadVertex()) {
                  if (next.Handle == null) {
                    next.Handle = handle; //beware of the blinking and inverted and overlapping edge attributes!!! (according to the specs of the invert attr at least)
                  }

                  Edge edge = new Edge(first, next);
                  edge.Handle = handle;
                  first.Connections.Add(edge);
                  next.Connections.Add(edge);
                  entity.Add(first);
                  entity.Add(edge);

                  first = next;
                }
                entity.Add(first);

                if (closed) {
                  next = vertex;
                  Edge edge= new Edge(first, next);
                  edge.Handle = handle;
                  first.Connections.Add(edge);
                  next.Connections.Add(edge);
                  entity.Add(edge);
                }

                // Move to WCS
                if (extrusionVector != null) {
                  // Conversion to world coordinates happens only when an extrusion direction was
                  // read, and uses the elevation from the z pair.
                  OCSto3D(extrusionVector, elevation, vertex);
                }

                // The layer ID is stored only on the first vertex, which the caller reaches as the
                // list's first element.
                vertex.LayerID = ImportOption.FindID(layerDictionary, layer);
                return entity;
              }
              else if (mode.Equals("8") || mode.Equals("9")) {
                // Same chaining as the 2D/3D case, without the extrusion conversion.
                Vertex vertex = ReadVertex();
                Vertex first = vertex;
                if (first.Handle == null) {
                  first.Handle = handle;
                }

                Vertex next = ReadVertex();
                for (; next != null; next = ReadVertex()) {
                  if (next.Handle == null) {
                    next.Handle = handle;
                  }

                  Edge edge = new Edge(first, next);
                  edge.Handle = handle;

                  first.Connections.Add(edge);
                  next.Connections.Add(edge);
                  entity.Add(first);
                  entity.Add(edge);

                  first = next;
                }

                entity.Add(first);

                if (closed) {
                  next = vertex;
                  Edge edge = new Edge(first, next);
                  edge.Handle = handle;
                  first.Connections.Add(edge);
                  next.Connections.Add(edge);
                  entity.Add(edge);
                }

                vertex.LayerID = ImportOption.FindID(layerDictionary, layer);
                return entity;
              }
              else if (mode.Equals("64") || mode.Equals(tag_polygon_mesh) || mode.Equals(tag_closed_polygon_mesh)) {
                // all entities within this POLYLINE block has the same layerID based on the layer attribute of the POLYLINE block
                ArrayList points = new ArrayList();
                var faces = new GraphList();
                // Vertices that pass Open() become mesh points referenced by later face records;
                // the others are read as faces whose indices point into points.
                for (Vertex vertex=ReadVertex(); vertex!=null; vertex=ReadVertex()) {
                  if (vertex.Open()) {
                    points.Add(vertex);
                    entity.Add(vertex);
                  } else {
                    Face face = ReadFace(points, vertex.Handle, entity);
                    if (face != null) {
                      faces.Add(face);
                    }
                  }
                  if (vertex.Handle == null) {
                    vertex.Handle = handle;
                  }

                  // Close() is called on every vertex read here, after its kind has been decided.
                  vertex.Close();
                }

                // The first point carries both the layer ID and the Section holding all faces of
                // the mesh.
                if (points.Count > 0) {
                  Graph g = (Vertex)points[0];
                  g.LayerID = ImportOption.FindID(layerDictionary, layer);

                  // Set the faces of each object by, for now, giving them the same faces
                  g.Section = new Section(null);
                  g.Section.SetGraph(faces);

                  return entity;
                } else {
                  // With no points, the mesh returns an empty list, which the caller treats as an
                  // entity with no geometry.
                  Console.WriteLine("Corrupt POLYLINE entity data?");
                  entity.Clear();
                  return entity;
                }
              }
              else {
                Console.WriteLine("Unhandled polyline flag: " +mode);
              }
            }
            // A non-matching subclass or an unhandled mode leaves the switch and the pair scan
            // continues with the following lines.
            break;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns [start, edge, end] with the layer ID on the start vertex; handle, layer and colour
    /// count only if they appear before the first x code.
    /// </summary>
    private ArrayList ReadLineData(out int colourCode) {
      colourCode = -1;
      string handle = null;
      string layer = null;
      string[] labels = {"5", "8", tag_colour_number, tag_coord_x};

      int label = 0;
      while (label >= 0) {
        label = Accept(labels);
        switch (label) {
          case 0: handle = ReadLine(); break;
          case 1: layer = ReadLine(); break;
          case 2: colourCode = ReadInt(); break;
          // The y, z and end-point values are each found by searching forward for their codes from
          // the previous value.
          case 3: {
            ArrayList entity = new ArrayList();
            double x = ReadDouble();
            Seek(tag_coord_y);
            double y = ReadDouble();
            Seek(tag_coord_z);
            double z = ReadDouble();
            Vertex v1 = new Vertex(x, y, z), first = v1;
            first.Handle = handle;

            Seek(tag_end_coord_x);
            double x2 = ReadDouble();
            Seek(tag_end_coord_y);
            double y2 = ReadDouble();
            Seek(tag_end_coord_z);
            double z2 = ReadDouble();
            Vertex v2 = new Vertex(x2, y2, z2), last = v2;
            last.Handle = handle;

            Edge edge = new Edge(first, last);
            edge.Handle = handle;

            first.Connections.Add(edge);
            last.Connections.Add(edge);

            entity.Add(first);
            entity.Add(edge);
            entity.Add(last);

            first.LayerID = ImportOption.FindID(layerDictionary, layer);

            return entity;
          }
        }
      }
      return null;
    }

    private ArrayList ReadCircleData() {
      return new ArrayList();
    }

    private ArrayList ReadTextData() {
      return new ArrayList();
    }

    /// <summary>
    /// Reads a lightweight polyline: every vertex gets the elevation as z, and vertices are chained
    /// with edges as in ReadPolyData. The layer ID is stored on the first vertex. The first x code
    /// ends the attribute scan, so attributes after it are not read.
    /// </summary>
    private ArrayList ReadLWPolyData(out int colourCode) {
      colourCode = -1;
      string handle = null;
      string layer = null;
      double elevation = 0.0D;
      bool closed = false;

      string[] labels = {"5", "8", tag_colour_number, tag_polyline_vertices, "70",
        tag_elevation, tag_coord_x};

      int label = 0;
      while (label >= 0) {
        // Seven labels make Accept step over pairs.
        label = Accept(labels);
        switch (label) {
          case 0: handle = ReadLine(); break;
          case 1: layer = ReadLine(); break;
          case 2: colourCode = ReadInt(); break;
          case 3: ReadInt(); break;
          case 4: {
            string flag = ReadLine();
            // "1" closes the polyline; "128" alone leaves it open, and the closed-plinegen value
            // closes it; any other non-zero flag keeps the earlier setting.
            if (!flag.Equals("0")) {
              if (flag.Equals("1")) {
                closed = true;
              } else if (flag.Equals("128") || flag.Equals(tag_closed_plinegen)) {
                closed = flag.Equals(tag_closed_plinegen); // ignore PLINEGEN property
              }
            }
            break;
          }
          case 5: elevation = ReadDouble(); break;
          // last keeps the first vertex for closing the loop and for the layer ID.
          case 6: {
            ArrayList entity = new ArrayList();
            double x = ReadDouble();
            Seek(tag_coord_y);
            double y = ReadDouble();
            double z = elevation;
            Vertex next = new Vertex(x, y, z),
              first = next,
              last = first;
            first.Handle = handle;

            var label2 = ReadLine();
            // The vertex list continues only while the code line right after each y value is the x
            // code; any other code ends it and stays in label2.
            for (; label2.Equals(tag_coord_x); label2 = ReadLine()) {
              x = ReadDouble();
              Seek(tag_coord_y);
              y = ReadDouble();
              z = elevation;
              Vertex next2 = new Vertex(x, y, z);
              next2.Handle = handle;
              Edge edge = new Edge(first, next2);
              edge.Handle = handle;
              first.Connections.Add(edge);
              next2.Connections.Add(edge);
              entity.Add(first);
              entity.Add(edge);
              first = next2;
            }
            entity.Add(first);

            // Three vertices A, B, C closed give A, AB, B, BC, C, CA, as in ReadPolyData.
            if (closed) {
              next = last;
              Edge edge = new Edge(first, next);
              edge.Handle = handle;
              first.Connections.Add(edge);
              next.Connections.Add(edge);
              entity.Add(edge);
            }

            // Extrusion is applied only when its x code directly follows the last vertex.
            if (label2.Equals(tag_extrusion_x)) {
              x = ReadDouble();
              Seek(tag_extrusion_y);
              y = ReadDouble();
              Seek(tag_extrusion_z);
              z = ReadDouble();
              Vertex ovalue = new Vertex(x, y, z);

              OCSto3D(ovalue, elevation, last);
            }

            // The layer ID goes on the first vertex, which is also the first list element.
            last.LayerID = ImportOption.FindID(layerDictionary, layer);

            return entity;
          }
        }
      }
      return null;
    }

    private ArrayList ReadPointData() {
      return new ArrayList();
    }

    private ArrayList ReadArcData() {
      return new ArrayList();
    }

    private ArrayList ReadSolidData() {
      return new ArrayList();
    }

    /// <summary>
    /// Returns translated copies of the named block with the layer ID on the first copy. Name and
    /// layer must appear before the insertion x code to take effect.
    /// </summary>
    private ArrayList ReadInsertData(out int colourCode) {
      colourCode = -1;
      string layer = null;
      string name = null;
      string[] labels = {"5", "8", tag_colour_number, "2", "420", tag_coord_x};

      int label = 0;
      while (label >= 0) {
        label = Accept(labels);
        switch (label) {
          // The insert's own handle is read and dropped; copies keep the handles stored in the
          // block.
          case 0: ReadLine(); break;
          case 1: layer = ReadLine(); break;
          case 2: colourCode = ReadInt(); break;
          case 3: name = ReadLine(); break;
          // Label index 4 has no case, so a matched line is only skipped over.
          case 5: {
            double x = ReadDouble();
            Seek(tag_coord_y);
            double y = ReadDouble();
            Seek(tag_coord_z);
            double z = ReadDouble();

            // Linear search by name; the first block with that name is inserted.
            for (int i=0; i<blocks.Count; i++) {
              MovingObject obj = (MovingObject)blocks[i];
              if (obj.Name.Equals(name)) {
              double[] insertionPoint = new double[] {x, y, z};
                var items = InsertBlock(obj, insertionPoint);
                ((Vertex)items[0]).LayerID = ImportOption.FindID(layerDictionary, layer);
                return items;
              }
            }

            // An unknown or missing block name gives an empty list, so the caller's loop
            // continues.
            return new ArrayList();
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Casts the reader to StreamReader, so the reader must be one. The base stream's position
    /// includes read-ahead buffering, so it can be ahead of the parsed line.
    /// </summary>
    public long CurrentFilePosition { get { return ((StreamReader)this.reader).BaseStream.Position; } }
  }
}
