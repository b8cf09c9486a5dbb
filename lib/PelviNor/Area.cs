/*
 * Draws a rubber-band rectangle for a mouse drag: SetPosition pins all four corners at the pressed
 * point, SetExtent stretches them by the drag distance, and Display outlines them flat over the
 * panel where the drag began.
 */
using SyvoLia.Baseclasses;
using PelviNor;

namespace PelviNor
{
	public class Area  : ViewGraphics
	{
		double[][] def;   //4x3 array for coordinates in 3D co-ords
		float[] colour;
		ViewPanel active;
		
		public Area()
		{
		}
		public override void Display(ViewPanel view)
		{
			// Only the panel recorded by SetPosition draws the box, and hiding the area clears
			// that panel, so nothing is drawn then.
			if(view == active)
			{
				view.Load2DSurface();			// 2D Orthograhpic
				Vp.ResetView();
				Line l=new Line();
				l.Colour=colour;
				l.Vp=Vp;
				l.Init();
				
				l.DrawLine(def[0],def[1]);
				l.DrawLine(def[1],def[2]);
				l.DrawLine(def[2],def[3]);
				l.DrawLine(def[3],def[0]);
					
				
				if(ViewPanel.libType==GraphicsLibrary.OpenTK || ViewPanel.libType==GraphicsLibrary.OpenGL)
				{
					view.Load3DWorld();		// 3D Perspective
				}
			}
		}
		public void SetColour(float[] colour)
		{
			this.colour=colour;
		}
		/// <summary>
		/// Corner 0 stays fixed; with corner 0 at (2,3) and a drag offset of (1,-0.5), corners 1 to
		/// 3 become (3,3), (3,2.5) and (2,2.5).
		/// </summary>
		public void SetExtent(int winX,int winY, ViewPanel view)
		{
			double[] onScreen=new double[3];
			onScreen=view.ToOglDistance(winX,winY);
			double x=def[0][0]+onScreen[0];
			double y=def[0][1]+onScreen[1];
			def[1][0]=x;
			def[2][0]=x;
			def[2][1]=y;
			def[3][1]=y;
		}
		public void SetPosition(int winX,int winY,ViewPanel view)
		{
			Coordinate screenPoint=new Coordinate();
			screenPoint=view.ToOgl(winX,winY);
			def=new double[4][];
			def[0]=new double[]{screenPoint.X,screenPoint.Y,-1.0};
			def[1]=new double[]{screenPoint.X,screenPoint.Y,-1.0};
			def[2]=new double[]{screenPoint.X,screenPoint.Y,-1.0};
			def[3]=new double[]{screenPoint.X,screenPoint.Y,-1.0};
			
			active=view;
			
			this.SetVisible(true);			
		}
	
		public override void SetVisible(bool activate) 
		{
			base.SetVisible (activate);
			if(!IsVisible()) active=null;
		}
	}	
}
