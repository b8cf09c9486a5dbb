// Stand-in for the NeHe "OpenGL" wrapper's WGL class and BaseGLControl. WGL is Windows-only and has
// no counterpart here: its functions do nothing and return false (failure). BaseGLControl is the
// UserControl the NeHe view draws on: Load calls InitializeGL and SizeChanged calls ResizeGL, and
// DC/RC expose the device and rendering context. Without WGL no context is created, so DC and RC
// stay 0, which the NeHe view reports as an invalid device context when it paints.
using System;
using System.Windows.Forms;

namespace OpenGL
{
    public static class WGL
    {
        public static bool wglMakeCurrent(int hdc, int hglrc) => false;
        public static bool wglSwapBuffers(int hdc) => false;
    }

    public class BaseGLControl : UserControl
    {
        /// <summary>Device context handle; 0 while there is none.</summary>
        public int DC { get; protected set; }

        /// <summary>OpenGL rendering context handle; 0 while there is none.</summary>
        public int RC { get; protected set; }

        public BaseGLControl()
        {
            Load += InitializeGL;
            SizeChanged += ResizeGL;
        }

        /// <summary>Would create the WGL context for this control's window; no WGL exists here, so
        /// DC and RC stay 0.</summary>
        protected virtual void InitializeGL(object sender, EventArgs e)
        {
        }

        /// <summary>Sets the GL viewport to the client area when there is a rendering context.</summary>
        protected virtual void ResizeGL(object sender, EventArgs e)
        {
            if (RC != 0)
                glViewport(0, 0, ClientSize.Width, ClientSize.Height);
        }

        [System.Runtime.InteropServices.DllImport("opengl32.dll")]
        private static extern void glViewport(int x, int y, int width, int height);
    }
}
