using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using PelviNor;
using SyvoLia.Baseclasses;
using View = PelviNor.View;
using static SyvoLia.Baseclasses.SceneEvent;

namespace Extensions
{
    public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
    {
        #region Construction

        /// <summary>
        /// Create a new floating sub screen
        /// </summary>
        /// <param name="guiControl">the control for the window content</param>
        /// <param name="title">the window title</param>
        /// <param name="blockingDisplay">true opens a blocking modal dialog</param>
        /// <param name="resizable">Allow size changes of window frame</param>
        /// <param name="owner">window ownership or null of automatic</param>
        /// <returns></returns>
        public Form CreateSubForm(UserControl guiControl, string title, bool blockingDisplay, bool resizable, Form owner = null)
        {
            Form form = new Form();
            if (owner != null) form.Owner = owner; // assigned owner
            else form.Owner = FindForm(); // assign owner
            form.Text = title; // provide titel
            form.MaximizeBox = false; // no maximum
            if (form.Owner != null) form.Icon = form.Owner.Icon; // adjust icon
            form.ClientSize = guiControl.Size; // adjust size
            if (guiControl is DualBackgroundControl conti)
            {
                conti.PanelBackColor = PanelBackColor;
                conti.PanelCornerStyle = PanelCornerStyle;
            }
            guiControl.BackColor = FrameBackColor;
            guiControl.Dock = DockStyle.Fill; // adjust contents
            form.Controls.Add(guiControl); // register control visually
            if (resizable) form.FormBorderStyle = FormBorderStyle.Sizable; // allow resizing
            else form.FormBorderStyle = FormBorderStyle.FixedDialog; // forbid resizing

            // handle custom size adaption
            form.Load += new EventHandler(SubForm_Load);

            // please open
            if (blockingDisplay)
                form.ShowDialog();
            else
                form.Show();
            return form;
        }

        #endregion
        #region Interface

        #region Control

        /// <summary>
        /// Read the current view settings including the current display layout mode
        /// </summary>
        /// <returns>byte array to be cloned</returns>
        public byte[] GetViewSettings()
        {
            try
            {
                Cloning.OpenStream();
                int version = 2; // version number
                Cloning.AddObject(version); // remember version
                ViewPanel[] panels = ModelView.GetViews(); // keep viewings
                switch (version)
                {
                    case 1: // save basic information for version compatibility
                        Cloning.AddObject((int)interfaceManager.GetDisplayMode()); // global view mode
                        for (int index = 0; index < panels.Length; index++)
                            Cloning.AddObject(panels[index].GetView()); // local view right from left to right
                        break;
                    case 2:
                        Cloning.AddObject((int)interfaceManager.GetDisplayMode()); // global view mode
                        for (int index = 0; index < panels.Length; index++)
                            Cloning.AddObject(panels[index].GetView()); // local view right from left to right
                        ViewGraphics[] features = ModelView.ViewFeatureSet; // get model surrounding info
                        Cloning.AddObject(features.Length); // remember the number of visibility information
                        for (int index = 0; index < features.Length; index++)
                            Cloning.AddObject(features[index].IsVisible()); // buffer visual grid status
                        Cloning.AddObject((Grid)features[2]); // buffer visual grid settings
                        break;
                }
                Logger.WriteLog(MessageTypeEnum.Debug, "Saving 3D-view configuration."); // valid operation
                return Cloning.CloseStream();
            }
            catch (Exception e)
            {
                Console.WriteLine("Warning: Unable to save 3D-view configuration!"); // HINT
                Logger.WriteLog(MessageTypeEnum.FatalError, $"Unable to save 3D-view configuration! Error: {e}"); // valid operation
            }
            return null;
        }

        /// <summary>
        /// Apply view settings including the current display layout mode
        /// </summary>
        /// <param name="data">byte array to be cloned</param>
        public void SetViewSettings(byte[] data)
        {
            // Read the data and decide what to do
            try
            {
                Cloning.OpenStream(data); // open input data ...
                int version = (int)Cloning.Next(); // remember version
                switch (version)
                {
                    case 1: // older version 3.4
                    {
                        // 1. Buffer from cloned data -> there could be an error
                        // but the display could still work -> new try-catch block!
                        int readMode = (int)Cloning.Next(); // version 1 global view mode
                        View[] readViews = new View[ModelView.GetViews().Length]; // local views
                        for (int index = 0; index < readViews.Length; index++)
                            readViews[index] = (View)Cloning.Next(); // now remember local view right from left to right
                        Cloning.CloseStream();
                        // 2. Overwrite from our current database
                        SetDisplayMode((DisplayLayoutMode)readMode); // global view mode
                        ViewPanel[] panels = ModelView.GetViews(); // keep viewings
                        for (int index = 0; index < panels.Length; index++)
                            panels[index].SetView(readViews[index]); // local view right from left to right

                        // Reset all visibility to be not visible
                        ViewGraphics[] features = ModelView.ViewFeatureSet;
                        for (int index = 0; index < features.Length; index++)
                            features[index].SetVisible(false);
                        ShowDirection(false);
                    } break;
                    case 2:
                    {
                        // 1. Buffer from cloned data -> there could be an error
                        // but the display could still work -> new try-catch block!
                        int readMode = (int)Cloning.Next(); // version 1 global view mode
                        View[] readViews = new View[ModelView.GetViews().Length]; // local views
                        for (int index = 0; index < readViews.Length; index++)
                            readViews[index] = (View)Cloning.Next(); // now remember local view right from left to right
                        int numberOfVisibilities = (int)Cloning.Next(); // get backup size
                        bool[] readVisibility = new bool[numberOfVisibilities];
                        for (int index = 0; index < numberOfVisibilities; index++)
                            readVisibility[index] = (bool)Cloning.Next(); // buffer visual grid status
                        Grid gridClone = (Grid)Cloning.Next(); // buffer visual grid settings
                        gridClone.ID = ViewFeatures.grid;
                        Cloning.CloseStream();
                        // 2. Overwrite from our current database
                        ViewPanel[] panels = ModelView.GetViews(); // keep viewings
                        for (int index = 0; index < panels.Length; index++)
                            panels[index].SetView(readViews[index]); // local view right from left to right
                        ViewGraphics[] features = ModelView.ViewFeatureSet;
                        numberOfVisibilities = readVisibility.Length; // grid before directions
                        if (features.Length < numberOfVisibilities)
                            numberOfVisibilities = features.Length; // limit!
                        for (int index = 0; index < numberOfVisibilities; index++)
                            if (index != 3)
                                features[index].SetVisible(readVisibility[index]); // grid and objects
                        eventManager.ActionPerformed(CommandsAndStates.ShowGrid, features[2].Visible);
                        ShowCommand(CommandsAndStates.OrientationShow);
                        ShowCommand(CommandsAndStates.ShowAxis);
                        try
                        {
                            gridClone.IsVisible(Projection.vertical);
                            features[2] = gridClone;
                        } catch (NullReferenceException) { }
                    } break;

                    default: throw new Exception("Not supported version for view class!"); // VERSION
                }
                Logger.WriteLog(MessageTypeEnum.Debug, "Saved 3D-view configuration has been applied."); // valid operation
            }
            catch (Exception e)
            {
                Console.WriteLine("Warning: Unable to apply saved 3D-view configuration!"); // HINT
                Logger.WriteLog(MessageTypeEnum.FatalError, $"Unable to apply saved 3D-view configuration! Error: {e}"); // valid operation
            }
        }

        /// <summary>
        /// Change the display style from visual geometry to text only status and diagnosis
        /// </summary>
        /// <param name="mode">display mode</param>
        public void SetDisplayMode(DisplayLayoutMode mode)
        {
            interfaceManager.SetDisplayMode(mode);
        }

        /// <summary>
        /// Change the display layout between cockpit and analysis and between light or dark
        /// </summary>
        /// <param name="option">the display mode</param>
        public void SetDisplayMode(DevManager.Display option)
        {
            interfaceManager.SetDisplayMode(option);
        }

        /// <summary>
        /// Define the network
        /// </summary>
        /// <param name="scene">drawing object</param>
        /// <param name="doValidation">validate drawing</param>
        public void SetGraph(SceneGraph scene, bool doValidation = false)
        {
            interfaceManager.SetGraph(scene, doValidation);
        }

        /// <summary>
        /// Change the display layout from cockpit mode to analysis mode and vice versa
        /// </summary>
        /// <param name="viewLayout">view configuration</param>
        public void SetViewDisplayPattern(ViewLayout viewLayout)
        {
            interfaceManager.SetViewCollection(viewLayout);
        }

        /// <summary>
        /// Running a test to create a new layout (e.g. diameter producing spot)
        /// </summary>
        /// <param name="type">model type</param>
        public void TestCreateLayout(DrawingModel type)
        {
            TriggerEvent(CommandsAndStates.LoadSampleGraph, (int)type);
        }

        /// <summary>
        /// Refresh properties that come from contents
        /// </summary>
        public void ContentChanged()
        {
            interfaceManager.ContentChanged();
        }

        /// <summary>
        /// Define a template for defining new cross sections
        /// </summary>
        /// <param name="template">section with parameters</param>
        public void SetSectionBase(Section template)
        {
            interfaceManager.SetSection(template);
        }

        /// <summary>
        /// Define the vehicles, either guided, autonomous or automotive
        /// </summary>
        /// <param name="objects">list of vehicles</param>
        public void SetVehicles(MovingObject[] objects)
        {
            List<int[]> setup = Colour.ReadColourTable();
            new CommandHandler(ModelContent).SetVehicles(objects, setup);
        }

        /// <summary>
        /// For display - not so good by now
        /// </summary>
        /// <param name="obj">.</param>
        public void AddObject(string obj)
        {
            listViewObjects.Items.Add(obj);
        }

        /// <summary>
        /// Create the station specific dialog toolbox
        /// </summary>
        /// <param name="items">list of model data</param>
        public void AddLocationDefinitions(List<MovingObject> items)
        {
            interfaceManager.AddLocationDefinitions(items);
        }

        /// <summary>
        /// Call removal of station entry in dynamic list options
        /// </summary>
        /// <param name="station">model data</param>
        public void RemoveObject(MovingObject station)
        {
            interfaceManager.RemoveObject(station);
        }

        /// <summary>
        /// Call removal of section entry in dynamic list options
        /// </summary>
        /// <param name="sections">list of section data</param>
        public void RemoveSections(List<Section> sections)
        {
            interfaceManager.RemoveSections(sections);
        }

        /// <summary>
        /// Inform about changes that hurt a particular face profile
        /// </summary>
        /// <param name="fp">Face profile that has been changed</param>
        public void FaceProfileChanged(FaceProfile fp)
        {
            if (PelviNor.AdvancedFeatures.EnableSectionWidth)
            {
                Guid fpGuid = fp.GUID;
                SceneGraph model = ModelContent;
                int sc = model.SectionCount;
                for (int i = 0; i < sc; i++)
                {
                    Section test = model.GetSection(i);
                    if (test is SectionData sd && sd.FaceProfileGuid == fpGuid)
                        test.ClearDrawingCache();
                }
            }

        }

        #region POSITIONING

        /// <summary>
        /// Search for an element in the network and set the visual position accordingly
        /// </summary>
        /// <param name="id">Globally unique identifier</param>
        /// <param name="positionAndZoom">Whether the search should include zoom and positioning</param>
        /// <returns>element with this id</returns>
        public object FindID(Guid id, bool positionAndZoom)
        {
            SceneGraph scene = ModelContent; // model data
            scene.GetSelection().Clear(); // clear selection after click (unknown context else)
            MovingObject station = scene.FindItem(id);
            if (station != null)
            {
                scene.GetSelection().AddObject(station);
                if (positionAndZoom)
                    TriggerEvent(CommandsAndStates.ZoomSelect);
                RepaintAll();
                return station;
            }
            Section section = ((LayoutData)scene).FindSection(id);
            if (section != null)
            {
                scene.GetSelection().AddSection(section);
                if (positionAndZoom)
                    TriggerEvent(CommandsAndStates.ZoomSelect);
                RepaintAll();
                return section;
            }
            Graph icon = scene.GetGraph().FindElement(id) as Graph;
            if (icon != null)
            {
                scene.GetSelection().AddGraph(icon);
                if (positionAndZoom)
                    TriggerEvent(CommandsAndStates.ZoomSelect);
                RepaintAll();
                return icon;
            }
            return null; // id not found
        }

        #endregion
        #region SELECTION

        /// <summary>
        /// Select the section as active object
        /// </summary>
        /// <param name="section">Section data</param>
        public void Select(Section section)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Elements, EventType.Add, section);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Removing a cross section from the list of selected objects
        /// </summary>
        /// <param name="section">Structure representing a cross section</param>
        public void Unselect(Section section)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Elements, EventType.Remove, section);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Select the station as active object
        /// </summary>
        /// <param name="station">Station data</param>
        public void Select(MovingObject station)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Traffic, EventType.Add, station);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Deselect the station from the selected objects
        /// </summary>
        /// <param name="station">Station data</param>
        public void Unselect(MovingObject station)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Traffic, EventType.Remove, station);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Select the vehicle as active object
        /// </summary>
        /// <param name="vehicle">Vehicle data</param>
        public void SelectVehicle(MovingObject vehicle)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Vehicles, EventType.Add, vehicle);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Deselect the vehicle from the selected objects
        /// </summary>
        /// <param name="vehicle">Vehicle data</param>
        public void UnselectVehicle(MovingObject vehicle)
        {
            SceneEvent newSelectionItem = new SceneEvent(EventSet.Vehicles, EventType.Remove, vehicle);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Remove all selection
        /// </summary>
        public void ClearSelection()
        {
            SceneEvent newSelectionItem = new SceneEvent(EventType.ClearAll);
            ApplySelectionEvent(newSelectionItem);
        }

        /// <summary>
        /// Handle selection history
        /// </summary>
        /// <param name="action">selection request</param>
        public void ApplySelectionEvent(SceneEvent action)
        {
            ModelContent.GetSelection().Backlog(action);
            RepaintAll();
        }

        #endregion

        #region FINALIZING

        /// <summary>
        /// Pass drawing management
        /// </summary>
        /// <returns>manager</returns>
        public DevManager GetManager()
        {
            return interfaceManager;
        }

        /// <summary>
        /// Get all control that belongs to the view area
        /// </summary>
        /// <returns>panel in view area</returns>
        public Panel GetViewArea()
        {
            return panelViews;
        }

        /// <summary>
        /// Get control that belongs to the object area
        /// </summary>
        /// <returns>panel in size for object lists</returns>
        public Panel GetObjectArea()
        {
            return panelLeft;
        }

        /// <summary>
        /// Get control that belongs to the command area
        /// </summary>
        /// <returns>panel to add commands to</returns>
        public Panel GetCommandArea()
        {
            return c1CommandDockTop;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetSectionMenu()
        {
            return c1RightClickSectionMenu;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetObjectMenu()
        {
            return c1RightClickObjectMenu;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetNoMenu()
        {
            return c1RightClickNothingMenu;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetElementMenu()
        {
            return c1RightClickElementMenu;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetIntersectionMenu()
        {
            return c1RightClickIntersection;
        }

        /// <summary>
        /// Get control that belongs to the context menu
        /// </summary>
        /// <returns>menu to add context entries to</returns>
        public C1ContextMenu GetImageMenu()
        {
            return c1RightClickImageMenu;
        }

        /// <summary>
        /// Get all controls that belong to the command menu
        /// </summary>
        /// <returns>command links in the command menu</returns>
        public C1CommandLink[] GetMenu()
        {
            return new C1CommandLink[] { c1CommandLink3DFileMenu };
        }

        /// <summary>
        /// Get matching control that belongs to the command menu
        /// </summary>
        /// <param name="option">menu selection</param>
        /// <returns>command links in the command menu</returns>
        public C1CommandLink GetMenu(MenuBar option)
        {
            switch (option)
            {
                case MenuBar.File:
                    if (c1CommandLinkFileMenu.Command.Enabled)
                        return c1CommandLinkFileMenu;
                    break;
                case MenuBar.Visualisation:
                    if (c1CommandLink3DMenu.Command.Enabled)
                        return c1CommandLink3DMenu;
                    break;
            }
            return null;
        }

        /// <summary>
        /// Access sub-menus that are below
        /// </summary>
        /// <param name="option">menu selection</param>
        /// <returns>command links in the command menu</returns>
        public RibbonGroup GetRibbonGroup(MenuBar option)
        {
            switch (option)
            {
                case MenuBar.File:
                    break;
                case MenuBar.Visualisation:
                    if (c1CommandLink3DMenu.Command.Enabled)
                        return ribbonGroupVisualization;
                    break;
            }
            return null;
        }

        /// <summary>
        /// Get all controls that belong to the tool bar
        /// </summary>
        /// <returns>command link</returns>
        public C1ToolBar[] GetToolBar()
        {
            return new C1ToolBar[]
                       {
                           c1ToolBarTop, c1ToolBarBottom, c1ToolBarShow, c1ToolBarObject, c1ToolBarShowHide
                       };
        }

        #endregion
        #region MENUS

        /// <summary>
        /// Create the popup menu for the selected section
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        /// <param name="development">enable development</param>
        /// <param name="directed">unidirectional section</param>
        /// <param name="undirected">omni-directional section</param>
        /// <param name="enableStartpoint">section not necessarily with defined startpoint</param>
        /// <param name="enableValidateSection">enable validation</param>
        /// <param name="visible">visible section</param>
        /// <param name="bSection">enable section assignment</param>
        public void PopupSection(ViewPanel panel, Point mousePos, bool development, bool directed, bool undirected,
                                 bool enableStartpoint, bool enableValidateSection, bool visible, bool bSection)
        {
            if (enableDevelopment)
                c1CommandOneWay.Checked = development & directed;
            c1CommandOneWay.Enabled = development;
            c1CommandTwoWay.Checked = development & undirected;
            c1CommandTwoWay.Enabled = development;
            c1CommandChangeDirection.Enabled = development & directed;
            c1CommandSetStartpoint.Enabled = enableStartpoint;
            c1CommandValidateSection.Enabled = enableValidateSection;
            c1CommandVisible.Enabled = enableStartpoint;
            c1CommandVisible.Checked = enableStartpoint & visible;
            c1Command1SetAsNewSection.Visible = bSection;

            // inform about event
            if (BeforeContextMenuPopupEvent != null)
                BeforeContextMenuPopupEvent(c1RightClickSectionMenu,
                                            ContextMenuTypeEnum.SectionSelected);

            // request
            GetSectionMenu().ShowContextMenu(panel, mousePos);
        }

        /// <summary>
        /// Create the popup menu for the selected station
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        /// <param name="visible">station is visible</param>
        public void PopupStation(ViewPanel panel, Point mousePos, bool visible)
        {
            c1CommandVisible.Checked = visible;

            // inform about event
            if (BeforeContextMenuPopupEvent != null)
                BeforeContextMenuPopupEvent(c1RightClickObjectMenu,
                                            ContextMenuTypeEnum.ObjectSelected);

            // request
            GetObjectMenu().ShowContextMenu(panel, mousePos);
        }

        /// <summary>
        /// Create the popup menu for the empty selection
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        public void PopupNothing(ViewPanel panel, Point mousePos)
        {
            // inform about event
            if (BeforeContextMenuPopupEvent != null)
                BeforeContextMenuPopupEvent(c1RightClickNothingMenu,
                                            ContextMenuTypeEnum.NoneSelected);

            // additional configuration
            c1CommandPasteSection.Enabled = PelviNor.CopyPasteTool.ClipboardContainsData;

            // request
            GetNoMenu().ShowContextMenu(panel, mousePos);
        }

        /// <summary>
        /// Create the popup menu for the general section
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        /// <param name="showDistance">Distance is available to be shown</param>
        public void PopupElements(ViewPanel panel, Point mousePos, bool showDistance)
        {
            // configuration of command states
            c1CommandShowDistance.Enabled = showDistance;

            // request
            GetElementMenu().ShowContextMenu(panel, mousePos);
        }

        /// <summary>
        /// Create the popup menu for a section intersection
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        /// <param name="iList">identifies a list of common objects at this position</param>
        public void PopupIntersections(ViewPanel panel, Point mousePos, List<Guid> iList)
        {
            // observe identities
            currentIntersection = iList;

            // request
            GetIntersectionMenu().ShowContextMenu(panel, mousePos);
        }

        /// <summary>
        /// Create the popup menu for the general section
        /// </summary>
        /// <param name="panel">panel with mouse position</param>
        /// <param name="mousePos">mouse position in panel</param>
        public void PopupImages(ViewPanel panel, Point mousePos)
        {
            // request
            GetImageMenu().ShowContextMenu(panel, mousePos);
        }

        #endregion
        #region Assignments

        /// <summary>
        /// Set the action event executer
        /// </summary>
        /// <param name="manager">event manager</param>
        public void SetManager(ActionListener manager)
        {
            eventManager = manager;
        }

        /// <summary>
        /// Assign the display control for the visualization of all scene elements
        /// </summary>
        /// <param name="panels">Control(s) for visual rendering</param>
        public void SetViewPanels(ViewPanel[] panels)
        {
            foreach (ViewPanel panel in panels)
                panel.CheckIntersection = CheckIntersection;
        }

        #endregion
        #region DISPLAY

        /// <summary>
        /// Switch the initial direction overlay to display the current view direction
        /// </summary>
        /// <param name="check">visibility state of overlay sign</param>
        public void ShowDirection(bool check)
        {
            c1CommandDirection.Click -= new ClickEventHandler(C1CommandDirection_Click);
            c1CommandDirection.Checked = check;
            ribbonButtonShowDirection.Pressed = check;
            c1CommandDirection.Click += new ClickEventHandler(C1CommandDirection_Click);
        }

        /// <summary>
        /// Switch between light and dark background
        /// </summary>
        /// <param name="check">light background yes/no</param>
        public void ShowBackground(bool check)
        {
            c1CommandBackground.Click -= new ClickEventHandler(ToggleBackground);
            c1CommandBackground.Checked = check;
            ribbonButtonToggleBackground.Pressed = check;
            c1CommandBackground.Click += new ClickEventHandler(ToggleBackground);
        }

        #endregion

        #region RENDER

        /// <summary>
        /// Repaint the VisualizationDirectX instance
        /// </summary>
        public void Repaint()
        {
        }

        /// <summary>
        /// Repaint the VisualizationDirectX instance with this view camera layout
        /// </summary>
        /// <param name="panel">Configuration of viewing</param>
        public void Repaint(ViewPanel panel)
        {
            ModelView.Repaint(panel);
        }

        /// <summary>
        /// Repaint all VisualizationDirectX instances
        /// </summary>
        public void RepaintAll()
        {
            interfaceManager.RepaintAll();
        }

        #endregion
        #region Trigger

        /// <summary>
        /// Trigger a certain command
        /// </summary>
        /// <param name="command">command identity</param>
        public void TriggerEvent(CommandsAndStates command)
        {
            eventManager.ActionPerformed(command, this);
        }

        /// <summary>
        /// Trigger a certain command
        /// </summary>
        /// <param name="command">command identity</param>
        /// <param name="param">boolean parameter for the command</param>
        public void TriggerEvent(CommandsAndStates command, bool param)
        {
            eventManager.ActionPerformed(command, param);
        }

        /// <summary>
        /// Trigger a certain command
        /// </summary>
        /// <param name="command">command identity</param>
        /// <param name="param">integer parameter for the command</param>
        public void TriggerEvent(CommandsAndStates command, int param)
        {
            eventManager.ActionPerformed(command, param);
        }

        #endregion
        #region Commanding

        /// <summary>
        /// Trigger a certain command and adapt GUI
        /// </summary>
        /// <param name="command">text</param>
        public void RunCommand(Instruction command)
        {
            interfaceManager.RunCommand(command);
            switch (command)
            {
                case Instruction.zoomOut: TriggerEvent(CommandsAndStates.Zoom, 1); break;
                case Instruction.zoomIn: TriggerEvent(CommandsAndStates.Zoom, -1); break;
                case Instruction.create3D: TriggerEvent(CommandsAndStates.ShowAll); break;
                case Instruction.selectFull: TriggerEvent(CommandsAndStates.PolygonSelect); break;
                case Instruction.selectPartial: TriggerEvent(CommandsAndStates.PartialSelect); break;
                case Instruction.selectKeyPoints: TriggerEvent(CommandsAndStates.AreaSelect); break;
                case Instruction.pan: TriggerEvent(CommandsAndStates.TranslateView); break;
                case Instruction.rotate3D: TriggerEvent(CommandsAndStates.View); break;
                case Instruction.rotate2D: TriggerEvent(CommandsAndStates.ViewRotation); break;
                case Instruction.zoomStep: TriggerEvent(CommandsAndStates.Zoom); break;
                case Instruction.zoomFloat: TriggerEvent(CommandsAndStates.ZoomContinuous); break;
                case Instruction.zoomWindow: TriggerEvent(CommandsAndStates.ZoomFrame); break;
                case Instruction.showAxis: TriggerEvent(CommandsAndStates.ShowAxis); break;
                case Instruction.setWhite: interfaceManager.SetDisplayMode(DevManager.Display.WhiteBackground); break;
                case Instruction.setBlack: interfaceManager.SetDisplayMode(DevManager.Display.BlackBackground); break;
            }
        }

        #endregion
        #region Tooling

        /// <summary>
        /// Handle tools of 3D editor for customization
        /// </summary>
        /// <param name="toolType">the tool selection</param>
        /// <param name="action">the management selection</param>
        /// <returns>description of tool</returns>
        public PelviNor.ManageToolInfo ManageTool(PelviNor.ManageToolInfo.DefinedTools toolType,
                                                  PelviNor.ManageToolInfo.Action action)
        {
            PelviNor.ManageToolInfo result = new PelviNor.ManageToolInfo();
            switch (toolType)
            {
                case PelviNor.ManageToolInfo.DefinedTools.Layering:
                    switch (action)
                    {
                        case PelviNor.ManageToolInfo.Action.OpenTool:
                            PelviNor.LayeringTool tool = (PelviNor.LayeringTool)PelviNor.MiningTool.CommandHandlerFor(CommandsAndStates.ShowLayers, this);
                            if (tool != null)
                            {
                                bool isSC = tool.SelfControlledForm; tool.SelfControlledForm = false;
                                tool.Exec(0);
                                tool.SelfControlledForm = isSC;
                            }
                            if (interfaceManager.LayerGUI == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                            else
                            {
                                result.ToolControl = interfaceManager.LayerGUI;
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OK;
                            }
                            break;
                        case PelviNor.ManageToolInfo.Action.CloseTools:
                            if (interfaceManager.LayerGUI == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                            else
                            {
                                interfaceManager.LayerGUI.Close(null, null);
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OK;
                            }
                            break;
                        case PelviNor.ManageToolInfo.Action.ClobberableFlag:
                            if (interfaceManager.LayerGUI == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.NotPresent;
                            else
                            {
                                result.ToolControl = interfaceManager.LayerGUI;
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OverlayStatus;
                            }
                            break;
                    }
                    break;
                case PelviNor.ManageToolInfo.DefinedTools.ImportDXF:
                    if (action == PelviNor.ManageToolInfo.Action.QueryFormat)
                    {
                        PelviNor.OpenFileTool tool = (PelviNor.OpenFileTool)PelviNor.MiningTool.CommandHandlerFor(CommandsAndStates.OPENDB, this);
                        if (tool == null)
                            result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                        else
                        {
                            result.ImportFormats = tool.CreateFormats();
                            if (result.ImportFormats == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                            else
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OK;
                        }
                    }
                    break;
                case PelviNor.ManageToolInfo.DefinedTools.ImportFBX:
                    if (action == PelviNor.ManageToolInfo.Action.QueryFormat)
                    {
                        PelviNor.OpenFileTool tool = (PelviNor.OpenFileTool)PelviNor.MiningTool.CommandHandlerFor(CommandsAndStates.OPENDB, this);
                        if (tool == null)
                            result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                        else
                        {
                            result.ImportFormats = tool.CreateFormats();
                            if (result.ImportFormats == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                            else
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OK;
                        }
                    }
                    break;
                case PelviNor.ManageToolInfo.DefinedTools.Export3D:
                    if (action == PelviNor.ManageToolInfo.Action.QueryFormat)
                    {
                        PelviNor.SaveFileTool tool = (PelviNor.SaveFileTool)PelviNor.MiningTool.CommandHandlerFor(CommandsAndStates.SAVEDB, this);
                        if (tool == null)
                            result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                        else
                        {
                            result.ExportFormats = tool.CreateFormats();
                            if (result.ExportFormats == null)
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.Error;
                            else
                                result.Result = PelviNor.ManageToolInfo.ToolStatus.OK;
                        }
                    }
                    break;
            }
            return result;
        }

        #endregion
        #region GUI

        /// <summary>
        /// Display the state of commands in the graphical user interface
        /// </summary>
        /// <param name="command">Identity of the command</param>
        public void ShowCommand(CommandsAndStates command)
        {
            switch (command)
            {
                case CommandsAndStates.EditLine:
                    Mark(c1CommandDrawLine); return; // draw line decision
                case CommandsAndStates.DrawPolylines:
                    MarkSubscreen(c1CommandDrawPolyLine); return; // draw polyline
                case CommandsAndStates.TranslateView:
                    Mark(c1CommandPan); return;
                case CommandsAndStates.View:
                    Mark(c1CommandRotate3D); return; // turntable
                case CommandsAndStates.ViewRotation:
                    Mark(c1CommandRotate2D); return; // 3D pivot
                case CommandsAndStates.Zoom:
                    Mark(c1CommandZoomStep); return; // zoom decision
                case CommandsAndStates.ZoomContinuous:
                    Mark(c1CommandZoomFloat); return;
                case CommandsAndStates.ZoomFrame:
                    Mark(c1CommandZoomWindow); return;
                case CommandsAndStates.MoveMouse:
                    MarkSnap(c1CommandSnap); return;
                case CommandsAndStates.MoveMouseAttach:
                    MarkSnap(c1CommandSnapSection); return;
                case CommandsAndStates.CreateDrift:
                    MarkSubscreen(c1CommandNewSection); return; // new section
                case CommandsAndStates.AppendClear:
                    MarkSubscreen(c1CommandAppendSection); return; // append section
                case CommandsAndStates.NoSelection:
                    Mark(null); return; // tools inactive
                case CommandsAndStates.ShowAxis:
                    c1CommandAxis.Checked = ModelView.ViewFeatureSet[0].IsVisible();
                    ribbonButtonAxis.Pressed = ModelView.ViewFeatureSet[0].IsVisible();
                    return;
                case CommandsAndStates.PolygonSelect:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectFull);
                    return; // all points
                case CommandsAndStates.AreaSelect:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectKeyPoints);
                    return; // key points of objects
                case CommandsAndStates.OrientationShow:
                    ShowDirection(ModelView.ViewFeatureSet[3].IsVisible());
                    return; // object directions
                case CommandsAndStates.SetStartpoint:
                    MarkSubscreen(c1CommandSetStartpoint);
                    return; // adjust cross sections
                case CommandsAndStates.PartialSelect:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectPartial);
                    return;
                case CommandsAndStates.InterSelection:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectIntersection);
                    return;
                case CommandsAndStates.RotateObject:
                    Mark(c1CommandRotateObject);
                    return; // rotation the object
                case CommandsAndStates.MoveStation:
                    Mark(c1CommandMoveObject);
                    return;
                case CommandsAndStates.MoveLine:
                    Mark(c1CommandMoveObject);
                    return;
                case CommandsAndStates.SetRotateCenter:
                    Mark(c1CommandSetRotCenter);
                    return;
                case CommandsAndStates.ColourBackground:
                    ShowBackground(PelviNor.ViewPanel.BackgroundInt == 1);
                    return; // light or dark background
                case CommandsAndStates.NewStation:
                    MarkSubscreen(c1CommandNewObject);
                    return; // new object
                case CommandsAndStates.CloseLine:
                    MarkSubscreen(null);
                    return;
                case CommandsAndStates.NewStationCompleted:
                    MarkSubscreen(null);
                    return;
                case CommandsAndStates.ImageSensitivity:
                    if (c1CommandSelectionRegion.Checked)
                    {
                        c1CommandSelectionRegion.Checked = false;
                        c1CommandSelectionRegion.ImageIndex = 0;
                    }
                    else
                    {
                        c1CommandSelectionRegion.Checked = true;
                        c1CommandSelectionRegion.ImageIndex = 1;
                    }
                    return; // enable selection
                case CommandsAndStates.InsertDone:
                {
                    bool enable = c1CommandNewSection.Enabled;
                    MarkSubscreen(null);
                    c1CommandMoveObject.Enabled = enable;
                    c1CommandNewSection.Enabled = enable;
                    c1CommandAppendSection.Enabled = enable;
                    c1CommandInsertPoint.Enabled = enable;
                }
                    return; // No new object
                case CommandsAndStates.EndSection:
                case CommandsAndStates.StartpointDone:
                    MarkSubscreen(null);
                    return; // No edit section
                case CommandsAndStates.InsertPoint:
                    MarkSubscreen(c1CommandInsertPoint);
                    return;
                case CommandsAndStates.InsertPointDone:
                    MarkSubscreen(null);
                    return; // No new object
            }
        }

        /// <summary>
        /// Display the state of commands in the graphical user interface
        /// </summary>
        /// <param name="drawing">Drawing options</param>
        public void ShowCommands(SceneGraph drawing)
        {
            ShowSectionCommands(drawing);
            ShowSelectionCommands(drawing.GetSelection());
        }

        #endregion

        #endregion

        #endregion
    }
}
