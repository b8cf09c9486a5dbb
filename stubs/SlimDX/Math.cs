// Stand-in for SlimDX's math types (namespace SlimDX): Matrix, Vector3, Vector4, Color4 and the
// DataStream that VertexBuffer.Lock hands out. The math is real and follows Direct3D: row vectors
// (v' = v * M, translation in M41..M43), left-handed projections, ToArray in row order M11..M44.
using System;

namespace SlimDX
{
    [Serializable]
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x; m.M42 = y; m.M43 = z;
            return m;
        }

        public static Matrix Scaling(float x, float y, float z) =>
            new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1 };

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c;
            return m;
        }

        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c; m.M13 = -s; m.M31 = s; m.M33 = c;
            return m;
        }

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c;
            return m;
        }

        /// <summary>Rotation by angle (radians) about axis, which is normalised first.</summary>
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            double len = Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            double x = axis.X, y = axis.Y, z = axis.Z;
            if (len > 0) { x /= len; y /= len; z /= len; }
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix m = Identity;
            m.M11 = (float)(t * x * x + c);     m.M12 = (float)(t * x * y + s * z); m.M13 = (float)(t * x * z - s * y);
            m.M21 = (float)(t * x * y - s * z); m.M22 = (float)(t * y * y + c);     m.M23 = (float)(t * y * z + s * x);
            m.M31 = (float)(t * x * z + s * y); m.M32 = (float)(t * y * z - s * x); m.M33 = (float)(t * z * z + c);
            return m;
        }

        /// <summary>Left-handed perspective projection; fov is the vertical field of view in radians.</summary>
        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = (float)(1.0 / Math.Tan(fov / 2.0));
            return new Matrix
            {
                M11 = yScale / aspect,
                M22 = yScale,
                M33 = zfar / (zfar - znear),
                M34 = 1,
                M43 = -znear * zfar / (zfar - znear),
            };
        }

        /// <summary>Left-handed orthographic projection of a width x height volume centred on the axis.</summary>
        public static Matrix OrthoLH(float width, float height, float znear, float zfar) =>
            new Matrix
            {
                M11 = 2 / width,
                M22 = 2 / height,
                M33 = 1 / (zfar - znear),
                M43 = znear / (znear - zfar),
                M44 = 1,
            };

        public static Matrix operator *(Matrix a, Matrix b) => new Matrix
        {
            M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41,
            M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42,
            M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43,
            M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44,
            M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41,
            M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42,
            M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43,
            M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44,
            M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41,
            M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42,
            M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43,
            M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44,
            M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41,
            M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42,
            M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43,
            M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44,
        };

        /// <summary>The 16 elements in row order; as a row-vector matrix this is also the
        /// column-major layout that glMultMatrixf/glLoadMatrixf expect.</summary>
        public float[] ToArray() => new[]
        {
            M11, M12, M13, M14, M21, M22, M23, M24,
            M31, M32, M33, M34, M41, M42, M43, M44,
        };
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        /// <summary>Transforms (x, y, z, 1) by m and divides by the resulting w.</summary>
        public static Vector3 TransformCoordinate(Vector3 v, Matrix m)
        {
            float x = v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41;
            float y = v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42;
            float z = v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43;
            float w = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44;
            return new Vector3(x / w, y / w, z / w);
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Color4
    {
        public float Alpha, Red, Green, Blue;

        public Color4(float alpha, float red, float green, float blue)
        {
            Alpha = alpha; Red = red; Green = green; Blue = blue;
        }
    }

    /// <summary>What VertexBuffer.Lock returns; no buffer can be locked here (see Direct3D9).</summary>
    public class DataStream
    {
        /// <summary>
        /// SlimDX's DataStream has public constructors over memory of its own; here the constructor
        /// is internal.
        /// </summary>
        internal DataStream() { }

        /// <summary>
        /// WriteRange throws here, where SlimDX copies the array into the stream's memory.
        /// </summary>
        public void WriteRange<T>(T[] data) where T : struct => throw Direct3D9.Direct3D.Unavailable();
    }
}
