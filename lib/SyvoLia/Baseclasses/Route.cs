using System;
using System.Collections;
using System.Diagnostics;

namespace SyvoLia.Baseclasses {
//--------------------------------------------------------------------------------------------
// Alternative routes for moving in a free-form graph
////--------------------------------------------------------------------------------------------
  public class Route {
     public Graph[] Path;
     public Graph Begin, End;
     public double Length;
     public static PerformanceCounter Monitor = null;  // To monitor the number of routes in memory
     public static bool InvisibleBlocked = false;  // Template type parameters would be better...
//--------------------------------------------------------------------------------------------
  private ArrayList q;
  private ArrayList s;
//--------------------------------------------------------------------------------------------
  private Route() { // Internal constructor for the algorithm below
     q = new ArrayList();
     s = new ArrayList(); // Visited nodes, to be "closed"
  }
//--------------------------------------------------------------------------------------------
  public Route(Graph[] path) {
     int count = path.Length;
     Path = path;
     Length = 0;
     for (int i = 0; i< count; i ++)
         if (path[i] is Edge) Length += ((Edge)path[i]).Length; // May be a node
     Begin = path[0];
     End = path[count-1];
  }
//--------------------------------------------------------------------------------------------
  public Route(Section path) {
     GraphList graph = path.GetGraph();
     int last = graph.Count;
     Path = new Graph[last];
     Length = 0;
     for (int i = 0; i < last; i++) {
       Path[i] = (Graph)graph[i];
       if (Path[i] is Edge) Length += ((Edge)Path[i]).Length; // May be a node
     }
     Begin = Path[0];
     End = Path[last-1];
  }
//--------------------------------------------------------------------------------------------
  public static Route ShortestPath(Vertex point1, Vertex point2) { // Dijkstra algorithm
     Route path = new Route(); 
     Vertex u = point1;
     u.Open();
     u.Weight = 0;
     u.Predecessor = null;
     path.Enqueue(u);
     while (!path.Empty()) { 
         u = path.Dequeue();
         if (u == point2) { // Found target, report backwards
            path.Close();
            path.Finalise(u); // Close ("visited") the vertices - we do not want
                              // to see them again in the search (the search is broken...)
            return path;
         }
         int last = u.Connections.Count;
         for (int i = 0; i < last; i ++) {
            Edge connection = (Edge)u.Connections[i];
            if (InvisibleBlocked && !connection.IsEnabled()) continue; 
            Vertex neighbour = connection.Opposite(u);
            if (neighbour == u.Predecessor) continue;
            double w = u.Weight + connection.Length;
            if (neighbour.Open()) {
               neighbour.Weight = w;
               neighbour.Predecessor = u;
               path.Enqueue(neighbour);
            } else if (w < neighbour.Weight) {
               neighbour.Weight = w;
               neighbour.Predecessor = u;
               path.Sort(neighbour); // Put it in the right position in the queue
            }
         }
     }
     path.Close();
     return null; // PROBLEM: The end point is not connected to the starting point
  }
//--------------------------------------------------------------------------------------------
   public static Route ShortestPath(Vertex point1, IList area2) { // Dijkstra algorithm
     if (area2.Count > 0) {
         
     Route path = new Route(); 
     Vertex u = point1;
     u.Open();
     u.Weight = 0;
     u.Predecessor = null;
     path.Enqueue(u);
     while (!path.Empty()) { 
         u = path.Dequeue();
         if (area2.Contains(u)) { // Found target, report backwards
            path.Close();
            path.Finalise(u); // Close ("visited") the vertices - we do not want
                              // to see them again in the search (the search is broken...)
            return path;
         }
         int last = u.Connections.Count;
         for (int i = 0; i < last; i ++) {
            Edge connection = (Edge)u.Connections[i];
            if (InvisibleBlocked && !connection.IsEnabled()) continue;
            Vertex neighbour = connection.Opposite(u);
            if (neighbour == u.Predecessor) continue;
            double w = u.Weight + connection.Length;
            if (neighbour.Open()) {
               neighbour.Weight = w;
               neighbour.Predecessor = u;
               path.Enqueue(neighbour);
            } else if (w < neighbour.Weight) {
               neighbour.Weight = w;
               neighbour.Predecessor = u;
               path.Sort(neighbour); // Put it in the right position in the queue
            }
         }
     }
     path.Close();

     }

     return null; // PROBLEM: The end point is not connected to the starting point
  }
//--------------------------------------------------------------------------------------------
public static Route[] AllPath(Vertex point1, Vertex point2) { // Iterate on maximum flow in a network
   Vertex u = point1;
   u.Weight=0;
   u.Predecessor=null;
   u.Open();
   ArrayList routes = new ArrayList();
   AttachMonitor(true);
   AllPath(point1, new TargetPoint(point2), routes);
   AttachMonitor(false);
   int n = routes.Count;
   if (n > 0) {
      Route[] found = new Route[n];
      for (int i = 0; i < n; i ++) 
         found[i] = (Route)routes[i];
      return found;
   }
   else return null;
}
//--------------------------------------------------------------------------------------------
public static Route[] AllPath(Vertex point1, ArrayList area2) { // Iterate on maximum flow in a network
   Vertex u = point1;
   u.Weight=0;
   u.Predecessor=null;
   u.Open();
   ArrayList routes = new ArrayList();
   AttachMonitor(true);
   AllPath(point1, new TargetArea(area2), routes);
   AttachMonitor(false);
   int n = routes.Count;
   if (n > 0) {
      Route[] found = new Route[n];
      for (int i = 0; i < n; i ++) 
         found[i] = (Route)routes[i];
      return found;
   }
   else return null;
}
//--------------------------------------------------------------------------------------------
   public static ArrayList FloodPath(IList path, IList border) {
      ArrayList part = new ArrayList();
      int last = path.Count;
      for (int i = 0; i < last; i ++) 
         ((Graph)path[i]).Open(); // Those are taken :)
      for (int i = 0; i < last; i ++) {
         Graph e_0 = (Graph)path[i];
         if (e_0 is Vertex) {
            Vertex u = (Vertex)e_0; 
            int count = u.Connections.Count;
            if (!border.Contains(u))  // Do not flow outside the path
               for (int j = 0; j < count; j ++) {
                  Edge e = (Edge)u.Connections[j];
                  if (e.Open()) {
                     GraphIterator iter = GraphIterator.DepthFirstSearch();
                     if (InvisibleBlocked) iter.ConfineToVisible();
                     iter.Open(e);
                     ArrayList island = iter.Run(); // PROBLEM: Finds circumference loop too, i.e. includes points
                     if (island.Count > 0) part.Add(island);
                  }
               }
         }
      }
      for (int i = 0; i < last; i ++) 
         ((Graph)path[i]).Close();
      last = part.Count; 
      for (int i = 0; i < last; i ++) {
         ArrayList list2 = (ArrayList)part[i];
         for (int j = 0; j < list2.Count; j ++) 
            ((Graph)list2[j]).Close(); // Undo searching discovery, leave it for next time
      }
      return part;
   }
//--------------------------------------------------------------------------------------------
private void Enqueue(Vertex v) { // Find a place for the vertex in a Dijkstra queue
   int i = 0, count = q.Count;
   while (i < count && v.Weight > ((Vertex)q[i]).Weight) ++ i;
   q.Insert(i, v);
   s.Add(v); // Close list containing visited vertices
}
//--------------------------------------------------------------------------------------------
private Vertex Dequeue() { // Extract the top of the Dijkstra queue
   Vertex v = (Vertex)q[0];
   q.RemoveAt(0);
   return v;
}
//--------------------------------------------------------------------------------------------
private void Sort(Vertex v) { // Find a distance - weight sorted order in the Dijkstra queue
   int i_0 = q.IndexOf(v); // Initial place
   int i = i_0; 
   while (i > 0 && v.Weight < ((Vertex)q[i-1]).Weight) {
       q[i] = q[i-1];
       -- i;
   }
   if (i < i_0) q[i] = v; // Move upwards
}
//--------------------------------------------------------------------------------------------
private bool Empty() { // Check there is anything left in the Dijkstra queue
   return (q == null || q.Count == 0);
}
////--------------------------------------------------------------------------------------------
private void Finalise(Vertex u) { //  Just report the route
   q.Clear();
   q.Add(u); 
   while (u.Predecessor != null) { // Stop at the starting point, no predecessor
      Vertex v = (Vertex)u.Predecessor;
      q.Add(u.ConnectionTo(v)); // Edges first (reverse order)
      q.Add(u = v);
   }
   int count = q.Count;
   int first = 0, last = count-1;
   Graph[] p = new Graph[count];
   for (int i = first, j = last; i < count; i++, j--) p[j] = (Graph)q[i];   
   Path = p; 
   Begin = p[first];
   End = p[last];
   Length = End.Weight; // Route length is weight of the last Map
   q = null;  
}
//--------------------------------------------------------------------------------------------
private void Close() { // Cleanup after search
   int last = s.Count;
   for (int i = 0; i < last; i ++) {
      ((Graph)s[i]).Close(); // Just in case. Alternative would be initialisation,
   }
   s = null;
}
//--------------------------------------------------------------------------------------------
private static void AllPath(Vertex point1, Target target2, ArrayList routes) {
    if (Monitor != null) {
      float v = Monitor.NextValue();
      if (v < 20) { // Warning
         int count = routes.Count;
         for (int i = 0; i < count; i ++) {
            foreach (Graph map in ((Route)routes[i]).Path) {
               map.Close();
           }
         }
         AttachMonitor(false);
         throw new Exception("Warning! Low memory.");
      }
      if (routes.Count % 1000 == 0) {
        Console.WriteLine("Memory: " + v + "mb free");
      }
    }
    Route r = new Route(); // Complete partial paths, i.e. at points
    bool complete = false;
    Vertex u = point1;
    r.Enqueue(u);
    while (!r.Empty()) {
       u = r.Dequeue();
       if (target2.TargetReached(u)) { 
          complete = true; 
          r.Close();
          r.Finalise(u);
          routes.Add(r);
       } else {
          int last = u.Connections.Count;
          for (int i = 0; i < last; i ++) { // Regular shortest path search
             Edge connection = (Edge)u.Connections[i];
             if (InvisibleBlocked && !connection.IsEnabled()) continue;
             Vertex neighbour = connection.Opposite(u);
             if (neighbour == u.Predecessor) continue;
             double w = u.Weight + connection.Length;
             if (neighbour.Open()) {
                neighbour.Weight = w;
                neighbour.Predecessor = u;
                r.Enqueue(neighbour);
             } else if (w < neighbour.Weight) {
                neighbour.Weight = w;
                neighbour.Predecessor = u;
                r.Sort(neighbour); // Put it in the right position in the queue
             }
          }
       }
    }
    if (complete) {
       // Shortest path from 2 to 1 becomes 2 to 3 and 2 to 4 from point 1 :)
       Vertex v = (Vertex)r.End;
       v.Open();
       while (v != point1) {
          v = (Vertex)v.Predecessor;
          v.Open(); 
       }
       // Close only parts that are singular, i.e. back to back with the search all way back
       // to the starting point "point1", which contains all the searches made
       v = (Vertex)r.End;
       v.Close();
       while (v != point1) {
           Vertex x = v; // Predecessor
           v = (Vertex)v.Predecessor;
           int count = v.Connections.Count;
           if (count > 2 || v == point1) { // End of dead lock
             for (int i = 0; i < count; i ++) {
                 Edge connection = (Edge)v.Connections[i]; // Expand all the neighbours
                 if (InvisibleBlocked && !connection.IsEnabled()) continue;
                 Vertex neighbour = connection.Opposite(v);
                 if (neighbour != x && neighbour.Open()) { // Except previous
                    neighbour.Predecessor = v; 
                    neighbour.Weight = v.Weight + connection.Length;
                    AllPath(neighbour, target2, routes);
                 } 
             }
           }
           v.Close(); // The speciality of the path is that the search begins at "point1"
       }
       return;
    }
    r.Close();
}
//--------------------------------------------------------------------------------------------
private static void AttachMonitor(bool attach) {
    if (Monitor != null) 
       Monitor.Close(); // May use series of monitors...
    if (attach)
        try { 
           Monitor = new PerformanceCounter("Memory", "Available MBytes");
        } catch (Exception x) {
           Console.WriteLine("Unable to create a memory performance counter. " +
                             "Reason: " + x.Message);
       }
}
//--------------------------------------------------------------------------------------------
  private interface Target { // Not using a delegate or generic type, Just make it simpler...
     bool TargetReached(Vertex target);
  }

  private class TargetPoint : Target { // Not using a delegate or generic type, Just make it simpler...
     Vertex Target;
     public TargetPoint(Vertex point) { this.Target = point; } 
     public bool TargetReached(Vertex point) { return(Target == point); }
  }
 //--------------------------------------------------------------------------------------------
private class TargetArea : Target { // Not using a delegate or generic type, Just make it simpler...
     ArrayList Target;
     public TargetArea(ArrayList area) { this.Target = area; } 
     public bool TargetReached(Vertex point) { return(Target.Contains(point)); }
  }
 //--------------------------------------------------------------------------------------------
}
}
