/*
 * Keeps the network's Graph elements, vertices and edges, in an ArrayList sorted by ascending ID,
 * so FindElement can binary-search by ID while the coordinate lookups scan linearly. Add inserts
 * each new element at its ID position. Saving writes a version-2 blob through SerializationWriter,
 * after first appending any endpoint vertices and connected edges that are not yet in the list.
 * Loading reads the elements back in stored order without re-sorting, so it depends on them having
 * been written in sorted order.
 */
#region Using Directives

using System;
using System.Collections;

using System.Runtime.Serialization;

using SyvoLia.Baseclasses;

using Framework.Serialization;

#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// Description of ElementList.
    /// </summary>
    [Serializable()]
    public class ElementList : ArrayList , ISerializable, IOwnedDataSerializable {
        #region Fields

        /// <summary>
        /// Whether Add inserts elements sorted by their ID.
        /// </summary>
        public bool SortAtOnce = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor that must be present for it to be a valid ISerializable
        /// </summary>
        public ElementList() : base() {}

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
                        // Version 1 elements go through base.Add, which skips the sorted insert,
                        // so the stored order is kept exactly.
                        base.Add(info.GetValue(string.Format("el{0}", i), typeof(object)));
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
        /// Removes only the first element that IndexOf finds by Equals. An element that is not in
        /// the list is ignored.
        /// </summary>
        public override void Remove(object obj) {
            
            int index = IndexOf(obj);

            if (index < 0) {
                return;
            }

            this.RemoveAt(index);
        }

        /// <summary>
        /// value must be a Vertex or an Edge, because anything else fails the Edge cast. The method
        /// returns 0 wherever the element lands, unlike ArrayList.Add, which returns the index.
        /// </summary>
        public override int Add(object value) {            
            
            // With SortAtOnce off, elements are appended in call order and the list can leave ID
            // order, which FindElement relies on.
            if (SortAtOnce) {                
                //Looking for insert positions
                int searchID = 0;

                if (value is Vertex) {
                    searchID = ((Vertex)value).ID;
                } else {
                    searchID = ((Edge)value).ID;
                }

                //Binary search
                int lower = 0;
                // On an empty list higher is -1, so the loop is skipped and the element is
                // appended.
                int higher = Count-1;
                int pos = 0;

                int compID = int.MaxValue;
                // -1 stands for "no predecessor" at position 0, so any ID of 0 or more that is
                // below the first element's ID is inserted at the front.
                int compID_lower = -1;
            
                bool found = false;                

                while (lower <= higher && !found) {                    
                    //Calculate the center
                    pos = (lower+higher)/2;

                    //Get comp values
                    if (this[pos] is Vertex) {
                        compID = ((Vertex)this[pos]).ID;
                    } else {
                        compID = ((Edge)this[pos]).ID;
                    }

                    if (pos > 0) {
                        if (this[pos-1] is Vertex) {
                            compID_lower = ((Vertex)this[pos-1]).ID;
                        } else {
                            compID_lower = ((Edge)this[pos-1]).ID;
                        }
                    } else {
                        compID_lower = -1;
                    }
                
                    //Verify whether it's between two elements
                    if (searchID > compID_lower && searchID < compID) {
                        // The ID lies strictly between the predecessor's ID and the ID at pos, so
                        // pos is its slot. Example with IDs 2, 5, 9 and new ID 7: pos 1 holds 5, 7
                        // is not below 5, so lower becomes 2. pos 2 holds 9 with predecessor 5, 7
                        // lies between them, and 7 is inserted at index 2.
                        found = true;
                    } else if (compID > searchID) {
                        higher = pos-1;
                    } else {
                        lower = pos+1;
                    }                    
                }
            
                if (found) {
                    this.Insert(pos, value);
                } else {
                    // No slot qualifies when the ID is above every element, equal to an existing
                    // ID, or negative, so the element is appended at the end.
                    base.Add(value);
                }
            } else {
                base.Add(value);
            }

            return 0;
        }

        #endregion

        #region Search

        /// <summary>
        /// Binary search for an exact ID, returning the element or null. It is correct only while
        /// the list is sorted by ascending ID. Example with IDs 2, 5, 9 searching 9: pos 1 holds 5,
        /// which is below 9, so lower becomes 2. pos 2 then matches and 9 is returned.
        /// </summary>
        public object FindElement(int searchID) {
            //Binary search
            int lower  = 0;
            int higher = Count-1;
            int pos    = 0;

            int compID = 0;

            bool found = false;                

            while (lower <= higher && !found) {                    
                //Calculate the center
                pos = (lower+higher)/2;

                //Get comp values
                if (this[pos] is Vertex) {
                    compID = ((Vertex)this[pos]).ID;
                } else {
                    compID = ((Edge)this[pos]).ID;
                }
            
                //Verify whether it's between two elements
                if (compID == searchID) {
                    found = true;
                } else if (compID > searchID) {
                    higher = pos-1;
                } else {
                    lower = pos+1;
                }                    
            }

            if (found) {            
                return this[pos];
            }

            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only view that casts each entry to Graph, so every element must derive from Graph.
        /// </summary>
        public new Graph this[int index] {
            get {
                return (Graph)base[index];
            }
        }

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
            // well. FindElement stops an ID from being added twice.
            for (int i = 0; i < Count; i++) {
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

            // Setting Capacity below the current Count throws, so this expects an empty list, as
            // in the deserializing constructor.
            this.Capacity = count;

            Graph g = null;
            for (int i = 0; i < count; i++) {
                g = (Graph)reader.ReadObject();
                // base.Add keeps the stored order, which was ID order if the saved list was kept
                // sorted.
                base.Add(g);
            }
        }

        #endregion
    }
}
