using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A section that can be divided into segments. A segment is a sub-section of the section:
	/// an unbranched run of its edges between two split points. A section is split at every
	/// vertex where other edges branch off (an intersection inside the section) and at every
	/// vertex that was given to <see cref="SegmentAt"/>. A section with a single run is not
	/// segmented and stands for itself.
	/// </summary>
	/// <remarks>
	/// Segments share the vertices and edges of their parent; the graph elements keep
	/// pointing at the parent section. The segments themselves are not saved: the IDs of the
	/// segments and the explicit split points are, so that the segments rebuilt after loading
	/// (in <see cref="SetReferences"/>) keep their IDs.
	/// </remarks>
	[Serializable]
	public class SegmentedSection : Section, ISerializable, IDisposable
	{
		/// <summary>
		/// The segments of the section in the order of the section's graph; null when the
		/// section is not segmented or the segments have not been calculated.
		/// </summary>
		private SegmentList segments = null;
		/// <summary>
		/// The section this section is a segment of; null for a section of the layout.
		/// </summary>
		private SegmentedSection parent = null;
		/// <summary>
		/// IDs of the vertices at which the section was split explicitly.
		/// </summary>
		private List<Guid> splitPointIDs = new List<Guid>();
		/// <summary>
		/// IDs of the segments as they were saved, handed out again in order when the
		/// segments are rebuilt.
		/// </summary>
		private List<Guid> segmentIDs = null;
		/// <summary>
		/// False after the graph changed; an unsegmented section then looks for its segments
		/// again when asked. A segmented one keeps its segments until they are recalculated
		/// (<see cref="Validate"/>, <see cref="UpdateSegments"/>, <see cref="GetSegments(bool)"/>).
		/// </summary>
		[NonSerialized]
		private bool segmentsUpToDate = false;

		#region Constructors and Serialization

		protected SegmentedSection() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SegmentedSection"/> class.
		/// </summary>
		/// <param name="desc">The description of the section.</param>
		public SegmentedSection( string desc )
			: base( desc )
		{
		}

		protected SegmentedSection( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			int version = info.GetInt32( "segsecVersion" );
			switch ( version )
			{
				case 1 :

					byte[] data = (byte[])info.GetValue( "segsecdata", typeof( byte[] ) );
					SerializationReader reader = new SerializationReader( data );
					this.Deserialize( reader, null );
					reader.Close();
					return;

				default :
					throw new Exception( "Not supported version for segmented section class!" );
			}
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "segsecVersion", 1 );

			SerializationWriter writer = new SerializationWriter();
			this.Serialize( writer, null );

			info.AddValue( "segsecdata", writer.ToArray() );
			writer.Close();
		}

		/// <summary>
		/// Resolves the graph references and rebuilds the segments, giving them their saved IDs.
		/// </summary>
		/// <param name="list">The graph elements of the layout.</param>
		public override void SetReferences( ElementList list )
		{
			base.SetReferences( list );

			this.segments = null;
			if ( this.GetGraph() != null )
				this.GetSegments( true );
			this.segmentIDs = null;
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

		private void Serialize( SerializationWriter writer, object context )
		{
			// *** Change the following number to corresspond with the correct version ***
			// Version + Change
			// 1 - Initial version: explicit split points and segment IDs.
			writer.WriteOptimized( (short)1 );

			if ( this.ShallowCopy )
			{
				// a copy is a new section: it keeps neither the split points nor the segments
				writer.WriteOptimized( (int)0 );
				writer.WriteOptimized( (int)0 );
				return;
			}

			writer.WriteOptimized( (int)this.splitPointIDs.Count );
			for ( int i = 0 ; i < this.splitPointIDs.Count ; i++ )
				writer.Write( this.splitPointIDs[ i ] );

			int count = ( this.segments == null ) ? 0 : this.segments.Count;
			writer.WriteOptimized( (int)count );
			for ( int i = 0 ; i < count ; i++ )
				writer.Write( this.segments[ i ].ID );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			short version = reader.ReadOptimizedInt16();
			switch ( version )
			{
				case 1 :

					this.splitPointIDs = new List<Guid>();
					int count = reader.ReadOptimizedInt32();
					for ( int i = 0 ; i < count ; i++ )
						this.splitPointIDs.Add( reader.ReadGuid() );

					count = reader.ReadOptimizedInt32();
					this.segmentIDs = ( count > 0 ) ? new List<Guid>( count ) : null;
					for ( int i = 0 ; i < count ; i++ )
						this.segmentIDs.Add( reader.ReadGuid() );

					this.segments = null;
					this.parent = null;
					return;

				default :
					throw new Exception( "Not supported version for segmented section data!" );
			}
		}

		#endregion Binary Serialization

		#endregion Constructors and Serialization

		#region Segments

		/// <summary>
		/// Returns the segments of the section; calculates them when they are not known yet.
		/// </summary>
		/// <returns>The segments; a single segment (the section itself) when not segmented.</returns>
		public SegmentList GetSegments()
		{
			return this.GetSegments( false );
		}

		/// <summary>
		/// Returns the segments of the section.
		/// </summary>
		/// <param name="recalculate">If true the segments are calculated anew from the graph;
		/// segments whose edges did not change are kept (with their IDs and states).</param>
		/// <returns>The segments; a list holding only the section itself when it is not segmented.</returns>
		public SegmentList GetSegments( bool recalculate )
		{
			if ( recalculate || ( this.segments == null && !this.segmentsUpToDate ) )
				this.CalculateSegments();

			if ( this.segments == null )
			{
				SegmentList self = new SegmentList();
				self.Add( this );
				return self;
			}
			return this.segments;
		}

		/// <summary>
		/// Gets a value telling whether the section is divided into more than one segment.
		/// </summary>
		/// <returns>True when the section has segments.</returns>
		public bool IsSegmented()
		{
			if ( this.segments == null && !this.segmentsUpToDate && this.parent == null && this.GetGraph() != null )
				this.CalculateSegments();
			return ( this.segments != null && this.segments.Count > 1 );
		}

		/// <summary>
		/// Returns the segment that contains the given edge.
		/// </summary>
		/// <param name="edge">An edge of the section.</param>
		/// <returns>The segment; the section itself when it is not segmented; null when the
		/// edge is not part of the section.</returns>
		public Section GetSegmentAt( Edge edge )
		{
			if ( edge == null || !this.Contains( edge ) )
				return null;
			if ( !this.IsSegmented() )
				return this;

			for ( int i = 0 ; i < this.segments.Count ; i++ )
			{
				if ( this.segments[ i ].Contains( (Graph)edge ) )
					return this.segments[ i ];
			}
			return null;
		}

		/// <summary>
		/// Returns the segment that contains the given vertex; a split point belongs to the
		/// first segment that holds it.
		/// </summary>
		/// <param name="vertex">A vertex of the section.</param>
		/// <returns>The segment; the section itself when it is not segmented; null when the
		/// vertex is not part of the section.</returns>
		public Section SegmentOf( Vertex vertex )
		{
			if ( vertex == null || !this.Contains( (Graph)vertex ) )
				return null;
			if ( !this.IsSegmented() )
				return this;

			for ( int i = 0 ; i < this.segments.Count ; i++ )
			{
				if ( this.segments[ i ].Contains( (Graph)vertex ) )
					return this.segments[ i ];
			}
			return null;
		}

		/// <summary>
		/// Splits a segment of the section (or the whole section) at the given vertices.
		/// </summary>
		/// <param name="subsection">The segment to split, or the section itself.</param>
		/// <param name="segmentationPoints">The vertices to split at (Vertex elements).</param>
		/// <returns>The segments that now cover the edges of <paramref name="subsection"/>.</returns>
		public virtual ArrayList SegmentAt( Section subsection, ArrayList segmentationPoints )
		{
			ArrayList result = new ArrayList();
			if ( subsection == null )
				return result;

			HashSet<Guid> edges = new HashSet<Guid>();
			GraphList graph = subsection.GetGraph();
			for ( int i = 0 ; graph != null && i < graph.Count ; i++ )
			{
				if ( graph[ i ] is Edge )
					edges.Add( graph[ i ].ID );
			}

			for ( int i = 0 ; segmentationPoints != null && i < segmentationPoints.Count ; i++ )
			{
				Vertex v = segmentationPoints[ i ] as Vertex;
				if ( v != null && this.Contains( (Graph)v ) && !this.splitPointIDs.Contains( v.ID ) )
					this.splitPointIDs.Add( v.ID );
			}

			SegmentList list = this.GetSegments( true );
			for ( int i = 0 ; i < list.Count ; i++ )
			{
				Edge first = FirstEdge( list[ i ] );
				if ( first != null && edges.Contains( first.ID ) )
					result.Add( list[ i ] );
			}
			return result;
		}

		/// <summary>
		/// Removes the explicit split points and calculates the segments anew, so that the
		/// section is split only at its intersections.
		/// </summary>
		/// <returns>The sections that stand for this section in the layout (the section itself).</returns>
		public ArrayList ResetSegments()
		{
			this.splitPointIDs.Clear();
			this.segments = null;
			if ( this.GetGraph() != null )
				this.CalculateSegments();

			ArrayList result = new ArrayList();
			result.Add( this );
			return result;
		}

		/// <summary>
		/// Calculates the segments anew after the graph of the section has changed.
		/// </summary>
		public void UpdateSegments()
		{
			if ( this.GetGraph() != null )
				this.CalculateSegments();
			else
				this.segments = null;
		}

		/// <summary>
		/// Validates the section and calculates its segments anew.
		/// </summary>
		/// <returns>True if the section is still valid.</returns>
		public override bool Validate()
		{
			bool active = base.Validate();
			if ( active && this.parent == null )
				this.UpdateSegments();
			return active;
		}

		/// <summary>
		/// Marks the section as changed; its segments are looked for again when asked.
		/// </summary>
		public override void Invalidate()
		{
			base.Invalidate();
			this.segmentsUpToDate = false;
		}

		/// <summary>
		/// Creates a segment of this section holding the given graph elements. The segment is
		/// a copy of the section (same kind and settings) with a new ID; the graph elements keep
		/// pointing at this section.
		/// </summary>
		/// <param name="graph">The vertices and edges of the segment, in order, starting with a vertex.</param>
		/// <returns>The new segment.</returns>
		protected virtual Section CreateSegment( ArrayList graph )
		{
			SegmentedSection segment = (SegmentedSection)this.InstanceOf();
			segment.GenerateNewID();
			segment.parent = this;
			segment.segments = null;
			segment.splitPointIDs = new List<Guid>();
			segment.segmentIDs = null;
			segment.SetGraph( new GraphList( graph ) );
			return segment;
		}

		#endregion Segments

		#region Private functions

		/// <summary>
		/// Calculates the segments from the graph: runs of edges joined through vertices that
		/// have exactly two edges of this section, are not intersections and are not explicit
		/// split points.
		/// </summary>
		private void CalculateSegments()
		{
			GraphList graph = this.GetGraph();
			this.segmentsUpToDate = true;
			if ( graph == null || this.parent != null )
			{
				this.segments = null;
				return;
			}

			HashSet<Guid> ownEdges = new HashSet<Guid>();
			List<Edge> edgeOrder = new List<Edge>();
			for ( int i = 0 ; i < graph.Count ; i++ )
			{
				Edge e = graph[ i ] as Edge;
				if ( e != null && ownEdges.Add( e.ID ) )
					edgeOrder.Add( e );
			}

			HashSet<Guid> splitPoints = new HashSet<Guid>( this.splitPointIDs );
			HashSet<Guid> visited = new HashSet<Guid>();
			List<ArrayList> runs = new List<ArrayList>();
			for ( int i = 0 ; i < edgeOrder.Count ; i++ )
			{
				Edge start = edgeOrder[ i ];
				if ( visited.Contains( start.ID ) )
					continue;
				visited.Add( start.ID );

				// walk backwards from the begin, then forwards from the end
				List<Graph> back = new List<Graph>();
				Vertex v = start.Begin;
				Edge e = start;
				while ( true )
				{
					back.Add( v );
					Edge next = NextEdge( v, e, ownEdges, splitPoints );
					if ( next == null || visited.Contains( next.ID ) )
						break;
					visited.Add( next.ID );
					back.Add( next );
					v = ( next.Begin == v ) ? next.End : next.Begin;
					e = next;
				}

				ArrayList run = new ArrayList();
				for ( int k = back.Count - 1 ; k >= 0 ; k-- )
					run.Add( back[ k ] );
				run.Add( start );

				v = start.End;
				e = start;
				while ( true )
				{
					run.Add( v );
					Edge next = NextEdge( v, e, ownEdges, splitPoints );
					if ( next == null || visited.Contains( next.ID ) )
						break;
					visited.Add( next.ID );
					run.Add( next );
					v = ( next.Begin == v ) ? next.End : next.Begin;
					e = next;
				}
				runs.Add( run );
			}

			if ( runs.Count < 2 )
			{
				this.segments = null;
				return;
			}

			SegmentList oldSegments = this.segments;
			SegmentList newSegments = new SegmentList();
			HashSet<Guid> usedIDs = new HashSet<Guid>();
			HashSet<Section> created = new HashSet<Section>();
			for ( int i = 0 ; i < runs.Count ; i++ )
			{
				Section segment = FindSameSegment( oldSegments, runs[ i ] );
				if ( segment == null )
				{
					segment = this.CreateSegment( runs[ i ] );
					created.Add( segment );
					if ( this.segmentIDs != null && i < this.segmentIDs.Count && !usedIDs.Contains( this.segmentIDs[ i ] ) )
						segment.SetID( this.segmentIDs[ i ] );
				}
				usedIDs.Add( segment.ID );
				newSegments.Add( segment );
			}

			for ( int i = 0 ; i < newSegments.Count ; i++ )
			{
				// segments are named after the section: "name(1)", "name(2)", ...
				Section segment = newSegments[ i ];
				segment.Name = string.Format( "{0}({1})", this.Name, i + 1 );
				if ( created.Contains( segment ) && segment is SectionData )
					( (SectionData)segment ).OriginalName = segment.Name;
			}

			this.segments = newSegments;
		}

		/// <summary>
		/// The edge of this section that continues the run through <paramref name="v"/> after
		/// <paramref name="from"/>, or null when the run ends at <paramref name="v"/>.
		/// </summary>
		private static Edge NextEdge( Vertex v, Edge from, HashSet<Guid> ownEdges, HashSet<Guid> splitPoints )
		{
			if ( v == null || splitPoints.Contains( v.ID ) || v.Connections.Count != 2 )
				return null;

			for ( int i = 0 ; i < v.Connections.Count ; i++ )
			{
				Edge e = (Edge)v.Connections[ i ];
				if ( e != from && ownEdges.Contains( e.ID ) )
					return e;
			}
			return null;
		}

		/// <summary>
		/// Finds among the old segments one that holds exactly the edges of the run.
		/// </summary>
		private static Section FindSameSegment( SegmentList oldSegments, ArrayList run )
		{
			if ( oldSegments == null )
				return null;

			int edgeCount = 0;
			for ( int i = 0 ; i < run.Count ; i++ )
			{
				if ( run[ i ] is Edge )
					edgeCount++;
			}

			for ( int i = 0 ; i < oldSegments.Count ; i++ )
			{
				Section old = oldSegments[ i ];
				GraphList graph = old.GetGraph();
				if ( graph == null || graph.Count != run.Count )
					continue;

				int matched = 0;
				for ( int k = 0 ; k < run.Count ; k++ )
				{
					if ( run[ k ] is Edge && old.Contains( (Edge)run[ k ] ) )
						matched++;
				}
				if ( matched == edgeCount )
				{
					if ( !old.Contains( (Graph)run[ 0 ] ) )
						continue;
					graph.Clear();
					for ( int k = 0 ; k < run.Count ; k++ )
						graph.Add( (Graph)run[ k ] );
					old.Invalidate();
					return old;
				}
			}
			return null;
		}

		private static Edge FirstEdge( Section section )
		{
			GraphList graph = section.GetGraph();
			for ( int i = 0 ; graph != null && i < graph.Count ; i++ )
			{
				if ( graph[ i ] is Edge )
					return (Edge)graph[ i ];
			}
			return null;
		}

		#endregion Private functions

		#region Properties

		/// <summary>
		/// Gets the section this section is a segment of; null for a section of the layout.
		/// </summary>
		public SegmentedSection Parent
		{
			get { return this.parent; }
		}

		/// <summary>
		/// Gets the number of segments; 1 when the section is not segmented.
		/// </summary>
		public int SegmentCount
		{
			get { return this.IsSegmented() ? this.segments.Count : 1; }
		}

		/// <summary>
		/// Whether the segment is one of this section's segments.
		/// </summary>
		public bool Contains( Section segment )
		{
			return this.IsSegmented() && this.GetSegments().Contains( segment );
		}

		/// <summary>
		/// Gets or sets whether the section is developed in one direction only (from its
		/// starting point). Setting it sets all segments too. Only development sections
		/// have a direction; for other sections it is false and cannot be set.
		/// </summary>
		public bool Directed
		{
			get
			{
				DevelopmentSection section = this as DevelopmentSection;
				return ( section != null && section.IsDirected() );
			}
			set
			{
				DevelopmentSection section = this as DevelopmentSection;
				if ( section != null )
					section.SetDirection( value );
			}
		}

		/// <summary>
		/// Gets or sets whether the development runs against the order of the graph (towards
		/// the starting point). Setting it sets all segments too. Only development sections
		/// have a direction; for other sections it is false and cannot be set.
		/// </summary>
		public bool Reversed
		{
			get
			{
				DevelopmentSection section = this as DevelopmentSection;
				return ( section != null && section.IsReversed() );
			}
			set
			{
				DevelopmentSection section = this as DevelopmentSection;
				if ( section != null )
					section.ReverseDirection( value );
			}
		}

		#endregion Properties
	}

	/// <summary>
	/// The segments of a <see cref="SegmentedSection"/>. Converts to an <see cref="ArrayList"/>
	/// (a copy) for the callers that work on untyped lists.
	/// </summary>
	public class SegmentList : List<Section>
	{
		/// <summary>
		/// Returns a copy of the list as an <see cref="ArrayList"/>.
		/// </summary>
		/// <returns>An ArrayList with the same segments.</returns>
		public object Clone()
		{
			return new ArrayList( this );
		}

		/// <summary>
		/// Copies the segments into an <see cref="ArrayList"/>.
		/// </summary>
		/// <param name="list">The segments.</param>
		public static implicit operator ArrayList( SegmentList list )
		{
			return ( list == null ) ? null : new ArrayList( list );
		}
	}
}
