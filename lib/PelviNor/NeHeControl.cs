/*
 * Renders a ViewPanel scene through OpenGL immediate mode inside a child NeHeAdapter control that
 * fills the panel. The constructors build that child and hook its Load, PaintGL and Resize events.
 * Each paint binds the child's device and rendering contexts, then ClearScreen rebuilds the
 * modelview matrix from zoom, the projection·camera·world product, the view origin and the fit
 * scale. Display then draws, and the buffers are swapped. Load3DWorld and Load2DSurface set the
 * projection matrix. Picking redraws in GL selection mode and maps hit names back to scene element
 * IDs.
 */
using System;
using System.Collections.Generic;
using OpenGL;
using OpenTK;
using System.ComponentModel;
using System.Diagnostics;
using SyvoLia.Graphics;
using SyvoLia.Graphics.Base;
using SyvoLia.Baseclasses;
using System.Windows.Forms;       // For Integration with the Windows Forms designer
using SyvoLia.Baseclasses.Collections;
using SlimDX;
using SlimDX.Direct3D9;
namespace PelviNor {
    public class NeHeControl : ViewPanel {
	/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both constructors choose immediate-mode primitives before Create3DViewer, so the drawing
		/// methods are set before the child control exists.
		/// </summary>
		public NeHeControl() {
			glDrawingMethods = new NeHeDrawingPrimitives();
			glDrawingMethods.Optimized = DrawingPrimitives.Optimization.ImmediateMode;
			Create3DViewer();
		}

		/// <summary>
		/// Same setup as the parameterless constructor, after the base has received the scene graph
		/// and projection.
		/// </summary>
		public NeHeControl(SceneGraph sceneGraph, Projection projection)
			: base(sceneGraph, projection) {
			glDrawingMethods = new NeHeDrawingPrimitives();
			glDrawingMethods.Optimized = DrawingPrimitives.Optimization.ImmediateMode;
			Create3DViewer();
		}

