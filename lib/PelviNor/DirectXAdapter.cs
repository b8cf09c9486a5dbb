/*
 * Hosts a Direct3D 9 device inside a Windows Forms control so the viewer can draw 3D into it.
 * InitializeGL builds the device from the control's current client size and window handle. It
 * picks hardware or software vertex processing from the default adapter's capabilities, sets depth
 * testing, no culling, lighting and alpha blending, and creates a text font bound to that device.
 * The bInit flag lets IsInitialized create the device on first query, and ResizeGL rebuilds
 * everything so the back buffer follows the new size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace PelviNor
{
    /// <summary>
    /// Link the User Control to DirectX
    /// </summary>
    public class DirectXAdapter : UserControl
    {
        /// <summary>
        /// Replaced rather than reset on every initialization; InitializeGL disposes the previous
        /// device before creating the next one.
        /// </summary>
        private Device mDevice;
        private bool bInit;
        private bool bDeviceLost;
        /// <summary>
        /// Created against mDevice, so it belongs to whichever device was current when InitializeGL
        /// last ran.
        /// </summary>
        private SlimDX.Direct3D9.Font dxfont;
        private static bool ShowStatus = true;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public DirectXAdapter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Check if the adapter has been initialized yet
        /// </summary>
        public bool IsInitialized()
        {
            // Creates the device on the first call only; passing this and null matches the
            // event-handler signature InitializeGL shares with ResizeGL.
            if (!bInit)
            {
                InitializeGL(this, null);
            }

            return true;
        }
        /// <summary>
        /// Initializing the DirectX device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void InitializeGL(object sender, EventArgs e)
        {

            // Setup the device for 3D rendering
            PresentParameters mD3DPP = new PresentParameters();
            // The back buffer takes the control's client area, so its size is fixed at the moment
            // of creation.
            mD3DPP.BackBufferHeight = ClientSize.Height;
            mD3DPP.BackBufferWidth = ClientSize.Width;
            
            // In windowed mode, Unknown lets Direct3D use the current desktop display format.
            mD3DPP.BackBufferFormat = SlimDX.Direct3D9.Format.Unknown;
            // Discard leaves the back buffer undefined after each present, so every frame has to
            // be drawn in full.
            mD3DPP.SwapEffect = SlimDX.Direct3D9.SwapEffect.Discard;
            mD3DPP.Windowed = true;
            // The automatic 16-bit depth buffer is what the ZEnable state set below depth-tests
            // against.
            mD3DPP.EnableAutoDepthStencil = true;
            mD3DPP.AutoDepthStencilFormat = SlimDX.Direct3D9.Format.D16;

            // Immediate presents without waiting for the vertical retrace, so the frame rate is
            // not capped at the refresh rate, but tearing can appear.
            mD3DPP.PresentationInterval = PresentInterval.Immediate;// This has to do with vsync.

            // Cleanup the device if it already exists
            if (dxfont != null)
            {
                dxfont.Dispose();
            }
            if (mDevice != null)
            {
                mDevice.Dispose();
            }

            CreateFlags ProcessingFlags; // Create the device for software and hardware processing
            Direct3D mD3D = new Direct3D();
            // Adapter 0 with a hardware device is queried here and is also the adapter the device
            // is created on, so the chosen flags match that device.
            Capabilities caps = mD3D.GetDeviceCaps(0, DeviceType.Hardware);
            string sCapabilities="";
            if ((caps.DeviceCaps & DeviceCaps.HWRasterization) != 0)
            {
                sCapabilities += "Rasterization is hardware accelerated\n";
            }
            else
            {
                sCapabilities += "Rasterization is software accelerated\n";
            }
            // Only this transform-and-light bit decides the vertex-processing flag; the other
            // checks only add text to sCapabilities.
            if ((caps.DeviceCaps & DeviceCaps.HWTransformAndLight) != 0)
            {
                ProcessingFlags = CreateFlags.HardwareVertexProcessing;
                sCapabilities += "Transformation and light are hardware accelerated\n";
            }
            else
            {
                ProcessingFlags = CreateFlags.SoftwareVertexProcessing;
                sCapabilities += "Transformation and light are software accelerated\n";
            }
            if ((caps.DeviceCaps & DeviceCaps.ExecuteVideoMemory) !=0)
            {
                sCapabilities += "Execute buffers in video memory\n";
            }
            else
            {
                sCapabilities += "Execute buffers in system memory\n";
            }
            if ((caps.DeviceCaps & DeviceCaps.TextureVideoMemory) !=0)
            {
                sCapabilities += "Textures in video memory\n";
            }
            else
            {
                sCapabilities += "Textures in system memory\n";
            }
            if ((caps.DeviceCaps & DeviceCaps.TLVertexVideoMemory)!=0)
            {
                sCapabilities += "TL buffers in video memory\n";
            }
            else
            {
                sCapabilities += "TL buffers in system memory\n";
            }

            ShowStatus = false;
            // Create the device itself
            mDevice = new Device(mD3D,0,DeviceType.Hardware,Handle,ProcessingFlags | CreateFlags.FpuPreserve,mD3DPP);
            mD3D.Dispose();
            // The device above also carries FpuPreserve, so Direct3D keeps the floating-point
            // precision mode the application's own math runs in.
            mDevice.SetRenderState(RenderState.ZEnable, true);
            // With culling off, faces draw whichever way their vertices wind; the two blend states
            // below mix each pixel by its source alpha.
            mDevice.SetRenderState(RenderState.CullMode, Cull.None);
            mDevice.SetRenderState(RenderState.Lighting, true);
            mDevice.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            mDevice.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            mDevice.SetRenderState(RenderState.AlphaBlendEnable, true);

            // Device has been initialized
            bInit = true;

            // Create font for 3d ruler mark up

            using (System.Drawing.Font GDIFont = new System.Drawing.Font("Times New Roman", 11,FontStyle.Regular))
            {
                dxfont = new SlimDX.Direct3D9.Font(mDevice,GDIFont);
            }

            Direct3DEx d3dx = new Direct3DEx();
            d3dx.Dispose();
         }



        /// <summary>
        /// Rebuilds the whole device rather than resizing it, because the back buffer size is only
        /// set when the device is created.
        /// </summary>
        protected void ResizeGL(object sender, EventArgs e)
        {
            InitializeGL(sender,e);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (dxfont != null)
                {
                    dxfont.Dispose();
                    dxfont = null;
                }
                if (mDevice != null)
                {
                    mDevice.Dispose();
                    mDevice = null;
                }
            }

            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
