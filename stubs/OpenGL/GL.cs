// Stand-in for the NeHe "OpenGL" wrapper (namespace OpenGL): GL and GLU call the system's OpenGL and
// GLU through opengl32.dll / glu32.dll, which OpenGL.dll.config maps to libGL.so.1 / libGLU.so.1
// under Mono. Only the functions and GL_* constants the tree uses are declared; the constants carry
// the real OpenGL enum values. WGL and BaseGLControl are in BaseGLControl.cs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OpenGL
{
    public static class GL
    {
        private const string Lib = "opengl32.dll";

        public const int GL_AMBIENT = 0x1200;
        public const int GL_AMBIENT_AND_DIFFUSE = 0x1602;
        public const int GL_BACK = 0x0405;
        public const int GL_BLEND = 0x0BE2;
        public const int GL_COLOR_BUFFER_BIT = 0x00004000;
        public const int GL_COLOR_MATERIAL = 0x0B57;
        public const int GL_CULL_FACE = 0x0B44;
        public const int GL_DEPTH_BUFFER_BIT = 0x00000100;
        public const int GL_DEPTH_TEST = 0x0B71;
        public const int GL_DIFFUSE = 0x1201;
        public const int GL_DOUBLE = 0x140A;
        public const int GL_EMISSION = 0x1600;
        public const int GL_FLAT = 0x1D00;
        public const int GL_FRONT = 0x0404;
        public const int GL_INVALID_ENUM = 0x0500;
        public const int GL_INVALID_OPERATION = 0x0502;
        public const int GL_INVALID_VALUE = 0x0501;
        public const int GL_LIGHT0 = 0x4000;
        public const int GL_LIGHTING = 0x0B50;
        public const int GL_LIGHT_MODEL_AMBIENT = 0x0B53;
        public const int GL_LIGHT_MODEL_LOCAL_VIEWER = 0x0B51;
        public const int GL_LINES = 0x0001;
        public const int GL_LINE_LOOP = 0x0002;
        public const int GL_LINE_STRIP = 0x0003;
        public const int GL_MODELVIEW = 0x1700;
        public const int GL_MODELVIEW_MATRIX = 0x0BA6;
        public const int GL_NORMAL_ARRAY = 0x8075;
        public const int GL_NO_ERROR = 0;
        public const int GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const int GL_OUT_OF_MEMORY = 0x0505;
        public const int GL_POINTS = 0x0000;
        public const int GL_POLYGON = 0x0009;
        public const int GL_POSITION = 0x1203;
        public const int GL_PROJECTION = 0x1701;
        public const int GL_PROJECTION_MATRIX = 0x0BA7;
        public const int GL_QUADS = 0x0007;
        public const int GL_QUAD_STRIP = 0x0008;
        public const int GL_RENDER = 0x1C00;
        public const int GL_SELECT = 0x1C02;
        public const int GL_SHININESS = 0x1601;
        public const int GL_SMOOTH = 0x1D01;
        public const int GL_SPECULAR = 0x1202;
        public const int GL_SRC_ALPHA = 0x0302;
        public const int GL_TEXTURE_2D = 0x0DE1;
        public const int GL_TRIANGLES = 0x0004;
        public const int GL_TRIANGLE_FAN = 0x0006;
        public const int GL_TRIANGLE_STRIP = 0x0005;
        public const int GL_VERTEX_ARRAY = 0x8074;
        public const int GL_VIEWPORT = 0x0BA2;

        [DllImport(Lib)] public static extern void glBegin(uint mode);
        [DllImport(Lib)] public static extern void glEnd();
        [DllImport(Lib)] public static extern void glVertex3dv(double[] v);
        [DllImport(Lib)] public static extern void glNormal3dv(double[] v);
        [DllImport(Lib)] public static extern void glColor4f(float red, float green, float blue, float alpha);
        [DllImport(Lib)] public static extern void glColor4fv(float[] v);
        [DllImport(Lib)] public static extern void glClear(uint mask);
        [DllImport(Lib)] public static extern void glClearColor(float red, float green, float blue, float alpha);
        [DllImport(Lib)] public static extern void glFlush();
        [DllImport(Lib)] public static extern int glGetError();
        [DllImport(Lib)] public static extern void glGetDoublev(uint pname, double[] values);
        [DllImport(Lib)] public static extern void glGetIntegerv(uint pname, int[] values);
        [DllImport(Lib)] public static extern void glEnable(uint cap);
        [DllImport(Lib)] public static extern void glDisable(uint cap);
        [DllImport(Lib)] public static extern void glCullFace(uint mode);
        [DllImport(Lib)] public static extern void glShadeModel(uint mode);
        [DllImport(Lib)] public static extern void glBlendFunc(uint sfactor, uint dfactor);
        [DllImport(Lib)] public static extern void glLineWidth(float width);
        [DllImport(Lib)] public static extern void glMatrixMode(uint mode);
        [DllImport(Lib)] public static extern void glLoadIdentity();
        [DllImport(Lib)] public static extern void glPushMatrix();
        [DllImport(Lib)] public static extern void glPopMatrix();
        [DllImport(Lib)] public static extern void glMultMatrixd(double[] m);
        [DllImport(Lib)] public static extern void glMultMatrixf(float[] m);
        [DllImport(Lib)] public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
        [DllImport(Lib)] public static extern void glRotated(double angle, double x, double y, double z);
        [DllImport(Lib)] public static extern void glRotatef(float angle, float x, float y, float z);
        [DllImport(Lib)] public static extern void glScaled(double x, double y, double z);
        [DllImport(Lib)] public static extern void glTranslated(double x, double y, double z);
        [DllImport(Lib)] public static extern void glTranslatef(float x, float y, float z);
        [DllImport(Lib)] public static extern void glLightfv(uint light, uint pname, float[] values);
        [DllImport(Lib)] public static extern void glLightModelfv(uint pname, float[] values);
        [DllImport(Lib)] public static extern void glLightModeli(uint pname, int value);
        [DllImport(Lib)] public static extern void glMaterialf(uint face, uint pname, float value);
        [DllImport(Lib)] public static extern void glMaterialfv(uint face, uint pname, float[] values);
        [DllImport(Lib)] public static extern void glColorMaterial(uint face, uint mode);
        [DllImport(Lib)] public static extern void glGenTextures(int n, uint[] textures);
        [DllImport(Lib)] public static extern void glDeleteTextures(int n, uint[] textures);
        [DllImport(Lib)] public static extern void glBindTexture(uint target, uint texture);
        [DllImport(Lib)] public static extern void glTexEnvf(uint target, uint pname, float param);
        [DllImport(Lib)] public static extern void glTexParameterf(uint target, uint pname, float param);
        [DllImport(Lib)] public static extern void glTexGeni(uint coord, uint pname, int param);
        [DllImport(Lib)] public static extern void glTexGendv(uint coord, uint pname, double[] values);
        [DllImport(Lib)] public static extern void glTexImage2D(uint target, int level, int internalformat, int width, int height,
            int border, uint format, uint type, byte[] pixels);
        [DllImport(Lib)] public static extern void glEnableClientState(uint array);
        [DllImport(Lib)] public static extern void glDisableClientState(uint array);
        [DllImport(Lib)] public static extern void glDrawArrays(uint mode, int first, int count);
        [DllImport(Lib)] public static extern uint glRenderMode(uint mode);
        [DllImport(Lib)] public static extern void glInitNames();
        [DllImport(Lib)] public static extern void glPushName(uint name);
        [DllImport(Lib)] public static extern void glLoadName(uint name);

        [DllImport(Lib, EntryPoint = "glSelectBuffer")] private static extern void SelectBuffer(int size, IntPtr buffer);
        [DllImport(Lib, EntryPoint = "glVertexPointer")] private static extern void VertexPointer(int size, uint type, int stride, IntPtr pointer);
        [DllImport(Lib, EntryPoint = "glNormalPointer")] private static extern void NormalPointer(uint type, int stride, IntPtr pointer);

        /// <summary>GL writes hits into the buffer until glRenderMode(GL_RENDER), so the array
        /// stays pinned until the next glSelectBuffer call.</summary>
        public static void glSelectBuffer(int size, uint[] buffer) => SelectBuffer(size, Pin("select", buffer));

        /// <summary>GL reads the array at draw time, so it stays pinned until the next call; an
        /// object[] of boxed numbers is first copied into a double[] (GL_DOUBLE) or float[].</summary>
        public static void glVertexPointer(int size, uint type, int stride, object pointer) =>
            VertexPointer(size, type, stride, Pin("vertex", Blittable(pointer, type)));

        public static void glNormalPointer(uint type, int stride, object pointer) =>
            NormalPointer(type, stride, Pin("normal", Blittable(pointer, type)));

        private static readonly Dictionary<string, GCHandle> pinned = new Dictionary<string, GCHandle>();

        private static IntPtr Pin(string slot, Array data)
        {
            lock (pinned)
            {
                if (pinned.TryGetValue(slot, out GCHandle old))
                {
                    old.Free();
                    pinned.Remove(slot);
                }
                if (data == null)
                    return IntPtr.Zero;
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                pinned[slot] = handle;
                return handle.AddrOfPinnedObject();
            }
        }

        private static Array Blittable(object data, uint type)
        {
            if (!(data is object[] boxed))
                return (Array)data;
            if (type == GL_DOUBLE)
                return Array.ConvertAll(boxed, Convert.ToDouble);
            return Array.ConvertAll(boxed, Convert.ToSingle);
        }
    }

    public static class GLU
    {
        private const string Lib = "glu32.dll";

        [DllImport(Lib)] public static extern void gluPerspective(double fovy, double aspect, double zNear, double zFar);
        [DllImport(Lib)] public static extern void gluPickMatrix(double x, double y, double width, double height, int[] viewport);
    }
}
