/*
 * The layout validation logic shared by the validation screens: the duplicate-point search, the
 * automatic development direction, fragmentation and the selection of findings in the layout.
 * LayoutValidationDuplicatePointsControl, LayoutValidationDevelopmentDirectionControl and
 * LayoutValidationWizardControl call it on their host's layout and command handler. Registered as a
 * tool, it opens the LayoutValidationForm for the DrawingValidation command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
  public class DrawingModelValidationTool : MiningTool
  {
    private DeveloperGUI mainControl;

    /// <summary>
    /// Cleared to stop a running duplicate-point search; each search sets it again when it starts.
    /// </summary>
    public volatile bool OKToContinue = true;

    public DrawingModelValidationTool() : base(ToolCategoryEnum.UtilityTool)
    {
    }

    /// <summary>
    /// A tool working on the layout, command handler and layout control of a validation host.
    /// </summary>
    public DrawingModelValidationTool(IToolWithUserInterfaceHost host) : this()
    {
      Host = host;
      mainControl = host.LayoutControl;
    }

    public IToolWithUserInterfaceHost Host { get; private set; }

    public CommandHandler Handler { get { return Host.Handler; } }

    public SceneGraph Layout { get { return Host.Layout; } }

    /// <summary>
    /// Opens the layout validation window on the layout control's drawing model; startMode 1 opens
    /// it on the search for points and lines that nearly meet.
    /// </summary>
    public override void Exec(int startMode)
    {
      if (mainControl != null)
      {
        SceneGraph drawingModel = mainControl.ModelContent;
        var form = new LayoutValidationForm(new CommandHandler(drawingModel), drawingModel, mainControl);
        form.SetStartMode(startMode);
        Host = form;
        mainControl.CreateSubForm(form, "Layout validation", false, true).Closed += (sender, e) => CloseTool();
      }
    }

    /// <summary>
    /// Fragments of the whole layout.
    /// </summary>
    public List<SectionData> CalcFragmentation()
    {
      return Handler.CalculateFragmentation(null);
    }

    /// <summary>
    /// Fragments of the layout as though the given gaps were already connected.
    /// </summary>
    public List<SectionData> CalcFragmentation(List<Edge> connectedGaps)
    {
      return Handler.RecalculateFragmentsWithConnectedGaps(connectedGaps, false);
    }

    /// <summary>
    /// Fragments formed by the given segments.
    /// </summary>
    public List<SectionData> CalcFragmentation(List<SectionData> segments)
    {
      return Handler.CalculateFragmentation(segments);
    }

    /// <summary>
    /// Clears the selected sections and tells the layout control that the attach state changed.
    /// </summary>
    public void AttachModified()
    {
      Layout.GetSelection().GetSections().Clear();
      mainControl.SetDisplayMode(DevManager.Display.AttachChanged);
    }

    public void SelectFragments(IEnumerable<SectionData> fragments)
    {
      Handler.SelectFragments(fragments == null ? null : fragments.ToList());
      mainControl.RepaintAll();
    }

    /// <summary>
    /// A null fragment clears the selection.
    /// </summary>
    public void SelectFragment(SectionData fragment)
    {
      SelectFragments(fragment == null ? null : new[] { fragment });
    }

    /// <summary>
    /// Selects the points of the given duplicates or gaps and shows them.
    /// </summary>
    public void SelectDuplicates(IEnumerable<Edge> keyPoints)
    {
      Handler.SelectPoints(keyPoints.ToList());
      Host.ShowSelection();
      mainControl.RepaintAll();
    }

    public void ZoomToSelection()
    {
      Host.ZoomToSelection();
    }

    /// <summary>
    /// Merges the two points of each given duplicate.
    /// </summary>
    public void MergeDuplicatePoints(List<Edge> keyPoints)
    {
      Handler.MergePoints(keyPoints);
    }

    /// <summary>
    /// Removes the selected items from the layout.
    /// </summary>
    public void RemoveSelectedItem()
    {
      Handler.RemoveObjects();
      mainControl.RepaintAll();
    }

    /// <summary>
    /// Collects pairs of vertices within distance of each other as hidden Edges from t1 to t2. The
    /// sorted vertex list is split into contiguous ranges, and parallel tasks scan those ranges
    /// against the whole list. The task results are then merged so that no vertex pairing already
    /// recorded is contradicted. Returns null when there are no vertices to search.
    /// Clearing OKToContinue during the run ends the search early.
    /// </summary>
    public async Task<List<Edge>> FindDuplicatePointsMultipleThreads(double distance, bool invisibleParts,
      bool connectedPoints, bool endPoints, bool selectedPoints)
    {
      var completeGapList = new List<Edge>();
      OKToContinue = true;
      // The maximum is raised to the vertex count once the list is known; the window is closed on
      // both return paths.
      var progressWindow = new ProgressClass(new[] { "Searching for duplicates" }) { Maximum = 1L };
      progressWindow.SetProgressValue(0L);

      List<Vertex> vertexList = null;

      var layout = Layout;
      if (selectedPoints)
      {
        // Selected drawing elements take precedence over selected sections; sections are expanded
        // to their content before vertices are collected.
        if (layout.GetSelection().ContainsDrawingElements)
          vertexList = Vertex.SortedVertexArray(layout.GetSelection().GetGraph());
        else if (layout.GetSelection().ContainsSections)
        {
          var content = layout.GetSelection().GetSectionContent(
            layout.GetSelection().GetSections());
          vertexList = Vertex.SortedVertexArray(new ElementList(
            new GraphList(content)));
        }
        else
        {
          vertexList = new List<Vertex>();
        }

        // In selection mode the typed distance is replaced by double.MaxValue as the limit passed
        // to CloserThan.
        distance = double.MaxValue;
      }
      else {
        vertexList = Vertex.SortedVertexArray(layout.GetGraph());
      }

      // Returning null makes ButtonFind_Click leave both lists as they were.
      if (vertexList.Count == 0)
      {
        progressWindow.Close();
        return null;
      }

      progressWindow.Maximum = vertexList.Count;
      progressWindow.IncreaseProgressValue(0L);
      await Task.Run(() =>
      {
        // One core is left free and one task is used per 10000 vertices: 25000 vertices on 8 cores
        // gives min(7, 2) = 2 tasks, and fewer than 10000 vertices always gives 1.
        int numThreads = Environment.ProcessorCount - 1;
        int size = vertexList.Count / 10000;
        numThreads = Math.Min(numThreads, size);
        if (numThreads < 1)
          numThreads = 1;

        // Integer division, with the last task also taking the remainder: 25001 vertices over 2
        // tasks gives ranges of 12500 and 12501.
        int numElementsPerThread = vertexList.Count / numThreads;

        // Start threads that each find duplicates within one part of linefeatures.
        List<Task<List<Edge>>> spawnedTasks = new List<Task<List<Edge>>>();
        // Each task advances the shared progress window in steps of this interval, not once per
        // vertex.
        int callProgressIntervalUpdate = Constants.GetProgressIntervalUpdate(vertexList.Count);
        for (int index = 0; index < numThreads; index++)
        {
          Params taskParams = new Params
          {
            vertexStart = index * numElementsPerThread,
            vertexCount = numElementsPerThread + ((index == numThreads - 1) ? vertexList.Count % numElementsPerThread : 0)
          };
          Task<List<Edge>> t;
          t = Task<List<Edge>>.Factory.StartNew((obj) =>
          {
            int progressIntervalTimer = 0;
            int callProgressIntervalDelegateIncrease = callProgressIntervalUpdate;
            Params p = (Params)obj;
            var completeEdgeList = new List<Edge>();
            // verticesChecked belongs to one task. A vertex already used as t1 or already paired
            // as t2 is skipped both as a later t1 and as a partner, so within a task each vertex
            // is the End of at most one Edge; tasks do not see each other's marks.
            var verticesChecked = new HashSet<Guid>();
            // Clearing OKToContinue stops every task at its next vertex; what was found is kept.
            for (int i = p.vertexStart; i < p.vertexStart + p.vertexCount && OKToContinue; i++)
            {
              Vertex t1 = vertexList[i];
              if (progressWindow != null)
              {
                if (++progressIntervalTimer == callProgressIntervalDelegateIncrease)
                {
                  progressWindow.IncreaseProgressValue(callProgressIntervalUpdate);
                  callProgressIntervalDelegateIncrease += callProgressIntervalUpdate;
                }
              }
              if (!verticesChecked.Contains(t1.ID))
              { // Check all unvisited points againt this point.
                verticesChecked.Add(t1.ID);
                // Scanning the whole list rather than only this task's range means a pair that
                // straddles two ranges may be found by both tasks; the merge after WaitAll
                // reconciles such pairs.
                for (int i2 = 0; i2 < vertexList.Count; i2++)
                {
                  Vertex t2 = vertexList[i2];
                  if (!verticesChecked.Contains(t2.ID))
                  {
                    // Pairs already joined by a visible element are skipped unless connectedPoints
                    // is set; a joining element that is hidden does not count as a connection.
                    if (connectedPoints || (!t1.ConnectsTo(t2) || !((Graph)t1.ConnectionTo(t2)).IsVisible()))
                    { // Don't list points that are connected already.
                      // With endPoints set, only t2 has to be an endpoint; t1 is not tested.
                      if (!endPoints || t2.IsEndpoint())
                      { // Check only endpoints if wanted.
                        if (t1.CloserThan(distance, t2, true))
                        {
                          // Apply later passes these Edges to MergePoints; Begin is always the
                          // scanned vertex t1.
                          var newEdge = new Edge(t1, t2);
                          newEdge.SetVisible(false);
                          completeEdgeList.Add(newEdge);
                          verticesChecked.Add(t2.ID);
                        }
                      }
                    }
                  }
                }
              }
            }
            return completeEdgeList;
          }, taskParams);
          spawnedTasks.Add(t);
        }

        // An AggregateException from a faulted task is caught here, but reading that task's Result
        // below throws again.
        try
        {
          Task[] waitingTasks = spawnedTasks.ToArray();
          Task.WaitAll(waitingTasks);
        }
        catch (AggregateException)
        {
        }

        // Results are merged in task order.
        foreach (var task in spawnedTasks)
        {
          if (completeGapList.Count > 0)
          {
            // A later task's Edge is kept only if its Begin is not already an End and its End is
            // not already a Begin in the merged list. With (a,b) merged, a later (b,a) is dropped
            // because b is already an End, while an unrelated (c,d) is kept. Distinct runs before
            // ToDictionary to avoid duplicate-key exceptions.
            var pointsToKeep = completeGapList.Select(o => o.Begin.ID).Distinct().ToDictionary(x => x, x => x);
            var pointsToRemove = task.Result.Select(o => o.End.ID);
            var resultingPointsToRemove = pointsToRemove.Where(o => !pointsToKeep.ContainsKey(o)).Distinct().ToDictionary(x => x, x => x);

            var pointToRemoveAlready = completeGapList.Select(o => o.End.ID).Distinct().ToDictionary(x => x, x => x);
            var pointsToKeepAlready = task.Result.Select(o => o.Begin.ID);
            var resultingPointsToKeep = pointsToKeepAlready.Where(o => !pointToRemoveAlready.ContainsKey(o)).Distinct().ToDictionary(x => x, x => x);

            // Remove gaps between points that are already merged within any thread.
            var actualNewOesToSave = task.Result.Where(o => resultingPointsToKeep.ContainsKey(o.Begin.ID) && resultingPointsToRemove.ContainsKey(o.End.ID));

            completeGapList.AddRange(actualNewOesToSave);
          }
          else
          {
            // Until something has been merged, a task's results are taken whole, so the first
            // non-empty task is never filtered.
            completeGapList.AddRange(task.Result);
          }
        }
      });
      progressWindow.Close();
      return completeGapList;
    }

    /// <summary>
    /// Go through all segments of the layout and try to find a development direction for all segments that don't have
    /// it set. Finally check continuity for the whole layout. 
    /// </summary>
    public List<SectionData> SetDevelopmentDirectionAutomatically(SyvoLia.Graphics.Base.ProgressControl2 progressControl, out Dictionary<Guid, SectionData> segmentsNotChecked, out string error)
    {
        // error is left null on every path of this method.
        error = null;
        segmentsNotChecked = null;
        if (progressControl != null)
            progressControl.Clear();
        List<SyvoLia.Baseclasses.SectionData> list = new List<SectionData>();
        SyvoLia.Baseclasses.LayoutData layoutData = (SyvoLia.Baseclasses.LayoutData)Layout;

        // Default progress step: the bar advances once per checked segment.
        int progress = 1;

        /* Find all vertices that have only one segment connected to them.
         * */
        if (progressControl != null)
        {
            int segmentCount = 0;
            var developmentSections = layoutData.FindDevelopmentSections();
            if (developmentSections != null)
                segmentCount = developmentSections.Sum(o => o.SegmentCount);
            progressControl.Maximum = segmentCount;
            // Larger layouts advance the bar in coarser steps, for example 600 segments gives
            // 10, 5000 gives 100 and 20000 gives 200; at 500 or fewer the step stays 1.
            if (segmentCount > 500)
                progress = segmentCount > 10000 ? 200 : (segmentCount > 3000 ? 100 : 10);
        }


        List<SyvoLia.Baseclasses.Graph> graphAsList = Layout.GetGraph().GetAsList();
        List<Vertex> vertices = null;
        int nextProgress = 0, progressCount = 0;
        bool modified;
        if (graphAsList != null)
        {
            /* We assume that heading segments point in the correct direction already.*/
            vertices = (from o1 in graphAsList where o1 is SyvoLia.Baseclasses.Vertex select o1 as SyvoLia.Baseclasses.Vertex into sc where Layout.GetSegmentsAt(sc).Count() == 1 select sc).ToList();
            // Dead-end pass: every vertex here has exactly one segment, so index 0 below is
            // always that segment.
            if (vertices != null)
            {
                for (int i = 0; i < vertices.Count; i++)
                {
                    var s = (SectionData)Layout.GetSegmentsAt(vertices[i])[0];
                    // a section that is not segmented is its own segment, without a parent
                    if (((SectionData)(s.Parent ?? s)).DevelopmentSection)
                    {
                        // The segment is aligned to the dead end first, so the start point
                        // computed next is judged against that vertex.
                        s.Align(vertices[i]);

                        /* Set development head vertex */
                        Vertex start = layoutData.GetStartPointForDevelopment(s, out modified);
                        // Only segments whose start lies at the dead end, or whose start
                        // lookup reported a modification, are recorded as changed.
                        if ((start == vertices[i]) || modified)
                        {
                            list.Add(s);
                            if (modified)
                            {
                                // After marking the segment Directed the start point is asked
                                // for again, and the flip below uses that second answer.
                                s.Directed = true;
                                start = layoutData.GetStartPointForDevelopment(s, out modified);
                            }
                            if (start == vertices[i])
                            {
                                /* Reverse the section */
                                s.Reversed = !s.Reversed;
                            }
                        }
                    }
                }
            }
            // IDs of segments the walk reached; any development segment missing from this set
            // at the end is reported as not checked.
            HashSet<Guid> segmentsChecked = new HashSet<Guid>();

            /* Proceed setting development direction going backwards.*/
            List<Vertex> heads = layoutData.GetReachableHeadings();
            Vertex v1, v2, v3;
            // visitedVertexes keeps a vertex from being expanded twice. cumulusSections holds
            // segments that point against the walk, keyed by segment ID, and cumulusVertexes
            // holds their far vertices. Both are acted on only when the queue runs dry.
            HashSet<Guid> visitedVertexes = new HashSet<Guid>();
            HashSet<Guid> cumulusVertexes = new HashSet<Guid>();
            Dictionary<Guid, SectionData> cumulusSections = new Dictionary<Guid, SectionData>();
            List<SectionData> sections;
            int counter = 0;
            if (heads != null && heads.Count > 0)
            {
                nextProgress = progress;
                while (heads.Count > 0)
                {
                    counter++;
                    // heads works as a FIFO queue (taken from index 0, appended at the end),
                    // so the walk spreads breadth-first from all headings at once.
                    v1 = heads[0];
                    heads.RemoveAt(0);
                    if (!visitedVertexes.Contains(v1.ID))
                    {
                        visitedVertexes.Add(v1.ID);
                        sections = Layout.GetSegmentsAt(v1, false).Cast<SectionData>().ToList();

                        /* If the vertex is in the cumulus vertices, then remove the sections from the index 
                         * and remove the vertex.*/
                        if (cumulusVertexes.Contains(v1.ID))
                        {
                            // Reaching a pending segment's far vertex through correctly
                            // directed segments cancels its flip, because its ID is dropped
                            // here before the queue empties.
                            foreach (var section in sections)
                                cumulusSections.Remove(section.ID);
                            cumulusVertexes.Remove(v1.ID);
                        }

                        for (int i = 0; i < sections.Count; i++)
                        {
                            // Disabled sections and non-development sections are skipped, so
                            // their segments end up in the not-checked set.
                            SectionData parent = (SectionData)(sections[i].Parent ?? sections[i]);
                            // A segment checked already was reached from its other end: aligning it
                            // again would turn the direction just set.
                            if (!parent.Disabled && parent.DevelopmentSection && !segmentsChecked.Contains(sections[i].ID))
                            {
                                // Aligning to v1 makes GetLastVertex return the opposite end,
                                // which is the vertex the walk moves to next.
                                sections[i].Align(v1);

                                v2 = layoutData.GetStartPointForDevelopment((SectionData)sections[i], out modified);
                                v3 = sections[i].GetLastVertex();

                                // A segment whose far end is already visited was reached from
                                // that side, so it is not counted or queued again.
                                if (!visitedVertexes.Contains(v3.ID))
                                {
                                    segmentsChecked.Add(sections[i].ID);
                                    if (progressControl != null)
                                    {
                                        // With a step of 100, the bar moves by 100 at the
                                        // 100th, 200th and later checked segments.
                                        if (++progressCount == nextProgress)
                                        {
                                            progressControl.IncreaseProgress(progress);
                                            nextProgress += progress;
                                        }
                                    }
                                    // If development already leaves v1, or the lookup modified
                                    // the start, the walk continues through v3. Otherwise the
                                    // segment is deferred as pointing the wrong way.
                                    if ((modified || (v2 == v1)))
                                    {
                                        heads.Add(v3);
                                    }
                                    else
                                    {
                                        cumulusSections.Add(sections[i].ID, sections[i]);
                                        cumulusVertexes.Add(v3.ID);
                                    }
                                }
                            }
                        }

                    }

                    // Refills the queue at most once per pass. Deferred segments are all
                    // reversed and recorded as changed, and their far vertices become the new
                    // heads; with nothing deferred the walk ends.
                    while (heads.Count == 0)
                    {
                        if (cumulusSections.Count > 0)
                        {
                            foreach (var keyValuePair in cumulusSections)
                            {
                                keyValuePair.Value.Reversed = !keyValuePair.Value.Reversed;
                                list.Add(keyValuePair.Value);
                            }
                            foreach (var id in cumulusVertexes)
                            {
                                heads.Add((Vertex)Layout.GetGraph()[id]);
                            }
                            cumulusVertexes.Clear();
                            cumulusSections.Clear();
                        }
                        else
                            break;
                    }
                }
                // segmentsNotChecked is every segment of every development section minus the
                // checked ones. It stays null when there are no reachable headings.
                var sections1 = layoutData.FindDevelopmentSections();
                if (sections1 != null)
                {
                    var allSections = sections1.SelectMany(o => o.GetSegmentList(), (p, c) => new { ID = c.ID, Segment = c }).ToDictionary(x => x.ID, x => x.Segment);
                    segmentsNotChecked = allSections.Where(o => !segmentsChecked.Contains(o.Key)).ToDictionary(x => x.Key, x => x.Value);
                }
            }
        }
        if (progressControl != null)
            progressControl.SetAsComplete();
        return list;
    }

    protected override CommandsAndStates handledCommand
    {
      get { return CommandsAndStates.DrawingValidation; }
    }

    protected override object localContext
    {
      get { return mainControl; }
      set { mainControl = (DeveloperGUI)value; }
    }

    protected override bool Handles(CommandsAndStates command)
    {
      return command == handledCommand;
    }
  }
}
