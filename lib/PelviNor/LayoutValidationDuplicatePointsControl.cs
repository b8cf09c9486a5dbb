/*
 * Provides a tool panel that, in one of two modes, searches the layout graph for vertices within a
 * set distance of each other or for vertices and lines that nearly meet, and lists each finding as
 * a hidden Edge tagged on a checkable list item. ButtonFind_Click runs the search for the current
 * Mode off the UI thread, then fills the result list through FillListOfFoundGaps and the fragment
 * list through SetDrawingFragments. Checking result items recomputes fragments as if those gaps
 * were already joined. Apply hands the checked Edges to the host handler to merge or connect, then
 * empties the list. The gap search splits space into overlapping boxes and scans the boxes in
 * parallel, using Interlocked counters on each Edge so only one task creates a vertex on any given
 * line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Util;

namespace PelviNor
{
  /// <summary>
  /// Nearly every method reaches the layout, selection and command handler through ToolHost, so
  /// ToolHost must be set before the control loads or any search runs.
  /// </summary>
  public class LayoutValidationDuplicatePointsControl : UserControl, IToolWithUserInterface
  {
    /// <summary>
    /// DuplicatePoints pairs vertices that lie close together; ConnectPointsAndLines pairs vertices
    /// with nearby lines, and lines with nearby lines.
    /// </summary>
    public enum ModeEnum { DuplicatePoints, ConnectPointsAndLines };
    /// <summary>
    /// One cubic cell of the spatial partition built by DivideElementsIntoBoxes, holding every
    /// vertex and edge whose widened extent overlaps it, so one element can be listed in several
    /// boxes.
    /// </summary>
    public class Box
    {
      /// <summary>
      /// Integer cell coordinates within the grid of the DivideElementsIntoBoxes call that created
      /// the box.
      /// </summary>
      public Position BoxIndex { get; set; }
      /// <summary>
      /// Offset of the cell's minimum corner from the grid origin (boxSize times BoxIndex); the
      /// refinement loop adds the parent box's corner so nested boxes stay relative to the layout
      /// corner; left null for the single whole-layout box built when the layout has no extent.
      /// </summary>
      public Origin UpperLeftCorner;
      public List<Edge> Edges;
      public List<Vertex> Vertexes;

      public class Position
      {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
      }

      /// <summary>
      /// Mutable fields, so the refinement loop can shift sub-box corners in place.
      /// </summary>
      public class Origin
      {
        public double X = 0.0;
        public double Y = 0.0;
        public double Z = 0.0;
      }
    }

    /// <summary>
    /// Current search mode; starts at the enum default DuplicatePoints and changes only through
    /// SetMode.
    /// </summary>
    private ModeEnum Mode;
    /// <summary>
    /// Mode requested at construction, acted on once by the Load handler.
    /// </summary>
    private readonly ModeEnum StartMode;

    /// <summary>
    /// List view that last opened the context menu; C1CommandHideAllExceptThis_Click compares
    /// against it to tell which list the command refers to.
    /// </summary>
    private ListView rightClickControl;

    private readonly Dictionary<Guid, Edge> CheckedGaps = new Dictionary<Guid, Edge>();

    /// <summary>
    /// Indexes into the three-element arrays used for vertex coordinates, corners and extents.
    /// </summary>
    private const int X = 0;
    private const int Y = 1;
    private const int Z = 2;

    private System.ComponentModel.IContainer components;
    private ExtendedPanel.ExtendedPanel extendedPanelFragments;
    private Label labelFragmentCount;
    private ListView listViewFragments;
    private Label labelFragmentsTitle;
    private ExtendedPanel.ExtendedPanel extendedPanelAttach;
    private Label labelKeyPointsCount;
    private Button buttonFind;
    private C1.Win.C1Input.C1NumericEdit textBoxAttachValue;
    private Label labelAttachUnit;
    private CheckBox checkBoxAllKeyPoints;
    private Label labelAttachText;
    private ListView listViewKeyPoints;
    private TableLayoutPanel tableLayoutPanel1;
    private CheckBox checkBoxSelection;
    private CheckBox checkBoxConnectedPoints;
    private C1.Win.C1Command.C1ContextMenu c1ContextMenu1;
    private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomTo;
    private C1.Win.C1Command.C1Command c1CommandZoomTo;
    private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
    private C1.Win.C1Command.C1CommandLink c1CommandLinkHideAllExceptThis;
    private C1.Win.C1Command.C1Command c1CommandHideAllExceptThis;
    private CheckBox checkBoxOnlyEndPoints;
    private C1.Win.C1Input.C1CheckBox c1CheckBoxGaps;
    private C1.Win.C1Input.C1CheckBox c1CheckBoxDuplicatePoints;

    /// <summary>
    /// A ConnectPointsAndLines start switches mode and runs a selection-only gap search as soon as
    /// the control loads.
    /// </summary>
    public LayoutValidationDuplicatePointsControl(ModeEnum startMode = ModeEnum.DuplicatePoints)
    {
      InitializeComponent();
      this.StartMode = startMode;
    }

    /// <summary>
    /// Collects the Edge tags of the checked items in list order and passes them to the handler's
    /// merge or connect operation for the current Mode, then empties the result list. error is set
    /// to null and not reassigned, so the method returns true whenever it returns.
    /// </summary>
    public bool Apply(out string error)
    {
      error = null;

      switch(Mode)
      {
        case ModeEnum.DuplicatePoints:
        {
          // CheckedItems is copied into an array and then into a separate List<Edge>, so the
          // handler receives a list that later changes to the list view do not alter.
          int count = listViewKeyPoints.CheckedItems.Count;

          var keyLines = new ListViewItem[count];
          listViewKeyPoints.CheckedItems.CopyTo(keyLines, 0);

          var selectedEdges = new List<Edge>(count);
          for (int x = 0; x < count; x++)
          {
            selectedEdges.Add((Edge)keyLines[x].Tag);
          }

          Tool.MergeDuplicatePoints(selectedEdges);
          break;
        }
        case ModeEnum.ConnectPointsAndLines:
        {
          int count = listViewKeyPoints.CheckedItems.Count;

          var keyLines = new ListViewItem[count];
          listViewKeyPoints.CheckedItems.CopyTo(keyLines, 0);

          var selectedEdges = new List<Edge>(count);
          for (int x = 0; x < count; x++)
          {
            selectedEdges.Add((Edge)keyLines[x].Tag);
          }

          ToolHost.Handler.ConnectGaps(selectedEdges);
          break;
        }
      }

      // Emptying the list after the handler call removes items whose Edges were just merged or
      // connected.
      ClearDrawingGaps();
      return string.IsNullOrEmpty(error);
    }

    /// <summary>
    /// A single item's check change recomputes fragments from the whole checked set, not only from
    /// the changed item.
    /// </summary>
    private void CheckKeyPoint()
    {
      UpdateGapsAndFragmentsView();
    }

    /// <summary>
    /// Disabling the list while toggling makes ListViewKeyPoints_ItemChecked ignore each per-item
    /// event, so fragments are recalculated once at the end rather than once per item.
    /// </summary>
    private void CheckAllKeyPoints(bool selected)
    {
      int count = listViewKeyPoints.Items.Count;

      listViewKeyPoints.Enabled = false;

      for (int x = 0; x < count; x++)
      {
        listViewKeyPoints.Items[x].Checked = selected;
      }

      listViewKeyPoints.Enabled = true;

      UpdateGapsAndFragmentsView();
    }

    /// <summary>
    /// Resets the result list and its count label; it runs before every refill and after Apply.
    /// </summary>
    private void ClearDrawingGaps()
    {
      // Disabling the box does not suppress CheckedChanged, so unchecking Select all still runs
      // CheckAllKeyPoints(false), which unchecks every remaining item and recomputes fragments
      // before the list is emptied.
      if (checkBoxAllKeyPoints.Checked)
      {
        checkBoxAllKeyPoints.Enabled = false;
        checkBoxAllKeyPoints.Checked = false;
        checkBoxAllKeyPoints.Enabled = true;
      }

      // Disabled while clearing, so any item event raised during Clear is ignored by
      // ListViewKeyPoints_ItemChecked.
      listViewKeyPoints.Enabled = false;
      listViewKeyPoints.Clear();
      listViewKeyPoints.Enabled = true;
      labelKeyPointsCount.Text = "";
    }

    /// <summary>
    /// Formats a count for the labels: 0 gives "(none)", 1 gives "(1 item)" and 7 gives "(7
    /// items)"; negative values fall through to the default branch.
    /// </summary>
    private string CountFormat(int countValue)
    {
      switch (countValue)
      {
        case 0: return "(none)";
        case 1: return "(1 item)";
        default: return "(" + countValue + " items)";
      }
    }

    /// <summary>
    /// Buckets vertices and edges into a grid of cubes of side boxSize laid out from
    /// layoutUpperLeftCorner. Each element goes into every cell overlapped by its extent widened by
    /// boxMargin on each side, so two elements within boxMargin of each other in the covered region
    /// share at least one box. When the corners are omitted they come from the vertices' bounding
    /// box; Min and Max throw on an empty vertices list. Only non-empty boxes are returned, in
    /// x-fastest order.
    /// </summary>
    private List<Box> DivideElementsIntoBoxes(List<Edge> edges, List<Vertex> vertices, double boxSize, double boxMargin,
      double[] layoutUpperLeftCorner = null, double[] layoutLowerRightCorner = null)
    {
      if (layoutUpperLeftCorner == null)
      {
        double minX = vertices.Min(x => x.Coord[X]);
        double minY = vertices.Min(x => x.Coord[Y]);
        double minZ = vertices.Min(x => x.Coord[Z]);
        layoutUpperLeftCorner = new double[] { minX, minY, minZ };
      }

      if (layoutLowerRightCorner == null)
      {
        double maxX = vertices.Max(x => x.Coord[X]);
        double maxY = vertices.Max(x => x.Coord[Y]);
        double maxZ = vertices.Max(x => x.Coord[Z]);
        layoutLowerRightCorner = new double[] { maxX, maxY, maxZ };
      }

      // A flat layout has zero extent on the flat axis.
      double[] layoutExtent = new double[] { layoutLowerRightCorner[X] - layoutUpperLeftCorner[X],
        layoutLowerRightCorner[Y] - layoutUpperLeftCorner[Y], layoutLowerRightCorner[Z] - layoutUpperLeftCorner[Z] };

      int numBoxesX;
      // Rounds the cell count up: an extent of 25 with boxSize 10 gives 2 plus 1 for the
      // remainder, so 3 cells, while an extent of exactly 20 gives 2.
      numBoxesX = layoutExtent[X] % boxSize == 0.0 ? (int)(layoutExtent[X] / boxSize) + 0 : (int)(layoutExtent[X] / boxSize) + 1;
      // A zero extent would give zero cells, so every axis keeps at least one cell.
      if (numBoxesX == 0) numBoxesX = 1;

      int numBoxesY;
      numBoxesY = layoutExtent[Y] % boxSize == 0.0 ? (int)(layoutExtent[Y] / boxSize) + 0 : (int)(layoutExtent[Y] / boxSize) + 1;
      if (numBoxesY == 0) numBoxesY = 1;

      int numBoxesZ;
      numBoxesZ = layoutExtent[Z] % boxSize == 0.0 ? (int)(layoutExtent[Z] / boxSize) + 0 : (int)(layoutExtent[Z] / boxSize) + 1;
      if (numBoxesZ == 0) numBoxesZ = 1;

      // Flat array indexed x + y*numBoxesX + z*numBoxesX*numBoxesY; a cell stays null until
      // something lands in it, so empty space creates no Box objects.
      var boxesArray = new Box[numBoxesX * numBoxesY * numBoxesZ];

      // Add vertices to boxes.
      for (int i = 0; i < vertices.Count; i++)
      {
        // Compute the offset of the vertex from the lower left corner of the layout.
        double[] vertexOffsetFromOrigin = GetOffsetFromOrigin(vertices[i].Coord, layoutUpperLeftCorner);
        // LowerMargin and UpperMargin widen the point by boxMargin but clamp the result to 0 and
        // to the axis extent, which keeps the cell range inside the grid.
        double lowerX = LowerMargin(vertexOffsetFromOrigin[X], boxMargin);
        double upperX = UpperMargin(vertexOffsetFromOrigin[X], boxMargin, layoutExtent[X]);
        double lowerY = LowerMargin(vertexOffsetFromOrigin[Y], boxMargin);
        double upperY = UpperMargin(vertexOffsetFromOrigin[Y], boxMargin, layoutExtent[Y]);
        double lowerZ = LowerMargin(vertexOffsetFromOrigin[Z], boxMargin);
        double upperZ = UpperMargin(vertexOffsetFromOrigin[Z], boxMargin, layoutExtent[Z]);

        // Find out which boxes these extremes fall into.
        int boxMinIX = (int)(lowerX / boxSize);
        // Truncation picks the cell. An offset exactly at the extent divides to numBoxes, one past
        // the last cell: with extent 20 and boxSize 10, an upper bound of 20 gives index 2 in a
        // 2-cell axis, and the checks below pull it back to 1.
        int boxMaxIX = (int)(upperX / boxSize);
        int boxMinIY = (int)(lowerY / boxSize);
        int boxMaxIY = (int)(upperY / boxSize);
        int boxMinIZ = (int)(lowerZ / boxSize);
        int boxMaxIZ = (int)(upperZ / boxSize);

        // Make corrections to allow for margins that fall outside overall boundary box of layout.
        if (boxMaxIX == numBoxesX)
          boxMaxIX--;
        if (boxMaxIY == numBoxesY)
          boxMaxIY--;
        if (boxMaxIZ == numBoxesZ)
          boxMaxIZ--;

        // Put vertex into each of the boxes that the vertex overlaps, if the box doesn't already exist, create a new one.
        for (int x = boxMinIX; x <= boxMaxIX; x++)
        {
          for (int y = boxMinIY; y <= boxMaxIY; y++)
          {
            for (int z = boxMinIZ; z <= boxMaxIZ; z++)
            {
              // Cell (1,2,0) in a grid 3 cells wide and 4 deep gets index 1 + 2*3 = 7.
              int boxArrayIndex = x + y * numBoxesX + z * numBoxesX * numBoxesY;
              if (boxesArray[boxArrayIndex] == null)
              {
                // UpperLeftCorner is stored as the offset from the grid origin, not as an absolute
                // coordinate.
                boxesArray[boxArrayIndex] = new Box { Edges = new List<Edge>(), Vertexes = new List<Vertex>(),
                  BoxIndex = new Box.Position { X = x, Y = y, Z = z },
                  UpperLeftCorner = new Box.Origin { X = boxSize * x, Y = boxSize * y, Z = boxSize * z } };
              }
              // A vertex near a cell border lands in every neighbouring cell its widened extent
              // reaches, so the same vertex can appear in several boxes.
              boxesArray[boxArrayIndex].Vertexes.Add(vertices[i]);
            }
          }
        }
      }

      // Add lines to boxes.
      for (int i = 0; i < edges.Count; i++)
      {
        // Compute the offset of the two end points of the line from the lower left corner of the layout.
        double[] point1OffsetFromOrigin = GetOffsetFromOrigin(edges[i].Begin.Coord, layoutUpperLeftCorner);
        double[] point2OffsetFromOrigin = GetOffsetFromOrigin(edges[i].End.Coord, layoutUpperLeftCorner);

        // Find the maximum and minimum coordinates that extend beyond the two points along each axis.
        double lowerX = Math.Min(point1OffsetFromOrigin[X], point2OffsetFromOrigin[X]);
        // An edge is bounded by the box around its two end points, so a diagonal edge is placed in
        // every cell of that box, including cells the segment itself never crosses.
        double upperX = Math.Max(point1OffsetFromOrigin[X], point2OffsetFromOrigin[X]);
        double lowerY = Math.Min(point1OffsetFromOrigin[Y], point2OffsetFromOrigin[Y]);
        double upperY = Math.Max(point1OffsetFromOrigin[Y], point2OffsetFromOrigin[Y]);
        double lowerZ = Math.Min(point1OffsetFromOrigin[Z], point2OffsetFromOrigin[Z]);
        double upperZ = Math.Max(point1OffsetFromOrigin[Z], point2OffsetFromOrigin[Z]);

        // Adjust the minimum and maximum values by the distance (margin).
        lowerX = LowerMargin(lowerX, boxMargin);
        upperX = UpperMargin(upperX, boxMargin, layoutExtent[X]);
        lowerY = LowerMargin(lowerY, boxMargin);
        upperY = UpperMargin(upperY, boxMargin, layoutExtent[Y]);
        lowerZ = LowerMargin(lowerZ, boxMargin);
        upperZ = UpperMargin(upperZ, boxMargin, layoutExtent[Z]);

        // Find out which boxes these extremes fall into.
        int boxMinIX = (int)(lowerX / boxSize);
        int boxMaxIX = (int)(upperX / boxSize);
        int boxMinIY = (int)(lowerY / boxSize);
        int boxMaxIY = (int)(upperY / boxSize);
        int boxMinIZ = (int)(lowerZ / boxSize);
        int boxMaxIZ = (int)(upperZ / boxSize);

        // Make corrections to allow for margins that fall outside overall boundary box of layout.
        if (boxMaxIX == numBoxesX)
          boxMaxIX--;
        if (boxMaxIY == numBoxesY)
          boxMaxIY--;
        if (boxMaxIZ == numBoxesZ)
          boxMaxIZ--;

        // Put line into each of the boxes that the extremes fall into, if the box doesn't already exist, create a new one.
        for (int x = boxMinIX; x <= boxMaxIX; x++)
        {
          for (int y = boxMinIY; y <= boxMaxIY; y++)
          {
            for (int z = boxMinIZ; z <= boxMaxIZ; z++)
            {
              int boxArrayIndex = x + y * numBoxesX + z * numBoxesX * numBoxesY;
              if (boxesArray[boxArrayIndex] == null)
              {
                boxesArray[boxArrayIndex] = new Box { Edges = new List<Edge>(), Vertexes = new List<Vertex>(),
                  BoxIndex = new Box.Position { X = x, Y = y, Z = z },
                  UpperLeftCorner = new Box.Origin { X = boxSize * x, Y = boxSize * y, Z = boxSize * z } };
              }
              // A box created in this pass may hold only edges, so both lists are always created
              // along with the box.
              boxesArray[boxArrayIndex].Edges.Add(edges[i]);
            }
          }
        }
      }

      // Take out boxes without items.
      List<Box> boxes = new List<Box>();
      // Compacting drops the null cells and keeps flat-index order.
      for (int j = 0; j < boxesArray.Length; j++)
      {
        if (boxesArray[j] != null)
          boxes.Add(boxesArray[j]);
      }

      return boxes;
    }

    /// <summary>
    /// Rebuilds the result list with one item per Edge, labelled with its running number and its
    /// length rounded to four places, for example "P.3: 0.0125m". A null or empty keyPoints leaves
    /// the list empty and disables Select all.
    /// </summary>
    private void FillListOfFoundGaps(List<Edge> keyPoints)
    {
      ClearDrawingGaps();

      int keyPointCount = keyPoints == null ? 0 : keyPoints.Count;
      if (keyPointCount > 0)
      {
        labelKeyPointsCount.Text = CountFormat(keyPointCount);

        var mathEngine = VectorSpace.LinearAlgebra();

        var keyPointItems = new ListViewItem[keyPointCount];
        // The list is disabled while items are added so the ItemChecked handler ignores them, and
        // BeginUpdate/EndUpdate around AddRange repaints only once.
        listViewKeyPoints.Enabled = false;
        for (int i = 0; i < keyPointCount; i++)
        {
          var keyPoint = keyPoints[i];
          double labelValue = mathEngine.Round(keyPoint.AbsoluteLength, 4);
          string labelText = "P." + (i + 1) + ": " + labelValue + "m";
          var item = new ListViewItem(labelText) { Tag = keyPoint };
          keyPointItems[i] = item;
        }
        listViewKeyPoints.BeginUpdate();
        listViewKeyPoints.Items.AddRange(keyPointItems);
        listViewKeyPoints.EndUpdate();
      }
      // Set outside the if, so the list is usable again after an empty result too.
      listViewKeyPoints.Enabled = true;

      checkBoxAllKeyPoints.Enabled = keyPointCount > 0;
    }

    /// <summary>
    /// Finds vertices lying within distance of an unconnected visible edge, and pairs of visible
    /// edges passing within distance of each other, box by box so each check only sees nearby
    /// elements. A continuation on the UI thread closes the progress window, computes fragments and
    /// fills both lists. The method returns completeGapList after that continuation has run, or
    /// null when there are no edges or vertices. An exception during the search is caught; the
    /// window is then closed and the list gathered so far is returned.
    /// </summary>
    private async Task<List<Edge>> FindGapsMultipleThreads(double distance, bool invisibleParts, bool endPointsOnly, bool selectedPoints)
    {
      var completeGapList = new List<Edge>();
      var progressWindow = new ProgressClass(new[] { "Searching for gaps" }) { Maximum = 1L };
      progressWindow.SetProgressValue(0L);

      try
      {
        var layout = ToolHost.Layout;
        var layoutElements = layout.GetGraph();

        List<Graph> layoutGraphs = null;
        bool selectionEmpty = false;
        List<Vertex> vertexList = null;
        layoutGraphs = layoutElements.GetAsList();

        // In selection mode the vertices come from the selection, without the endpoint filter,
        // while the edges still come from the whole layout whether enabled or not, so selected
        // points are tested against every line.
        if (selectedPoints)
        {
          var selection = layout.GetSelection().GetGraph();
          if (selection != null)
          {
            // The selection graph yields key/value entries; only values that are Vertex objects
            // are kept.
            vertexList = selection.Where(o => o.Value is Vertex).Select(o1 => o1.Value).Cast<Vertex>().ToList();
          }
        }
        else
        {
          // Outside selection mode only enabled graphs are searched, and with endPointsOnly only
          // endpoint vertices are used.
          if (!selectionEmpty)
            layoutGraphs = layoutGraphs.Where(o => o.IsEnabled()).ToList();
          vertexList = layoutGraphs.Where(o => o is Vertex).Cast<Vertex>().ToList();
          if (endPointsOnly)
            vertexList = vertexList.Where(o => o.IsEndpoint()).ToList();
        }

        var edgeList = layoutGraphs.Where(o => o is Edge).Cast<Edge>().ToList();

        // Returning here skips the continuation that fills the lists, so both lists keep their
        // previous content.
        if (edgeList.Count == 0 || vertexList.Count == 0)
        {
          progressWindow.Close();
          return null;
        }

        progressWindow.Maximum = edgeList.Count;
        progressWindow.IncreaseProgressValue(0L);

        int callProgressIntervalUpdate = Constants.GetProgressIntervalUpdate(edgeList.Count);
        // Only Distance is read from searchInfo below.
        var searchInfo = new SearchGapsInfo(null, edgeList, AttachMode.All, distance);
        await Task.Run(() =>
        {
          var em = VectorSpace.LinearAlgebra();
          // Same thread rule as the duplicate search, but one task per 10000 edges.
          int numThreads = Environment.ProcessorCount - 1;
          int size = edgeList.Count / 10000;
          numThreads = Math.Min(numThreads, size);
          if (numThreads < 1)
            numThreads = 1;

          // The corners come from the vertices only; edges reaching beyond them are clamped into
          // the outer cells by DivideElementsIntoBoxes.
          double[] layoutUpperLeftCorner = {vertexList.Min<Vertex>(x => x.Coord[X]),
            vertexList.Min<Vertex>(x => x.Coord[Y]), vertexList.Min<Vertex>(x => x.Coord[Z])};
          double[] layoutLowerRightCorner = { vertexList.Max<Vertex>(x => x.Coord[X]),
            vertexList.Max<Vertex>(x => x.Coord[Y]), vertexList.Max<Vertex>(x => x.Coord[Z])};
          double[] layoutExtent = { layoutLowerRightCorner[X] - layoutUpperLeftCorner[X],
            layoutLowerRightCorner[Y] - layoutUpperLeftCorner[Y], layoutLowerRightCorner[Z] - layoutUpperLeftCorner[Z] };

          // Every edge's DividentCount is reset before the search; the box tasks claim edges with
          // Interlocked.Increment so only the first claimant creates a vertex on an edge.
          for (int i = 0; i < edgeList.Count; i++)
          {
            edgeList[i].DividentCount = 0;
          }

          double boxSize = 0.0;

          // The first grid uses one fifth of the largest extent: extents of 500, 200 and 40 give
          // boxSize 100 and a 5 x 2 x 1 grid.
          boxSize = Math.Max(Math.Max(layoutExtent[X], layoutExtent[Y]), layoutExtent[Z]);
          boxSize /= 5;

          List<Box> boxes = null;
          // boxSize is zero only when all vertices coincide. In that case the whole input forms
          // one box, but only in selection mode; otherwise boxes stays null and the search ends
          // with nothing found.
          if (boxSize > 0.0)
          {
            boxes = DivideElementsIntoBoxes(edgeList, vertexList, boxSize, distance, layoutUpperLeftCorner, layoutLowerRightCorner);
          }
          else if (selectedPoints)
          { // Treat entire layout in one box (no divisions in sub-boxes), if gaps overall layout are not searched for.
            boxes = new List<Box> { new Box { Edges = edgeList, Vertexes = vertexList } };
          }

          // Returning null makes the continuation show an empty result list.
          if (boxes == null || boxes.Count == 0) { return null; }

          bool maxLines = false;
          // With boxSize zero the refinement loop is skipped, so the corner-less single box is
          // never split.
          maxLines = boxSize == 0.0;

          double lastSize = boxSize;
          double currentSize;
          // Any box holding more than 10000 edges is split into smaller sub-boxes, round after
          // round, until no box is over that limit or the side has stopped shrinking.
          while (!maxLines)
          {
            maxLines = true;

            // Each round halves the side and adds 0.2: 100 becomes 50.2, then 25.3.
            currentSize = lastSize / 2.0;
            currentSize += 0.2;
            // The side tends to 0.4; once it no longer shrinks, a box still over the limit stays whole.
            if (lastSize - currentSize < 0.001)
              break;

            for (int i = 0; i < boxes.Count; i++)
            {
              if (boxes[i].Edges.Count > 10000)
              {
                // The parent's corner is converted back to absolute coordinates, and its region is
                // taken as lastSize plus distance along each axis.
                double[] divideUpperLeftCorner = { boxes[i].UpperLeftCorner.X + layoutUpperLeftCorner[X],
                  boxes[i].UpperLeftCorner.Y + layoutUpperLeftCorner[Y], boxes[i].UpperLeftCorner.Z + layoutUpperLeftCorner[Z] };
                double[] divideLowerRightCorner = { divideUpperLeftCorner[X] + lastSize + distance,
                  divideUpperLeftCorner[Y] + lastSize + distance, divideUpperLeftCorner[Z] + lastSize + distance };
                List<Box> insertBoxes = DivideElementsIntoBoxes(boxes[i].Edges, boxes[i].Vertexes, currentSize, distance, divideUpperLeftCorner, divideLowerRightCorner);
                foreach (Box box in insertBoxes)
                {
                  // Sub-box corners come back relative to the parent's corner, so adding the
                  // parent's offset keeps them relative to the layout corner.
                  box.UpperLeftCorner.X += boxes[i].UpperLeftCorner.X;
                  box.UpperLeftCorner.Y += boxes[i].UpperLeftCorner.Y;
                  box.UpperLeftCorner.Z += boxes[i].UpperLeftCorner.Z;
                }
                // The parent is replaced in place by its sub-boxes, and the index moves past them
                // so they wait for the next round. An empty split removes the parent and steps the
                // index back one, so the box that moved into its slot is still checked.
                boxes.RemoveAt(i);
                boxes.InsertRange(i, insertBoxes);
                i += insertBoxes.Count - 1;
                maxLines = false;
              }
            }

            lastSize = currentSize;
          }

          // An edge in several boxes is counted once per box, which matches how the box tasks
          // report progress.
          progressWindow.Maximum = boxes.Sum(o => o.Edges.Count); // Update the end value of the progress bar.

          // Each box becomes a task run through TaskUtil.RunLimitedNumberAtATime with numThreads
          // as its limit; each element of the combined result is one box's gap list.
          Task<List<object>> lineIntercepts = TaskUtil.RunLimitedNumberAtATime(numThreads, boxes, (x) =>
                    {
                      return Task<object>.Factory.StartNew((obj) =>
                      {
                        Vertex t1, t2;
                        Edge edge;
                        Vertex newVertex = null;
                        int progressIntervalTimer = 0;
                        int callProgressIntervalDelegateIncrease = callProgressIntervalUpdate;
                        // linesChecked belongs to one box. An edge shared by several boxes is
                        // examined again in each of them, but the DividentCount claim keeps those
                        // repeats from creating a second vertex on the same edge.
                        var linesChecked = new HashSet<Guid>();
                        var boxGapList = new List<Edge>();
                        bool processedPoint;

                        for (int l1 = 0; l1 < x.Edges.Count; l1++)
                        {

                          edge = x.Edges[l1];
                          if (progressWindow != null)
                          {
                            if (++progressIntervalTimer == callProgressIntervalDelegateIncrease)
                            {
                              progressWindow.IncreaseProgressValue(callProgressIntervalUpdate);
                              callProgressIntervalDelegateIncrease += callProgressIntervalUpdate;
                            }
                          }
                          if (edge.IsVisible())
                          {
                            if (!linesChecked.Contains(edge.ID))
                            {// Check all unvisited edges again other unvisited lines.
                              linesChecked.Add(edge.ID);
                              for (int p = 0; p < x.Vertexes.Count; p++)
                              { // Check each point for both a gap and line-intercepts
                                t1 = x.Vertexes[p];

                                if (edge.IsVisible())
                                {
                                  // Points already connected to the edge are skipped.
                                  if (!t1.ConnectsTo(edge))
                                  {
                                    if (t1.CloserThan(searchInfo.Distance, edge))
                                    {
                                      // A point already paired in this box is not paired again, so
                                      // each point gets at most one gap per box.
                                      if (!boxGapList.Any(o => o.Begin == t1 || o.End == t1))
                                      {
                                        // A null projection means the point has no usable foot on
                                        // the edge, and the point is skipped.
                                        var intercept = em.Project(t1.Coord, edge.Begin.Coord, edge.End.Coord);
                                        if (intercept != null)
                                        {
                                          processedPoint = false;
                                          // A projection within 0.1 of either end of the edge
                                          // reuses that end, so no vertex is created and the gap
                                          // runs from the existing end to t1.
                                          if (edge.Begin.CloserThan(0.1, intercept))
                                          {
                                            newVertex = edge.Begin;
                                            processedPoint = true;
                                          }
                                          else if (edge.End.CloserThan(0.1, intercept))
                                          {
                                            newVertex = edge.End;
                                            processedPoint = true;
                                          }
                                          if (processedPoint)
                                          {
                                            var newGap = new Edge(newVertex, t1);
                                            newGap.SetVisible(false);
                                            boxGapList.Add(newGap);
                                          }
                                          else if (Interlocked.Increment(ref edge.DividentCount) == 1)
                                          {
                                            // Otherwise only the first task to increment the
                                            // edge's DividentCount creates a vertex at the
                                            // projection. The count is never decremented on this
                                            // path, so a later point near the same edge's
                                            // interior, in this box or any other, gets no gap.
                                            newVertex = ToolHost.Handler.CreateVertex(intercept, edge);
                                            var newGap = new Edge(newVertex, t1);
                                            newGap.SetVisible(false);
                                            boxGapList.Add(newGap);
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }

                            // Line-to-line checks run only when all points, not just endpoints,
                            // are searched. Only later edges in the box are compared, so each pair
                            // is tested once.
                            if (!endPointsOnly && x.Edges != null)
                            { // Measure gaps while checking for intersects.
                              for (int l2 = l1 + 1; l2 < x.Edges.Count; l2++)
                              { // Use only half of the code in the nested for.loop by discarding the s == f part.
                                var edge2 = x.Edges[l2];

                                // Edges already handled as the outer edge, hidden edges and edges
                                // connected to this one are skipped.
                                if ((!linesChecked.Contains(edge2.ID)) && edge2.IsVisible() && (!edge2.ConnectsTo(edge)))
                                {
                                  // As the CreateVertex calls below use them, intercepts[0] lies
                                  // on edge2 and intercepts[1] on edge.
                                  var intercepts = ToolHost.Handler.LineIntercept(edge2, edge, searchInfo.Distance);
                                  if (intercepts != null)
                                  {
                                    // Check if they are within another before continuing with midpoint calculation and gap adding.
                                    if (!em.GreaterThan(intercepts[0], intercepts[1], searchInfo.Distance))
                                    {
                                      // Both edges must be unclaimed. edge2 is claimed first; if
                                      // edge turns out to be already claimed, edge2's count is
                                      // decremented back so edge2 stays free for other pairs. The
                                      // resulting gap runs from the new vertex on edge to the new
                                      // vertex on edge2.
                                      if (Interlocked.Increment(ref edge2.DividentCount) == 1)
                                      {
                                        if (Interlocked.Increment(ref edge.DividentCount) == 1)
                                        {
                                          t1 = ToolHost.Handler.CreateVertex(intercepts[0],
                                            edge2);
                                          t2 = ToolHost.Handler.CreateVertex(intercepts[1],
                                            edge);
                                          var newGap = new Edge(t2, t1);
                                          newGap.SetVisible(false);
                                          boxGapList.Add(newGap);
                                        }
                                        else
                                        {
                                          Interlocked.Decrement(ref edge2.DividentCount);
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        return boxGapList;
                      }, x, TaskCreationOptions.LongRunning);
                    });

          try
          {
            Task[] waitingTasks = new[] { lineIntercepts };
            Task.WaitAll(waitingTasks);
          }
          catch (AggregateException)
          {
          }

          // Box results are appended in box order; gaps found in more than one box are not removed
          // here.
          foreach (List<Edge> taskItem in lineIntercepts.Result)
          {
            if (completeGapList.Count > 0)
            {
              completeGapList.AddRange(taskItem);
            }
            else
            {
              completeGapList.AddRange(taskItem);
            }
          }
          return completeGapList;
        }).ContinueWith((o) =>
        {
          // The continuation runs on the synchronization context captured from the calling UI
          // thread, so it can update the list views; fragments are computed before the result list
          // is filled.
          progressWindow.Close();
          var fragments = ToolHost.Handler.CalculateFragments(false);
          FillListOfFoundGaps(o.Result);
          SetDrawingFragments(fragments);
        }, TaskScheduler.FromCurrentSynchronizationContext());
      }
      catch (Exception)
      {
      }
      // The continuation has already run by this point, so the window is closed here a second
      // time.
      progressWindow.Close();

      return completeGapList;
    }

    /// <summary>
    /// Per-axis difference: coordinate (12, 5, 3) from origin (10, 0, 3) gives (2, 5, 0); a
    /// coordinate below the origin gives a negative offset.
    /// </summary>
    private double[] GetOffsetFromOrigin(double[] coord, double[] origin)
    {
      return new double[] { coord[X] - origin[X], coord[Y] - origin[Y], coord[Z] - origin[Z] };
    }

    /// <summary>
    /// Returns the SectionData tags of the selected fragment items, or null when none is selected.
    /// </summary>
    private List<SectionData> GetSelectedFragments()
    {
      var listViewFragmentList = listViewFragments;
      int selectIndicesCount = listViewFragmentList.SelectedIndices.Count;
      if (selectIndicesCount != 0)
      {
        var selectedElements = new List<SectionData>();
        for (int x = 0; x < listViewFragmentList.SelectedItems.Count; x++)
        {
          selectedElements.Add((SectionData)listViewFragmentList.SelectedItems[x].Tag);
        }
        return selectedElements;
      }
      return null;
    }

    /// <summary>
    /// Selects one gap's points and repaints, without the ShowSelection step of the list overload.
    /// </summary>
    private void SelectPointsInLayout(Edge edge)
    {
      ToolHost.Handler.SelectPoints(edge);
      ToolHost.LayoutControl.RepaintAll();
    }

    /// <summary>
    /// Called with the selected result items; ShowSelection runs between selecting and repainting.
    /// </summary>
    public void SelectPointsInLayout(List<Edge> edges)
    {
      Tool.SelectDuplicates(edges);
    }

    /// <summary>
    /// Rebuilds the fragment list; fragments must not be null. The count label counts every
    /// fragment, but zero-length ones get no item and items keep their position number, so lengths
    /// 5, 0 and 3 give "Area 1" and "Area 3" under a count of 3.
    /// </summary>
    private void SetDrawingFragments(List<SectionData> fragments)
    {
      int fragmentCount = fragments.Count;
      listViewFragments.Clear();

      // Clearing the list drops any fragment selection, so Zoom to is disabled until a fragment is
      // selected again.
      c1CommandZoomTo.Enabled = false;

      labelFragmentCount.Text = this.CountFormat(fragmentCount);

      var mathEngine = VectorSpace.LinearAlgebra();
      for (int i = 0; i < fragmentCount; i++)
      {
        Section section = fragments[i];
        if (section.Length > 0.0)
        {
          double labelValue = mathEngine.Round(section.Length, 2);
          string labelText = "Area " + (i + 1) + ": " + labelValue + "m";
          listViewFragments.Items.Add(labelText).Tag = section;
        }
      }
    }

    /// <summary>
    /// Switching mode clears fragments and results, resets the distance box colour and re-enables
    /// Find; setting the current mode again does nothing. Only the option that applies to the new
    /// mode is shown: connected duplicates for points, end points only for gaps.
    /// </summary>
    private void SetMode(ModeEnum mode)
    {
      if (mode != Mode)
      {
        Mode = mode;
        SetDrawingFragments(new List<SectionData>());
        listViewKeyPoints.Items.Clear();
        textBoxAttachValue.ForeColor = this.ForeColor;
        CheckedGaps.Clear();
        buttonFind.Enabled = true;
        switch (mode)
        {
          case ModeEnum.DuplicatePoints:
            checkBoxConnectedPoints.Visible = true;
            checkBoxOnlyEndPoints.Visible = false;
            labelAttachText.Text = "Connect points within";
            break;
          case ModeEnum.ConnectPointsAndLines:
            checkBoxConnectedPoints.Visible = false;
            checkBoxOnlyEndPoints.Visible = true;
            labelAttachText.Text = "Connect gaps within";
            break;
        }
      }
    }

    /// <summary>
    /// Recomputes fragments as though the checked gaps were connected, shows them, clears the
    /// selection's section list and tells the layout control the attach state changed. count holds
    /// the tags of the checked items, not a number; with none checked an empty list is passed.
    /// </summary>
    private void UpdateGapsAndFragmentsView()
    {
      var count = listViewKeyPoints.CheckedItems.Cast<ListViewItem>().Select(x => x.Tag);
      List<Edge> keyLines = null;
      if (count.Count() > 0)
      {
        keyLines = count.Cast<Edge>().ToList();
      }
      else
      {
        keyLines = new List<Edge>();
      }

      var actualFragments = Tool.CalcFragmentation(keyLines);

      SetDrawingFragments(actualFragments);
      Tool.AttachModified();
    }

    public IToolWithUserInterfaceHost ToolHost { get; set; }

    /// <summary>
    /// The validation logic shared with the development-direction control, working on ToolHost.
    /// </summary>
    private DrawingModelValidationTool Tool
    {
      get
      {
        if (tool == null || tool.Host != ToolHost)
        {
          tool = new DrawingModelValidationTool(ToolHost);
        }
        return tool;
      }
    }
    private DrawingModelValidationTool tool;

    /// <summary>
    /// True when a layout is loaded and its selection holds drawing elements or sections; the Load
    /// handler uses it to preset selection-only search.
    /// </summary>
    public bool HasSelectedPoints
    {
      get
      {
        return ToolHost.Layout != null && (ToolHost.Layout.GetSelection().ContainsDrawingElements ||
          ToolHost.Layout.GetSelection().ContainsSections);
      }
    }

    private double Distance
    {
      get
      {
        double value = -1.0;
        try
        {
          value = Convert.ToDouble(textBoxAttachValue.Text);
        }
        catch
        {
        }
        return value;
      }
    }

    /// <summary>
    /// Red marks a typed distance that has not yet been used for a search; Find turns it black when
    /// the value parses to zero or more.
    /// </summary>
    private void TextBoxAttachValue_TextChanged(object sender, EventArgs e)
    {
      textBoxAttachValue.ForeColor = Color.Red;
    }

    /// <summary>
    /// The fragment list allows one selection. Selecting a fragment selects it in the layout and
    /// enables Zoom to; deselecting clears the fragment selection in the layout.
    /// </summary>
    private void ListViewFragments_SelectedIndexChanged(object sender, EventArgs e)
    {
      var listViewFragmentList = listViewFragments;
      int selectIndicesCount = listViewFragmentList.SelectedIndices.Count;
      if (selectIndicesCount > 0)
      {
        var sections = new List<SectionData>(selectIndicesCount);
        for (int x = 0; x < selectIndicesCount; x++)
        {
          sections.Add((SectionData)listViewFragmentList.Items[listViewFragmentList.SelectedIndices[x]].Tag);
        }

        ToolHost.Handler.SelectFragments(sections);
        ToolHost.LayoutControl.RepaintAll();

        c1CommandZoomTo.Enabled = true;
      }
      else
      {
        c1CommandZoomTo.Enabled = false;
        ToolHost.Handler.SelectFragments(null);
        ToolHost.LayoutControl.RepaintAll();
      }
    }

    /// <summary>
    /// Selects the chosen result's Edge in the layout through SelectPointsInLayout; with nothing
    /// selected an empty list is passed, and Zoom to follows the selection.
    /// </summary>
    private void ListViewKeyPoints_SelectedIndexChanged(object sender, EventArgs e)
    {
      var itemCollection = listViewKeyPoints;
      int selectedItems = itemCollection.SelectedIndices.Count;

      var selectedLines = new List<Edge>(selectedItems);
      for (int x = 0; x < selectedItems; x++)
      {
        selectedLines.Add((Edge)itemCollection.Items[itemCollection.SelectedIndices[x]].Tag);
      }

      c1CommandZoomTo.Enabled = selectedItems > 0;

      SelectPointsInLayout(selectedLines);
    }

    /// <summary>
    /// Find and the selection option stay disabled while the search is awaited, so a second search
    /// cannot start on top of it.
    /// </summary>
    private async void ButtonFind_Click(object sender, EventArgs e)
    {
      // Validate distance.
      double distance = Distance;
      // A negative value, including -1 for unparsable text, searches with distance 0 and leaves
      // the box red.
      if (distance < 0.0)
      {
        distance = 0.0;
      }
      else
      {
        textBoxAttachValue.ForeColor = Color.Black;
      }

      // Find, add keyLines and calculate fragments.
      buttonFind.Enabled = false;
      checkBoxSelection.Enabled = false;
      Task<List<Edge>> tResult = null;
      switch (Mode)
      {
        case ModeEnum.DuplicatePoints:
          // In duplicates mode this handler fills both lists after the await; a null result leaves
          // them as they were.
          tResult = Tool.FindDuplicatePointsMultipleThreads(distance, false, checkBoxConnectedPoints.Checked, false, checkBoxSelection.Checked);
          await tResult;
          if (tResult.Result != null)
          {
            FillListOfFoundGaps(tResult.Result);
            var actualFragments = Tool.CalcFragmentation();
            SetDrawingFragments(actualFragments);
          }
          buttonFind.Enabled = true;
          checkBoxSelection.Enabled = true;
          break;
        case ModeEnum.ConnectPointsAndLines:
          // Gaps mode fills both lists inside FindGapsMultipleThreads' own continuation, so only
          // the controls are restored here.
          tResult = FindGapsMultipleThreads(distance, false, checkBoxOnlyEndPoints.Checked, checkBoxSelection.Checked);
          await tResult;
          buttonFind.Enabled = true;
          checkBoxSelection.Enabled = true;
          break;
      }

      // Update layout.
      ToolHost.LayoutControl.RepaintAll();
    }

    /// <summary>
    /// A right-click over a fragment item opens the menu with Hide all except this shown; a click
    /// over empty space records the list but shows nothing.
    /// </summary>
    private void ListViewFragments_MouseUp(object sender, MouseEventArgs e)
    {
      var listView = (ListView)sender;

      if (e.Button == MouseButtons.Right)
      {
        Point mousePosition = listView.PointToClient(MousePosition);
        ListViewItem selectedRow = listView.GetItemAt(mousePosition.X, mousePosition.Y);

        rightClickControl = listView;
        c1CommandHideAllExceptThis.Visible = true;
        if (selectedRow != null)
          c1ContextMenu1.ShowContextMenu(listView, mousePosition);
      }
    }

    /// <summary>
    /// Same as for fragments, but Hide all except this is hidden because it applies only to
    /// fragments.
    /// </summary>
    private void ListViewKeyPoints_MouseUp(object sender, MouseEventArgs e)
    {
      var listView = (ListView)sender;

      if (e.Button == MouseButtons.Right)
      {
        Point mousePosition = listView.PointToClient(MousePosition);
        ListViewItem selectedRow = listView.GetItemAt(mousePosition.X, mousePosition.Y);

        rightClickControl = listView;
        c1CommandHideAllExceptThis.Visible = false;
        if (selectedRow != null)
          c1ContextMenu1.ShowContextMenu(listView, mousePosition);
      }
    }

    /// <summary>
    /// Zooms to the current layout selection, which the list selection handlers have set to the
    /// chosen fragment or gap.
    /// </summary>
    private void C1CommandZoomTo_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
    {
      ToolHost.ZoomToSelection();
    }

    private void CheckBoxAllKeyPoints_CheckedChanged(object sender, EventArgs e)
    {
      bool check = checkBoxAllKeyPoints.Checked;
      CheckAllKeyPoints(check);
    }

    /// <summary>
    /// Checks made while the list is disabled are ignored; bulk updates rely on this to avoid one
    /// fragment recalculation per item.
    /// </summary>
    private void ListViewKeyPoints_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      var list = (ListView)sender;
      if (list.Enabled)
      {
        CheckKeyPoint();
      }
    }

    /// <summary>
    /// Acts only when the menu came from the fragment list and hides everything except the selected
    /// fragments' full content; the layout is repainted in either case.
    /// </summary>
    private void C1CommandHideAllExceptThis_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
    {
      if (rightClickControl == listViewFragments)
      {
        var sectionList = GetSelectedFragments();
        ToolHost.Handler.HideAllExceptSelected(
          sectionList.Cast<Section>().ToList(),
          CommandHandler.SectionListContentTypeEnum.Segments,
          false
        );
      }
      ToolHost.LayoutControl.RepaintAll();
    }

    /// <summary>
    /// A ConnectPointsAndLines start flips the mode toggles, forces selection-only search and
    /// starts a search without awaiting it. Otherwise selection-only search is enabled and preset
    /// only when something is already selected.
    /// </summary>
    private void LayoutValidationDuplicatePointsControl_Load(object sender, EventArgs e)
    {
      if (StartMode == ModeEnum.ConnectPointsAndLines)
      {
        c1CheckBoxGaps.Checked = true;
        c1CheckBoxDuplicatePoints.Checked = false;
        SetMode(ModeEnum.ConnectPointsAndLines);
        checkBoxSelection.Enabled = true;
        checkBoxSelection.Checked = true;

        ButtonFind_Click(buttonFind, EventArgs.Empty);
      }
      else if (HasSelectedPoints)
      {
        checkBoxSelection.Enabled = true;
        checkBoxSelection.Checked = true;
      }
    }

    /// <summary>
    /// Lowers an offset by boxMargin, clamped at zero: offset 7 with margin 2 gives 5, and offset 1
    /// gives 0.
    /// </summary>
    private double LowerMargin(double offset, double boxMargin)
    {
      if (offset > boxMargin)
        return offset - boxMargin;
      else
        return 0;
    }

    /// <summary>
    /// The two toggles behave as a pair: checking one unchecks the other and switches mode.
    /// </summary>
    private void C1CheckBoxDuplicatePoints_CheckedChanged(object sender, EventArgs e)
    {
      if (c1CheckBoxDuplicatePoints.Checked)
      {
        c1CheckBoxGaps.Checked = false;
        SetMode(ModeEnum.DuplicatePoints);
      }
    }

    private void C1CheckBoxGaps_CheckedChanged(object sender, EventArgs e)
    {
      if (c1CheckBoxGaps.Checked)
      {
        c1CheckBoxDuplicatePoints.Checked = false;
        SetMode(ModeEnum.ConnectPointsAndLines);
      }
    }

    /// <summary>
    /// Raises an offset by boxMargin, clamped at maxExtent: with extent 20 and margin 2, offset 10
    /// gives 12 and offset 19 gives 20.
    /// </summary>
    private double UpperMargin(double offset, double boxMargin, double maxExtent)
    {
      if (offset < maxExtent - boxMargin)
        return offset + boxMargin;
      else
        return maxExtent;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a two-row layout: the search panel (mode toggles, distance box, options and checkable
    /// result list) takes 70 percent of the height, with the fragment list below. It also wires
    /// every event handler in this class and the context menu with Zoom to and Hide all except
    /// this.
    /// </summary>
    private void InitializeComponent()
    {
      extendedPanelFragments = new ExtendedPanel.ExtendedPanel();
      labelFragmentCount = new Label();
      listViewFragments = new ListView();
      labelFragmentsTitle = new Label();
      extendedPanelAttach = new ExtendedPanel.ExtendedPanel();
      checkBoxSelection = new CheckBox();
      checkBoxConnectedPoints = new CheckBox();
      labelKeyPointsCount = new Label();
      buttonFind = new Button();
      textBoxAttachValue = new C1.Win.C1Input.C1NumericEdit();
      labelAttachUnit = new Label();
      checkBoxAllKeyPoints = new CheckBox();
      labelAttachText = new Label();
      listViewKeyPoints = new ListView();
      tableLayoutPanel1 = new TableLayoutPanel();
      c1ContextMenu1 = new C1.Win.C1Command.C1ContextMenu();
      c1CommandLinkZoomTo = new C1.Win.C1Command.C1CommandLink();
      c1CommandZoomTo = new C1.Win.C1Command.C1Command();
      c1CommandLinkHideAllExceptThis = new C1.Win.C1Command.C1CommandLink();
      c1CommandHideAllExceptThis = new C1.Win.C1Command.C1Command();
      c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
      checkBoxOnlyEndPoints = new CheckBox();
      c1CheckBoxDuplicatePoints = new C1.Win.C1Input.C1CheckBox();
      c1CheckBoxGaps = new C1.Win.C1Input.C1CheckBox();
      extendedPanelFragments.SuspendLayout();
      extendedPanelAttach.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)textBoxAttachValue).BeginInit();
      tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)c1CommandHolder1).BeginInit();
      ((System.ComponentModel.ISupportInitialize)c1CheckBoxDuplicatePoints).BeginInit();
      ((System.ComponentModel.ISupportInitialize)c1CheckBoxGaps).BeginInit();
      SuspendLayout();
      //
      // extendedPanelFragments
      //
      extendedPanelFragments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      extendedPanelFragments.BorderColor = Color.Gray;
      extendedPanelFragments.CaptionColorOne = Color.White;
      extendedPanelFragments.CaptionColorTwo = Color.FromArgb(155, 255, 165, 0);
      extendedPanelFragments.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      extendedPanelFragments.CaptionTextColor = Color.Black;
      extendedPanelFragments.Controls.Add(labelFragmentCount);
      extendedPanelFragments.Controls.Add(listViewFragments);
      extendedPanelFragments.Controls.Add(labelFragmentsTitle);
      extendedPanelFragments.DirectionCtrlColor = Color.DarkGray;
      extendedPanelFragments.DirectionCtrlHoverColor = Color.Orange;
      extendedPanelFragments.Location = new Point(3, 320);
      extendedPanelFragments.Name = "extendedPanelFragments";
      extendedPanelFragments.ShowCaption = false;
      extendedPanelFragments.Size = new Size(352, 131);
      extendedPanelFragments.TabIndex = 25;
      //
      // labelFragmentCount
      //
      labelFragmentCount.AutoSize = true;
      labelFragmentCount.Location = new Point(122, 18);
      labelFragmentCount.Name = "labelFragmentCount";
      labelFragmentCount.Size = new Size(51, 13);
      labelFragmentCount.TabIndex = 24;
      labelFragmentCount.Text = "Not done";
      //
      // listViewFragments
      //
      listViewFragments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listViewFragments.BackColor = SystemColors.Control;
      listViewFragments.BorderStyle = BorderStyle.None;
      listViewFragments.HideSelection = false;
      listViewFragments.Location = new Point(16, 40);
      listViewFragments.MultiSelect = false;
      listViewFragments.Name = "listViewFragments";
      listViewFragments.Size = new Size(328, 83);
      listViewFragments.TabIndex = 23;
      listViewFragments.UseCompatibleStateImageBehavior = false;
      listViewFragments.View = System.Windows.Forms.View.List;
      listViewFragments.SelectedIndexChanged += ListViewFragments_SelectedIndexChanged;
      listViewFragments.MouseUp += ListViewFragments_MouseUp;
      //
      // labelFragmentsTitle
      //
      labelFragmentsTitle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
      labelFragmentsTitle.Location = new Point(16, 16);
      labelFragmentsTitle.Name = "labelFragmentsTitle";
      labelFragmentsTitle.Size = new Size(100, 23);
      labelFragmentsTitle.TabIndex = 20;
      labelFragmentsTitle.Text = "Fragments";
      //
      // extendedPanelAttach
      //
      extendedPanelAttach.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      extendedPanelAttach.BorderColor = Color.Gray;
      extendedPanelAttach.CaptionColorOne = Color.White;
      extendedPanelAttach.CaptionColorTwo = Color.FromArgb(155, 255, 165, 0);
      extendedPanelAttach.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      extendedPanelAttach.CaptionTextColor = Color.Black;
      extendedPanelAttach.Controls.Add(c1CheckBoxGaps);
      extendedPanelAttach.Controls.Add(c1CheckBoxDuplicatePoints);
      extendedPanelAttach.Controls.Add(checkBoxOnlyEndPoints);
      extendedPanelAttach.Controls.Add(checkBoxSelection);
      extendedPanelAttach.Controls.Add(checkBoxConnectedPoints);
      extendedPanelAttach.Controls.Add(labelKeyPointsCount);
      extendedPanelAttach.Controls.Add(buttonFind);
      extendedPanelAttach.Controls.Add(textBoxAttachValue);
      extendedPanelAttach.Controls.Add(checkBoxAllKeyPoints);
      extendedPanelAttach.Controls.Add(labelAttachText);
      extendedPanelAttach.Controls.Add(listViewKeyPoints);
      extendedPanelAttach.Controls.Add(labelAttachUnit);
      extendedPanelAttach.DirectionCtrlColor = Color.DarkGray;
      extendedPanelAttach.DirectionCtrlHoverColor = Color.Orange;
      extendedPanelAttach.Location = new Point(3, 3);
      extendedPanelAttach.Name = "extendedPanelAttach";
      extendedPanelAttach.ShowCaption = false;
      extendedPanelAttach.Size = new Size(352, 311);
      extendedPanelAttach.TabIndex = 24;
      //
      // checkBoxSelection
      //
      checkBoxSelection.AutoSize = true;
      checkBoxSelection.Enabled = false;
      checkBoxSelection.Location = new Point(194, 78);
      checkBoxSelection.Margin = new Padding(2);
      checkBoxSelection.Name = "checkBoxSelection";
      checkBoxSelection.Size = new Size(156, 17);
      checkBoxSelection.TabIndex = 36;
      checkBoxSelection.Text = "Search selected points only";
      checkBoxSelection.UseVisualStyleBackColor = true;
      //
      // checkBoxConnectedPoints
      //
      checkBoxConnectedPoints.AutoSize = true;
      checkBoxConnectedPoints.Location = new Point(18, 78);
      checkBoxConnectedPoints.Margin = new Padding(2);
      checkBoxConnectedPoints.Name = "checkBoxConnectedPoints";
      checkBoxConnectedPoints.Size = new Size(166, 17);
      checkBoxConnectedPoints.TabIndex = 35;
      checkBoxConnectedPoints.Text = "Include connected duplicates";
      checkBoxConnectedPoints.UseVisualStyleBackColor = true;
      //
      // labelKeyPointsCount
      //
      labelKeyPointsCount.AutoSize = true;
      labelKeyPointsCount.Location = new Point(122, 102);
      labelKeyPointsCount.Name = "labelKeyPointsCount";
      labelKeyPointsCount.Size = new Size(51, 13);
      labelKeyPointsCount.TabIndex = 27;
      labelKeyPointsCount.Text = "Not done";
      //
      // buttonFind
      //
      buttonFind.DialogResult = DialogResult.Cancel;
      buttonFind.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      buttonFind.Location = new Point(208, 53);
      buttonFind.Name = "buttonFind";
      buttonFind.Size = new Size(54, 23);
      buttonFind.TabIndex = 24;
      buttonFind.Text = "Find...";
      buttonFind.Click += ButtonFind_Click;
      //
      // textBoxAttachValue
      //
      textBoxAttachValue.ErrorInfo.CanLoseFocus = true;
      textBoxAttachValue.ImagePadding = new Padding(0);
      textBoxAttachValue.Label = labelAttachUnit;
      textBoxAttachValue.Location = new Point(129, 55);
      textBoxAttachValue.Name = "textBoxAttachValue";
      textBoxAttachValue.Size = new Size(40, 18);
      textBoxAttachValue.TabIndex = 16;
      textBoxAttachValue.Tag = null;
      textBoxAttachValue.TextAlign = HorizontalAlignment.Right;
      textBoxAttachValue.Value = new decimal(new int[] { 1, 0, 0, 65536 });
      textBoxAttachValue.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
      textBoxAttachValue.TextChanged += TextBoxAttachValue_TextChanged;
      //
      // labelAttachUnit
      //
      labelAttachUnit.Location = new Point(172, 55);
      labelAttachUnit.Name = "labelAttachUnit";
      labelAttachUnit.Size = new Size(42, 16);
      labelAttachUnit.TabIndex = 18;
      labelAttachUnit.Text = "meter.";
      labelAttachUnit.TextAlign = ContentAlignment.BottomLeft;
      //
      // checkBoxAllKeyPoints
      //
      checkBoxAllKeyPoints.AutoSize = true;
      checkBoxAllKeyPoints.Location = new Point(18, 101);
      checkBoxAllKeyPoints.Name = "checkBoxAllKeyPoints";
      checkBoxAllKeyPoints.Size = new Size(69, 17);
      checkBoxAllKeyPoints.TabIndex = 25;
      checkBoxAllKeyPoints.Text = "Select all";
      checkBoxAllKeyPoints.UseVisualStyleBackColor = true;
      checkBoxAllKeyPoints.CheckedChanged += CheckBoxAllKeyPoints_CheckedChanged;
      //
      // labelAttachText
      //
      labelAttachText.Location = new Point(16, 55);
      labelAttachText.Name = "labelAttachText";
      labelAttachText.Size = new Size(119, 16);
      labelAttachText.TabIndex = 24;
      labelAttachText.Text = "Connect points within";
      labelAttachText.TextAlign = ContentAlignment.BottomLeft;
      //
      // listViewKeyPoints
      //
      listViewKeyPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listViewKeyPoints.BackColor = SystemColors.Control;
      listViewKeyPoints.BorderStyle = BorderStyle.None;
      listViewKeyPoints.CheckBoxes = true;
      listViewKeyPoints.HideSelection = false;
      listViewKeyPoints.Location = new Point(16, 124);
      listViewKeyPoints.MultiSelect = false;
      listViewKeyPoints.Name = "listViewKeyPoints";
      listViewKeyPoints.Size = new Size(328, 181);
      listViewKeyPoints.TabIndex = 23;
      listViewKeyPoints.UseCompatibleStateImageBehavior = false;
      listViewKeyPoints.View = System.Windows.Forms.View.List;
      listViewKeyPoints.ItemChecked += ListViewKeyPoints_ItemChecked;
      listViewKeyPoints.SelectedIndexChanged += ListViewKeyPoints_SelectedIndexChanged;
      listViewKeyPoints.MouseUp += ListViewKeyPoints_MouseUp;
      //
      // tableLayoutPanel1
      //
      tableLayoutPanel1.ColumnCount = 1;
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.Controls.Add(extendedPanelFragments, 0, 1);
      tableLayoutPanel1.Controls.Add(extendedPanelAttach, 0, 0);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 2;
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 70F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
      tableLayoutPanel1.Size = new Size(358, 454);
      tableLayoutPanel1.TabIndex = 26;
      //
      // c1ContextMenu1
      //
      c1ContextMenu1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] { c1CommandLinkZoomTo, c1CommandLinkHideAllExceptThis });
      c1ContextMenu1.Name = "c1ContextMenu1";
      c1ContextMenu1.ShortcutText = "";
      //
      // c1CommandLinkZoomTo
      //
      c1CommandLinkZoomTo.Command = c1CommandZoomTo;
      //
      // c1CommandZoomTo
      //
      c1CommandZoomTo.Name = "c1CommandZoomTo";
      c1CommandZoomTo.ShortcutText = "";
      c1CommandZoomTo.Text = "Zoom to";
      c1CommandZoomTo.Click += C1CommandZoomTo_Click;
      //
      // c1CommandLinkHideAllExceptThis
      //
      c1CommandLinkHideAllExceptThis.Command = c1CommandHideAllExceptThis;
      c1CommandLinkHideAllExceptThis.SortOrder = 1;
      //
      // c1CommandHideAllExceptThis
      //
      c1CommandHideAllExceptThis.Name = "c1CommandHideAllExceptThis";
      c1CommandHideAllExceptThis.ShortcutText = "";
      c1CommandHideAllExceptThis.Text = "Hide all except this";
      c1CommandHideAllExceptThis.Click += C1CommandHideAllExceptThis_Click;
      //
      // c1CommandHolder1
      //
      c1CommandHolder1.Commands.Add(c1ContextMenu1);
      c1CommandHolder1.Commands.Add(c1CommandZoomTo);
      c1CommandHolder1.Commands.Add(c1CommandHideAllExceptThis);
      c1CommandHolder1.Owner = this;
      //
      // checkBoxOnlyEndPoints
      //
      checkBoxOnlyEndPoints.AutoSize = true;
      checkBoxOnlyEndPoints.Checked = true;
      checkBoxOnlyEndPoints.CheckState = CheckState.Checked;
      checkBoxOnlyEndPoints.Location = new Point(194, 98);
      checkBoxOnlyEndPoints.Margin = new Padding(2);
      checkBoxOnlyEndPoints.Name = "checkBoxOnlyEndPoints";
      checkBoxOnlyEndPoints.Size = new Size(134, 17);
      checkBoxOnlyEndPoints.TabIndex = 37;
      checkBoxOnlyEndPoints.Text = "Search only end points";
      checkBoxOnlyEndPoints.UseVisualStyleBackColor = true;
      checkBoxOnlyEndPoints.Visible = false;
      //
      // c1CheckBoxDuplicatePoints
      //
      c1CheckBoxDuplicatePoints.Appearance = Appearance.Button;
      c1CheckBoxDuplicatePoints.BorderStyle = BorderStyle.Fixed3D;
      c1CheckBoxDuplicatePoints.Checked = true;
      c1CheckBoxDuplicatePoints.CheckState = CheckState.Checked;
      c1CheckBoxDuplicatePoints.Location = new Point(18, 12);
      c1CheckBoxDuplicatePoints.Name = "c1CheckBoxDuplicatePoints";
      c1CheckBoxDuplicatePoints.Size = new Size(155, 37);
      c1CheckBoxDuplicatePoints.TabIndex = 38;
      c1CheckBoxDuplicatePoints.Text = "Duplicate Points";
      c1CheckBoxDuplicatePoints.TextAlign = ContentAlignment.MiddleCenter;
      c1CheckBoxDuplicatePoints.UseVisualStyleBackColor = true;
      c1CheckBoxDuplicatePoints.Value = true;
      c1CheckBoxDuplicatePoints.CheckedChanged += C1CheckBoxDuplicatePoints_CheckedChanged;
      //
      // c1CheckBoxGaps
      //
      c1CheckBoxGaps.Appearance = Appearance.Button;
      c1CheckBoxGaps.BorderStyle = BorderStyle.Fixed3D;
      c1CheckBoxGaps.Location = new Point(189, 12);
      c1CheckBoxGaps.Name = "c1CheckBoxGaps";
      c1CheckBoxGaps.Size = new Size(155, 37);
      c1CheckBoxGaps.TabIndex = 38;
      c1CheckBoxGaps.Text = "Connect gaps";
      c1CheckBoxGaps.TextAlign = ContentAlignment.MiddleCenter;
      c1CheckBoxGaps.UseVisualStyleBackColor = true;
      c1CheckBoxGaps.Value = false;
      c1CheckBoxGaps.CheckedChanged += C1CheckBoxGaps_CheckedChanged;
      //
      // LayoutValidationDuplicatePointsControl
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tableLayoutPanel1);
      Name = "LayoutValidationDuplicatePointsControl";
      Size = new Size(358, 454);
      Load += LayoutValidationDuplicatePointsControl_Load;
      extendedPanelFragments.ResumeLayout(false);
      extendedPanelFragments.PerformLayout();
      extendedPanelAttach.ResumeLayout(false);
      extendedPanelAttach.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)textBoxAttachValue).EndInit();
      tableLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)c1CommandHolder1).EndInit();
      ((System.ComponentModel.ISupportInitialize)c1CheckBoxDuplicatePoints).EndInit();
      ((System.ComponentModel.ISupportInitialize)c1CheckBoxGaps).EndInit();
      ResumeLayout(false);
    }
  }
}
