/*
 * Draws a vertical progress bar next to each visible moving object whose Progress is not negative.
 * Each object's position is projected to the screen, the bar is drawn on the 2D overlay at that
 * point, and the projection is switched back to 3D before the next object. The bar is an outline
 * rectangle with a filled Solid face whose height follows Progress.
 */
using System;
using SyvoLia.Baseclasses;

namespace PelviNor
{
   [Serializable]
   public class Stack : ViewGraphics
   {
      private double[][] def;
      private Solid faces;
      private int fixedSize;
      /// <summary>
      /// When positive, Height reports this value instead of lcs[2]; SetFixedSize clears it.
      /// </summary>
      private double relativeSize;
      /// <summary>
      /// Offset applied after scaling, so it moves the bar right by 0.2 of its height.
      /// </summary>
      private double[] displacement = new double[] { 0.2, 0 };


      public Stack(double height)
         : base()
      {
         ID = ViewFeatures.WaitPHID;
         lcs = new double[3];
         lcs[2] = height;
         faces = new Solid();
         Define();
      }


      private void Define()
      {
         def = new double[4][];
         // A rectangle 0.2 wide and 1 high, centred on x and standing on y = 0.
         def[0] = new double[] { -0.1, 0, 0 };
         def[1] = new double[] { +0.1, 0, 0 };
         def[2] = new double[] { +0.1, 1, 0 };
         def[3] = new double[] { -0.1, 1, 0 };
      }


      public override void Display(ViewPanel view)
      {
         faces.Vp = view;
         // find all elements that are visible
         System.Collections.Generic.List<MovingObject> collection = view.DrawingModel.GetObjects();
         for (int i = 0, size = collection.Count; i < size; i++)
         {
            MovingObject item = collection[i];
            Vertex position = item.GetSpace().GetPosition();
            // do the outer split in order to get rid of unnecesary callbacks
            if (item.Visible && position != null && position.IsEnabled() && item.Progress >= 0)
            {
               // convert the logical coordinates to the device
               double X = position.Coord[0], y = position.Coord[1], z = position.Coord[2];
               int[] res = view.Project(X, y, z);
               int x1 = res[0], y1 = res[1];
               //real position in the 2D scene
               Coordinate c = view.ToOgl(x1, y1);
               // and display the element
               SetPosition(c.X, c.Y);
               // use the ortogonal 2D projection for this
               view.Load2DSurface();
               PaintMarker(item.Progress);
               // switch the projection back
               view.Load3DWorld();
            }
         }
      }


      public double Height()
      {
         return IsRelative() ? relativeSize : lcs[2];
      }


      public bool IsRelative()
      {
         return relativeSize > 0.0;
      }


      public void SetFixedSize(double height)
      {
         lcs[2] = height;
         relativeSize = 0;
      }


      public void SetRelativeSize(double height)
      {
         relativeSize = height;
      }

      private void PaintMarker(double fraction)
      {

         if (ViewPanel.libType == GraphicsLibrary.OpenTK || ViewPanel.libType == GraphicsLibrary.Hybrid)
         {

            faces.Vp.GLDrawingMethods.PushMatrix();
            // The identity matrix places the bar purely from lcs, independent of any transform
            // active before.
            faces.Vp.GLDrawingMethods.LoadIdentity();
            faces.Vp.GLDrawingMethods.Translate(lcs[0], lcs[1], 0);
            // lcs[2] is used directly: a height of 30 makes the bar 30 high and 6 wide, and shifts
            // it 6 to the right.
            faces.Vp.GLDrawingMethods.Scale(lcs[2], lcs[2], lcs[2]);
            faces.Vp.GLDrawingMethods.Translate(displacement[0], displacement[1], 0);
            faces.Init();
            // The outline is drawn before the vertical scale, so it always shows the full bar. The
            // fill is scaled by fraction, so 0.25 fills the bottom quarter of the outline.
            faces.DrawLineStrip(def);
            faces.Vp.GLDrawingMethods.Scale(1, fraction, 1); // scale whole stack to required size
            faces.DrawFace(def, VectorSpace.ZAxis);
            faces.Vp.GLDrawingMethods.PopMatrix();
         }
      }


      private void SetPosition(double oglX, double oglY)
      {
         lcs[0] = oglX;
         lcs[1] = oglY;
      }

      /// <summary>
      /// Colour of the bar, stored on the inner Solid.
      /// </summary>
      public float[] Colour
      {
         get
         {
            return faces.Colour;
         }
         set
         {
            faces.Colour = value;
         }
      }
   }
}
