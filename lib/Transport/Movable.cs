/*
 * Moves a vehicle's position over a graph of vertices and edges and writes the result into the
 * transform of its vector space: slot 0 holds elevation, slot 1 heading, and slot 3 the offset
 * along the current segment. A route's path keeps vertices at even indices with connecting
 * elements between them, so walking it steps by two. Init fixes the route and the first segment,
 * Travel then advances along it by cumulative distance, and Wander walks without a route, choosing
 * branches at random. SetPosition is the single place where the segment, its length and the
 * heading angles are updated.
 */
using PelviNor;
using SyvoLia.Baseclasses;
using System;

namespace Transport
{
    public class Movable
    {
        /// <summary>
        /// Length of the current segment from the base vertex to the direction vertex, which limits
        /// how far the slot-3 offset can grow before moving to the next segment.
        /// </summary>
        private double block;
        private readonly VectorTransforms math;
        private readonly MovingObject movingObject;
        private Route route;
        /// <summary>
        /// Index in route.Path of the vertex the vehicle is heading towards.
        /// </summary>
        private int directionIndex;
        /// <summary>
        /// Last cumulative distance passed to the public Travel, used to turn the next call's total
        /// into an increment.
        /// </summary>
        private double coveredDistance;
        /// <summary>
        /// Vertex at the far end of the current segment; Wander needs it set, by Align or
        /// SetPosition, before it is called.
        /// </summary>
        private Vertex direction;

        public Movable(MovingObject movingObject)
        {
            block = 0.0;
            math = VectorSpace.LinearAlgebra();
            this.movingObject = movingObject;
        }

        public MovingObject Vehicle
        {
            get { return movingObject; }
        }

        /** <summary>Align the vehicle along a connection vector.</summary> <remarks>Useful for putting a moving object at the initial position</remarks> */
        public void Align()
        {
            VectorSpace space = movingObject.GetSpace();

            // align along connection vector
            Vertex basePos = space.GetPosition();
            // With no heading yet, a random edge of the current vertex is taken, and its other
            // endpoint becomes the heading.
            Vertex direction = this.direction;
            if (direction == null)
            {
                int rnd = new Random().Next(basePos.Connections.Count);
                Edge edge = basePos.Connections[rnd];

                direction = edge.Begin;
                if (direction == basePos)
                    direction = edge.End;
            }
            SetPosition(basePos, direction, 0.0);
        }

        /**
         <summary>Method for moving an instance along a route, defined by origin and destination.</summary>
         <remarks>This method calculates effective pitch, roll and angle, which it assigns to the vehicle's coordinate transform.</remarks>
        */
        public void Init(Vertex origin, Vertex destination)
        {
            route = Route.ShortestPath(origin, destination);
            if (route == null)
            {
                Console.WriteLine("Unable to find a path leading from " + ((Graph)origin).Handle + " to " + ((Graph)destination).Handle + ".");
                ReachDestination(origin);
                return;
            }

            // A path shorter than three entries cannot hold vertex, connection and vertex, so the
            // vehicle stays at the origin; route is cleared, so RouteChanged reports a change on
            // the next call.
            if (route.Path.Length < 3)
            {
                ReachDestination(origin);
                route = null;
                return;
            }
            directionIndex = NextVertexOnRoute(0);
            if (directionIndex > route.Path.Length)
                directionIndex = 2;
            SetPosition(origin, (Vertex)route.Path[directionIndex], 0.0);
            coveredDistance = 0.0;
        }

        /**
         <summary>Method for moving an instance along a route, defined by a chain of connected vertices.</summary>
         <remarks>The chain is expected to define a complete path, starting and ending in an end vertex.</remarks>
        */
        public void Init(Graph[] path)
        {
            // Only the route is replaced; directionIndex, coveredDistance and the position keep
            // their previous values.
            route = new Route(path);
        }

