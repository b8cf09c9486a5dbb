using System;
using System.Collections;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The graph of one section or object: its vertices, edges and faces in order.
    /// </summary>
    [Serializable]
    public class GraphList : List<Graph>
    {
        public GraphList()
        {
        }

        public GraphList(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// A list of the graph elements in the collection; other items are left out.
        /// </summary>
        public GraphList(IEnumerable elements)
        {
            if (elements != null)
                foreach (object element in elements)
                    if (element is Graph graph)
                        Add(graph);
        }

        /// <summary>
        /// A new list holding the same elements.
        /// </summary>
        public GraphList CloneShallow()
        {
            return new GraphList((IEnumerable)this);
        }

        public bool ContainsKey(Guid id)
        {
            return Exists(element => element.ID == id);
        }
    }
}
