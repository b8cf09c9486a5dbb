/*
 * Provides drawing primitives over the viewport's GL methods: faces chosen by corner count,
 * optional normal markers, lines, closed line loops and mixed lists of edges and faces. When a
 * face has no normal, it is computed from the first three corners. The normal-marker flag is the
 * only persisted setting, stored as a versioned byte blob on top of ColouredGraphics.
 */
using System;
using SyvoLia.Baseclasses;
using Framework.Serialization;
namespace PelviNor
{
	[Serializable]
	public abstract class DrawingGraphics : ColouredGraphics
	{
        private MyFace[] f;
        private MyEdge[] e;

		protected VectorTransforms math = VectorSpace.LinearAlgebra();

		#region construction zone
		public DrawingGraphics()
		{
		}

		protected DrawingGraphics(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base(info, context)
		{
            int version = 0;
            try
            {
                // A missing dgrVersion makes GetInt32 throw and leaves version at 0; such streams
                // have no normals setting, so it stays off.
                version = info.GetInt32("dgrVersion");
            }
            catch { }

            switch (version)
            {
                case 0:
                    visibleNormals = false;
                    break;
                case 1:
                    visibleNormals = info.GetBoolean("normals");
                    break;
                case 2:
                    // The version 2 blob holds an Int16 block version and then the normals flag,
                    // in the order Serialize writes them.
                    SerializationReader reader = new SerializationReader((byte[])info.GetValue("dobdata", typeof(byte[])));
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                default:
                    throw new Exception("Not supported version for DrawingGraphics class!");
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info,context);
            info.AddValue("dgrVersion", 2);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("dobdata", writer.ToArray());
            writer.Close();
		}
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
        /// The write order here must match the read order in Deserialize.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((Int16)1);
            writer.Write(visibleNormals);
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            Int16 version = reader.ReadOptimizedInt16();
            visibleNormals = reader.ReadBoolean();
        }
		#endregion

        /// <summary>
        /// Fewer than three points draws nothing. Three points use triangles, four use quads and
        /// more use a polygon, all with the given normal.
        /// </summary>
        public void DrawFace(double[][] points, double[] normal)
		{
			int length = points.Length;
            if ( length >= 3 )
            {
                switch (length)
                {
                    case 3:
                        Vp.GLDrawingMethods.DrawTriangles(points[0], points[1], points[2], normal);
                        break;
                    case 4:
                        Vp.GLDrawingMethods.DrawQuads(points[0], points[1], points[2], points[3], normal);
                        break;
                    default:
                        Vp.GLDrawingMethods.DrawPolygon(points, normal);
                        break;
                }
				// The marker runs from the second point to 15 times the normal beyond it, in blue.
				// The object's colour is reapplied afterwards so later drawing is unaffected.
				if ( visibleNormals )
				{
					float[] old = this.Colour;
					Vp.GLDrawingMethods.ApplyColour( 
						PelviNor.Colour.Blue.R,
						PelviNor.Colour.Blue.G,
						PelviNor.Colour.Blue.B,
						PelviNor.Colour.Blue.Alpha );
					Vp.GLDrawingMethods.DrawLines( points[1], math.AddVectors( points[1], math.Mul ( normal, 15 ) ) ); 
					Vp.GLDrawingMethods.ApplyColour( old[0],old[1], old[2], old[3] );
				}
			}
		}

		public void DrawFace( Face face )
		{
			if ( face.CornerCount >= 3 )
			{
				double[][] triangles = face.GetCoordinates();
				float[] col = face.Colour;
				// A null colour or pure black RGB falls back to the object's colour. The array
				// must hold four entries because alpha is read.
				if ( col == null || (col[0]==0 && col[1]==0 && col[2]==0) )
					col = this.Colour;
				Vp.GLDrawingMethods.ApplyColour(col[0], col[1], col[2], col[3]);
				// The normal is cached on the face, so later draws reuse it without recomputing
				// it.
				if ( face.Normal == null )
					face.Normal = math.Normal( triangles[0], triangles[1], triangles[2] );
				DrawFace( triangles, face.Normal  );
			}
		}

		public void DrawFace( double[][] points )
		{
			if ( points.Length >= 3 )
				DrawFace( points, math.Normal( points[0], points[1], points[2] ) ); 
		}

		public void DrawLine( double[] from, double[] to )
		{
			Vp.GLDrawingMethods.DrawLines( from, to ); 
		}
		public void DrawLineStrip( double[][] vertices )
		{
			Vp.GLDrawingMethods.DrawLineLoop( vertices );
		}
		/// <summary>
		/// vertices is a flat run of x,y,z triples, and each point is joined to the next with the
		/// last joined back to the first. Example: 9 values give 0→1, 1→2 and, since 6 is not below
		/// 5, 2→0.
		/// </summary>
		public void DrawLineStrip( double[] vertices )
		{
			GetCurrentColour();
			double[] from = new double[3];
			double[] to = new double[3];
			int length = vertices.Length;
			for ( int i = 0; i < length; i+=3 )
			{
				for ( int j = 0; j < 3; j++ )
				{
					from[j] = vertices[ i + j ];
					if ( i < (length - 4) )
						to[j] = vertices[ i + j + 3 ];
					else
						to[j] = vertices[j];
				}
				DrawLine( from, to );
			}
		}
		/// <summary>
		/// Edges are drawn as lines and faces as filled faces; other graph types are ignored.
		/// </summary>
		public virtual void DrawList( GraphList list )
		{
			int count = list.Count;
			for ( int i = 0; i < count; i++ )
			{
				Graph item = list[i];
				if ( item is Edge ) 	
				{
					Edge element = (Edge) item;
					DrawLine( element.Begin.Coord, element.End.Coord );
				}
				else
					if ( item is Face ) 
				{
					Face element = (Face)item;
					DrawFace( element );
				}
			}
		}

        /// <summary>
        /// Off by default, and read only by the two-argument DrawFace, which the other DrawFace
        /// overloads call.
        /// </summary>
        bool visibleNormals;
		public void ShowNormals( bool visible ) { visibleNormals = visible; }
		public bool ShowingNormals() { return visibleNormals; }
	}
}
