/*
 * Provides a graph walker and a section type that records how a planned route is worked through.
 * GraphIterator hands elements to a breadth-first queue or a depth-first stack, which can be
 * wrapped by filters that either pass an element on or close it. Next takes one element, opens and
 * queues its neighbours, and records it so that Close can later close everything touched.
 * DevelopmentSection keeps a planned section, a completed section, a starting vertex and direction
 * flags. It saves them in a versioned byte blob and moves edges from the planned graph to the
 * completed one as work advances. The remaining classes are plain data holders for appearances and
 * for import or export formats.
 */
namespace SyvoLia.Baseclasses {
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Framework.Serialization;

public class GraphIterator
{
  public enum SearchAlgorithm
  {
    DepthFirstSearch,
    BreadthFirstSearch
  }

  /// <summary>
  /// Common shape for the store of pending elements; because a filter's Enqueue may close an
  /// element instead of storing it, IsEmpty is the test for remaining work.
  /// </summary>
  private abstract class Traversal
  {
    public abstract void Enqueue(Graph graph);
    public abstract Graph Dequeue();
    public abstract bool IsEmpty();
  }

  /// <summary>
  /// Queue-backed store: elements come out in the order they were added, which gives breadth-first
  /// order.
  /// </summary>
  private class BFS : Traversal
  {
    private Queue Q;

    public BFS()
    {
      Q = new Queue();
    }

    public override void Enqueue(Graph graph)
    {
      Q.Enqueue(graph);
    }

    public override Graph Dequeue()
    {
      return (Graph) Q.Dequeue();
    }

    public override bool IsEmpty()
    {
      return Q.Count == 0;
    }
  }

  /// <summary>
  /// Stack-backed store: the most recently added element comes out first, which gives depth-first
  /// order.
  /// </summary>
  private class DFS : Traversal
  {
    private Stack Q;

    public DFS()
    {
      Q = new Stack();
    }

    public override void Enqueue(Graph graph)
    {
      Q.Push(graph);
    }

    public override Graph Dequeue()
    {
      return (Graph) Q.Pop();
    }

    public override bool IsEmpty()
    {
      return Q.Count == 0;
    }
  }

  /// <summary>
  /// Decorator over another traversal; Dequeue and IsEmpty pass straight through, while each
  /// subclass decides in Enqueue whether the element reaches the wrapped store or is closed
  /// instead. Filters can be stacked, each one wrapping the previous q.
  /// </summary>
  private abstract class Filter : Traversal
  {
    protected Traversal Q;

    public Filter(Traversal method)
    {
      Q = method;
    }

    public override void Enqueue(Graph graph) { }
    public override Graph Dequeue() { return Q.Dequeue(); }
    public override bool IsEmpty() { return Q.IsEmpty(); }
  }

  private class SectionFilter : Filter
  {
    private Section MainSection;

    public SectionFilter(Traversal method, Section condition)
      : base(method)
    {
      SetCondition(condition);
    }

    public override void Enqueue(Graph graph)
    {
      // Any Vertex passes; any other element passes when its Section is null or is the same object
      // as MainSection. Elements that fail are closed rather than just dropped.
      if((graph is Vertex) || (graph.Section == null) || (graph.Section == MainSection))
      {
        Q.Enqueue(graph);
      }
      else {
        graph.Close();
      }
    }

    public void SetCondition(Section condition)
    {
      MainSection = condition;
    }
  }

  private class ForkFilter : Filter
  {
    public ForkFilter (Traversal method)
      : base(method) { }

    public override void Enqueue(Graph graph)
    {
      // Edges pass, and so do vertices with at most two connections, so the walk follows a single
      // line and stops at forks; a vertex with three or more connections is closed.
      if((graph is Edge) || (((Vertex)graph).Connections.Count <= 2))
      {
        Q.Enqueue(graph);
      }
      else {
        graph.Close();
      }
    }
  }

  private class VisibilityFilter : Filter
  {
    public VisibilityFilter(Traversal method)
      : base(method) { }

    public override void Enqueue(Graph graph)
    {
      // Only elements whose IsEnabled returns true reach the wrapped store; the rest are closed.
      if(graph.IsEnabled()) {
        Q.Enqueue(graph);
      }
      else {
        graph.Close();
      }
    }
  }

    /***************************************
     **   M A I N   C L A S S   P A R T   **
     ***************************************/

  private ArrayList s;
  /// <summary>
  /// q is the current, possibly filter-wrapped, store of pending elements; s collects every element
  /// returned by Next so that Close can close them.
  /// </summary>
  private Traversal q;

