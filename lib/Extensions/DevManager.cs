/*
 * Ties a DeveloperGUI to one scene graph and to the helpers that act on it. A CommandHandler, a
 * DevHandler and a SimOperator share the current scene, four view panels sit in a ViewCollection,
 * and a CommandListener routes view input to the helpers. Two SceneNotifier wrappers pass scene
 * and selection events to the GUI, and SetGraph moves them from the old scene to the new one.
 * Commands ask for display changes through SetDisplayMode(Display), which opens each settings
 * screen at most once (keyed in screens) and closes it through OpenerOf. Changes end in
 * ContentChanged or RepaintAll, and RestoreDefaults and Close stop the animation, close the
 * screens and release the views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PelviNor;
using DriveDevelopment;
using SyvoLia.Baseclasses;

namespace Extensions
{
    /// <summary>
    /// Links a DeveloperGUI to its supporting code: the view panels, the command listener with
    /// its command handler, the development handler, the animation and the settings screens.
    /// </summary>
    public class DevManager : IViewListener, EngineManager
    {
        #region Display options

        /// <summary>
        /// The display changes and settings screens that the commands ask for.
        /// </summary>
        public enum Display
        {
            /// <summary>
            /// Options named Open… show a screen or dialog. Each Close… option of a screen is
            /// mapped back to the Open… key that the screen is stored under, through OpenerOf.
            /// </summary>
            ActionDenied,
            AttachChanged,
            WhiteBackground,
            BlackBackground,
            ContentChanged,
            LayoutChanged,
            PositionChanged,
            Property,
            ZoomAll,
            MoveObject,
            NewStation,
            InsertPoint,
            CloseInsertPoint,
            OpenNewSection,
            OpenAppendSection,
            CloseNewSection,
            OpenStartpoint,
            CloseStartpoint,
            OpenAttach,
            OpenGrid,
            CloseGrid,
            OpenViewLayout,
            CloseViewLayout,
            OpenSectionGraphics,
            CloseSectionGraphics,
            OpenViewProperties,
            CloseViewProperties,
            OpenPosition,
            ClosePosition,
            OpenDrawingTools,
            CloseDrawingTools,
            OpenObject,
            OpenTextureFile,
            SaveFile,
            UpdateFile,
            VerifyDelete,
            TestingNewFunctionality
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Only SetGraph replaces this, and it also hands the new graph to every helper. Assigning
        /// it alone would leave the helpers and the views on the old graph.
        /// </summary>
        private SceneGraph scene;
        private readonly DeveloperGUI frame;
        private readonly ViewCollection viewArea;
        private readonly CommandHandler handler;
        private readonly DevHandler developer;
        private readonly SimOperator animation;
        /// <summary>
        /// The manager's own listener for the view panels. Screens opened without a close command
        /// of their own share it.
        /// </summary>
        private readonly CommandListener listener;

        // Hand the changes of the drawing and of its selection on to the GUI's events
        private readonly SceneNotifier modelEvents;
        private readonly SceneNotifier selectionEvents;

        /// <summary>
        /// Changed only by SetDisplayMode(DisplayLayoutMode) and reported by GetDisplayMode.
        /// </summary>
        private DeveloperGUI.DisplayLayoutMode displayMode = DeveloperGUI.DisplayLayoutMode.Designer;
        /// <summary>
        /// Read by SaveCameraSettings and by the HandleCreated handler that ReadSettings attaches.
        /// A null or empty root makes both skip the registry.
        /// </summary>
        private string registryRoot;

        // The settings screens that are open, by the display option that opened them
        private readonly Dictionary<Display, Control> screens = new Dictionary<Display, Control>();

        // The object types that can be inserted, in the order of the object list
        private readonly List<MovingObject> locationDefinitions = new List<MovingObject>();

        // The gaps and fragments that the attach window lists
        private List<Edge> drawingGaps = new List<Edge>();
        /// <summary>
        /// Index i of these lists is entry i of the attach window's lists, which SelectDrawingGap,
        /// SelectDrawingFragment and AttachLines rely on.
        /// </summary>
        private List<SectionData> drawingFragments = new List<SectionData>();
        /// <summary>
        /// The distance and mode of the last gap search, so that ShowDrawingGaps(false) can skip a
        /// new search when neither has changed.
        /// </summary>
        private double gapDistance;
        private AttachMode gapMode;

        #endregion

        #region Construction

        /// <summary>
        /// Creates the views for the chosen graphics library and the command listener, and joins
        /// them to the GUI.
        /// </summary>
        /// <param name="scene">the drawing</param>
        /// <param name="frame">the GUI that shows it</param>
        public DevManager(SceneGraph scene, DeveloperGUI frame)
        {
            this.scene = scene;
            this.frame = frame;
            // The notifiers must exist before Listen, which registers them on the scene and on its
            // selection.
            modelEvents = new SceneNotifier(frame.NotifyModelEvents);
            selectionEvents = new SceneNotifier(frame.NotifySelectionEvents);
            Listen(scene, true);

            // All three helpers are built before the listener, which takes each of them.
            // SimOperator also needs the DevHandler and this manager, so it comes after them.
            handler = new CommandHandler(scene);
            developer = new DevHandler(scene);
            animation = new SimOperator(scene, developer, this);

            viewArea = new ViewCollection(CreateViews(scene));
            listener = new CommandListener(CommandsAndStates.Repaint, handler, developer, this, animation);
            // The listener is attached before mouse and key input are switched on, so that the
            // first event already has a receiver.
            viewArea.SetListener(listener);
            viewArea.SetViewArea(frame.GetViewArea());
            viewArea.SetDisplayMode(ViewLayout.SingleView);
            viewArea.SetMouseListener(true);
            viewArea.SetKeyListener(true);

            // The first panel is the perspective one, because CreateViews builds them in the order
            // Perspective, Top, Front, Right.
            listener.SetCurrent(viewArea.GetViews()[0]);
            frame.SetManager(listener);
            frame.SetViewPanels(viewArea.GetViews());

            // ReadSettings runs last because it uses the handler and the views. Its HandleCreated
            // handler reads this field only when it runs, so a host that sets RegistryRoot before
            // the GUI's handle exists changes where view settings are read from.
            registryRoot = SyvoLia.Core.Settings.SettingsRepository.FullRegistryPath + SettingseyNames.GraphicSettings + "\\";
            ReadSettings();
        }

        /// <summary>
        /// Applies what the settings screens and toggles stored: the background and the section
        /// profiles now, and the view settings (cameras, axis, grid, direction) under the
        /// registry root once the GUI is shown. The view graphics read their own when created.
        /// </summary>
        private void ReadSettings()
        {
            // Each read passes a null default, so any setting that was never stored is skipped
            // below.
            Func<string, object> read = name => SyvoLia.Core.Settings.SettingsRepository.Read(SettingseyNames.GraphicSettings, name, null);
            // A stored true gives a white background and false a black one. The value goes through
            // SetDisplayMode, which also updates the views and the GUI and redraws.
            if (read("Background") != null)
                SetDisplayMode(Convert.ToBoolean(read("Background")) ? Display.WhiteBackground : Display.BlackBackground);
            // names[i] holds the stored profile for profiles[i]; for example, a stored "SecDevel"
            // of 3 becomes (SectionProfileEnum)3 as the default look of ANIMATION_APPLIED
            // sections.
            string[] names = { "SecDesign", "SecDevDesign", "SecDevel", "SecUndev" };
            SectionProfileTypeEnum[] profiles = { SectionProfileTypeEnum.DESIGN_UNAPPLIED, SectionProfileTypeEnum.DESIGN_APPLIED,
                                                  SectionProfileTypeEnum.ANIMATION_APPLIED, SectionProfileTypeEnum.ANIMATION_UNAPPLIED };
            for (int i = 0; i < names.Length; i++)
                if (read(names[i]) != null)
                    handler.SetDefaultSectionAppearance(profiles[i], (SectionProfileEnum)Convert.ToInt32(read(names[i])));

            // Declared null first so the anonymous method can refer to itself and unsubscribe.
            // This makes it run on the first HandleCreated only.
            EventHandler shown = null;
            shown = delegate
            {
                frame.HandleCreated -= shown;
                // The orientation command is shown even when there is no registry root.
                frame.ShowCommand(CommandsAndStates.OrientationShow);
                if (string.IsNullOrEmpty(registryRoot))
                    return;
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryRoot))
                {
                    // Only a binary value is applied. A missing key, or a value of another kind,
                    // leaves the view settings as they are.
                    if (key != null && key.GetValue("ViewSettings") is byte[] data)
                        frame.SetViewSettings(data);
                }
            };
            frame.HandleCreated += shown;
        }

        /// <summary>
        /// One view for the single layout and four for the quad layout (plan, front, side and
        /// perspective), drawn by the library that ViewPanel.libType names.
        /// </summary>
        private static ViewPanel[] CreateViews(SceneGraph scene)
        {
            // Four panels are built whatever layout is shown, in this order, and views[0] is the
            // one the constructor makes current.
            Projection[] faces = { Projection.Perspective, Projection.Top, Projection.Front, Projection.Right };
            ViewPanel[] views = new ViewPanel[faces.Length];
            for (int v = 0; v < faces.Length; v++)
            {
                // ViewPanel.libType is static, so every panel uses the same library. Any value
                // other than OpenGL or DirectX gives OpenTK panels.
                switch (ViewPanel.libType)
                {
                    case GraphicsLibrary.OpenGL: views[v] = new NeHeControl(scene, faces[v]); break;
                    case GraphicsLibrary.DirectX: views[v] = new DirectXControl(scene, faces[v]); break;
                    default: views[v] = new OpenTKControl(scene, faces[v]); break;
                }
            }
            return views;
        }

        #endregion

        #region Access

        public DeveloperGUI GetFrame()
        {
            return frame;
        }

        public ViewCollection ViewArea
        {
            get { return viewArea; }
        }

        public SceneGraph GetScene()
        {
            return scene;
        }

        public SimOperator GetAnimation()
        {
            return animation;
        }

        public LayerControl LayerGUI { get; set; }

        public DistanceControl DistanceGUI { get; set; }

        public VehiclePositionControl VehiclePositionGUI { get; set; }

        public string RegistryRoot
        {
            get { return registryRoot; }
            set { registryRoot = value; }
        }

        public void SetRegistryValue(Microsoft.Win32.RegistryKey registryKey, string keyName, object keyValue)
        {
            // Does nothing for a null key or a null value. A byte array is written explicitly as
            // binary, and any other value is written with the kind the registry infers from its
            // type.
            if (registryKey == null || keyValue == null)
                return;
            if (keyValue is byte[] bytes)
                registryKey.SetValue(keyName, bytes, Microsoft.Win32.RegistryValueKind.Binary);
            else
                registryKey.SetValue(keyName, keyValue);
        }

        /// <summary>
        /// Keeps the view settings (layout, cameras, grid) under the registry root.
        /// </summary>
        public void SaveCameraSettings()
        {
            if (string.IsNullOrEmpty(registryRoot))
                return;
            // CreateSubKey opens the key, or creates it when absent, so the first save also works.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryRoot))
            {
                SetRegistryValue(key, "ViewSettings", frame.GetViewSettings());
            }
        }

        #endregion

        #region Content

        public void SetGraph(SceneGraph graph, bool doValidation = true)
        {
            // A graph read from a file has no selection yet.
            if (!graph.Initialised())
                graph.InitCollections();
            // The old graph stops forwarding events before the swap, so its changes no longer
            // reach the GUI.
            Listen(scene, false);
            scene = graph;
            Listen(scene, true);
            // Every helper and the views get the new graph before validation and scaling, which
            // act on it.
            handler.SetGraph(graph);
            developer.SetGraph(graph);
            // Must follow the assignment to scene, because it refills that scene's default object
            // list.
            SetLocationDefinitions();
            animation.SetGraph(graph);
            viewArea.SetGraph(graph);
            // Passing false skips section validation, for a graph whose sections need no check.
            if (doValidation)
                handler.ValidateSections(false);
            viewArea.AdjustViewScale(graph);
            // Ends with ContentChanged, so commands, views and the GUI's model listeners all see
            // the new graph.
            ContentChanged();
        }

        public void SetSection(Section section)
        {
            // The default section goes to both the command handler and the development handler, so
            // both build new sections from it.
            handler.SetDefaultSection(section);
            developer.UpdateDefaultSection(section);
        }

        public void AddLocationDefinitions(List<MovingObject> stations)
        {
            // Appends to the definitions already held; repeated calls keep earlier types, and
            // duplicates are not checked. Each name is added to the frame's object list in the
            // same order.
            for (int i = 0; i < stations.Count; i++)
            {
                locationDefinitions.Add(stations[i]);
                frame.AddObject(stations[i].Name);
            }
            SetLocationDefinitions();

            // the object area beside the views shows the list, as wide as its title
            Panel area = frame.GetObjectArea();
            // Every control of the object area is made visible, so the list appears even when it
            // was hidden.
            foreach (Control control in area.Controls)
                control.Visible = true;
            // Keeps the area at least 140 pixels wide: a width of 100 becomes 140, and 200 stays
            // 200.
            area.Width = Math.Max(area.Width, 140);
        }

        /// <summary>
        /// The object types the host handed in are the drawing's default objects, in the order of
        /// the object list, where the insertion of an object (InsertObject) takes its type from.
        /// </summary>
        private void SetLocationDefinitions()
        {
            // With no definitions the scene's default objects are left as they are, so a graph
            // loaded before any definitions keeps its own.
            if (locationDefinitions.Count == 0)
                return;
            List<MovingObject> types = scene.GetDefaults().GetObjects();
            // The list GetObjects returns is cleared and refilled with every definition, in the
            // order AddLocationDefinitions received them.
            types.Clear();
            types.AddRange(locationDefinitions);
        }

        public void AddObject(string path, string desc)
        {
            // Uses the frame's colour table, or reads one when the frame has none.
            handler.OpenImageFile(path, desc, frame.ColourCodeTable ?? Colour.ReadColourTable());
            ContentChanged();
        }

        /// <summary>
        /// Reads the centrelines of a DXF file into the drawing, beside what it holds, through the
        /// import's two steps with "Update existing layout" set and their other defaults.
        /// </summary>
        public void UpdateFile(string path)
        {
            // The tool's formats are created before any step runs.
            OpenFileTool tool = (OpenFileTool)MiningTool.CommandHandlerFor(CommandsAndStates.OPENDB, frame);
            tool.CreateFormats();
            // Step 0 reads the file as found routes, with sections merged.
            ImportData data = new ImportData(ImportData.Format.AutoCADdxf, scene.IsEmpty(), ImportMethodEnum.AsFoundRoutes)
            {
                FileNames = new[] { path },
                MergeSections = true
            };
            string message;
            // the import tells the user itself of a file it cannot read
            if (tool.NextStep(data, 0, out message) != ImportStepResultEnum.Success)
                return;
            // Step 1 runs with one-section-only import after a successful step 0.
            data.ImportMethod = ImportMethodEnum.OneSectionOnly;
            tool.NextStep(data, 1, out message);
        }

        public void RemoveObject(MovingObject station)
        {
            handler.RemoveStation(station, true);
            // Each removal ends with ContentChanged, so commands, views and the GUI's model
            // listeners see it.
            ContentChanged();
        }

        public void RemoveSections(List<Section> sections)
        {
            handler.RemoveSections(sections, false);
            ContentChanged();
        }

        /// <summary>
        /// Show or hide the objects (installations); false when there are none.
        /// </summary>
        public bool ShowHideObjects(bool show)
        {
            // With no objects, nothing changes and false is returned.
            if (scene.ObjectCount == 0)
                return false;
            foreach (MovingObject item in scene.GetObjects())
                item.Visible = item.VisibleByUser = show;
            return true;
        }

        public void ReValidateAllSections()
        {
            // Validates and redraws but raises no model event, unlike ContentChanged.
            handler.ValidateSections(false);
            RepaintAll();
        }

        /// <summary>
        /// Refresh the commands and the views after the drawing has changed.
        /// </summary>
        public void ContentChanged()
        {
            frame.ShowCommands(scene);
            RepaintAll();
            // Unlike RepaintAll, this also sends the GUI a ModelContent Modify event with the
            // scene as Sender, after the redraw.
            frame.NotifyModelEvents(new SceneEvent(SceneEvent.EventSet.ModelContent, SceneEvent.EventType.Modify, null) { Sender = scene });
        }

        private void Listen(SceneGraph graph, bool listen)
        {
            // Adds or removes both notifiers together, on the graph and on its selection, so that
            // a listen and an unlisten on the same graph undo each other.
            if (listen)
            {
                graph.AddSceneListener(modelEvents);
                graph.GetSelection().AddSceneListener(selectionEvents);
            }
            else
            {
                graph.RemoveSceneListener(modelEvents);
                graph.GetSelection().RemoveSceneListener(selectionEvents);
            }
        }

        /// <summary>
        /// Passes the events of a scene graph on; a graph that is cleared tells of it as the GUI's
        /// Cleared and SelectionCleared events read it (a refresh of the selection).
        /// </summary>
        private class SceneNotifier : SceneListener
        {
            /// <summary>
            /// The GUI callback this notifier forwards to: either NotifyModelEvents or
            /// NotifySelectionEvents.
            /// </summary>
            private readonly Action<SceneEvent> notify;

            public SceneNotifier(Action<SceneEvent> notify)
            {
                this.notify = notify;
            }

            public void Notify(SceneEvent action)
            {
                // Only an Any/Cleared event is rewritten, to Selection/Refresh with the same
                // Sender. Every other event passes unchanged.
                if (action.SubjectScope == SceneEvent.EventSet.Any && action.ActionPerformed == SceneEvent.EventType.Cleared)
                    action = new SceneEvent(SceneEvent.EventSet.Selection, SceneEvent.EventType.Refresh, null) { Sender = action.Sender };
                notify(action);
            }
        }

        /// <summary>
        /// Fit the views to the drawing again.
        /// </summary>
        public void ReInitView()
        {
            // Rebinds the views to the current scene, rescales them, zooms to the whole drawing
            // and redraws.
            viewArea.SetGraph(scene);
            viewArea.AdjustViewScale(scene);
            viewArea.ZoomAll();
            RepaintAll();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Prepare a command given from outside: the command listener acts on the view that was
        /// used last, or on the first view.
        /// </summary>
        public void RunCommand(Instruction command)
        {
            if (viewArea.GetViews().Length > 0)
                viewArea.GetViews()[0].Focus();
        }

        public void ShowCommand(CommandsAndStates command)
        {
            frame.ShowCommand(command);
        }

        public void SetViewCollection(ViewLayout layout)
        {
            viewArea.SetDisplayMode(layout);
            viewArea.RepaintAll();
        }

        public void ShowPopupMenu(ViewPanel panel, Point mousePos, int nType)
        {
            // The first matching case picks the menu: intersections when nType is 6 and elements
            // are selected, then sections, installations, images, elements, and otherwise the
            // empty menu.
            SceneGraph selection = scene.GetSelection();
            if (nType == 6 && selection.GetGraph().Count > 0) // the Intersections level: its crossing points
                frame.PopupIntersections(panel, mousePos, selection.GetGraph().Select(pair => pair.Key).ToList());
            else if (selection.ContainsSections)
            {
                Section section = selection.GetSection(0);
                DevelopmentSection development = section as DevelopmentSection;
                // directed can be true only for a developed section, so a developed but undirected
                // section gives the flags true, false, true.
                bool developed = development != null && development.IsDevelopment();
                bool directed = developed && development.IsDirected();
                // Only the first selected section decides the flags. The last argument is true
                // only when exactly one section is selected.
                frame.PopupSection(panel, mousePos, developed, directed, developed && !directed,
                                   development != null, true, section.Visible, selection.SectionCount == 1);
            }
            else if (selection.ContainsInstallations)
                frame.PopupStation(panel, mousePos, selection.GetObject(0).Visible);
            else if (selection.GetImages().Count > 0)
                frame.PopupImages(panel, mousePos);
            else if (selection.GetGraph().Count > 0)
                frame.PopupElements(panel, mousePos, selection.GetGraph().Count > 1);
            else
                frame.PopupNothing(panel, mousePos);
        }

        #endregion

        #region Display

        public void Repaint()
        {
            // Refreshes only the commands, not the views.
            frame.ShowCommands(scene);
        }

        public void Repaint(ViewPanel panel)
        {
            // Redraws only the given panel.
            viewArea.Repaint(panel);
        }

        /// <summary>
        /// Redraw the views; the commands follow the selection that the caller may have changed.
        /// </summary>
        public void RepaintAll()
        {
            frame.ShowCommands(scene);
            viewArea.RepaintAll();
        }

        public DeveloperGUI.DisplayLayoutMode GetDisplayMode()
        {
            return displayMode;
        }

        /// <summary>
        /// Planner and Designer edit the drawing; Fullscreen shows the views alone; SchedulingMode
        /// replays a simulation and allows no editing.
        /// </summary>
        public void SetDisplayMode(DeveloperGUI.DisplayLayoutMode mode)
        {
            displayMode = mode;
            switch (mode)
            {
                case DeveloperGUI.DisplayLayoutMode.Planner:
                case DeveloperGUI.DisplayLayoutMode.Designer:
                    frame.GetObjectArea().Visible = true;
                    frame.AllowEdit = true;
                    break;
                // Fullscreen leaves AllowEdit as it was, and SchedulingMode leaves the object
                // area's visibility as it was, so both keep what the mode before them set.
                case DeveloperGUI.DisplayLayoutMode.Fullscreen:
                    frame.GetObjectArea().Visible = false;
                    break;
                case DeveloperGUI.DisplayLayoutMode.SchedulingMode:
                    frame.AllowEdit = false;
                    break;
            }
            RepaintAll();
        }

        public void SetDisplayMode(Display option, Form owner = null)
        {
            switch (option)
            {
                case Display.ActionDenied:
                    DeveloperGUI.ShowMessage("This action is only possible in a plan, front or side view.");
                    break;
                case Display.AttachChanged:
                case Display.PositionChanged:
                    // The gap list is refreshed only when the attach window is open. For both
                    // options the open position screen is reloaded with the current selection, and
                    // the drawing is marked changed.
                    if (option == Display.AttachChanged && screens.ContainsKey(Display.OpenAttach))
                        ShowDrawingGaps(false);
                    if (screens.ContainsKey(Display.OpenPosition))
                        ((SettingsControl)screens[Display.OpenPosition]).Open(scene.GetSelection().GetGraph());
                    frame.Dirty = true;
                    RepaintAll();
                    break;
                case Display.WhiteBackground:
                case Display.BlackBackground:
                    // BackgroundInt is 1 for white and 0 for black; the views and the GUI's
                    // background toggle follow the same choice.
                    ViewPanel.BackgroundInt = option == Display.WhiteBackground ? 1 : 0;
                    viewArea.SetBackground(option == Display.WhiteBackground ? Color.White : Color.Black);
                    frame.ShowBackground(option == Display.WhiteBackground);
                    RepaintAll();
                    break;
                case Display.ContentChanged:
                    // Rebinds the views to the scene before the usual refresh and model event.
                    viewArea.SetGraph(scene);
                    ContentChanged();
                    break;
                case Display.LayoutChanged:
                    // Applies the layout chosen in the view layout screen, and only while that
                    // screen is open.
                    if (screens.ContainsKey(Display.OpenViewLayout))
                        SetViewCollection(((ViewLayoutControl)screens[Display.OpenViewLayout]).GetViewCollection());
                    break;
                case Display.Property:
                    // Installations take precedence over surroundings, and surroundings over
                    // sections. The first two are cast to Section for the GUI's event.
                    SceneGraph selected = scene.GetSelection();
                    if (selected.ContainsInstallations)
                        frame.ShowProperties(SceneEvent.EventSet.Installations, selected.GetObjects().Cast<Section>().ToList());
                    else if (selected.ContainsSurroundings)
                        frame.ShowProperties(SceneEvent.EventSet.Surroundings, selected.GetImages().Cast<Section>().ToList());
                    else
                        frame.ShowProperties(SceneEvent.EventSet.Sections, selected.GetSections());
                    break;
                case Display.ZoomAll:
                    viewArea.ZoomAll();
                    break;
                case Display.MoveObject:
                // These only mark the drawing as changed, without a redraw.
                case Display.NewStation:
                case Display.InsertPoint:
                case Display.CloseInsertPoint:
                case Display.CloseNewSection:
                    frame.Dirty = true;
                    break;
                case Display.OpenNewSection:
                case Display.OpenAppendSection:
                    DeveloperGUI.ShowMessage(option == Display.OpenNewSection
                        ? "Click the lines that make up the new section."
                        : "Click the section to append to.");
                    break;
                case Display.OpenStartpoint:
                    // Opened once: a second request while it is open does nothing, whereas
                    // OpenSettings brings an open screen to the front.
                    if (!screens.ContainsKey(option))
                    {
                        StartpointControl startpoint = new StartpointControl(listener);
                        OpenScreen(option, startpoint, "Startpoint", owner);
                        // the ends of the selected sections, which SetStartpoint has shown
                        startpoint.SetBoundary(scene.GetSelection().GetGraph().Count);
                    }
                    break;
                case Display.OpenAttach:
                    if (!screens.ContainsKey(option))
                    {
                        AttachControl attach = new AttachControl();
                        // The attach screen starts with the coordinate tolerance as its distance.
                        attach.Init(listener, Coordinate.Tolerance);
                        OpenScreen(option, attach, "Attach", owner);
                        // The first search always runs, whatever distance and mode were searched
                        // before.
                        ShowDrawingGaps(true);
                    }
                    break;
                case Display.OpenGrid:
                    // The grid screen opens with the views' current grid feature as its values.
                    OpenSettings(option, new GridControl(), CommandsAndStates.CloseGrid, "Grid",
                                 viewArea.ViewFeature(ViewFeatures.Grid), owner);
                    break;
                case Display.OpenViewLayout:
                    // The current layout is passed in only when the screen is newly opened.
                    if (OpenSettings(option, new ViewLayoutControl(), CommandsAndStates.CloseViewLayout, "View layout", null, owner))
                        ((ViewLayoutControl)screens[option]).SetViewCollection(viewArea.GetDisplayMode());
                    break;
                case Display.OpenSectionGraphics:
                    OpenSettings(option, new SectionGraphicsControl(), CommandsAndStates.CancelDisplaySurface, "Section graphics", null, owner);
                    break;
                case Display.OpenPosition:
                    // A null close command makes this screen share the manager's listener, and it
                    // opens with the selected graph elements.
                    OpenSettings(option, new PositionControl(), null, "Position",
                                 scene.GetSelection().GetGraph(), owner);
                    break;
                case Display.OpenViewProperties:
                    if (!screens.ContainsKey(option))
                    {
                        SettingsMultiControl settings = new SettingsMultiControl();
                        // The container gets a listener of its own that sends CloseViewProperties,
                        // while AddPage gives each page the manager's listener.
                        settings.Init(new CommandListener(CommandsAndStates.CloseViewProperties, handler, developer, this, animation), "3D view properties", this);
                        AddPage(settings, new SnapControl(), "Snap", viewArea.ViewFeature(ViewFeatures.Snap));
                        AddPage(settings, new DirectionControl(), "Direction", viewArea.ViewFeature(ViewFeatures.Direction));
                        AddPage(settings, new SelectionControl(), "Selection", ViewPanel.SelectionMarker);
                        AddPage(settings, new LightingControl(), "Lighting", null);
                        AddPage(settings, new AppearanceControl(), "Appearance", null);
                        // The first page, Snap, is shown when the screen opens.
                        settings.SelectControl(0);
                        OpenScreen(option, settings, settings.GetText(), owner);
                    }
                    break;
                case Display.CloseStartpoint:
                case Display.CloseGrid:
                case Display.CloseViewLayout:
                case Display.CloseSectionGraphics:
                case Display.CloseViewProperties:
                case Display.ClosePosition:
                    // The close option is mapped to the key the screen is stored under.
                    CloseScreen(OpenerOf(option));
                    break;
                case Display.OpenDrawingTools:
                    listener.ActionPerformed(CommandsAndStates.ValidateDrawing);
                    break;
                case Display.CloseDrawingTools:
                    RepaintAll();
                    break;
                case Display.OpenObject:
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        dialog.Title = "Open object file";
                        // Each dialog is owned by the given form, or by the form that holds the
                        // GUI.
                        if (dialog.ShowDialog(owner ?? frame.FindForm()) == DialogResult.OK)
                            AddObject(dialog.FileName, System.IO.Path.GetFileNameWithoutExtension(dialog.FileName));
                    }
                    break;
                case Display.OpenTextureFile:
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        dialog.Title = "Open texture file";
                        if (dialog.ShowDialog(owner ?? frame.FindForm()) == DialogResult.OK)
                        {
                            // The texture path and the reload flag are static, so they apply to
                            // every NeHe view.
                            NeHeTexture.TexFile = dialog.FileName;
                            NeHeTexture.LoadRequired = true;
                            frame.DrawUsingTexture = true;
                            RepaintAll();
                        }
                    }
                    break;
                case Display.SaveFile:
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        if (dialog.ShowDialog(owner ?? frame.FindForm()) == DialogResult.OK)
                            handler.SaveFile(dialog.FileName);
                    }
                    break;
                case Display.UpdateFile:
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        dialog.Title = "Update with a stored file";
                        // Only DXF files are offered, since UpdateFile always imports DXF.
                        dialog.Filter = ImportData.FileFilterOf(ImportData.Format.AutoCADdxf);
                        if (dialog.ShowDialog(owner ?? frame.FindForm()) == DialogResult.OK)
                            UpdateFile(dialog.FileName);
                    }
                    break;
                case Display.VerifyDelete:
                    if (MessageBox.Show(owner ?? frame.FindForm(), "Remove the selected items?", "Remove",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Deletes only after the user answers Yes, then refreshes and notifies.
                        listener.ActionPerformed(CommandsAndStates.DeleteSection, true);
                        ContentChanged();
                    }
                    break;
                case Display.TestingNewFunctionality:
                    DeveloperGUI.ShowMessage("This function is being tested.");
                    RepaintAll();
                    break;
            }
        }

        #endregion

        #region Attach

        /// <summary>
        /// Lists in the attach window the gaps within its distance between the selected points and the
        /// ends of the selected lines (all points when none is selected) and the lines of the drawing,
        /// and the fragments of the selection;
        /// again only when its distance or mode has changed, since checking a gap also reports a change.
        /// </summary>
        private void ShowDrawingGaps(bool always)
        {
            // Expects the attach screen to be open; otherwise the dictionary lookup throws.
            AttachControl attach = (AttachControl)screens[Display.OpenAttach];
            if (!always && attach.GetDistance() == gapDistance && attach.GetAttachMode() == gapMode)
                return;
            gapDistance = attach.GetDistance();
            gapMode = attach.GetAttachMode();
            List<Graph> all = scene.GetGraph().GetAsList();
            List<Graph> selected = scene.GetSelection().GetGraph().GetAsList();
            // With nothing selected, every graph element of the drawing is searched from.
            if (selected.Count == 0)
                selected = all;
            // The points are the selected vertices plus both ends of each selected edge; one
            // selected edge A–B gives [A, B], and a vertex shared by two selected edges appears
            // twice.
            List<Vertex> points = selected.OfType<Vertex>().Concat(selected.OfType<Edge>().SelectMany(e => new[] { e.Begin, e.End })).ToList();
            // The gaps are sought against every vertex and edge of the drawing, within the
            // window's distance and mode.
            SearchGapsInfo search = new SearchGapsInfo(all.OfType<Vertex>().ToList(), all.OfType<Edge>().ToList(), attach.GetAttachMode(), attach.GetDistance());
            drawingGaps = handler.FindGaps(points, null, search, null, int.MaxValue);
            // Fragments are computed from the selection when it is not empty.
            drawingFragments = handler.CalculateFragments(scene.GetSelection().GetGraph().Count > 0);
            // The window gets copies in the same order, so its index i names drawingGaps[i].
            attach.SetDrawingGaps(new ArrayList(drawingGaps));
            attach.SetDrawingFragments(new ArrayList(drawingFragments));
        }

        /// <summary>
        /// Connects the gaps checked in the attach window (all that it lists when none has been
        /// checked) if accepted, and closes it.
        /// </summary>
        public void AttachLines(bool accept)
        {
            Control control;
            // Does nothing when the attach window is not open.
            if (!screens.TryGetValue(Display.OpenAttach, out control))
                return;
            if (accept)
            {
                // A null result means nothing was checked, and every listed gap is attached.
                bool[] checkedGaps = ((AttachControl)control).GetDrawingGaps();
                List<Edge> gaps = drawingGaps.Where((gap, i) => checkedGaps == null || checkedGaps[i]).ToList();
                // The chosen gaps are made visible before they are attached, and the sections are
                // validated afterwards.
                gaps.ForEach(gap => gap.SetVisible(true));
                handler.PerformAttach(gaps);
                handler.ValidateSections(false);
            }
            // The gap highlight is cleared whether or not the gaps were accepted.
            handler.SelectGapInLayout(null);
            CloseScreen(Display.OpenAttach);
            ContentChanged();
        }

        /// <summary>
        /// Selects and shows gap number <paramref name="gap"/> of the attach window (none if negative).
        /// </summary>
        public void SelectDrawingGap(int gap)
        {
            // Clears the highlight first, so an index out of range leaves no gap selected.
            handler.SelectGapInLayout(null);
            if (gap >= 0 && gap < drawingGaps.Count)
                handler.SelectGapInLayout(drawingGaps[gap]);
            RepaintAll();
        }

        /// <summary>
        /// Selects fragment number <paramref name="fragment"/> of the attach window (none if negative).
        /// </summary>
        public void SelectDrawingFragment(int fragment)
        {
            // An index out of range passes null, which selects no fragment.
            handler.SelectFragments(fragment >= 0 && fragment < drawingFragments.Count
                ? new List<SectionData> { drawingFragments[fragment] } : null);
            RepaintAll();
        }

        #endregion

        #region Settings screens

        /// <summary>
        /// Opens a settings screen once, with a listener of its own that sends closeCommand, or with
        /// this manager's listener when there is none (the position screen acts on the line it draws).
        /// </summary>
        private bool OpenSettings(Display option, SettingsControl control, CommandsAndStates? closeCommand, string title, object values, Form owner)
        {
            // A screen that is already open is brought to the front and false is returned; callers
            // use that result to skip setting it up again.
            if (screens.ContainsKey(option))
            {
                screens[option].FindForm().Activate();
                return false;
            }
            CommandListener screenListener = listener;
            // A close command gives the screen its own listener, made current on the first view.
            if (closeCommand != null)
            {
                screenListener = new CommandListener(closeCommand.Value, handler, developer, this, animation);
                screenListener.SetCurrent(viewArea.GetViews()[0]);
            }
            // Init runs before Open, so the screen has its listener and title when it receives its
            // values.
            control.Init(screenListener, title, this);
            if (values != null)
                control.Open(values);
            OpenScreen(option, control, title, owner);
            // These screens apply each change at once and have no OK: closing one keeps (and
            // stores) what it shows.
            if (option == Display.OpenGrid || option == Display.OpenSectionGraphics)
                control.FindForm().FormClosing += delegate { control.Accept(); };
            return true;
        }

        private void AddPage(SettingsMultiControl settings, SettingsControl page, string title, object values)
        {
            page.Init(listener, title, this);
            if (values != null)
                page.Open(values);
            settings.AddControl(page);
        }

        private void OpenScreen(Display option, UserControl control, string title, Form owner)
        {
            // Stored before the sub form is created, so the entry exists as soon as the window
            // does.
            screens[option] = control;
            // Closing the window by hand also removes its entry, so the next Open request builds a
            // new screen.
            frame.CreateSubForm(control, title, false, false, owner).Closed += delegate { screens.Remove(option); };
        }

        private void CloseScreen(Display option)
        {
            Control control;
            // The entry is removed before the form closes, so the Closed handler finds nothing
            // left to remove.
            if (screens.TryGetValue(option, out control))
            {
                screens.Remove(option);
                Form form = control.FindForm();
                if (form != null && !form.IsDisposed)
                    form.Close();
            }
            // Redraws even when no such screen was open.
            RepaintAll();
        }

        private static Display OpenerOf(Display option)
        {
            switch (option)
            {
                case Display.CloseStartpoint: return Display.OpenStartpoint;
                case Display.CloseGrid: return Display.OpenGrid;
                case Display.CloseViewLayout: return Display.OpenViewLayout;
                case Display.CloseSectionGraphics: return Display.OpenSectionGraphics;
                case Display.CloseViewProperties: return Display.OpenViewProperties;
                // ClosePosition falls to the default and maps to OpenPosition.
                default: return Display.OpenPosition;
            }
        }

        /// <summary>
        /// A vehicle position screen has been closed.
        /// </summary>
        public void Closed(VehiclePositionControl control)
        {
            // Clears the reference only when it is the control being closed.
            if (VehiclePositionGUI == control)
                VehiclePositionGUI = null;
        }

        #endregion

        #region Closing

        /// <summary>
        /// Stop the animation, close the settings screens and release the views.
        /// </summary>
        public void RestoreDefaults()
        {
            // The animation is stopped before the screens close and input is switched off.
            animation.Stop();
            // The keys are copied first because CloseScreen removes entries while the loop runs.
            foreach (Display option in new List<Display>(screens.Keys))
                CloseScreen(option);
            viewArea.SetMouseListener(false);
            viewArea.SetKeyListener(false);
        }

        public void Close()
        {
            RestoreDefaults();
            // The views are closed only after RestoreDefaults has released their mouse and key
            // input.
            viewArea.Close();
        }

        public void Exit()
        {
            // Closes the form that holds the GUI, if there is one.
            Form form = frame.FindForm();
            if (form != null)
                form.Close();
        }

        #endregion
    }
}
