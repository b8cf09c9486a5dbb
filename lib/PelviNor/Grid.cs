using System;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using SyvoLia.Graphics.Base;

namespace PelviNor
{
	/// <summary>
	/// The grid defines a network of crossing lines that are projected onto the
	/// current plane.  Only the lines that lie in the drawing area are actually
	/// drawn.  Only one grid can exist.  The attributes are separated into ones
	/// that may be set freely and others that are held in arrays that are
	/// defined by the current plane.
	/// </summary>
	[Serializable]
	public class Grid : ViewGraphics
	{																				
		/// <summary>
		/// Initialises a new instance of the <see cref="Grid"/> class.
		/// </summary>
		public Grid() : this(1000, 10, 0)
		{
		}
		
		/// <summary>
		/// Initialises a new instance of the Grid class.
		/// </summary>
		/// <param name="gridSize">Size of the grid.
		/// </param>
		/// <param name="gridLineInterval">Grid line interval.
		/// </param>
		/// <param name="groundLevel">Ground level.</param>
		public Grid(int gridSize, int gridLineInterval, double groundLevel)
		{				
			ID = ViewFeatures.Gridlines;
			this.gridSize = gridSize;
			this.gridLineInterval = gridLineInterval;
			this.groundLevel = groundLevel;
			visibleGrid = new bool[8];
		}		
		
		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		/// <exception cref="System.Exception">Not supported version for grid class!</exception>
		protected Grid(SerializationInfo info, StreamingContext context)
		{
			ID = ViewFeatures.Gridlines;
			int version = info.GetInt32("gridVersion");
			if (version == 1)
			{
				colour = (float[])info.GetValue("gridColour", typeof(float[]));
				gridSize = info.GetInt32("gridSize");
				gridLineInterval = info.GetInt32("gridLineInterval");
				groundLevel = info.GetDouble("gridGroundLevel");
				gridCentre = (double[])info.GetValue("gridCentre", typeof(double[]));
				autoSize = info.GetBoolean("gridAutoSize");
				visibleGrid = (bool[])info.GetValue("gridVisible", typeof(bool[]));
				absoluteSize = info.GetBoolean("gridAbsolute");
			}
			else
			{
				throw new Exception("Not supported version for grid class!");
			}
		}		
		
		/// <summary>
		/// Gets the data that is needed to serialize the target object.
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("gridVersion", 1);
			info.AddValue("gridColour", colour);
			info.AddValue("gridSize", gridSize);
			info.AddValue("gridLineInterval", gridLineInterval);
			info.AddValue("gridGroundLevel", groundLevel);
			info.AddValue("gridCentre", gridCentre);
			info.AddValue("gridAutoSize", autoSize);
			info.AddValue("gridVisible", visibleGrid);
			info.AddValue("gridAbsolute", absoluteSize);
			
			//throw away all this information because it is no longer used but we cant
			//reasonably cause a load error just for this:
			int[][] gridPosition = new int[][]{new int[3], new int[3], new int[3], 
				new int[3], new int[3], new int[3], new int[3], new int[3]};
		  	info.AddValue("gridPosition", gridPosition);
		}		
		
		/// <summary>
		/// Defines this instance.
		/// </summary>
		private void Define()
		{
		}
		
