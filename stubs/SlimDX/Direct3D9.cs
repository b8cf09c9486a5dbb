// Stand-in for SlimDX.Direct3D9 (and the SlimDX.Windows namespace): there is no Direct3D here, so
// new Direct3D() and new Device(...) throw NotSupportedException("Direct3D is not available on this
// platform") and the DirectX view fails cleanly. The types and enums are those the DirectX view code
// names, with Direct3D 9's numeric values; Viewport and Light are plain data.
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
    public class Direct3D : IDisposable
    {
        internal static NotSupportedException Unavailable() =>
            new NotSupportedException("Direct3D is not available on this platform");

        /// <summary>
        /// GetDeviceCaps always throws here, where SlimDX reports the adapter's capabilities.
        /// </summary>
        public Direct3D() { throw Unavailable(); }
        public Capabilities GetDeviceCaps(int adapter, DeviceType type) => throw Unavailable();
        /// <summary>
        /// Dispose does nothing here, where SlimDX's Dispose releases the underlying Direct3D
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class Direct3DEx : Direct3D { }

    public class Capabilities
    {
        /// <summary>
        /// Nothing in this stub sets DeviceCaps, so it would stay 0; in SlimDX it holds the flags
        /// the driver reports.
        /// </summary>
        public DeviceCaps DeviceCaps { get; internal set; }
    }

    public class Device : IDisposable
    {
        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle,
            CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
            throw Direct3D.Unavailable();
        }

        public Viewport Viewport => throw Direct3D.Unavailable();
        public VertexDeclaration VertexDeclaration { get => throw Direct3D.Unavailable(); set => throw Direct3D.Unavailable(); }
        public void SetTransform(TransformState state, Matrix value) => throw Direct3D.Unavailable();
        public Matrix GetTransform(TransformState state) => throw Direct3D.Unavailable();
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) => throw Direct3D.Unavailable();
        public void SetRenderState(RenderState state, bool value) => throw Direct3D.Unavailable();
        public void SetRenderState(RenderState state, int value) => throw Direct3D.Unavailable();
        public void SetRenderState<T>(RenderState state, T value) where T : struct, Enum => throw Direct3D.Unavailable();
        public void EnableLight(int index, bool enable) => throw Direct3D.Unavailable();
        public void SetLight(int index, Light light) => throw Direct3D.Unavailable();
        public void SetStreamSource(int stream, VertexBuffer buffer, int offset, int stride) => throw Direct3D.Unavailable();
        public void DrawPrimitives(PrimitiveType type, int startVertex, int primitiveCount) => throw Direct3D.Unavailable();
        public void BeginScene() => throw Direct3D.Unavailable();
        public void EndScene() => throw Direct3D.Unavailable();
        public void Present() => throw Direct3D.Unavailable();
        public void Dispose() { }
    }

    public class PresentParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public Format BackBufferFormat { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public bool Windowed { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public Format AutoDepthStencilFormat { get; set; }
        public PresentInterval PresentationInterval { get; set; }
    }

    public class VertexBuffer : IDisposable
    {
        /// <summary>
        /// SlimDX creates a vertex buffer here and Lock maps its memory; this constructor, Lock and
        /// Unlock all throw.
        /// </summary>
        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
        {
            throw Direct3D.Unavailable();
        }

        public DataStream Lock(int offset, int size, LockFlags flags) => throw Direct3D.Unavailable();
        public void Unlock() => throw Direct3D.Unavailable();
        public void Dispose() { }
    }

    public class VertexDeclaration : IDisposable
    {
        /// <summary>
        /// Both this constructor and the Font one below throw, where SlimDX creates a vertex
        /// declaration or a Direct3D font.
        /// </summary>
        public VertexDeclaration(Device device, VertexElement[] elements) { throw Direct3D.Unavailable(); }
        public void Dispose() { }
    }

    public class Font : IDisposable
    {
        public Font(Device device, System.Drawing.Font font) { throw Direct3D.Unavailable(); }
        public void Dispose() { }
    }

    public struct VertexElement
    {
        public short Stream, Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;

        public static readonly VertexElement VertexDeclarationEnd =
            new VertexElement(0xFF, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);

        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method,
            DeclarationUsage usage, byte usageIndex)
        {
            Stream = stream; Offset = offset; Type = type; Method = method; Usage = usage; UsageIndex = usageIndex;
        }
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;

        public Viewport(int x, int y, int width, int height, float minZ, float maxZ)
        {
            X = x; Y = y; Width = width; Height = height; MinZ = minZ; MaxZ = maxZ;
        }
    }

    public struct Light
    {
        public LightType Type;
        public Color4 Diffuse, Specular, Ambient;
        public Vector3 Direction;
    }

    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { FpuPreserve = 0x2, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    [Flags] public enum DeviceCaps { ExecuteVideoMemory = 0x20, TLVertexVideoMemory = 0x80, TextureVideoMemory = 0x200, HWTransformAndLight = 0x10000, HWRasterization = 0x80000 }
    public enum Format { Unknown = 0, D16 = 80 }
    public enum SwapEffect { Discard = 1 }
    public enum PresentInterval { Immediate = int.MinValue }
    public enum TransformState { View = 2, Projection = 3, World = 256 }
    public enum RenderState { ZEnable = 7, SourceBlend = 19, DestinationBlend = 20, CullMode = 22, AlphaBlendEnable = 27, Lighting = 137, Ambient = 139, DiffuseMaterialSource = 145, AmbientMaterialSource = 147 }
    public enum Cull { None = 1 }
    public enum Blend { SourceAlpha = 5, InverseSourceAlpha = 6 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum LightType { Point = 1, Spot = 2, Directional = 3 }
    [Flags] public enum Usage { WriteOnly = 8 }
    [Flags] public enum VertexFormat { Position = 0x2, Normal = 0x10, Diffuse = 0x40 }
    public enum Pool { Managed = 1 }
    [Flags] public enum LockFlags { None = 0 }
    public enum DeclarationType { Float4 = 3, Color = 4, Unused = 17 }
    public enum DeclarationMethod { Default = 0 }
    public enum DeclarationUsage { Position = 0, Normal = 3, Color = 10 }
    public enum PrimitiveType { LineStrip = 3 }
}

namespace SlimDX.Windows
{
    /// <summary>Snap.cs imports this namespace; nothing in the tree uses a type from it.</summary>
    public class RenderForm : System.Windows.Forms.Form { }
}
