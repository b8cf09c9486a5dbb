/*
 * Keeps the network's Graph elements, vertices and edges, in an ordered dictionary keyed by their
 * Guid IDs, so FindElement looks them up by ID while the coordinate lookups scan linearly. Saving
 * writes a version-2 blob through SerializationWriter, after first appending any endpoint vertices
 * and connected edges that are not yet in the list (unless OverrideDataInflation is set). Loading
 * reads the elements back in stored order.
 */
#region Using Directives

using System;
using System.Collections;

using System.Runtime.Serialization;

using SyvoLia.Baseclasses;

using Framework.Serialization;
using SyvoLia.Baseclasses.Collections;

#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// Description of ElementList.
    /// </summary>
    [Serializable()]
    public class ElementList : OrderedDictionary<Guid, Graph>, ISerializable, IOwnedDataSerializable {
        #region Fields

        /// <summary>
        /// Kept for callers that switch it around loading; elements are keyed by ID either way.
        /// </summary>
        public bool SortAtOnce = true;

        /// <summary>
        /// When set, saving writes the elements as they are, without first adding the missing
        /// endpoint vertices and connected edges (a copied selection stays a selection).
        /// </summary>
        public bool OverrideDataInflation = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor that must be present for it to be a valid ISerializable
        /// </summary>
        public ElementList() : base() {}

        /// <summary>
        /// A list of the graph elements in the collection, keyed by their IDs.
        /// </summary>
        public ElementList(IEnumerable elements) {
            foreach (object element in elements) {
                Graph g = element is System.Collections.Generic.KeyValuePair<Guid, Graph> pair ? pair.Value : (Graph)element;
                if (!ContainsKey(g.ID)) {
                    Add(g.ID, g);
                }
            }
        }

        /// <summary>
        /// Constructor that must be present for a serializable class to compile
        /// </summary>
        protected ElementList(SerializationInfo info, StreamingContext context) {
            // The version key chooses the layout: 1 stores a count plus one entry per element, and
            // 2 stores one byte blob. GetObjectData only ever writes 2.
            int version = info.GetInt32("elVersion");

            switch (version) {
                // old version
                case 1:
                    int count = info.GetInt32("elCount");

                    SortAtOnce = false;
                    for (int i = 0; i < count; i++) {
                        // Version 1 elements are added in the stored order.
                        Add((Graph)info.GetValue(string.Format("el{0}", i), typeof(object)));
                    }
                    SortAtOnce = true;
                    break;

                // new version with optmized serialization
                case 2:
                    // The blob holds what Serialize wrote: a short marker, an element count, then
                    // each element through WriteObject.
                    byte[] data = (byte[])info.GetValue("eldata", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                default :
                    // Any other version stops loading with a plain Exception.
                    throw new Exception("Not supported version for elementlist class!");
            }
        }

        #endregion

        #region ISerializable Methods

        /// <summary>
        /// Always writes format 2. Serialize may first add missing endpoint vertices and connected
        /// edges, so saving changes the list being saved.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("elVersion", 2);

            SerializationWriter writer = new SerializationWriter();

            Serialize(writer, null);

            info.AddValue("eldata", writer.ToArray());
            writer.Close();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Exact-match linear search. It returns the index of the first vertex whose coordinates
        /// equal those of the given vertex, or of the first edge whose endpoints equal the given
        /// edge's in either direction. It returns -1 when nothing matches or when value is neither
        /// type. Coordinates are compared over the length of the search vertex's Coord array, so
        /// each stored vertex needs at least that many entries.
        /// </summary>
        public int IndexOfCoordinateOld(object value) {
            if (value is Vertex) {
                Vertex searchVertex = (Vertex)value;

                for (int i = 0; i < Count; i++) {
                    if (this[i] is Vertex) {
                        Vertex v = (Vertex)this[i];
                        bool same = true;

                        for (int j = 0; j < searchVertex.Coord.Length; j++) {
                            if (searchVertex.Coord[j] != v.Coord[j]) {
                                same = false;
                            }
                        }

                        if (same) {
                            return i;
                        }
                    }
                }
            } else if (value is Edge) {
                Edge searchEdge = (Edge)value;

                for (int i = 0; i < Count; i++) {
                    if (this[i] is Edge) {
                        Edge e = (Edge)this[i];
                        Vertex v1 = searchEdge.Begin;
                        Vertex v2 = e.Begin;
                        bool same = true;

                        for (int j = 0; j < v1.Coord.Length; j++) {
                            if (v1.Coord[j] != v2.Coord[j]) {
                                same = false;
                            }
                        }

                        if (same) { 
                            v1 = searchEdge.End;
                            v2 = e.End;

                            for (int j = 0; j < v1.Coord.Length; j++) {
                                if (v1.Coord[j] != v2.Coord[j]) {
                                    same = false;
                                }
                            }

                            if (same) {
                                return i;
                            }
                        }

                        // Second pass for the reversed orientation, so an edge from A to B matches
                        // a stored edge from B to A. same is reset because the first pass may have
                        // cleared it.
                        v1 = searchEdge.Begin;
                        v2 = e.End;
                        same = true;

                        for (int j = 0; j < v1.Coord.Length; j++) {
                            if (v1.Coord[j] != v2.Coord[j]) {
                                same = false;
                            }
                        }

                        if (same) {
                            v1 = searchEdge.End;
                            v2 = e.Begin;

                            for (int j = 0; j < v1.Coord.Length; j++) {
                                if (v1.Coord[j] != v2.Coord[j]) {
                                    same = false;
                                }
                            }

                            if (same) {
                                return i;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Same search as IndexOfCoordinateOld, but points match when CloserThan(tolerance, ...)
        /// holds instead of on exact equality. The first match in list order wins, not the closest
        /// one.
        /// </summary>
        public int IndexOfCoordinate(object value, double tolerance) {
            if (value is Vertex) {
                Vertex searchVertex = (Vertex)value;

                for (int i = 0; i < Count; i++) {
                    if (this[i] is Vertex) {
                        Vertex v = (Vertex)this[i];

                        if (v.CloserThan(tolerance, searchVertex)) {
                            return i;
                        }
                    }
                }
            } else if (value is Edge) {
                Edge searchEdge = (Edge)value;

                for (int i = 0; i < Count; i++) {
                    if (this[i] is Edge) {
                        Edge e    = (Edge)this[i];
                        Vertex v1 = searchEdge.Begin;
                        Vertex v2 = e.Begin;

                        if (v2.CloserThan(tolerance, v1)) { 
                            v1 = searchEdge.End;
                            v2 = e.End;

                            if (v2.CloserThan(tolerance, v1)) {
                                return i;
                            }
                        }

                        // Reversed orientation, as in IndexOfCoordinateOld.
                        v1 = searchEdge.Begin;
                        v2 = e.End;

                        if (v2.CloserThan(tolerance, v1)) {
                            v1 = searchEdge.End;
                            v2 = e.Begin;

                            if (v2.CloserThan(tolerance, v1)) {
                                return i;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Removes the element with the ID of the given one. An element that is not in the list is
        /// ignored.
        /// </summary>
        public void Remove(Graph obj) {
            Remove(obj.ID);
        }

        /// <summary>
        /// Whether the element with the ID of the given one is in the list.
        /// </summary>
        public bool Contains(Graph obj) {
            return ContainsKey(obj.ID);
        }

        /// <summary>
        /// Adds the element under its ID and returns its position. An element that is already in the
        /// list is accepted and stays where it is.
        /// </summary>
        public int Add(Graph value) {
            if (Contains(value)) {
                return ((System.Collections.Generic.IList<Guid>)Keys).IndexOf(value.ID);
            }
            return Add(value.ID, value);
        }

        /// <summary>
        /// Adds the elements whose IDs are not yet in the list, in the given order.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<Graph> elements) {
            foreach (Graph element in elements) {
                if (!Contains(element)) {
                    Add(element);
                }
            }
        }

        #endregion

        #region Traversal

        /// <summary>
        /// Marks every element as traversed, so a graph search passes none of them.
        /// </summary>
        public void OpenAll() {
            for (int i = 0; i < Count; i++) {
                this[i].Open();
            }
        }

        /// <summary>
        /// Clears the traversed mark of every element.
        /// </summary>
        public void CloseAll() {
            for (int i = 0; i < Count; i++) {
                this[i].Close();
            }
        }

        /// <summary>
        /// Clears the traversed mark of the elements of this list that are in the given selection,
        /// so a graph search keeps to them.
        /// </summary>
        public void CloseSelectedItems(ElementList selection) {
            Graph g;
            for (int i = 0; i < selection.Count; i++) {
                if (TryGetValue(selection[i].ID, out g)) {
                    g.Close();
                }
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// The element with the given ID, or null.
        /// </summary>
        public object FindElement(Guid searchID) {
            Graph g;
            return TryGetValue(searchID, out g) ? g : null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Linear scan that returns the first Vertex for which IsPositionedAt(point) holds, or
        /// null. Edges are skipped.
        /// </summary>
        public Vertex GetVertexAtPoint(double[] point) {
            for (int i = 0; i < Count; i++) {
                if (this[i] is Vertex) {
                    if (((Vertex)this[i]).IsPositionedAt(point)) {
                        return (Vertex)this[i];
                    }
                }
            }

            return null;
        }

        #endregion

        #region IOwnedDataSerializable Members

        /// <summary>
        /// Lets a SerializationWriter embed this list in another object's data, in the same format
        /// as the blob from GetObjectData.
        /// </summary>
        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer,
            object context) {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context) {
            Deserialize(reader, context);
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Serialized this element list to the given writer.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        private void Serialize(SerializationWriter writer, object context) {
            // Format marker; Deserialize reads it and discards it.
            writer.WriteOptimized((short)1);
            
            Graph element = null;
            Edge edge = null;
            Vertex vertex = null;

            // Count is re-read on every pass, so elements appended during this loop are visited as
            // well. FindElement stops an ID from being added twice. OverrideDataInflation skips it.
            for (int i = 0; i < Count && !OverrideDataInflation; i++) {
                element = this[i];
                if (element is Edge) {
                    edge = (Edge)(element);
                    if (FindElement(edge.Begin.ID) == null) {
                        Add(edge.Begin);
                    }
                    if (FindElement(edge.End.ID) == null) {
                        Add(edge.End);
                    }
                } else {
                    vertex = (Vertex)this[i];
                    for (int j = 0; j < vertex.Connections.Count; j++) {
                        if (FindElement(((Edge)vertex.Connections[j]).ID) == null) {
                            Add(vertex.Connections[j]);
                        }
                    }
                }
            }
                        
            // The count is taken after the completion loop, so it includes the added elements.
            writer.WriteOptimized(Count);
            for (int i = 0; i < Count; i++) {
                writer.WriteObject(this[i]);
            }
        }

        /// <summary>
        /// Deserializes the this elementlist from the given reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        private void Deserialize(SerializationReader reader, object context) {
            // Read only to move the reader past the marker; its value is not checked.
            reader.ReadOptimizedInt16();
            
            int count = reader.ReadOptimizedInt32();

            Graph g = null;
            for (int i = 0; i < count; i++) {
                g = (Graph)reader.ReadObject();
                // Add keeps the stored order.
                Add(g.ID, g);
            }
        }

        #endregion
    }
}
