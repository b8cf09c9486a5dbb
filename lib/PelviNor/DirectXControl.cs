/*
 * Renders the shared scene graph through a SlimDX Direct3D9 device, which is created on the
 * glControl3DViewer window handle and rebuilt from scratch on every initialization and resize.
 * BaseInitializeGL builds the device, caps-based vertex processing, render states and font.
 * InitializeGL wraps it with the vertex declaration, lighting and projection setup, and turns a
 * failure into a null device plus a lost-device flag. OnPaint runs ClearScreen, BeginScene,
 * SetScene, Display, EndScene and Present in that order, and treats any exception as a lost
 * device. The transform setters compose SlimDX matrices and push them onto the device's World,
 * View or Projection slots. The DrawBuffer overloads either issue immediate-mode OpenGL calls or
 * append GLNormalVertex entries to caller-owned lists, depending on the static library type.
 */
using OpenGL;
using SyvoLia.Baseclasses;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace PelviNor
{
    /// <summary>
    /// View panel whose drawing, transforms and device lifetime go through SlimDX Direct3D9. It
    /// falls back to OpenGL calls only in the DrawBuffer and ApplyLocalCoordinates paths.
    /// </summary>
    public class DirectXControl : ViewPanel
    {
        /// <summary>
        /// Disposed together with mDirect3D when Dispose runs with disposing set.
        /// </summary>
        private readonly Container components;
        /// <summary>
        /// Set when InitializeGL fails. Display reads it to request a redraw and clears it after a
        /// successful base Display.
        /// </summary>
        private bool bDeviceLost = false;
        /// <summary>
        /// Edge vertex list that RefreshBuffers hands by reference to RefreshBuffer, so the helper
        /// can replace it.
        /// </summary>
        private ArrayList oEdgeArray;
        /// <summary>
        /// Face vertex list that RefreshBuffers hands by reference to RefreshFaceBuffer.
        /// </summary>
        private ArrayList oFaceArray;
        /// <summary>
        /// Direct3D factory that owns the adapter. It is disposed and recreated before every device
        /// creation in BaseInitializeGL, and disposed again in Dispose.
        /// </summary>
        private Direct3D mDirect3D;

        /// <summary>
        /// Marks this panel as the SlimDX backend. The library-type checks in OnPaint and
        /// DrawBuffer branch on this value.
        /// </summary>
        public DirectXControl()
        {
            LibType = GraphicsLibrary.lib_SlimDX;
        }

        /// <summary>
        /// Same as the parameterless constructor, but also hands the scene graph and initial
        /// projection to ViewPanel.
        /// </summary>
        public DirectXControl(SceneGraph sceneGraph, Projection projection)
          : base(sceneGraph, projection)
        {
            LibType = GraphicsLibrary.lib_SlimDX;
        }

        /// <summary>
        /// Releases the container and the Direct3D factory only when called with disposing set. Any
        /// exception is logged and swallowed, so an exception thrown before base.Dispose skips the
        /// base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
                if (disposing && mDirect3D != null)
                    mDirect3D.Dispose();
                base.Dispose(disposing);
                Logger.WriteLog(MessageTypeEnum.Info, "ViewPanel.Dispose(): OK");
            }
            catch (Exception ex)
            {
                string msg = "ViewPanel.Dispose(): Exception " + ex.Message;
                Console.WriteLine(msg);
                Logger.WriteLog(MessageTypeEnum.Error, msg);
            }
        }

        /// <summary>
        /// Passes straight through to the base; the projection is rebuilt by Load3DWorld from the
        /// stored fieldOfView.
        /// </summary>
        public override void SetFieldOfView(float perspective)
        {
           base.SetFieldOfView(perspective);
       }

        /// <summary>
        /// Left empty; the scale reaches the device through ApplyZoom(ref Matrix), which folds
        /// GetScale into a matrix.
        /// </summary>
        public override void ApplyScale(double factor)
        {
        }
        /// <summary>
        /// SlimDX uses row vectors, so appending with *= applies the scale after whatever the
        /// matrix already holds. For example, GetScale returning 2 multiplies by Scaling(2,2,2).
        /// </summary>
        public override void ApplyZoom(ref Matrix matrix)
        {
            float scaling = (float)GetScale();
            matrix *= Matrix.Scaling(scaling, scaling, scaling);
        }
        /// <summary>
        /// Left empty; only the ref overload changes anything.
        /// </summary>
        public override void ApplyZoom()
        {
        }

        /// <summary>
        /// Clears the background through glFramework and positions a fresh DirectXLighting on the
        /// device. Errors are logged only when the debug level is EngineFailure.
        /// </summary>
        public override void ClearScreen()
        {
            try
            {
                // Clear the background
                glFramework.Clear(BackColor);

                Matrix worldViewMatrix = Matrix.Identity;
                ApplyZoom(ref worldViewMatrix);

                Matrix projMatrix = projectionMatrix;
                worldViewMatrix *= projMatrix;

                if (scaleToFit != 0.0)
                    worldViewMatrix *= Matrix.Scaling((float)scaleToFit, (float)scaleToFit, (float)scaleToFit);

                if (viewOrigin != null)
                    worldViewMatrix *= Matrix.Translation((float)-viewOrigin[0], (float)-viewOrigin[1], (float)-viewOrigin[2]);

                // Places the light on the negative Z axis beyond the middle of the depth range.
                // For example, farClippingPlane 99 gives z = -((99+1)/2 + 1) = -51.
                Coordinate lightPosition = new Coordinate(0.0, 0.0, -(float)((farClippingPlane + 1.0) / 2.0 + 1.0));

                // A new lighting helper is built on each call from the current mDevice, so the
                // light follows a recreated device.
                var _light = new DirectXLighting(mDevice);
                _light.ApplyLightPosition(lightPosition);

                if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure)
                    Logger.WriteLog(MessageTypeEnum.Info, "ViewPanel.clearScreen(): OK");
            }
            catch (Exception ex)
            {
                if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure)
                    Logger.WriteLog(MessageTypeEnum.Error, string.Format("ViewPanel.clearScreen(): Exception {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds a left-handed projection and returns without doing anything until the base
        /// reports the panel initialized.
        /// </summary>
        public override void Load3DWorld()
        {
            if (!IsInitialized())
                return;

            // Multiplies both clipping distances by -1 before they reach SlimDX. For example, near
            // 1 and far 100 are passed as -1 and -100.
            int reflect = -1;
            float fAspect = GetAspectRatio();

            Matrix projMatrix;
            // fieldOfView is in degrees and is converted to radians; 45 degrees becomes about
            // 0.785. The orthographic branch spans 2 units vertically and 2*aspect horizontally,
            // so the [-1,1] height fills the view.
            if (perspective)
                projMatrix = Matrix.PerspectiveFovLH((float)(fieldOfView * Math.PI / 180.0), fAspect, (float)nearClippingPlane * reflect, (float)farClippingPlane * reflect);
            else
                projMatrix = Matrix.OrthoLH(2.0f * fAspect, 2.0f, (float)nearClippingPlane * reflect, (float)farClippingPlane * reflect);

            // The matrix is kept in currentProjMatrix as well as on the device, so the base can
            // read it without querying the device.
            currentProjMatrix = projMatrix; // SlimDX
            mDevice.SetTransform(TransformState.Projection, projMatrix); // SlimDX
        }

        /// <summary>
        /// Switches to a flat overlay setup: World becomes identity and the orthographic clipping
        /// planes are passed without the negation used in Load3DWorld. currentProjMatrix is not
        /// updated here.
        /// </summary>
        public override void Load2DSurface()
        {
            float fAspect = GetAspectRatio();

            mDevice.SetTransform(TransformState.World, Matrix.Identity); 
            mDevice.SetTransform(TransformState.Projection, Matrix.OrthoLH(2.0f * fAspect, 2.0f, (float)nearClippingPlane, (float)farClippingPlane)); 
        }

        public override void SetScene()
        {
            base.SetScene();
        }

        /// <summary>
        /// Draws one edge as a single line segment. On the first call, when e.vertices is null, it
        /// builds and caches a two-vertex buffer and declaration on the edge itself. Later calls
        /// reuse them, so the colour, including the white used for a selected edge, is fixed by
        /// whichever state was current at that first call.
        /// </summary>
        public override void Draw(MyEdge e, bool bSelected)
        {
            try
            {
                GLNormalVertex[] data = new GLNormalVertex[2];
                int color1, color2;
                color1 = color2 = 0;
                // Here it counts vertices for sizing the buffer; it is reset to 1 below, where it
                // counts line segments.
                int primitivecount = 2;
                if (e.vertices == null)
                {
                    if (bSelected)
                    {
                        color1 = color2 = Color.White.ToArgb();
                    }
                    else
                    {
                        color1 = e.vertex1.color.GetColor();
                        color2 = e.vertex2.color.GetColor();
                    }

                    // Both position and normal take the transformed vertex position, so lighting
                    // sees the point direction as the normal.
                    data[0] = new GLNormalVertex(color1,
                        SetPosition(e.vertex1),
                        SetPosition(e.vertex1));

                    data[1] = new GLNormalVertex(color2,
                        SetPosition(e.vertex2),
                        SetPosition(e.vertex2));


                    // 2 vertices times 36 bytes gives 72 bytes. The 36 bytes are a Float4 position
                    // at offset 0, a Float4 normal at 16 and a 4-byte colour at 32. Managed pool
                    // lets the runtime keep a system-memory copy of the data.
                    e.vertices = new VertexBuffer(mDevice, primitivecount *
                        36, Usage.WriteOnly, VertexFormat.Diffuse |
                        VertexFormat.Normal | VertexFormat.Position, Pool.Managed);

                    // Locking with offset 0 and size 0 maps the whole buffer. WriteRange copies
                    // both vertices, and the buffer must be unlocked before the device can draw
                    // from it.
                    e.vertices.Lock(0, 0, LockFlags.None).WriteRange(data);
                    e.vertices.Unlock();

                    // edge declaration
                    VertexElement[] edgeVertexElements = new VertexElement[]
                    {
                        new VertexElement(0, 0, DeclarationType.Float4,
                                          DeclarationMethod.Default,
                                          DeclarationUsage.Position, 0),
                        new VertexElement(0, 16, DeclarationType.Float4,
                                          DeclarationMethod.Default,
                                          DeclarationUsage.Normal, 0),
                        new VertexElement(0, 32, DeclarationType.Color,
                                          DeclarationMethod.Default,
                                          DeclarationUsage.Color, 0),
                        VertexElement.VertexDeclarationEnd
                    };

                    // The declaration is cached on the edge next to its buffer and is set on the
                    // device at every draw. This overrides the shared declaration attached in
                    // InitializeGL.
                    e.vertexDecl = new VertexDeclaration(mDevice, edgeVertexElements);
                }
                // The stride of 36 must match the declaration layout above, or the position,
                // normal and colour would be read from the wrong offsets.
                mDevice.SetStreamSource(0, e.vertices, 0, 36);
                mDevice.VertexDeclaration = e.vertexDecl;

                // One LineStrip primitive consumes exactly the two stored vertices.
                primitivecount = 1;
                PrimitiveType pType = PrimitiveType.LineStrip;
                mDevice.DrawPrimitives(pType, 0, primitivecount);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(MessageTypeEnum.Error, "DirectXControl.Draw(): Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Immediate-mode OpenGL path. 0x0004 is GL_TRIANGLES, so every three consecutive corners
        /// form a triangle. One normal is shared by all of them.
        /// </summary>
        public void DrawFace(Face f, float[] col, double[] n)
        {
                OpenGL.GL.glColor4fv(col);
                OpenGL.GL.glBegin(0x0004);
                OpenGL.GL.glNormal3dv(n);
                for (int i = 0; i < f.CornerCount; i++)
                {
                    OpenGL.GL.glVertex3dv(f.GetCorner(i).ToArray());
                }
                OpenGL.GL.glEnd();
        }

        /// <summary>
        /// Draws a polygon with one normal. When texturing is on, it first derives a tangent frame
        /// from the first three coordinates, which therefore must exist.
        /// </summary>
        public void DrawFace(double[][] coord, float[] col, double[] n)
        {
                OpenGL.GL.glColor4fv(col);
                if (DrawUsingTexture)
                {
                    // t1 is the unit edge from coord[1] to coord[0], and t2 is t1 crossed with the
                    // face normal. This gives two in-plane axes at right angles for generating
                    // texture coordinates.
                    VectorTransforms T = VectorSpace.LinearAlgebra();
                    double[] vn = T.Normal(coord[0], coord[1], coord[2]);
                    double[] t1 = T.Normalise(T.Sub(coord[0], coord[1]));
                    double[] t2 = T.CrossProduct(t1, vn);

                    // Both axes are scaled by TexFactor before texture generation, so a larger
                    // factor repeats the texture more often across the face.
                    if (ViewPanel.ShowTexture)
                        NeHeTexture.GenCoord(T.Mul(t1, ViewPanel.TexFactor), T.Mul(t2, ViewPanel.TexFactor));
                }
                // 0x0009 is GL_POLYGON; every coordinate becomes one corner of a single convex
                // polygon.
                OpenGL.GL.glBegin(0x0009);

                OpenGL.GL.glNormal3dv(n);
                for (int i = 0; i < coord.Length; i++)
                {
                    OpenGL.GL.glVertex3dv((Double[])coord[i]);
                }
                OpenGL.GL.glEnd();
        }

        /// <summary>
        /// For the OpenGL library it draws immediately. Otherwise it appends fan-triangulated
        /// vertices to FaceArray, which is created when null so the caller receives the new list
        /// through the ref parameter.
        /// </summary>
        public void DrawBuffer(Face f, float[] col, double[] n, ref ArrayList FaceArray)
        {
            if (ViewPanel.libType == GraphicsLibrary.lib_OpenGL)
            {
                DrawFace(f, col, n);
                return;
            }

            GLNormalVertex vertex;
            int color1 = Colour.FromRGBA(col).ToArgb();
            double[][] coordinates = f.GetCoordinates();
            // This is a vertex count: N corners give N-2 triangles of 3 vertices each. A quad
            // gives (4-2)*3 = 6, and fewer than three corners make the loop run zero times.
            int primitivecount = (coordinates.Length - 2) * 3;

            if (FaceArray == null)
            {
                FaceArray = new ArrayList();
            }
            
            // Triangle i uses corners (i+1, i+2, 0), which is a cyclic rotation of (0, i+1, i+2)
            // and so keeps the fan's winding. For a quad this yields (1,2,0) and (2,3,0).
            for (int i = 0; i < (primitivecount / 3); i++)
            {
                int j = i + 1;
                int k = i + 2;
                int index = 0;
                // Without a face normal, each vertex reuses its own position as its normal.
                if (n == null)
                {
                    Vector4 _vector = SetPosition(coordinates[j]);
                    vertex = new GLNormalVertex(color1, _vector, _vector);
                    FaceArray.Add(vertex);
                    _vector = SetPosition(coordinates[k]);
                    vertex = new GLNormalVertex(color1, _vector, _vector); 
                    FaceArray.Add(vertex);
                    _vector = SetPosition(coordinates[index]);
                    vertex = new GLNormalVertex(color1, _vector, _vector);
                    FaceArray.Add(vertex);
                }
                else
                {
                    // A supplied normal goes through the same SetPosition conversion and is shared
                    // by all three vertices.
                    Vector4 _normal = SetPosition(n);
                    vertex = new GLNormalVertex(color1, SetPosition(coordinates[j]), _normal);
                    FaceArray.Add(vertex);
                    vertex = new GLNormalVertex(color1, SetPosition(coordinates[k]), _normal);
                    FaceArray.Add(vertex);
                    vertex = new GLNormalVertex(color1, SetPosition(coordinates[index]), _normal);
                    FaceArray.Add(vertex);
                }
            }

        }

        /// <summary>
        /// Left empty for this backend; line width is not changed on the device.
        /// </summary>
        public override void SetLineWidth(int width)
        {
        }

        /// <summary>
        /// 0x0001 is GL_LINES; the two vertices make one segment in the given colour.
        /// </summary>
        public void DrawLine(double[] from, double[] to, float[] col)
        {
                OpenGL.GL.glColor4fv(col);
                OpenGL.GL.glBegin(0x0001);
                OpenGL.GL.glVertex3dv(from);
                OpenGL.GL.glVertex3dv(to);
                OpenGL.GL.glEnd();
        }


        /// <summary>
        /// Same fan triangulation as the Face overload, but it takes raw coordinate arrays. For
        /// example, a pentagon gives (5-2)*3 = 9 vertices in 3 triangles.
        /// </summary>
        public void DrawBuffer(double[][] coord, float[] col, double[] n, ref ArrayList FaceArray)
        {
            if (ViewPanel.libType == GraphicsLibrary.lib_OpenGL)
            {
                DrawFace(coord, col, n);
                return;
            }

            GLNormalVertex vertex;
            int color1 = Colour.FromRGBA(col).ToArgb();
            int verticesCount = (coord.Length - 2) * 3;

            if (FaceArray == null)
            {
                FaceArray = new ArrayList();
            }

            // The triangle count is verticesCount/3, that is coord.Length-2.
            for (int i = 0; i < (verticesCount / 3); i++)
            {
                int j = i + 1;
                int k = i + 2;
                int index = 0;
                if (n == null)
                {
                    Vector4 _vector = SetPosition(coord[j]);
                    vertex = new GLNormalVertex(color1, _vector, _vector);
                    FaceArray.Add(vertex);
                    _vector = SetPosition(coord[k]);
                    vertex = new GLNormalVertex(color1, _vector, _vector);
                    FaceArray.Add(vertex);
                   
                    _vector = SetPosition(coord[index]);
                    vertex = new GLNormalVertex(color1, _vector, _vector);
                    FaceArray.Add(vertex);
                }
                else
                {
                    Vector4 _normal = SetPosition(n);
                    vertex = new GLNormalVertex(color1, SetPosition(coord[j]), _normal);
                    FaceArray.Add(vertex);
                    
                    vertex = new GLNormalVertex(color1, SetPosition(coord[k]), _normal) ;
                    FaceArray.Add(vertex);
                    
                    vertex = new GLNormalVertex(color1, SetPosition(coord[index]), _normal);
                    FaceArray.Add(vertex);
                }
            }

        }


        /// <summary>
        /// Draws the edge from Begin to End as one GL_LINES segment.
        /// </summary>
        public void DrawEdge(Edge e, float[] col)
        {
                OpenGL.GL.glColor4fv(col);
                OpenGL.GL.glBegin(0x0001);
                OpenGL.GL.glVertex3dv(e.Begin.Coord);
                OpenGL.GL.glVertex3dv(e.End.Coord);
                OpenGL.GL.glEnd();
        }

        /// <summary>
        /// For the OpenGL library it draws immediately. Otherwise it appends the two endpoints to
        /// EdgeArray, creating the list when null.
        /// </summary>
        public void DrawBuffer(Edge e, float[] col, ref ArrayList EdgeArray)
        {
            if (ViewPanel.libType == GraphicsLibrary.lib_OpenGL)
            {
                DrawEdge(e, col);
                return;
            }

                GLNormalVertex line_vertex = new GLNormalVertex();

                if (EdgeArray == null)
                {
                    EdgeArray = new ArrayList();
                }

                int color1 = Colour.FromRGBA(col).ToArgb();

                line_vertex.Color = color1;
                // Position and normal both take the transformed Begin coordinate, matching the
                // convention in Draw(MyEdge).
                line_vertex.Position = line_vertex.Normal = SetPosition(e.Begin.Coord);
                EdgeArray.Add(line_vertex);
                line_vertex.Color = color1;
                // The same vertex variable is refilled with the End coordinate before the second
                // Add.
                line_vertex.Position = line_vertex.Normal = SetPosition(e.End.Coord);
                EdgeArray.Add(line_vertex);
        }


        /// <summary>
        /// Same as the Edge overload but takes two raw points.
        /// </summary>
        public void DrawBuffer(double[] from, double[] to, float[] col, ref ArrayList EdgeArray)
        {
            if (ViewPanel.libType == GraphicsLibrary.lib_OpenGL)
            {
                DrawLine(from, to, col);
                return;
            }

                GLNormalVertex line_vertex = new GLNormalVertex();

                if (EdgeArray == null)
                {
                    EdgeArray = new ArrayList();
                }

                int color1 = Colour.FromRGBA(col).ToArgb();

                line_vertex.Color = color1;
                line_vertex.Position = line_vertex.Normal = SetPosition(from);
                EdgeArray.Add(line_vertex);
                line_vertex.Color = color1;
                line_vertex.Position = line_vertex.Normal = SetPosition(to);
                EdgeArray.Add(line_vertex);

        }

        /// <summary>
        /// bSect is not read. The face list is refreshed first and then the edge list, both passing
        /// true and sharing oVertices by reference.
        /// </summary>
        public override void RefreshBuffers(bool bSect)
       {
            RefreshFaceBuffer(true, ref oFaceArray, ref oVertices);
            RefreshBuffer(true, ref oEdgeArray, ref oVertices);
        }

        /// <summary>
        /// After the base reset, the device View transform is forced back to identity.
        /// </summary>
        public override void ResetView()
        {
            base.ResetView();
            mDevice.SetTransform(TransformState.View, (Matrix.Identity)); // SlimDX
        }

        /// <summary>
        /// Under the row-vector convention the view scales uniformly, then applies
        /// projectionMatrixRotation, then moves to (x, y, z).
        /// </summary>
        public override void SetAxis(float scale, float x, float y, float z)
        {
            Matrix view = Matrix.Identity;
            view *= Matrix.Scaling(scale, scale, scale);
            view *= projectionMatrixRotation;
            view *= Matrix.Translation(x, y, z);
            mDevice.SetTransform(TransformState.View, view); // SlimDX
        }

        
        /// <summary>
        /// Builds the World matrix: rotation about zAxis by rotAngle, then about nyAxis by
        /// tiltAngle (degrees; 90 becomes pi/2), then uniform scaling, then translation to pos.
        /// Each array needs at least three entries.
        /// </summary>
        public override void SetDir(double[] zAxis, double[] nyAxis, double[] pos, double scalar, double rotAngle, double tiltAngle)
        {
            Matrix world = Matrix.Identity;

            world *= Matrix.RotationAxis(new Vector3((float)zAxis[0], (float)zAxis[1], (float)zAxis[2]), (float)(rotAngle * Math.PI / 180.0));
            world *= Matrix.RotationAxis(new Vector3((float)nyAxis[0], (float)nyAxis[1], (float)nyAxis[2]), (float)(tiltAngle * Math.PI / 180.0));
            world *= Matrix.Scaling((float)scalar, (float)scalar, (float)scalar);
            world *= Matrix.Translation((float)pos[0], (float)pos[1], (float)pos[2]);

            // Buffers are refreshed before the new World transform is set on the device.
            RefreshBuffers(false);

            mDevice.SetTransform(TransformState.World, world); // SlimDX
        }

        /// <summary>
        /// Orients a grid for projection i. It applies zoom and the view rotation, lets
        /// RotateGridPlane turn the plane, then shifts it one unit against the depth direction.
        /// </summary>
        public override void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction)
        {
            Matrix world = Matrix.Identity;
            ApplyZoom(ref world);
            world *= this.projectionMatrixRotation;

            RotateGridPlane((Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref world);

            float[] pivot = new float[3];
            // Only the depth component is set, the others stay 0. For example, depthAxis 2 with
            // direction[2] = 1 gives a pivot of (0, 0, -1).
            pivot[depthAxis] = 1.0f * direction[depthAxis] * -1;

            world *= Matrix.Translation((float)pivot[0], (float)pivot[1], (float)pivot[2]);

            RefreshBuffers(false);

            mDevice.SetTransform(TransformState.World, world); // SlimDX

            // SetScene runs after the World transform so the scene is set up with the grid
            // placement in effect.
            SetScene(); 
        }

        /// <summary>
        /// Variant that places the grid at a centre and ground level. Unlike the other overload it
        /// applies no zoom or view rotation, and it rotates and centres only when gridCentre is
        /// given.
        /// </summary>
        public override void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction, double[] gridCentre, double groundLevel)
        {
            Matrix world = Matrix.Identity;

            if (gridCentre != null)
            {
                RotateGridPlane((Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref world);
                world *= Matrix.Translation((float)gridCentre[0], (float)gridCentre[1], (float)gridCentre[2]);
            }

            double[] pivot = new double[3];

            // Which axis to translate ?
            int axis = depthAxis;
            // For eTop the offset goes along Y when the absolute projection is top or bottom,
            // otherwise along X. For eFront it goes along Y when that projection is left or front,
            // otherwise along Z. Other projections keep depthAxis.
            switch (i)
            {
                case (int)Projection.eTop:
                    axis = (AbsoluteProjection == Projection.eTop || AbsoluteProjection == Projection.eBottom) ? 1 : 0;
                    break;
                case (int)Projection.eFront:
                    axis = (AbsoluteProjection == Projection.eLeft || AbsoluteProjection == Projection.eFront) ? 1 : 2;
                    break;
            }

            // For example, groundLevel 5 with direction[1] = -1 on axis 1 gives a pivot of (0, -5,
            // 0).
            pivot[axis] = groundLevel * direction[axis];

            world *= Matrix.Translation((float)pivot[0], (float)pivot[1], (float)pivot[2]);

            RefreshBuffers(false);

            mDevice.SetTransform(TransformState.World, world); // SlimDX

            SetScene();
        }

        /// <summary>
        /// lcs[2] is a uniform scale and lcs[0], lcs[1] an XY offset with Z fixed at 0. The result
        /// goes to the View transform, not World.
        /// </summary>
        public override void SetSnap(double[] lcs)
        {
            Matrix worldMatrix = Matrix.Identity;

            worldMatrix *= Matrix.Scaling((float)lcs[2], (float)lcs[2], (float)lcs[2]);
            worldMatrix *= Matrix.Translation((float)lcs[0], (float)lcs[1], 0f);

            mDevice.SetTransform(TransformState.View, worldMatrix); // SlimDX
        }

        /// <summary>
        /// Composes a workpiece transform from rotmatrix and scale with the local frame of space.
        /// mtx always receives only the local frame, whether or not bDraw is set. The SlimDX and
        /// OpenGL branches apply the same steps in the same order to each vertex.
        /// </summary>
        public override void ApplyLocalCoordinates(VectorSpace space, bool bDraw, double scale, float[] rotmatrix, out object mtx)
        {
            // From this array, index 0 is an angle about -Y, 1 an angle about Z (both degrees), 2
            // a uniform scale and 3 an X offset applied after that scale.
            double[] vector = space.GetTransform();
            double[] offset = space.GetPosition().Coord;

            Matrix matSca, matRotWK, matDisplWK;
            matSca = matRotWK = matDisplWK = Matrix.Identity;

            // A scale of 0 is treated as no scaling, and the identity is kept.
            if (scale != 0.0)
                matSca = Matrix.Scaling((float)scale, (float)scale, (float)scale);

            // rotmatrix[0..2] are X, Y, Z angles in degrees; the product applies Z first, then Y,
            // then X.
            if (rotmatrix != null)
                matRotWK = Matrix.RotationZ((float)(rotmatrix[2] * Math.PI / 180)) *
                                Matrix.RotationY((float)(rotmatrix[1] * Math.PI / 180)) *
                                    Matrix.RotationX((float)(rotmatrix[0] * Math.PI / 180));

            // Entries 4 and 5 are crossed, so the displacement is (rotmatrix[3], rotmatrix[5],
            // rotmatrix[4]).
            if (rotmatrix != null)
                matDisplWK = Matrix.Translation((float)(rotmatrix[3]), (float)(rotmatrix[5]), (float)(rotmatrix[4]));

            Matrix matSca2 = Matrix.Scaling((float)vector[2], (float)vector[2], (float)vector[2]);
            matSca2 *= Matrix.Translation((float)vector[3], 0.0f, 0.0f);

            Matrix matRot = Matrix.RotationY((float)(-vector[0] * Math.PI / 180));
            matRot *= Matrix.RotationZ((float)(vector[1] * Math.PI / 180));

            Matrix matDispl = Matrix.Translation((float)offset[0], (float)offset[1], (float)offset[2]);

            // Vertices are scaled and shifted along X, rotated about -Y then Z, then moved to the
            // space position.
            mtx = matSca2 * matRot * matDispl;

            if (bDraw)
            {
                // The SlimDX branch replaces World outright, with the workpiece part applied
                // before the local frame.
                if (libType == GraphicsLibrary.lib_SlimDX)
                    mDevice.SetTransform(TransformState.World, (matSca * matRotWK * matDisplWK) * matSca2 * matRot * matDispl);

                // OpenGL post-multiplies, so the calls are issued in reverse: the last call, the
                // workpiece scale, acts on vertices first. These calls also multiply onto whatever
                // GL matrix is current instead of replacing it.
                if (libType == GraphicsLibrary.lib_OpenGL)
                {
                    GL.glTranslated(offset[0], offset[1], offset[2]);
                    GL.glRotated(vector[1], 0.0, 0.0, 1.0);
                    // Rotating about (0,-1,0) by vector[0] equals RotationY(-vector[0]) in the
                    // SlimDX branch.
                    GL.glRotated(vector[0], 0.0, -1.0, 0.0);
                    GL.glTranslated(vector[3], 0.0, 0.0);
                    GL.glScaled(vector[2], vector[2], vector[2]);
                    

                    if (rotmatrix != null) // workpiece center.X != 0
                        GL.glTranslated(rotmatrix[3], rotmatrix[5], rotmatrix[4]);

                    if (rotmatrix != null)
                    {
                        GL.glRotated(rotmatrix[0], 1.0, 0.0, 0.0);
                        GL.glRotated(rotmatrix[1], 0.0, 1.0, 0.0);
                        GL.glRotated(rotmatrix[2], 0.0, 0.0, 1.0);
                    }

                    if (scale != 0.0)
                        GL.glScaled(scale, scale, scale); 
                }
           }
        }

         /// <summary>
         /// Left empty for this backend.
         /// </summary>
         public override void ApplyLocalCoordinates(Coordinate rotationCentre, double rotationAngle, double tiltAngle, Coordinate displacement, double scale)
        {
        }

        /// <summary>
        /// Delegates to glFramework; BaseInitializeGL starts the device with culling off.
        /// </summary>
        protected override void ApplyCullFace(bool enable)
        {
            /// <summary>
            /// Switch back face culling ON/OFF
            /// </summary>
            glFramework.EnableCullFace(enable);
        }

        /// <summary>
        /// Does nothing unless display is enabled. World is reset to identity before the base
        /// draws, so a World left by SetDir or SetGrid does not carry over. bDeviceLost is cleared
        /// only after base.Display returns.
        /// </summary>
        protected override void Display()
        {
            if (EnableDisplay)
            {
                if (bDeviceLost)
                {
                    SetRedrawFlag(true);
                }

                mDevice.SetTransform (TransformState.World, Matrix.Identity); // SlimDX
                base.Display();
                bDeviceLost = false;
            }
        }

        /// <summary>
        /// Frames one SlimDX paint. ClearScreen must run before BeginScene, and Present only after
        /// EndScene. The border is painted for either library.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (ViewPanel.libType == GraphicsLibrary.lib_SlimDX)
                {

                    ClearScreen();

                    mDevice.BeginScene();

                    mDevice.SetTransform(TransformState.World, Matrix.Identity); // SlimDX

                    SetScene();

                    Display();

                    mDevice.EndScene();
                    mDevice.Present();

                    // The redraw request is cleared only after the frame has been presented.
                    SetRedrawFlag(false);
                }
                PaintBorder();

            }
            catch (Exception)
            {
                // Any exception is treated as a lost device. After a failed initialization mDevice
                // is null, so the next paint throws here as well and each paint retries
                // InitializeGL.
                Logger.WriteLog(MessageTypeEnum.Warning, "Device is lost! Initializing DirectX renderer...");
                if (ViewPanel.libType == GraphicsLibrary.lib_SlimDX)
                    InitializeGL(this, null);
            }
        }

        /// <summary>
        /// Reads back the View matrix currently set on the device, such as the one written by
        /// SetAxis, SetSnap or ResetView.
        /// </summary>
        protected override SlimDX.Matrix GetModelviewMatrixDX()
        {
            return mDevice.GetTransform(TransformState.View);
        }

        /// <summary>
        /// Reads back the device Projection, as set by Load3DWorld or Load2DSurface.
        /// </summary>
        protected override SlimDX.Matrix GetProjectionMatrixDX()
        {
            return mDevice.GetTransform(TransformState.Projection);
        }

        /// <summary>
        /// Returns the device viewport, which follows the back-buffer size chosen at creation.
        /// </summary>
        protected override Viewport GetViewportDX()
        {
            return mDevice.Viewport;
        }

        /// <summary>
        /// Rebuilds the device, then the shared vertex declaration, lighting and projection. On any
        /// failure mDevice is set to null and bDeviceLost is raised, and the details are logged
        /// only at the EngineFailure debug level.
        /// </summary>
        protected override void InitializeGL(object sender, EventArgs e)
        {
            if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure)
            {
                Console.WriteLine("Initialising 3D renderer...");
                Logger.WriteLog(MessageTypeEnum.Info, "Initialising 3D renderer...");
            }

            try
            {
               BaseInitializeGL(sender, e);

                // Edge declaration
                VertexElement[] edgeVertexElements = new VertexElement[]
                {
                    new VertexElement(0, 0, DeclarationType.Float4,
                                      DeclarationMethod.Default,
                                      DeclarationUsage.Position, 0),
                    new VertexElement(0, 16, DeclarationType.Float4,
                                      DeclarationMethod.Default,
                                      DeclarationUsage.Normal, 0),
                    new VertexElement(0, 32, DeclarationType.Color,
                                      DeclarationMethod.Default,
                                      DeclarationUsage.Color, 0),
                    VertexElement.VertexDeclarationEnd
                };

                // The previous declaration belongs to the device that BaseInitializeGL just
                // disposed, so it is released before a new one is built on the new device.
                if (vertexDecl != null)
                    vertexDecl.Dispose();
                vertexDecl = new VertexDeclaration(mDevice, edgeVertexElements);

                // Attach vertex (streams) declaration to the device
                mDevice.VertexDeclaration = vertexDecl;

                ClearScreen();

                // Lighting is initialized after ClearScreen has positioned a light.
                // DrawUsingTexture is passed through to the lighting setup.
                DirectXLighting _light = new DirectXLighting(mDevice);
                _light.Init(DrawUsingTexture);

                // UndefinedMatrix decides the second argument of SetProjection: true when no
                // matrix has been defined yet, false otherwise.
                if (UndefinedMatrix()) // fresh app
                    SetProjection(projectionPOW, true);
                else
                    SetProjection(projectionPOW, false);

                if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure)
                {
                    Console.WriteLine(" done.");
                    Logger.WriteLog(MessageTypeEnum.Info, "...done.");
                }
            }
            catch (Exception ex)
            {
                mDevice = null;
                bDeviceLost = true;

                if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure)
                {
                    Console.WriteLine(" \"" + ex.Message + "\".");
                    Logger.WriteLog(MessageTypeEnum.Error, "...\"" + ex.Message + "\".");
                }
            }
        }

        /// <summary>
        /// Creates the Direct3D9 device for the current ClientSize: windowed, discard swap, 16-bit
        /// depth buffer and immediate presentation without waiting for vertical sync. The font,
        /// device and factory are released first, the font before the device it was built on.
        /// </summary>
        protected override void BaseInitializeGL(object sender, EventArgs e)
        {
            PresentParameters present = new PresentParameters()
            {
                BackBufferHeight = ClientSize.Height,
                BackBufferWidth = ClientSize.Width,
                BackBufferFormat = Format.Unknown,
                SwapEffect = SwapEffect.Discard,
                Windowed = true,
                EnableAutoDepthStencil = true,
                AutoDepthStencilFormat = Format.D16,
                PresentationInterval = PresentInterval.Immediate
            };

            if (dxfont != null)
                dxfont.Dispose();

            if (mDevice != null)
                mDevice.Dispose();

            if (mDirect3D != null)
                mDirect3D.Dispose();
            Direct3D dx = mDirect3D = new Direct3D();
             // Capabilities come from adapter 0 with a hardware device. Only the
             // transform-and-light bit changes behaviour; the other bits are logged.
             Capabilities capDevice = dx.GetDeviceCaps(0, DeviceType.Hardware);
            CreateFlags _behaviorFlags;
            string capInfo = "";
            if ((capDevice.DeviceCaps &
                DeviceCaps.HWRasterization) != 0)
                capInfo += "Rasterization is hardware accelerated\n";
            else
                capInfo += "Rasterization is software accelerated\n";
            if ((capDevice.DeviceCaps &
                DeviceCaps.HWTransformAndLight) != 0)
            {
                _behaviorFlags = CreateFlags.HardwareVertexProcessing;
                capInfo += "Transformation and light are hardware accelerated\n";
            }
            else
            {
                _behaviorFlags = CreateFlags.SoftwareVertexProcessing;
                capInfo += "Transformation and light are software accelerated\n";
            }
            if ((capDevice.DeviceCaps &
                DeviceCaps.ExecuteVideoMemory) != 0)
                capInfo += "Execute buffers in video memory\n";
            else
                capInfo += "Execute buffers in system memory\n";
            if ((capDevice.DeviceCaps &
                DeviceCaps.TextureVideoMemory) != 0)
                capInfo += "Textures in video memory\n";
            else
                capInfo += "Textures in system memory\n";
            if ((capDevice.DeviceCaps &
                DeviceCaps.TLVertexVideoMemory) != 0)
                capInfo += "TL buffers in video memory\n";
            else
                capInfo += "TL buffers in system memory\n";

            Logger.WriteLog(MessageTypeEnum.Info, "BaseInitializeGL:" + capInfo);

            ShowStatus = false;  // Status is SlimDX dependent !!

            // FpuPreserve stops Direct3D from switching the FPU to single precision, so double
            // arithmetic elsewhere keeps its precision.
            mDevice = new SlimDX.Direct3D9.Device(dx, 0, DeviceType.Hardware,
                glControl3DViewer.Handle, _behaviorFlags | CreateFlags.FpuPreserve, new PresentParameters[] { present });

            // Update Device in DirectXFramework Instance. Needed for by DrawString method
            ((DirectXFramework)glFramework).mDevice = mDevice;

            // Turn on the zbuffer
            mDevice.SetRenderState(RenderState.ZEnable, true);

            // Turn off culling
            mDevice.SetRenderState(RenderState.CullMode, Cull.None);

            // Turn on D3D lighting
            mDevice.SetRenderState(RenderState.Lighting, true);

            // Turn on alpha blending
            mDevice.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            // Standard over blending: result = source*alpha + destination*(1-alpha). An alpha of
            // 0.25 keeps 75% of what is already drawn.
            mDevice.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            mDevice.SetRenderState(RenderState.AlphaBlendEnable, true);

            // Set only after the device and every render state exist.
            bInit = true;

            // The GDI font is only a template for the Direct3D font and is disposed as soon as
            // that font is built.
            using (Font font = new Font("Times New Roman", 11, FontStyle.Regular))
            {
                dxfont = new SlimDX.Direct3D9.Font(mDevice, font);
            }
        }

        /// <summary>
        /// Every resize recreates the whole device, so the back buffer and viewport match the new
        /// ClientSize.
        /// </summary>
        protected override void BaseResizeGL(object sender, EventArgs e)
        {
            InitializeGL(sender, e);
        }
    }
}
