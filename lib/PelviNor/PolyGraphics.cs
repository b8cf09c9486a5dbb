/*
 * Combines two display graphics into one. Edges of a graph list go to the first layer and vertices
 * to the second, so a path can be drawn with one style for its lines and another for its points.
 * Either layer may be null, which skips that kind of element. Both layers are saved and restored
 * through standard serialization under format version 1.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace PelviNor
{
   [Serializable]
   public class PolyGraphics : DisplayGraphics, ISerializable
   {
      DisplayGraphics layer1, layer2;

      public PolyGraphics(DisplayGraphics primary, DisplayGraphics secondary)
      {
         layer1 = primary;
         layer2 = secondary;
      }


      /// <summary>
      /// Only format version 1 is read; any other stored version throws, so a new version needs a
      /// new branch here.
      /// </summary>
      protected PolyGraphics(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         int pgversion = info.GetInt32("plgrVersion");
         if (pgversion == 1)
         {
            layer1 = (DisplayGraphics)info.GetValue("plLayer1", typeof(DisplayGraphics));
            layer2 = (DisplayGraphics)info.GetValue("plLayer2", typeof(DisplayGraphics));
         }
         else
            throw new Exception("Not supported version for polygraphics class!");
      }

      [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("plgrVersion", 1); // can be incremented in future 
         info.AddValue("plLayer1", layer1);
         info.AddValue("plLayer2", layer2);
      }


      public override void Display(GraphList section)
      {
         for (int i = 0, size = section.Count; i < size; i++)
            Display(section[i]);

      }


      public override void Display(Edge graph)
      {
         // Edges are skipped when their layer is hidden, but vertices below are drawn regardless
         // of layer visibility.
         if (layer1 != null)
            if (graph.Layer == null || graph.Layer.Visible)
            {
               // The layer gets this object's viewport before every call, since it draws into
               // whatever Vp it holds.
               layer1.Vp = Vp;
               layer1.Display(graph);
            }
      }


      public override void Display(Vertex graph)
      {
         if (layer2 != null)
         {
            layer2.Vp = Vp;
            layer2.Display(graph);
         }
      }


      public override void DrawList(GraphList list)
      {
         Display(list);
      }


      /// <summary>
      /// Equal only to another PolyGraphics whose two layers are equal pairwise.
      /// </summary>
      public override bool Equals(DisplayGraphics profile)
      {
         if (profile is PolyGraphics)
         {
            PolyGraphics subject = (PolyGraphics)profile;
            return (subject.layer1 == null ? layer1 == null : subject.layer1.Equals(layer1)) &&
                   (subject.layer2 == null ? layer2 == null : subject.layer2.Equals(layer2));
         }
         else
            return false;
      }


      /// <summary>
      /// The list is copied shallowly, so the graph elements themselves are shared with the input.
      /// </summary>
      public override GraphList GenerateList(GraphList section)
      {
         return section.CloneShallow();
      }

      public DisplayGraphics GetLayer2()
      {
         return layer2;
      }
   }
}
