namespace PelviNor
{
	using System;
	using System.Runtime.Serialization;
	using SyvoLia.Baseclasses;
	
	/// <summary>
	/// Create mine drift using swept cross-section
	/// </summary>
	[Serializable]
	public class Extrusion : DisplayGraphics
	{
		protected Coordinate[]	enclosure;
		/// <summary>
		/// Overrides of normal width and height values.
		/// </summary>
		public double WidthOverride = -1;
		public double HeightOverride = -1;
		private bool polygon;
		
		protected Extrusion(Coordinate[] crossSection)
		{
			this.enclosure = crossSection;
		}
		
		protected Extrusion(double width, double height)
		{
			double	halfwidth = width / 2;
			
			if (height > 0)
			{
				enclosure = new Coordinate[] { new Coordinate( halfwidth, 0.0, 0.0), 
					new Coordinate( halfwidth, height, 0.0),
					new Coordinate(-halfwidth, height, 0.0),
					new Coordinate(-halfwidth,    0.0, 0.0) };
			}
			else
			{
				// Special case to draw vent. (height < 0)
				enclosure = new Coordinate[] { new Coordinate( halfwidth,	height, 0.0), 
					new Coordinate( halfwidth,    0.0, 0.0),
					new Coordinate(-halfwidth,    0.0, 0.0),
					new Coordinate(-halfwidth, 	 height, 0.0) };
			}
		}
		
		protected Extrusion(Extrusion extr) : this(extr.GetCrossSection())
		{
			Colour = extr.Colour;
			if (extr.Blend)
				SetOpacity(true);
			else if (extr.polygon)
				SetFill(true);
		}
		
		#region serialization/deserialization
		protected Extrusion(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			try 
			{
				int version = info.GetInt32("extrVersion");
				switch (version)
				{
					case 1:
						Vertex[]	oldData = (Vertex[]) info.GetValue("enclosure", typeof(Vertex[]));
						enclosure = Coordinate.Convert(oldData);
						break;
					case 2:
						oldData = (Vertex[]) info.GetValue("enclosure", typeof(Vertex[]));
						enclosure = Coordinate.Convert(oldData);
						polygon = info.GetBoolean("extrPolygon");
						break;
					case 3:
						enclosure = (Coordinate[]) info.GetValue("enclosure", typeof(Coordinate[]));
						polygon = info.GetBoolean("extrPolygon");
						break;
					default:
						throw new Exception("Not supported version for extrusion class!");
				}
			}
			catch (System.Runtime.Serialization.SerializationException) { }
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("extrVersion", 3);
			info.AddValue("enclosure", this.enclosure);
			info.AddValue("extrPolygon", polygon);
		}
		#endregion serialization/deserialization
		
		public override void Display(Edge e)
		{
			if (e.IsVisible() || e.LongerThan(1.0, true))
			{
				// Get relevant part of edge begin node
				Double[] preceding = this.Preceding(e);
				Double[] origin = e.Begin.Coord;
				Double[] away = null;
				if (origin != preceding)
				{
					away = math.Sub(origin, preceding);
					away = math.Project(away, 2);
					away = math.Normalise(away);
				}
				// Get relevant part of edge end node
				Double[] dest = e.End.Coord;
				Double[] subsequent = this.Subsequent(e);
				Double[] toward = null;
				if (dest != subsequent)
				{
					toward = math.Sub(subsequent, dest);
					toward = math.Project(toward, 2);
					toward = math.Normalise(toward);
				}
				// Calculate the direction of the edge
				Double[] direction = math.Sub(dest, origin);
				if (away != null || toward != null)
				{
					direction = math.Project(direction, 2);	// handle roof and floor
					direction = math.Normalise(direction);
				}
				// Calculate the orthogonal vectros at each end of the edge
				Double[] bisect1 = this.OrthogonalVector(away, direction);
				Double[] bisect2 = this.OrthogonalVector(direction, toward);
				
				// Calculate the end-points of the cross section at each end of the edge
				Double[][] area1 = CrossSection(origin, bisect1);
				Double[][] area2 = CrossSection(dest, bisect2);
				
				// Create the end faces
				if (away == null)	// Close off ends
				{
					DrawProfile(this.Invert(area1));
				}
				if (toward == null)
				{
					DrawProfile(area2) ;
				}
				DrawIntermediate(area1, area2);
			}
		}
		
