using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class holds data necessary for the model, such as Vertex->Transport mapping.
    /// It is used as an interface between
    /// the simulation model, and the main application.
    /// </summary>
    public class ModelDataStatus
    {
        /// <summary>
        /// The look-up table that matches vertex IDs to transport IDs.
        /// </summary>
        public LookupTable LocationTable = new LookupTable();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModelDataStatus()
        {

        }
    }
	
	public class LookupTable
    {
        /// <summary>
        /// Add the connection between this vertex and the sim transport
        /// to the look-up table.
        /// This function should only be used when the vertex is flat, probably
        /// only in a test environment.
        /// </summary>
        /// <param name="vertexID">The vertex id to store.</param>
        /// <param name="simID">The sim section id to store.</param>
        public void AddVertexLink(int vertexID, int simID )
        {
            if( Entries.ContainsKey( vertexID ) == false )
            {
                Entries.Add( vertexID, simID );
            }            
        }

        /// <summary>
        /// Clear the lookup table.
        /// </summary>
        public void Clear()
        {
            Entries.Clear();
        }

        /// <summary>
        /// Get the loc id that is connected to this vertex
        /// </summary>
        /// <param name="id">The vertex id to look for.</param>
        public int GetLocIDFromVertexID(int id)
        {
            if (Entries.ContainsKey(id))
            {
                return Entries[id];
            }
            else
                return -1;
        }

        /// <summary>
        /// Get the number of entries in the look-up table.
        /// </summary>
        public int Count
        {
            get { return Entries.Count; }
        }

        /// <summary>
        /// The internal data storage structure for the vertex ID lookup 
        /// table.
        /// The dictionary stores the vertex ids as keys, and the transport
        /// possession order numbers as values.
        /// </summary>
        private Dictionary<int, int> Entries = new Dictionary<int, int>();
    }
}