        /**
         <summary>Method for moving an instance along a route, defined by a restriction on a track section.</summary>
         <remarks>This method calculates effective pitch, roll and angle, which it assigns to the vehicle's coordinate transform.</remarks>
         */
        public void Init(Vertex origin, Section restricted)
        {
            GraphList pointList = restricted.GetGraph();
            int nPath = pointList.Count;
            // A section with fewer than three graph elements gets only its elevation slot set, 0
            // for parallel and 90 for orthogonal, and the position is left as it is.
            if (nPath < 3)
            {
                switch (restricted.Type)
                {
                    case SectionType.Parallel:
                        movingObject.GetSpace().GetTransform()[0] = 0.0;
                        break;
                    case SectionType.Orthogonal:
                        movingObject.GetSpace().GetTransform()[0] = 90.0;
                        break;
                }
                return;
            }
            Graph[] path = new Graph[nPath];
            // The section's element list is reversed unless it already starts at the origin, so
            // that path[0] is where the vehicle stands.
            if (pointList[0] == origin)
            {
                for (int i = 0; i < nPath; ++i)
                    path[i] = pointList[i];
            }
            else
            {
                for (int i = 0; i < nPath; ++i)
                    path[i] = pointList[nPath - 1 - i];
            }
            // An existing route is kept when its length and both endpoints match the oriented
            // path.
            if (route == null || route.Path.Length != path.Length || route.Path[0] != path[0]
                    || route.Path[nPath - 1] != path[nPath - 1])
                route = new Route(path);

            directionIndex = NextVertexOnRoute(0);
            if (directionIndex > route.Path.Length)
                directionIndex = 2;
            SetPosition(origin, (Vertex)route.Path[directionIndex], 0.0);
            coveredDistance = 0.0;
        }

        public bool Travel(Vertex origin, Vertex destination, double distance)
        {
            if (RouteChanged(origin, destination))
              Init(origin, destination);
            if (route == null)
                return false;

            // The argument is a running total, so for example totals of 5 and then 12 move the
            // vehicle 5 and then 7; the result is false only when no route exists.
            bool okay = Travel(distance - coveredDistance);
            coveredDistance = distance;
            return okay;
        }

        public bool Wander(double distance)
        {
            VectorSpace space = movingObject.GetSpace();
            Vertex basePos = space.GetPosition();
            double restDist = space.GetTransform()[3];

            double blockAhead = block - restDist;
            // Strict comparison: reaching the segment end exactly moves on to the next segment and
            // then recurses with zero distance.
            if (distance < blockAhead)
            {
                space.SetPosition(restDist + distance);
                return true;
            }
            else
            {
                Vertex basePosition = null;
                int nConn = direction.Connections.Count;
                switch (nConn)
                {
                    // At a dead end the vehicle turns back towards the vertex it came from.
                    case 1:
                        basePosition = basePos;
                        break;
                    // With two connections, the one leading back to basePos is skipped and the
                    // other one is followed.
                    case 2:
                        {
                            Edge connection = direction.Connections[0];
                            if (connection.Begin == basePos || connection.End == basePos)
                                connection = direction.Connections[1];
                            basePosition = connection.Begin;
                            if (basePosition == direction)
                                basePosition = connection.End;
                            break;
                        }
                    default:
                        {
                            Random rnd = new Random();
                            Edge connection = null;
                            // At a branch, connections are drawn at random until one is found that
                            // does not lead back to basePos.
                            while (connection == null)
                            {
                                connection = direction.Connections[rnd.Next(nConn)];
                                if (connection.Begin == basePos || connection.End == basePos)
                                    connection = null;
                            }
                            basePosition = connection.Begin;
                            if (basePosition == direction)
                                basePosition = connection.End;
                            break;
                        }
                }
                SetPosition(direction, basePosition, 0.0);

                // The leftover distance is carried into the new segment; for block 10, offset 4
                // and distance 9, the vehicle moves 6 to the vertex and then 3 along the next
                // segment.
                return Wander(distance - blockAhead);
            }
        }

