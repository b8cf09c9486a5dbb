/*
 * Implements the drawing panel on OpenTK's fixed-function OpenGL calls, filling in the camera,
 * grid, axis, local-coordinate and picking hooks that ViewPanel calls. Paint makes the GL context
 * current, clears and rebuilds the modelview matrix in ClearScreen, draws the scene and swaps
 * buffers, logging a stage number when a step throws. InitializeGL and BaseResizeGL set the
 * viewport, depth test and a default perspective, which Load3DWorld or Load2DSurface later replace
 * with the panel's own projection. Picking renders the scene again in GL selection mode inside a
 * small pick volume and maps the returned names to element IDs. Most GL failures are caught and
 * logged rather than thrown.
 */
namespace PelviNor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using OpenTK;
    using OpenTK.Graphics;
    using OpenTK.Graphics.OpenGL;
    using OpenGL;
    using GL = OpenTK.Graphics.OpenGL.GL;
    using SyvoLia.Baseclasses;
    using SyvoLia.Baseclasses.Collections;

    using SlimDX;
    using SlimDX.Direct3D9;

    using VectorSpace = SyvoLia.Baseclasses.VectorSpace;

    /// <summary>
    /// A wrapper class for an OpenTK view port context object
    /// </summary>
    public class OpenTKControl : ViewPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly Container components;
        /// <summary>
        /// Starts true and is cleared the first time reading GL_VIEWPORT throws; from then on both
        /// viewport getters skip GL and use the client size for the rest of the control's life.
        /// </summary>
        private bool viewPortReadAccess = true;

        /// <summary>
        /// Creates the control.
        /// </summary>
        public OpenTKControl() { this.LibType = GraphicsLibrary.OpenTK; }

        /// <summary>
        /// Creates the control.
        /// </summary>
        /// <param name="sceneGraph">The scene graph to display.</param>
        /// <param name="projection">The projection type / view.</param>
        public OpenTKControl(SceneGraph sceneGraph, Projection projection) : base(sceneGraph, projection) { this.LibType = GraphicsLibrary.OpenTK; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Flag indicating if the base class is to cleanup.</param>
        protected override void Dispose( bool disposing )
        {
            try
            {
                // The designer container is released only on an explicit dispose, not when called
                // from a finalizer.
                if ( disposing && ( this.components != null ) )
                {
                    this.components.Dispose();
                }

                // Any exception from the container or the base dispose is logged as fatal and not
                // rethrown, so disposing never throws from here.
                base.Dispose( disposing );
                Logger.WriteLog( MessageTypeEnum.Debug, "ViewPanel.Dispose(): OK" );
            }
            catch ( Exception exc )
            {
                var mesg = "ViewPanel.Dispose(): Exception " + exc.Message;
                Console.WriteLine( mesg );
                Logger.WriteLog( MessageTypeEnum.Fatal, mesg );
            }
        }

        /// <summary>
        /// Clears and prepares the OpenGL window. Resets projection settings.
        /// </summary>
        public override void ClearScreen()
        {
            try
            {
                // The modelview matrix is rebuilt from identity on every clear, so no transform
                // left by the previous frame carries over.
                glFramework.Clear();

                GL.MatrixMode( MatrixMode.Modelview );
                GL.LoadIdentity();

                this.ApplyZoom();
                // OpenGL post-multiplies, so steps written later act on vertices first: a vertex
                // is moved by the viewOrigin translation, then scaleToFit, then the combined
                // projection, camera and transform matrices, and last the zoom translation and
                // scale.
                GL.MultMatrix( ( projectionMatrix * transCamera * transMatrix ).ToArray() );

                // A scaleToFit of 0 means no fit scale has been set, so the step is skipped
                // instead of collapsing the scene to a point.
                if ( this.scaleToFit != 0 )
                {
                    glDrawingMethods.Scale( this.scaleToFit, this.scaleToFit, this.scaleToFit );
                }

                if ( this.viewOrigin != null )
                {
                    // Moving by minus viewOrigin brings that point to the origin: a viewOrigin of
                    // (10, 5, 0) puts the point (10, 5, 0) at (0, 0, 0) before the other
                    // transforms act.
                    glDrawingMethods.Translate( -this.viewOrigin[ 0 ], -this.viewOrigin[ 1 ], -this.viewOrigin[ 2 ] );
                }

                ViewPanel.CheckError();
                if ( NeHeTexture.LoadRequired )
                {
                    // The flag is cleared before the load is tried, so a missing or unreadable
                    // texture file is attempted once and not on every frame.
                    NeHeTexture.LoadRequired = false;

                    var loadFlag = File.Exists( NeHeTexture.TexFile );

                    if ( loadFlag )
                    {
                        try // LoadTexture might throw an exception if the file exists but with a weird format
                        {
                            OpenTKTexture.LoadTexture( NeHeTexture.TexFile );
                            ViewPanel.CheckError();
                            // The light model is set up again so that it follows the texture state
                            // now that a texture is loaded.
                            LightModel.Init( this.DrawUsingTexture );
                            if ( DebugLevelStatus == DebugLevel.EngineFailure )
                            {
                                Logger.WriteLog( MessageTypeEnum.Debug, "OpenTKTexture.LoadTexture(): OK" );
                            }
                        }
                        catch ( ArgumentException exc )
                        {
                            // Only an ArgumentException is treated as a bad file and turns
                            // textured drawing off below; any other exception reaches the outer
                            // catch with the flag already cleared and DrawUsingTexture left as it
                            // was.
                            loadFlag = false;
                            if ( DebugLevelStatus == DebugLevel.EngineFailure )
                            {
                                Logger.WriteLog( MessageTypeEnum.Debug, "OpenTKTexture.LoadTexture(): Failed with " + exc.Message );
                            }
                        }
                    }

                    // Without a loaded texture, drawing falls back to untextured mode whether the
                    // file was absent or unreadable.
                    if ( !loadFlag && this.DrawUsingTexture )
                    {
                        this.DrawUsingTexture = false;
                    }
                }

                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Logger.WriteLog( MessageTypeEnum.Debug, "ViewPanel.clearScreen(): OK" );
                }
            }
            catch ( Exception exc1 )
            {
                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    // At the engine-failure debug level only the message is written; at every
                    // other level the whole exception, including its stack trace, goes to the log.
                    Logger.WriteLog( MessageTypeEnum.Fatal, string.Format( "ViewPanel.clearScreen(): Exception {0}", exc1.Message ) );
                }
                else
                {
                    Logger.WriteLog( MessageTypeEnum.Fatal, string.Format( "ViewPanel.clearScreen(): Exception {0}", exc1 ) );
                }
            }
        }

        /// <summary>
        /// Sets the field of view.
        /// </summary>
        /// <param name="perspective">if set to true calculate the perspective setting otherwise a ratio.</param>
        public override void SetFieldOfView( float perspective )
        {
            base.SetFieldOfView( perspective );
            // The projection is rebuilt at once so the new field of view shows on the next paint
            // without a separate call.
            this.Load3DWorld();
        }

        /// <summary>
        /// This is a specialisation of viewport to load the standard 3D world for the
        /// camera in the scene.  Mainly sets the perspective and initialises zoom to zero.
        /// </summary>
        public override void Load3DWorld()
        {
            // Before the GL context exists there is nothing to set, so the call is a no-op.
            if ( !this.IsInitialized() )
            {
                return;
            }

            base.Load3DWorld();
            // The aspect ratio serves as the half-width of the orthographic box below, whose
            // half-height is fixed at 1: a ratio of 1.5 gives x from -1.5 to 1.5 and y from -1 to
            // 1.
            float width = this.GetAspectRatio();

            this.MakeCurrent();
            GL.MatrixMode( MatrixMode.Projection );
            GL.LoadIdentity();

            if ( this.perspective )
            {
                // The near plane is fixed at 1.0 here, unlike Load2DSurface, which uses
                // nearClippingPlane.
                GLU.gluPerspective( this.fieldOfView, width, 1.0d, this.farClippingPlane );
            }
            else
            {
                GL.Ortho( -width, width, -1.0d, 1.0d, 1.0d, this.farClippingPlane ); //zoom
            }

            // Switching back to the modelview matrix leaves later transform calls acting on the
            // scene and not on the projection.
            GL.MatrixMode( MatrixMode.Modelview );
        }

        /// <summary>
        /// This is a specialisation of viewport.  It changes the perspective to a 2D plane (orthogonal).
        /// </summary>
        public override void Load2DSurface()
        {
            float width = this.GetAspectRatio();

            this.MakeCurrent();
            GL.MatrixMode( MatrixMode.Projection );
            GL.LoadIdentity();

            // Same box as the orthographic branch of Load3DWorld, but the depth range runs from
            // nearClippingPlane to farClippingPlane.
            GL.Ortho( -width, width, -1.0d, 1.0d, this.nearClippingPlane, this.farClippingPlane ); //zoom

            GL.MatrixMode( MatrixMode.Modelview );
        }

        public override void SetScene()
        {
        }

        public override void ApplyScale( double factor )
        {
            // Multiplies into whichever matrix is current, so the factor compounds with earlier
            // scales: 2 then 3 gives 6.
            glDrawingMethods.Scale( factor, factor, factor );
        }

        public override void ApplyZoom( ref Matrix matrix )
        {
        }

        /// <summary>
        /// Apply the pan and zoom features.
        /// </summary>
        public override void ApplyZoom()
        {
            if ( this.perspective )
            {
                // In perspective the scene is pushed 5 units back so it sits in front of the near
                // plane at 1.
                glDrawingMethods.Translate( 0.0, 0.0, -5d );
            }
            else
            {
                if ( this.CameraCenter == null )
                {
                    // Without a camera centre the scene is placed one unit beyond the middle of
                    // the depth range: a farClippingPlane of 99 gives a shift of -(100)/2 - 1 =
                    // -51 along z.
                    glDrawingMethods.Translate( 0.0, 0.0, -( this.farClippingPlane + 1 ) / 2 - 1.0 );
                }
                else
                {
                    glDrawingMethods.Translate( this.CameraCenter[ 0 ], this.CameraCenter[ 1 ], this.CameraCenter[ 2 ] );
                }
            }

            // The uniform zoom factor is applied after the translation, so the camera shift is not
            // scaled by it.
            glDrawingMethods.Scale( this.scaleModifier, this.scaleModifier, this.scaleModifier );
        }

        /// <summary>
        /// rotate in 3 dimensions
        /// </summary>
        public override void Rotate( float angle , float x, float y, float z )
        {
            // OpenGL rotations take the angle in degrees about the axis (x, y, z).
            glDrawingMethods.Rotate( angle, x, y, z );
        }

        /// <summary>
        /// Sets the width of lines drawn.
        /// </summary>
        public override void SetLineWidth( int width )
        {
            // The width is in pixels and lasts until it is set again, because GL keeps it as
            // state.
            GL.LineWidth( width );
        }

        /// <summary>
        /// Resets the view matrix.
        /// </summary>
        public override void ResetView()
        {
            base.ResetView();
            // Only the matrix currently selected by GL.MatrixMode is reset, not both stacks.
            GL.LoadIdentity();
        }

        /// <summary>
        /// Relocates the axis model.
        /// </summary>
        public override void SetAxis( float scale, float x, float y, float z )
        {
            // The current matrix is saved and replaced by identity, so the axis model is placed in
            // its own frame, free of the scene's transform; this method does not pop the saved
            // matrix.
            GL.PushMatrix();
            GL.LoadIdentity();
            glDrawingMethods.Translate( x, y, z );
            glDrawingMethods.Scale( scale, scale, scale );
            // Multiplying by the rotation part only turns the axis model with the view while
            // keeping it at the given position and size.
            GL.MultMatrix( this.projectionMatrixRotation.ToArray() );
        }

        /// <summary>
        /// Build the viewing direction triad
        /// </summary>
        public override void SetDir( double[] zAxis, double[] nyAxis, double[] pos, double scalar, double rotAngle, double tiltAngle )
        {
            // The triad is first moved to pos, then turned by rotAngle about zAxis and by
            // tiltAngle about nyAxis, both in degrees.
            glDrawingMethods.Translate( pos[ 0 ], pos[ 1 ], pos[ 2 ] );
            glDrawingMethods.Rotate( rotAngle, zAxis[ 0 ], zAxis[ 1 ], zAxis[ 2 ] );
            glDrawingMethods.Rotate( tiltAngle, nyAxis[ 0 ], nyAxis[ 1 ], nyAxis[ 2 ] );
        }

        /// <summary>
        /// Makes the grid plane to draw on.
        /// </summary>
        public override void SetGrid( int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction )
        {
            // The identity matrix is passed by reference to RotateGridPlane for it to fill in.
            var rotation = Matrix.Identity;

            // This overload starts from identity and reapplies zoom and rotation, so the grid
            // follows the view orientation but not the scene translation.
            GL.LoadIdentity();
            this.ApplyZoom();
            GL.MultMatrix( this.projectionMatrixRotation.ToArray() );

            this.RotateGridPlane( (Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref rotation );

            float[] translationVector = new float[ 3 ];

            // Only the depth component is set and the other two stay 0: with depthAxis 2 and
            // direction[2] = 1 the grid is shifted by (0, 0, -1).
            translationVector[ depthAxis ] = ( -1 ) * direction[ depthAxis ];
            glDrawingMethods.Translate( translationVector[ 0 ], translationVector[ 1 ], translationVector[ 2 ] );
        }

        /// <summary>
        /// Makes the grid plane to draw on.
        /// </summary>
        public override void SetGrid( int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction, double[] gridCentre, double groundLevel )
        {
            var rotation = Matrix.Identity;

            // This overload builds on the current matrix without resetting it, and a null centre
            // keeps the grid at the present origin.
            if ( gridCentre != null )
            {
                glDrawingMethods.Translate( gridCentre[ 0 ], gridCentre[ 1 ], gridCentre[ 2 ] );
            }

            this.RotateGridPlane( (Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref rotation );

            double[] translationVector = new double[ 3 ];

            // The grid sits at groundLevel along the depth axis, signed by direction: groundLevel
            // 100 with direction[depthAxis] = -1 moves it by -100 on that axis.
            translationVector[ depthAxis ] = groundLevel * direction[ depthAxis ];
            glDrawingMethods.Translate( translationVector[ 0 ], translationVector[ 1 ], translationVector[ 2 ] );
        }

        public override void SetSnap( double[] lcs )
        {
            // As in SetAxis, the snap marker gets its own frame pushed on the matrix stack and is
            // not popped here.
            GL.PushMatrix();
            GL.LoadIdentity();
            // lcs holds the snap position in its first two entries and the uniform scale in its
            // third; z is kept at 0.
            glDrawingMethods.Translate( lcs[ 0 ], lcs[ 1 ], 0 );
            glDrawingMethods.Scale( lcs[ 2 ], lcs[ 2 ], lcs[ 2 ] );
        }

        /// <summary>
        /// Apply an adjustment of coordinate relative to an object.  VectorSpace implementation.
        /// </summary>
        /// <param name="space">Object's vector space.</param>
        /// <param name="bDraw">True - draws an axis model for the applied coordinate vector space.</param>
        /// <param name="scale">A blunt uniform scale factor applied to the object.</param>
        /// <param name="rotmatrix">An optional off-axis additional rotation applied to the object.</param>
        /// <param name="mtx">An object representing the old coordinate space saved before the transformation.</param>
        public override void ApplyLocalCoordinates( VectorSpace space, bool bDraw, double scale, float[] rotmatrix, out object mtx )
        {
            // The base call fills mtx, the saved coordinate space, before any transform is applied
            // here.
            base.ApplyLocalCoordinates( space, bDraw, scale, rotmatrix, out mtx );

            //transform and position, whenever necessary
            var dist = space.GetTransform();
            var pos = space.GetPosition().Coord;

            // The transform is applied only when bDraw is true; otherwise the matrix is left as
            // the base call leaves it.
            if ( bDraw )
            {
                // The transform entries used are: dist[0] the turn about -Y, dist[1] the
                // inclination about Z, dist[2] a uniform scale and dist[3] the offset along the
                // turned X axis.
                glDrawingMethods.Translate( pos[ 0 ], pos[ 1 ], pos[ 2 ] );
                glDrawingMethods.Rotate( dist[ 1 ], 0.0, 0.0, 1.0 ); // inclination
                glDrawingMethods.Rotate( dist[ 0 ], 0.0, -1.0, 0.0 );
                glDrawingMethods.Translate( dist[ 3 ], 0.0, 0.0 ); // distance from centre

                glDrawingMethods.Scale( dist[ 2 ], dist[ 2 ], dist[ 2 ] );

                if ( rotmatrix != null )
                {
                    // The translation comes from rotmatrix entries 3, 5 and 4, taken in that order
                    // as x, y and z.
                    glDrawingMethods.Translate( rotmatrix[ 3 ], rotmatrix[ 5 ], rotmatrix[ 4 ] );
                }

                if ( rotmatrix != null )
                {
                    // Rotations about X, Y and Z use entries 0 to 2 in degrees; because of
                    // post-multiplication the Z turn acts on vertices first.
                    glDrawingMethods.Rotate( rotmatrix[ 0 ], 1, 0, 0 );
                    glDrawingMethods.Rotate( rotmatrix[ 1 ], 0, 1, 0 );
                    glDrawingMethods.Rotate( rotmatrix[ 2 ], 0, 0, 1 );
                }

                // A scale of 0 is taken as no extra scale, so the step is skipped.
                if ( scale != 0 )
                {
                    glDrawingMethods.Scale( scale, scale, scale );
                }
            }
        }

        /// <summary>
        /// Apply an adjustment of coordinate relative to an object.  Spatial coordinates implementation.
        /// </summary>
        /// <param name="rotationCentre">The origin of a synodic circular motion.</param>
        /// <param name="rotationAngle">Degrees to move around rotation centre.</param>
        /// <param name="tiltAngle">Degrees to move around rotation centre forward and backward.</param>
        /// <param name="displacement">A vector of radial displacement from rotation centre.</param>
        /// <param name="scale">A uniform scale factor applied to the object.</param>
        public override void ApplyLocalCoordinates( Coordinate rotationCentre, double rotationAngle, double tiltAngle, Coordinate displacement, double scale )
        {
            // Translating to the centre, rotating and translating back turns the object about
            // rotationCentre, not about the origin; a null centre skips the rotation entirely.
            if ( (object)rotationCentre != null )
            {
                glDrawingMethods.Translate( rotationCentre.X, rotationCentre.Y, rotationCentre.Z );
                // Tilt is about the negative X axis; because it is written before the Z rotation,
                // vertices get the Z rotation first.
                glDrawingMethods.Rotate( tiltAngle, -VectorSpace.XAxis[ 0 ], -VectorSpace.XAxis[ 1 ], -VectorSpace.XAxis[ 2 ] );
                glDrawingMethods.Rotate( rotationAngle, VectorSpace.ZAxis[ 0 ], VectorSpace.ZAxis[ 1 ], VectorSpace.ZAxis[ 2 ] );
                glDrawingMethods.Translate( -rotationCentre.X, -rotationCentre.Y, -rotationCentre.Z );
            }

            // The displacement is added after the rotation, so it is not turned with the object.
            if ( (object)displacement != null )
            {
                glDrawingMethods.Translate( displacement.X, displacement.Y, displacement.Z );
            }

            // The scale is applied in every case, so a value of 1 leaves sizes unchanged.
            glDrawingMethods.Scale( scale, scale, scale );
        }

        /// <summary>
        /// Extraction of openGL information such as vendor.
        /// </summary>
        public override string[] GLInfo()
        {
            // Slot 0 holds the vendor, slot 1 the version and slot 2 "Yes" or "No" for vertex
            // buffer object support.
            string[] hWInfo = new string[3];

            try
            {
                hWInfo[ 0 ] = GL.GetString( StringName.Vendor );
                hWInfo[ 1 ] = GL.GetString( StringName.Version );
                // The extension string is space-separated, so splitting gives whole names and
                // Contains matches one exactly, not as a substring.
                var extensions = GL.GetString( StringName.Extensions ).Split( ' ' );
                if ( extensions.Contains( "GL_ARB_vertex_buffer_object" ) )
                {
                    hWInfo[ 2 ] = "Yes";
                }
                else
                {
                    hWInfo[ 2 ] = "No";
                }

                ViewPanel.CheckError();
            }
            catch ( Exception exp1 )// hope that next time it will work; otherwise it is fatal error for sure...
            {
                // On any failure all three slots become "?", so callers always get three entries.
                hWInfo[ 0 ] = "?";
                hWInfo[ 1 ] = "?";
                hWInfo[ 2 ] = "?";
                Console.WriteLine( "Warning: Driver info not accessible." );
                Logger.WriteLog( MessageTypeEnum.Fatal, string.Format( "Driver info not accessible. Error: {0}", exp1 ) );
            }

            return hWInfo;
        }

        /// <summary>
        /// Writes a pixelformat description (color depth) to the output stream (for debugging).
        /// </summary>
        public override void PrintGraphicsFormat()
        {
            Logger.WriteLog( MessageTypeEnum.Debug, "Trying to print graphic information" );

            // Without a viewer control nothing is printed; the cast assumes the viewer is an
            // OpenTK GLControl.
            if ( this.glControl3DViewer != null )
            {
                var control = (GLControl)(object)this.glControl3DViewer;

                Console.WriteLine( "Context: " + control.Context.ToString() );
                Console.WriteLine( "GraphicsMode: " + control.GraphicsMode.ToString() );
                Console.WriteLine( "WindowInfo: " + control.WindowInfo.ToString() );
                Console.WriteLine( "AccumulatorFormat: " + control.GraphicsMode.AccumulatorFormat.ToString() );
                Console.WriteLine( "Buffers: " + control.GraphicsMode.Buffers.ToString() );
                Console.WriteLine( "ColorFormat: " + control.GraphicsMode.ColorFormat.ToString() );
                Console.WriteLine( "Depth: " + control.GraphicsMode.Depth.ToString() );
                Console.WriteLine( "Samples: " + control.GraphicsMode.Samples.ToString() );
                Console.WriteLine( "Stencil: " + control.GraphicsMode.Stencil.ToString() );
                Console.WriteLine( "Stereo: " + control.GraphicsMode.Stereo.ToString() );

                // The library's default mode is printed after the control's own, so the two can be
                // compared line by line.
                Console.WriteLine( "Default: " + OpenTK.Graphics.GraphicsMode.Default.ToString() );
                Console.WriteLine( "AccumulatorFormat: " + OpenTK.Graphics.GraphicsMode.Default.AccumulatorFormat.ToString() );
                Console.WriteLine( "Buffers: " + OpenTK.Graphics.GraphicsMode.Default.Buffers.ToString() );
                Console.WriteLine( "ColorFormat: " + OpenTK.Graphics.GraphicsMode.Default.ColorFormat.ToString() );
                Console.WriteLine( "Depth: " + OpenTK.Graphics.GraphicsMode.Default.Depth.ToString() );
                Console.WriteLine( "Samples: " + OpenTK.Graphics.GraphicsMode.Default.Samples.ToString() );
                Console.WriteLine( "Stencil: " + OpenTK.Graphics.GraphicsMode.Default.Stencil.ToString() );
                Console.WriteLine( "Stereo: " + OpenTK.Graphics.GraphicsMode.Default.Stereo.ToString() );
            }
        }

        /// <summary>
        /// Called by the Debug state to string all of the current OpenGL errors
        /// </summary>
        public static void CheckError()
        {
            // GL.GetError returns one recorded error flag per call and clears it, so this reports
            // only the first pending error.
            ErrorCode error = GL.GetError();

            if ( error != ErrorCode.NoError ) // "0" == OpenGL.ErrorCode.NO_ERROR
            {
                // The exception message is the error code's enum name.
                throw new Exception( error.ToString() );
            }
        }

        /// <summary>
        /// Makes the current GL window current before doing anything with OpenGL
        /// </summary>
        protected override void MakeCurrent()
        {
            ( (GLControl)(object)this.glControl3DViewer ).MakeCurrent();
        }

        /// <summary>Enables or disables GL_CULL_FACE.</summary>
        protected override void ApplyCullFace( bool enable )
        {
            // The cull state stays set in the GL context until it is changed again.
            glFramework.EnableCullFace( enable );
        }

        protected override SlimDX.Matrix GetModelviewMatrixDX()
        {
            // Returns the stored view matrix; the GL modelview stack is not read here.
            return currentViewMatrix;
        }

        /// <summary>
        /// Gets current transformation the current GL_MODELVIEW_MATRIX.
        /// </summary>
        protected override double[] GetModelviewMatrix()
        {
            // The array is zero-filled, so if the read throws the caller gets sixteen zeros, not
            // an identity matrix.
            double[] mvMatrix = new double[ 16 ];

            try
            {
                GL.GetDouble( GetPName.ModelviewMatrix, mvMatrix );
            }
            catch ( Exception exc1 )
            {
                Console.WriteLine( "Warning: Unable to retrieve the current modelview matrix!" );
                Logger.WriteLog( MessageTypeEnum.Warning, string.Format( "Unable to retrieve the current modelview matrix! Error:{0}", exc1.Message ) );
            }

            return mvMatrix;
        }

        protected override SlimDX.Matrix GetProjectionMatrixDX()
        {
            // Returns the stored projection matrix; the GL projection stack is not read here.
            return currentProjMatrix;
        }

        /// <summary>
        /// Gets current projection matrix.
        /// </summary>
        protected override double[] GetProjectionMatrix()
        {
            double[] pMatrix = new double[ 16 ];

            try
            {
                // A failed read leaves the zero-filled array.
                GL.GetDouble( GetPName.ProjectionMatrix, pMatrix );
            }
            catch ( Exception exc1 )
            {
                Console.WriteLine( "Warning: Unable to retrieve the current projection matrix!" );
                Logger.WriteLog( MessageTypeEnum.Warning, string.Format( "Unable to retrieve the current projection matrix! Error:{0}", exc1.Message ) );
            }

            return pMatrix;
        }

        /// <summary>Current GL_VIEWPORT.</summary>
        protected override Viewport GetViewportDX()
        {
            if ( viewPortReadAccess )
            {
                try
                {
                    var viewPort = new int[ 4 ];
                    GL.GetInteger( GetPName.Viewport, viewPort );
                    // GL_VIEWPORT gives x, y, width and height; the depth range is taken from the
                    // clipping planes as floats.
                    return new Viewport( viewPort[ 0 ], viewPort[ 1 ], viewPort[ 2 ], viewPort[ 3 ], (float)this.nearClippingPlane, (float)this.farClippingPlane );
                }
                catch ( Exception exc1 )
                {
                    // After one failure GL is never asked again, so an 800 by 600 client area
                    // yields a viewport of (0, 0, 800, 600) from then on.
                    viewPortReadAccess = false;
                    Console.WriteLine( "Warning: Unable to retrieve the current viewport!" );
                    Logger.WriteLog( MessageTypeEnum.Warning, string.Format( "Unable to retrieve the current viewport! Error: {0}", exc1.Message ) );
                }
            }

            // Reached both after a failure and once reading has been switched off.
            return new Viewport( 0, 0, this.ClientSize.Width, this.ClientSize.Height, (float)this.nearClippingPlane, (float)this.farClippingPlane );
        }

        protected override int[] GetViewport()
        {
            int[] viewport = new int[ 4 ];

            if ( viewPortReadAccess )
            {
                try
                {
                    GL.GetInteger( GetPName.Viewport, viewport );
                    return viewport;
                }
                catch ( Exception exc1 )
                {
                    // Shares the switch with GetViewportDX, so a failure in either turns off GL
                    // reads in both.
                    viewPortReadAccess = false;
                    Console.WriteLine( "Warning: Unable to retrieve the current viewport!" );
                    Logger.WriteLog( MessageTypeEnum.Warning, string.Format( "Warning: Unable to retrieve the current viewport! Error:{0}", exc1.Message ) );
                }
            }

            // The fallback covers the whole client area from the corner (0, 0).
            viewport = new int[] { 0, 0, this.ClientSize.Width, this.ClientSize.Height };
            return viewport;
        }

        /// <summary>
        /// Method that examines objects in the scene 'around' the position
        /// the user has clicked with the mouse. Used for object selection.
        /// Binds names to the objects in order to determine what the user
        /// selected. Transparent.
        /// </summary>
        protected override Guid[] PickObject( int winX, int winY, bool sort )
        {
            // Without GPU selection mode, picking is left to the base class.
            if ( !this.GPURenderModeSelect )
            {
                return base.PickObject( winX, winY, sort );
            }

            Console.WriteLine( "PickObject: x:{0}, y:{1}, w:{2}, h:{3}", winX, winY, this.PickRadius[ 0 ] * 2.0f, this.PickRadius[ 1 ] * 2.0f );
            // Occupied only causes a warning; a second pick still runs and then clears the flag
            // when it ends.
            if ( ViewPanel.Occupied )
            {
                Console.WriteLine( "Warning: Picking was not used in a thread-safe manner." );
            }

            ViewPanel.Occupied = true; // Protect
            this.MakeCurrent();
            // Making the context current and clearing rebuilds the modelview matrix before the
            // selection pass draws.
            this.ClearScreen();
            var hits = this.PickObjectI( winX, winY, sort );
            Console.WriteLine( "{0} hits", hits.Length );
            ViewPanel.Occupied = false; // Protect

            // Each hit is an index into the graph list, or into selectionMask when a mask is set,
            // and is turned into that element's ID in hit order.
            int ieov = hits.Length;

            Guid[] objArray = new Guid[ ieov ];

            if ( this.selectionMask == null )
            {
                ElementList objList = DrawingModel.GetGraph();

                for ( var i = 0; i < ieov; i++ )
                {
                    // Without a mask, hit names index the drawing model's full graph.
                    objArray[ i ] = ( (OrderedDictionary<Guid, Graph>)objList )[ hits[ i ] ].ID;
                }
            }
            else
            {
                List<SceneElement> objList = this.selectionMask;

                for ( var i = 0; i < ieov; i++ )
                {
                    // With a mask, hit names index the masked elements, so the same number can
                    // denote a different element than in the unmasked case.
                    objArray[ i ] = objList[ hits[ i ] ].ID;
                }
            }

            return objArray;
        }

        private int[] PickObjectI( int winX, int winY, bool sort )
        {
            // Each hit record holds four uints (name count, minimum depth, maximum depth, one
            // name), so the buffer has room for one record per item in the model.
            int iLimit = DrawingModel.TotalItemCount * 4;
            var selectObject = new uint[ iLimit ];
            uint hits;
            uint isEmpty = 0;

            // Both are read before the projection is changed below, so the pick matrix wraps the
            // projection the view was drawn with.
            var projectionMatrix = this.GetProjectionMatrix();
            var viewport = this.GetViewport();

            // Holds the pick centre and a pick box of twice PickRadius on each side: a radius of 3
            // gives a 6 by 6 pixel region.
            var rpoint = new double[]
            {
                winX, winY, this.PickRadius[ 0 ] * 2.0f, this.PickRadius[ 1 ] * 2.0f,
            };

            GL.SelectBuffer( iLimit, selectObject );
            GL.RenderMode( RenderingMode.Select );
            GL.InitNames();
            // A zero name is pushed so that each later LoadName has a slot on the name stack to
            // replace.
            GL.PushName( isEmpty );

            GL.MatrixMode( MatrixMode.Projection );
            GL.PushMatrix();
            GL.LoadIdentity();
            // gluPickMatrix narrows the view volume to the pick box, and multiplying by the saved
            // projection keeps everything else as in the normal view.
            GLU.gluPickMatrix( rpoint[ 0 ], rpoint[ 1 ], rpoint[ 2 ], rpoint[ 3 ], viewport );
            GL.MultMatrix( projectionMatrix );
            GL.MatrixMode( MatrixMode.Modelview );

            // Draws the view ports selected selected for this object within the new view volume.
            this.Display( DisplayGroup.SelectMask );

            GL.MatrixMode( MatrixMode.Projection );
            // The saved projection is restored before leaving selection mode so the next normal
            // frame uses it.
            GL.PopMatrix();

            GL.MatrixMode( MatrixMode.Modelview );

            // Exit the selection mode and jump back to render mode
            // the function returns the number of hits.
            hits = (uint)GL.RenderMode( RenderingMode.Render );

            // make sure we have a valid number as defined by the counter
            hits = this.ClearFalsePositives( selectObject, hits );

            // The result array is sized from the checked hit count, so it is empty when nothing
            // was hit.
            var res = new int[ hits ];

            if ( hits > 0 )
            {
                if ( sort )
                {
                    this.SortBuffer( selectObject, hits ); // smaller values of ID indicate closer values to the user
                }

                for ( uint i = 0; i < (long)hits; i++ ) // create an indexing of hits, the ordering of the hits are sorted.
                {
                    // With one name per record the name is the fourth uint: hit 2's name is at
                    // index 2 * 4 + 3 = 11.
                    res[ i ] = (int)selectObject[ ( i * 4 ) + 3 ]; // transfer the GUI ID
                }
            }

            return res;
        }

        /// <summary>
        /// Sets the drawing colour prior to drawing an item.
        /// </summary>
        protected override void LoadName( int name )
        {
            // Replaces the top of the name stack, so every item drawn afterwards reports this name
            // until the next call.
            GL.LoadName( name ); // the ID associated with the colour
        }

        /// <summary>
        /// Specifies the background colour of the window.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                // Before the context exists only the stored colour changes; GL takes it over when
                // the context exists.
                if ( this.IsInitialized() )
                {
                    this.MakeCurrent();
                    glFramework.ClearColour( value );
                }

                // The base value is stored in either case so that the getter returns the new
                // colour.
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Called when this panel recieves Control.Paint event.
        /// All of the methods used to draw into the OpenGL window
        /// are located in this method.
        /// </summary>
        /// <remarks>
        /// Rotations and translations are applied to the viewport only,
        /// the scene is moved inside, and not the other way around.
        /// </remarks>
        protected override void GlControl3DViewer_Paint( object sender, PaintEventArgs e )
        {
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Console.WriteLine( "The panel with projection '" + this.projectionPOW.ToString() + "' recieved a Control.Paint event." );
                Logger.WriteLog( MessageTypeEnum.Debug, "The panel with projection '" + this.projectionPOW.ToString() + "' recieved a Control.Paint event." );
            }

            // Paint events before the GL context is ready draw nothing, not even the border.
            if ( this.IsInitialized() )
            {
                var debugLocation = 0;
                try
                {
                    // debugLocation records the last stage reached, so a throw inside Display is
                    // logged as 3 and one during the buffer swap as 4.
                    debugLocation = 1;
                    this.MakeCurrent();
                    ViewPanel.CheckError();
                    debugLocation = 2;
                    this.ClearScreen();
                    ViewPanel.CheckError();
                    debugLocation = 3;
                    this.Display();
                    ViewPanel.CheckError();
                    debugLocation = 4;
                    ( (GLControl)(object)this.glControl3DViewer ).SwapBuffers();
                    ViewPanel.CheckError();
                    debugLocation = 5;
                }
                catch ( Exception exc1 )
                {
                    Console.WriteLine( "Warning: Drawing of the 3D-view failed (" + debugLocation.ToString() + ") due to \"" + exc1.Message + "\"." );
                    Logger.WriteLog( MessageTypeEnum.Fatal, string.Format( "Painting the 3D-view failed ({0}). Error: {1}", debugLocation, exc1 ) );
                }

                // The border is drawn even if a drawing stage threw.
                this.PaintBorder();
            }
        }

        /// <summary>
        /// Initialises the control for the first time. Called by the Control.Load() event.
        /// </summary>
        protected override void InitializeGL( object sender, EventArgs e )
        {
            Logger.WriteLog( MessageTypeEnum.Debug, "Initialising 3D-renderer." );

            try
            {
                // Resizing first sets the viewport and a default perspective projection before any
                // other state is set.
                this.ResizeGL( null, null );
                GL.ClearColor( this.backgroundColour[ 0 ], this.backgroundColour[ 1 ], this.backgroundColour[ 2 ], this.backgroundColour[ 3 ] );
                GL.Enable( EnableCap.DepthTest );
                // LEQUAL lets a fragment at the same depth as one already drawn pass, so later
                // items at equal depth are still drawn.
                GL.DepthFunc( DepthFunction.Lequal );

                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Logger.WriteLog( MessageTypeEnum.Debug, "Setting lighting conditions..." );
                }

                LightModel.Init( this.DrawUsingTexture );

                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Logger.WriteLog( MessageTypeEnum.Debug, "LightModel initialized...done." );
                }

                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Logger.WriteLog( MessageTypeEnum.Debug, "Calculating projection matrix..." );
                }

                // SetProjection receives true only when UndefinedMatrix reports so, and false
                // otherwise.
                if ( this.UndefinedMatrix() )
                {
                    this.SetProjection( this.projectionPOW, true );
                }
                else
                {
                    this.SetProjection( this.projectionPOW, false );
                }

                ViewPanel.CheckError();

                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Logger.WriteLog( MessageTypeEnum.Debug, "Checking initialization errors...done." );
                }
            }
            catch ( Exception exp1 )
            {
                if ( DebugLevelStatus == DebugLevel.EngineFailure )
                {
                    Console.WriteLine( " \"" + exp1.Message + "\"." );
                    Logger.WriteLog( MessageTypeEnum.Fatal, "...\"" + exp1.Message + "\"." );
                }

                Console.WriteLine( "3D-view initialisation failure." );
                Logger.WriteLog( MessageTypeEnum.Fatal, string.Format( "3D-view initialisation failure. Error: {0}", exp1 ) );

                // The driver details are logged on failure to help tell a missing driver feature
                // from other faults.
                var infogl = this.GLInfo();
                Logger.WriteLog( MessageTypeEnum.Debug, string.Format( "Vendor: {0}", infogl[ 0 ] ) );
                Logger.WriteLog( MessageTypeEnum.Debug, string.Format( "Version: {0}", infogl[ 1 ] ) );
                Logger.WriteLog( MessageTypeEnum.Debug, string.Format( "VBO: {0}", infogl[ 2 ] ) );
            }

            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "Initialized 3D-renderer." );
            }
        }

        /// <summary>
        /// Performs resizing of the control.
        /// </summary>
        protected override void BaseResizeGL( object sender, EventArgs e )
        {
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(0)" );
            }

            // The context must be current before GL.Viewport, or the size would go to another
            // panel's context.
            this.MakeCurrent();

            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(1)" );
            }

            // The viewport covers the whole control in pixels.
            GL.Viewport( 0, 0, this.Width, this.Height );

            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(2)" );
            }

            GL.MatrixMode( MatrixMode.Projection );
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(3)" );
            }

            GL.LoadIdentity();
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(4)" );
            }

            // A 60-degree perspective with planes at 1 and 1000 is a default; Load3DWorld and
            // Load2DSurface replace it with the panel's own projection.
            GLU.gluPerspective( 60.0, this.AspectRatio, 1.0, 1000.0 );
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(5)" );
            }

            GL.MatrixMode( MatrixMode.Modelview );
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(6)" );
            }

            // The modelview matrix is reset so the next frame starts from identity.
            GL.LoadIdentity();
            if ( DebugLevelStatus == DebugLevel.EngineFailure )
            {
                // The numbered debug messages mark each step reached, so a log ending at
                // base_Resize(3) points to the identity load that follows it.
                Logger.WriteLog( MessageTypeEnum.Debug, "base_Resize(done)" );
            }
        }
    }
}
