/*
 * Draws small red, green and blue X, Y and Z axis markers for the current selection. Selected
 * images get axes in world space at their rotation centre, placed through the item's space and,
 * for 3D models, through its visualisation transform. Unless the view is drawing for animation,
 * selected vehicles get axes on the 2D overlay surface, placed by projecting their rotation centre
 * to the screen and sized by the vehicle. Drawing happens only with the OpenTK or Hybrid library;
 * other libraries draw nothing here.
 */
using SyvoLia.Baseclasses;

namespace PelviNor
{
   public class PivotPoint : ViewGraphics
   {
      public bool ShowAxis = true;
      public bool SelectedItemsOnly;
      public bool ShowCentreCube;

      Colour centreColour;
      /// <summary>
      /// One Line drawer is reused for every item; its Vp is reassigned before each use so it draws
      /// into the view passed to Display.
      /// </summary>
      Line lines;

      public PivotPoint()
         : base()
      {
         ID = ViewFeatures.Wait;
         centreColour = Colour.White;
         SelectedItemsOnly = true;
         lines = new Line();
      }

      public override void Display(ViewPanel view)
      {
         System.Collections.Generic.List<MovingObject> collection =
            view.DrawingModel.GetSelection().GetImages();
         object direction;

         for (int i = 0; i < collection.Count; i++)
         {
            MovingObject item = collection[i];
            
            if ((ShowCentreCube || ShowAxis) &&
               (ViewPanel.libType == GraphicsLibrary.OpenTK || ViewPanel.libType == GraphicsLibrary.Hybrid))
            {
               // Each image's transforms are pushed and popped around it, so one item's placement
               // never carries into the next.
               view.GLDrawingMethods.PushMatrix();
               // The rotation centre is computed once from the item and stored on it, so later
               // frames reuse it.
               if (item.RotationCentre == null)
                  item.RotationCentre = item.CalcCentre(true);
               view.ApplyLocalCoordinates(item.GetSpace(), true, 1, null, out direction);
               if (item.Contains3DModel)
               {
                  ItemVisualisationModel model = item.VisualisationModel;
                  // Applied after the item space, so the model's rotation, tilt, displacement and
                  // scale act inside the item's local frame.
                  view.ApplyLocalCoordinates(item.RotationCentre, model.RotationAngle, model.TiltAngle, model.Displacement, model.Scale);
               }

               view.GLDrawingMethods.Translate(item.RotationCentre.X, item.RotationCentre.Y, item.RotationCentre.Z);
                  
               if (ShowAxis)
               {
                  // The axes are unit vectors, so scaling by 10 makes each arm 10 units long in
                  // the local frame.
                  view.GLDrawingMethods.Scale(10, 10, 10);
                  lines.Vp = view;
                  lines.Display(Colour.Red.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.XAxis);
                  lines.Display(Colour.Green.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.YAxis);
                  lines.Display(Colour.Blue.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.ZAxis);
               }

               view.GLDrawingMethods.PopMatrix();
            }
         }

         if (!view.GLDrawingMethods.ForAnimation)
         {
            collection = view.DrawingModel.GetSelection().GetVehicles();
            for (int i = 0; i < collection.Count; i++)
            {
               MovingObject item = collection[i];
               if (ViewPanel.libType == GraphicsLibrary.OpenTK || ViewPanel.libType == GraphicsLibrary.Hybrid)
               {
                  // Vehicles are drawn in screen space: the rotation centre is projected to pixel
                  // coordinates, converted to overlay coordinates and used as the axis origin.
                  view.Load2DSurface();
                  // A vehicle without a rotation centre gets a default Coordinate, which is stored
                  // on the item.
                  if (item.RotationCentre == null)
                     item.RotationCentre = new Coordinate();
                  double X = item.RotationCentre.X, y = item.RotationCentre.Y, z = item.RotationCentre.Z;
                  var res = view.Project(X, y, z);
                  int x1 = res[0], y1 = res[1];
                  Coordinate c = view.ToOgl(x1, y1);
                  view.SetAxis((float)view.ViewFactor, (float)c.X, (float)c.Y, 0);
                  if (item.Contains3DModel)
                  {
                     ItemVisualisationModel model = item.VisualisationModel;
                     // Displacement is left out here, unlike for images, because the origin is
                     // already the projected rotation centre.
                     view.ApplyLocalCoordinates(item.RotationCentre, model.RotationAngle, model.TiltAngle, null, model.Scale);
                  }

                  if (item.Size == null)
                     view.GLDrawingMethods.Scale(10, 10, 10);
                  else
                  {
                     // Axis length follows the vehicle: a MaxDimension of 20 gives arms 5 units
                     // long. Vehicles without a Size use 10.
                     double factor = item.Size.MaxDimension / 4.0;
                     view.GLDrawingMethods.Scale(factor, factor, factor);
                  }

                  lines.Vp = view;
                  lines.Display(Colour.Red.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.XAxis);
                  lines.Display(Colour.Green.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.YAxis);
                  lines.Display(Colour.Blue.RGBa);
                  lines.DrawLine(VectorSpace.Origin, VectorSpace.ZAxis);
                  // The matrix is popped and the 3D projection restored after every vehicle, so
                  // the next vehicle and later 3D drawing start from the 3D world state.
                  view.GLDrawingMethods.PopMatrix();
                  view.Load3DWorld();
               }
            }
         }
      }
   }
}
