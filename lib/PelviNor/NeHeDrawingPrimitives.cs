/*
 * Implements the drawing primitives with immediate-mode OpenGL calls. Each draw method wraps its
 * vertices in one glBegin/glEnd pair for a single primitive type. Where a normal is passed, it is
 * sent before the vertices so that every vertex of the shape uses it. The transform methods pass
 * straight through to the fixed-function matrix stack, so each PushMatrix needs a matching
 * PopMatrix.
 */
using OpenTK;

using OpenGL;

/**
 * Provides simple drawing primitives for OpenGL.
 */

namespace PelviNor {
	public class NeHeDrawingPrimitives: DrawingPrimitives {
		public override void DrawPoints() {
			GL.glBegin(GL.GL_POINTS);
			GL.glEnd();
		}
		public override void DrawLines(double[] point1, double[] point2) {
			GL.glBegin(GL.GL_LINES);
			// glVertex3dv reads three doubles (x, y, z), so each array needs at least three
			// elements.
			GL.glVertex3dv(point1);
			GL.glVertex3dv(point2);
			GL.glEnd();
		}
		public override void DrawLineStrip(double[][] points) {
			GL.glBegin(GL.GL_LINE_STRIP);
			// A strip joins consecutive points, so three points give two segments.
			for(int i = 0; i < points.Length; i++) {
				GL.glVertex3dv(points[i]);
			}
			GL.glEnd();
		}
		public override void DrawLineLoop(double[][] points) {
			GL.glBegin(GL.GL_LINE_LOOP);
			// A loop also closes the last point back to the first, so three points give three
			// segments.
			for(int i = 0; i < points.Length; i++) {
				GL.glVertex3dv(points[i]);
			}
			GL.glEnd();
		}
		public override void DrawTriangles(double[] point1, double[] point2, double[] point3, double[] normal) {
			GL.glBegin(GL.GL_TRIANGLES);
			// The normal is set once before the vertices, so the face is lit flat.
			GL.glNormal3dv(normal);
			GL.glVertex3dv(point1);
			GL.glVertex3dv(point2);
			GL.glVertex3dv(point3);
			GL.glEnd();
		}
		public override void DrawTriangleStrip() {
			GL.glBegin(GL.GL_TRIANGLE_STRIP);
			GL.glEnd();
		}
		public override void DrawTriangleFan() {
			GL.glBegin(GL.GL_TRIANGLE_FAN);
			GL.glEnd();
		}
		public override void DrawQuads(double[] point1, double[] point2, double[] point3, double[] point4, double[] normal) {
			GL.glBegin(GL.GL_QUADS);
			GL.glNormal3dv(normal);
			// The vertex order sets the winding that GL uses to decide which side is the front
			// face.
			GL.glVertex3dv(point1);
			GL.glVertex3dv(point2);
			GL.glVertex3dv(point3);
			GL.glVertex3dv(point4);
			GL.glEnd();
		}
		public override void DrawQuadStrip() {
			GL.glBegin(GL.GL_QUAD_STRIP);
			GL.glEnd();
		}
		public override void DrawPolygon(double[][] points, double[] normal) {
			GL.glBegin(GL.GL_POLYGON);
			GL.glNormal3dv(normal);
			for(int i = 0; i < points.Length; i++) {
				GL.glVertex3dv(points[i]);
			}
			GL.glEnd();
		}
		public override void ApplyColour(float red, float green, float blue, float alpha) {
			GL.glColor4f(red, green, blue, alpha);
		}
		public override void Rotate(double angle, double x, double y, double z) {
			GL.glRotated(angle, x, y, z);
		}
		public override void Scale(double x, double y, double z) {
			GL.glScaled(x, y, z);
		}
		public override void Translate(double x, double y, double z) {
			GL.glTranslated(x, y, z);
		}
		public override void PushMatrix() {
			GL.glPushMatrix();
		}
		public override void PopMatrix() {
			GL.glPopMatrix();
		}
		public override void LoadIdentity() {
			GL.glLoadIdentity();
		}

		public override bool ApplyTexture {
			set {
				// Comparing first avoids redundant GL calls and keeps the base flag in step with
				// the GL_TEXTURE_2D state.
				if(value != base.ApplyTexture) {
					base.ApplyTexture = value;
					if(value) {
						GL.glEnable(GL.GL_TEXTURE_2D);
					} else {
						GL.glDisable(GL.GL_TEXTURE_2D);
					}
				}
			}
		}
	}
}
