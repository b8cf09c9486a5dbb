/*
 * Draws a padded axis-aligned box around geometry, in one of several line styles picked by
 * ViewType. Each Display overload turns its input (a set of edges, one edge, one vertex or a cube)
 * into either an anchor/extent corner pair or a flat array of eight corners, grows it by the
 * padding, and passes it to a DrawBounds overload. DrawBounds breaks each style into DrawFace and
 * DrawLine calls. GenerateList stores the padded corner pair as two vertices, and DrawList draws
 * that pair again. The padding, thickness and plastic values persist through versioned
 * ISerializable data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using System.Drawing.Drawing2D;




namespace PelviNor
{
	[SerializableAttribute] public class Bounds : DisplayGraphics, ISerializable
	{
		#region Fields
				
		#endregion
		
		#region Methods
		public Bounds() : base()
		{
			padding = 0;
		}
		
		/// <summary>
		/// Stores the argument directly as the half-width added on each side; the Padding property
		/// doubles and halves this value.
		/// </summary>
		public Bounds(double padding) : base()
		{
			this.padding = padding;			
			Light = false;
		}
	
		/// <summary>
		/// Width becomes the per-side padding, height is kept as thickness, and plastic turns off
		/// drawing in Display(Edge).
		/// </summary>
		public Bounds(double width, double height, bool plastic) : base()
		{
			padding = width;
			thickness = height;
			this.plastic = plastic;
		}
		
		#endregion
		
		#region Winforms Classes
		#region Serialization
		
		/// <summary>
		/// Reads the base data first, then this class's values; any bndsVersion other than 1
		/// throws, so a change to the stored keys needs a new version number handled here.
		/// </summary>
		protected Bounds(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int version = info.GetInt32("bndsVersion");
			if (version == 1)
			{
				padding = info.GetDouble("padding");
				thickness = info.GetDouble("thickness");
				plastic = info.GetBoolean("plastic");
			}
			else
			{
				throw new Exception("Not supported version for bounds class!");
			}
		}
		
		/// <summary>
		/// Writes only bndsVersion, padding, thickness and plastic for this class; ViewType, Scale
		/// and SizeType are not written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("bndsVersion", 1);
			info.AddValue("padding", padding);
			info.AddValue("thickness", thickness);
			info.AddValue("plastic", plastic);
		}
		#endregion Serialization
		#endregion
		
		#region Positional functions
		
		public override void Display(GraphList edges)
		{
			// With SizeType 0 the padding is divided by Scale, e.g. padding 2 and Scale 4 give 0.5
			// per side; any other SizeType uses padding unchanged.
			double padding = SizeType == 0 ? this.padding / Scale : this.padding;
			Cube cube = Cube.CreateFromCoordinates( Coordinate.ExtractCoordinates( edges ) );
			
			// Lower and upper corners of the cube that encloses every coordinate in the edges;
			// each axis is then widened by the padding on both sides.
			double[]lb = cube.LowerBounds;
			double[]ub = cube.UpperBounds;
			
			// Set bounds 
			for (int i=0;i<3;i++)
			{
				lb[i]-= padding;
				ub[i]+= padding;
			}	
			DrawBounds(lb,ub);			
		}
		
		public override void Display(Edge path)
		{
			double padding = SizeType == 0 ? this.padding / Scale : this.padding;
			double[]vertices = new double[24];
			double[]anchor = new double[3];
			double[]extent = new double[3];
			double[]l = path.Begin.Coord;
			double[]d = path.End.Coord;
			// A plastic Bounds draws nothing for a single edge.
			if (!plastic)
			{
				// Set bounds
				for (int i=0;i<3;i++)
				{
					// Orders the two endpoints on each axis so the anchor holds the smaller value
					// and the extent the larger, whichever way the edge points.
					if (l[i] < d[i])
					{
						anchor[i] = l[i] - padding;
						extent[i] = d[i] + padding;
					}
					else
					{
						anchor[i] = d[i] - padding;
						extent[i] = l[i] + padding;
					}
				}	
				DrawBounds(anchor,extent);
			}
		}			
		
		/// <summary>
		/// Builds the eight corners of a cube around the vertex, each side padding away from it, as
		/// a flat array with corner k at offset 3k.
		/// </summary>
		public override void Display(Vertex gate)
		{
			double padding = SizeType == 0 ? this.padding / Scale : this.padding;
			double[]vertices = new double[24];
			double[]anchor = new double[3];
			double[]extent = new double[3];
			
			// Set x dimension
			for (int i=0;i<12;i+=3) {vertices[i] = gate.Coord[0] - padding;}
			for (int i=12;i<24;i+=3) {vertices[i] = gate.Coord[0] + padding;}
			
			// Set y dimension
			for (int i=1;i<24;i+=12)
			{
				vertices[i] = gate.Coord[1] - padding;
				vertices[i+3] = gate.Coord[1] - padding;
			}
			for (int i=7;i<24;i+=12)
			{
				vertices[i] = gate.Coord[1] + padding;
				vertices[i+3] = gate.Coord[1] + padding;
			}
			
			// Set z dimension
			for (int i=2;i<24;i+=6) {vertices[i] = gate.Coord[2] - padding;}
			for (int i=5;i<24;i+=6) {vertices[i] = gate.Coord[2] + padding;}
			
			DrawBounds(vertices);
		}			
		
		
		public void Display(Cube boundingBox)
		{
			double padding = SizeType == 0 ? this.padding / Scale : this.padding;

			double[]lb = boundingBox.LowerBounds;
			double[]ub = boundingBox.UpperBounds;
			
			// Set bounds 
			for (int i=0;i<3;i++)
			{
				lb[i]-= padding;
				ub[i]+= padding;
			}	
			DrawBounds(lb,ub);			
		}
		#endregion
		
		#region Drawable functions
		/// <summary>
		/// Expects the two-vertex list that GenerateList produces: element 0 is the anchor and
		/// element 1 the extent.
		/// </summary>
		public override void DrawList(GraphList list)
		{			
			double[]anchor = ((Vertex)list[0]).Coord;
			double[]ext = ((Vertex)list[1]).Coord;	
			DrawBounds(anchor,ext);
		}	
		
		/// <summary>
		/// Two Bounds count as equal when their padding matches; view type, scale, thickness and
		/// plastic are not compared.
		/// </summary>
		public override bool Equals(DisplayGraphics profile)
		{
			if (profile is Bounds)
			{
				return ((Bounds)profile).padding == padding;
			}
			
			return false;
		}
		#endregion
		
		#region List functions
		/// <summary>
		/// Same padded cube as Display(GraphList), returned as two vertices (lower corner, then
		/// upper) and not drawn.
		/// </summary>
		public override GraphList GenerateList(GraphList edges)
		{
			double padding = SizeType == 0 ? this.padding / Scale : this.padding;
			GraphList list = new GraphList();
			Cube cube = Cube.CreateFromCoordinates( Coordinate.ExtractCoordinates( edges ) );
			
			double[]lb = cube.LowerBounds;
			double[]ub = cube.UpperBounds;
			
			// Set bounds 
			for (int i=0;i<3;i++)
			{
				lb[i]-= padding;
				ub[i]+= padding;
			}	
			list.Add(new Vertex(lb));
			list.Add(new Vertex(ub));			
			
			
			return list;
		}	

		#endregion		

		
		#region Protected functions
		/// <summary>
		/// Draws from eight corners laid out as in Display(Vertex), corner k at offset 3k with x, y
		/// and z in its 4, 2 and 1 bits; corner 0 is the minimum, and corners 4, 2 and 1 give the
		/// maximum x, y and z.
		/// </summary>
		protected void DrawBounds(double[] vertices)
		{
			double[] begin = new double[3];
			double[] end = new double[3];

			// Bounds
			if (ViewType == 0)
			{
				// Each quad lists corners that differ in one bit from step to step, so DrawFace
				// traces one side of the box.
				DrawFace(vertices, new int[]{0,1,3,2});
				DrawFace(vertices, new int[]{1,5,7,3});
				DrawFace(vertices, new int[]{4,6,7,5});
				DrawFace(vertices, new int[]{0,2,6,4});
				DrawFace(vertices, new int[]{0,4,5,1});
				DrawFace(vertices, new int[]{2,3,7,6});

				// Joins corner pairs whose indices add to 7 (0-7, 1-6, 2-5, 3-4), which are
				// opposite corners, giving the four diagonals through the centre.
				for (int i=0;i<3;i++)
				{
					begin[i] = vertices[i];
					end[i] = vertices[3*7+i];
				}
				DrawLine(begin, end);
				for (int i=0;i<3;i++)
				{
					begin[i] = vertices[1*3+i];
					end[i] = vertices[6*3+i];
				}
				DrawLine(begin, end);
				for (int i=0;i<3;i++)
				{
					begin[i] = vertices[2*3+i];
					end[i] = vertices[5*3+i];
				}
				DrawLine(begin, end);
				for (int i=0;i<3;i++)
				{
					begin[i] = vertices[3*3+i];
					end[i] = vertices[4*3+i];
				}			
				DrawLine(begin, end);
				
			}
			
			// Compass
			if (ViewType == 1)
			{
				// Compass: three lines through the box centre, one along each axis, from face to
				// opposite face.
				begin[0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				begin[1] = vertices[0+1];
				begin[2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				end[0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				end[1] = vertices[3*2+1];
				end[2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;
				
				DrawLine(begin, end);

				begin[0] = vertices[0+0];
				begin[1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				begin[2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				end[0] = vertices[3*4+0];
				end[1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				end[2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;
				
				DrawLine(begin, end);					

				begin[0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				begin[1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				begin[2] = vertices[0+2];

				end[0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				end[1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				end[2] = vertices[3*1+2];

				DrawLine(begin, end);						
			}

			// Star
			if (ViewType == 2)
			{
				double[][] star = new double[6][];
				for (int i=0;i<6;i++) {star[i] = new double[3];}

				// Star: the six face centres, each pair joined, giving 15 lines.
				star[0][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[0][1] = vertices[0+1];
				star[0][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[1][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[1][1] = vertices[3*2+1];
				star[1][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[2][0] = vertices[0+0];
				star[2][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[2][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[3][0] = vertices[3*4+0];
				star[3][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[3][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[4][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[4][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[4][2] = vertices[0+2];

				star[5][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[5][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[5][2] = vertices[3*1+2];

				for (int i=0;i<6;i++)
				{
					for (int j=i+1;j<6;j++)
					{
						DrawLine(star[i],star[j]);
					}
				}
			}

			// box + compass
			if (ViewType == 3)
			{
				// Only the first six entries are allocated and used, for the same face centres as
				// the star style.
				double[][] star = new double[14][];
				for (int i=0;i<6;i++) {star[i] = new double[3];}

				star[0][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[0][1] = vertices[0+1];
				star[0][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[1][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[1][1] = vertices[3*2+1];
				star[1][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[2][0] = vertices[0+0];
				star[2][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[2][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[3][0] = vertices[3*4+0];
				star[3][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[3][2] = vertices[0+2]+(vertices[3*1+2]-vertices[0+2])/2;

				star[4][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[4][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[4][2] = vertices[0+2];

				star[5][0] = vertices[0+0]+(vertices[3*4+0]-vertices[0+0])/2;
				star[5][1] = vertices[0+1]+(vertices[3*2+1]-vertices[0+1])/2;
				star[5][2] = vertices[3*1+2];

				double[] box = new double[vertices.Length];
				
				// Inner box spanning the middle half of each axis: for x from 0 to 8 the inner
				// corners sit at (3*0+8)/4 = 2 and (0+3*8)/4 = 6.
				box[0]=box[3]=box[6]=box[9] = (3*vertices[0]+vertices[3*4])/4;
				box[12]=box[15]=box[18]=box[21] = (vertices[0]+3*vertices[3*4])/4;
				box[1]=box[4]=box[13]=box[16] = (3*vertices[1]+vertices[3*2+1])/4;
				box[7]=box[10]=box[19]=box[22] = (vertices[1]+3*vertices[3*2+1])/4;
				box[2]=box[8]=box[14]=box[20] = (3*vertices[2]+vertices[3*1+2])/4;
				box[5]=box[11]=box[17]=box[23] = (vertices[2]+3*vertices[3*1+2])/4;
				
				DrawFace(box, new int[]{0,1,3,2});
				DrawFace(box, new int[]{1,5,7,3});
				DrawFace(box, new int[]{4,6,7,5});
				DrawFace(box, new int[]{0,2,6,4});
				DrawFace(box, new int[]{0,4,5,1});
				DrawFace(box, new int[]{2,3,7,6});

				for (int i=0;i<6;i++)
				{
					for (int j=i+1;j<6;j++)
					{
						DrawLine(star[i],star[j]);
					}
				}
			}
		}
		
		/// <summary>
		/// Draws a closed polygon: each listed corner index times 3 gives its offset in the flat
		/// array, and the last corner joins back to the first, so four indices give four lines.
		/// </summary>
		protected void DrawFace(double[] vertices, int[] face)
		{
			int n=0, m=0;
			double[] begin = new double[3];
			double[] end = new double[3];
			for (int i=0;i<face.Length;i++)
			{
				n = face[i]*3;
				if (i < face.Length-1)
				{
					m = face[i+1]*3;
				}
				else
				{
					m = face[0]*3;								
				}
				for (int j=0;j<3;j++)
				{
					begin[j]= vertices[n+j];
					end[j]= vertices[m+j];
				}
				DrawLine(begin, end);						
			}
		}
		
		/// <summary>
		/// Same styles as the flat-array overload but from two opposite corners; only ViewType 0, 1
		/// and 2 draw here, so ViewType 3 draws nothing.
		/// </summary>
		protected void DrawBounds(double[] anchor, double[] extent)
		{
			double[] begin = new double[3];
			double[] end = new double[3];

			// Bounds
			if (ViewType == 0)
			{
				// Builds twelve segments. For each segment and coordinate, the conditions on i
				// choose either the anchor value or the extent value, so every endpoint is a box
				// corner.
				for (int i=0;i<12;i++)
				{
					if ((i==03)||(i>05 && i<09)||(i>09)) {begin[0] = extent[0];}
					else {begin[0] = anchor[0];}

					if  ((i==02)||(i==05)||(i==08)||(i==11)) {begin[1] = extent[1];}
					else  {begin[1] = anchor[1];}

					if ((i==01)||(i==02)||(i==06)||(i>08)){begin[2] = extent[2];}
					else {begin[2] = anchor[2];}

					if ((i>04 && i<11)) {end[0] = extent[0];}
					else {end[0] = anchor[0];}

					if ((i==01)||(i==02)||(i==04)||(i==05)||(i==07)||(i==08)||(i==10)||(i==11)) {end[1] = extent[1];}
					else {end[1] = anchor[1];}

					if ((i<02)||(i>07)){end[2] = extent[2];}
					else {end[2] = anchor[2];}

					DrawLine(begin, end);	
				}
			}
			
			// Compass
			if (ViewType == 1)
			{
				// Each midpoint is anchor plus half the span, e.g. anchor 2 and extent 6 give 4.
				begin[0] = anchor[0]+(extent[0]-anchor[0])/2;
				begin[1] = anchor[1];
				begin[2] = anchor[2]+(extent[2]-anchor[2])/2;

				end[0] = anchor[0]+(extent[0]-anchor[0])/2;
				end[1] = extent[1];
				end[2] = anchor[2]+(extent[2]-anchor[2])/2;
				
				DrawLine(begin, end);

				begin[0] = anchor[0];
				begin[1] = anchor[1]+(extent[1]-anchor[1])/2;
				begin[2] = anchor[2]+(extent[2]-anchor[2])/2;

				end[0] = extent[0];
				end[1] = anchor[1]+(extent[1]-anchor[1])/2;
				end[2] = anchor[2]+(extent[2]-anchor[2])/2;
				
				DrawLine(begin, end);					

				begin[0] = anchor[0]+(extent[0]-anchor[0])/2;
				begin[1] = anchor[1]+(extent[1]-anchor[1])/2;
				begin[2] = anchor[2];

				end[0] = anchor[0]+(extent[0]-anchor[0])/2;
				end[1] = anchor[1]+(extent[1]-anchor[1])/2;
				end[2] = extent[2];

				DrawLine(begin, end);						
			}

			// Star
			if (ViewType == 2)
			{
				double[][] star = new double[6][];
				for (int i=0;i<6;i++) {star[i] = new double[3];}

				star[0][0] = anchor[0]+(extent[0]-anchor[0])/2;
				star[0][1] = anchor[1];
				star[0][2] = anchor[2]+(extent[2]-anchor[2])/2;

				star[1][0] = anchor[0]+(extent[0]-anchor[0])/2;
				star[1][1] = extent[1];
				star[1][2] = anchor[2]+(extent[2]-anchor[2])/2;

				star[2][0] = anchor[0];
				star[2][1] = anchor[1]+(extent[1]-anchor[1])/2;
				star[2][2] = anchor[2]+(extent[2]-anchor[2])/2;

				star[3][0] = extent[0];
				star[3][1] = anchor[1]+(extent[1]-anchor[1])/2;
				star[3][2] = anchor[2]+(extent[2]-anchor[2])/2;

				star[4][0] = anchor[0]+(extent[0]-anchor[0])/2;
				star[4][1] = anchor[1]+(extent[1]-anchor[1])/2;
				star[4][2] = anchor[2];

				star[5][0] = anchor[0]+(extent[0]-anchor[0])/2;
				star[5][1] = anchor[1]+(extent[1]-anchor[1])/2;
				star[5][2] = extent[2];

				for (int i=0;i<6;i++)
				{
					for (int j=i+1;j<6;j++)
					{
						DrawLine(star[i],star[j]);
					}
				}
			}
		}		
		#endregion

		#region Properties
		/// <summary>
		/// Total growth per axis, twice the stored per-side value: setting 4 stores 2, so each axis
		/// grows by 2 on each side.
		/// </summary>
		public double Padding
		{
			get
			{
				return padding*2;
			}
			set
			{ 
				padding = value/2.0;
			}
		}
		#endregion
		
		#region Attributes
		/// <summary>
		/// Line style: 0 box with diagonals, 1 compass, 2 star, 3 inner box with star; only the
		/// flat-array DrawBounds handles 3.
		/// </summary>
		public int ViewType;
		private double padding;
		private double thickness;
		private bool plastic;
		/// <summary>
		/// Divisor applied to padding when SizeType is 0.
		/// </summary>
		public double Scale = 1.0;
		public int SizeType = 1;
		#endregion
	}
}
