/*
 * Builds and tears down a WinForms user control that hosts a 3D view together with ComponentOne
 * menus, toolbars, context menus and a ribbon. The constructor runs in a fixed order: the designer
 * creates the controls, then the graphic profile, the 3D engine choice and a DevManager are set
 * up. The DevManager gets a new scene graph and this control. Two static flags then decide whether
 * some commands are hidden, the display defaults are applied, and a fixed set of tools is
 * registered on the static MiningTool. Dispose has the manager restore its defaults before the
 * designer components are released. ShowIntersectionMode and RotationTool.ConstrainedOrbit are
 * static and are read only while an instance is being built, so they must be set before
 * construction to have any effect.
 */
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PelviNor;
using SyvoLia.Core;

namespace Extensions
{
    /// <summary>
    /// Provides the drive development user control that hosts the 3D view,
    /// its menus, toolbars and ribbon.
    /// </summary>
    public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
    {
        #region Private variables

        /// <summary>
        /// Public and null at start; the constructor never fills it, so any reader must cope with
        /// null until a caller assigns a table.
        /// </summary>
        public List<int[]> ColourCodeTable = null;

        /// <summary>
        /// Assigned in the constructor right after InitializeComponent, with this control passed
        /// in. Because the field is public and writable, a caller can replace it later.
        /// </summary>
        public CGraphicProfile GraphicFaceProfile = null;

        /// <summary>
        /// Static, so one value is shared by every DeveloperGUI. It is read only in the
        /// constructor. Changing it afterwards does not show or hide the intersection selection
        /// command on controls that already exist.
        /// </summary>
        public static bool ShowIntersectionMode = false;

        /// <summary>
        /// Readonly, so it is set exactly once in the constructor. Dispose relies on it being set
        /// when it calls RestoreDefaults.
        /// </summary>
        private readonly DevManager interfaceManager;		            // The manager object that links this GUI to its supporting code
        private PelviNor.ActionListener eventManager;

        private System.Drawing.Color frameBackground;

        /// <summary>
        /// Starts as true for every new instance.
        /// </summary>
        private bool enableDevelopment = true;

        #endregion

        #region Fields

        /// <summary>
        /// A reference to the current state of the interface.
        /// </summary>
        private Object currentState = null;

        /// <summary>
        /// A reference to the previous state of the interface.
        /// </summary>
        private Object previousState = null;

        /// <summary>
        /// Intersection IDs selected for viewing.
        /// </summary>
        private System.Collections.Generic.List<System.Guid> currentIntersection;
        #endregion // Fields

        #region Controls

        /// <summary>
        /// Designer container for components that need disposal; Dispose releases it only when it
        /// is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// In the ComponentOne command model, this holder owns the C1Command objects declared
        /// below. Each C1CommandLink places one command into a menu, toolbar or context menu, so
        /// the same command can appear in several places through separate links.
        /// </summary>
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarRemove;
        private C1.Win.C1Command.C1Command c1CommandRemove;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuChangeDirection;
        private C1.Win.C1Command.C1Command c1CommandChangeDirection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSetStartpoint;
        private C1.Win.C1Command.C1Command c1CommandSetStartpoint;
        private C1.Win.C1Command.C1Command c1CommandImport;
        private C1.Win.C1Command.C1Command c1CommandSnap;
        private C1.Win.C1Command.C1Command c1CommandSnapSection;
        private C1.Win.C1Command.C1Command c1CommandUpdate;
        private C1.Win.C1Command.C1Command c1CommandRotate3D;
        private C1.Win.C1Command.C1Command c1CommandRotate2D;
        private C1.Win.C1Command.C1Command c1CommandPan;
        private C1.Win.C1Command.C1Command c1CommandShowProperties;
        private C1.Win.C1Command.C1ContextMenu c1RightClickSectionMenu;
        private C1.Win.C1Command.C1ContextMenu c1RightClickObjectMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSectionMenuProperty;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuProperty;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuOneWay;
        private C1.Win.C1Command.C1Command c1CommandOneWay;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuTwoWay;
        private C1.Win.C1Command.C1Command c1CommandTwoWay;
        private C1.Win.C1Command.C1Command c1CommandZoom;
        private C1.Win.C1Command.C1Command c1CommandZoomStep;
        private C1.Win.C1Command.C1Command c1CommandZoomFloat;
        private C1.Win.C1Command.C1Command c1CommandZoomWindow;
        private C1.Win.C1Command.C1Command c1CommandSelect;
        private C1.Win.C1Command.C1Command c1CommandNewSection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkNewSection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarProperty;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSnap;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSnapSection;
        private C1.Win.C1Command.C1Command c1CommandGrid;
        private C1.Win.C1Command.C1Command c1CommandBackground;
        private C1.Win.C1Command.C1Command c1CommandAxis;
        private C1.Win.C1Command.C1Command c1CommandViewLayout;
        private C1.Win.C1Command.C1Command c1Command3DProperties;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkAppendSection;
        private C1.Win.C1Command.C1Command c1CommandAppendSection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuMove;
        private C1.Win.C1Command.C1Command c1CommandMoveObject;
        private C1.Win.C1Command.C1Command c1CommandSectionGraphics;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuRemove;
        private C1.Win.C1Command.C1ToolBar c1ToolBarTop;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkRotate2D;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkPan;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomFloat;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomStep;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkRotate3D;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomWindow;
        private C1.Win.C1Command.C1Command c1CommandSelectPoint;
        private C1.Win.C1Command.C1Command c1CommandSelectSection;
        private C1.Win.C1Command.C1Command c1CommandSelectObject;
        private C1.Win.C1Command.C1CommandDock c1CommandDockTop;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectSection;
        private C1.Win.C1Command.C1CommandDock c1CommandDockBottom;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectPoint;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectObject;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkClear;
        private C1.Win.C1Command.C1Command c1CommandClear;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkNewObject;
        private C1.Win.C1Command.C1Command c1CommandDrawLine;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkDrawLine;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkDrawPolyLine;
        private C1.Win.C1Command.C1Command c1CommandDrawPolyLine;
        private C1.Win.C1Command.C1ToolBar c1ToolBarBottom;
        private C1.Win.C1Command.C1CommandMenu c1Command3DFileMenu;
        private C1.Win.C1Command.C1CommandMenu c1Command3DMenu;
        private C1.Win.C1Command.C1CommandMenu c1CommandFileMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenuImport;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenuUpdate;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenu3DProperties;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenuDirection;
        private C1.Win.C1Command.C1Command c1CommandDirection;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenuAxis;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenuBackground;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenu3DProperties;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkFileMenuImport;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkFileMenuUpdate;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenuDirection;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenuAxis;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenuBackground;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarMove;
        private C1.Win.C1Command.C1ContextMenu c1RightClickNothingMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectAll;
        private C1.Win.C1Command.C1Command c1CommandSelectAll;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkVisibleAll;
        private C1.Win.C1Command.C1Command c1CommandVisibleAll;
        private C1.Win.C1Command.C1ToolBar c1ToolBarShow;
        private C1.Win.C1Command.C1ToolBar c1ToolBarObject;
        private C1.Win.C1Command.C1MainMenu c1MainMenuBar;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DFileMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkFileMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenu;
        private C1.Win.C1Command.C1Command c1CommandSelectPartial;
        private C1.Win.C1Command.C1Command c1CommandSelectKeyPoints;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionMenuTop;
        private C1.Win.C1Command.C1CommandMenu c1CommandSelectionMenu;
        private C1.Win.C1Command.C1Command c1CommandSelectFull;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionComplete;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionPartial;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionKeyPoints;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3DMenuTools;
        private C1.Win.C1Command.C1Command c1CommandTools;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarSelectTop;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkAttach;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkValidateSections;
        private C1.Win.C1Command.C1Command c1CommandValidateSections;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkMerge;
        private C1.Win.C1Command.C1Command c1CommandMerge;
        private C1.Win.C1Command.C1ContextMenu c1RightClickElementMenu;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSetAsNewSection;
        private C1.Win.C1Command.C1Command c1CommandSetAsNewSection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkLayers;
        private C1.Win.C1Command.C1Command c1CommandLayers;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSetAsNewLayer;
        private C1.Win.C1Command.C1Command c1CommandSetAsNewLayer;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkVisibleSection;
        private C1.Win.C1Command.C1Command c1CommandVisible;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkVisibleObject;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionMenuBottom;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionRegion;
        private C1.Win.C1Command.C1Command c1CommandSelectionRegion;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkAttachSelected;
        private C1.Win.C1Command.C1Command c1CommandAttachSelected;
        private ExtendedPanel.ExtendedPanel extendedPanelObjects;
        private System.Windows.Forms.Panel panelViews;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Label labelObjects;
        private System.Windows.Forms.ListView listViewObjects;
        private C1.Win.C1Command.C1Command cLookAt;
        private C1.Win.C1Command.C1CommandLink clLookAt;
        private C1.Win.C1Command.C1Command cZoomAll;
        private C1.Win.C1Command.C1CommandLink clZoomAll;
        private C1.Win.C1Command.C1Command c1CommandSetRotCenter;
        private C1.Win.C1Command.C1CommandLink c1SetRotCenterCommandLink1;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSetAsNewSection2;
        private C1.Win.C1Command.C1Command c1Command1SetAsNewSection;
        private C1.Win.C1Command.C1Command c1CommandShowFront;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowFront;
        private C1.Win.C1Command.C1Command c1CommandShowLeft;
        private C1.Win.C1Command.C1Command c1CommandShowTop;
        private C1.Win.C1Command.C1Command c1CommandShowPersp;
        private C1.Win.C1Command.C1Command c1CommandShowBack;
        private C1.Win.C1Command.C1Command c1CommandShowRight;
        private C1.Win.C1Command.C1Command c1CommandShowBottom;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowLeft;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowTop;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowPersp;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowBack;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowRight;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowBottom;
        private C1.Win.C1Command.C1Command c1CommandNewObject;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkNewObject2;
        private C1.Win.C1Command.C1Command c1CommandResizeVehicle;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkResizeVehicle;
        private C1.Win.C1Command.C1Command c1CommandObjectRotate;
        private C1.Win.C1Command.C1Command c1CommandZeroPointVehicle;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZeroPointVehicle;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectionIntersections;
        private C1.Win.C1Command.C1Command c1CommandSelectIntersection;
        private C1.Win.C1Command.C1ToolBar c1ToolBarShowHide;
        private C1.Win.C1Command.C1Command c1CommandShowHideIntersections;
        private C1.Win.C1Command.C1CommandLink clShowHideIntersections;
        private C1.Win.C1Command.C1Command cShowHideObjects;
        private C1.Win.C1Command.C1CommandLink clShowHideObjects;
        private C1.Win.C1Command.C1ContextMenu c1RightClickIntersection;
        private C1.Win.C1Command.C1CommandLink clIntersectionProperties;
        private C1.Win.C1Command.C1Command c1IntersectionProperties;
        private C1.Win.C1Command.C1ContextMenu c1RightClickImageMenu;
        private C1.Win.C1Command.C1CommandLink clShowHideImage;
        private C1.Win.C1Command.C1Command c1ShowHideImage;
        private C1.Win.C1Command.C1CommandLink clMoveImage;
        private C1.Win.C1Command.C1Command c1MoveImage;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkCopySection;
        private C1.Win.C1Command.C1Command c1CommandCopySection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkPasteSection;
        private C1.Win.C1Command.C1Command c1CommandPasteSection;
        private C1.Win.C1Command.C1Command c1CommandInsertPoint;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkInsertPoint;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarRotateObject;
        private C1.Win.C1Command.C1Command c1CommandRotateObject;
        private C1.Win.C1Command.C1Command c1CommandShowHideImages;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowHideImages;
        private C1.Win.C1Command.C1ToolBar c1ToolBarItemPositioning;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkItemMove;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkItemRotate;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkItemSize;
        private C1.Win.C1Command.C1Command c1CommandResizeObject;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowSectionInterior;
        private C1.Win.C1Command.C1Command c1CommandShowSectionInterior;
        private System.Windows.Forms.ImageList imageList;
        private C1.Win.C1Command.C1Command c1CommandRotateVehicle;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkRotateVehicle;
        private C1.Win.C1Command.C1Command c1CommandShowLocationProgressBar;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowLocationProgressBar;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkImageProperty;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkDetachSelected;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomToSection;
        private C1.Win.C1Command.C1Command c1CommandZoomToSelection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomToStation;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkCopyElements;
        private C1.Win.C1Command.C1Command tool6;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkLayoutTool;
        private C1.Win.C1Command.C1Command c1CommandLayoutTool;
        private C1.Win.C1Command.C1CommandMenu c1CommandMenuLayoutTool;
        private C1.Win.C1Command.C1CommandLink c1CommandLink2;
        /// <summary>
        /// The ribbon groups its toggle buttons and plain buttons under a tab and a group. The
        /// toggle buttons keep a pressed state, unlike the plain buttons.
        /// </summary>
        private C1.Win.C1Ribbon.C1Ribbon c1Ribbon1;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTab1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupVisualization;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonShowDirection;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton3DSettings;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonToggleBackground;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonMergeSections;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonAxis;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonLayers;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonManageLayout;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkValidateSection;
        private C1.Win.C1Command.C1Command c1CommandValidateSection;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkShowDistance;
        private C1.Win.C1Command.C1Command c1CommandShowDistance;
        private C1.Win.C1Command.C1Command c1CommandDetachSelected;

        #endregion // Controls

        #region Constructor/Destructor

        /// <summary>
        /// Creates a new DriveDevelopment GUI. This will initialize the various forms
        /// and controls that comprise the main user interface.
        /// </summary>
        public DeveloperGUI()
        {
            // Must run first: later steps in this constructor read designer fields such as
            // c1CommandSelectIntersection and c1CommandRotate2D. Those fields are null until the
            // designer code has created them, so touching them earlier would throw.
            InitializeComponent();

            // 
            // Face dependent buttons etc
            // 
            GraphicFaceProfile = new CGraphicProfile(this);

            // 
            // Load the Display Engine Requested
            // 
            this.EngineType3D = PelviNor.GraphicsLibrary.OpenTK;

            // 
            // Initialize interface manager to link this GUI to its supporting code
            // 
            this.interfaceManager = new DevManager(new SyvoLia.Baseclasses.SceneGraph(), this);

            // The static flag is checked exactly once per instance. With the default of false, the
            // intersection selection command is hidden. Setting the flag to true after this point
            // does not bring the command back on this instance.
            if (ShowIntersectionMode == false)
            {
                // This code hides the command but never shows it again, so it stays hidden for the
                // life of the control.
                this.c1CommandSelectIntersection.Visible = false;
            }

            // Turned on unconditionally for every new instance; a caller that wants it off must
            // change it after construction.
            this.ShowSegmentStates = true;

            // 
            // Toggle Polygon Display i.e. True = Section Color False = Texture Color
            // 
            this.DrawUsingSectionColour = true;

            // The settings repository is read only when the textured-surfaces advanced feature is
            // enabled. When the feature is off, the display flags just set above stay as they are.
            if (PelviNor.AdvancedFeatures.EnableTexturedSurfaces)
            {
                // Runs after ShowSegmentStates and DrawUsingSectionColour have been assigned and
                // before any tool is registered.
                ReadSettingsRepository();
            }

            // 
            // Section : Add Tools 
            // 
            MiningTool.AddTool(new OpenFileTool(true));
            // AddTool is a static entry point, and it receives fresh tool objects on every
            // construction. Building a second DeveloperGUI therefore passes a second set of tools
            // to MiningTool. The tools are added in the order written here, starting with the
            // file-open tool constructed with true.
            MiningTool.AddTool(new RotationTool());
            MiningTool.AddTool(new DrawingModelValidationTool());
            MiningTool.AddTool(new LayeringTool());
            MiningTool.AddTool(new SaveFileTool());
            // The distance, copy-paste and other tools are registered the same way as the others,
            // one new object per call.
            MiningTool.AddTool(new DistanceTool());
            // The last registration; the orbit check below runs only after every tool has been
            // added.
            MiningTool.AddTool(new CopyPasteTool());

            // 
            // Toggle buttons for what is displayed
            // 
            if (RotationTool.ConstrainedOrbit == true)
            {
                // When RotationTool.ConstrainedOrbit is true, the free 2D rotation command is
                // hidden. As with the intersection flag, the static value is read only at
                // construction, and the command is never re-shown here.
                this.c1CommandRotate2D.Visible = false;
            }
        }

        /// <summary> 
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">TRUE als beheerde bronnen verwijderd moeten worden, anders FALSE.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true. On the finalizer path (false),
            // only the base class is called.
            if (disposing)
            {
                // The manager restores its defaults while the designer components still exist,
                // because they are disposed only in the next steps. Because the field is readonly
                // and set in the constructor, it is assigned here for any instance whose
                // constructor completed.
                this.interfaceManager.RestoreDefaults();
                // Guards the case where no components container was ever created, so Dispose does
                // not throw on a null container.
                if (components != null)
                {
                    // Disposing the container releases every component it holds in one call.
                    this.components.Dispose();
                }
            }

            // Always called, whether disposing is true or false, so the base UserControl releases
            // its own resources in both paths.
            base.Dispose(disposing);
        }

        #endregion Constructor/Destructor
    }
}
