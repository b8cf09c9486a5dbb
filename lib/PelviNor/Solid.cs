/*
 * Draws faces as filled, lit surfaces and ignores edges and vertices. Besides drawing face by
 * face, it can pack faces into one interleaved float array for buffered drawing. No fields of its
 * own are serialized: it writes version 2 and accepts 1 or 2 when reading.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using SyvoLia.Baseclasses;
using Framework.Serialization;

using System.Runtime.Serialization;

namespace PelviNor
{
   [Serializable]
   public class Solid : DisplayGraphics, ISerializable
   {
      public Solid()
         : base()
      {
         Light = true;
      }


      protected Solid(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         int soversion = info.GetInt32("sldVersion");
         if (soversion != 1 && soversion != 2)
            throw new Exception("Not supported version for solid class!");
      }

      [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("sldVersion", 2); // can be incremented in future
      }


      public override void Display(GraphList faces)
      {
         for (int index = 0; index < faces.Count; index++)
            DrawFace((Face)faces[index]);
      }

      /// <summary>
      /// Packs three corners per face, 10 floats per corner: colour RGBA, normal X Y Z, then
      /// position X Y Z. Face i, corner j therefore starts at i*30 + j*10; for example, face 2,
      /// corner 1 starts at 70. Corners past the third are not included.
      /// </summary>
      public float[] GenerateDrawingCache(List<Face> faces)
      {
         int size = faces.Count;
         float[] result = new float[size * 3 * 10];
         for (int index = 0; index < size; index++)
         {
            Face f = faces[index];
            float[] color = f.Colour;
            // A missing or pure black face colour falls back to this solid's Colour; the face's
            // alpha is not part of that test.
            if (color == null || color[0] == 0 && color[1] == 0 && color[2] == 0)
               color = Colour;
            // A missing normal is computed from the first three corners and stored on the face, so
            // the face keeps it afterwards.
            if (f.Normal == null)
               f.Normal = math.Normal(f.GetCorner(0).ToArray(), f.GetCorner(1).ToArray(), f.GetCorner(2).ToArray());
            for (int i = 0; i < 3; i++)
            {
               Coordinate c = f.GetCorner(i);
               result[index * 30 + i * 10] = color[0];
               result[index * 30 + i * 10 + 1] = color[1];
               result[index * 30 + i * 10 + 2] = color[2];
               result[index * 30 + i * 10 + 3] = color[3];
               result[index * 30 + i * 10 + 4] = (float)f.Normal[0];
               result[index * 30 + i * 10 + 5] = (float)f.Normal[1];
               result[index * 30 + i * 10 + 6] = (float)f.Normal[2];
               result[index * 30 + i * 10 + 7] = (float)c.X;
               result[index * 30 + i * 10 + 8] = (float)c.Y;
               result[index * 30 + i * 10 + 9] = (float)c.Z;
            }
         }
         return result;
      }

      public override void Display(Edge e)
      {
      }


      public override void Display(Vertex v)
      {
      }


      public override bool Equals(DisplayGraphics profile)
      {
         // Any Solid counts as equal, whatever its colour or other inherited settings.
         return profile is Solid;
      }

      public override GraphList GenerateList(GraphList faces)
      {
         return faces.CloneShallow();
      }
   }
}