		public override void Display(Vertex v)
		{
			int junctions = v.Connections.Count;
			if (junctions == 2)
			{
				double[] preceding = this.Connecting(v, 0);
				double[] origin = v.Coord;
				double[] toward = this.Connecting(v, 1);
				
				double[] away = null;
				if (preceding != origin)
				{
					away = math.Normalise(math.Sub(origin, preceding));
				}
				double[] sweep = null;
				if (toward != origin)
				{
					sweep = math.Normalise(math.Sub(toward, origin));
				}
				// Calculate the orthogonal vector at the junction
				Double[] dimension = this.OrthogonalVector(away, sweep);
				Double[][] section = CrossSection(origin, dimension);
				DrawProfile(section);
			}
			else
			{
				for (int i = 0; i < junctions; i++)
				{
					if (v.Connections[i].IsVisible())
					{
						double[] preceded = this.Connecting(v, i);
						double[] node = v.Coord;
						double[] away = math.Sub(node, preceded);
						double[] toward = null;
						Double[] orthog = OrthogonalVector(away, toward);
						Double[][] section = CrossSection(node, orthog);
						DrawProfile(section);
					}
				} 				 	
			}
		}
		
		public override void DrawList(GraphList list)
		{
			base.DrawList(list);
		}
		
		public override bool Equals(DisplayGraphics profile)
		{
			if (!(profile is Extrusion))
			{
				return false ;
			}
			Extrusion test = (Extrusion) profile ;
			int size1, size2;
			size1 = enclosure.Length;
			size2 = test.enclosure.Length;
			if (test.polygon != polygon || test.Blend != Blend || size1 != size2)
			{
				return false;
			}
			for (int i = 0; i < size1; i++)
			{
				if (!test.enclosure[i].Equals(enclosure[i]))
				{
					return false;
				}
			}
			return true;		// they are equal
		}

		public override GraphList GenerateList(GraphList edges)
		{
			GraphList surfaces = new GraphList();
			int count;
			
			count = edges.Count;
			for (int i = 0; i < count; i++)
			{
				if (edges[i] is Edge)
				{
					Edge e = (Edge)edges[i];
					if (e.IsVisible())
					{
						// get relevant part of edge begin node
						Double[] preceding = this.Preceding(e);
						Double[] origin = e.Begin.Coord;
						Double[] away = null;
						if (origin != preceding)
						{
							away = math.Sub(origin, preceding);
							away = math.Project(away, 2);
							away = math.Normalise(away);
						}
						// get relevant part of edge end node
						Double[] dest = e.End.Coord;
						Double[] subsequent = this.Subsequent(e);
						Double[] toward = null;
						if (dest != subsequent)
						{
							toward = math.Sub(subsequent, dest);
							toward = math.Project(toward, 2);
							toward = math.Normalise(toward);
						}
						// Calculate the direction of the edge
						Double[] direction = math.Sub(dest, origin);
						if (away != null || toward != null)
						{
							direction = math.Project(direction, 2);	// handle roof and floor
							direction = math.Normalise(direction);
						}
						// Calculate the orthogonal vectros at each end of the edge
						Double[] bisect1 = this.OrthogonalVector(away, direction);
						Double[] bisect2 = this.OrthogonalVector(direction, toward);
						
						// Calculate the end-points of the cross section at each end of the edge
						Double[][] area1 = CrossSection(origin, bisect1);
						Double[][] area2 = CrossSection(dest, bisect2);
						
						// create face for one end of extrusion
						Face	end1 = Face.CreateFromCoordinates(area1);
						surfaces.Add(end1);
						
						if (away == null)
						{
							end1.Predecessor = Face.CreateFromCoordinates(Invert(area1));
						}
						// and the other end
						Face	end2 = Face.CreateFromCoordinates(area2);
						surfaces.Add(end2);
						if (toward == null)
							end2.Predecessor = Face.CreateFromCoordinates(area2);
					}
				}
			}
			return surfaces;
		}

		
		
		/// <summary>
		/// Get enclosure.
		/// .NET now prohibits passing of references, this isn't considered a problem
		/// because it passes back an object that will only be read, the structure of the drift
		/// is never modified externally.
		/// </summary>
		/// <returns>Array of vertices ordered counter clockwise in x-y plane</returns>
		public Coordinate[] GetCrossSection()
		{
			return enclosure;
		}
		
		/// <summary>
		/// Check for enclosure and filling.
		/// </summary>
		/// <returns>True if the vertices will be connected to close string</returns>
		public bool GetFill ()
		{
			return polygon ;
		}
		
