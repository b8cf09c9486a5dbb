/*
 * Renders mine network edges and vertices through abstract Display overloads, while subclasses
 * draw each single edge or vertex. The list overloads keep only edges with no layer or a visible
 * layer and pass each one to Display(Edge). The ranged overload cuts a route down to the stretch
 * between two running distances by building temporary edges. ChangeEdge keeps the previous edge's
 * vertices between calls, so it must be given consecutive edges in route order. Settings persist
 * as a versioned byte blob written after the base class data.
 */
namespace PelviNor
{
	using System;
	using SyvoLia.Baseclasses;
	using Framework.Serialization;

	/// <summary>
	/// Summary description for DisplayGraphics.
	/// </summary>
	[Serializable]
	abstract public class DisplayGraphics : DrawingGraphics
	{
		protected const int x = 0;
		protected const int y = 1;
		protected const int z = 2;

		protected double[] upvector = VectorSpace.ZAxis;
		/// <summary>
		/// Shared by Preceding, Subsequent and Connecting to step from an edge or vertex to its
		/// neighbouring vertex.
		/// </summary>
		GraphIterator iter = new GraphIterator();

		#region construction zone

		protected DisplayGraphics() {
		}

		protected DisplayGraphics(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base(info, context)
		{
            // A stream with no dplgrVersion entry makes GetInt32 throw, and the empty catch leaves
            // version at 0. Versions 0 and 1 then read nothing more.
            int version = 0;
            try
            {
                version = info.GetInt32("dplgrVersion");
            }
            catch { }

            switch (version)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    // Version 2 keeps this class's block as a byte array under digrdata, and the
                    // key and format must match GetObjectData.
                    SerializationReader reader = new SerializationReader((byte[])info.GetValue("digrdata", typeof(byte[])));
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                default:
                    throw new Exception("Not supported version for DisplayGraphics class!");
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info,context);
            info.AddValue("dplgrVersion", 2);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("digrdata", writer.ToArray());
            writer.Close();
		}

        /// <summary>
        /// Writes the base data first, then this class's block, which is the order
        /// DeserializeOwnedData reads them back.
        /// </summary>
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

        /// <summary>
        /// The block holds only a version number, so Deserialize reads it back and has no fields to
        /// restore.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((Int16)1);
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            Int16 version = reader.ReadOptimizedInt16();
        }

		#endregion

		abstract public void Display(Edge graph);
		abstract public void Display(Vertex graph);
		/// <summary>
		/// Null lists and non-edge elements are skipped.
		/// </summary>
		virtual public void Display(GraphList edges)
		{
			if ( edges != null )
			{
				int count = edges.Count;
				for ( int i = 0; i < count; i++ )
				{
					Graph element = edges[ i ];
					if ( element is Edge )
					{
						if ( element.Layer == null || ((Layer)element.Layer).Visible )
							this.Display( (Edge)element );
					}
				}
			}
		}

		/// <summary>
		/// Returns a copy of e with new end vertices that keeps its identity, layer, section,
		/// selection and weight. An end moves inward only when it equals a vertex of the edge
		/// passed on the previous call: len1 trims that shared end and len2 trims the opposite end.
		/// Example: length 10, Begin shared, len1 2 and len2 3 move Begin 2 toward End and move End
		/// 3 back.
		/// </summary>
		public Edge ChangeEdge(Edge e, double len1, double len2)
		{
			VectorTransforms m = VectorSpace.LinearAlgebra();
			Edge temp = new Edge( new Vertex(e.Begin.Coord), new Vertex(e.End.Coord));

			temp.EndID = e.EndID;
			temp.Handle = e.Handle;
			temp.SetID( e.ID );
			temp.LayerID = e.LayerID;
			temp.LoadedSectionID = e.LoadedSectionID;
			temp.Predecessor = e.Predecessor;
			temp.Section = e.Section;
			temp.Selected = e.Selected;
			temp.StartID = e.StartID;
			temp.Weight = e.Weight;
			
			double length = e.Length;
			double[] vector = m.Sub( e.End.Coord, e.Begin.Coord );

            if (len1 != 0)
            {
                if (e.Begin.Equals(prevBegin) || e.Begin.Equals(prevEnd))
                {
                    double[] unit1 = m.Mul(vector, len1 / length);
                    temp.Begin.Coord = m.AddVectors(e.Begin.Coord, unit1);
                }
                if (e.End.Equals(prevBegin) || e.End.Equals(prevEnd))
                {
                    double[] unit1 = m.Mul(vector, len1 / length);
                    temp.End.Coord = m.Sub(e.End.Coord, unit1);
                }
            }

            if (len2 != 0)
            {
                if (e.Begin.Equals(prevBegin) || e.Begin.Equals(prevEnd))
                {
                    double[] unit1 = m.Mul(vector, len2 / length);
                    temp.End.Coord = m.Sub(e.End.Coord, unit1);
                }
                if (e.End.Equals(prevBegin) || e.End.Equals(prevEnd))
                {
                    double[] unit1 = m.Mul(vector, len2 / length);
                    temp.Begin.Coord = m.AddVectors(e.Begin.Coord, unit1);
                }
            }

            // These are stored after trimming, so the next call compares against this edge's
            // original vertices, not the trimmed copy.
            prevBegin = e.Begin;
            prevEnd = e.End;

			return temp;
		}

