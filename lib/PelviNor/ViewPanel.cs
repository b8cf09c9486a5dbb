/*
 * The view panel: one view onto the scene graph, and the base of the OpenTK, NeHe and DirectX
 * views. It keeps the camera of the view (projection, zoom, pan, rotation about a rotation centre),
 * maps between window and scene coordinates through the same matrices the views draw with, picks
 * scene items at a window point, holds the view graphics (axis, grid, snap, ...) and creates the
 * drawing back-end of the library chosen through libType: the drawing primitives, the framework
 * and the control that carries the rendering context.
 *
 * The camera, as the views apply it to a world point p (row vectors, SlimDX order):
 *   p' = (p - viewOrigin) * scaleToFit
 *   p'' = p' * projectionMatrix * transCamera * transMatrix
 * then the zoom (scaleModifier = 2^ZoomValue) and the distance of the camera (ApplyZoom), and the
 * projection loaded by Load3DWorld: an orthographic box of [-aspect, aspect] x [-1, 1] or a
 * perspective of fieldOfView degrees. In the perspective the zoom narrows fieldOfView instead of
 * scaling, so that near and far parts are enlarged alike about the view's centre.
 * projectionMatrix is a pure rotation, transCamera holds the translation that keeps the rotation
 * centre in place, transMatrix the pan.
 * Window coordinates are OpenGL's: x to the right, y upwards from the bottom of the view.
 */
