/*
 * Draws a small crosshair marker on the 2D overlay: four unit arms from the origin along plus and
 * minus X and Y, placed and scaled through lcs. It draws only in the view that last received
 * SetPosition. Hiding the marker clears that view, so nothing is drawn until SetPosition is called
 * again.
 */
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using OpenTK.Graphics.OpenGL;
using SlimDX.Direct3D9;
using SlimDX;
using SlimDX.Windows;

namespace PelviNor
{
   public class Snap : ViewGraphics
   {
      private double[][] def;
      private float[] colour;
      private ViewPanel active;
      /// <summary>
      /// Size in pixels. When positive, SetPosition turns it into a fraction of the window height;
      /// zero keeps the scale given to the constructor.
      /// </summary>
      private int fixedSize;

      public Snap(double scale)
         : base()
      {
         lcs = new double[3];
         lcs[2] = scale;
         ID = ViewFeatures.Ruler;
         Define();
      }


      private void Define()
      {
         def = new double[5][];
         def[0] = VectorSpace.Origin;
         def[1] = VectorSpace.XAxis;
         def[2] = VectorSpace.YAxis;
         def[3] = math.Neg(VectorSpace.XAxis);
         def[4] = math.Neg(VectorSpace.YAxis);
      }


      public override void Display(ViewPanel view)
      {
         if (view == active)
         {
            // prevent intermixing of multiple drawn ruler mondes
            if (ViewPanel.libType == GraphicsLibrary.SlimDX)
               view.RefreshBuffers(false);

            view.Load2DSurface();
            view.SetSnap(lcs);

            Line axis = new Line();
            axis.Colour = colour;
            axis.Vp = Vp;
            axis.Init();
            axis.DrawLine(def[0], def[1]);
            axis.DrawLine(def[0], def[2]);
            axis.DrawLine(def[0], def[3]);
            axis.DrawLine(def[0], def[4]);

            if (ViewPanel.libType == GraphicsLibrary.OpenTK || ViewPanel.libType == GraphicsLibrary.Hybrid)
            {
               view.GLDrawingMethods.PopMatrix();
               view.Load3DWorld();
            }
         }
      }


      public float[] GetColour()
      {
         return colour;
      }


      public void SetColour(float[] colour)
      {
         this.colour = colour;
      }


      public void SetPosition(double oglX, double oglY, ViewPanel view)
      {
         lcs[0] = oglX;
         lcs[1] = oglY;
         active = view;
         SetVisible(true);
         if (fixedSize > 0)
            lcs[2] = ((double)fixedSize) / view.WinSize.Height;
      }

      public void SetSize(int size)
      {
         fixedSize = size;
      }

      /// <summary>Sizes the marker as a fraction of the window height, as the constructor does.</summary>
      public void SetRelativeSize(double scale)
      {
         fixedSize = 0;
         lcs[2] = scale;
      }

      /// <summary>The size in pixels, or the fraction of the window height when relative.</summary>
      public double GetSize()
      {
         return IsRelative() ? lcs[2] : fixedSize;
      }

      public bool IsRelative()
      {
         return fixedSize <= 0;
      }

      public override void SetVisible(bool activate)
      {
         base.SetVisible(activate);
         if (!IsVisible())
            active = null;
      }
   }
}