		private Vertex prevBegin;
		private Vertex prevEnd;

		/// <summary>
		/// Draws only the part of the route between the running distances start and stop, measured
		/// along the edges in list order. Example: start 5, stop 12 and lengths 4, 6, 6. The first
		/// edge ends at 4 and is skipped. The second spans 4–10 and is drawn from 1/6 along it to
		/// its end. The third spans 10–16 and is drawn from its start to 2/6 along it.
		/// </summary>
		virtual public void Display(System.Collections.ArrayList edges, double start, double stop)
		{
			int count = edges.Count;
			Vertex begin;
			Vertex end;
			double sum = 0;
			for ( int i = 0; i < count; i++ )
			{
				Graph element = (Graph)edges[i];
				if ( element is Edge )
				{
					if ( element.Layer == null || ((Layer)element.Layer).Visible )
					{
						Edge edge = (Edge)element;
						// Order the vertexes :
						int index_begin = edges.IndexOf( edge.Begin );
						int index_end = edges.IndexOf( edge.End );
						// Each edge is oriented by the list positions of its vertices. When
						// neither vertex is in the list, both indices are -1 and the edge is
						// walked from End to Begin.
						if ( index_begin < index_end )
						{
							begin = edge.Begin;
							end = edge.End;
						}
						else
						{
							begin = edge.End;
							end = edge.Begin;
						}

						// For an edge that begins before start, the front is clipped and so is the
						// back if stop falls inside; sum advances even when the edge is skipped.
						if ( sum < start )
						{
							double length_part = edge.Length;
							if ( ! ( sum + length_part <= start ) )
							{
								double[] rawVector = math.Sub( end.Coord, begin.Coord );
								double length = start-sum;
								double[] vector = math.Mul( rawVector, length / length_part );
								Vertex from = new Vertex( math.AddVectors( begin.Coord, vector ) );
								Vertex to = null;
								if ( sum + length_part <= stop )
								{
									to = new Vertex( end.Coord );
								}
								else
								{
									length = stop - sum;
									vector = math.Mul( rawVector, length / length_part );
									to = new Vertex( math.AddVectors( begin.Coord, vector ) );
								}
                                // The temporary edge carries the original's handle, layer, section
                                // and visibility, and it is linked to its vertices so
                                // Display(Edge) sees it as connected.
                                Edge use = new Edge(from, to);
								use.Handle = edge.Handle;
								use.Layer = edge.Layer;
								use.Section = edge.Section;
								use.SetVisible( edge.IsVisible() );
								from.Connections.Add( use );
								to.Connections.Add( use );
								this.Display( use );
							}
						sum = sum + length_part;
						}
						else
						{
							// Edges that begin at or after stop are skipped without advancing sum.
							if ( sum < stop )
							{
								double length_part = edge.Length;
								Vertex from = new Vertex( begin.Coord );
								Vertex to = null;
								if ( sum + length_part <= stop )
								{
									to = new Vertex( end.Coord );
								}
								else
								{
									double[] rawVector = math.Sub( end.Coord, begin.Coord );
									double length = stop - sum;
									double[] vector = math.Mul( rawVector, length / length_part );
									to = new Vertex( math.AddVectors( begin.Coord, vector ) );
								}
                                Edge use = new Edge(from, to);
								use.Handle = edge.Handle;
								use.Layer = edge.Layer;
								use.Section = edge.Section;
								use.SetVisible( edge.IsVisible() );
								from.Connections.Add( use );
								to.Connections.Add( use );
								this.Display( use );
								sum = sum + length_part;
							}
						}
					}
				}
			}
		}

		abstract public SyvoLia.Baseclasses.GraphList GenerateList(SyvoLia.Baseclasses.GraphList edges);

		/// <summary>
		/// Anything that is not an Edge is cast to Vertex, so passing a Face throws
		/// InvalidCastException.
		/// </summary>
		virtual public void Display( Graph graph )
		{
			if ( graph is Edge )	
				Display((Edge)graph);
			else
				Display((Vertex)graph);
		}

		protected double[] Preceding( Edge graph )
		{
			return iter.NextVertex(graph, graph.Begin).Coord;
		}

		/// <summary>
		/// When the iterator throws, the message goes to the console and null is returned, so
		/// callers must handle a missing neighbour.
		/// </summary>
		protected double[] Subsequent( Edge graph )
		{
			try
			{
				return iter.NextVertex(graph, graph.End).Coord;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			return null;
		}

		/// <summary>
		/// index selects one of the vertex's connections; an out-of-range index or an iterator
		/// failure yields null.
		/// </summary>
		protected double[] Connecting( Vertex graph, int index )
		{
			try
			{
				return iter.NextVertex(graph, graph.Connections[index]).Coord;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			return null;
		}

		/// <summary>
		/// is equal 
		/// </summary>
		abstract public bool Equals(DisplayGraphics profile);
	}
}