		/// <summary>
		/// Displays the specified view.
		/// </summary>
		/// <param name="view">The view.
		/// </param>
		public override void Display(ViewPanel view)
		{	
			Line line = new Line();
			line.Colour = colour;
			line.Init();
			
			int horisontalAxis = 0, verticalAxis = 1, normalAxis = 2;
			
			float[] normalScale = new float[]{1.0F, 1.0F, 1.0F};
			switch (view.AbsoluteProjection)
			{
				case ((Projection.Right ) ):
				case ((Projection.Left ) ):
					verticalAxis = 2;
					normalAxis = 1;
					normalScale[normalAxis] = (-1);
					break;
				
				case ((Projection.Front ) ):
					horisontalAxis = 1;
					verticalAxis = 2;
					normalAxis = 0;
					break;
				
				case ((Projection.Back ) ):
					horisontalAxis = 1;
					normalScale[horisontalAxis] = (-1);
					verticalAxis = 2;
					normalAxis = 0;
					normalScale[normalAxis] = (-1);
					break;
				
				case ((Projection.Top ) ):
					normalScale[verticalAxis] = (-1);
					normalScale[normalAxis] = (-1);
					break;
				
				case ((Projection.Bottom ) ):
					horisontalAxis = 0;
					verticalAxis = 2;
					normalAxis = 1;
					normalScale[horisontalAxis] = (-1);
					break;
			}
			int nViews = visibleGrid.Length;

            for (int iView = 0; iView < nViews; ++iView)
            {
                if (visibleGrid[iView])
                {
                    if (ViewPanel.libType == GraphicsLibrary.OpenGL ||
                        ViewPanel.libType == GraphicsLibrary.NeHe || ViewPanel.libType == GraphicsLibrary.OpenTK)
                        view.GLDrawingMethods.PushMatrix(); // always restores orig. proj.
                    if (absoluteSize)
                        view.SetGrid(iView, horisontalAxis, verticalAxis, normalAxis,
                                     normalScale);
                    else
                        view.SetGrid(iView, horisontalAxis, verticalAxis, normalAxis,
                                     normalScale, gridCentre, groundLevel);
                    DisplayGrid(horisontalAxis, verticalAxis);
                    if (ViewPanel.libType == GraphicsLibrary.OpenGL ||
                        ViewPanel.libType == GraphicsLibrary.NeHe || ViewPanel.libType == GraphicsLibrary.OpenTK)
                        view.GLDrawingMethods.PopMatrix();
                }
            }
        }
		
		/// <summary>
		/// Determines if two grids are the same.
		/// </summary>
		/// <param name="other">The other grid.</param>
		/// <returns>True if the two are identical.</returns>
		public bool Equals(Grid other)
		{
			bool same = SameValues(colour, other.colour) && (gridSize == other.gridSize) &&
						(gridLineInterval == other.gridLineInterval) && 
						(groundLevel == other.groundLevel) && 
						(autoSize == other.autoSize) && absoluteSize == other.absoluteSize;
			same = same && SameValues(gridCentre, other.gridCentre);
			for (int iTmp = 0; iTmp < visibleGrid.Length; ++iTmp)
				same = same && visibleGrid[iTmp] == other.visibleGrid[iTmp]; 			

			return same;
		}		

		/// <summary>
		/// Compares two arrays element by element.
		/// </summary>
		private static bool SameValues<T>(T[] a, T[] b)
		{
			if (a == b)
				return true;
			if (a == null || b == null || a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; ++i)
				if (!a[i].Equals(b[i]))
					return false;
			return true;
		}

		/// <summary>
		/// Gets the grid centre position.
		/// </summary>
		/// <returns>An array of doubles containing the position vector.</returns>
		public double[] GetCentre()
		{
			return gridCentre;
		}
		
		/// <summary>
		/// Gets the colour used for drawing the grid lines.
		/// </summary>
		/// <returns>An float[3] array containing RGB components.</returns>
		public float[] GetColour()
		{
			return colour;
		}
		
		/// <summary>
		/// Gets the ground level setting.  This indicates the level of
		/// the plane onto which the grid is to be drawn.
		/// </summary>
		/// <returns>A double value of the ground level.</returns>
		public double GetGround()
		{
			return groundLevel;
		}
		
		/// <summary>
		/// Gets the grid line interval.
		/// </summary>
		/// <returns>An integer value of the interval between grid lines.</returns>
		public int GetLineInterval()
		{
			return gridLineInterval;
		}
		
		/// <summary>
		/// Gets the extent of the grid from the central lines.
		/// </summary>
		/// <returns>An integer value for the number of grid points from the central
		/// point along a horisontal or vertical line.</returns>
		public int GetSize()
		{
			return gridSize;
		}
		
		/// <summary>
		/// Determines if the grid is to be set to be auto sized.
		/// </summary>
		/// <returns>True for auto sizing, false for user setting.</returns>
		public bool IsAutoSize()
		{
			return this.autoSize;
		}
		
		/// <summary>
		/// Determines whether the specified background is visible.
		/// </summary>
		/// <param name="background">The background.</param>
		/// <returns>True if the grid is to be drawn.  This is a wrapper for a check
		/// visibility array.</returns>
		public bool IsVisible(Projection background)
		{
			return visibleGrid[(int)background];
		}
		
		/// <summary>
		/// Sets the grid centre position.
		/// </summary>
		/// <param name="gridCentre">The grid centre.
		/// </param>
		public void SetCentre(double[] gridCentre)
		{
			this.gridCentre = gridCentre;
		}
		
		/// <summary>
		/// Sets the grid display colour.
		/// </summary>
		/// <param name="colour">A float[3] array containing the RGB colour components.</param>
		public void SetColour(float[] colour)
		{
			this.colour = colour;
		}
		