		private void Create3DViewer() {
			// Clearing first leaves the new NeHeAdapter as the panel's only child control.
			this.Controls.Clear();
			glControl3DViewer = new NeHeAdapter();
			this.SuspendLayout();
			// 
			// GLControl3DViewer
			// 
			glControl3DViewer.BackColor = BackColor;
			// With Dock set to Fill, the 150x150 size is only a starting value; the child follows
			// the panel's client area.
			glControl3DViewer.Dock = DockStyle.Fill;
			glControl3DViewer.Location = new System.Drawing.Point(0, 0);
			glControl3DViewer.Name = "GLControl3DViewer";
			glControl3DViewer.Size = new System.Drawing.Size(150, 150);
			glControl3DViewer.TabIndex = 0;

			glControl3DViewer.SendToBack();
			// PaintGL exists only on NeHeAdapter, hence the cast. The other two events are reached
			// through the field's own type.
			glControl3DViewer.Load += new EventHandler(GlControl3DViewer_Load);
			((NeHeAdapter)glControl3DViewer).PaintGL += new PaintEventHandler(GlControl3DViewer_Paint);
			glControl3DViewer.Resize += new EventHandler(GlControl3DViewer_Resize);
			this.Controls.Add((Control)glControl3DViewer);

			// Passing false resumes layout without forcing an immediate layout pass.
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Any exception from the base disposal is caught, written to the console and logged, and
		/// not rethrown to the caller.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				if (disposing) {
					if (components != null) {
						components.Dispose();
					}
				}
				base.Dispose(disposing);
				Logger.WriteLog(MessageTypeEnum.Debug, "ViewPanel.Dispose(): OK");
			}
			catch (Exception e) {
				string errMsg;
				errMsg = "ViewPanel.Dispose(): Exception " + e.Message;
				Console.WriteLine(errMsg);
				Logger.WriteLog(MessageTypeEnum.Error, errMsg);
			}
		}

		// **************** High Level OpenGL for 3-D view ************

		/** The primary objective of this function is to clear the screen, but it will
		* also reset the viewing matrix, lighting, fog, color aspects of the system.
		*/
		public override void ClearScreen() {
			// Receives the 16 values of the current modelview matrix, in OpenGL's column-major
			// order.
			double[] mModelviewMatrix = new double[16];

			try {
				GL.glClear(GL.GL_COLOR_BUFFER_BIT | GL.GL_DEPTH_BUFFER_BIT);

				// Reset The Current Modelview Matrix
				GL.glMatrixMode(GL.GL_MODELVIEW);                     // Select The Modelview Matrix
				GL.glLoadIdentity();                            // Reset The Modelview Matrix
				// Starts from identity so the zoom offset and scale are applied exactly once per
				// frame.
				ApplyZoom();
				GL.glGetDoublev(GL.GL_MODELVIEW_MATRIX, mModelviewMatrix);

				
				OpenTK.Matrix4d glproj;
				OpenTK.Matrix4d modelframe;
				modelframe = new OpenTK.Matrix4d(mModelviewMatrix[0], mModelviewMatrix[1],
								mModelviewMatrix[2], mModelviewMatrix[3],
								mModelviewMatrix[4], mModelviewMatrix[5],
								mModelviewMatrix[6], mModelviewMatrix[7],
								mModelviewMatrix[8], mModelviewMatrix[9],
								mModelviewMatrix[10], mModelviewMatrix[11],
								mModelviewMatrix[12], mModelviewMatrix[13],
								mModelviewMatrix[14], mModelviewMatrix[15]);

				Matrix _projectionMatrix;
				// SlimDX stores row-vector matrices, so ToArray's row order puts the translation
				// in elements 12–14, where glMultMatrixf expects it. This multiply is the only
				// step in the block that changes GL state.
				_projectionMatrix = projectionMatrix * transCamera * transMatrix;
				GL.glMultMatrixf(_projectionMatrix.ToArray());
				OpenTK.Matrix4d _mD;
				// The OpenTK copies below mirror the GL stack only for the PrintMatrix
				// diagnostics. They do not affect what is drawn.
				_mD = new OpenTK.Matrix4d((double)_projectionMatrix.M11, (double)_projectionMatrix.M12,
												 (double)_projectionMatrix.M13, (double)_projectionMatrix.M14,
												 (double)_projectionMatrix.M21, (double)_projectionMatrix.M22,
												 (double)_projectionMatrix.M23, (double)_projectionMatrix.M24,
												 (double)_projectionMatrix.M31, (double)_projectionMatrix.M32,
												 (double)_projectionMatrix.M33, (double)_projectionMatrix.M34,
												 (double)_projectionMatrix.M41, (double)_projectionMatrix.M42,
												 (double)_projectionMatrix.M43, (double)_projectionMatrix.M44);
				PrintMatrix("matrixMD", _mD);
				// Rotate the projection
				OpenTK.Matrix4d _mP;
				_mP = new OpenTK.Matrix4d((double)projectionMatrix.M11, (double)projectionMatrix.M12,
												 (double)projectionMatrix.M13, (double)projectionMatrix.M14,
												 (double)projectionMatrix.M21, (double)projectionMatrix.M22,
												 (double)projectionMatrix.M23, (double)projectionMatrix.M24,
												 (double)projectionMatrix.M31, (double)projectionMatrix.M32,
												 (double)projectionMatrix.M33, (double)projectionMatrix.M34,
												 (double)projectionMatrix.M41, (double)projectionMatrix.M42,
												 (double)projectionMatrix.M43, (double)projectionMatrix.M44);
				// Rotate the camera
				OpenTK.Matrix4d _mC;
				_mC = new OpenTK.Matrix4d((double)transCamera.M11, (double)transCamera.M12,
												 (double)transCamera.M13, (double)transCamera.M14,
												 (double)transCamera.M21, (double)transCamera.M22,
												 (double)transCamera.M23, (double)transCamera.M24,
												 (double)transCamera.M31, (double)transCamera.M32,
												 (double)transCamera.M33, (double)transCamera.M34,
												 (double)transCamera.M41, (double)transCamera.M42,
												 (double)transCamera.M43, (double)transCamera.M44);
				// rotate the world
				OpenTK.Matrix4d _mW;
				_mW = new OpenTK.Matrix4d((double)transMatrix.M11, (double)transMatrix.M12,
												 (double)transMatrix.M13, (double)transMatrix.M14,
												 (double)transMatrix.M21, (double)transMatrix.M22,
												 (double)transMatrix.M23, (double)transMatrix.M24,
												 (double)transMatrix.M31, (double)transMatrix.M32,
												 (double)transMatrix.M33, (double)transMatrix.M34,
												 (double)transMatrix.M41, (double)transMatrix.M42,
												 (double)transMatrix.M43, (double)transMatrix.M44);
				OpenTK.Matrix4d _mMD;
				// Rebuilds the same three-factor product from its separate parts, so it can be
				// compared in the log with the SlimDX result above.
				_mMD = _mP * _mC * _mW;
				PrintMatrix("matrixMD", _mMD);
				glproj = _mMD * modelframe;


				// Read back again so _m1 now includes the zoom and the projection·camera·world
				// product.
				GL.glGetDoublev(GL.GL_MODELVIEW_MATRIX, mModelviewMatrix);
				OpenTK.Matrix4d _m1;
				_m1 = new OpenTK.Matrix4d(mModelviewMatrix[0], mModelviewMatrix[1],
				   mModelviewMatrix[2], mModelviewMatrix[3],
				   mModelviewMatrix[4], mModelviewMatrix[5],
				   mModelviewMatrix[6], mModelviewMatrix[7],
				   mModelviewMatrix[8], mModelviewMatrix[9],
				   mModelviewMatrix[10], mModelviewMatrix[11],
				   mModelviewMatrix[12], mModelviewMatrix[13],
				   mModelviewMatrix[14], mModelviewMatrix[15]);
				PrintMatrix("matrixF1", _m1);

				// The origin is multiplied by scaleToFit because the scale added later acts on
				// vertices first. For scale s, a vertex v maps to s·v − s·o = s(v − o). With
				// o=(10,0,0) and s=0.1, the vertex (10,0,0) lands at 0.
				if (this.viewOrigin != null) {
					GL.glTranslated(-viewOrigin[0] * scaleToFit, -viewOrigin[1] * scaleToFit, -viewOrigin[2] * scaleToFit);
					OpenTK.Matrix4d d1 = OpenTK.Matrix4d.CreateTranslation(-viewOrigin[0] * scaleToFit, -viewOrigin[1] * scaleToFit, -viewOrigin[2] * scaleToFit);
					_m1 = _m1 * d1;
					PrintMatrix("matrixF1tr", _m1);
					glproj = d1 * glproj;
				}
				// Read back once more so the log shows the stack after the optional origin shift.
				GL.glGetDoublev(GL.GL_MODELVIEW_MATRIX, mModelviewMatrix);
				_m1 = new OpenTK.Matrix4d(mModelviewMatrix[0], mModelviewMatrix[1],
				   mModelviewMatrix[2], mModelviewMatrix[3],
				   mModelviewMatrix[4], mModelviewMatrix[5],
				   mModelviewMatrix[6], mModelviewMatrix[7],
				   mModelviewMatrix[8], mModelviewMatrix[9],
				   mModelviewMatrix[10], mModelviewMatrix[11],
				   mModelviewMatrix[12], mModelviewMatrix[13],
				   mModelviewMatrix[14], mModelviewMatrix[15]);
				PrintMatrix("matrixF2", _m1);
				// A zero factor skips the scale entirely, because glScaled(0,…) would collapse all
				// geometry to a point.
				if (scaleToFit != 0) {
					GL.glScaled(scaleToFit, scaleToFit, scaleToFit);
					OpenTK.Matrix4d _sf = OpenTK.Matrix4d.Scale(scaleToFit);
					_m1 = _m1 * _sf;
					PrintMatrix("matrixF2sc", _m1);
					glproj = _sf * glproj;
				}
				PrintMatrix("matrixF3");
				PrintMatrix("matrixF4");
				// Any exception raised here or in the texture step falls to the catch below. That
				// catch logs only at the EngineFailure debug level.
				ViewPanel.CheckError();

				// The flag is cleared before loading, so a failing LoadBmp is not retried on every
				// frame. When TexFile is null, only the lighting is reinitialised.
				if (NeHeTexture.LoadRequired) {
					NeHeTexture.LoadRequired = false;
					LightModel.Init(DrawUsingTexture);
					if (NeHeTexture.TexFile != null) {
						NeHeTexture.LoadBmp(NeHeTexture.TexFile);
					}
				}
				if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
					Logger.WriteLog(MessageTypeEnum.Debug, "ViewPanel.clearScreen(): OK");
				}
			}
			catch (Exception e) {
				// Failures are swallowed here. The frame continues with whatever matrix state was
				// reached.
				if (DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
					Logger.WriteLog(MessageTypeEnum.Error, string.Format("ViewPanel.clearScreen(): Exception {0}", e.Message));
				}
			}
		}

		/// <summary>
		/// A new field of view takes effect at once by rebuilding the projection.
		/// </summary>
		public override void SetFieldOfView(float perspective) {
			base.SetFieldOfView(perspective);
			Load3DWorld();
		}

		/** The primary objective of this function is to load the 3-D projection into OpenGL.
	  */
		public override void Load3DWorld() {
			// Does nothing until the GL context exists, so early calls from the base are harmless.
			if (!IsInitialized())
				return;

			base.Load3DWorld();
			// Perspective uses a fixed near plane of 1.0. The orthographic branch spans ±aspect
			// horizontally and ±1 vertically. For example, an aspect of 4/3 gives x from −1.333 to
			// 1.333.
			float aspectRatio = GetAspectRatio();
			MakeCurrent();
			GL.glMatrixMode(GL.GL_PROJECTION);
			GL.glLoadIdentity();                              // Reset The Projection Matrix
			if (this.perspective) {
				GLU.gluPerspective(fieldOfView, aspectRatio, 1.0, farClippingPlane);
			}
			else {
				GL.glOrtho(-aspectRatio, aspectRatio, -1.0, 1.0, 1.0, farClippingPlane);
			}

			// Leaves the modelview matrix selected, which the drawing and transform methods rely
			// on.
			GL.glMatrixMode(GL.GL_MODELVIEW);
		}

		/// <summary>
		/// Unlike Load3DWorld, this does not check IsInitialized, and its near plane comes from
		/// nearClippingPlane.
		/// </summary>
		public override void Load2DSurface() {
			float aspectRatio = GetAspectRatio();
			MakeCurrent();
			GL.glMatrixMode(GL.GL_PROJECTION);
			GL.glLoadIdentity();                              // Reset The Projection Matrix
			GL.glOrtho(-aspectRatio, aspectRatio, -1.0, 1.0, nearClippingPlane, farClippingPlane);
			GL.glMatrixMode(GL.GL_MODELVIEW);
		}

		public override void SetScene() {
		}

		/// <summary>
		/// Multiplies the current matrix by a uniform scale, so the effect accumulates with earlier
		/// transforms.
		/// </summary>
		public override void ApplyScale(double factor) {
			GL.glScaled(factor, factor, factor);
		}

		public override void ApplyZoom(ref SlimDX.Matrix matrix) {
		}

		/// <summary>
		/// Perspective pulls the scene 5 units back. Orthographic mode without a CameraCenter moves
		/// it to about the middle of the depth range. For example, with farClippingPlane 99 the
		/// shift is −(100)/2 − 1 = −51. The scaleModifier is applied after the shift in every case.
		/// </summary>
		public override void ApplyZoom() {
			if (this.perspective) {
				GL.glTranslated(0, 0, -5);
			}
			else {
				if (CameraCenter == null)
					GL.glTranslated(0d, 0d, -(farClippingPlane + 1) / 2 - 1);
				else
					GL.glTranslated(CameraCenter[0], CameraCenter[1], CameraCenter[2]);
			}
			GL.glScaled(scaleModifier, scaleModifier, scaleModifier);
		}

		public override void SetLineWidth(int width) {
			GL.glLineWidth(width);
		}

        /// <summary>
        /// Loads identity into whichever matrix mode is current after the base reset.
        /// </summary>
        public override void ResetView() {
			base.ResetView();
            GL.glLoadIdentity();
        }

		/// <summary>
		/// Starts from identity, so zoom and camera are dropped, and only the rotation part is
		/// applied at (x, y, z). The push has no matching pop here, so one must follow after the
		/// axis is drawn or the matrix stack grows on each call.
		/// </summary>
		public override void SetAxis(float scale, float x, float y, float z) {
			GL.glPushMatrix();
			GL.glLoadIdentity();
			GL.glTranslated(x, y, z);
			GL.glScaled(scale, scale, scale);
            GL.glMultMatrixf(projectionMatrixRotation.ToArray());
		}
		
		/// <summary>
		/// Applied to vertices in reverse order: first the tilt about nyAxis, then the rotation
		/// about zAxis, then the move to pos. Angles are in degrees.
		/// </summary>
		public override void SetDir(double[] zAxis, double[] nyAxis, double[] pos, double scalar, double rotAngle, double tiltAngle) {
            GL.glTranslated(pos[0], pos[1], pos[2]);
            GL.glRotated(rotAngle, zAxis[0], zAxis[1], zAxis[2]);
            GL.glRotated(tiltAngle, nyAxis[0], nyAxis[1], nyAxis[2]);
		}		

		public override void Rotate(float angle, float x, float y, float z) {
			GL.glRotatef(angle, x, y, z);
		}

		/// <summary>
		/// Rebuilds the modelview from zoom and rotation before orienting the grid plane. It then
		/// steps back along the depth axis by that axis's direction component. For example,
		/// depthAxis 2 with direction[2]=1 translates by (0,0,−1).
		/// </summary>
		public override void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction) {
			Matrix _oldRotations;
			float[] _oldTranslation;

			_oldRotations = Matrix.Identity;
			GL.glLoadIdentity();
			ApplyZoom();
			GL.glMultMatrixf(projectionMatrixRotation.ToArray());
			RotateGridPlane((Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref _oldRotations);
			
			_oldTranslation = new float[3] { 0, 0, 0 };
			_oldTranslation[depthAxis] = -1.0f * direction[depthAxis];
			GL.glTranslatef(_oldTranslation[0], _oldTranslation[1], _oldTranslation[2]);			
		}

		/// <summary>
		/// Builds on the current matrix instead of resetting it. The grid is centred at gridCentre
		/// when one is given. It is then offset by groundLevel times the depth direction;
		/// groundLevel −2 with direction 1 gives −2 along that axis.
		/// </summary>
		public override void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction, double[] gridCentre, double groundLevel) {
			Matrix _oldRotations;
			double[] _oldTranslation;

			_oldRotations = Matrix.Identity;
			if (gridCentre != null)
				GL.glTranslated(gridCentre[0], gridCentre[1], gridCentre[2]);
			RotateGridPlane((Projection)i, horisontalAxis, verticalAxis, depthAxis, direction, ref _oldRotations);

			_oldTranslation = new double[3]{0, 0, 0};
			_oldTranslation[depthAxis] = groundLevel * direction[depthAxis];
			GL.glTranslated(_oldTranslation[0], _oldTranslation[1], _oldTranslation[2]);			
		}		

		/// <summary>
		/// lcs[0] and lcs[1] give the xy offset and lcs[2] the uniform scale. As in SetAxis, the
		/// push needs a later pop.
		/// </summary>
		public override void SetSnap(double[] lcs) {
			GL.glPushMatrix();
			GL.glLoadIdentity();
			GL.glTranslated(lcs[0], lcs[1], 0);
			GL.glScaled(lcs[2], lcs[2], lcs[2]);
		}

		/// <summary>
		/// The base always runs and fills mtx. GL is touched only when bDraw is true. In the
		/// transform, element 1 is a rotation about z, element 0 a rotation about −y, element 3 a
		/// shift along x, and element 2 a uniform scale. rotmatrix supplies a translation from
		/// elements 3, 5 and 4 for x, y and z, then rotations in degrees about x, y and z from
		/// elements 0 to 2.
		/// </summary>
		public override void ApplyLocalCoordinates(VectorSpace space, bool bDraw, double scale, float[] rotmatrix, out object mtx) {
			base.ApplyLocalCoordinates(space, bDraw, scale, rotmatrix, out mtx);
			double[] _direction = space.GetTransform();
			double[] _position = space.GetPosition().Coord;
			if (bDraw) {
				GL.glTranslated(_position[0], _position[1], _position[2]);
				GL.glRotated(_direction[1], 0, 0, 1);				
				GL.glRotated(_direction[0], 0, -1, 0);				
				GL.glTranslated(_direction[3], 0, 0);
				GL.glScaled(_direction[2], _direction[2], _direction[2]);

				if (rotmatrix != null) {
					GL.glTranslated(rotmatrix[3], rotmatrix[5], rotmatrix[4]);
				}
				if (rotmatrix != null) {
					GL.glRotated(rotmatrix[0], 1, 0, 0);
					GL.glRotated(rotmatrix[1], 0, 1, 0);
					GL.glRotated(rotmatrix[2], 0, 0, 1);
				}
				// A zero scale is skipped, leaving the current size unchanged.
				if (scale != 0) {
					GL.glScaled(scale, scale, scale);
				}
			}
		}

		/// <summary>
		/// Translating to the centre, rotating, and translating back keeps rotationCentre fixed. A
		/// point at the centre maps to itself. The final scale is unconditional, so passing 0
		/// collapses the geometry.
		/// </summary>
		public override void ApplyLocalCoordinates(Coordinate rotationCentre, double rotationAngle, double tiltAngle, Coordinate displacement, double scale) {
			if (rotationCentre != null) {
				GL.glTranslated(rotationCentre.X, rotationCentre.Y, rotationCentre.Z);
				GL.glRotated(tiltAngle, -VectorSpace.XAxis[0], -VectorSpace.XAxis[1], -VectorSpace.XAxis[2]);
				GL.glRotated(rotationAngle, VectorSpace.ZAxis[0], VectorSpace.ZAxis[1], VectorSpace.ZAxis[2]);
				GL.glTranslated(-rotationCentre.X, -rotationCentre.Y, -rotationCentre.Z);
			}
			if (displacement != null) {
				GL.glTranslated(displacement.X, displacement.Y, displacement.Z);
			}
			GL.glScaled(scale, scale, scale);
		}

		/* * * * *  Low Level OpenGL support  * * * * */

		public static void CheckError() {
			// glGetError returns and clears one flag per call, so other pending flags wait for the
			// next call. GL_NO_ERROR and codes not listed return quietly.
			int _err = GL.glGetError();
			switch (_err) {
				case GL.GL_NO_ERROR:
					break;
				case GL.GL_INVALID_VALUE:
					throw new Exception("A numeric argument is out of range.");
				case GL.GL_INVALID_ENUM:
					throw new Exception("An unacceptable value is specified for an enumerated argument.");
				case GL.GL_INVALID_OPERATION:
					throw new Exception("The specified operation is not allowed in the current state.");
				case GL.GL_OUT_OF_MEMORY:
					throw new Exception("There is not enough memory left to execute the command.");
			}
		}

		public static void LogGLData() {			
		}
		
		/// <summary>
		/// GL is updated only once a context exists. The base still receives the colour in either
		/// case, and InitializeGL applies backgroundColour when the context is created.
		/// </summary>
		protected override void SetBackground(float[] colour) {
			if (IsInitialized()) {
				MakeCurrent();
				GL.glClearColor(colour[0], colour[1], colour[2], colour[3]);
			}
			base.SetBackground(colour);
		}

		/// <summary>
		/// Enabling culls front faces. Disabling restores the cull mode to GL_BACK, OpenGL's
		/// default.
		/// </summary>
		protected override void ApplyCullFace(bool enable) {
			if (enable) {
				GL.glEnable(GL.GL_CULL_FACE);
				GL.glCullFace(GL.GL_FRONT);
			}
			else {
				GL.glDisable(GL.GL_CULL_FACE);
				GL.glCullFace(GL.GL_BACK);
			}
		}

		/// <summary>
		/// Both DX getters return cached fields, not state read back from GL.
		/// </summary>
		protected override Matrix GetModelviewMatrixDX() {
			return this.currentViewMatrix;
		}

		/// <summary>
		/// On failure the array stays all zeros and is still returned.
		/// </summary>
		protected override double[] GetModelviewMatrix() {
			double[] m = new double[16];
			try {
				GL.glGetDoublev(GL.GL_MODELVIEW_MATRIX, m);
			}
			catch (Exception e) {
				Console.WriteLine("Warning: Unable to retrieve the current modelview matrix!");
				Logger.WriteLog(MessageTypeEnum.Warning, string.Format("Unable to retrieve the current modelview matrix! Error:{0}", e.Message));
			}
			return m;
		}

		protected override Matrix GetProjectionMatrixDX() {
			return this.currentProjMatrix;
		}

		protected override double[] GetProjectionMatrix() {
			double[] m = new double[16];
			try {
				GL.glGetDoublev(GL.GL_PROJECTION_MATRIX, m);
			}
			catch (Exception e) {
				Console.WriteLine("Warning: Unable to retrieve the current projection matrix!");
				Logger.WriteLog(MessageTypeEnum.Warning, string.Format("Unable to retrieve the current projection matrix! Error:{0}", e.Message));
			}
			return m;
		}

		/// <summary>
		/// The depth range comes from the clipping planes. If the GL query fails, the viewport
		/// falls back to the whole client area.
		/// </summary>
		protected override SlimDX.Direct3D9.Viewport GetViewportDX() {
			SlimDX.Direct3D9.Viewport viewport;
			try {
				int[] v = new int[4];
				GL.glGetIntegerv(GL.GL_VIEWPORT, v);
				viewport = new SlimDX.Direct3D9.Viewport(v[0], v[1], v[2], v[3], (float)nearClippingPlane, (float)farClippingPlane);
			}
			catch (Exception e) {
				Console.WriteLine("Warning: Unable to retrieve the current viewport!");
				Logger.WriteLog(MessageTypeEnum.Warning, string.Format("Unable to retrieve the current viewport! Error:{0}", e.Message));
				viewport = new SlimDX.Direct3D9.Viewport(0,0, this.ClientSize.Width, this.ClientSize.Height, (float)nearClippingPlane, (float)farClippingPlane);
			}
			return viewport;
		}

		protected override int[] GetViewport() {
			int[] _v = new int[4];
			try {
				GL.glGetIntegerv(GL.GL_VIEWPORT, _v);
			}
			catch (Exception e) {
				Console.WriteLine("Warning: Unable to retrieve the current viewport!");
				Logger.WriteLog(MessageTypeEnum.Warning, string.Format("Unable to retrieve the current viewport! Error:{0}", e.Message));
				_v = new int[4] { 0, 0, ClientSize.Width, ClientSize.Height };
			}
			return _v;
		}

		/// <summary>
		/// Binds the child's device and rendering contexts. Every GL call here depends on this
		/// binding; with no child, nothing is bound.
		/// </summary>
		protected override void MakeCurrent() {
			if (glControl3DViewer != null)
				WGL.wglMakeCurrent(((BaseGLControl)glControl3DViewer).DC, ((BaseGLControl)glControl3DViewer).RC);
		}

		/// <summary>
		/// The Occupied flag only triggers a warning and does not block a concurrent pick.
		/// ClearScreen runs first so the modelview matches a normal frame. Hit values are indexes
		/// into either the whole graph or selectionMask, whichever applies.
		/// </summary>
		protected override Guid[] PickObject(int winX, int winY, bool sort) {
			if (GPURenderModeSelect) {
				Guid[] _guids;
				System.Console.WriteLine("PickObject: x:{0}, y:{1}, w:{2}, h:{3}", winX, winY, this.PickRadius[0] * 2, this.PickRadius[1] * 2);
				if (ViewPanel.Occupied)
					Console.WriteLine("Warning: Picking was not used in a thread-safe manner.");
				ViewPanel.Occupied = true;
				MakeCurrent();
				ClearScreen();
				int[] _objects = PickObjectI(winX, winY, sort);
				Console.WriteLine("{0} hits", _objects.Length);
				ViewPanel.Occupied = false;
				int _count = _objects.Length;
				_guids = new Guid[_count];
				if (selectionMask == null) {
					ElementList _list = DrawingModel.GetGraph();
					for (int i = 0; i < _count; i++) {
						_guids[i] = ((OrderedDictionary<Guid, Graph>)_list)[_objects[i]].ID;
					}
				}
				else {
					List<SyvoLia.Baseclasses.SceneElement> _list = selectionMask;
					for (int i = 0; i < _count; i++) {
						_guids[i] = _list[_objects[i]].ID;						
					}
				}
				return _guids;
			}
			else {
				return base.PickObject(winX, winY, sort);
			}
		}

		/// <summary>
		/// Each GL hit record here is four uints: name count, minimum depth, maximum depth and one
		/// name. The buffer is therefore sized at four per item, and the name is read at i*4+3.
		/// </summary>
		private int[] PickObjectI(int winX, int winY, bool sort) {
			uint _hitCount;
			int _bufferLength = DrawingModel.TotalItemCount * 4;
			uint[] _selectBuffer = new uint[_bufferLength];  // Set up the selection buffer
			uint _noItems = 0;
			double[] _projMatrix;
			int[] _viewport;

			_projMatrix = GetProjectionMatrix();
			_viewport = GetViewport();
			// The pick region is centred on the cursor, with each side twice the pick radius. A
			// radius of 3 gives a 6×6 pixel box.
			double[] _mousePosition = new double[4] { winX, winY, PickRadius[0] * 2, PickRadius[1] * 2 };
			GL.glSelectBuffer(_bufferLength, _selectBuffer);
			GL.glRenderMode(GL.GL_SELECT);
			GL.glInitNames();
			// A placeholder name is pushed so that LoadName can replace the top entry for each
			// object drawn by Display.
			GL.glPushName(_noItems);

			GL.glMatrixMode(GL.GL_PROJECTION);
			GL.glPushMatrix();
			GL.glLoadIdentity();
			// The pick matrix narrows the saved projection to the small region, so only objects
			// under the cursor produce hits.
			GLU.gluPickMatrix(_mousePosition[0], _mousePosition[1], _mousePosition[2], _mousePosition[3], _viewport);
			GL.glMultMatrixd(_projMatrix);

			GL.glMatrixMode(GL.GL_MODELVIEW);
			this.Display(DisplayGroup.SelectMask);

			// The saved projection is restored so normal painting is unaffected.
			GL.glMatrixMode(GL.GL_PROJECTION);
			GL.glPopMatrix();
			GL.glMatrixMode(GL.GL_MODELVIEW);

			// At this point, the objects that the user clicked over are
			// stored in the _selectBuffer. Retrieve them:

			_hitCount = GL.glRenderMode(GL.GL_RENDER);
			_hitCount = this.ClearFalsePositives(_selectBuffer, _hitCount);
			int[] _retValue = new int[_hitCount];

			if (_hitCount > 0) {
				if (sort)
					SortBuffer(_selectBuffer, _hitCount);
				for (int i = 0; i < _hitCount; i++) {
					_retValue[i] = (int)_selectBuffer[(i * 4) + 3];                    
				}
			}
			return _retValue;
		}

		/// <summary>
		/// Replaces the top of the name stack pushed in PickObjectI with the object's index.
		/// </summary>
		protected override void LoadName(int name) {
			GL.glLoadName((uint)name);
		}

		protected override bool IsLoaded {
			get {
				return base.IsLoaded;
			}
		}

		/// <summary>
		/// Paints the view by drawing the opengl scene. Here is also the main opengl drawing
		/// triggered for all the objects drawn with opengl.
		/// </summary>
		protected override void GlControl3DViewer_Paint(object sender, PaintEventArgs e) {
			// Returning early on a missing device or rendering context also skips PaintBorder.
			// Exceptions from the drawing steps are logged, and the border is still painted.
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
				Console.WriteLine("The panel with projection '" + this.projectionPOW.ToString() + "' recieved a Control.Paint event.");
				Logger.WriteLog(MessageTypeEnum.Debug, "The panel with projection '" + this.projectionPOW.ToString() + "' recieved a Control.Paint event.");
			}
			try {
				if (((BaseGLControl)glControl3DViewer).DC == 0) {
					Logger.WriteLog(MessageTypeEnum.Warning, "ViewPanel.OnPaint(): device context invalid");
					return;
				}
				if (((BaseGLControl)glControl3DViewer).RC == 0) {
					Logger.WriteLog(MessageTypeEnum.Warning, "ViewPanel.OnPaint(): rendering context invalid");
					return;
				}
				// Actually do the painting.
				MakeCurrent();
				ViewPanel.CheckError();
				// Checking for errors after each stage means a GL failure is reported at the stage
				// that caused it.
				ClearScreen();                                          // Clear The Screen And The Depth Buffer
				ViewPanel.CheckError();
				Display();
				ViewPanel.CheckError();
				GL.glFlush();                                           // Flush The GL Rendering Pipeline
				ViewPanel.CheckError();
				// Presents the back buffer that was just drawn.
				WGL.wglSwapBuffers(((BaseGLControl)glControl3DViewer).DC);
				ViewPanel.CheckError();
			}
			catch (Exception ex) {
				Console.WriteLine("Warning: Drawing of the 3D view failed due to \"" + ex.Message + "\".");
				Logger.WriteLog(MessageTypeEnum.Error, string.Format("Painting the 3D-view failed. Error: {0}", ex));
			}
			PaintBorder();
		}
		
		/// <summary>
		/// Called when the GLControl is loaded. Here the OpenGL context is set up, such as light and texture.
		/// </summary>
		protected override void InitializeGL(object sender, EventArgs e) {
			// The order matters: the adapter creates the context first, then the clear colour,
			// lighting and textures are set on it. SetProjection receives true only when
			// UndefinedMatrix reports no matrix yet.
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
				Console.Write("Initialising 3D renderer...");
				Logger.WriteLog(MessageTypeEnum.Debug, "Initialising 3D renderer...");
			}
			try {
				BaseInitializeGL(sender, e);
				GL.glClearColor(this.backgroundColour[0], this.backgroundColour[1], this.backgroundColour[2], this.backgroundColour[3]);
				LightModel.Init(DrawUsingTexture);
				NeHeTexture.Init();
				if (UndefinedMatrix()) {
					SetProjection(projectionPOW, true);
				}
				else {
					SetProjection(projectionPOW, false);
				}
				if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
					Console.WriteLine(" done.");
					Logger.WriteLog(MessageTypeEnum.Debug, "...done.");
				}
			}
			catch (Exception ex) {
				if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.EngineFailure) {
					Console.WriteLine(" \"" + ex.Message + "\".");
					Logger.WriteLog(MessageTypeEnum.Error, "...\"" + ex.Message + "\".");
				}
			}
		}

		/// <summary>
		/// Both base handlers forward to the adapter, which owns the context and its resizing.
		/// </summary>
		protected override void BaseInitializeGL(object sender, EventArgs e) {
			((NeHeAdapter)glControl3DViewer).BaseInitializeGL(sender, e);
		}

		protected override void BaseResizeGL(object sender, EventArgs e) {
			((NeHeAdapter)glControl3DViewer).BaseResizeGL(sender, e);
		}
    }
}