  public GraphIterator() {}

  /// <summary>
  /// Picks the store from the requested algorithm and creates the visited list; within this class
  /// only the static DepthFirstSearch and BreadthFirstSearch factories call it.
  /// </summary>
  private GraphIterator(SearchAlgorithm method)
  {
    switch(method)
    {
      case SearchAlgorithm.DepthFirstSearch :
        q = new DFS();
        break;
      case SearchAlgorithm.BreadthFirstSearch :
        q = new BFS();
        break;
    }
    s = new ArrayList();
  }

  /// <summary>
  /// Each call adds another wrapper around the current store, so filters apply in layers. Elements
  /// queued before the wrapper was added are still dequeued through it but were never checked by
  /// it.
  /// </summary>
  public void ConfineToLine()
  {
    q = new ForkFilter(q);
  }

  /// <summary>
  /// Only the outermost wrapper is checked: if it is a SectionFilter its condition is replaced,
  /// otherwise a new SectionFilter is added, possibly on top of an older one deeper in the chain.
  /// </summary>
  public void ConfineTo(Section section)
  {
    if(q is SectionFilter) {
      ((SectionFilter)q).SetCondition(section);
    }
    else {
      q = new SectionFilter(q, section);
    }
  }

  public void ConfineToVisible()
  {
    q = new VisibilityFilter(q);
  }

  /// <summary>
  /// Opens the start element and offers it to the store, returning true when the store then holds
  /// something to walk. When a filter closed the element and the first Open returned false, Open is
  /// called once more before returning false.
  /// </summary>
  public bool Open(Graph graph)
  {
    bool status = graph.Open();
    q.Enqueue(graph);
    if(!q.IsEmpty())
    {
      return true;
    }
    if(!status) {
      graph.Open();
    }
    return false;
  }

  /// <summary>
  /// Closes each element Next returned, then everything still pending, leaving the iterator empty;
  /// elements a filter rejected were already closed during Enqueue.
  /// </summary>
  public void Close()
  {
    for(int i = s.Count, j = 0; j < i; j++) {
      ((Graph)s[j]).Close();
    }
    s.Clear();

    while(!q.IsEmpty()) {
      q.Dequeue().Close();
    }
  }

  /// <summary>
  /// Returns null once the store is empty. Successors are queued before the element is recorded in
  /// s.
  /// </summary>
  public Graph Next()
  {
    Graph graph = null;
    if(!q.IsEmpty())
    {
      graph = q.Dequeue();
      EnqueueSuccessor(graph);
      s.Add(graph);
    }
    return graph;
  }

  public bool HasNext()
  {
    return !q.IsEmpty();
  }

  /// <summary>
  /// Drains the walk and returns the elements in visiting order; RunQuiet below does the same walk
  /// without building the list.
  /// </summary>
  public ArrayList Run()
  {
    ArrayList explored = new ArrayList();
    Graph graph = Next();
    while(graph != null)
    {
      explored.Add(graph);
      graph = Next();
    }
    return explored;
  }

  public void RunQuiet()
  {
    Graph graph = Next();
    while(graph != null)
      graph = Next();
  }

  /// <summary>
  /// Follows a line from vertex direction away from edge position. A vertex with one connection, or
  /// with any count other than two, ends the walk and is returned. With two connections, the other
  /// edge is taken when either edge has no section or both sections share a Type; otherwise
  /// direction is returned. Example: in A-e1-B-e2-C, where B has two connections and e1 and e2
  /// share a section type, NextVertex(e1, B) continues through NextVertex(B, e2).
  /// </summary>
  public Vertex NextVertex(Edge position, Vertex direction)
  {
    Vertex next = null;
    int size = direction.Connections.Count;
    switch(size)
    {
      case 1 :
        next = direction;
        break;
      case 2 :
        Edge nextEdge = (Edge) direction.Connections[0];
        if(nextEdge == position) {
          nextEdge = (Edge) direction.Connections[1];
        }

        if((nextEdge.Section == null)
             || (position.Section == null)
             || (nextEdge.Section.Type == position.Section.Type))
        {
          next = NextVertex(direction, nextEdge);
        }
        else {
          next = direction;
        }
        break;
      default :
        next = direction;
        break;
    }
    return next;
  }

