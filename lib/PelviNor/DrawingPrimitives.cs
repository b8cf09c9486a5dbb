namespace PelviNor
{
	using System ;
	using System.Windows.Forms;


	public class DrawingPrimitives
	{
		#region class members

		public enum Optimization
		{
			ImmediateMode = 0,
			VertexArrays = 1,
			BufferObjects = 2,
			// The names the appearance settings use: hardware acceleration draws from buffer
			// objects, software rendering in immediate mode.
			HardwareAcceleration = BufferObjects,
			Software = ImmediateMode
		} ;
		
		// Draw vertex and normal data using vertex arrays for better performance
		public bool DrawingToBuffer = false;
		public bool ForAnimation = false;
		public Optimization Optimized = Optimization.BufferObjects;
		
		// Disable/enable blending depending on drawing stage (ie. we apply blending when the
		// drawing is done and not when we save the method calls to a buffer/file
		public bool ApplyBlending = false ;
		
		// Buffer last colour value passed into primitive to avoid redundent method calls
		private Colour colourLastUsed = null ;
		private bool applyTexture = false;
		
		#endregion


		#region drawing primitives

		/// <summary>
		/// Call once before first BEGIN, takes 3D point.
		/// </summary>
		virtual public void DrawPoints () { return; }
		
		/// <summary>
		/// A point is given by X,Y,Z co-ordinates.
		/// </summary>
		/// <param name="point1">ie double [3] = {3.0, 0.0, 1.0}</param>
		/// <param name="point2">double [3] </param>
		virtual public void DrawLines (double[] point1, double[] point2) { return; }
		
		virtual public void DrawLineStrip(double[][] points) { return; }
		
		virtual public void DrawLineLoop(double[][] points) { return; }
		
		virtual public void DrawTriangles (double[] point1, double[] point2, double[] point3, double[] normal) { return; }
		
		virtual public void DrawTriangleStrip () { return; }
		
		virtual public void DrawTriangleFan () { return; }
			
		virtual public void DrawQuads (double[] point1, double[] point2, double[] point3, double[] point4, double[] normal) { return; }
		
		virtual public void DrawQuadStrip () { return; }
		
		virtual public void DrawPolygon(double[][] points, double[] normal) { return; }
		
		/// <summary>
		/// Draw a general primitive - any number of triangles
		/// 
		/// Using vertex arrays to draw geometry is an efficient way to render a scene. 
		/// With the vertex array functionality, you can specify all of your geometric data with just a few arrays.
		/// Can save method calls and data passed to directX
		/// 
		/// Use vertex arrays to store the vertices and normals and draw them
		/// </summary>
		/// <param name="vertices">array of values reprsenting x,y,z cordinates of vertices</param>
		/// <param name="normals">array of values, representing x,y,z normals of triangle poly, to calc lighting when point light source nedeed - needs a normal for each vertex</param>
		/// <returns>void</returns>
		public void DrawVertexArrays(Object [] vertices, Object [] normals)
		{
			
			int floatsPerPoint = 3;
			int numPoints ;
			
			numPoints = vertices.Length/floatsPerPoint;
			
			// Enable the state to use glDrawArrays.
			OpenGL.GL.glEnableClientState(OpenGL.GL.GL_VERTEX_ARRAY);
			OpenGL.GL.glEnableClientState(OpenGL.GL.GL_NORMAL_ARRAY);
			
			// Give pointers to the array data.
			OpenGL.GL.glVertexPointer(floatsPerPoint, OpenGL.GL.GL_DOUBLE, 0, vertices);
			OpenGL.GL.glNormalPointer(OpenGL.GL.GL_DOUBLE, 0, normals);
			
			// Now actually draw the arrays from index 0 to (numVertices - 1).
			OpenGL.GL.glDrawArrays(OpenGL.GL.GL_TRIANGLES, 0, numPoints);
		
			// Disable the state before exiting.
			OpenGL.GL.glDisableClientState(OpenGL.GL.GL_VERTEX_ARRAY);
			OpenGL.GL.glDisableClientState(OpenGL.GL.GL_NORMAL_ARRAY);		
			
		}
		
		#endregion
		
		#region property accessors

		public Colour Colour  // manage current colour and call ColourApply if different from new one
		{
			get { return colourLastUsed; }
			set
				{
					if ( !Colour.Equals (value, colourLastUsed) )
					{
						colourLastUsed = value;
						ApplyColour (value.R, value.G, value.B, value.Alpha); // chromaticity in [0.0 , 1.0]
					}
				}
		}

		/// <summary>
		/// Add Apply/ Remove texture methods to be called through this method
		/// </summary>
		virtual public bool ApplyTexture
		{
			get { return this.applyTexture; }
			set { this.applyTexture = value; }
		}

		#endregion

		#region wrappers for underlying rendering system

		virtual public void ApplyColour (float red, float green, float blue, float alpha) { return; }

		virtual public void Rotate (double angle, double x, double y, double z) { return; }

		virtual public void Scale (double x, double y, double z) { return; }

		virtual public void Translate (double x, double y, double z) { return; }

		virtual public void PushMatrix () { return; }

		virtual public void PopMatrix () { return; }

		virtual public void LoadIdentity () { return; }
		#endregion
		
		#region Modified methods
		
		public virtual void DrawVertexBufferObjects()
		{		return;	}
		
		public virtual void DrawVertexBufferObjects(float [] vertices, int drawingPrimitive)
		{		return;	}
		
		#endregion
	}
}
