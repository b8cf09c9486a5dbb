/*
 * Draws a small three-line orientation axis in a screen corner, placing it by anchor and then
 * drawing X, Y and Z from a shared origin, each in its own colour from SetColours, which must run
 * before Display.
 */
using System;

using SyvoLia.Baseclasses;

namespace PelviNor
{
	public class Axis : ViewGraphics
	{	
		double[][] def;
		float[][] colours;
		Line line;
		
		public Axis( double[] location, Int32 anchor)
		{
			lcs = location;			
			SetAnchor(anchor);
			Define();
			line=new Line();
		}
	
		void Define() //private
		{
			def = new double[4][];
			
			def[0]=VectorSpace.Origin;			
			def[1]=VectorSpace.XAxis;
			def[2]=VectorSpace.YAxis;
			def[3]=VectorSpace.ZAxis;
		}
	
		public override void Display(ViewPanel view)
		{
			view.Load2DSurface();			// 2D Orthograhpic

			// Position
			switch (anchor)
			{
				case 10:
					view.SetAxis((float)lcs[2], 0,0,0);	//SW
					break;
				// Anchor 11 shifts the axis left by the aspect ratio and down by one: with lcs
				// starting (0.2,0.2) and a ratio of 1.5, the offsets are -1.3 and -0.8.
				case 11:      
					float aspRatio=view.AspectRatio;
					view.SetAxis((float)lcs[2], (float)lcs[0]-aspRatio, (float)lcs[1]-1f, 0); // SE
					break;
				default:
					view.SetAxis((float)lcs[2], 0,0,0);
					break;
			}
			
			line.Vp=Vp;
			line.Init();
			
			DrawLine(def[0], def[1], colours[0]);				
			DrawLine(def[0], def[2], colours[1]);
			DrawLine(def[0], def[3], colours[2]);
			
			if(ViewPanel.libType==GraphicsLibrary.OpenTK || ViewPanel.libType==GraphicsLibrary.OpenGL)
			{
				view.GLDrawingMethods.PopMatrix();
				view.Load3DWorld();		// 3D Perspective 
			}
		}
		public void SetColours(float []x,float []y,float []z)
		{
			colours=new float[][]{x,y,z};
		}
		void DrawLine(double[] origin, double[] axis, float[] colour)
		{
			line.Display(colour);
			line.DrawLine(origin, axis);
		}
	}
}