		/// <summary>
		/// Set the solid polygon attribute
		/// </summary>
		public void SetFill (bool solidPolygon)
		{
			this.polygon = solidPolygon ;
			Light = solidPolygon ;
			Blend = false ;
		}
		
		/// <summary>
		/// Check if polygon is translucent in rendering.
		/// </summary>
		/// <returns>True if rendering has transparency applied</returns>
		public bool GetOpacity ()
		{
			return Blend ;
		}

		/// <summary>
		/// Set translucency.
		/// </summary>
		/// <remarks>
		/// Translucency only applies if fill is also enabled.
		/// </remarks>
		public void SetOpacity (bool translucent)
		{
			if (translucent)
				SetFill (translucent) ;
			Blend = translucent ;
		}
		
		/// <summary>
		/// Calculate a vector at right angles to that given.
		/// </summary>
		/// <param name="v1">The input vector as a normal 3 length Double array.</param>
		/// <param name="v2">The other vector.</param>
		/// <returns>The vector orthogonal to both.</returns>
		/// <remarks>
		/// This is a canonic vector, any possible output vector will be a scalar multiple of this.
		/// </remarks>
		private double[] OrthogonalVector(double[] v1, double[] v2)
		{
			if (v1 == null) {	// joinging to another vector
				return math.Orthogonal(VectorSpace.ZAxis, v2);
			}
			
			if (v2 == null) {	// joinging to another vector
				return math.Orthogonal(VectorSpace.ZAxis, v1);
			}
			// Add the vectors
			double[] orthog = math.AddVectors(v1, v2);
			if (math.Abs (orthog) < 0.1) // vectors pointing in opposite directions
				return math.Orthogonal(VectorSpace.ZAxis, v1);
			orthog = math.Normalise(orthog);
			// Find the angle between one for the vectors and this vector
			double angle = math.Angle(v1, orthog);
			// The scale factor to ensure the orthogonal is of the correct length
			double scale = 1 / Math.Cos(angle);
			return math.Mul(math.Orthogonal(VectorSpace.ZAxis, orthog), scale);
		}
		
		/// <summary>
		/// Calculate end points of cross-section.
		/// </summary>
		/// <param name="point">The location of the cross section</param>
		/// <param name="ortho">The orientation of the cross section</param>
		/// <returns>2 dimensional array of 3d points representing cross section</returns>
		private double[][] CrossSection(double[] point, double[] ortho)
		{
			int steps = enclosure.Length;
			double[][] section = new double[steps][];
			for (int i = 0; i < steps; i++)
			{
				section[i] = math.Unproject(enclosure[i].ToArray(),  ortho, upvector, point);
			}
			return section;
		}
		
		protected double[][] Invert(double[][] vertices)
		{
			int numPoints = vertices.Length;
			double[][] invert = new double[numPoints][];
			for (int i = 0; i < numPoints; i++)
			{
				invert[i] = vertices[numPoints - (i + 1)];
			}
			return invert;
		}
		
		protected void DrawProfile(double[][] vertices)
		{
			if (polygon)
			{
				DrawFace(vertices);
			}
			else
			{
				DrawLineStrip(vertices);
			}
		}
		
		protected void DrawIntermediate(double[][] area1, double[][] area2)	// bottom to top, left to right
		{
			int povitSize = area1.Length;
			if (polygon)
			{
				int prev = povitSize - 1;
				for (int i = 0; i < povitSize; i++)
				{
					double[][] corners = new double[][] {
						area1[prev], 
						area1[i], 
						area2[i], 
						area2[prev] };
					DrawFace(corners);
					
					prev = i;
				}
				float[] origColour = GetCurrentColour();
				Colour lineColour = new Colour(origColour).LightenBy(0.1f);
				Display(lineColour.RGBa);
				DrawLineStrip(area1);
				DrawLineStrip(area2);
				
				// restore initial colour
				Display(origColour);
			}
			else
			{
				for (int i = 0; i < povitSize; i++)
				{
					DrawLine(area1[i], area2[i]);
				}
			}
		}

		private void DrawSolid(double[][] area1, double[][] area2)	// bottom to top, left to right
		{
			int povitSize = area1.Length;
			
			DrawLineStrip(area1);
			DrawLineStrip(area2);
			
			for (int i = 0; i < povitSize; i++)
			{
				DrawLine(area1[i], area2[i]);
			}
		}
	}
}
