/*
 * Implements the drawing primitives on OpenGL through OpenTK, with two paths for most shapes:
 * immediate-mode GL.Begin/GL.End calls, or, when Optimized is BufferObjects and DrawingToBuffer is
 * set, appending interleaved float vertex records to a triangle cache and a line cache.
 * ApplyColour stores the current colour in colourLastUsed in buffer mode, and each coloured cached
 * vertex gets a copy of it, so it must be called before any cached coloured primitive.
 * DrawVertexBufferObjects() turns each cache into an array once, uploads it into a temporary GL
 * buffer and draws it from there. Setting DrawingFromBuffer to false empties both caches.
 * TempBuffer copies a span of the caches into a DrawingBuffer, and DrawLists appends such spans
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
  /// <summary>
  ///   Provides an OpenGL implementation of the drawing routines.
  /// </summary>
  public class OpenTKDrawingPrimitives : DrawingPrimitives
  {
    /// <summary>
    /// Coloured triangle vertices take 10 floats each (RGBA, normal xyz, position xyz); textured
    /// quad vertices take 8 (u, v, normal xyz, position xyz). The strides in
    /// DrawVertexBufferObjects depend on this layout.
    /// </summary>
    private List<float> triangleCache = new List<float>();
    /// <summary>
    /// Each line vertex takes 7 floats: RGBA colour followed by position xyz.
    /// </summary>
    private List<float> lineCache = new List<float>();
    private bool drawingFromBuffer = false;
    /// <summary>
    /// These array snapshots are built once and reused. Anything appended to the lists afterwards
    /// is not drawn until DrawingFromBuffer is set to false, which sets them back to null.
    /// </summary>
    private float[] triangleCacheArray;
    private float[] lineCacheArray;
    /// <summary>
    /// Stays null until ApplyColour runs in buffer mode. List.AddRange rejects null, so cached
    /// coloured primitives need an earlier colour call.
    /// </summary>
    private float[] colourLastUsed;
    /// <summary>
    /// Holds the cache lengths recorded when the buffer was set, so that TempBuffer can later copy
    /// out only what was appended after that point.
    /// </summary>
    private DrawingBuffer tempBuffer;

    /// <summary>
    ///   Draw the specified points.
    /// </summary>
    public override void DrawPoints()
    {
      // No vertices are issued between Begin and End, so nothing is drawn here; the same holds for
      // the triangle strip, triangle fan and quad strip methods.
      GL.Begin(PrimitiveType.Points);
      GL.End();
    }

    /// <summary>
    ///   Draw the specified lines.
    /// </summary>
    public override void DrawLines(double[] point1, double[] point2)
    {
      // In buffer mode one segment adds two 7-float records, 14 floats in all, and positions are
      // narrowed from double to float by Cast.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        lineCache.AddRange(colourLastUsed);
        lineCache.AddRange(Cast(point1));
        lineCache.AddRange(colourLastUsed);
        lineCache.AddRange(Cast(point2));
      }
      else
      {
        // In immediate mode the vertices take the current GL colour, which ApplyColour last set
        // through GL.Color4.
        GL.Begin(PrimitiveType.Lines);
        GL.Vertex3(point1);
        GL.Vertex3(point2);
        GL.End();
      }
    }

    /// <summary>
    ///   Draw the specified strip of lines.
    /// </summary>
    public override void DrawLineStrip(double[][] points)
    {
      // Strips always go through immediate mode, even while recording, so they never enter the
      // line cache.
      GL.Begin(PrimitiveType.LineStrip);
      for (int i = 0; i < points.Length; i++)
      {
        GL.Vertex3(points[i]);
      }
      GL.End();
    }

    /// <summary>
    ///   Draw the specified loop of lines.
    /// </summary>
    public override void DrawLineLoop(double[][] points)
    {
      // The line cache holds only independent segment pairs, so the loop is split into segments.
      // For 4 points this gives 0-1, 1-2, 2-3 and the closing segment 3-0: 4 segments and 56
      // floats. A single point gives one zero-length segment from the point to itself.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        int t = points.Length - 1;
        for (int i = 0; i < t; i++)
        {
          lineCache.AddRange(colourLastUsed);
          lineCache.AddRange(Cast(points[i]));
          lineCache.AddRange(colourLastUsed);
          lineCache.AddRange(Cast(points[i + 1]));
        }
        lineCache.AddRange(colourLastUsed);
        lineCache.AddRange(Cast(points[points.Length - 1]));
        lineCache.AddRange(colourLastUsed);
        lineCache.AddRange(Cast(points[0]));
      }
      else
      {
        GL.Begin(PrimitiveType.LineLoop);
        for (int i = 0; i < points.Length; i++)
        {
          GL.Vertex3(points[i]);
        }
        GL.End();
      }
    }

    /// <summary>
    ///   Draw the specified triangle.
    /// </summary>
    public override void DrawTriangles(double[] point1, double[] point2, double[] point3, double[] normal)
    {
      // Each triangle becomes three 10-float records that share the one normal, 30 floats in all.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        triangleCache.AddRange(colourLastUsed);
        triangleCache.AddRange(Cast(normal));
        triangleCache.AddRange(Cast(point1));
        triangleCache.AddRange(colourLastUsed);
        triangleCache.AddRange(Cast(normal));
        triangleCache.AddRange(Cast(point2));
        triangleCache.AddRange(colourLastUsed);
        triangleCache.AddRange(Cast(normal));
        triangleCache.AddRange(Cast(point3));
      }
      else
      {
        // GL.Normal3 is called before the vertices, so one normal applies to all three of them.
        GL.Begin(PrimitiveType.Triangles);
        GL.Normal3(normal);
        GL.Vertex3(point1);
        GL.Vertex3(point2);
        GL.Vertex3(point3);
        GL.End();
      }
    }

    /// <summary>
    ///   Draw the specified strip of triangles.
    /// </summary>
    public override void DrawTriangleStrip()
    {
      GL.Begin(PrimitiveType.TriangleStrip);
      GL.End();
    }

    /// <summary>
    ///   Draw the specified fan of triangles.
    /// </summary>
    public override void DrawTriangleFan()
    {
      GL.Begin(PrimitiveType.TriangleFan);
      GL.End();
    }

    /// <summary>
    ///   Draw a quadrilateral.
    /// </summary>
    public override void DrawQuads(double[] point1, double[] point2, double[] point3, double[] point4, double[] normal)
    {
      // The quad is stored as the two triangles (1,2,3) and (1,3,4), because the cache is drawn as
      // plain triangles.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        // The texture coordinates repeat the texture once every WidthInMeter by HeightInMeter. For
        // example, Diff(point1, point2) = 11 with WidthInMeter 5.5 gives rx = 2. Textured records
        // have no colour: each is 8 floats (u, v, normal, position). point1 maps to (0,ry), point2
        // to (rx,ry), point3 to (rx,0) and point4 to (0,0).
        if (ApplyTexture)
        {
          VectorTransforms vectors = VectorSpace.LinearAlgebra();
          float rx = (float)vectors.Diff(point1, point2) / OpenTKTexture.WidthInMeter;
          float ry = (float)vectors.Diff(point1, point4) / OpenTKTexture.HeightInMeter;
          triangleCache.Add(0f);
          triangleCache.Add(ry);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point1));
          triangleCache.Add(rx);
          triangleCache.Add(ry);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point2));
          triangleCache.Add(rx);
          triangleCache.Add(0f);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point3));
          triangleCache.Add(0f);
          triangleCache.Add(ry);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point1));
          triangleCache.Add(rx);
          triangleCache.Add(0f);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point3));
          triangleCache.Add(0f);
          triangleCache.Add(0f);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point4));
        }
        else
        {
          // The untextured quad is the same two triangles with colour: six 10-float records, 60
          // floats.
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point1));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point2));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point3));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point1));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point3));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(point4));
        }
      }
      else
      {
        // Immediate mode uses a GL quad directly, with the same corner-to-coordinate mapping as
        // the cached path.
        if (ApplyTexture)
        {
          VectorTransforms vectors = VectorSpace.LinearAlgebra();
          float rx = (float)vectors.Diff(point1, point2) / OpenTKTexture.WidthInMeter;
          float ry = (float)vectors.Diff(point1, point4) / OpenTKTexture.HeightInMeter;
          GL.Begin(PrimitiveType.Quads);
          GL.Normal3(normal);
          GL.TexCoord2(0f, ry);
          GL.Vertex3(point1);
          GL.TexCoord2(rx, ry);
          GL.Vertex3(point2);
          GL.TexCoord2(rx, 0f);
          GL.Vertex3(point3);
          GL.TexCoord2(0f, 0f);
          GL.Vertex3(point4);
          GL.End();
        }
        else
        {
          GL.Begin(PrimitiveType.Quads);
          GL.Normal3(normal);
          GL.Vertex3(point1);
          GL.Vertex3(point2);
          GL.Vertex3(point3);
          GL.Vertex3(point4);
          GL.End();
        }
      }
    }

    /// <summary>
    ///   Draw the specified strip of quadrilaterals.
    /// </summary>
    public override void DrawQuadStrip()
    {
      GL.Begin(PrimitiveType.QuadStrip);
      GL.End();
    }

    /// <summary>
    ///   Draw the specified polygon.
    /// </summary>
    public override void DrawPolygon(double[][] points, double[] normal)
    {
      // The polygon is split into a fan around points[0], giving points.Length - 2 triangles. A
      // pentagon becomes (0,1,2), (0,2,3) and (0,3,4); fewer than three points add nothing.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        int n = points.Length - 2;
        for (int i = 0; i < n; i++)
        {
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(points[0]));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(points[i + 1]));
          triangleCache.AddRange(colourLastUsed);
          triangleCache.AddRange(Cast(normal));
          triangleCache.AddRange(Cast(points[i + 2]));
        }
      }
      else
      {
        GL.Begin(PrimitiveType.Polygon);
        GL.Normal3(normal);
        for (int i = 0; i < points.Length; i++)
        {
          GL.Vertex3(points[i]);
        }
        GL.End();
      }
    }

    /// <summary>
    ///   Draws the vertex buffer objects.
    /// </summary>
    public override void DrawVertexBufferObjects(float[] vertices, int drawingPrimitive)
    {
      // On each call a new buffer is generated, the array is uploaded, client-state pointers are
      // set as byte offsets into the bound buffer, the buffer is drawn and then deleted.
      try
      {
        ViewPanel.CheckError();
        uint[] buffers = new uint[2];
        GL.GenBuffers(2, buffers);
        GL.BindBuffer(BufferTarget.ArrayBuffer, buffers[0]); // vertex array
        GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * sizeof(float)), vertices,
                      BufferUsageHint.StaticDraw);
        ViewPanel.CheckError();
        int step;
        // The stride in floats must match the cache layout: 7 for lines, 8 for textured triangles,
        // 10 for coloured triangles. The vertex count is the array length divided by the stride,
        // so 60 floats / 10 = 6 vertices. Any other primitive value draws nothing, but the buffer
        // is still created and deleted.
        switch ((PrimitiveType)drawingPrimitive)
        {
          case PrimitiveType.Lines:
            step = 7;
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.EnableClientState(ArrayCap.ColorArray);
            GL.ColorPointer(4, ColorPointerType.Float, step * sizeof(float), (IntPtr)0);
            GL.VertexPointer(3, VertexPointerType.Float, step * sizeof(float), (IntPtr)(4 * sizeof(float)));
            GL.DrawArrays(PrimitiveType.Lines, 0, vertices.Length / step);
            GL.DisableClientState(ArrayCap.VertexArray);
            GL.DisableClientState(ArrayCap.ColorArray);
            break;

          case PrimitiveType.Triangles:
            if (ApplyTexture)
            {
              step = 8;
              GL.EnableClientState(ArrayCap.VertexArray);
              GL.EnableClientState(ArrayCap.NormalArray);
              GL.EnableClientState(ArrayCap.TextureCoordArray);
              GL.TexCoordPointer(2, TexCoordPointerType.Float, step * sizeof(float), (IntPtr)(0 * sizeof(float)));
              GL.NormalPointer(NormalPointerType.Float, step * sizeof(float), (IntPtr)(2 * sizeof(float)));
              GL.VertexPointer(3, VertexPointerType.Float, step * sizeof(float), (IntPtr)(5 * sizeof(float)));
              GL.DrawArrays(PrimitiveType.Triangles, 0, vertices.Length / step);
              GL.DisableClientState(ArrayCap.VertexArray);
              GL.DisableClientState(ArrayCap.NormalArray);
              GL.DisableClientState(ArrayCap.TextureCoordArray);
            }
            else
            {
              step = 10;
              GL.EnableClientState(ArrayCap.VertexArray);
              GL.EnableClientState(ArrayCap.NormalArray);
              GL.EnableClientState(ArrayCap.ColorArray);
              // step * 4 bytes equals step * sizeof(float), so the stride here is 40 bytes.
              GL.ColorPointer(4, ColorPointerType.Float, step * 4, (IntPtr)0);
              GL.NormalPointer(NormalPointerType.Float, step * 4, (IntPtr)(4 * sizeof(float)));
              GL.VertexPointer(3, VertexPointerType.Float, step * 4, (IntPtr)(7 * sizeof(float)));
              GL.DrawArrays(PrimitiveType.Triangles, 0, vertices.Length / step);
              GL.DisableClientState(ArrayCap.VertexArray);
              GL.DisableClientState(ArrayCap.NormalArray);
              GL.DisableClientState(ArrayCap.ColorArray);
            }
            break;
        }
        ViewPanel.CheckError();
        GL.DeleteBuffers(2, buffers);
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        ViewPanel.CheckError();
      }
      catch (AccessViolationException e)
      {
        Console.WriteLine("Warning: Drawing of the 3D view failed due to \"" + e.Message + "\".");
        Optimized = Optimization.ImmediateMode;
      }
      catch (Exception e)
      {
        Console.WriteLine("Warning: Drawing of the 3D view failed due to \"" + e.Message + "\".");
        Optimized = Optimization.ImmediateMode;
      }
    }

    /// <summary>
    /// Draws the vertex buffer objects.
    /// </summary>
    public override void DrawVertexBufferObjects()
    {
      // Triangles are drawn before lines. Each array snapshot is taken only on the first draw
      // after the caches were reset.
      if (triangleCache != null && triangleCache.Count > 0)
      {
        if (triangleCacheArray == null)
        {
          triangleCacheArray = triangleCache.ToArray();
        }
        Solid surface = new Solid();
        // Blending depends only on the alpha of the most recent colour, not on the colours stored
        // in the cache, and colourLastUsed must be non-null here.
        surface.Blend = colourLastUsed[3] < 1f;
        surface.Init();
        if (ApplyTexture)
        {
          // Textured records carry no colour array, so the last colour is passed to ApplyColour.
          // That call issues GL.Color4 only when buffer recording is no longer active; otherwise
          // it just stores the colour again.
          ApplyColour(colourLastUsed[0], colourLastUsed[1], colourLastUsed[2], colourLastUsed[3]);
        }
        DrawVertexBufferObjects(triangleCacheArray, (int)PrimitiveType.Triangles); 
        // Marks the cache as drawn from; setting this flag to false later clears both caches.
        DrawingFromBuffer = true;
      }
      if (lineCache != null && lineCache.Count > 0)
      {
        if (lineCacheArray == null)
        {
          lineCacheArray = lineCache.ToArray();
        }
        Line lines = new Line();
        lines.Init();
        DrawVertexBufferObjects(lineCacheArray, (int)PrimitiveType.Lines); 
        DrawingFromBuffer = true;
      }
    }

    /// <summary>
    /// Draws the vertex array objects.
    /// </summary>
    public void DrawVertexArrayObjects()
    {
      uint vao, vboVertices;
      GL.GenVertexArrays(1, out vao);
      GL.GenBuffers(1, out vboVertices);
      GL.BindVertexArray(vao);
      GL.BindBuffer(BufferTarget.ArrayBuffer, vboVertices);
      GL.BindVertexArray(0);
    }

    /// <summary>
    ///   Draw the specified lists.
    /// </summary>
    public void DrawLists(DrawingBuffer buffers)
    {
      // The saved spans must follow the cache layouts. If the snapshot arrays already exist, the
      // appended data appears only after DrawingFromBuffer is reset.
      if (buffers.Surfaces != null)
      {
        triangleCache.AddRange(buffers.Surfaces);
      }
      if (buffers.Lines != null)
      {
        lineCache.AddRange(buffers.Lines);
      }
    }

    /// <summary>
    ///   Applies a colour to the subsequent primitives.
    /// </summary>
    /// <param name="red">Red.</param>
    /// <param name="green">Green.</param>
    /// <param name="blue">Blue.</param>
    /// <param name="alpha">Alpha.</param>
    public override void ApplyColour(float red, float green, float blue, float alpha)
    {
      // In buffer mode each call creates a new array. Records already in the caches keep their own
      // values, because AddRange copies the floats into the list.
      if (Optimized == Optimization.BufferObjects && DrawingToBuffer)
      {
        colourLastUsed = new float[] { red, green, blue, alpha };
      }
      else
      {
        GL.Color4(red, green, blue, alpha);
      }
    }

    /// <summary>
    ///   Rotate the specified translation matrix.
    /// </summary>
    public override void Rotate(double angle, double x, double y, double z)
    {
      GL.Rotate(angle, x, y, z);
    }

    /// <summary>
    ///   Scale the specified translation matrix.
    /// </summary>
    public override void Scale(double x, double y, double z)
    {
      GL.Scale(x, y, z);
    }

    /// <summary>
    ///   Translate the specified translation matrix.
    /// </summary>
    public override void Translate(double x, double y, double z)
    {
      GL.Translate(x, y, z);
    }

    /// <summary>
    ///   Push the specified translation matrix.
    /// </summary>
    public override void PushMatrix()
    {
      GL.PushMatrix();
    }

    /// <summary>
    ///   Pop the specified translation matrix.
    /// </summary>
    public override void PopMatrix()
    {
      GL.PopMatrix();
    }

    /// <summary>
    /// Loads the identity.
    /// </summary>
    public override void LoadIdentity()
    {
      GL.LoadIdentity();
    }

    /// <summary>
    /// Converts a double vector into a float vector.
    /// </summary>
    private float[] Cast(double[] valueD)
    {
      // The output has the same length as the input, and the record sizes above assume 3-element
      // points and normals.
      int n = valueD.Length;
      float[] valueF = new float[n];
      for (int i = 0; i < n; i++)
      {
        valueF[i] = (float)valueD[i];
      }
      return valueF;
    }

    /// <summary>
    /// Converts a double vector into a float vector.
    /// </summary>
    private float[][] Cast(double[][] valueD)
    {
      int l = valueD.Length;
      var valueF = new float[l][];
      return valueF;
    }

    /// <summary>
    /// Gets or sets the drawing from buffer.
    /// </summary>
    public bool DrawingFromBuffer
    {
      get { return drawingFromBuffer; }
      set
      {
        // False resets both lists and their snapshots so the next pass records from empty; true
        // leaves the cache as it is.
        drawingFromBuffer = value;
        if (value == false)
        {
          triangleCache.Clear();
          triangleCacheArray = null;
          lineCache.Clear();
          lineCacheArray = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the drawing buffer.
    /// </summary>
    /// <value>
    /// The drawing buffer.
    /// </value>
    public DrawingBuffer TempBuffer
    {
      set
      {
        // Null ends recording: the floats appended since the buffer was set are copied into it.
        // For example, with SurfaceBufferIndex 120 and 180 floats now cached, 60 floats are
        // copied. A span with nothing new leaves the arrays untouched. A non-null buffer must have
        // been set first, since tempBuffer is dereferenced here.
        if (value == null)
        {
          int c = triangleCache.Count - tempBuffer.SurfaceBufferIndex;
          if (c > 0)
          {
            tempBuffer.Surfaces = new float[c];
            triangleCache.CopyTo(tempBuffer.SurfaceBufferIndex, tempBuffer.Surfaces, 0, c);
          }
          c = lineCache.Count - tempBuffer.LineBufferIndex;
          if (c > 0)
          {
            tempBuffer.Lines = new float[c];
            lineCache.CopyTo(tempBuffer.LineBufferIndex, tempBuffer.Lines, 0, c);
          }
          tempBuffer = value;
        }
        else
        {
          // A non-null buffer starts recording by noting the current length of each cache.
          tempBuffer = value;
          tempBuffer.SurfaceBufferIndex = triangleCache.Count;
          tempBuffer.LineBufferIndex = lineCache.Count;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [apply texture].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [apply texture]; otherwise, <c>false</c>.
    /// </value>
    public override bool ApplyTexture
    {
      set
      {
        // GL texture state changes only when the flag actually flips. DrawVertexBufferObjects also
        // uses this flag to pick the triangle stride, so it must have the same value when drawing
        // as it had while the triangles were being cached.
        if (value != base.ApplyTexture)
        {
          base.ApplyTexture = value;
          if (value == true)
          {
            GL.Enable(EnableCap.Texture2D);
          }
          else
          {
            GL.Disable(EnableCap.Texture2D);
          }
        }
      }
    }
  }
}