namespace PelviNor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using OpenTK;
    using SlimDX;
    using SlimDX.Direct3D9;
    using SyvoLia.Baseclasses;
    using SyvoLia.Baseclasses.Collections;

    using Matrix = SlimDX.Matrix;
    using Vector3 = SlimDX.Vector3;
    using Vector4 = SlimDX.Vector4;
    using VectorSpace = SyvoLia.Baseclasses.VectorSpace;

    /// <summary>
    /// A view onto a scene graph; base and factory of the library specific views.
    /// </summary>
    public class ViewPanel : UserControl
    {
        #region enumerations

        /// <summary>
        /// How much the views report about the rendering engine.
        /// </summary>
        public enum DebugLevel
        {
            None,
            EngineFailure
        }

        /// <summary>
        /// What Display draws: the whole view, or the items of the selection mask named for picking.
        /// </summary>
        protected enum DisplayGroup
        {
            All,
            SelectMask
        }

        #endregion

        #region static settings

        /// <summary>The drawing library of the views; the back-end of a new view follows it.</summary>
        public static GraphicsLibrary libType = GraphicsLibrary.OpenTK;
        /// <summary>What the views report about the engine.</summary>
        public static DebugLevel DebugLevelStatus = DebugLevel.None;
        /// <summary>Set while a view picks, to catch picking from two threads.</summary>
        public static bool Occupied;
        /// <summary>When set, picking finds only the vertices at the window point (a line being drawn snaps to them).</summary>
        public static bool PickFlag;
        /// <summary>The origin of the last scene fitted into a view.</summary>
        public static double[] GlobalViewOrigin = new double[] { 0, 0, 0 };
        /// <summary>Repeat factor of textures over the faces.</summary>
        public static double TexFactor = 1.0;
        /// <summary>Whether textures are generated on faces.</summary>
        public static bool ShowTexture = true;
        /// <summary>1 when the background image is shown.</summary>
        public static int BackgroundInt;
        /// <summary>Whether intersections are drawn.</summary>
        public static bool ShowIntersections;

        private static List<GraphicProfile> profiles;

        #endregion

        #region fields

        /// <summary>The drawing primitives of the back-end.</summary>
        protected DrawingPrimitives glDrawingMethods;
        /// <summary>Clearing and culling of the back-end.</summary>
        protected GLFramework glFramework;
        /// <summary>The control that carries the rendering context.</summary>
        protected UserControl glControl3DViewer;
        /// <summary>The Direct3D device of the DirectX view.</summary>
        protected Device mDevice;
        /// <summary>The vertex declaration of the DirectX view.</summary>
        protected VertexDeclaration vertexDecl;
        /// <summary>The vertex buffer the DirectX view draws its buffered faces and edges from.</summary>
        protected VertexBuffer oVertices;
        /// <summary>The text font of the DirectX view.</summary>
        protected SlimDX.Direct3D9.Font dxfont;
        /// <summary>Set once the DirectX device exists.</summary>
        protected bool bInit;
        /// <summary>Whether the status of the device is shown.</summary>
        protected bool ShowStatus = true;

        /// <summary>Rotation of the world into the view.</summary>
        protected Matrix projectionMatrix;
        /// <summary>The rotation part of projectionMatrix (axis and grid models).</summary>
        protected Matrix projectionMatrixRotation = Matrix.Identity;
        /// <summary>Translation that keeps the rotation centre in place.</summary>
        protected Matrix transCamera = Matrix.Identity;
        /// <summary>The pan of the view.</summary>
        protected Matrix transMatrix = Matrix.Identity;
        /// <summary>Projection matrix of the DirectX path.</summary>
        protected Matrix currentProjMatrix = Matrix.Identity;
        /// <summary>View matrix of the DirectX path.</summary>
        protected Matrix currentViewMatrix = Matrix.Identity;

        /// <summary>Scale that brings the scene into the unit view; 0 leaves the scene unscaled.</summary>
        protected double scaleToFit;
        /// <summary>The scene point shown at the centre of the view.</summary>
        protected double[] viewOrigin;
        protected double farClippingPlane = 10.0;
        protected double nearClippingPlane = -10.0;
        /// <summary>Vertical field of view of the perspective, in degrees, as the zoom narrows it; perspectiveAngle at zoom 0.</summary>
        protected float fieldOfView = 45.0f;
        private float perspectiveAngle = 45.0f;
        protected bool perspective;
        /// <summary>The zoom scale, 2^ZoomValue.</summary>
        protected double scaleModifier = 1.0;
        /// <summary>The camera position of the orthographic view; null puts it midway into the depth.</summary>
        protected double[] CameraCenter;
        /// <summary>The projection (point of view) of this panel.</summary>
        protected Projection projectionPOW;
        /// <summary>Colour the view is cleared to (RGBA).</summary>
        protected float[] backgroundColour = new float[] { 0f, 0f, 0f, 1f };
        /// <summary>When set, picking is limited to these items.</summary>
        protected List<SceneElement> selectionMask;
        /// <summary>Pick with OpenGL's selection mode instead of in window coordinates.</summary>
        protected bool GPURenderModeSelect;
        /// <summary>Whether Display draws anything.</summary>
        protected bool EnableDisplay = true;

        private SceneGraph sceneGraph;
        private ViewGraphics[] graphics;
        private bool fixedProjection;
        private bool redraw = true;
        private double zoomValue;
        private double[] rotationCentre = new double[] { 0, 0, 0 };
        private GraphicsLibrary backEnd = (GraphicsLibrary)(-1);
        private Matrix savedProjection, savedCamera, savedTranslation;
        private float savedXAngle, savedYAngle;
        private bool saved;
        private bool translating;
        private Matrix translationBase;
        private Matrix lastTranslation;
        // the painters of objects: lines, and for objects of points alone a small box at each point
        private readonly Bounds pointPainter = new Bounds(0.006) { SizeType = 0 };
        private readonly ObjectGraphics linePainter = new ObjectGraphics(new Line());
        private readonly ObjectGraphics pointsPainter;
        // the selection: its lines, and a box at each of its points
        private readonly PolyGraphics selectionPainter;

        #endregion

        #region construction

        /// <summary>
        /// Creates a view without a scene, with the back-end of libType.
        /// </summary>
        public ViewPanel()
        {
            this.PickRadius = new float[] { 5f, 5f };
            this.XAngleSaved = 0f;
            this.YAngleSaved = 90f;
            this.projectionPOW = Projection.Top;
            this.pointsPainter = new ObjectGraphics(new PolyGraphics(new Line(), this.pointPainter));
            this.selectionPainter = new PolyGraphics(new Line(), this.pointPainter);
            this.BackColor = System.Drawing.Color.Black;
            this.CreateBackEnd();
        }

        /// <summary>
        /// Creates a view of the scene from the given projection.
        /// </summary>
        public ViewPanel(SceneGraph sceneGraph, Projection projection) : this()
        {
            this.projectionPOW = projection;
            this.DrawingModel = sceneGraph;
        }

        /// <summary>
        /// Creates the drawing primitives, framework, lighting and rendering control of the library
        /// of this view, unless they are there already.
        /// </summary>
        private void CreateBackEnd()
        {
            if (this.backEnd == libType)
            {
                return;
            }

            this.backEnd = libType;
            UserControl viewer;
            switch (libType)
            {
                case GraphicsLibrary.OpenGL:
                    this.glDrawingMethods = new NeHeDrawingPrimitives();
                    this.glFramework = new OpenTKFramework();
                    this.LightModel = new OpenGLLighting();
                    viewer = new NeHeAdapter();
                    break;
                case GraphicsLibrary.DirectX:
                    this.glDrawingMethods = new DrawingPrimitives();
                    this.glFramework = new DirectXFramework();
                    this.LightModel = null;
                    viewer = new UserControl();
                    break;
                default:
                    this.glDrawingMethods = new OpenTKDrawingPrimitives();
                    this.glFramework = new OpenTKFramework();
                    this.LightModel = new OpenGLLighting();
                    viewer = new GLControl();
                    break;
            }

            this.SuspendLayout();
            if (this.glControl3DViewer != null)
            {
                this.Controls.Remove(this.glControl3DViewer);
                this.glControl3DViewer.Dispose();
            }

            this.glControl3DViewer = viewer;
            viewer.BackColor = this.BackColor;
            viewer.Dock = DockStyle.Fill;
            viewer.Location = new System.Drawing.Point(0, 0);
            viewer.Name = "GLControl3DViewer";
            viewer.TabIndex = 0;
            viewer.Load += this.GlControl3DViewer_Load;
            viewer.Resize += this.GlControl3DViewer_Resize;
            if (viewer is NeHeAdapter)
            {
                ((NeHeAdapter)viewer).PaintGL += this.GlControl3DViewer_Paint;
            }
            else
            {
                viewer.Paint += this.GlControl3DViewer_Paint;
            }

            // the view's listeners hear the mouse and keys of the rendering control as the view's own
            viewer.MouseDown += (sender, e) => this.OnMouseDown(e);
            viewer.MouseUp += (sender, e) => this.OnMouseUp(e);
            viewer.MouseMove += (sender, e) => this.OnMouseMove(e);
            // handled here, so the surface does not pass it on to its parent (this view) as well
            viewer.MouseWheel += (sender, e) => { this.OnMouseWheel(e); if (e is HandledMouseEventArgs) ((HandledMouseEventArgs)e).Handled = true; };
            viewer.MouseEnter += (sender, e) => this.OnMouseEnter(e);
            viewer.MouseLeave += (sender, e) => this.OnMouseLeave(e);
            viewer.Click += (sender, e) => this.OnClick(e);
            viewer.DoubleClick += (sender, e) => this.OnDoubleClick(e);
            viewer.KeyDown += (sender, e) => this.OnKeyDown(e);
            viewer.KeyUp += (sender, e) => this.OnKeyUp(e);
            this.Controls.Add(viewer);
            this.ResumeLayout(false);
        }

        #endregion

        #region properties

        /// <summary>The scene this view shows; setting it fits the scene into the view.</summary>
        public SceneGraph DrawingModel
        {
            get { return this.sceneGraph; }
            set
            {
                this.sceneGraph = value;
                this.FitScene();
            }
        }

        /// <summary>The drawing library of the views; setting it gives this view that back-end.</summary>
        public GraphicsLibrary LibType
        {
            get { return libType; }
            set
            {
                libType = value;
                this.CreateBackEnd();
            }
        }

        /// <summary>The drawing primitives of this view.</summary>
        public DrawingPrimitives GLDrawingMethods
        {
            get { return this.glDrawingMethods; }
        }

        /// <summary>The lighting of this view.</summary>
        public Lighting LightModel { get; set; }

        /// <summary>Window distances (x, y) within which picking finds an item.</summary>
        public float[] PickRadius { get; set; }

        /// <summary>
        /// The selection marker, a cube drawn at each selected point, as the Selection page of the
        /// 3D properties sets it: its painter (the colour) and its width in metres.
        /// </summary>
        public static DisplayGraphics SelectionMarker = new Line { Colour = Colour.Red.RGBa };
        public static double SelectionMarkerSize = 1.0;

        public bool DrawUsingTexture { get; set; }

        public bool DrawUsingSectionColour { get; set; }

        public bool ShowSegmentStates { get; set; }

        public bool ShowSectionInterior { get; set; }

        /// <summary>Whether the host gives a crossing point (by its ID) intersection properties; null: none has.</summary>
        public Func<Guid, bool> CheckIntersection { get; set; }

        /// <summary>0 draws opaque, 1 fully transparent; blended (translucent) faces take 1 - Translucence as alpha,
        /// half by default as ColouredGraphics draws them without a panel.</summary>
        public float Translucence { get; set; } = 0.5f;

        /// <summary>Whether this is the view the user works in.</summary>
        public bool Active { get; set; }

        /// <summary>The orbit angle about the vertical axis, in degrees.</summary>
        public float XAngleSaved { get; private set; }

        /// <summary>The orbit elevation, in degrees (90 looks down).</summary>
        public float YAngleSaved { get; private set; }

        /// <summary>The size of the view in pixels.</summary>
        public Size WinSize
        {
            get { return this.ClientSize; }
        }

        /// <summary>Width over height of the view.</summary>
        public float AspectRatio
        {
            get { return this.GetAspectRatio(); }
        }

        /// <summary>The zoom as a power of two.</summary>
        public float ZoomValue
        {
            get { return (float)this.zoomValue; }
            set { this.ZoomTo(value); }
        }

        /// <summary>
        /// Scene units to units of the flat surface (Load2DSurface, 2 units high): the zoom times
        /// the scale that fits the scene. A size of f / ViewFactor in the scene is f units on screen.
        /// </summary>
        public double ViewFactor
        {
            get { return Math.Pow(2, this.zoomValue) * (this.scaleToFit != 0 ? this.scaleToFit : 1.0); }
        }

        /// <summary>The projection of this view.</summary>
        public Projection Projection
        {
            get { return this.projectionPOW; }
            set { this.SetProjection(value); }
        }

        /// <summary>
        /// The axis projection nearest to the current view: the one whose axis points most
        /// towards the viewer.
        /// </summary>
        public Projection AbsoluteProjection
        {
            get
            {
                Matrix m = this.projectionMatrix;
                double x = m.M13, y = m.M23, z = m.M33;
                if (Math.Abs(z) >= Math.Abs(y) && Math.Abs(z) >= Math.Abs(x))
                {
                    return z >= 0 ? Projection.Top : Projection.Bottom;
                }

                if (Math.Abs(y) >= Math.Abs(x))
                {
                    return y >= 0 ? Projection.Back : Projection.Front;
                }

                return x >= 0 ? Projection.Right : Projection.Left;
            }
        }

        protected virtual bool IsLoaded
        {
            get { return this.glControl3DViewer != null && this.glControl3DViewer.IsHandleCreated; }
        }

        #endregion

        #region view graphics

        /// <summary>
        /// The view graphics: the axis at [0], the grid at [2] and the direction arrows at [3],
        /// where DeveloperGUI's view settings and toggles read them; each is found by its ID.
        /// </summary>
        public ViewGraphics[] GetGraphics()
        {
            if (this.graphics == null)
            {
                var axis = new Axis(new double[] { 0.2, 0.2, 0.1 }, ViewGraphics.LowerLeft) { ID = ViewFeatures.Axis };
                axis.SetColours(Colour.Red.RGBa, Colour.Green.RGBa, Colour.Blue.RGBa);
                var grid = new Grid();
                grid.SetColour(new float[] { 0.5f, 0.5f, 0.5f, 1f });
                var direction = new DriveDevelopment.Direction(1.0) { ID = ViewFeatures.Direction };
                direction.SetColour(new float[] { 1f, 1f, 0f, 1f });
                var snap = new Snap(0.02);
                snap.SetColour(Colour.Green.RGBa);
                ReadSettings(grid, direction, snap);
                this.graphics = new ViewGraphics[]
                {
                    axis, snap, grid, direction,
                    new Area { ID = ViewFeatures.Area }, new Stack(0.3), new PivotPoint(),
                };
            }

            return this.graphics;
        }

        /// <summary>
        /// Gives the grid, the direction arrows and the snap marker what the settings screens
        /// stored (GridControl, DirectionControl, SnapControl and the Show direction toggle).
        /// </summary>
        private static void ReadSettings(Grid grid, DriveDevelopment.Direction direction, Snap snap)
        {
            Func<string, object, object> read = (name, fallback) =>
                SyvoLia.Core.Settings.SettingsRepository.Read(SettingseyNames.GraphicSettings, name, fallback);
            object value = read("GridSize", null);
            if (value != null)
            {
                grid.SetSize(Convert.ToInt32(value), Convert.ToInt32(read("GridInterval", grid.GetLineInterval())));
                grid.SetSize(Convert.ToBoolean(read("GridAuto", grid.IsAutoSize())));
                grid.SetGround(Convert.ToDouble(read("GridGround", grid.GetGround())));
                grid.SetVisible(Convert.ToBoolean(read("ShowGrid", false)));
                grid.SetVisible(Projection.XY, Convert.ToBoolean(read("ShowBack", false)));
                grid.SetVisible(Projection.YZ, Convert.ToBoolean(read("ShowBottom", false)));
                grid.SetVisible(Projection.XZ, Convert.ToBoolean(read("ShowLeft", false)));
                grid.SetColour(ToColour(read("GridColor", null)) ?? grid.GetColour());
            }

            value = read("DirSize", null);
            if (value != null)
            {
                if (Convert.ToBoolean(read("DirRelative", true)))
                {
                    direction.SetRelativeSize(Convert.ToDouble(value));
                }
                else
                {
                    direction.SetFixedSize(Convert.ToDouble(value));
                }
            }

            direction.DisplayOnSubsections(Convert.ToBoolean(read("DirDispSub", false)));
            direction.SetVisible(Convert.ToBoolean(read("ShowDirection", false)));
            direction.SetColour(ToColour(read("DirColor", null)) ?? direction.GetColour());

            value = read("SnapSize", null);
            if (value != null)
            {
                if (Convert.ToBoolean(read("SnapRelative", true)))
                {
                    snap.SetRelativeSize(Convert.ToDouble(value));
                }
                else
                {
                    snap.SetSize(Convert.ToInt32(value));
                }
            }
        }

        /// <summary>A colour as the settings screens store it (four floats as bytes), or null.</summary>
        private static float[] ToColour(object stored)
        {
            byte[] bytes = stored as byte[];
            if (bytes == null || bytes.Length != 16)
            {
                return null;
            }

            float[] colour = new float[4];
            for (int i = 0; i < 4; i++)
            {
                colour[i] = BitConverter.ToSingle(bytes, i * 4);
            }

            return colour;
        }

        /// <summary>The view graphic of the feature, or null.</summary>
        public ViewGraphics GetGraphics(ViewFeatures itemID)
        {
            int index = this.GetGraphicsIndex(itemID);
            return index < 0 ? null : this.GetGraphics()[index];
        }

        public ViewGraphics GetGraphics(int itemID)
        {
            return this.GetGraphics((ViewFeatures)itemID);
        }

        /// <summary>Where the graphic of the feature stands in GetGraphics(), or -1.</summary>
        public int GetGraphicsIndex(ViewFeatures itemID)
        {
            ViewGraphics[] items = this.GetGraphics();
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null && items[i].ID == itemID)
                {
                    return i;
                }
            }

            return -1;
        }

        public void SetGraphics(ViewGraphics[] items)
        {
            this.graphics = items;
        }

        /// <summary>
        /// The section painter of a profile (a SectionProfileEnum value), or null for hidden.
        /// </summary>
        public static DisplayGraphics GetGraphicsByIdFromProfiles(int id)
        {
            if (profiles == null)
            {
                profiles = new List<GraphicProfile>
                {
                    new GraphicProfile(new SectionGraphics(new Line()), "Centre line", (int)SectionProfileEnum.CentreLine),
                    new GraphicProfile(new SectionGraphics(new HorisontalExtrusion(4.0, 4.0)), "Floor area", (int)SectionProfileEnum.FloorArea),
                    new GraphicProfile(new SectionGraphics(new VerticalExtrusion(4.0, 4.0)), "Wireframe face", (int)SectionProfileEnum.WireframeFace),
                    new GraphicProfile(new SectionGraphics(new VerticalExtrusion(4.0, 4.0)), "Solid face", (int)SectionProfileEnum.SolidFace),
                    new GraphicProfile(new SectionGraphics(new VerticalExtrusion(4.0, 4.0)), "Translucent face", (int)SectionProfileEnum.TranslucentFace),
                };
                ((Extrusion)profiles[3].graphics.GetContext()).SetFill(true);
                ((Extrusion)profiles[4].graphics.GetContext()).SetOpacity(true);
            }

            GraphicProfile profile = profiles.Find(p => p.id == id);
            return profile == null ? null : (DisplayGraphics)profile.graphics.GetContext();
        }

        /// <summary>
        /// Scales a graph in place so that its largest extent is size; unless keepPosition is
        /// set, its centre moves to the origin.
        /// </summary>
        public static void NormaliseGraph(GraphList graph, double size, bool keepPosition)
        {
            var vertices = new List<Vertex>();
            var seen = new HashSet<Vertex>();
            foreach (Graph item in graph)
            {
                foreach (Vertex v in item is Edge ? new[] { ((Edge)item).Begin, ((Edge)item).End } : new[] { item as Vertex })
                {
                    if (v != null && seen.Add(v))
                    {
                        vertices.Add(v);
                    }
                }
            }

            if (vertices.Count == 0)
            {
                return;
            }

            double[] lower = { double.MaxValue, double.MaxValue, double.MaxValue };
            double[] upper = { double.MinValue, double.MinValue, double.MinValue };
            foreach (Vertex v in vertices)
            {
                for (int i = 0; i < 3; i++)
                {
                    lower[i] = Math.Min(lower[i], v.Coord[i]);
                    upper[i] = Math.Max(upper[i], v.Coord[i]);
                }
            }

            double extent = Math.Max(upper[0] - lower[0], Math.Max(upper[1] - lower[1], upper[2] - lower[2]));
            double factor = extent > 0 ? size / extent : 1.0;
            foreach (Vertex v in vertices)
            {
                double[] c = v.Coord;
                for (int i = 0; i < 3; i++)
                {
                    double centre = keepPosition ? 0 : (lower[i] + upper[i]) / 2;
                    c[i] = (c[i] - centre) * factor;
                }

                v.Coord = c;
            }
        }

        /// <summary>Sizes the grid to the scene and centres it on the scene, when it adjusts its size automatically.</summary>
        public void ScaleGrid(SceneGraph scene)
        {
            Grid grid = this.GetGraphics(ViewFeatures.Grid) as Grid;
            double[][] bounds = SceneBounds(scene);
            if (grid == null || bounds == null || !grid.IsAutoSize())
            {
                return;
            }

            double extent = 0;
            double[] centre = new double[3];
            for (int i = 0; i < 3; i++)
            {
                extent = Math.Max(extent, bounds[1][i] - bounds[0][i]);
                centre[i] = (bounds[0][i] + bounds[1][i]) / 2;
            }

            grid.SetGridPlane(extent, centre);
        }

        #endregion

        #region camera

        /// <summary>
        /// Sets the projection and turns the view to it.
        /// </summary>
        public void SetProjection(Projection projection)
        {
            this.SetProjection(projection, true);
        }

        /// <summary>
        /// Sets the projection; with reset the view turns to the projection's direction, else the
        /// current camera stays (a user defined view).
        /// </summary>
        public void SetProjection(Projection projection, bool reset)
        {
            this.projectionPOW = projection;
            if (reset || this.UndefinedMatrix())
            {
                float[] angles = OrbitAngles(projection);
                this.XAngleSaved = angles[0];
                this.YAngleSaved = angles[1];
                this.projectionMatrix = OrbitMatrix(angles[0], angles[1]);
                if (projection == Projection.TopRotated || projection == Projection.FrontRotated || projection == Projection.SideRotated)
                {
                    this.projectionMatrix *= Matrix.RotationZ((float)(Math.PI / 2));
                }

                this.transCamera = Matrix.Identity;
                this.perspective = projection == Projection.Perspective;
                this.ZoomTo((float)this.zoomValue);
            }

            this.UpdateRotation();
            this.Load3DWorld();
            this.Repaint();
        }

        public Projection GetProjection()
        {
            return this.projectionPOW;
        }

        /// <summary>Turns the view to the face; a fixed projection is not rotated by the user.</summary>
        public void SetFixedProjection(Projection face, bool fixedProjection)
        {
            this.SetProjection(face);
            this.fixedProjection = fixedProjection;
        }

        /// <summary>Whether the view looks along an axis (plan, front or side view): drawing and moving work there.</summary>
        public bool IsFixedProjection()
        {
            switch (this.projectionPOW)
            {
                case Projection.Modified:
                case Projection.Perspective:
                case Projection.NORTHEAST:
                case Projection.NORTHWEST:
                    return this.fixedProjection;
                default:
                    return true;
            }
        }

        /// <summary>The camera of this view, to be saved.</summary>
        public View GetView()
        {
            return new View(this.projectionPOW, this.projectionMatrix, this.projectionMatrixRotation, this.XAngleSaved, this.YAngleSaved, this.zoomValue, this.perspective, this.transCamera);
        }

        /// <summary>Restores a saved camera.</summary>
        public void SetView(View view)
        {
            if (view == null)
            {
                return;
            }

            this.projectionPOW = view.GetProjection();
            if (view.GetMatrix() is Matrix)
            {
                this.projectionMatrix = (Matrix)view.GetMatrix();
            }

            if (view.TransCamera is Matrix)
            {
                this.transCamera = (Matrix)view.TransCamera;
            }

            this.XAngleSaved = (float)view.RotAngleX;
            this.YAngleSaved = (float)view.RotAngleY;
            this.perspective = view.GetPerspective();
            this.UpdateRotation();
            this.ZoomTo((float)view.GetZoom());
            this.Load3DWorld();
        }

        /// <summary>A matrix from 16 values in row order (M11, M12, ... M44).</summary>
        public static Matrix ConvertToMatrix(double[] values)
        {
            var m = new Matrix();
            if (values == null || values.Length < 16)
            {
                return Matrix.Identity;
            }

            m.M11 = (float)values[0]; m.M12 = (float)values[1]; m.M13 = (float)values[2]; m.M14 = (float)values[3];
            m.M21 = (float)values[4]; m.M22 = (float)values[5]; m.M23 = (float)values[6]; m.M24 = (float)values[7];
            m.M31 = (float)values[8]; m.M32 = (float)values[9]; m.M33 = (float)values[10]; m.M34 = (float)values[11];
            m.M41 = (float)values[12]; m.M42 = (float)values[13]; m.M43 = (float)values[14]; m.M44 = (float)values[15];
            return m;
        }

        /// <summary>The scene point at the centre of the view.</summary>
        public double[] GetViewOrigin()
        {
            return this.viewOrigin;
        }

        /// <summary>Sets the rotation centre to a scene point.</summary>
        public void SetRotCenter(double x, double y, double z)
        {
            this.rotationCentre = new double[] { x, y, z };
        }

        /// <summary>Sets the rotation centre to the scene point under a window point.</summary>
        public void SetRotCenter(int winX, int winY)
        {
            this.rotationCentre = this.Unproject(winX, winY);
        }

        /// <summary>Keeps the camera so that PopMatrix can return to it.</summary>
        public void PushMatrix()
        {
            this.savedProjection = this.projectionMatrix;
            this.savedCamera = this.transCamera;
            this.savedTranslation = this.transMatrix;
            this.savedXAngle = this.XAngleSaved;
            this.savedYAngle = this.YAngleSaved;
            this.saved = true;
        }

        /// <summary>Returns to the camera kept by PushMatrix (which stays kept).</summary>
        public void PopMatrix()
        {
            if (!this.saved)
            {
                return;
            }

            this.projectionMatrix = this.savedProjection;
            this.transCamera = this.savedCamera;
            this.transMatrix = this.savedTranslation;
            this.XAngleSaved = this.savedXAngle;
            this.YAngleSaved = this.savedYAngle;
            this.UpdateRotation();
        }

        /// <summary>Moves the scene by a window distance (y upwards) from where the move started.</summary>
        public void TranslateScene(int dx, int dy)
        {
            if (!this.translating)
            {
                this.translationBase = this.transMatrix;
                this.translating = true;
            }

            double[] d = this.ToOglDistance(dx, dy);
            // in the perspective a window distance covers more at the depth of the view's centre
            double depth = this.perspective ? 5.0 * Math.Tan(this.fieldOfView * Math.PI / 360.0) : 1.0;
            this.lastTranslation = Matrix.Translation((float)(depth * d[0] / this.scaleModifier), (float)(depth * d[1] / this.scaleModifier), 0f);
            this.transMatrix = this.translationBase * this.lastTranslation;
        }

        /// <summary>Moves the scene by a window distance at once.</summary>
        public void TranslateSceneDelta(int dx, int dy)
        {
            this.TranslateScene(dx, dy);
            this.EndTranslateScene();
        }

        /// <summary>Ends a move of the scene; the scene stays where the last TranslateScene put it.</summary>
        public void EndTranslateScene()
        {
            if (this.translating)
            {
                this.transMatrix = this.translationBase * this.lastTranslation;
                this.translating = false;
            }
        }

        /// <summary>Resets the pan and the camera's shift about a rotation centre and fits the scene as it is now (an import may have grown it).</summary>
        public void ResetTransMatrix()
        {
            this.transMatrix = Matrix.Identity;
            this.transCamera = Matrix.Identity;
            this.translating = false;
            this.FitScene();
        }

        /// <summary>
        /// Zooms by a factor: a value above 1 multiplies the zoom by it, a value in [0, 1] enlarges
        /// by that fraction (0.1 is 10 %), a negative value reduces the same way (-1 halves).
        /// </summary>
        public void ZoomBy(double factor)
        {
            double scale = factor > 1 ? factor : factor >= 0 ? 1 + factor : 1 / (1 - factor);
            this.ZoomTo((float)(this.zoomValue + Math.Log(scale, 2)));
        }

        /// <summary>Sets the zoom as a power of two (0 is the fitted scene).</summary>
        public void ZoomTo(float zoom)
        {
            this.zoomValue = zoom;
            this.scaleModifier = this.perspective ? 1.0 : Math.Pow(2, zoom);
            this.fieldOfView = (float)(360.0 / Math.PI * Math.Atan(Math.Tan(this.perspectiveAngle * Math.PI / 360.0) / Math.Pow(2, zoom)));
            this.Load3DWorld();
        }

        /// <summary>Zooms continuously with a drag: a view height upwards enlarges 16 times.</summary>
        public void TranslateDepth(int dx, int dy)
        {
            double height = Math.Max(1, this.ClientSize.Height);
            this.ZoomTo((float)(this.zoomValue + (4.0 * dy / height)));
        }

        /// <summary>Orbits the view about the rotation centre to absolute angles (degrees).</summary>
        public void Rotate3DOrbit(float angleX, float angleY)
        {
            this.TurnView(OrbitMatrix(angleX, angleY));
            this.XAngleSaved = angleX;
            this.YAngleSaved = angleY;
        }

        /// <summary>Turns the view about the rotation centre by a window drag (half a turn per view size).</summary>
        public void RotateScene(int dx, int dy)
        {
            Size size = this.ClientSize;
            double ax = (double)dx / Math.Max(1, size.Width) * Math.PI;
            double ay = (double)dy / Math.Max(1, size.Height) * Math.PI;
            this.TurnView(this.projectionMatrix * Matrix.RotationY((float)ax) * Matrix.RotationX((float)-ay));
        }

        /// <summary>Turns the scene by angle degrees about a scene axis through the rotation centre.</summary>
        public void Rotate(double angle, double[] axis)
        {
            Matrix r = Matrix.RotationAxis(new Vector3((float)axis[0], (float)axis[1], (float)axis[2]), (float)(angle * Math.PI / 180.0));
            this.TurnView(r * this.projectionMatrix);
            this.XAngleSaved += (float)(axis[2] * angle);
        }

        /// <summary>The angle (degrees) of a window point about the centre of the view.</summary>
        public double AngleOf(int x, int y)
        {
            return Math.Atan2(y - (this.ClientSize.Height / 2.0), x - (this.ClientSize.Width / 2.0)) * 180.0 / Math.PI;
        }

        public float GetAspectRatio()
        {
            Size size = this.ClientSize;
            return size.Height > 0 ? (float)size.Width / size.Height : 1f;
        }

        /// <summary>Sets the field of view of the perspective; 0 or less turns the perspective off.</summary>
        public virtual void SetFieldOfView(float perspective)
        {
            this.perspective = perspective > 0;
            if (this.perspective)
            {
                this.perspectiveAngle = perspective;
            }

            this.ZoomTo((float)this.zoomValue);
        }

        /// <summary>
        /// Replaces the rotation, moving the camera so that the rotation centre keeps its place.
        /// </summary>
        private void TurnView(Matrix rotation)
        {
            double[] c = this.ToFitted(this.rotationCentre);
            Vector3 centre = new Vector3((float)c[0], (float)c[1], (float)c[2]);
            Vector3 before = Vector3.TransformCoordinate(centre, this.projectionMatrix);
            Vector3 after = Vector3.TransformCoordinate(centre, rotation);
            this.transCamera = Matrix.Translation(before.X - after.X, before.Y - after.Y, before.Z - after.Z) * this.transCamera;
            this.projectionMatrix = rotation;
            this.projectionPOW = Projection.Modified;
            this.UpdateRotation();
        }

        private void UpdateRotation()
        {
            Matrix r = this.projectionMatrix;
            r.M41 = 0;
            r.M42 = 0;
            r.M43 = 0;
            this.projectionMatrixRotation = r;
        }

        /// <summary>Orbit angles (about z, elevation) of a projection.</summary>
        private static float[] OrbitAngles(Projection projection)
        {
            switch (projection)
            {
                case Projection.Front:
                case Projection.FrontRotated:
                    return new float[] { 0, 0 };
                case Projection.Back:
                    return new float[] { 180, 0 };
                case Projection.Right:
                case Projection.SideRotated:
                    return new float[] { -90, 0 };
                case Projection.Left:
                    return new float[] { 90, 0 };
                case Projection.Bottom:
                    return new float[] { 0, -90 };
                case Projection.Perspective:
                    return new float[] { -45, 30 };
                case Projection.NORTHEAST:
                    return new float[] { -135, 30 };
                case Projection.NORTHWEST:
                    return new float[] { 135, 30 };
                default:
                    return new float[] { 0, 90 };
            }
        }

        /// <summary>
        /// The rotation that turns the scene by angleX degrees about its vertical axis and then
        /// tilts it so the view looks down at angleY degrees (90 from above, 0 from the front).
        /// </summary>
        private static Matrix OrbitMatrix(float angleX, float angleY)
        {
            return Matrix.RotationZ((float)(angleX * Math.PI / 180.0)) * Matrix.RotationX((float)((angleY - 90.0) * Math.PI / 180.0));
        }

        /// <summary>
        /// Fits the scene into the view: the centre of its bounds to the view's centre and its
        /// largest extent to the view's height.
        /// </summary>
        private void FitScene()
        {
            double[][] bounds = SceneBounds(this.sceneGraph);
            if (bounds == null)
            {
                return;
            }

            double extent = 0;
            this.viewOrigin = new double[3];
            for (int i = 0; i < 3; i++)
            {
                extent = Math.Max(extent, bounds[1][i] - bounds[0][i]);
                this.viewOrigin[i] = (bounds[0][i] + bounds[1][i]) / 2;
            }

            this.scaleToFit = extent > 0 ? 1.8 / extent : 1.0;
            this.rotationCentre = (double[])this.viewOrigin.Clone();
            GlobalViewOrigin = (double[])this.viewOrigin.Clone();
        }

        /// <summary>
        /// Lower and upper corner of the vertices of the scene's sections and of the placed objects,
        /// vehicles, static structures and block models (at their position), or null for none.
        /// </summary>
        private static double[][] SceneBounds(SceneGraph scene)
        {
            if (scene == null)
            {
                return null;
            }

            double[] lower = { double.MaxValue, double.MaxValue, double.MaxValue };
            double[] upper = { double.MinValue, double.MinValue, double.MinValue };
            bool any = false;
            void Take(double[] point, double[] offset)
            {
                any = true;
                for (int i = 0; i < 3; i++)
                {
                    lower[i] = Math.Min(lower[i], point[i] + offset[i]);
                    upper[i] = Math.Max(upper[i], point[i] + offset[i]);
                }
            }

            foreach (Section section in scene.GetSections())
            {
                foreach (Graph item in section.GetGraph() ?? new GraphList())
                {
                    foreach (Vertex v in item is Edge ? new[] { ((Edge)item).Begin, ((Edge)item).End } : new[] { item as Vertex })
                    {
                        if (v == null || v.Coord == null)
                        {
                            continue;
                        }

                        Take(v.Coord, VectorSpace.Origin);
                    }
                }
            }

            foreach (MovingObject item in Items(scene).Where(m => m.IsPositioned()))
            {
                double[] offset = item.GetSpace().GetPosition().Coord;
                foreach (Coordinate c in Coordinate.ExtractCoordinates(item.GetGraph()))
                {
                    Take(c.ToArray(), offset);
                }
            }

            return any ? new double[][] { lower, upper } : null;
        }

        /// <summary>Whether the projection matrix was never set.</summary>
        protected bool UndefinedMatrix()
        {
            return this.projectionMatrix.Equals(new Matrix());
        }

        /// <summary>The zoom scale of the view.</summary>
        protected double GetScale()
        {
            return this.scaleModifier;
        }

        #endregion

        #region window and scene coordinates

        /// <summary>A mouse position (from the top) as a window position (from the bottom).</summary>
        public int[] GetWinPosition(int x, int y)
        {
            return new int[] { x, this.ClientSize.Height - 1 - y };
        }

        /// <summary>The window position of a scene point.</summary>
        public int[] Project(double x, double y, double z)
        {
            double[] w = this.ProjectExact(x, y, z);
            return new int[] { (int)Math.Round(w[0]), (int)Math.Round(w[1]), (int)Math.Round(w[2]) };
        }

        /// <summary>The window rectangle (from the bottom) that covers a box of the scene.</summary>
        public Rectangle Project(Cube box)
        {
            double[] l = box.LowerBounds, u = box.UpperBounds;
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            for (int i = 0; i < 8; i++)
            {
                int[] w = this.Project((i & 1) == 0 ? l[0] : u[0], (i & 2) == 0 ? l[1] : u[1], (i & 4) == 0 ? l[2] : u[2]);
                minX = Math.Min(minX, w[0]);
                minY = Math.Min(minY, w[1]);
                maxX = Math.Max(maxX, w[0]);
                maxY = Math.Max(maxY, w[1]);
            }

            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// The scene point under a window position. For a view that does not look along the
        /// horizontal the point lies on the horizontal plane through the rotation centre, else on
        /// the plane through the rotation centre facing the viewer.
        /// </summary>
        public double[] Unproject(int winX, int winY)
        {
            double[] near = this.Unproject(winX, winY, 0.0);
            double[] far = this.Unproject(winX, winY, 1.0);
            double[] dir = { far[0] - near[0], far[1] - near[1], far[2] - near[2] };
            double[] centre = this.rotationCentre;
            double length = Math.Sqrt((dir[0] * dir[0]) + (dir[1] * dir[1]) + (dir[2] * dir[2]));
            if (length > 0 && Math.Abs(dir[2]) / length > 1e-3)
            {
                double t = (centre[2] - near[2]) / dir[2];
                return new double[] { near[0] + (t * dir[0]), near[1] + (t * dir[1]), centre[2] };
            }

            double[] w = this.ProjectExact(centre[0], centre[1], centre[2]);
            return this.Unproject(winX, winY, w[2]);
        }

        /// <summary>The scene point at a window position and depth (0 near, 1 far): the inverse of Project.</summary>
        public double[] Unproject(double winX, double winY, double winZ)
        {
            int[] viewport = { 0, 0, Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height) };
            double[] inverse = Invert(Multiply(this.ProjectionArray(), this.ModelviewArray()));
            double[] ndc =
            {
                ((winX - viewport[0]) * 2.0 / viewport[2]) - 1.0,
                ((winY - viewport[1]) * 2.0 / viewport[3]) - 1.0,
                (winZ * 2.0) - 1.0,
                1.0,
            };
            double[] p = Transform(inverse, ndc);
            return new double[] { p[0] / p[3], p[1] / p[3], p[2] / p[3] };
        }

        /// <summary>A window position as a point of the 2D surface (Load2DSurface).</summary>
        public Coordinate ToOgl(int winX, int winY)
        {
            Size size = this.ClientSize;
            double height = Math.Max(1, size.Height);
            return new Coordinate(((2.0 * winX) - size.Width) / height, ((2.0 * winY) / height) - 1.0, 0.0);
        }

        /// <summary>A window distance as a distance on the 2D surface (Load2DSurface).</summary>
        public double[] ToOglDistance(int dx, int dy)
        {
            double height = Math.Max(1, this.ClientSize.Height);
            return new double[] { 2.0 * dx / height, 2.0 * dy / height };
        }

        /// <summary>A scene point as the view's scaled and centred coordinates.</summary>
        private double[] ToFitted(double[] p)
        {
            double s = this.scaleToFit != 0 ? this.scaleToFit : 1.0;
            double[] o = this.viewOrigin ?? new double[3];
            return new double[] { (p[0] - o[0]) * s, (p[1] - o[1]) * s, (p[2] - o[2]) * s };
        }

        private double[] ProjectExact(double x, double y, double z)
        {
            int[] viewport = { 0, 0, Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height) };
            double[] clip = Transform(Multiply(this.ProjectionArray(), this.ModelviewArray()), new double[] { x, y, z, 1.0 });
            return new double[]
            {
                viewport[0] + ((clip[0] / clip[3]) + 1.0) * viewport[2] / 2.0,
                viewport[1] + ((clip[1] / clip[3]) + 1.0) * viewport[3] / 2.0,
                ((clip[2] / clip[3]) + 1.0) / 2.0,
            };
        }

        /// <summary>The modelview matrix of ClearScreen, column-major as OpenGL holds it.</summary>
        private double[] ModelviewArray()
        {
            double[] m;
            if (this.perspective)
            {
                m = Translation(0, 0, -5);
            }
            else if (this.CameraCenter == null)
            {
                m = Translation(0, 0, -((this.farClippingPlane + 1) / 2) - 1.0);
            }
            else
            {
                m = Translation(this.CameraCenter[0], this.CameraCenter[1], this.CameraCenter[2]);
            }

            m = Multiply(m, Scaling(this.scaleModifier));
            float[] camera = (this.projectionMatrix * this.transCamera * this.transMatrix).ToArray();
            m = Multiply(m, Array.ConvertAll(camera, v => (double)v));
            if (this.scaleToFit != 0)
            {
                m = Multiply(m, Scaling(this.scaleToFit));
            }

            if (this.viewOrigin != null)
            {
                m = Multiply(m, Translation(-this.viewOrigin[0], -this.viewOrigin[1], -this.viewOrigin[2]));
            }

            return m;
        }

        /// <summary>The projection matrix of Load3DWorld, column-major as OpenGL holds it.</summary>
        private double[] ProjectionArray()
        {
            double aspect = this.GetAspectRatio();
            double far = this.farClippingPlane;
            var m = new double[16];
            if (this.perspective)
            {
                double f = 1.0 / Math.Tan(this.fieldOfView * Math.PI / 360.0);
                m[0] = f / aspect;
                m[5] = f;
                m[10] = (far + 1.0) / (1.0 - far);
                m[11] = -1;
                m[14] = 2.0 * far / (1.0 - far);
            }
            else
            {
                m[0] = 1.0 / aspect;
                m[5] = 1.0;
                m[10] = -2.0 / (far - 1.0);
                m[14] = -(far + 1.0) / (far - 1.0);
                m[15] = 1.0;
            }

            return m;
        }

        private static double[] Translation(double x, double y, double z)
        {
            return new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 };
        }

        private static double[] Scaling(double s)
        {
            return new double[] { s, 0, 0, 0, 0, s, 0, 0, 0, 0, s, 0, 0, 0, 0, 1 };
        }

        /// <summary>a * b of column-major matrices.</summary>
        private static double[] Multiply(double[] a, double[] b)
        {
            var m = new double[16];
            for (int col = 0; col < 4; col++)
            {
                for (int row = 0; row < 4; row++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a[(k * 4) + row] * b[(col * 4) + k];
                    }

                    m[(col * 4) + row] = sum;
                }
            }

            return m;
        }

        private static double[] Transform(double[] m, double[] v)
        {
            var r = new double[4];
            for (int row = 0; row < 4; row++)
            {
                r[row] = (m[row] * v[0]) + (m[4 + row] * v[1]) + (m[8 + row] * v[2]) + (m[12 + row] * v[3]);
            }

            return r;
        }

        /// <summary>The inverse of a 4x4 matrix (Gauss-Jordan with pivoting).</summary>
        private static double[] Invert(double[] m)
        {
            var a = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    a[r, c] = m[(c * 4) + r];
                }

                a[r, 4 + r] = 1;
            }

            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
                    {
                        pivot = r;
                    }
                }

                for (int k = 0; k < 8; k++)
                {
                    double t = a[c, k];
                    a[c, k] = a[pivot, k];
                    a[pivot, k] = t;
                }

                double d = a[c, c];
                if (d == 0)
                {
                    return Scaling(1);
                }

                for (int k = 0; k < 8; k++)
                {
                    a[c, k] /= d;
                }

                for (int r = 0; r < 4; r++)
                {
                    if (r != c && a[r, c] != 0)
                    {
                        double f = a[r, c];
                        for (int k = 0; k < 8; k++)
                        {
                            a[r, k] -= f * a[c, k];
                        }
                    }
                }
            }

            var inverse = new double[16];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    inverse[(c * 4) + r] = a[r, 4 + c];
                }
            }

            return inverse;
        }

        #endregion

        #region picking

        /// <summary>The IDs of the graph elements (edges and vertices; with PickFlag vertices only) at a window position.</summary>
        public Guid[] SelectGraphElements(int winX, int winY, bool sort)
        {
            this.selectionMask = null;
            return this.PickObject(winX, winY, sort);
        }

        /// <summary>The items of the list (scene elements) at a window position, nearest first.</summary>
        public SceneElement[] SelectSceneElements(int winX, int winY, IEnumerable elements)
        {
            this.selectionMask = elements.OfType<SceneElement>().ToList();
            try
            {
                Guid[] ids = this.PickObject(winX, winY, true);
                var result = new List<SceneElement>();
                foreach (Guid id in ids)
                {
                    SceneElement element = this.selectionMask.Find(e => e.ID == id);
                    if (element != null && !result.Contains(element))
                    {
                        result.Add(element);
                    }
                }

                return result.ToArray();
            }
            finally
            {
                this.selectionMask = null;
            }
        }

        /// <summary>
        /// Finds the items within PickRadius of a window position: the graph elements of the
        /// scene, or the items of the selection mask, by the window distance of their edges.
        /// </summary>
        protected virtual Guid[] PickObject(int winX, int winY, bool sort)
        {
            var hits = new List<KeyValuePair<double, Guid>>();
            double radius = Math.Max(this.PickRadius[0], this.PickRadius[1]);
            if (this.selectionMask == null)
            {
                if (this.sceneGraph == null)
                {
                    return new Guid[0];
                }

                ElementList list = this.sceneGraph.GetGraph();
                for (int i = 0; i < list.Count; i++)
                {
                    Graph item = ((OrderedDictionary<Guid, Graph>)list)[i];
                    double distance = this.WindowDistance(item, winX, winY);
                    if (distance <= radius)
                    {
                        hits.Add(new KeyValuePair<double, Guid>(distance, item.ID));
                    }
                }
            }
            else
            {
                foreach (SceneElement element in this.selectionMask)
                {
                    GraphList graph = element is Section ? ((Section)element).GetGraph() : null;
                    if (graph == null || !element.Visible)
                    {
                        continue;
                    }

                    // An object's graph is in its own coordinates: it stands where its space places it.
                    object placement = null;
                    MovingObject moving = element as MovingObject;
                    if (moving != null && moving.IsPositioned())
                    {
                        this.ApplyLocalCoordinates(moving.GetSpace(), false, 1.0, null, out placement);
                    }

                    double distance = double.MaxValue;
                    foreach (Graph item in graph)
                    {
                        distance = Math.Min(distance, this.WindowDistance(item, winX, winY, placement as Matrix?));
                    }

                    if (distance <= radius)
                    {
                        hits.Add(new KeyValuePair<double, Guid>(distance, element.ID));
                    }
                }
            }

            if (sort)
            {
                hits = hits.OrderBy(h => h.Key).ToList();
            }

            return hits.Select(h => h.Value).ToArray();
        }

        /// <summary>
        /// Window distance of an edge (not with PickFlag) or a vertex from a window position; with a
        /// placement, of the item as that matrix places it.
        /// </summary>
        private double WindowDistance(Graph item, int winX, int winY, Matrix? placement = null)
        {
            if (item is Edge && !PickFlag)
            {
                Edge edge = (Edge)item;
                if (!edge.IsVisible())
                {
                    return double.MaxValue;
                }

                double[] a = this.ProjectPlaced(edge.Begin.Coord, placement);
                double[] b = this.ProjectPlaced(edge.End.Coord, placement);
                double dx = b[0] - a[0], dy = b[1] - a[1];
                double lengthSquared = (dx * dx) + (dy * dy);
                double t = lengthSquared > 0 ? (((winX - a[0]) * dx) + ((winY - a[1]) * dy)) / lengthSquared : 0;
                t = Math.Max(0, Math.Min(1, t));
                double px = a[0] + (t * dx) - winX, py = a[1] + (t * dy) - winY;
                return Math.Sqrt((px * px) + (py * py));
            }

            if (item is Vertex)
            {
                double[] w = this.ProjectPlaced(((Vertex)item).Coord, placement);
                return Math.Sqrt(((w[0] - winX) * (w[0] - winX)) + ((w[1] - winY) * (w[1] - winY)));
            }

            return double.MaxValue;
        }

        private double[] ProjectPlaced(double[] c, Matrix? placement)
        {
            if (placement.HasValue)
            {
                Vector3 v = Vector3.TransformCoordinate(new Vector3((float)c[0], (float)c[1], (float)c[2]), placement.Value);
                c = new double[] { v.X, v.Y, v.Z };
            }

            return this.ProjectExact(c[0], c[1], c[2]);
        }

        /// <summary>
        /// Drops the hit records of an OpenGL selection buffer that name no item (name 0 is the
        /// empty name pushed first) and returns how many records stay; records are 4 values:
        /// name count, near depth, far depth, name.
        /// </summary>
        protected uint ClearFalsePositives(uint[] buffer, uint hits)
        {
            uint kept = 0;
            for (uint i = 0; i < hits && ((i * 4) + 3) < buffer.Length; i++)
            {
                if (buffer[i * 4] >= 1)
                {
                    for (uint k = 0; k < 4; k++)
                    {
                        buffer[(kept * 4) + k] = buffer[(i * 4) + k];
                    }

                    kept++;
                }
            }

            return kept;
        }

        /// <summary>Sorts the hit records of a selection buffer by their near depth.</summary>
        protected void SortBuffer(uint[] buffer, uint hits)
        {
            var records = new List<uint[]>();
            for (uint i = 0; i < hits; i++)
            {
                records.Add(new uint[] { buffer[i * 4], buffer[(i * 4) + 1], buffer[(i * 4) + 2], buffer[(i * 4) + 3] });
            }

            records.Sort((a, b) => a[1].CompareTo(b[1]));
            for (int i = 0; i < records.Count; i++)
            {
                Array.Copy(records[i], 0, buffer, i * 4, 4);
            }
        }

        /// <summary>Names the next item drawn for picking.</summary>
        protected virtual void LoadName(int name)
        {
        }

        #endregion

        #region drawing

        /// <summary>Redraws the view.</summary>
        public void Repaint()
        {
            this.redraw = true;
            if (this.glControl3DViewer != null)
            {
                this.glControl3DViewer.Invalidate();
            }

            this.Invalidate();
        }

        /// <summary>
        /// Makes this view's rendering context current and sets its light model up again in it;
        /// false when the view has no context (yet) or no light model.
        /// </summary>
        public bool ApplyLighting()
        {
            if (this.LightModel == null || !this.IsInitialized())
            {
                return false;
            }

            this.MakeCurrent();
            this.LightModel.Init(this.DrawUsingTexture);
            return true;
        }

        protected void SetRedrawFlag(bool redraw)
        {
            this.redraw = redraw;
        }

        /// <summary>Whether the rendering context exists.</summary>
        protected bool IsInitialized()
        {
            if (this.backEnd == GraphicsLibrary.DirectX)
            {
                return this.bInit && this.mDevice != null;
            }

            return this.glControl3DViewer != null && this.glControl3DViewer.IsHandleCreated;
        }

        /// <summary>Draws the scene and the visible view graphics.</summary>
        protected virtual void Display()
        {
            this.Display(DisplayGroup.All);
        }

        /// <summary>
        /// Draws a group: the whole view, or (for picking) each item of the selection mask, or
        /// each graph element of the scene, named by its index.
        /// </summary>
        protected void Display(DisplayGroup group)
        {
            if (!this.EnableDisplay)
            {
                return;
            }

            if (group == DisplayGroup.SelectMask)
            {
                if (this.selectionMask == null)
                {
                    if (this.sceneGraph == null)
                    {
                        return;
                    }

                    ElementList list = this.sceneGraph.GetGraph();
                    for (int i = 0; i < list.Count; i++)
                    {
                        this.LoadName(i);
                        this.DrawGraph(((OrderedDictionary<Guid, Graph>)list)[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < this.selectionMask.Count; i++)
                    {
                        this.LoadName(i);
                        if (this.selectionMask[i] is Section)
                        {
                            foreach (Graph item in ((Section)this.selectionMask[i]).GetGraph())
                            {
                                this.DrawGraph(item);
                            }
                        }
                    }
                }

                return;
            }

            if (this.sceneGraph != null)
            {
                // the section interior shows through the walls that face the viewer
                this.ApplyCullFace(this.ShowSectionInterior);
                foreach (Section section in this.sceneGraph.GetSections())
                {
                    DisplayGraphics painter = GetGraphicsByIdFromProfiles(section.ProfileID);
                    if (painter == null || !section.Visible)
                    {
                        continue;
                    }

                    painter.Vp = this;
                    var sectionPainter = new SectionGraphics(painter);
                    if (this.DrawUsingSectionColour && section.Colour != null)
                    {
                        sectionPainter.SetColour(section.Colour);
                    }

                    if (this.ShowSegmentStates && section.Appearances.Count > 0)
                    {
                        this.DisplayStates(section, sectionPainter);
                    }
                    else
                    {
                        sectionPainter.Display(section);
                    }
                }

                this.ApplyCullFace(false);
                this.pointPainter.Scale = this.ViewFactor;
                this.DisplayObjects(this.sceneGraph, null);
                this.DisplayIntersections();
                this.DisplaySelection();
            }

            this.DisplaySelectionMarkers();
            foreach (ViewGraphics item in this.GetGraphics())
            {
                if (item != null && item.IsVisible())
                {
                    item.Vp = this;
                    item.Display(this);
                }
            }

            this.redraw = false;
        }

        /// <summary>Draws the selection marker about each selected point.</summary>
        private void DisplaySelectionMarkers()
        {
            SceneGraph selection = this.sceneGraph == null ? null : this.sceneGraph.GetSelection();
            if (selection == null)
            {
                return;
            }

            SelectionMarker.Vp = this;
            SelectionMarker.Init();
            double half = SelectionMarkerSize / 2;
            foreach (Vertex vertex in selection.GetGraph().Select(pair => pair.Value).OfType<Vertex>())
            {
                // two faces across each axis, their corners turning about the other two axes
                for (int axis = 0; axis < 3; axis++)
                {
                    for (int side = -1; side <= 1; side += 2)
                    {
                        double[][] corners = new double[4][];
                        for (int k = 0; k < 4; k++)
                        {
                            corners[k] = (double[])vertex.Coord.Clone();
                            corners[k][axis] += side * half;
                            corners[k][(axis + 1) % 3] += (k == 1 || k == 2 ? half : -half);
                            corners[k][(axis + 2) % 3] += (k >= 2 ? half : -half);
                        }

                        double[] normal = new double[3];
                        normal[axis] = side;
                        SelectionMarker.DrawFace(corners, normal);
                    }
                }
            }
        }

        /// <summary>
        /// Draws each state of a section (a length measured from its start or from its end) with the
        /// profile the state names, and the rest of the section with its own profile.
        /// </summary>
        private void DisplayStates(Section section, SectionGraphics sectionPainter)
        {
            double length = section.Length, fromStart = 0, fromEnd = 0;
            for (int i = 0; i < section.Appearances.Count; i++)
            {
                SectionAppearance state = section.Appearances[i];
                double start = state.FromStart ? fromStart : length - fromEnd - state.Length;
                if (state.FromStart)
                    fromStart += state.Length;
                else
                    fromEnd += state.Length;
                DisplayGraphics statePainter = GetGraphicsByIdFromProfiles(state.ProfileID);
                if (statePainter == null || state.Length <= 0)
                    continue;
                statePainter.Vp = this;
                SectionGraphics stateGraphics = new SectionGraphics(statePainter);
                if (this.DrawUsingSectionColour && section.Colour != null)
                    stateGraphics.SetColour(section.Colour);
                stateGraphics.Display(section, start, start + state.Length);
            }
            if (fromStart + fromEnd < length)
                sectionPainter.Display(section, fromStart, length - fromEnd);
        }

        /// <summary>
        /// Draws the objects, vehicles, static structures and block models (the points of a dot
        /// plot among them) of a scene in the colour given, or else in their own colours; hidden ones stay undrawn.
        /// </summary>
        private void DisplayObjects(SceneGraph scene, float[] colour)
        {
            foreach (MovingObject item in Items(scene))
            {
                GraphList graph = item.GetGraph();
                ObjectGraphics painter = graph != null && graph.Count > 0 && !graph.OfType<Edge>().Any() ? this.pointsPainter : this.linePainter;
                painter.Painter.Vp = this;
                painter.SetColour(colour ?? item.Colour ?? Colour.White.RGBa);
                painter.Display(item);
            }
        }

        /// <summary>The objects, vehicles, static structures and block models of the scene.</summary>
        private static List<MovingObject> Items(SceneGraph scene)
        {
            var items = new List<MovingObject>(scene.GetObjects());
            items.AddRange(scene.GetVehicles());
            items.AddRange(scene.GetImages());
            for (int i = 0; i < scene.BlockModelCount; i++)
            {
                items.Add(scene.GetBlockModelAt(i));
            }

            return items;
        }

        /// <summary>
        /// While ShowIntersections is set, marks with a red box each crossing point of the visible
        /// sections that has intersection properties of its own.
        /// </summary>
        private void DisplayIntersections()
        {
            if (!ShowIntersections || this.CheckIntersection == null)
            {
                return;
            }

            this.pointPainter.Vp = this;
            this.pointPainter.Init();
            this.pointPainter.Display(Colour.Red.RGBa);
            foreach (Vertex vertex in this.sceneGraph.GetSections().Where(s => s.Visible && s.GetGraph() != null)
                .SelectMany(s => s.GetGraph().OfType<Edge>()).SelectMany(e => new[] { e.Begin, e.End }).Distinct())
            {
                if (vertex.IsIntersection() && this.CheckIntersection(vertex.ID))
                {
                    this.pointPainter.Display(vertex);
                }
            }
        }

        /// <summary>
        /// Draws the selection over the scene: its sections, lines and points as lines with a box
        /// at each point, and its objects, white (black on a white background).
        /// </summary>
        private void DisplaySelection()
        {
            SceneGraph selection = this.sceneGraph.GetSelection();
            if (selection == null)
            {
                return;
            }

            this.selectionPainter.Vp = this;
            this.selectionPainter.Colour = (this.BackColor.ToArgb() == System.Drawing.Color.White.ToArgb() ? Colour.Black : Colour.White).RGBa;
            this.selectionPainter.Init();
            foreach (Section section in selection.GetSections())
            {
                if (section.Visible && section.GetGraph() != null)
                {
                    this.selectionPainter.Display(section.GetGraph());
                }
            }

            this.selectionPainter.Display(new GraphList(selection.GetGraph().Select(item => item.Value).OfType<Edge>()));
            this.DisplayObjects(selection, this.selectionPainter.Colour);
        }

        private void DrawGraph(Graph item)
        {
            if (item is Edge && ((Edge)item).IsVisible())
            {
                this.glDrawingMethods.DrawLines(((Edge)item).Begin.Coord, ((Edge)item).End.Coord);
            }
        }

        /// <summary>Draws an edge of a mesh.</summary>
        public virtual void Draw(MyEdge e, bool bSelected)
        {
            this.glDrawingMethods.DrawLines(new double[] { e.vertex1.x, e.vertex1.y, e.vertex1.z }, new double[] { e.vertex2.x, e.vertex2.y, e.vertex2.z });
        }

        /// <summary>Draws a face of a mesh as its outline.</summary>
        public virtual void Draw(MyFace f, bool bSelected)
        {
            for (int i = 0; i < f.edgeCnt; i++)
            {
                this.Draw(f.edge[i], bSelected);
            }
        }

        /// <summary>Draws the border that marks the active view.</summary>
        protected void PaintBorder()
        {
            if (!this.Active)
            {
                return;
            }

            // drawn over the rendering control, which covers the whole view
            Control surface = (Control)this.glControl3DViewer ?? this;
            using (System.Drawing.Graphics canvas = surface.CreateGraphics())
            using (var pen = new Pen(System.Drawing.Color.Orange, 2))
            {
                canvas.DrawRectangle(pen, 1, 1, surface.ClientSize.Width - 2, surface.ClientSize.Height - 2);
            }
        }

        /// <summary>A vertex position as a Direct3D vector.</summary>
        protected Vector4 SetPosition(MyVertex v)
        {
            return new Vector4((float)v.x, (float)v.y, (float)v.z, 1f);
        }

        /// <summary>A point as a Direct3D vector.</summary>
        protected Vector4 SetPosition(double[] p)
        {
            return new Vector4((float)p[0], (float)p[1], (float)p[2], 1f);
        }

        /// <summary>Draws the buffered faces (triangle list) of the DirectX view and empties the buffer.</summary>
        protected void RefreshFaceBuffer(bool clear, ref ArrayList faces, ref VertexBuffer vertices)
        {
            this.DrawBuffer(faces, ref vertices, (PrimitiveType)4, 3);
            if (clear && faces != null)
            {
                faces.Clear();
            }
        }

        /// <summary>Draws the buffered edges (line list) of the DirectX view and empties the buffer.</summary>
        protected void RefreshBuffer(bool clear, ref ArrayList edges, ref VertexBuffer vertices)
        {
            this.DrawBuffer(edges, ref vertices, (PrimitiveType)2, 2);
            if (clear && edges != null)
            {
                edges.Clear();
            }
        }

        private void DrawBuffer(ArrayList items, ref VertexBuffer vertices, PrimitiveType type, int perPrimitive)
        {
            if (items == null || items.Count < perPrimitive || this.mDevice == null)
            {
                return;
            }

            GLNormalVertex[] data = items.Cast<GLNormalVertex>().ToArray();
            if (vertices != null)
            {
                vertices.Dispose();
            }

            vertices = new VertexBuffer(this.mDevice, data.Length * 36, Usage.WriteOnly, VertexFormat.Diffuse | VertexFormat.Normal | VertexFormat.Position, Pool.Managed);
            vertices.Lock(0, 0, LockFlags.None).WriteRange(data);
            vertices.Unlock();
            this.mDevice.SetStreamSource(0, vertices, 0, 36);
            this.mDevice.DrawPrimitives(type, 0, data.Length / perPrimitive);
        }

        /// <summary>Prints a matrix for debugging.</summary>
        protected void PrintMatrix(string name, Matrix4d m)
        {
            if (DebugLevelStatus == DebugLevel.EngineFailure)
            {
                Console.WriteLine("{0}:\n{1}", name, m);
            }
        }

        /// <summary>Prints the current modelview matrix for debugging.</summary>
        protected void PrintMatrix(string name)
        {
            if (DebugLevelStatus == DebugLevel.EngineFailure)
            {
                Console.WriteLine("{0}: {1}", name, string.Join(" ", this.GetModelviewMatrix()));
            }
        }

        /// <summary>Raises the pending error of the library of the views.</summary>
        public static void CheckError()
        {
            if (libType == GraphicsLibrary.OpenGL)
            {
                NeHeControl.CheckError();
            }
            else if (libType != GraphicsLibrary.DirectX)
            {
                OpenTKControl.CheckError();
            }
        }

        #endregion

        #region back-end (overridden by the library views)

        /// <summary>Clears the view and loads the camera.</summary>
        public virtual void ClearScreen()
        {
            if (this.glFramework != null && this.IsInitialized())
            {
                this.glFramework.Clear(this.BackColor);
            }
        }

        /// <summary>Loads the projection of the 3D view.</summary>
        public virtual void Load3DWorld()
        {
            float aspect = this.GetAspectRatio();
            this.currentProjMatrix = this.perspective
                ? Matrix.PerspectiveFovLH((float)(this.fieldOfView * Math.PI / 180.0), aspect, 1f, (float)this.farClippingPlane)
                : Matrix.OrthoLH(2f * aspect, 2f, 1f, (float)this.farClippingPlane);
        }

        /// <summary>Loads the flat surface the overlays draw on.</summary>
        public virtual void Load2DSurface()
        {
        }

        public virtual void SetScene()
        {
        }

        public virtual void ApplyScale(double factor)
        {
        }

        public virtual void ApplyZoom(ref Matrix matrix)
        {
        }

        public virtual void ApplyZoom()
        {
        }

        public virtual void Rotate(float angle, float x, float y, float z)
        {
        }

        public virtual void SetLineWidth(int width)
        {
        }

        /// <summary>Resets the view (modelview) matrix; the camera stays.</summary>
        public virtual void ResetView()
        {
            this.currentViewMatrix = Matrix.Identity;
        }

        public virtual void SetAxis(float scale, float x, float y, float z)
        {
        }

        public virtual void SetDir(double[] zAxis, double[] nyAxis, double[] pos, double scalar, double rotAngle, double tiltAngle)
        {
        }

        public virtual void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction)
        {
        }

        public virtual void SetGrid(int i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction, double[] gridCentre, double groundLevel)
        {
        }

        public virtual void SetSnap(double[] lcs)
        {
        }

        /// <summary>
        /// The transformation of an object's vector space; the views apply it when bDraw is set.
        /// </summary>
        public virtual void ApplyLocalCoordinates(VectorSpace space, bool bDraw, double scale, float[] rotmatrix, out object mtx)
        {
            double[] vector = space.GetTransform();
            double[] offset = space.GetPosition().Coord;
            mtx = Matrix.Scaling((float)vector[2], (float)vector[2], (float)vector[2])
                * Matrix.Translation((float)vector[3], 0f, 0f)
                * Matrix.RotationY((float)(-vector[0] * Math.PI / 180))
                * Matrix.RotationZ((float)(vector[1] * Math.PI / 180))
                * Matrix.Translation((float)offset[0], (float)offset[1], (float)offset[2]);
        }

        public virtual void ApplyLocalCoordinates(Coordinate rotationCentre, double rotationAngle, double tiltAngle, Coordinate displacement, double scale)
        {
        }

        /// <summary>Vendor, version and whether buffer objects are supported.</summary>
        public virtual string[] GLInfo()
        {
            return new string[] { "?", "?", "?" };
        }

        public virtual void PrintGraphicsFormat()
        {
        }

        public virtual void RefreshBuffers(bool bSect)
        {
        }

        protected virtual void MakeCurrent()
        {
        }

        protected virtual void ApplyCullFace(bool enable)
        {
            if (this.glFramework != null)
            {
                this.glFramework.EnableCullFace(enable);
            }
        }

        /// <summary>Sets the colour the view is cleared to.</summary>
        protected virtual void SetBackground(float[] colour)
        {
            this.backgroundColour = colour;
        }

        /// <summary>The view is cleared to its BackColor, also when it is set before the context exists.</summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.SetBackground(Colour.ToRGBA(this.BackColor));
        }

        protected virtual Matrix GetModelviewMatrixDX()
        {
            return this.currentViewMatrix;
        }

        protected virtual double[] GetModelviewMatrix()
        {
            return this.ModelviewArray();
        }

        protected virtual Matrix GetProjectionMatrixDX()
        {
            return this.currentProjMatrix;
        }

        protected virtual double[] GetProjectionMatrix()
        {
            return this.ProjectionArray();
        }

        protected virtual Viewport GetViewportDX()
        {
            return new Viewport(0, 0, this.ClientSize.Width, this.ClientSize.Height, (float)this.nearClippingPlane, (float)this.farClippingPlane);
        }

        protected virtual int[] GetViewport()
        {
            return new int[] { 0, 0, this.ClientSize.Width, this.ClientSize.Height };
        }

        /// <summary>Paints the view on the rendering control.</summary>
        protected virtual void GlControl3DViewer_Paint(object sender, PaintEventArgs e)
        {
            this.ClearScreen();
            this.PaintBorder();
        }

        /// <summary>Sets up the rendering context; called when the rendering control loads.</summary>
        protected virtual void InitializeGL(object sender, EventArgs e)
        {
            this.ResizeGL(sender, e);
            if (this.UndefinedMatrix())
            {
                this.SetProjection(this.projectionPOW, true);
            }
        }

        protected virtual void BaseInitializeGL(object sender, EventArgs e)
        {
        }

        protected virtual void BaseResizeGL(object sender, EventArgs e)
        {
        }

        /// <summary>Follows a new size of the view: the viewport and the projection.</summary>
        protected void ResizeGL(object sender, EventArgs e)
        {
            if (!this.IsInitialized() && this.backEnd != GraphicsLibrary.DirectX)
            {
                return;
            }

            this.BaseResizeGL(sender, e);
            this.Load3DWorld();
        }

        protected void GlControl3DViewer_Load(object sender, EventArgs e)
        {
            this.InitializeGL(sender, e);
        }

        protected void GlControl3DViewer_Resize(object sender, EventArgs e)
        {
            if (this.IsInitialized())
            {
                this.ResizeGL(sender, e);
                this.Repaint();
            }
        }

        /// <summary>Turns the grid plane drawn in the (horisontal, vertical) axes into the plane of projection i.</summary>
        protected void RotateGridPlane(Projection i, int horisontalAxis, int verticalAxis, int depthAxis, float[] direction, ref Matrix rotation)
        {
            int normal;
            switch (i)
            {
                case Projection.Front:
                case Projection.Back:
                    normal = 1;
                    break;
                case Projection.Right:
                case Projection.Left:
                    normal = 0;
                    break;
                default:
                    normal = 2;
                    break;
            }

            if (normal == depthAxis)
            {
                return;
            }

            // a quarter turn about the third axis carries the depth axis onto the plane's normal
            var axis = new double[3];
            axis[3 - normal - depthAxis] = 1;
            this.glDrawingMethods.Rotate(90, axis[0], axis[1], axis[2]);
            rotation *= Matrix.RotationAxis(new Vector3((float)axis[0], (float)axis[1], (float)axis[2]), (float)(Math.PI / 2));
        }

        #endregion
    }
}
