/*
 * Keeps an ordered list of graph elements (vertices and edges) for one section of a network,
 * together with its length, face size, type and flags. The list can be saved as objects or as Guid
 * lists of its vertices and edges; after loading Guids, SetReferences must run against an
 * ElementList to rebuild the graph. Several methods mark elements temporarily with Open and Close.
 * As used here, Open returning true means the element had not been marked yet. Length is computed
 * lazily from edge lengths unless fixed, and drawing-related setters clear the drawing cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Framework.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Represents a section in the mining operation. 
	/// </summary>
	[Serializable]
	public class Section : SceneElement, ISerializable, IDisposable
	{
		/// <summary>
		/// While true, Serialize writes empty graph data and a length of -1 instead of the real
		/// content; InstanceOf sets it only for the duration of its copy call.
		/// </summary>
		protected bool ShallowCopy = false;
		/// <summary>
		/// Filled by deserialization when the graph was saved as IDs; SetReferences turns these
		/// into vertices in the graph and then sets it to null.
		/// </summary>
		protected Guid[] vertexIDs = null;
		/// <summary>
		/// The IDs of the edges in the section.
		/// </summary>
		public Guid[] EdgeIDs = null;
		/// <summary>
		/// Used only when the section will be serialized.
		/// </summary>
		protected bool SaveGraphData = false;

		/// <summary>
		/// The three masks chain to the bit values 1, 2 and 4, so all three booleans share one
		/// BitVector32 in the binary format.
		/// </summary>
		private static readonly int DisabledFlag = BitVector32.CreateMask();
		private static readonly int SaveGraphDataFlag = BitVector32.CreateMask(DisabledFlag);
		private static readonly int FixedLengthFlag = BitVector32.CreateMask(SaveGraphDataFlag);

		public static bool DrawUsingFaceProfileWidth = true;

		private bool disposed = false; // to detect redundant calls
		// section data
		public bool Disabled = false;

		/// <summary>
		/// Mixed list of Vertex and Edge elements; null until a graph is set or SetReferences finds
		/// IDs to resolve.
		/// </summary>
		private GraphList graph = null;
		protected bool fixedLength = false;
		private SectionType type = SectionType.DEFAULT;
		/// <summary>
		/// A negative value means the length is not known yet; GetLength then computes it through
		/// UpdateLength.
		/// </summary>
		private double distance = -1;
		private SizeF faceSize = new SizeF(0, 0);

		/// <summary>
		/// The section from which this section was created from (e.g. Module->Shuttle->Truck)
		/// </summary>
		public Guid CreatedFromID = Guid.Empty;

		#region Constructors, Serialization and Dispose

		/// <summary>
		/// Parameterless constructor used by InstanceOf to create the target of CopyTo.
		/// </summary>
		protected Section() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Section"/> class.
		/// </summary>
		/// <param name="desc">The description of the section.</param>
		public Section( string desc )
			: base( desc )
		{
		}

		protected Section( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{

			// Versions 1 to 5 are the older field-by-field layout; version 6 is the single binary
			// blob written by GetObjectData.
			int secVersion = info.GetInt32( "secVersion" );
			switch ( secVersion )
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :

					// SetObjectData recurses down to version 1 first, so a version 4 stream reads
					// the graph, then the length, then the fixed flag, then the type.
					this.SetObjectData( secVersion, info, context );

					// For versions 1 to 4, a saved object graph is reduced to its vertex and edge
					// IDs, and the graph is dropped. This puts ordinary sections into the same
					// state as ID-saved ones, so SetReferences rebuilds them later.
					if ( !( this is MovingObject ) && this.SaveGraphData && this.graph != null )
					{
						List<Guid> verticesTemp = new List<Guid>();
						List<Guid> edgeTemp = new List<Guid>();
						for ( int i = 0 ; i < this.graph.Count ; i++ )
						{
							if ( this.graph[ i ] is Edge )
								edgeTemp.Add( ( (Graph)this.graph[ i ] ).ID );
							else
								verticesTemp.Add( ( (Graph)this.graph[ i ] ).ID );
						}
						this.vertexIDs = verticesTemp.ToArray();
						this.EdgeIDs = edgeTemp.ToArray();

						this.SaveGraphData = false;
						this.graph = null;
					}

					// For MovingObject instances from versions 1 to 4, the graph is kept, but each
					// element's DataSaved flag is reset and then the graph is cloned.
					if ( ( this is MovingObject ) && secVersion < 5 && this.graph != null )
					{
						// When deserializing, Begin and End nodes are serialized twice, 
						// first through the GRAPH reference and then through the
						// BEGIN/END references - this can cause problems for MovingObject 
						// edges

						// When saving GraphData we need to reset all the DataSaved flags
						for ( int i = 0 ; i < this.graph.Count ; i++ )
						{
							( (Graph)this.graph[ i ] ).DataSaved = false;
						}

						this.graph = (GraphList)Cloner.Clone( this.graph );
					}
					return;

				case 5 :

					this.SetObjectData( secVersion, info, context );
					return;

				case 6 :

					// faster binary serialization
					byte[] osb = (byte[])info.GetValue( "secdata", typeof( byte[] ) );
					// The blob begins with its own short version number, which Deserialize reads
					// to choose the layout.
					SerializationReader reader = new SerializationReader( osb );
					Deserialize( reader, null );
					reader.Close();
					return;

				default :
					throw new Exception( "Not supported version for section class!" );
			}
		}

		/// <summary>
		/// Each version only adds fields to the one before it. For this reason it first applies
		/// every lower version and then reads its own keys.
		/// </summary>
		private void SetObjectData( int version, SerializationInfo info, StreamingContext context )
		{
			if ( version > 1 )
				this.SetObjectData( version - 1, info, context );

			switch ( version )
			{
				case 1 :

					// Version 1 stores either the whole graph or integer IDs. The integer IDs are
					// converted to Guids with Helper.CreateGuidFromID.
					this.SaveGraphData = info.GetBoolean( "saveGraph" );
					if ( this.SaveGraphData )
					{
						this.graph = new GraphList( (ArrayList)info.GetValue( "secGraph", typeof( ArrayList ) ) );
					}
					else
					{
						int objCount = info.GetInt32( "secVertexCount" );
						if ( objCount > 0 )
						{
							this.vertexIDs = new Guid[ objCount ];
							for ( int i = 0 ; i < objCount ; i++ )
							{
								this.vertexIDs[ i ] = Helper.CreateGuidFromID( info.GetInt32( string.Format( "secVertex{0}", i ) ) );
							}
						}
						objCount = info.GetInt32( "secEdgeCount" );
						if ( objCount > 0 )
						{
							this.EdgeIDs = new Guid[ objCount ];
							for ( int i = 0 ; i < objCount ; i++ )
							{
								this.EdgeIDs[ i ] = Helper.CreateGuidFromID( info.GetInt32( string.Format( "secEdge{0}", i ) ) );
							}
						}
					}
					return;

				case 2 :

					this.distance = info.GetDouble( "secLength" );
					return;

				case 3 :

					this.fixedLength = info.GetBoolean( "secFixedLength" );
					return;

				// Version 4 breaks out of the switch so that the shared line after it reads the
				// section type; version 5 and higher add nothing of their own.
				case 4 :
					break;

				case 5 :
					return;

				default :
					return;
			}

			this.type = (SectionType)info.GetValue( "secType", typeof( SectionType ) );
		}

		/// <summary>
		/// Always writes version 6, so every later load of this data goes through the binary
		/// Deserialize path.
		/// </summary>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			// faster serialization
			info.AddValue( "secVersion", 6 );

			SerializationWriter writer = new SerializationWriter();
			this.Serialize( writer, null );

			info.AddValue( "secdata", writer.ToArray() );
			writer.Close();
		}

		/// <summary>
		/// To be called before the section is serialized.
		/// </summary>
		public virtual void ResetBeforeSave()
		{
		}

		/// <summary>
		/// Rebuilds the graph from the stored IDs: all vertices first, then all edges, so the order
		/// is by kind and not by path (Align can restore path order). IDs that the list can't
		/// resolve are skipped. The ID arrays are then cleared, so a second call leaves the graph
		/// as it is.
		/// </summary>
		public virtual void SetReferences( ElementList list )
		{
			if ( this.vertexIDs != null || this.EdgeIDs != null )
				this.graph = new GraphList();

			int i;
			Vertex vertex = null;
			for ( i = 0 ; this.vertexIDs != null && i < this.vertexIDs.Length ; i++ )
			{
				vertex = (Vertex)list.FindElement( this.vertexIDs[ i ] );
				if ( vertex != null )
					this.graph.Add( vertex );
			}

			Edge edge = null;
			for ( i = 0 ; this.EdgeIDs != null && i < this.EdgeIDs.Length ; i++ )
			{
				edge = (Edge)list.FindElement( this.EdgeIDs[ i ] );
				if ( edge != null )
					this.graph.Add( edge );
			}

			this.vertexIDs = null;
			this.EdgeIDs = null;
		}

		#region Binary Serialization

		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );

			this.Serialize( writer, context );
		}

		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );

			this.Deserialize( reader, context );
		}

		/// <summary>
		/// Layout: version, flag bits, then either the graph object or two count-prefixed Guid
		/// lists, then length, then type. Deserialize must read the fields in exactly this order.
		/// </summary>
		private void Serialize( SerializationWriter writer, object context )
		{
			// *** Change the following number to corresspond with the correct version ***
			// Version + Change
			// 1 - Initial version
			// 2 - Introduced BitVector32 data for saving bool values (3-4bytes) reduced to 0-4bytes.
			// 3 - Guid IDs of the graph elements.
			writer.WriteOptimized( (short)3 );

			BitVector32 data = new BitVector32();
			data[ DisabledFlag ] = this.Disabled;
			data[ SaveGraphDataFlag ] = this.SaveGraphData;
			data[ FixedLengthFlag ] = this.fixedLength;
			writer.Write( data );

			// The shallow-copy layout keeps the same shape as a full write, so it can be read
			// back: a null graph, or two zero counts, and a length of -1 that marks the length as
			// unknown.
			if ( this.ShallowCopy )
			{
				if ( this.SaveGraphData )
				{
					writer.WriteNullable( null );
				}
				else
				{
					writer.WriteOptimized( (int)0 );
					writer.WriteOptimized( (int)0 );
				}

				( (BinaryWriter)writer ).Write( -1.0 );
			}
			else
			{
				if ( this.SaveGraphData )
				{
					writer.Write( this.graph );
				}
				else
				{
					List<Guid> vertexTemp = new List<Guid>( 10 );
					List<Guid> edgeTemp = new List<Guid>( 10 );
					if ( this.graph != null )
					{
						for ( int i = 0 ; i < this.graph.Count ; i++ )
						{
							if ( this.graph[ i ] is Vertex )
								vertexTemp.Add( ( (Graph)this.graph[ i ] ).ID );
							else
								edgeTemp.Add( ( (Graph)this.graph[ i ] ).ID );
						}
					}
					// A list is written only when its count is positive. The reader mirrors this
					// by reading a list only after a positive count.
					writer.WriteOptimized( (int)vertexTemp.Count );
					if ( vertexTemp.Count > 0 )
						writer.Write<Guid>( vertexTemp );
					writer.WriteOptimized( (int)edgeTemp.Count );
					if ( edgeTemp.Count > 0 )
						writer.Write<Guid>( edgeTemp );
				}

				( (BinaryWriter)writer ).Write( this.distance );
			}

			writer.WriteOptimized( (int)this.type );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			// Version 1 stored the booleans one by one and had no Disabled flag. Versions 2 and 3
			// share a layout and differ only in how ReadIDs decodes the IDs.
			short version = reader.ReadOptimizedInt16();
			switch ( version )
			{
				case 1 :
					this.SaveGraphData = reader.ReadBoolean();
					if ( this.SaveGraphData )
					{
						this.graph = new GraphList( (IEnumerable)reader.ReadObject() );
					}
					else
					{
						int count = reader.ReadOptimizedInt32();
						if ( count > 0 )
						{
							this.vertexIDs = ReadIDs( reader, version );
						}
						count = reader.ReadOptimizedInt32();
						if ( count > 0 )
						{
							this.EdgeIDs = ReadIDs( reader, version );
						}
					}

					this.distance = reader.ReadDouble();
					this.fixedLength = reader.ReadBoolean();
					this.type = (SectionType)reader.ReadOptimizedInt32();
					return;

				case 2 :
				case 3 :
					BitVector32 data = reader.ReadBitVector32();
					this.SaveGraphData = data[ SaveGraphDataFlag ];
					this.Disabled = data[ DisabledFlag ];

					if ( this.SaveGraphData )
					{
						this.graph = new GraphList( (IEnumerable)reader.ReadObject() );
					}
					else
					{
						int count = reader.ReadOptimizedInt32();
						if ( count > 0 )
						{
							this.vertexIDs = ReadIDs( reader, version );
						}
						count = reader.ReadOptimizedInt32();
						if ( count > 0 )
						{
							this.EdgeIDs = ReadIDs( reader, version );
						}
					}

					this.distance = reader.ReadDouble();
					this.fixedLength = data[ FixedLengthFlag ];
					this.type = (SectionType)reader.ReadOptimizedInt32();
					return;
			}
		}

		/// <summary>
		/// Reads a list of graph element IDs; before version 3 they were integers.
		/// </summary>
		private static Guid[] ReadIDs( SerializationReader reader, short version )
		{
			// Before version 3, IDs were integers and are mapped to Guids with
			// Helper.CreateGuidFromID.
			if ( version >= 3 )
				return reader.ReadList<Guid>().ToArray();
			return reader.ReadList<int>().ConvertAll( Helper.CreateGuidFromID ).ToArray();
		}

		#endregion Binary Serialization

		~Section()
		{
			this.Dispose( true );
		}

		public void Dispose()
		{
			// Dispose of unmanaged resources.
			this.Dispose( true );
			// Suppress finalization.
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// The disposed flag makes repeated calls harmless. The only cleanup is dropping the graph
		/// reference.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if ( !this.disposed )
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if ( disposing )
				{
					this.graph = null;
				}
			}

			this.disposed = true;
		}

		#endregion Constructors, Serialization and Dispose

		#region Access functions

		/// <summary>
		/// A vertex is on the boundary when it ends a path (one connection), or when it has several
		/// connections and at least one of them belongs to another section. Vertices with no
		/// connections are removed from the graph during the scan. For example, with [A, e1, B, e2,
		/// C], where B has two own edges and no foreign ones, only A and C are returned.
		/// </summary>
		public virtual ArrayList GetBoundary()
		{
			ArrayList boundary = new ArrayList();
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = 0 ; i < count ; i++ )
				{
					Graph u = (Graph)this.graph[ i ];
					if ( u is Vertex )
					{
						Vertex v = (Vertex)u;
						int connectionCnt = v.Connections.Count;
						if ( connectionCnt == 1 )
						{
							boundary.Add( v );
						}
						else if ( connectionCnt > 1 )
						{
							if ( !this.Enclosed( v ) )
							{
								boundary.Add( v );
							}
						}
						else
						{
							// Stepping back the index and the count keeps the loop on the element
							// that moved into the removed slot.
							this.graph.RemoveAt( i );
							i--;
							count--;
						}
					}
				}
			}
			return boundary;
		}

		/// <summary>
		/// Returns the lower and upper bounds of the rectangular hull
		/// enclosing the section.
		/// First the lower bounds, then the upper bounds.
		/// </summary>
		/// <returns>Array containing a double array with the lower bounds at [0] and one with the upper bounds at [1].</returns>
		public double[][] GetBounds()
		{
			Cube cube = Size;
			double[] first = cube.LowerBounds;
			double[] second = cube.UpperBounds;
			return new double[ 2 ][] { first, second };
		}

		/// <summary>
		/// Calculates the actual centre of this section, as apposed to simply calculating based
		/// on bounds.
		/// </summary>
		/// <param name="arithmetic">if set to <c>true</c> [arithmetic].</param>
		/// <returns></returns>
		public Coordinate CalcCentre( bool arithmetic )
		{
			// Works from the coordinates of the graph's elements, not from the bounding cube used
			// by GetBounds.
			List<Coordinate> coords = Coordinate.ExtractCoordinates( graph );
			return Coordinate.CalcCentre( coords, arithmetic );
		}

		public Graph GetElementAt( int index )
		{
			return (Graph)this.graph[ index ];
		}

		public int GetElementCount()
		{
			if ( this.graph == null )
				return 0;
			return this.graph.Count;
		}

		public virtual GraphList GetGraph()
		{
			return this.graph;
		}

		public ArrayList GetIntersections()
		{
			ArrayList intersections = new ArrayList();
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = 0 ; i < count ; i++ )
				{
					if ( this.graph[ i ] is Vertex )
					{
						Vertex v = (Vertex)this.graph[ i ];
						if ( v.IsIntersection() )
						{
							intersections.Add( v );
						}
					}
				}
			}
			return intersections;
		}

		public Vertex GetFirstVertex()
		{
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = 0 ; i < count ; i++ )
				{
					if ( this.graph[ i ] is Vertex )
						return (Vertex)this.graph[ i ];
				}
			}
			return null;
		}

		public Vertex GetLastVertex()
		{
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = count - 1 ; i >= 0 ; i-- )
				{
					if ( this.graph[ i ] is Vertex )
						return (Vertex)this.graph[ i ];
				}
			}
			return null;
		}

		/// <summary>
		/// The computed length is cached in distance. After that, it is only recomputed by Validate
		/// or SetLength(bool).
		/// </summary>
		public double GetLength()
		{
			if ( this.distance < 0 )
				this.UpdateLength();
			return this.distance;
		}

		public int IndexOf( Graph u )
		{
			if ( this.graph == null )
				return -1;
			return this.graph.IndexOf( u );
		}

		public Graph[] ToArray()
		{
			return this.graph.ToArray();
		}

		public override bool Validate()
		{
			bool result = base.Validate();
			// Recomputes only a length that was already cached; an unknown length stays unknown
			// until GetLength is called.
			if ( result && this.distance >= 0 )
				this.UpdateLength();
			return result;
		}

		/// <summary>
		/// Marks every edge in the list that claims this section, together with its end vertices,
		/// and adds any that are missing from the graph. Graph elements still unmarked afterwards
		/// are removed. Marked elements with no section are given this one, and all marks are
		/// cleared. Elements added in the first pass are already marked, so they survive the
		/// second.
		/// </summary>
		public void ValidateSectionContent( ElementList elements )
		{
			int count = elements.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				if ( elements[ i ] is Edge )
				{
					Edge e = (Edge)elements[ i ];
					if ( e.Section == this )
					{
						e.Begin.Open();
						if ( !this.graph.Contains( e.Begin ) )
							this.AddGraphElement( e.Begin );
						e.Open();
						if ( !this.graph.Contains( e ) )
							this.AddGraphElement( e );
						e.End.Open();
						if ( !this.graph.Contains( e.End ) )
							this.AddGraphElement( e.End );
					}
				}
			}
			count = this.graph.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				Graph g = (Graph)this.graph[ i ];
				if ( g.Open() )
				{
					// An element that Open could still mark was not reached by the first pass, so
					// it no longer belongs here.
					this.RemoveElementAt( i );
					this.Invalidate();
					i--;
					count--;
				}
				else if ( g.Section == null )
				{
					g.Section = this;
				}
				g.Close();
			}
		}

		public virtual void InvalidateAt( Vertex v )
		{
			this.Invalidate();
		}

		/// <summary>
		/// An intersection vertex is passed to another section only when, apart from this section's
		/// own edges, exactly two of its edges belong to one and the same other section. For
		/// example, two own edges plus two edges of section B call B.InvalidateAt; a third edge of
		/// B, or an edge of a third section, stops the check.
		/// </summary>
		public void InvalidateBoundary()
		{
			// eliminate multiple intersection points
			int count = this.graph.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				if ( this.graph[ i ] is Vertex )
				{
					Vertex v = (Vertex)this.graph[ i ];
					if ( v.IsIntersection() )
					{ // connections > 2
						int connectionCnt = v.Connections.Count;
						Section refSection = null;
						bool commonRef = false;
						for ( int j = 0 ; j < connectionCnt ; j++ )
						{
							Section sect = ( (Edge)v.Connections[ j ] ).Section;
							if ( sect != this )
							{
								if ( refSection == null )
								{
									refSection = sect;
								}
								else if ( !commonRef && sect == refSection )
								{
									commonRef = true;
								}
								else
								{
									commonRef = false;
									j = connectionCnt;
								}
							}
						}
						if ( commonRef )
						{
							refSection.InvalidateAt( v );
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new four-element array, so changing it does not change the section's colour.
		/// </summary>
		public float[] GetColour()
		{
			float[] _colour = new float[ 4 ];
			for ( int i = 0 ; i < 4 ; i++ )
			{
				_colour[ i ] = this.colour[ i ];
			}
			return _colour;
		}

		#endregion Access functions

		#region Modification functions

		/// <summary>
		/// Requires an existing graph. Unlike AddGraphElement, it does not set each element's
		/// Section.
		/// </summary>
		public void AddGraph( IList graph )
		{
			GraphList localGraph = this.graph;
			int count = graph.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				localGraph.Add( (Graph)graph[ i ] );
			}
			this.Invalidate();
		}

		public void AddGraph( Graph[] graph )
		{
			GraphList localGraph = this.graph;
			int count = graph.Length;
			for ( int i = 0 ; i < count ; i++ )
			{
				localGraph.Add( graph[ i ] );
			}
			this.Invalidate();
		}

		public virtual void AddGraphElement( Graph u )
		{
			this.graph.Add( u );
			u.Section = this;
			this.Invalidate();
		}

		/// <summary>
		/// Adds in path order (begin vertex, edge, end vertex) and skips vertices already present.
		/// The casts select Contains(Graph), which checks list membership, and not Contains(Edge),
		/// which checks ownership.
		/// </summary>
		public virtual void AddGraphElement( Edge e )
		{
			if ( !this.Contains( (Graph)e.Begin ) )
			{
				this.graph.Add( e.Begin );
				e.Begin.Section = this;
			}
			this.graph.Add( e );
			e.Section = this;
			if ( !this.Contains( (Graph)e.End ) )
			{
				this.graph.Add( e.End );
				e.End.Section = this;
			}

			this.Invalidate();
		}

		public void ClearElements()
		{
			this.graph.Clear();
		}

		public void InsertElementAt( int index, Graph u )
		{
			this.graph.Insert( index, u );
			u.Section = this;
			this.Invalidate();
		}

		/// <summary>
		/// Adds the elements that are not yet in the section and puts the graph back in path order.
		/// </summary>
		public void InsertElementsAndAlign( IList<Graph> elements )
		{
			for ( int i = 0 ; i < elements.Count ; i++ )
			{
				if ( !this.Contains( elements[ i ] ) )
				{
					this.graph.Add( elements[ i ] );
					elements[ i ].Section = this;
				}
			}
			this.Invalidate();
			this.Align();
		}

		/// <summary>
		/// After an edge of the section moved from one vertex to another: the new vertex takes the
		/// old one's place in the graph (or stays where it is when already there), and the old
		/// vertex leaves the graph once no edge of the section uses it.
		/// </summary>
		public void ReplaceGraphElements( Vertex current, Vertex replacement )
		{
			// If current is not in the graph, the index is -1 and replacement is appended at the
			// end. Removal is then skipped.
			int index = this.graph.IndexOf( current );
			if ( !this.Contains( replacement ) )
			{
				this.graph.Insert( index < 0 ? this.graph.Count : index, replacement );
				if ( replacement.Section == null )
					replacement.Section = this;
			}
			if ( index >= 0 && this.IsOrphaned( current ) )
				this.RemoveGraphElement( current );
			this.Invalidate();
		}

		/// <summary>
		/// First marks every element already in the section. A supplied element that can still be
		/// marked is therefore new: it is taken out of its old section (edges only) and added here.
		/// An element already present only has its Section fixed. The final loop also clears the
		/// marks on the newly added elements. Because element is typed as Graph, the Graph overload
		/// of AddGraphElement is used and end vertices are not added automatically.
		/// </summary>
		public virtual void RelocateGraphElements( Graph[] elements )
		{
			int graphCount = this.GetElementCount();
			for ( int i = 0 ; i < graphCount ; i++ )
			{
				this.GetElementAt( i ).Open();
			}

			graphCount = elements.Length;
			for ( int i = 0 ; i < graphCount ; i++ )
			{
				Graph element = elements[ i ];
				if ( element.Open() )
				{ // relocate element
					if ( element is Edge && element.Section != null )
					{
						element.Section.RemoveGraphElement( (Edge)element );
					}
					this.AddGraphElement( element );
				}
				else if ( element.Section != this )
				{
					element.Section = this;
				}
			}

			graphCount = this.GetElementCount();
			for ( int i = 0 ; i < graphCount ; i++ )
			{
				this.GetElementAt( i ).Close();
			}
		}

		/// <summary>
		/// After removing the edge, each end vertex is removed only if no other edge of this
		/// section still uses it.
		/// </summary>
		public virtual void RemoveGraphElement( Edge e )
		{
			if ( this.graph != null && e != null )
			{
				this.graph.Remove( e );
				e.Section = null;
				Vertex v = e.Begin;
				if ( v != null && this.IsOrphaned( v ) )
					this.RemoveGraphElement( v );
				v = e.End;
				if ( v != null && this.IsOrphaned( v ) )
					this.RemoveGraphElement( v );
			}
			this.Invalidate();
		}

		public virtual void SetGraph( GraphList graph )
		{
			this.graph = graph;
			this.Invalidate();
		}

		public void SetGraph( Graph[] graph )
		{
			this.SetGraph( new GraphList() );
			this.AddGraph( graph );
		}

		/// <summary>
		/// Fixing the length stores the given value; UpdateLength will then leave it alone.
		/// </summary>
		public virtual void SetLength( double length )
		{
			this.fixedLength = true;
			this.distance = length;
		}

		/// <summary>
		/// With fixedLength false, the length becomes the sum of edge lengths. With true, an
		/// unknown length becomes 0.01 and a known one is kept.
		/// </summary>
		public virtual void SetLength( bool fixedLength )
		{
			this.fixedLength = fixedLength;
			this.UpdateLength();
		}

		#endregion Modification functions

		public virtual bool Align()
		{
			Vertex v = this.GetFirstVertex();
			return ( v != null && this.Align( v ) );
		}

		/// <summary>
		/// Rebuilds the order by walking depth-first from the starting vertex along each of its
		/// edges in this graph, and collects elements while they stay inside the graph. The graph
		/// is replaced only when the walk collected exactly as many entries as the graph holds. For
		/// example, a path of 3 vertices and 2 edges gives 5 entries and is reordered; if part of
		/// the graph is unreachable, the count falls short, the graph is unchanged and false is
		/// returned.
		/// </summary>
		public bool Align( Vertex startingPoint )
		{
			startingPoint.Open();

			ArrayList tempGraph = new ArrayList();
			tempGraph.Add( startingPoint );
			GraphIterator iter = GraphIterator.DepthFirstSearch();
			for ( int i = 0 ; i < startingPoint.Connections.Count ; i++ )
			{
				Edge edge = (Edge)startingPoint.Connections[ i ];
				if ( tempGraph.Contains( edge ) )
				{ // outgoing edges, here we are travelling backwards
					tempGraph.Add( startingPoint );
				}
				else if ( this.graph.Contains( edge ) )
				{
					iter.Open( edge );
					Graph element = iter.Next();
					while ( element != null && this.graph.Contains( element ) )
					{
						tempGraph.Add( element );
						element = iter.Next();
					}
					iter.Close();
				}
			}

			startingPoint.Close();

			if ( tempGraph.Count == this.graph.Count )
			{
				this.graph.Clear();
				this.graph.AddRange( tempGraph.Cast<Graph>() );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks backwards so that removing an element doesn't shift the ones not yet checked.
		/// Removal here neither invalidates the section nor clears the element's Section. With no
		/// accepted layers, everything is cleared.
		/// </summary>
		public void FilterLayers( List<Guid> acceptedLayers )
		{
			int layerCount = acceptedLayers.Count;
			switch ( layerCount )
			{
				case 0 :
					this.ClearElements();
					return;

				case 1 :
					for ( int i = GetElementCount() - 1 ; i >= 0 ; i-- )
					{
						if ( GetElementAt( i ).LayerID != acceptedLayers[ 0 ] )
						{
							RemoveElementAt( i );
						}
					}
					return;

				default :
					for ( int i = GetElementCount() - 1 ; i >= 0 ; i-- )
					{
						Graph element = GetElementAt( i );
						if ( !acceptedLayers.Contains( element.LayerID ) )
						{
							this.RemoveElementAt( i );
						}
					}
					return;
			}
		}

		/// <summary>
		/// Multiplies x, y and z of each vertex coordinate by factor, for example (1, 2, 3) scaled
		/// by 2 becomes (2, 4, 6). Edges are skipped, and neither the section nor its cached length
		/// is invalidated.
		/// </summary>
		public void Scale( double factor )
		{
			int count = this.graph.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				if ( this.graph[ i ] is Vertex )
				{
					double[] coord = ( (Vertex)this.graph[ i ] ).Coord;
					coord[ 0 ] = coord[ 0 ] * factor;
					coord[ 1 ] = coord[ 1 ] * factor;
					coord[ 2 ] = coord[ 2 ] * factor;
				}
			}
		}

		/// <summary>
		/// Adds factor component-wise to each vertex coordinate, for example (1, 2, 3) shifted by
		/// (10, 0, -1) becomes (11, 2, 2).
		/// </summary>
		public void Shift( double[] factor )
		{
			int count = this.graph.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				if ( this.graph[ i ] is Vertex )
				{
					double[] coord = ( (Vertex)this.graph[ i ] ).Coord;
					coord[ 0 ] = coord[ 0 ] + factor[ 0 ];
					coord[ 1 ] = coord[ 1 ] + factor[ 1 ];
					coord[ 2 ] = coord[ 2 ] + factor[ 2 ];
				}
			}
		}

		/// <summary>
		/// Copies the first four entries of col, so col needs at least four.
		/// </summary>
		public void SetColour( float[] col )
		{
			for ( int i = 0 ; i < 4 ; i++ )
			{
				this.colour[ i ] = col[ i ];
			}
			this.ClearDrawingCache();
		}

		#region Logical functions

		public bool Contains( Graph u )
		{
			return this.graph.Contains( u );
		}

		/// <summary>
		/// Checks ownership only; an edge can report this section without being in the graph.
		/// </summary>
		public bool Contains( Edge e )
		{
			return ( e.Section == this );
		}

		public bool Equals( Section section )
		{
			return Equals( this.GetGraph(), section.GetGraph() );
		}

		/// <summary>
		/// The iterator, started at the first element, marks everything it reaches. Any element
		/// that Open can still mark was not reached, so the section is not connected. That mark is
		/// undone and the iterator is closed before returning. An empty section counts as
		/// connected.
		/// </summary>
		public bool IsConnected( GraphIterator iter )
		{
			int nElements = this.graph.Count;
			if ( nElements > 0 )
			{
				iter.Open( (Graph)this.graph[ 0 ] );
				iter.RunQuiet();
				// validate
				for ( int i = 0 ; i < nElements ; i++ )
				{
					Graph element = (Graph)this.graph[ i ];
					if ( element.Open() )
					{
						element.Close();
						iter.Close();
						return false;
					}
				}
				iter.Close();
				return true;
			}

			return true;
		}

		/// <summary>
		/// Empty means no edge; a graph holding only vertices counts as empty.
		/// </summary>
		public bool IsEmpty()
		{
			return ( this.GetFirstEdge() == null );
		}

		/// <summary>
		/// Determines whether this instance is fixed length.
		/// </summary>
		/// <returns><c>true</c> if [is fixed length]; otherwise, <c>false</c>.</returns>
		public bool IsFixedLength
		{
			get { return this.fixedLength; }
		}

		/// <summary>
		/// Returns the first edge that the other section contains together with both of its end
		/// vertices, or null if there is none.
		/// </summary>
		public Edge Overlap( Section section )
		{
			int count = this.GetElementCount();
			GraphList secGraph = section.GetGraph();
			for ( int i = 0 ; i < count ; i++ )
			{
				Graph u = this.GetElementAt( i );
				if ( u is Edge && secGraph.Contains( u ) )
				{
					Edge localEdge = (Edge)u;
					if ( secGraph.Contains( localEdge.Begin )
							 && secGraph.Contains( localEdge.End ) )
						return localEdge;
				}
			}
			return null;
		}

		public bool Overlaps( Section section )
		{
			return !( this.Overlap( section ) == null );
		}

		/// <summary>
		/// When CopySaveLoad is true, the copy is made while ShallowCopy is set, so any Serialize
		/// call during it writes no graph and a length of -1. An exception is written to the
		/// console and gives a null copy. The flag is reset in both cases.
		/// </summary>
		public override SceneElement InstanceOf()
		{
			if ( this.CopySaveLoad() )
			{
				this.ShallowCopy = true;
				SceneElement copy = null;
				try
				{
					copy = base.InstanceOf();
				}
				catch ( Exception e )
				{
					Console.WriteLine( e.Message );
				}
				this.ShallowCopy = false;
				return copy;
			}
			return this.CopyTo( new Section() );
		}

		#endregion Logical functions

		#region Private functions

		private Edge GetFirstEdge()
		{
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = 0 ; i < count ; i++ )
				{
					if ( this.graph[ i ] is Edge )
					{
						return (Edge)this.graph[ i ];
					}
				}
			}
			return null;
		}

		private Edge GetLastEdge()
		{
			if ( this.graph != null )
			{
				int count = this.graph.Count;
				for ( int i = count - 1 ; i >= 0 ; i-- )
				{
					if ( this.graph[ i ] is Edge )
					{
						return (Edge)this.graph[ i ];
					}
				}
			}
			return null;
		}

		private void RemoveElementAt( int index )
		{
			this.graph.RemoveAt( index );
		}

		/// <summary>
		/// If this section owned the vertex, ownership passes to the first connected edge that has
		/// a non-null section, otherwise it stays null.
		/// </summary>
		protected virtual void RemoveGraphElement( Vertex v )
		{
			this.graph.Remove( v );
			if ( v.Section == this )
			{
				v.Section = null;
				for ( int i = 0 ; i < v.Connections.Count && v.Section == null ; i++ )
					v.Section = ( (Edge)v.Connections[ i ] ).Section;
			}
		}

		/// <summary>
		/// For example, with edges of length 3 and 4 and no fixed length, distance becomes 7.
		/// </summary>
		private void UpdateLength()
		{
			if ( this.IsFixedLength )
			{
				if ( this.distance < 0 )
				{
					this.distance = 0.01;
				}
			}
			else
			{
				this.distance = this.AbsoluteLength;
			}
		}

		/// <summary>
		/// True only when every edge at v belongs to this section; a vertex with no connections is
		/// therefore enclosed.
		/// </summary>
		protected bool Enclosed( Vertex v )
		{
			int count = v.Connections.Count;
			for ( int i = 0 ; i < count ; i++ )
			{ // must be done for every edge
				if ( ( (Edge)v.Connections[ i ] ).Section != this )
				{
					return false;
				}
			}
			return true;
		}

		protected bool Equals( IList section )
		{
			return Equals( this.GetGraph(), section );
		}

		/// <summary>
		/// Compares as sets of equal size. Elements of section1 that also appear in section2 are
		/// marked, stopping at the first one missing. Then any element of section2 that can still
		/// be marked is not in section1. All marks are removed before returning. For example, [a,
		/// b] against [a, c] stops at b, unmarks a and returns false.
		/// </summary>
		private bool Equals( IList section1, IList section2 )
		{
			// test count to see if there is any points with unexplainable NOT_IN_SECTION flags
			int count1 = section1.Count;
			int count2 = section2.Count;
			if ( count1 != count2 )
				return false;
			else
			{
				int errorIndex = -1;

				// set IN_SECTION of section 1 and compare to section2 
				for ( int i = 0 ; i < count1 && errorIndex < 0 ; i++ )
				{
					Graph u = (Graph)section1[ i ];
					if ( section2.Contains( u ) )
						u.Open();
					else
						errorIndex = i;
				}

				if ( errorIndex < 0 )
				{
					// set NOT_IN_SECTION of section 2 and compare to section1 
					for ( int j = 0 ; j < count2 && errorIndex < 0 ; j++ )
					{
						Graph u = (Graph)section2[ j ];
						if ( u.Open() )
						{ // restore flag temporary and run error
							u.Close();
							errorIndex = j;
						}
					}

					// restore flags of section1
					for ( int j = 0 ; j < count1 ; j++ )
					{
						Graph u = (Graph)section1[ j ];
						u.Close();
					}
				}
				else
				{ // restore flags of section1
					// Only the elements before errorIndex were marked, so only they are unmarked.
					for ( int j = 0 ; j < errorIndex ; j++ )
					{
						Graph u = (Graph)section1[ j ];
						u.Close();
					}
				}
				return ( errorIndex < 0 );
			}
		}

		/// <summary>
		/// True when no edge at v belongs to this section, including a vertex with no connections.
		/// </summary>
		private bool IsOrphaned( Vertex v )
		{
			// test if the vertex does't belong to any section
			int connectionCnt = v.Connections.Count;
			for ( int i = 0 ; i < connectionCnt ; i++ )
			{
				if ( ( (Edge)v.Connections[ i ] ).Section == this )
				{
					return false;
				}
			}
			return true;
		}

		#endregion Private functions

		#region Properties

		public virtual double Length
		{
			get { return this.GetLength(); }
			set { this.SetLength( value ); }
		}

		public double AbsoluteLength
		{
			get
			{
				double l = 0;
				if ( this.graph != null )
				{
					int count = this.graph.Count;
					for ( int i = 0 ; i < count ; i++ )
					{
						if ( this.graph[ i ] is Edge )
						{
							Edge e = (Edge)this.graph[ i ];
							l += e.Length;
						}
					}
				}
				return l;
			}
		}

		/// <summary>
		/// Stored as a float in the SizeF, so precision is narrowed. The drawing cache is cleared
		/// only when the value changes.
		/// </summary>
		public double Width
		{
			set
			{
				if ( value != this.faceSize.Width )
				{
					this.faceSize = new SizeF( (float)value, this.faceSize.Height );
					this.ClearDrawingCache();
				}
			}
			get { return this.faceSize.Width; }
		}

		public double Height
		{
			set
			{
				if ( value != this.faceSize.Height )
				{
					this.faceSize = new SizeF( this.faceSize.Width, (float)value );
					this.ClearDrawingCache();
				}
			}
			get { return this.faceSize.Height; }
		}

		public SectionType Type
		{
			set
			{
				this.type = value;
				this.ClearDrawingCache();
			}
			get { return this.type; }
		}

		/// <summary>
		/// Gets the size of the rectangular hull enclosing the section. 
		/// Lower and upper bounds.
		/// </summary>
		/// <value>The size.</value>
		public Cube Size
		{
			// Built anew from the graph's coordinates on every read; GetBounds uses it for the
			// lower and upper bounds.
			get
			{
				List<Coordinate> coords = Coordinate.ExtractCoordinates( this.graph );
				return Cube.CreateFromCoordinates( coords );
			}
		}

		public override bool Visible
		{
			set
			{
				if ( value != this.visible )
				{
					this.visible = value;
					this.ClearDrawingCache();
				}
			}
		}

		/// <summary>
		/// Gets or sets the colour.
		/// </summary>
		/// <value>The colour.</value>
		public System.Drawing.Color WinColour
		{
			// Converts between the platform colour and the RGBA form held in Colour.
			set { this.Colour = PelviNor.Colour.FromWinColor( value ).RGBa; }
			get { return PelviNor.Colour.FromRGBA( this.Colour ); }
		}

		public virtual bool DefinedAppearances
		{
			get { return ( this.Appearances != null && this.Appearances.Count > 0 ); }
		}

		#endregion Properties
	}
}