        /**
         <summary>Method for moving an instance to the end vertex of its current route.</summary>
        */
        public void ReachDestination()
        {
            // Needs a non-null route, since it reads the path's last entry.
            ReachDestination((Vertex)route.Path[route.Path.Length - 1]);
        }

        public void ReachDestination(Vertex destination)
        {
            VectorSpace space = movingObject.GetSpace();
            space.SetPosition(destination);
            // The offset is reset so the vehicle stands exactly on the vertex.
            space.SetPosition(0.0);
        }

        public void ReachDestination(Vertex origin, Vertex destination)
        {
            if (RouteChanged(origin, destination))
            {
                Init(origin, destination);
            }
            if (route == null)
                ReachDestination(destination);
            else
                ReachDestination();
        }

        public void SetPosition(Vertex basePos, Vertex direction, double distance)
        {
            this.direction = direction;

            VectorSpace space = movingObject.GetSpace();
            space.SetPosition(basePos);
            double[] transform = space.GetTransform();

            transform[3] = distance;
            // The vector from base to direction gives both the segment length and the angles.
            double[] dirLine = math.Sub(direction.Coord, basePos.Coord);

            block = math.Abs(dirLine);
            // For a segment of near-zero length the angles cannot be defined, so the previous
            // orientation is kept.
            if (!(block <= Coordinate.Tolerance))
            {
                double[] horLine = { dirLine[0], dirLine[1], 0.0 };

                // Elevation is 90 minus the angle to the Z axis, so a horizontal segment gives 0
                // and a vertical one 90.
                transform[0] = 90.0 - math.Degree(math.Angle(dirLine, VectorSpace.ZAxis));
                transform[1] = math.Degree(math.Angle(horLine, VectorSpace.XAxis));
                // The angle to the X axis alone lies between 0 and 180, so negative Y mirrors it
                // to cover the full circle; for example, direction (1,-1,0) gives heading 315 and
                // elevation 0.
                if (dirLine[1] < 0.0)
                {
                    transform[1] = 360 - transform[1];
                }
            }
        }

        private bool Travel(double distance)
        {
            VectorSpace space = movingObject.GetSpace();
            Vertex basePos = space.GetPosition();
            double restDist = space.GetTransform()[3];

            double blockAhead = block - restDist;
            // Unlike Wander, landing exactly on the segment end stays on the current segment.
            if (distance <= blockAhead)
            {
                space.SetPosition(restDist + distance);
                return true;
            }
            else
            {
                Vertex basePosition = null;
                int nextIndex = NextVertexOnRoute(directionIndex);
                // Past the end of the path the vehicle is aimed at the final vertex and the whole
                // remaining distance is treated as consumed, so the recursion stops at the
                // destination instead of overshooting.
                if (nextIndex < route.Path.Length)
                {
                    basePosition = (Vertex)route.Path[nextIndex];
                }
                else
                {
                    basePosition = (Vertex)route.Path[route.Path.Length - 1];
                    blockAhead = distance;
                    if (double.IsNaN(blockAhead))
                        return true;
                }
                // The old direction vertex becomes the new base, and the offset starts again at
                // zero.
                SetPosition(direction, basePosition, 0.0);
                directionIndex = nextIndex;

                // Each recursion consumes one segment, and every branch returns true.
                return Travel(distance - blockAhead);
            }
        }

        private bool RouteChanged(Vertex origin, Vertex destination)
        {
            if (route == null)
                return true;
            // A route counts as changed when either endpoint differs from the requested pair or
            // when no route exists.
            return origin != route.Path[0] || destination != route.Path[route.Path.Length - 1];
        }

        private int NextVertexOnRoute(int currentVertexIndex)
        {
            // Steps over the connecting element to the next vertex, and keeps skipping while that
            // connecting element is not visible; the result can reach or exceed the path length.
            int nextIndex = currentVertexIndex + 2;
            if (nextIndex < route.Path.Length && route.Path[nextIndex - 1].IsVisible() == false)
                return NextVertexOnRoute(nextIndex);
            return nextIndex;
        }
    }
}