		/// <summary>
		/// Sets the grid plane.
		/// </summary>
		/// <param name="drawingExtent">The drawing extent.</param>
		/// <param name="drawingCentre">The drawing centre.</param>
		public void SetGridPlane(double drawingExtent, double[] drawingCentre)
		{							
			gridSize = (int)(drawingExtent * 1.25);
			if (gridSize < 2)
				gridSize = 2;
			gridLineInterval = gridSize / 20;
			if (gridLineInterval < 1)
				gridLineInterval = 1;
								
			groundLevel = -gridSize / 2.0; // this corresponds to the extent of the grid
			gridCentre = drawingCentre;		
		}
		
		/// <summary>
		/// Sets the ground level.
		/// </summary>
		/// <param name="groundLevel">The ground level.</param>
		public void SetGround(double groundLevel)
		{
			this.groundLevel = groundLevel;
		}
		
		/// <summary>
		/// Sets the size of the grid.
		/// </summary>
		/// <param name="gridSize">Size of the grid.</param>
		/// <param name="gridLineInterval">Grid line interval.</param>
		public void SetSize(int gridSize, int gridLineInterval)
		{
			this.gridSize = gridSize;
			this.gridLineInterval = gridLineInterval;
		}
		
		/// <summary>
		/// Sets the auto size factor.
		/// </summary>
		/// <param name="autoSize">If set to <c>true</c> [auto size].</param>
		public void SetSize(bool autoSize)
		{
			this.autoSize = autoSize;
		}
		
		/// <summary>
		/// Sets the grid visibility.
		/// </summary>
		/// <param name="background">The background.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public void SetVisible(Projection background, bool visible)
		{
			visibleGrid[(int)background] = visible;
		}
		
		/// <summary>
		/// Draws a single grid.
		/// </summary>
		/// <param name="horisontalAxis">Horisontal axis.</param>
		/// <param name="verticalAxis">Vertical axis.</param>
		private void DisplayGrid(int horisontalAxis, int verticalAxis)
		{
			double extent = this.gridSize / 2.0;	// this corresponds to the extent of the grid
			double interval = gridLineInterval;
			if (absoluteSize) 
			{
				extent = 1.0;
				interval = 0.1;
			}
			Line line = new Line();
            line.Vp = this.Vp;  
			line.Colour = this.colour;
						
			double[] beginPoint = new double[3], endPoint = new double[3];
			for (double i = 0.0; i <= extent; i += interval)
			{
				beginPoint[horisontalAxis] = i;
				beginPoint[verticalAxis] = -extent;
				endPoint[horisontalAxis] = i;
				endPoint[verticalAxis] = extent;
				line.DrawLine(beginPoint, endPoint);
				beginPoint[horisontalAxis] = -i;
				beginPoint[verticalAxis] = -extent;
				endPoint[horisontalAxis] = -i;
				endPoint[verticalAxis] = extent;
				line.DrawLine(beginPoint, endPoint);
				beginPoint[verticalAxis] = i;
				beginPoint[horisontalAxis] = -extent;
				endPoint[verticalAxis] = i;
				endPoint[horisontalAxis] = extent;
				line.DrawLine(beginPoint, endPoint);
				beginPoint[verticalAxis] = -i;
				beginPoint[horisontalAxis] = -extent;
				endPoint[verticalAxis] = -i;
				endPoint[horisontalAxis] = extent;
				line.DrawLine(beginPoint, endPoint);
			}
		}		
		
		#region fields
		
		/// <summary>
		/// Grid display colour.
		/// </summary>
		private float[] colour;
		/// <summary>
		/// Grid size (from the middle lines.)
		/// </summary>
		private int gridSize;
		/// <summary>
		/// Distance between grid lines.
		/// </summary>
		private int gridLineInterval;
		/// <summary>
		/// Level of the ground plane.
		/// </summary>
		private double groundLevel;
		/// <summary>
		/// Point through which the grid planes cross.
		/// </summary>
		private double[] gridCentre;
		/// <summary>
		/// True if the grid is to be auto-sized, else false.
		/// </summary>
		private bool autoSize;
		/// <summary>
		/// True if the grid is to be visible on a particular projection back ground,
		/// else false.
		/// </summary>
		private bool[] visibleGrid;
		
        /// <summary>
        /// Whether grid measurements are absolute
        /// </summary>
        private bool absoluteSize;
		#endregion
	}
}