  /// <summary>
  /// Steps over edge direction from position. A visible edge ends the step at its far vertex. An
  /// invisible edge is crossed and the walk goes on through the other overload; if that walk stops
  /// right at the far vertex, position is returned, so stopping just after one invisible edge is
  /// reported as not moving.
  /// </summary>
  public Vertex NextVertex(Vertex position, Edge direction)
  {
    Vertex next = direction.Opposite(position);
    if(direction.IsVisible())
      return next;

     Vertex actnext = NextVertex(direction, next);
     if(actnext == next) return position;
     return actnext;
  }

  public int Size ()
  {
    return  -1 ;
  }

  /// <summary>
  /// Factory for a stack-based, depth-first walk.
  /// </summary>
  public static GraphIterator DepthFirstSearch()
  {
    return new GraphIterator(SearchAlgorithm.DepthFirstSearch);
  }

  public static GraphIterator BreadthFirstSearch()
  {
    return new GraphIterator(SearchAlgorithm.BreadthFirstSearch);
  }

  /// <summary>
  /// For an edge, its two end vertices are the candidates; for a vertex, each connection that is an
  /// Edge. A candidate goes to the store only when its Open() returns true, and the store's filters
  /// may still close it.
  /// </summary>
  private void EnqueueSuccessor(Graph u)
  {
    if (u is Edge) {
      Edge e = (Edge) u;

      if(e.Begin.Open()) {
        q.Enqueue(e.Begin);
      }

      if(e.End.Open()) {
        q.Enqueue(e.End);
      }
    } else {
      Vertex v = (Vertex) u;

      int size = v.Connections.Count;
      for (int i = 0; i < size; i++) {
        object obj = v.Connections[i];

        if (obj is Edge) {
          Edge e = (Edge) obj;
          if (e.Open()) {
            q.Enqueue(e);
          }
        }
      }
    }
  }
}

/**************************************************
              D E V E L O P M E N   S E C T I O N    
***************************************************/

[Serializable]
public class DevelopmentSection :
  SegmentedSection, ISerializable, IDisposable
{
  /// <summary>
  /// Bit masks for the packed flags in the blob: CreateMask() yields 1 and each chained call
  /// doubles the previous mask, giving 1, 2, 4, 8 and 16.
  /// </summary>
  private static readonly int
    StartPointExistFlag  = BitVector32.CreateMask(),
    DevelopmentFlag      = BitVector32.CreateMask(StartPointExistFlag),
    AvailableFlag        = BitVector32.CreateMask(DevelopmentFlag),
    DirectedFlag         = BitVector32.CreateMask(AvailableFlag),
    ReversedFlag         = BitVector32.CreateMask(DirectedFlag);

  /// <summary>
  /// ID of the starting vertex as read from storage; SetReferences turns it into startingPoint once
  /// all elements exist.
  /// </summary>
  protected Guid startingPointID = Guid.Empty;

  private Section planned;
  private Section completed;
  private Vertex startingPoint;

  private bool development;
  private bool available;
  private bool directed;
  private bool reversed;

  /// <summary>
  /// Edge currently being worked by Excavate, with its full length and the length still to go; it
  /// is null between edges. These three fields are not serialized.
  /// </summary>
  private Edge ongoing;
  private double blockLength;
  private double remaining;

  protected DevelopmentSection() {}

  public DevelopmentSection(string desc) : base(desc)
  {
    development = true;
    available = true;
    directed = true;
  }

  /// <summary>
  /// Starts at the first element of the planned graph, cast to Vertex, so the planned graph must
  /// begin with a vertex. Unlike the description constructor, development, available and directed
  /// keep their default false here.
  /// </summary>
  public DevelopmentSection(Section planned, Section completed)
  {
    this.planned = planned;
    this.completed = completed;
    Vertex entry = (Vertex)planned.GetGraph()[0];
    Plan(entry);
  }

  /// <summary>
  /// Versions 1 and 2 read each field by name and turn the stored integer start point ID into a
  /// Guid. Version 3 reads one byte blob in the layout Serialize writes. The start point is only
  /// kept as an ID here; SetReferences resolves it later.
  /// </summary>
  protected DevelopmentSection(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
    int version = info.GetInt32("devsecVersion");
    switch(version)
    {
      case 1 :
        directed = true;
        planned = (Section) info.GetValue("devsecSection", typeof(Section));
        completed = (Section) info.GetValue("devsecCompleted", typeof(Section));
        bool startpointExists = info.GetBoolean("devsecSartingPointExist");
        if(startpointExists) {
          startingPointID = Helper.CreateGuidFromID(info.GetInt32("devsecSartingPointID"));
        }
        else {
          startingPointID = Guid.Empty;
        }
        development = info.GetBoolean("devsecDevelopment");
        available = info.GetBoolean("devsecAvailable");
        directed = info.GetBoolean("devsecDirected");
        reversed = info.GetBoolean("devsecReversed");
        break;
      case 2 :
        planned = (Section) info.GetValue("devsecSection", typeof(Section));
        completed = (Section) info.GetValue("devsecCompleted", typeof(Section));
        startpointExists = info.GetBoolean("devsecSartingPointExist");
        if(startpointExists) {
          startingPointID = Helper.CreateGuidFromID(info.GetInt32("devsecSartingPointID"));
        }
        else {
          startingPointID = Guid.Empty;
        }
        development = info.GetBoolean("devsecDevelopment");
        available = info.GetBoolean("devsecAvailable");
        directed = info.GetBoolean("devsecDirected");
        reversed = info.GetBoolean("devsecReversed");
        break;
      case 3 :
        byte[] data = (byte[]) info.GetValue("dsecdata", typeof(byte[]));
        SerializationReader reader = new SerializationReader(data);
        Deserialize(reader, null);
        reader.Close();
        break;
      default :
        throw new Exception("Not supported version for development section class!");
    }
  }

  /// <summary>
  /// Always writes version 3: the base data plus the blob from Serialize.
  /// </summary>
  public override void GetObjectData(SerializationInfo info,
                                     StreamingContext context)
  {
    base.GetObjectData(info, context);
    info.AddValue("devsecVersion", 3);

    SerializationWriter writer = new SerializationWriter();
    Serialize(writer, null);
    info.AddValue("dsecdata", writer.ToArray());
    writer.Close();
  }

  /// <summary>
  /// Must run after all elements are loaded, since it looks up the starting vertex by the ID read
  /// during deserialization.
  /// </summary>
  public override void SetReferences(ElementList list)
  {
    base.SetReferences(list);
    startingPoint = (Vertex) list.FindElement(startingPointID);
  }

  public override void SerializeOwnedData(SerializationWriter writer, object context)
  {
    base.SerializeOwnedData(writer, context);
    Serialize(writer, context);
  }

  public override void DeserializeOwnedData(SerializationReader reader, object context)
  {
    base.DeserializeOwnedData(reader, context);
    Deserialize(reader, context);
  }

  /// <summary>
  /// Blob layout: inner version 2, planned, completed, a BitVector32 of the five flags, then the
  /// start point ID only when the StartPointExist bit is set. Deserialize must read the fields in
  /// the same order.
  /// </summary>
  private void Serialize(SerializationWriter writer, object context)
  {
    writer.WriteOptimized((short)2);

    writer.WriteObject(planned);
    writer.WriteObject(completed);

    BitVector32 bits = new BitVector32();
    bits[StartPointExistFlag] = (startingPoint == null ? 0 : 1) == 1;
    bits[DevelopmentFlag] = development;
    bits[AvailableFlag] = available;
    bits[DirectedFlag] = directed;
    bits[ReversedFlag] = reversed;

    writer.Write(bits);
    if(startingPoint != null) {
      writer.Write(startingPoint.ID);
    }
  }

  /// <summary>
  /// Mirrors Serialize field for field; startingPoint itself is resolved later by SetReferences,
  /// not here.
  /// </summary>
  private void Deserialize(SerializationReader reader, object context)
  {
    short version = reader.ReadOptimizedInt16();

    planned = (Section)reader.ReadObject();
    completed = (Section)reader.ReadObject();

    BitVector32 bits = reader.ReadBitVector32();
    if(bits[StartPointExistFlag]) {
      // Version 1 stored an integer ID.
      startingPointID = version == 1 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
    }
    else {
      startingPointID = Guid.Empty;
    }
    development = bits[DevelopmentFlag];
    available = bits[AvailableFlag];
    directed = bits[DirectedFlag];
    reversed = bits[ReversedFlag];
  }

  public Section GetPlanned()
  {
    return planned;
  }

  public Section GetCompleted()
  {
    return completed;
  }

  public bool IsDevelopment()
  {
    return development;
  }

  public bool IsAvailable()
  {
    return available;
  }

  public bool IsDirected()
  {
    return directed;
  }

  public bool IsReversed()
  {
    return reversed;
  }

  /// <summary>
  /// Returns null for an empty section. Otherwise it returns the explicit starting vertex or, when
  /// none is set, the first boundary vertex, which is null if the boundary is empty.
  /// </summary>
  public Vertex GetStartpoint()
  {
    if(GetElementCount() > 0) {
      if(startingPoint == null) {
        ArrayList boundary = GetBoundary();
        return boundary.Count > 0 ? (Vertex)boundary[0] : null;
      }
      return startingPoint;
    }
    return null;
  }

  public override bool Align()
  {
    if(startingPoint == null) {
      return base.Align();
    }
    return Align(startingPoint);
  }

  /// <summary>
  /// Moves the starting vertex to the front while keeping the order of the others. Example:
  /// boundary [A, B, C] with start C at index 2: B moves to index 2, A to index 1 and C to index 0,
  /// giving [C, A, B]. A start point that is absent or already first leaves the list unchanged.
  /// </summary>
  public override ArrayList GetBoundary()
  {
    ArrayList boundary = base.GetBoundary();

    if(startingPoint != null)
    {
      int index = boundary.IndexOf(startingPoint);
      if(index > 0)
      {
        for(int i = index; i > 0; i--) {
          boundary[i] = boundary[i - 1];
        }
        boundary[0] = startingPoint;
      }
    }
    return boundary;
  }

  /// <summary>
  /// When the source is a DevelopmentSection, each resulting segment is cast to DevelopmentSection
  /// and takes the source's reversed flag.
  /// </summary>
  public override ArrayList SegmentAt(Section subsection, ArrayList segmentationPoints)
  {
    ArrayList subsections = base.SegmentAt(subsection, segmentationPoints);
    if(subsection is DevelopmentSection)
    {
      for(int i = 0; i < subsections.Count; i++)
      {
        ((DevelopmentSection)subsections[i]).reversed = ((DevelopmentSection)subsection).reversed;
      }
    }
    return subsections;
  }

  /// <summary>
  /// For a non-empty section, the current segments and the segments of other development sections
  /// that owned any moved edge are collected first. UpdateDirections compares the segments fetched
  /// again after relocation against this list, so new segments can inherit direction. An empty
  /// section just takes the elements and has its reversal cleared.
  /// </summary>
  public override void RelocateGraphElements(Graph[] elements)
  {
    if(GetElementCount() > 0)
    {
      ArrayList oldSubsections = new ArrayList();
      if(IsSegmented()) {
        oldSubsections.AddRange(GetSegments());
      }
      for(int i = elements.Length, j = 0; j < i; j++)
      {
        if(elements[j] is Edge)
        {
          Edge edge = (Edge) elements[j];
          if((edge.Section != null)
              && (edge.Section != this)
              && (edge.Section is DevelopmentSection))
          {
            DevelopmentSection section = (DevelopmentSection)
              ((DevelopmentSection)edge.Section).GetSegmentAt(edge);
            if((section != null) && !oldSubsections.Contains(section)) {
              oldSubsections.Add(section);
            }
          }
        }
      }

      base.RelocateGraphElements(elements);
      GetSegments(true);
      UpdateDirections(oldSubsections);
    }
    else {
      base.RelocateGraphElements(elements);
      if(IsReversed()) {
        ReverseDirection(false);
      }
    }
  }

  /// <summary>
  /// Sets the same reversal on this section and, recursively, on every segment.
  /// </summary>
  public void ReverseDirection(bool reverse)
  {
    reversed = reverse;
    if(IsSegmented())
    {
      ArrayList subsections = GetSegments();
      for(int i = subsections.Count, j = 0; j < i; j++) {
        ((DevelopmentSection)subsections[j]).ReverseDirection(reverse);
      }
    }
  }

  /// <summary>
  /// Toggles each level on its own, so a segment whose flag differed from its parent's still
  /// differs after the swap.
  /// </summary>
  public void SwapDirection()
  {
    reversed = !reversed;
    if(IsSegmented())
    {
      ArrayList subsections = GetSegments();
      for(int i = subsections.Count, j = 0; j < i; j++) {
        ((DevelopmentSection)subsections[j]).SwapDirection();
      }
    }
  }

  public void SetCompleted(Section completed)
  {
    this.completed = completed;
  }

  public void SetDevelopment(bool development)
  {
    this.development = development;
  }

  /// <summary>
  /// Sets the same value recursively on every segment, in the same way as ReverseDirection.
  /// </summary>
  public void SetDirection(bool directed)
  {
    this.directed = directed;

    if(IsSegmented())
    {
      ArrayList subsections = GetSegments();
      for(int i = subsections.Count, j = 0; j < i; j++) {
        ((DevelopmentSection)subsections[j]).SetDirection(directed);
      }
    }
  }

  public void SetPlanned(Section planned)
  {
    this.planned = planned;
  }

  /// <summary>
  /// A vertex not contained in the section is ignored; accepting one also resets reversed to false.
  /// </summary>
  public void SetStartpoint(Vertex startingPoint)
  {
    if(Contains((Graph)startingPoint))
    {
      this.startingPoint = startingPoint;
      reversed = false;
    }
  }

  /// <summary>
  /// Sets (or with null clears) the starting point and leaves the direction as it is.
  /// </summary>
  public void SetStartPointWithoutRecalculation(Vertex startingPoint)
  {
    if(startingPoint == null || Contains((Graph)startingPoint))
    {
      this.startingPoint = startingPoint;
    }
  }

  public void SetAvailability(bool available)
  {
    this.available = available;
  }

  /// <summary>
  /// The segments are copied before base.Validate, so the later comparison uses them as they were
  /// before validation. Afterwards, a start point that is no longer contained, or is Enclosed, is
  /// dropped, and new segments take their direction from the copied ones.
  /// </summary>
  public override bool Validate()
  {
    ArrayList subsections = null;
    if(IsSegmented())
    {
      subsections = (ArrayList)GetSegments().Clone();
    }

    bool active = base.Validate();
    if(active)
    {
      if(startingPoint != null)
      {
        if(!Contains((Graph)startingPoint) || Enclosed(startingPoint)) {
          startingPoint = null;
        }
      }
      if(subsections != null) {
        UpdateDirections(subsections);
      }
    }
    return active;
  }

  /// <summary>
  /// Adds the starting vertex to the completed graph, so that its list begins with a vertex, like
  /// the planned one.
  /// </summary>
  public void Init()
  {
    completed.GetGraph().Add(startingPoint);
  }

  /// <summary>
  /// Advances along the planned route by the given length. Both graphs are kept as vertex, edge,
  /// vertex lists. The leading vertex and edge of the planned list become the ongoing edge. A
  /// partly worked edge is shown by a temporary vertex that splits it into a completed half and a
  /// planned half; the next call removes that split again. Returns false when there is no ongoing
  /// edge and the planned list has at most one element. Because the recursive call's result is
  /// returned, finishing the last edge with length left over yields false.
  /// </summary>
  public bool Excavate(double advance)
  {
    GraphList mine = completed.GetGraph();
    GraphList plan = planned.GetGraph();

    if(ongoing == null)
    {
      if(plan.Count > 1)
      {
        ongoing = PopFirst(plan);
        blockLength = ongoing.Length;
        remaining = blockLength;
      }
      else {
        return false;
      }
    }
    else {
      RemoveVirtual();
    }

    // Example: edge length 10 and advance 4 give remaining 6 and ratio 0.4. A later advance of 3
    // leaves 3 and ratio 0.7. An advance of 5 then finishes the edge and carries 2 into the next
    // one; an advance exactly equal to remaining finishes the edge with no carry.
    if(advance < remaining)
    {
      remaining -= advance;
      double ratio = (blockLength - remaining) / blockLength;
      // Split point computed from the edge's end coordinates and the worked fraction.
      double[] cord = math.CentrePoint(ongoing.Begin.Coord, ongoing.End.Coord, ratio);
      InsertVirtual(new Vertex(cord));
    }
    else
    {
      PushLast(mine, ongoing);
      ongoing = null;

      if(advance > remaining) {
        return Excavate(advance - remaining);
      }
    }
    return true;
  }

  /// <summary>
  /// Finishes all work at once: any split is undone, the ongoing edge is completed, the leading
  /// vertex of the planned list is dropped and the rest is moved to completed in order. After an
  /// ongoing edge, that leading vertex is the edge's End, which PushLast already added.
  /// </summary>
  public void Complete()
  {
    GraphList mine = completed.GetGraph();
    GraphList plan = planned.GetGraph();

    if(ongoing != null)
    {
      RemoveVirtual();
      PushLast(mine, ongoing);
      ongoing = null;
    }
    plan.RemoveAt(0);
    if(plan.Count > 0)
    {
      for(int i = 0; i < plan.Count; i++) {
        mine.Add(plan[i]);
      }
      plan.Clear();
    }
  }

  /// <summary>
  /// Copies only the four flags; planned, completed and the starting point are cleared on the copy.
  /// </summary>
  public override SceneElement CopyTo(SceneElement element)
  {
    base.CopyTo(element);
    DevelopmentSection target = (DevelopmentSection) element;

    target.planned = null;
    target.completed = null;
    target.development = development;
    target.directed = directed;
    target.reversed = reversed;
    target.available = available;
    target.startingPoint = null;

    return element;
  }

  public override SceneElement InstanceOf()
  {
    if(CopySaveLoad()) { return base.InstanceOf(); }
    return CopyTo(new DevelopmentSection());
  }

  /// <summary>
  /// For each segment not among the old ones, the first old segment it overlaps decides its
  /// direction; the local directed variable only stops the search after a match. The shared edge is
  /// compared by the index of its ends in both segments: the same running order keeps the old
  /// start-relative reversal, the opposite order inverts it. Example: old start at index 0 and not
  /// reversed gives oldStartDir false, so the same order sets reversed false on the new segment.
  /// Segments with no overlap keep their flags.
  /// </summary>
  private void UpdateDirections(ArrayList oldSubsections)
  {
    if(IsSegmented())
    {
      ArrayList subsections = GetSegments();
      for(int i = subsections.Count, j = 0; j < i; j++)
      {
        DevelopmentSection newSection = (DevelopmentSection) subsections[j];
        if(!oldSubsections.Contains(newSection))
        {
          bool directed = true;
          for(int k = 0; (k < oldSubsections.Count) && (directed != false); k++)
          {
            DevelopmentSection oldSection =
              (DevelopmentSection) oldSubsections[k];

            Edge connect = newSection.Overlap(oldSection);
            if(connect != null)
            {
              directed = false;
              newSection.SetDirection(oldSection.IsDirected());

              bool oldSectionDir = oldSection.IndexOf(connect.Begin)
                                     < oldSection.IndexOf(connect.End);
              bool oldStartDir = oldSection.IndexOf(oldSection.GetStartpoint()) == 0
                                   == oldSection.IsReversed();
              bool newSectionDir = newSection.IndexOf(connect.Begin)
                                     < newSection.IndexOf(connect.End);

              if(oldSectionDir == newSectionDir) {
                newSection.ReverseDirection(oldStartDir);
              }
              else {
                newSection.ReverseDirection(!oldStartDir);
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Each new segment starts at the first element of its graph list; SetStartpoint also clears its
  /// reversal.
  /// </summary>
  protected override Section CreateSegment(ArrayList graph)
  {
    DevelopmentSection section = (DevelopmentSection)(base.CreateSegment(graph));
    section.SetStartpoint((Vertex)graph[0]);
    return section;
  }

  private void Plan(Vertex entry)
  {
    startingPoint = entry;
  }

  /// <summary>
  /// Splits the ongoing edge at v. Its end vertices swap the ongoing edge for the matching half, e1
  /// and v go to the end of completed, and v and e2 go to the front of planned. RemoveVirtual
  /// undoes exactly these steps, so the two methods must stay in step.
  /// </summary>
  private void InsertVirtual(Vertex v)
  {
    Edge e1 = new Edge(ongoing.Begin, v);
    Edge e2 = new Edge(v, ongoing.End);

    v.Connections.Add(e1);
    v.Connections.Add(e2);

    ongoing.Begin.Connections.Remove(ongoing);
    ongoing.Begin.Connections.Add(e1);

    ongoing.End.Connections.Remove(ongoing);
    ongoing.End.Connections.Add(e2);

    PushLast(completed.GetGraph(), e1);
    PushFirst(planned.GetGraph(), e2);
  }

  private void RemoveVirtual()
  {
    Edge virtual1 = PopLast(completed.GetGraph());
    Edge virtual2 = PopFirst(planned.GetGraph());

    ongoing.Begin.Connections.Remove(virtual1);
    ongoing.Begin.Connections.Add(ongoing);
    ongoing.End.Connections.Remove(virtual2);
    ongoing.End.Connections.Add(ongoing);
  }

  /// <summary>
  /// These helpers treat a list as vertex, edge, vertex: PushFirst inserts e.Begin then e at the
  /// front, and PopFirst removes the leading vertex and returns the edge after it.
  /// </summary>
  private void PushFirst(GraphList mine, Edge e)
  {
    mine.Insert(0, e.Begin);
    mine.Insert(1, e);
  }

  private Edge PopFirst(GraphList mine)
  {
    mine.RemoveAt(0);
    Edge e = (Edge) mine[0];
    mine.RemoveAt(0);
    return e;
  }

  private void PushLast(GraphList mine, Edge e)
  {
    mine.Add(e);
    mine.Add(e.End);
  }

  /// <summary>
  /// Removes the last vertex and the edge before it and returns the edge, mirroring PushLast.
  /// </summary>
  private Edge PopLast(GraphList mine)
  {
    int lastPos = mine.Count - 1;

    mine.RemoveAt(lastPos);
    Edge e = (Edge) mine[lastPos - 1];
    mine.RemoveAt(lastPos - 1);

    return e;
  }

}

/***********************************************
        C O V E R A G E    S T A T E   S T R U C T  C L A S S
************************************************/

public class SectionAppearance
{
  /// <summary>
  /// No constructor sets AppType, so it starts at 0; the first two constructors set FromStart to
  /// true.
  /// </summary>
  public int AppType;
  public int ProfileID;
  public double Length;
  public bool FromStart;

  public PelviNor.Colour Colour;

  public SectionAppearance()
  {
    ProfileID = 0;
    Length = 0;
    FromStart = true;
  }

  public SectionAppearance(int id, double length)
  {
    ProfileID = id;
    Length = length;
    FromStart = true;
  }

  public SectionAppearance( int id, double length, bool fromStart)
  {
    ProfileID = id;
    Length = length;
    FromStart = fromStart;
  }
}

/// <summary>
/// Thin wrapper over a generic list; the indexer and Count pass straight through, so an
/// out-of-range index throws as List does.
/// </summary>
public class AppearanceList
{
  private System.Collections.Generic.List<SectionAppearance> csList;

  public AppearanceList()
  {
    csList = new System.Collections.Generic.List<SectionAppearance>();
  }

  public void Add(SectionAppearance state)
  {
    csList.Add(state);
  }

  public void Add(int id, double length)
  {
    csList.Add(new SectionAppearance(id, length));
  }

  public void Add(int id, double length, bool fromStart)
  {
    csList.Add(new SectionAppearance(id, length, fromStart));
  }

  public void Clear()
  {
    csList.Clear();
  }

  public SectionAppearance this[int index]
  {
    get { return csList[index]; }
    set { csList[index] = value; }
  }

  public int Count
  {
    get { return csList.Count; }
  }
}

public class ImportExportFormat
{
  /// <summary>
  /// Older callback pair: a step control factory, and a step action that reports success as a bool
  /// together with an error text.
  /// </summary>
  public delegate IImportExportStep CreateStepControlDelegate(ImportExportFormat format, int step);
  public delegate bool PerformStepDelegate(ImportExportDataHolder importExportInfo, ImportExportFormat importFormat, int step, out string error);

  public byte ID;
  public int Steps;
  public string Title;
  public string Description;
  public ImportExportDataHolder DataHolder;

  public CreateStepControlDelegate CreateStepCallback;
  public PerformStepDelegate PerformStepCallback;

  public ImportExportFormat(string title, string description, int steps, byte id,
  CreateStepControlDelegate createStepCallback, PerformStepDelegate performStepCallback)
  {
    this.Title = title;
    this.Description = description;
    this.ID = id;
    this.Steps = steps;
    this.DataHolder = new ImportExportDataHolder();

    this.CreateStepCallback = createStepCallback;
    this.PerformStepCallback = performStepCallback;
  }

  /// <summary>
  /// Newer callback forms; the second constructor adapts them to the older pair, discarding the
  /// create callback's error text and passing the perform callback's message on as the error
  /// output.
  /// </summary>
  public delegate IImportExportStep CreateStepControlWithErrorDelegate(ImportExportFormat format, int step, out string error);
  public delegate PelviNor.ImportStepResultEnum PerformImportStepDelegate(ImportExportDataHolder importExportInfo, ImportExportFormat importFormat, int step, out string message);

  /// <summary>
  /// True for an import format, false for an export format.
  /// </summary>
  public bool IsImport;
  /// <summary>
  /// Numbers the tool attaches to the format, such as { 24 }; null when it attaches none.
  /// </summary>
  public System.Collections.Generic.List<int> Options;

  /// <summary>
  /// The form the import and export tools use: a step succeeds only when the tool reports Success.
  /// </summary>
  public ImportExportFormat(string title, string description, bool isImport, int steps, byte id,
  System.Collections.Generic.List<int> options, CreateStepControlWithErrorDelegate createStepCallback, PerformImportStepDelegate performStepCallback)
    : this(title, description, steps, id,
      (format, step) => { string error; return createStepCallback(format, step, out error); },
      (ImportExportDataHolder info, ImportExportFormat format, int step, out string error) =>
        performStepCallback(info, format, step, out error) == PelviNor.ImportStepResultEnum.Success)
  {
    this.IsImport = isImport;
    this.Options = options;
  }

  public override string ToString()
  {
    return this.Title;
  }
}

/// <summary>
/// State shared by a format's steps: a file name and an arbitrary object.
/// </summary>
public class ImportExportDataHolder
{
  public string FileName;
  public object UserData;
}

}
