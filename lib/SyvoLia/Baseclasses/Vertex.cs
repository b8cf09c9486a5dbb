using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PelviNor;
using Framework.Serialization;


/* The Graph classes represent 3D nodes in the mining model.

Class: Vertex
Vertex is a 3D point in the model. It is connected to its neighbours in the mine with edges. The variable Connections is an ArrayList with all the edges that start or end at this vertex. Functions like GetObjectData and SetReferences take care of serializing the graph to disk. SortedVertexArray returns a list of vertices sorted by the number of edges connected to each point. The section that the corridor is a part of is also pointed at from its vertices.

Class: Edge
Edge is line defined by two vertices.*/

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class Vertex : Graph, ISerializable, ICloneable, IOwnedDataSerializableAndRecreatable
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Vertex));

        public Guid[] connectionIDs = null;
        public List<Edge> Connections = new List<Edge>();
        public double[] Coord = null;

        public Vertex(double x, double y, double z)
        {
            Coord = new double[] { x, y, z };
        }
        public Vertex(double[] coordinates)
        {
            Coord = coordinates;
        }
        public Vertex(Coordinate coordinates)
        {
            Coord = new double[] { coordinates.X, coordinates.Y, coordinates.Z };
        }
        public Vertex()
        {
        }

        #region ISerializable Members
        protected Vertex(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // load the object
            int serVersion = info.GetInt32("vrtxVersion");

            switch (serVersion)
            {
                case 1:
                    this.Coord = (double[])info.GetValue("coord", typeof(double[]));

                    int nConn = info.GetInt32("connectionCount");
                    Guid id = Guid.Empty;
                    int newCount = 0;
                    this.connectionIDs = new Guid[nConn];

                    for (int i = 0; i < nConn; i++)
                    {
                        id = Helper.CreateGuidFromID(info.GetInt32(String.Format("connectionID{0}", i)));
                        if (Array.IndexOf(connectionIDs, id) < 0)
                            connectionIDs[newCount++] = id;
                        else
                            id = Guid.Empty;
                    }
                    if (newCount < nConn)
                    {
                        Guid[] tempconnectionIDs = new Guid[newCount];
                        Array.Copy(connectionIDs, tempconnectionIDs, newCount);
                        connectionIDs = tempconnectionIDs;
                    }
                    break;

                case 2:
                    // The object data is stored in the SerializationWriter 
                    byte[] odata = (byte[])info.GetValue("vtxdata", typeof(byte[]));
                    SerializationReader vr = new SerializationReader(odata);
                    this.Deserialize(vr, null);
                    vr.Close();
                    break;
                default:
                    throw new Exception("Not supported version for vertex class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("vrtxVersion", 2);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("vtxdata", writer.ToArray());
            writer.Close();
        }
        #endregion

        public override void SetReferences(Dictionary<Guid, Section> sections, ElementList graphObjects)
        {
            Edge conn = null;
            if (connectionIDs != null)
            {
                for (int i = 0; i < connectionIDs.Length; i++)
                {
                    conn = (Edge)graphObjects.FindElement(connectionIDs[i]);
                    if (conn == null)
                    {
                        Console.WriteLine("Unable to find connecting line with ID " + connectionIDs[i] + " at point \"" + this.Handle + "\" (" + this.ID + ").");
                        continue;
                    }
                    this.Connections.Add(conn);
                }
                connectionIDs = null;
            }
            base.SetReferences(sections, graphObjects);

            if (Section == null && Connections.Count > 0)
            {
                Section sec = ((Edge)Connections[0]).Section;
                if (sec != null)
                {
                    Console.WriteLine("Replaced a missing link to " + sec.Name + " at Vertex: " + Handle);
                    this.Section = sec;
                }
            }
        }

        #region IOwnedDataSerializable Members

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

        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)2);
            writer.Write(Coord);
            writer.WriteOptimized(Connections.Count);
            // Have to serialize the IDs for the connections, since the graphobjects aren't set 
            // when this is serialized
            for (int i = 0; i < Connections.Count; i++)
            {
                writer.Write(((Edge)Connections[i]).ID);
            }

        }

        private void Deserialize(SerializationReader reader, object context)
        {
            try
            {
                int serVersion = reader.ReadOptimizedInt16();
                this.Coord = reader.ReadDoubleArray();

                int nConn = reader.ReadOptimizedInt32();
                Guid id = Guid.Empty;
                int newCount = 0;
                this.connectionIDs = new Guid[nConn];

                for (int i = 0; i < nConn; i++)
                {
                    // Version 1 stored integer IDs.
                    id = serVersion == 1 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
                    if (Array.IndexOf(connectionIDs, id) < 0)
                        connectionIDs[newCount++] = id;
                    else
                        id = Guid.Empty;
                }
                if (newCount < nConn)
                {
                    Guid[] tempconnectionIDs = new Guid[newCount];
                    Array.Copy(connectionIDs, tempconnectionIDs, newCount);
                    connectionIDs = tempconnectionIDs;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Unable to deserialize vertex data.", ex);
                throw;
            }
        }

        #endregion

        public bool CloserThan(double distance, Vertex v, bool approx)
        {
            if (distance > 0)
            {
                if (approx)
                {
                    return (math.Diff(Coord[0], v.Coord[0]) <= distance &&
                       math.Diff(Coord[1], v.Coord[1]) <= distance &&
                       math.Diff(Coord[2], v.Coord[2]) <= distance);
                }
                else
                {
                    double currDist = math.Diff(Coord, v.Coord);
                    return (currDist <= distance);
                }
            }
            else
            {
                return (math.Equals(this.Coord, v.Coord));
            }
        }
        public bool CloserThan(double horisontalDistance, double verticalDistance, Vertex v)
        {
            return (math.Abs(v.Coord[0] - this.Coord[0]) <= horisontalDistance &&
                math.Abs(v.Coord[1] - this.Coord[1]) <= horisontalDistance &&
                math.Abs(v.Coord[2] - this.Coord[2]) <= verticalDistance);
        }

        public bool CloserThan(double distance, Edge e)
        {
            double currDist = math.Diff(Coord, e.Begin.Coord, e.End.Coord);
            return (currDist <= distance);
        }

        public bool CloserThan(double tolerance, Vertex v)
        {
            return (math.Abs(v.Coord[0] - this.Coord[0]) <= tolerance &&
                math.Abs(v.Coord[1] - this.Coord[1]) <= tolerance &&
                math.Abs(v.Coord[2] - this.Coord[2]) <= tolerance);
        }

        public bool CloserThan(double tolerance, double[] point)
        {
            return (math.Abs(point[0] - this.Coord[0]) <= tolerance &&
                math.Abs(point[1] - this.Coord[1]) <= tolerance &&
                math.Abs(point[2] - this.Coord[2]) <= tolerance);
        }

        public Edge ConnectionTo(Vertex v)
        {
            int nConn = Connections.Count;
            for (int i = 0; i < nConn; i++)
            {
                Edge e2 = ((Edge)Connections[i]);
                if ((e2.Begin == this && e2.End == v) || (e2.Begin == v && e2.End == this))
                    return e2;
            }
            return null;
        }

        public bool ConnectsTo(Vertex v)
        {
            int nConn = Connections.Count;
            for (int i = 0; i < nConn; i++)
            {
                if (((Edge)Connections[i]).EndsWith(v))
                    return true;
            }
            return false;
        }
        public bool ConnectsTo(Edge e)
        {
            int nConn = Connections.Count;
            Edge e2;
            for (int i = 0; i < nConn; i++)
            {
                e2 = ((Edge)Connections[i]);
                if (e2.EndsWith(e.Begin) || e2.EndsWith(e.End))
                    return true;
            }
            return false;
        }

        public override bool Equals(Graph element)
        {
            if (element == this) return true;

            if (element is Vertex)
            {
                Vertex e2 = (Vertex)element;
                return base.Equals(element) &&
                    Coord[0] == e2.Coord[0] &&
                    Coord[1] == e2.Coord[1] &&
                    Coord[2] == e2.Coord[2];
            }
            return false;
        }

        /// <summary>
        /// Replaces a connection between two edges with a new one. Will keep same position in connection list. 
        /// </summary>
        /// <param name="currentConnection">The connection to replace.</param>
        /// <param name="newConnection">The connection to put in its place.</param>
        public void Replace(Edge currentConnection, Edge newConnection)
        {
            int index = Connections.IndexOf(currentConnection);
            if (index < 0)
            {
                Console.WriteLine("Trying to replace an edge that is not connected.");
                return;
            }

            Connections.RemoveAt(index);
            Connections.Insert(index, newConnection);
        }

        public override bool IsEnabled()
        {
            if (this.Connections.Count > 0)
            {
                for (int i = 0; i < this.Connections.Count; i++)
                {
                    if (((Edge)this.Connections[i]).IsEnabled())
                        return true;
                }
                return false;
            }
            else
            {
                return base.IsEnabled();
            }
        }

        /// <summary>
        /// Checks if the point is an endpoint, one and only one connection to it. 
        /// </summary>
        public bool IsEndpoint()
        {
            return (Connections.Count == 1);
        }
        public bool IsIntersection()
        {
            return (Connections.Count > 2);
        }
        /// <summary>
        /// Checks if the vertex has connections to more than one section.
        /// </summary>
        public bool IsSectionBoundary()
        {
            int nConnections = Connections.Count;
            switch (nConnections)
            {
                case 0:
                    return false;
                case 1:
                    return false;
                case 2:
                    return (((Edge)Connections[0]).Section != ((Edge)Connections[1]).Section);
            }

            Section s = ((Edge)Connections[0]).Section;
            for (int i = 1; i < nConnections; i++)
            {
                if (((Edge)Connections[i]).Section != s)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the vertex is at a given position.
        /// </summary>
        /// <param name="pos">The position to check.</param>
        /// <returns>True if the vertex is at the given position.</returns>
        public bool IsPositionedAt(double[] pos)
        {
            return (this.Coord[0] == pos[0] && this.Coord[1] == pos[1] && this.Coord[2] == pos[2]);
        }

        /// <summary>
        /// Checks to see if all the connections are disabled. 
        /// </summary>
        /// <returns>Returns true if all the connections are disabled.</returns>
        public override bool IsDisabled()
        {
            if (this.Connections.Count > 0)
            {
                for (int i = 0; i < this.Connections.Count; i++)
                {
                    if (!((Edge)this.Connections[i]).IsDisabled())
                        return false;
                }
                return true;
            }
            else
            {
                return base.IsDisabled();
            }
        }

        /// <summary>
        /// Returns a cloned copy of the vertex.
        /// </summary>
        /// <returns>An object that is a copy of the original clone.</returns>
        public Object Clone()
        {
            return new Vertex((double[])this.Coord.Clone()) { Handle = this.Handle, LayerID = this.LayerID };
        }

        /// <summary>
        /// Sorts an arraylist of vertices into a list of vertices usign the number of connections as the sorting key.
        /// </summary>
        /// <param name="list">The list of vertices that should be sorted.</param>
        /// <returns>Returns a list of vertices sorted by the number of connections.</returns>
        public static List<Vertex> SortedVertexArray(ElementList list)
        {
            List<Vertex> points = new List<Vertex>();

            int count = list.Count; // number of elements in the list
            int vertCount;      // number of connections for each vertex
            int ptsCount;       // number of elements in the previous created list
            int k;
            for (int i = 0; i < count; i++)
            {
                if (list[i] is Vertex)
                {
                    vertCount = ((Vertex)list[i]).Connections.Count;
                    ptsCount = points.Count;
                    // find the correct spot in the list (k)...
                    for (k = ptsCount; k > 0 && vertCount > ((Vertex)points[k - 1]).Connections.Count; k--)
                    { }
                    points.Insert(k, (Vertex)list[i]);
                }
            }
            return points;
        }

        public List<Section> Sections
        {
            get
            {
                List<Section> sections = new List<Section>();
                for (int i = 0; i < Connections.Count; i++)
                {
                    Section s = ((Edge)Connections[i]).Section;
                    if (s != null && !sections.Contains(s))
                        sections.Add(s);
                }
                return sections;
            }
        }

        public bool IsValid
        {
            get
            {
                bool valid = true;
                if (Connections.Count == 0)
                {
                    Console.WriteLine("Vertex \"" + this.Handle + "\", ID=" + this.ID + ", missing connecting lines.");
                    valid = false;
                }
                else if (Section == null)
                {
                    List<Section> secs = Sections;
                    if (secs.Count > 0)
                    {
                        Console.WriteLine("Vertex \"" + this.Handle + "\", ID=" + this.ID + ", missing link to Section " + secs[0].Name + " replaced.");
                        this.Section = secs[0];
                    }
                    else
                    {
                        Console.WriteLine("Vertex \"" + this.Handle + "\", ID=" + this.ID + ", missing link to Section.");
                        valid = false;
                    }
                }
                return valid;
            }
        }
    }
}
