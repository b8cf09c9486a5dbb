// Stand-in for OpenTK.GLControl, OpenTK's WinForms control, which NuGet does not serve. It is a
// UserControl that creates a real OpenTK 2.0 GraphicsContext on its own window handle: on Windows
// through Utilities.CreateWindowsWindowInfo; on X11 (Mono's WinForms) through
// Utilities.CreateX11WindowInfo, with the display, screen and root window read from Mono's
// System.Windows.Forms.XplatUIX11 and the window created on a GLX visual picked with glXChooseVisual.
// Members: MakeCurrent, SwapBuffers, Context, GraphicsMode, WindowInfo.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private readonly GraphicsMode requestedMode;
        private IGraphicsContext context;
        private IWindowInfo windowInfo;
        private IntPtr visualInfo;   // XVisualInfo* from glXChooseVisual (X11 only)

        public GLControl() : this(GraphicsMode.Default) { }

        public GLControl(GraphicsMode mode)
        {
            requestedMode = mode ?? GraphicsMode.Default;
            // GL paints every pixel itself: no background erase, no WinForms double buffer.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        /// <summary>The GraphicsContext on this control's window (created with its handle).</summary>
        public IGraphicsContext Context
        {
            get { EnsureContext(); return context; }
        }

        /// <summary>The mode the context was made with, or the requested one before that.</summary>
        public GraphicsMode GraphicsMode => context != null ? context.GraphicsMode : requestedMode;

        /// <summary>OpenTK's description of this control's window.</summary>
        public IWindowInfo WindowInfo
        {
            get { EnsureContext(); return windowInfo; }
        }

        public void MakeCurrent()
        {
            EnsureContext();
            context.MakeCurrent(windowInfo);
        }

        public void SwapBuffers()
        {
            EnsureContext();
            context.SwapBuffers();
        }

        private void EnsureContext()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            if (!IsHandleCreated)
                _ = Handle;           // creating the window handle creates the context
            if (context == null)
                CreateContext();
        }

        protected override void CreateHandle()
        {
            if (Configuration.RunningOnWindows)
            {
                base.CreateHandle();
                return;
            }
            // Mono's X11 driver creates the window on CustomVisual/CustomColormap when they are set:
            // set them to a GLX-capable visual for this one window, then put the old values back.
            FieldInfo visualField = X11Field("CustomVisual"), colormapField = X11Field("CustomColormap");
            object oldVisual = visualField.GetValue(null), oldColormap = colormapField.GetValue(null);
            IntPtr display = (IntPtr)X11Field("DisplayHandle").GetValue(null);
            int screen = (int)X11Field("ScreenNo").GetValue(null);
            IntPtr root = (IntPtr)X11Field("RootWindow").GetValue(null);
            if (visualInfo == IntPtr.Zero)
                visualInfo = ChooseVisual(display, screen);
            IntPtr visual = Marshal.ReadIntPtr(visualInfo);   // XVisualInfo.visual
            try
            {
                visualField.SetValue(null, visual);
                colormapField.SetValue(null, XCreateColormap(display, root, visual, 0 /* AllocNone */));
                base.CreateHandle();
            }
            finally
            {
                visualField.SetValue(null, oldVisual);
                colormapField.SetValue(null, oldColormap);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            CreateContext();
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            DestroyContext();
            base.OnHandleDestroyed(e);
        }

        /// <summary>A click gives the control the keyboard focus (as a UserControl on .NET).</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
                Focus();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The wheel, as on .NET: the handlers get a HandledMouseEventArgs, and only a wheel they
        /// leave unhandled is passed on to the parent (Mono's Control passes every wheel on).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEWHEEL = 0x020A;
            if (m.Msg != WM_MOUSEWHEEL || Configuration.RunningOnWindows)
            {
                base.WndProc(ref m);
                return;
            }
            long w = m.WParam.ToInt64(), l = m.LParam.ToInt64();
            HandledMouseEventArgs e = new HandledMouseEventArgs(MouseButtons, 0, (short)l, (short)(l >> 16), (short)(w >> 16));
            OnMouseWheel(e);
            if (!e.Handled)
                DefWndProc(ref m);
        }

        protected override void OnResize(EventArgs e)
        {
            if (context != null)
                context.Update(windowInfo);
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            DestroyContext();
            if (visualInfo != IntPtr.Zero)
            {
                XFree(visualInfo);
                visualInfo = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        private void CreateContext()
        {
            if (context != null || !IsHandleCreated)
                return;
            if (Configuration.RunningOnWindows)
            {
                windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            }
            else
            {
                windowInfo = Utilities.CreateX11WindowInfo(
                    (IntPtr)X11Field("DisplayHandle").GetValue(null),
                    (int)X11Field("ScreenNo").GetValue(null),
                    Handle,
                    (IntPtr)X11Field("RootWindow").GetValue(null),
                    visualInfo);
            }
            context = new GraphicsContext(requestedMode, windowInfo);
            context.MakeCurrent(windowInfo);
            context.LoadAll();
        }

        private void DestroyContext()
        {
            if (context != null)
            {
                if (context.IsCurrent)
                    context.MakeCurrent(null);
                context.Dispose();
                context = null;
            }
            if (windowInfo != null)
            {
                windowInfo.Dispose();
                windowInfo = null;
            }
        }

        // ---- X11 under Mono ----

        private static FieldInfo X11Field(string name)
        {
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            FieldInfo field = xplat?.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (field == null)
                throw new PlatformNotSupportedException(
                    "GLControl needs Windows or Mono's X11 WinForms driver (System.Windows.Forms.XplatUIX11." + name + " not found).");
            return field;
        }

        /// <summary>A double-buffered RGBA visual with the requested colour, depth and stencil sizes,
        /// falling back to any double-buffered RGBA visual with a depth buffer.</summary>
        private IntPtr ChooseVisual(IntPtr display, int screen)
        {
            const int GLX_RGBA = 4, GLX_DOUBLEBUFFER = 5, GLX_RED_SIZE = 8, GLX_GREEN_SIZE = 9,
                GLX_BLUE_SIZE = 10, GLX_DEPTH_SIZE = 12, GLX_STENCIL_SIZE = 13;
            ColorFormat colour = requestedMode.ColorFormat;
            int[] wanted =
            {
                GLX_RGBA, GLX_DOUBLEBUFFER,
                GLX_RED_SIZE, colour.Red, GLX_GREEN_SIZE, colour.Green, GLX_BLUE_SIZE, colour.Blue,
                GLX_DEPTH_SIZE, requestedMode.Depth, GLX_STENCIL_SIZE, requestedMode.Stencil, 0,
            };
            IntPtr info = glXChooseVisual(display, screen, wanted);
            if (info == IntPtr.Zero)
                info = glXChooseVisual(display, screen, new[] { GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE, 1, 0 });
            if (info == IntPtr.Zero)
                throw new GraphicsModeException("No GLX visual with RGBA, double buffer and depth buffer on this X display.");
            return info;
        }

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attributes);

        [DllImport("libX11")]
        private static extern IntPtr XCreateColormap(IntPtr display, IntPtr window, IntPtr visual, int alloc);

        [DllImport("libX11")]
        private static extern int XFree(IntPtr data);
    }
}
