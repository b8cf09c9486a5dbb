/*
 * Draws tunnel sections by handing their path graph to a wrapped display graphics object, usually
 * an extrusion. Before drawing, it can push an override colour into that object. When face-profile
 * sizing is on, it temporarily scales the extrusion to the section's face profile and resets the
 * scale to -1 afterwards, because the same object is shared by every section. When the view draws
 * into buffer objects, the first draw of a section is recorded into the section's own drawing
 * cache and later draws replay that cache. A partial variant first clips the path to a distance
 * range.
 */
using System;
using System.Drawing;
using SyvoLia.Baseclasses;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace PelviNor
{
   [Serializable]
   public class SectionGraphics : Graphics, ISerializable, IOwnedDataSerializable
   {
      /// <summary>
      /// The shared drawer that every displayed section goes through; its colour and size overrides
      /// are set per call.
      /// </summary>
      private DisplayGraphics drawingObject;
      private float[] colour2;
      /// <summary>
      /// When this is set, colour is kept null and GetColour hands out a new Colour each time
      /// instead of a fixed array.
      /// </summary>
      private bool randomColour;
      public bool EnableDelegatedDrawing;


      protected SectionGraphics() : base()
      {
      }


      public SectionGraphics(DisplayGraphics graphics)
      {
         SetGraphics(graphics);
      }


      public SectionGraphics(DisplayGraphics graphics, float[] colour)
         : this(graphics)
      {
         SetColour(colour);
      }


      public SectionGraphics(DisplayGraphics graphics, bool randomColour)
         : this(graphics)
      {
         SetColour(randomColour);
      }


      private float[] colour
      {
         get
         {
            return colour2;
         }
         set
         {
            colour2 = value;
         }
      }


      protected SectionGraphics(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         int sgversion = info.GetInt32("secgrVersion");
         if (sgversion == 1)
         {
            drawingObject = (DisplayGraphics)info.GetValue("secgrDrawObject", typeof(DisplayGraphics));
            // Only an exact Extrusion is replaced by a HorisontalExtrusion built from it;
            // subclasses of Extrusion are kept as read.
            if (drawingObject.GetType() == typeof(Extrusion))
            {
               drawingObject = (new HorisontalExtrusion((Extrusion)drawingObject));
            }
            colour = (float[])info.GetValue("secgrColour", typeof(float[]));
            randomColour = (bool)info.GetValue("secgrRandomised", typeof(bool));
         }
         else
            throw new Exception("Not supported version for section graphics class!");
      }

      [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("secgrVersion", 1); // can be incremented in future 
         info.AddValue("secgrDrawObject", drawingObject);
         info.AddValue("secgrColour", colour);
         info.AddValue("secgrRandomised", randomColour);
      }


      public override void SerializeOwnedData(SerializationWriter writer, object context)
      {
         base.SerializeOwnedData(writer, context);
         // Written first so that DeserializeOwnedData reads the fields in the same order: version,
         // drawer, colour, random flag.
         writer.WriteOptimized((short)1); // equivalent of format version
         writer.WriteObject(drawingObject);
         writer.Write(colour);
         writer.Write(randomColour);
      }

      public override void DeserializeOwnedData(SerializationReader reader, object context)
      {
         base.DeserializeOwnedData(reader, context);
         // The version is read to stay aligned with the stream, but its value is not checked.
         reader.ReadOptimizedInt16();
         drawingObject = (DisplayGraphics)reader.ReadObject();
         colour = reader.ReadSingleArray();
         randomColour = reader.ReadBoolean();
      }

      public DrawingGraphics CreateGraphics(bool solidFaces)
      {
         DrawingGraphics DG = null;
         return DG;
      }

      public override DrawingGraphics GetContext()
      {
         return GetGraphics();
      }


      public void Display(Section element, double start, double stop)
      {
         if (element.Visible)
         {
            // A null colour leaves whatever colour the drawer already has.
            if (colour != null)
               drawingObject.Colour = colour;
            drawingObject.Init();
            bool overrideWidth = false;
            if (AdvancedFeatures.EnableSectionWidth)
            {
               // GetFace returns an empty size unless the drawer is an Extrusion, so the casts
               // below only run on an Extrusion.
               SizeF overriden = GetFace(element);
               if (!overriden.IsEmpty)
               {
                  ((Extrusion)drawingObject).WidthOverride = overriden.Width;
                  ((Extrusion)drawingObject).HeightOverride = overriden.Height;
                  overrideWidth = true;
               }
            }

            // Only the part of the path lying between the distances start and stop is drawn; see
            // Subset.
            GraphList dataForDrawing = Subset(element.GetGraph(), start, stop);
            DrawingPrimitives dp = drawingObject.Vp.GLDrawingMethods;
            // When drawing to buffer objects, the first call records into the section's cache by
            // pointing TempBuffer at it. Clearing TempBuffer afterwards sends later drawing back
            // to the normal target.
            if (dp.Optimized == DrawingPrimitives.Optimization.BufferObjects && dp.DrawingToBuffer)
            {
               OpenTKDrawingPrimitives dp2 = (OpenTKDrawingPrimitives)dp;
               // cache the drawing buffers in the section element
               if (element.DrawingCache == null)
                  element.DrawingCache = new DrawingBuffer();
               dp2.ApplyBlending = drawingObject.Blend;
               // Once filled, the cache is replayed as is, so the clipped range recorded the first
               // time stays until the cache is emptied.
               if (element.DrawingCache.IsEmpty())
               {
                  dp2.TempBuffer = element.DrawingCache;
                  drawingObject.Display(dataForDrawing);
                  dp2.TempBuffer = null;
                  // The cache remembers whether it holds blended or textured surfaces, taken from
                  // the drawer state at recording time.
                  element.DrawingCache.TranslucentSurfaces = drawingObject.Blend;
                  element.DrawingCache.TexturedSurfaces = dp2.ApplyTexture;
               }
               else
                  dp2.DrawLists(element.DrawingCache);
            }
            else
               drawingObject.Display(dataForDrawing);

            // Reset to -1 so the next section drawn with the same drawer is not scaled by this
            // section's profile.
            if (overrideWidth)
            {
               ((Extrusion)drawingObject).WidthOverride = -1;
               ((Extrusion)drawingObject).HeightOverride = -1;
            }
         }
      }

      public override void Display(SceneElement element)
      {
         if (element.Visible)
         {
            if (EnableDelegatedDrawing && element is SegmentedSection && ((SegmentedSection)element).IsSegmented())
            {
               var list = ((SegmentedSection)element).GetSegments();
               for (int i = 0; i < list.Count; i++)
               {
                  var subsection = list[i];
               }
            }
            else
            {
               if (colour != null)
                  drawingObject.Colour = colour;
               drawingObject.Init();
               FaceProfile profile = null;
               // The profile lookup needs all four conditions; in any other case the section is
               // drawn at the drawer's own size.
               if (AdvancedFeatures.EnableSectionWidth)
                  if (Section.DrawUsingFaceProfileWidth)
                     if (drawingObject is Extrusion)
                        if (element is SectionData)
                           profile = SyvoLia.Baseclasses.ModelDataHolder.DefinedFaceProfiles.FindProfile(((SectionData)element).FaceProfileGuid);

               // overrideWidth records that the overrides must be reset after drawing. For
               // example, a profile 4 wide and 3 high over a cross-section 2 wide and 1.5 high
               // gives overrides of 2 and 2.
               bool overrideWidth = profile != null;
               if (profile != null)
               {
                  // section graphics expands faces into lines, so get the face profile into length units
                  Face face = new Face(((Extrusion)drawingObject).GetCrossSection());
                  ((Extrusion)drawingObject).WidthOverride = profile.Width / face.Width;
                  ((Extrusion)drawingObject).HeightOverride = profile.Height / face.Height;
               }

               // The cast requires the element to be a Section; any other SceneElement throws
               // here.
               GraphList dataForDrawing = ((Section)element).GetGraph();
               DrawingPrimitives dp = drawingObject.Vp.GLDrawingMethods;
               // Same cache handling as in the partial Display: record on the first draw and
               // replay afterwards.
               if (dp.Optimized == DrawingPrimitives.Optimization.BufferObjects && dp.DrawingToBuffer)
               {
                  OpenTKDrawingPrimitives dp2 = (OpenTKDrawingPrimitives)dp;
                  if (element.DrawingCache == null)
                     element.DrawingCache = new DrawingBuffer();
                  dp2.ApplyBlending = drawingObject.Blend;
                  if (element.DrawingCache.IsEmpty())
                  {
                     dp2.TempBuffer = element.DrawingCache;
                     drawingObject.Display(dataForDrawing);
                     dp2.TempBuffer = null;
                     element.DrawingCache.TranslucentSurfaces = drawingObject.Blend;
                     element.DrawingCache.TexturedSurfaces = dp2.ApplyTexture;
                  }
                  else
                     dp2.DrawLists(element.DrawingCache);
               }
               else
                  drawingObject.Display(dataForDrawing);

               if (overrideWidth)
               {
                  ((Extrusion)drawingObject).WidthOverride = -1;
                  ((Extrusion)drawingObject).HeightOverride = -1;
               }
            }
         }
      }

      /// <summary>
      /// Walks the edges in list order, keeping in passed the path length already covered, and
      /// copies the parts lying between start and stop as new vertices and edges. Edges wholly
      /// before start only add to passed, and the loop ends at the first edge reached with passed
      /// at or past stop. Example with two edges of length 10, start 5 and stop 15: the first edge
      /// is cut at 5/10 of its length and kept to its end, and passed becomes 10. The second edge
      /// reuses that end vertex and is cut at (15-10)/10, giving vertex, edge, vertex, edge,
      /// vertex.
      /// </summary>
      private GraphList Subset(GraphList set, double start, double stop)
      {
         GraphList result = new GraphList();
         VectorTransforms vt = VectorSpace.LinearAlgebra();
         int size = set.Count;
         // find the sorted sequence
         Vertex left = null;
         Vertex right = null;
         double passed = 0;
         for (int i = 0; i < size; i++)
         {
            Graph current = set[i];
            // scan for the edges
            if (current is Edge)
            {
               Edge e = (Edge)current;
               // check the order and assign vertices of the edge accordingly
               if (set.IndexOf(e.Begin) < set.IndexOf(e.End))
               {
                  left = e.Begin;
                  right = e.End;
               }
               else
               {
                  left = e.End;
                  right = e.Begin;
               }

               // edge situation - begin point of the edge
               if (passed < start)
               {
                  double clength = e.Length;
                  // When this holds, clength is positive, so the divisions by clength below never
                  // divide by zero.
                  if (passed + clength > start) // edge crosses the range
                  {
                     // determine the new begin vertex
                     double[] cdiff = vt.Sub(right.Coord, left.Coord); // vector of the current edge
                     double gdiff = start - passed; // fraction of the whole path size that is applied in this section
                     double[] rdiff = vt.Mul(cdiff, gdiff / clength); // real difference is scaled version of the fraction
                     Vertex b = new Vertex(vt.AddVectors(left.Coord, rdiff));
                     Vertex rightVertex = null;
                     // determine the new end if possible
                     if (passed + clength <= stop)
                        rightVertex = new Vertex(right.Coord);
                     else
                     {
                        double gdiffE = stop - passed;
                        double[] rdiffE = vt.Mul(cdiff, gdiffE / clength);
                        rightVertex = new Vertex(vt.AddVectors(left.Coord, rdiffE));
                     }
                     // build the edge
                     Edge n = new Edge(b, rightVertex);
                     // The clipped edge copies the source edge's handle, layer, section and
                     // visibility, so layer visibility checks treat it like the source edge.
                     n.Handle = e.Handle;
                     n.Layer = e.Layer;
                     n.Section = e.Section;
                     n.SetVisible(e.IsVisible());
                     // connect
                     b.Connections.Add(n);
                     rightVertex.Connections.Add(n);
                     // add elements
                     result.Add(b);
                     result.Add(n);
                     result.Add(rightVertex);
                  }
                  // advance the range
                  passed += clength;
               }
               // inside the edge situations
               else if (passed < stop)
               {
                  double clength = e.Length;
                  Vertex leftVertex = new Vertex(left.Coord);
                  // check if subsection wasnt started yet
                  if (result.Count > 0)
                     if (((Vertex)result[result.Count - 1]).Coord.Equals(leftVertex.Coord))
                        leftVertex = (Vertex)result[result.Count - 1]; 
                  Vertex rightVertex = null;
                  // check if i need to partialy use the last segment
                  if (passed + clength <= stop)
                     rightVertex = new Vertex(right.Coord);
                  else
                  {
                     double[] cdiff = vt.Sub(right.Coord, left.Coord);
                     double gdiff = stop - passed;
                     double[] rdiff = vt.Mul(cdiff, gdiff / clength);
                     rightVertex = new Vertex(vt.AddVectors(left.Coord, rdiff));
                  }
                  // build the edge
                  Edge n = new Edge(leftVertex, rightVertex);
                  n.Handle = e.Handle;
                  n.Layer = e.Layer;
                  n.Section = e.Section;
                  n.SetVisible(e.IsVisible());
                  // connect
                  leftVertex.Connections.Add(n);
                  rightVertex.Connections.Add(n);
                  // add elements
                  if (!result.Contains(leftVertex))
                     result.Add(leftVertex);
                  result.Add(n);
                  result.Add(rightVertex);
                  // advance the range
                  passed += clength;
               }
               else i = size;
            }
         }
         return result;
      }

      /// <summary>
      /// Returns the ratio of the section's face profile to the drawer's cross-section as width and
      /// height factors. It returns SizeF.Empty when any condition fails or when the profile is no
      /// longer defined.
      /// </summary>
      private SizeF GetFace(Section section)
      {
         if (Section.DrawUsingFaceProfileWidth)
            if (drawingObject is Extrusion)
               if (section is SectionData)
               {
                  var profile = ModelDataHolder.DefinedFaceProfiles.FindProfile(((SectionData)section).FaceProfileGuid);
                  if (profile != null) // may be removed from profiles without checking the dependent
                  {
                     Face face = new Face(((Extrusion)drawingObject).GetCrossSection());
                     double fWidth = profile.Width / face.Width;
                     double fHeight = profile.Height / face.Height;
                     return new SizeF((float)fWidth, (float)fHeight);
                  }
               }
         return SizeF.Empty;
      }

      /// <summary>
      /// With randomColour set, each call returns the RGBa of a newly made Colour rather than a
      /// stored array.
      /// </summary>
      public virtual float[] GetColour()
      {
         return randomColour ? new Colour().RGBa : colour;
      }

      public DisplayGraphics GetGraphics()
      {
         return drawingObject;
      }

      public virtual void SetColour(float[] colour)
      {
         this.colour = colour;
         randomColour = false;
      }


      public virtual void SetColour(bool randomColour)
      {
         this.randomColour = randomColour;
         // Colour is cleared so that Display leaves the drawer's own colour alone.
         this.colour = null;
      }


      public void SetGraphics(DisplayGraphics graphics)
      {
         this.drawingObject = graphics;
         Invalidate();
      }


      public override Graphics InstanceOf()
      {
         // The copy takes its colour from GetColour, so it becomes a fixed-colour instance even
         // when this one uses randomColour.
         SectionGraphics instance = (SectionGraphics)base.InstanceOf();
         instance.SetColour(GetColour());
         return instance;
      }

      public override void Invalidate()
      {
         base.Invalidate();
      }
   }
}
