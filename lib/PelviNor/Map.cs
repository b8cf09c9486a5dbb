/*
 * Rebuilds object links after loading. CreateDictionary indexes a flat list of graph elements by
 * ID. The SetReferences overloads use such an index for two jobs: pointing each edge at its start
 * and end vertices and registering it with both of them, and refilling a section's edges from its
 * stored edge IDs. Instances sum the lengths of a private edge list.
 */
#region Using Directives


using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace PelviNor {
    /// <summary>
    /// Description of Map.
    /// </summary>
    public class Map {
        #region Fields

        List<SyvoLia.Baseclasses.Edge> Edges = new List<SyvoLia.Baseclasses.Edge>();

        #endregion

        #region Constructor

        public Map() {
        }

        #endregion

        #region Integrity Methods

        /// <summary>
        /// Every element must be a Graph with a distinct ID: a duplicate ID makes Dictionary.Add
        /// throw, and a non-Graph entry fails the cast. Example: elements with IDs 4, 7 and 9 give
        /// three entries keyed 4, 7 and 9.
        /// </summary>
        public static Dictionary<Guid, SyvoLia.Baseclasses.Graph> CreateDictionary(ArrayList drawingContent) {
            // Add all graph elements with all elements into a hashtable for better access times
            Dictionary<Guid, SyvoLia.Baseclasses.Graph> dict = new Dictionary<Guid, SyvoLia.Baseclasses.Graph>();
            {
                SyvoLia.Baseclasses.Graph g;

                for(int i = 0; i < drawingContent.Count; i++)
                {
                    g = (SyvoLia.Baseclasses.Graph) drawingContent[i];
                    dict.Add(g.ID, g);
                }
            }

            return dict;
        }

        /// <summary>
        /// Each call adds every resolved edge to both vertices' Connections without checking
        /// whether it is already there, so repeated calls on the same content list edges again.
        /// </summary>
        public static void SetReferences(ArrayList drawingContent) {            
            Dictionary<Guid, SyvoLia.Baseclasses.Graph> dict = CreateDictionary(drawingContent);

            {
                int count = drawingContent.Count;

                SyvoLia.Baseclasses.Edge edge;
                SyvoLia.Baseclasses.Graph graph;

                for (int i = 0; i < count; i++)
                {
                    // reference searching for edges starts and endpoints
                    if (drawingContent[i] is SyvoLia.Baseclasses.Edge)
                    {
                        edge = (SyvoLia.Baseclasses.Edge)drawingContent[i];

                        // An ID that is not in the dictionary leaves Begin as it was, and an
                        // element with that ID that is not a Vertex fails the cast. The same holds
                        // for End below.
                        if (dict.TryGetValue(edge.StartID, out graph))
                        {
                            edge.Begin = (SyvoLia.Baseclasses.Vertex)graph;
                        }

                        if (dict.TryGetValue(edge.EndID, out graph))
                        {
                            edge.End = (SyvoLia.Baseclasses.Vertex)graph;
                        }

                        // add this edge to the edgelist of the vertices
                        if (edge.Begin != null && edge.End != null)
                        {
                            edge.Begin.Connections.Add(edge);
                            edge.End.Connections.Add(edge);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the section on a new empty ArrayList through SetGraph, then adds edges in EdgeIDs
        /// order. IDs with no entry in dict are skipped, and a non-Edge entry fails the cast.
        /// </summary>
        public static void SetReferences(SyvoLia.Baseclasses.SectionData sectionContent, Dictionary<Guid, SyvoLia.Baseclasses.Graph> dict) {
            sectionContent.SetGraph(new SyvoLia.Baseclasses.GraphList());
            SyvoLia.Baseclasses.Graph g;

            int count = sectionContent.EdgeIDs.Length;

            for (int i = 0; i < count; i++)
            {
                if (dict.TryGetValue(sectionContent.EdgeIDs[i], out g))
                {
                    sectionContent.AddGraphElement((SyvoLia.Baseclasses.Edge)g);
                }
            }
        }
       
        /// <summary>
        /// Checks for errors in the references.
        /// </summary>
        /// <returns></returns>
        public bool IntegrityCheck() {

            // Reports success for every map; no references are examined.
            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sums Length over the private Edges list; with no edges the result is 0.0.
        /// </summary>
        public double Length {
            get {
                int count = this.Edges.Count;
                double length = 0.0;

                for(int i = 0; i < count; i++)
                {
                    length += Edges[i].Length;
                }

                return length;
            }
        }

        #endregion
    }
}
