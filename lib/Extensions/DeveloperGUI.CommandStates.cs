/*
 * Keeps this control's command bars, ribbon buttons and object list in step with what the scene
 * and its selection contain. It also raises the control's public events from scene notifications
 * and turns toolbar clicks into engine actions. The Show*Commands methods set Enabled from the
 * flags of a SceneGraph. Mark, PopMark and PushMark share two fields: currentState is the active
 * mode marker, and previousState is the one saved for later. PopMark must run before PushMark,
 * because PushMark restores whatever PopMark last stored. The Enable* properties toggle groups of
 * commands through SetCommandVisible and also inform eventManager. Most click handlers just
 * forward to TriggerEvent or eventManager.ActionPerformed.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using System.Security.Permissions;
using System.Collections.Generic;
using RibbonButton = C1.Win.C1Ribbon.RibbonButton;
using SyvoLia.Core.Settings;
using SyvoLia.Baseclasses;
using Animation;
using System.Linq;

#endregion

namespace Extensions
{
    public partial class DeveloperGUI : System.Windows.Forms.UserControl, UserInterface, DualBackgroundControl
    {
        #region Logging
        /// <summary>
        /// Static, so every instance of the control shares the same subscribers; ShowMessage and
        /// CanShowStatusMessage both test this event for null.
        /// </summary>
        public static event StatusDelegate ShowStatusMessage;
        #endregion

        #region Passivity Control

        /// <summary>
        /// Reads the three content flags of the whole drawing. Moving is allowed when any of the
        /// three kinds exists. Example: a drawing with only surroundings enables Move but disables
        /// New, Append, Insert Point and Attach.
        /// </summary>
        public void ShowSectionCommands(SceneGraph drawing)
        {
            bool containsSections = drawing.ContainsSections;
            bool containsSurroundings = drawing.ContainsSurroundings;
            bool containsBlockModels = drawing.ContainsBlockModels;

            c1CommandNewSection.Enabled = containsSections;
            c1CommandAppendSection.Enabled = containsSections;
            c1CommandInsertPoint.Enabled = containsSections;
            c1CommandMoveObject.Enabled = containsSections || containsSurroundings || containsBlockModels;
            c1CommandAttachSelected.Enabled = containsSections; // attach feature is enabled only for selected sections
        }

        /// <summary>
        /// Command executed before displaying the properties of selection
        /// </summary>
        public void ShowSelectionCommands(SceneGraph selection)
        {
            // The flags are tested in a fixed priority: installations, then sections, then
            // surroundings or block models, then vehicles. A mixed selection follows only the
            // first matching branch. For example, installations plus sections takes the
            // installation branch, so Merge stays disabled.
            bool containsInstallations = selection.ContainsInstallations;
            bool containsSections = selection.ContainsSections;
            bool containsSurroundings = selection.ContainsSurroundings;
            bool containsBlockModels = selection.ContainsBlockModels;
            bool containsVehicles = selection.ContainsVehicles;

            if (containsInstallations)
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                // Rotation needs exactly one object in the selection: ObjectCount 1 enables it,
                // and 2 or more disables it.
                c1CommandRotateObject.Enabled = selection.ObjectCount == 1;
                c1ToolBarObject.Enabled = false;
            }
            else if (containsSections)
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                // Merging needs at least two sections. A SectionCount of 1 disables both the
                // command and the ribbon button, and 2 enables them.
                c1CommandMerge.Enabled = selection.SectionCount > 1;
                ribbonButtonMergeSections.Enabled = selection.SectionCount > 1;
                c1CommandRotateObject.Enabled = false;
                c1ToolBarObject.Enabled = false;
            }
            else if (containsSurroundings || containsBlockModels)
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                // Images and block models are counted together. One image plus one block model
                // gives 2, so rotation stays disabled; exactly one of either gives 1 and enables
                // it.
                c1CommandRotateObject.Enabled = selection.GetImages().Count + selection.BlockModelCount == 1;
                c1ToolBarObject.Enabled = false;
            }
            else if (containsVehicles)
            {
                // Only the vehicle branch enables the object toolbar; properties and remove stay
                // off for vehicles.
                c1CommandShowProperties.Enabled = false;
                c1CommandRemove.Enabled = false;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                c1CommandRotateObject.Enabled = selection.GetVehicles().Count == 1;
                c1ToolBarObject.Enabled = true;
            }
            else
            {
                // Reached for a selection with none of the five kinds, such as an empty one, so
                // every selection-dependent command is switched off.
                c1CommandShowProperties.Enabled = false;
                c1CommandRemove.Enabled = false;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                c1CommandRotateObject.Enabled = false;
                c1ToolBarObject.Enabled = false;
            }
        }

        /// <summary>
        /// Maps a state to the Enabled flag of a single command. States without a case here are
        /// ignored without error.
        /// </summary>
        public void EnableCommand(PelviNor.CommandsAndStates command, bool enable)
        {
            switch (command)
            {
                case PelviNor.CommandsAndStates.View: c1CommandRotate3D.Enabled = enable;  break;
                case PelviNor.CommandsAndStates.EditLine: c1CommandDrawLine.Enabled = enable; break;
                case PelviNor.CommandsAndStates.DrawPolylines: c1CommandDrawPolyLine.Enabled = enable; break;
                case PelviNor.CommandsAndStates.Init: c1CommandClear.Enabled = enable; break;
                case PelviNor.CommandsAndStates.Selection: c1CommandSelectionMenu.Enabled = enable; break;
            }
        }

        /// <summary>
        /// Maps a state to the Visible flag of one or more commands. States without a case here
        /// change nothing.
        /// </summary>
        public void SetCommandVisible(PelviNor.CommandsAndStates command, bool visible)
        {
            switch (command)
            {
                case PelviNor.CommandsAndStates.View: 
                    c1CommandRotate3D.Visible = visible;
                    // Showing or hiding the rotate command changes the bottom toolbar's width, so
                    // the toolbar is right-aligned again inside its dock. Example: dock 800 wide
                    // and toolbar 300 wide gives Left = 500.
                    c1ToolBarBottom.Left = c1CommandDockBottom.Width - c1ToolBarBottom.Width;
                    break;
                case PelviNor.CommandsAndStates.MovingObject: c1CommandMoveObject.Visible = visible; break;
                case PelviNor.CommandsAndStates.DrawPolylines: c1CommandDrawPolyLine.Visible = visible; break;
                // Delete and validate are shown or hidden together.
                case PelviNor.CommandsAndStates.DeleteSection: c1CommandRemove.Visible = visible; c1CommandValidateSection.Visible = visible; break;
                case PelviNor.CommandsAndStates.OpenViewProperties: c1CommandLink3DMenu3DProperties.Command.Visible = visible; break;
                case PelviNor.CommandsAndStates.Properties: 
                    c1CommandShowProperties.Visible = visible; 
                    // The Remove link shows a delimiter only when the properties button is hidden
                    // and the property link had one. This keeps the separator in place once the
                    // properties button disappears.
                    c1CommandLinkToolbarRemove.Delimiter = !visible && c1CommandLinkToolbarProperty.Delimiter;
                    break;
                case PelviNor.CommandsAndStates.CreateDrift:
                    c1CommandNewSection.Visible = visible;
                    c1CommandAppendSection.Visible = visible;
                    break;
                case PelviNor.CommandsAndStates.OrientationShow:
                    c1CommandDirection.Visible = visible;
                    ribbonButtonShowDirection.Visible = visible;
                    break;
                case PelviNor.CommandsAndStates.NewStation:
                    c1CommandNewObject.Visible = visible;
                    break;
            }
        }

        /// <summary>
        /// For a ListView the method returns without changing its Enabled state; any other control
        /// gets the given value.
        /// </summary>
        public void ShowControl(Control control, bool enable)
        {
            if (control is ListView list)
            {
                for (int i = 0; i < list.Items.Count; i++)
                {
                }
                return;
            }
            control.Enabled = enable;
        }

        #region Commands that switch the GUI in different states

        /// <summary>
        /// Keeps at most one marked mode. The old marker is cleared first: a command is unchecked,
        /// or a list item is deselected and its background reset to the list's colour. Then the new
        /// one is marked. Passing null only clears.
        /// </summary>
        public void Mark(object userControl)
        {
            if (currentState != null)
            {
                if (currentState is C1Command command) command.Checked = false;
                if (currentState is ListViewItem item)
                {
                    item.Selected = false;
                    item.BackColor = listViewObjects.BackColor;
                }
            }
            currentState = userControl;
            if (currentState != null)
            {
                if (currentState is C1Command command) command.Checked = true;
                // A list item is highlighted through its background colour instead of Selected, so
                // the mark is still visible when the list loses focus.
                if (currentState is ListViewItem item) item.BackColor = SystemColors.Highlight;
            }
        }

        /// <summary>
        /// Toggles a snap command. The two snap commands exclude each other: checking Snap Section
        /// while Snap is on leaves only Snap Section checked. Toggling either one off does not
        /// touch the other.
        /// </summary>
        public void MarkSnap(C1Command userControl)
        {
            userControl.Checked = !userControl.Checked;
            if (userControl == c1CommandSnap) c1CommandSnapSection.Checked = false;
            else if (userControl == c1CommandSnapSection) c1CommandSnap.Checked = false;
        }

        /// <summary>
        /// A null argument means leaving a sub-screen: the saved mark is restored, the tool
        /// commands are unchecked, and the editing commands and object list are enabled again. A
        /// command argument enters that sub-screen and disables them.
        /// </summary>
        public void MarkSubscreen(C1Command userControl)
        {
            if (userControl == null)
            {
                PushMark();
                // Set commands as unmarked
                c1CommandDrawPolyLine.Checked = false;
                c1CommandNewObject.Checked = false;
                c1CommandNewSection.Checked = false;
                c1CommandAppendSection.Checked = false;
                c1CommandLayoutTool.Checked = false;
                c1CommandSetStartpoint.Checked = false;
                c1CommandInsertPoint.Checked = false;
                // Enable commands
                c1CommandSelect.Enabled = true;
                c1CommandSelectionMenu.Enabled = true;
                c1CommandMoveObject.Enabled = true;
                c1CommandDrawPolyLine.Enabled = true;
                c1CommandNewObject.Enabled = true;
                c1CommandNewSection.Enabled = true;
                c1CommandAppendSection.Enabled = true;
                c1CommandInsertPoint.Enabled = true;
                listViewObjects.Enabled = true;
                c1CommandAttachSelected.Enabled = true;
            }
            else
            {   // This should happen only when we need to push back the 'Select' command state
                // PopMark sets currentState to null. Without this check, a second call for an
                // already checked command would overwrite previousState with that null and lose
                // the saved mark.
                if (!userControl.Checked)
                {
                    PopMark();
                    userControl.Checked = true;
                }
                // Disable Commands
                c1CommandSelect.Enabled = false;
                c1CommandSelectionMenu.Enabled = false;
                c1CommandMoveObject.Enabled = false;
                c1CommandDrawPolyLine.Enabled = false;
                c1CommandNewObject.Enabled = false;
                c1CommandNewSection.Enabled = false;
                c1CommandAppendSection.Enabled = false;
                c1CommandInsertPoint.Enabled = false;
                listViewObjects.Enabled = false;

                c1CommandAttachSelected.Enabled = false;
                // Allow this feature because it does not work in the same way as the other states
                c1CommandAttachSelected.Enabled = true;
            }
        }

        /// <summary>
        /// Makes the four selection levels behave like radio buttons. Clicking the level that is
        /// already checked changes nothing. The chosen level's tooltip is copied to Select and to
        /// the selection menu so both describe the active level.
        /// </summary>
        public void MarkSelectionLevel(C1Command userControl)
        {
            if (!userControl.Checked)
            {
                c1CommandSelectFull.Checked = false;
                c1CommandSelectPartial.Checked = false;
                c1CommandSelectKeyPoints.Checked = false;
                c1CommandSelectIntersection.Checked = false;
                userControl.Checked = true;
                c1CommandSelect.ToolTipText = userControl.ToolTipText;
                c1CommandSelectionMenu.ToolTipText = userControl.ToolTipText;
            }
        }

        /// <summary>
        /// Saves the current mark and then clears it. Calling it twice in a row stores null on the
        /// second call and loses the first saved value.
        /// </summary>
        public void PopMark() 
        { 
            previousState = currentState;
            Mark(null);
        }

        /// <summary>
        /// Marks the saved state again; previousState itself is kept. When the saved state is a
        /// list item, its index is also sent as InsertObject, so the drawing's selection matches
        /// the highlighted row.
        /// </summary>
        public void PushMark()
        {
            Mark(previousState);
            if (previousState is ListViewItem item)
            {
                int objectID = item.Index;
                // select or deselect the object within the drawing
                eventManager.ActionPerformed(PelviNor.CommandsAndStates.InsertObject, objectID);
            }
        }

        #endregion

        #region Common status messages
        /// <summary>
        /// Does nothing when no handler is attached to the static event.
        /// </summary>
        public static void ShowMessage(String msg)
        {
            if(ShowStatusMessage != null)
                ShowStatusMessage(msg);
        }
        #endregion

        #endregion

        #region UserInterface members

        public Bitmap GetImageForLocationType(LocationEnum type)
        {
            return ObjectTypeImages.GetImageForLocation(type);
        }

        #region Properties

        /// <summary>
        /// Goes through the static member on ViewPanel, so a change here affects every instance,
        /// not only this control.
        /// </summary>
        public PelviNor.GraphicsLibrary EngineType3D
        {
            get { return PelviNor.ViewPanel.libType; }
            set { PelviNor.ViewPanel.libType = value; }
        }

        public float Translucence
        {
            get { return ModelView.Translucence; }
            set { ModelView.Translucence = value; }
        }

        /// <summary>
        /// Gets and sets the background colour for the frame.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The panel colour follows the frame colour only while the two are equal, so a
                // panel colour set on its own survives. Example: both white, set gray, and the
                // panel turns gray; a blue panel with a white frame stays blue. The test must run
                // before base.BackColor changes.
                if (PanelBackColor == base.BackColor)
                    PanelBackColor = value;
                base.BackColor = value;
                c1ToolBarTop.BackColor = value;
                c1ToolBarBottom.BackColor = value;
            }
        }
        /// <summary>
        /// Gets and sets the background colour for the frame.
        /// </summary>
        public Color PanelBackColor
        {
            get { return extendedPanelObjects.BackColor; }
            set
            {
                // The list gets the same colour; Mark also uses the list's colour to reset the
                // background of an unmarked item.
                extendedPanelObjects.BackColor = value;
                listViewObjects.BackColor = value;
            }
        }
        /// <summary>
        /// Gets/sets the style of the corners of the panels.
        /// </summary>
        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return extendedPanelObjects.CornerStyle; }
            set { extendedPanelObjects.CornerStyle = value; }
        }

        /// <summary>
        /// Disable delete only.
        /// </summary>
        public bool EnableDelete
        {
            // The getter reports only the Remove button's visibility. The setter also tells the
            // event manager, so the delete action follows the button.
            get { return c1CommandRemove.Visible; }
            set 
            {
                SetCommandVisible(PelviNor.CommandsAndStates.DeleteSection, value);
                eventManager.Enable(PelviNor.CommandsAndStates.DeleteSection, value);
            }
        }
        /// <summary>
        /// Enable the drawing of objects where the user is complete control
        /// </summary>
        public bool EnableDrawing
        {
            get { return c1CommandDrawPolyLine.Visible; }
            set 
            {
                SetCommandVisible(PelviNor.CommandsAndStates.DrawPolylines, value);
                eventManager.Enable(PelviNor.CommandsAndStates.DrawPolylines, value);
            }
        }

        /// <summary>
        /// Enable disabling of importing
        /// </summary>
        public bool EnableImport { get { return c1CommandLinkFileMenu.Command.Enabled; } set { c1CommandLinkFileMenu.Command.Enabled = value; } }

        /// <summary>
        /// Enable or disable all object manipulations
        /// </summary>
        public bool EnableObjects
        {
            // Visibility of the object area is the value reported back by the getter.
            get { return GetObjectArea().Visible; }
            set 
            { 
                GetObjectArea().Visible = value;
                GetObjectArea().Enabled = value;
                SetCommandVisible(PelviNor.CommandsAndStates.MovingObject, value);
                SetCommandVisible(PelviNor.CommandsAndStates.MoveStation, value);
                SetCommandVisible(PelviNor.CommandsAndStates.NewStation, value);

                // Swaps the first link of the top toolbar between the selection menu, used with
                // objects, and the plain Select button. The Contains checks make repeated sets
                // with the same value leave the toolbar unchanged instead of inserting duplicates.
                if( value && !c1ToolBarTop.CommandLinks.Contains(c1CommandLinkSelectionMenuTop))
                {
                    c1ToolBarTop.CommandLinks.Remove(c1CommandLinkToolbarSelectTop);
                    c1ToolBarTop.CommandLinks.Insert(0, c1CommandLinkSelectionMenuTop);
                }
                else if(!value && !c1ToolBarTop.CommandLinks.Contains(c1CommandLinkToolbarSelectTop))
                {
                    c1ToolBarTop.CommandLinks.Remove(c1CommandLinkSelectionMenuTop);
                    c1ToolBarTop.CommandLinks.Insert(0, c1CommandLinkToolbarSelectTop);
                }
                // Enable selection menu also depending on object visibility
                TriggerEvent(PelviNor.CommandsAndStates.Selection);
            }
        }

        /// <summary>
        /// Enable property editing
        /// </summary>
        public bool EnableProperty
        {
            // Reads back the Properties button's visibility; the setter also tells the event
            // manager, so the action follows the button.
            get { return c1CommandShowProperties.Visible; }
            set
            {
                SetCommandVisible(PelviNor.CommandsAndStates.Properties, value);
                eventManager.Enable(PelviNor.CommandsAndStates.Properties, value);
            }
        }
        /// <summary>
        /// Enable or disable rounded corners on panels
        /// </summary>
        public bool EnableRoundedCorners
        {
            // Only Rounded reads as true. Setting false always writes Square, so any other style
            // set through PanelCornerStyle also reads as false.
            get { return extendedPanelObjects.CornerStyle == ExtendedPanel.CornerStyle.Rounded; }
            set 
            {
                if (value) extendedPanelObjects.CornerStyle = ExtendedPanel.CornerStyle.Rounded;
                else extendedPanelObjects.CornerStyle = ExtendedPanel.CornerStyle.Square;
            }
        }
        /// <summary>
        /// Enable disabling of sectioning
        /// </summary>
        public bool EnableSectioning 
        {
            get { return c1CommandNewSection.Visible; }
            set { SetCommandVisible(PelviNor.CommandsAndStates.CreateDrift, value); } 
        }

        /// <summary>
        /// Enable developing
        /// </summary>
        public bool EnableDevelopment
        {
            // Returns the stored field, not the visibility of any command.
            get { return enableDevelopment; }
            set
            { 
                enableDevelopment = value; 
                c1CommandOneWay.Visible = value;
                c1CommandTwoWay.Visible = value;
                c1CommandChangeDirection.Visible = value;
                c1CommandSetStartpoint.Visible = value;
                SetCommandVisible(PelviNor.CommandsAndStates.OrientationShow, value);
             }
        }

        /// <summary>
        /// Enable attach feature
        /// </summary>
        public bool EnableAttach
        {
            get { return c1CommandAttachSelected.Visible; }
            set 
            {
                c1CommandAttachSelected.Visible = value;
            }
        }

        /// <summary>
        /// Enable rest of the commands
        /// </summary>
        public bool AllowEdit
        {
            // True only when all seven feature flags are true. The chained setter evaluates from
            // the right, so EnableDelete is applied first and EnableDevelopment last.
            get { return (EnableDevelopment
                && EnableSectioning 
                && EnableProperty 
                && EnableObjects 
                && EnableImport 
                && EnableDrawing 
                && EnableDelete); }
            set 
            { 
                EnableDevelopment = 
                EnableSectioning = 
                EnableProperty = 
                EnableObjects = 
                EnableImport = 
                EnableDrawing = 
                EnableDelete = value;
            }
        }

        #region Items that only the Explorer and Designer enable
        /// <summary>
        /// Enable visible attribute of static structures
        /// </summary>
        public bool VisibleStaticStructures
        {
            // The event manager is told before the checkbox changes. The click handler inverts
            // Checked and goes through this setter.
            get { return c1CommandShowHideImages.Checked; }
            set 
            {
                eventManager.ActionPerformed(PelviNor.CommandsAndStates.ImagesShowHide, value);
                c1CommandShowHideImages.Checked = value;
            }
        }
        /// <summary>
        /// Enable showing of section interior
        /// </summary>
        public bool ShowSectionInterior
        {
            get
            {
                return c1CommandShowSectionInterior.Checked;
            }

            set
            {
                // The view, the event manager and the command's check state are updated in that
                // order, so all three agree afterwards.
                ModelView.ShowSectionInterior = value;
                eventManager.ActionPerformed(PelviNor.CommandsAndStates.ShowSectionInterior, value);
                c1CommandShowSectionInterior.Checked = value;
            }
        }
        /// <summary>
        /// Enable showing of location progress bar
        /// </summary>
        public bool ShowLocationProgressBar
        {
            get
            {
                return c1CommandShowLocationProgressBar.Checked;
            }

            set
            {
                // The progress bar is a view feature; a repaint follows so the change shows at
                // once.
                ModelView.ViewFeature(PelviNor.ViewFeatures.ProgressBar).Visible = value; 
                c1CommandShowLocationProgressBar.Checked = value;
                RepaintAll();
            }
        }
        
        #endregion

        /// <summary>
        /// Both properties ask interfaceManager on every read; nothing is cached here.
        /// </summary>
        public SimOperator Animator { get { return interfaceManager.GetAnimation(); } }

        public PelviNor.ViewCollection ModelView { get { return interfaceManager.ViewArea; } }

        /// <summary>
        /// Write-only. Textures are applied only when the advanced feature flag is on. A reload is
        /// flagged only when the path is non-null and differs from the current file, so applying
        /// the same settings again does not force a reload.
        /// </summary>
        public PelviNor.ModelViewProperties ModelViewSettings
        {
            set 
            {
                PelviNor.ModelViewProperties settings = value;

                if (PelviNor.AdvancedFeatures.EnableTexturedSurfaces)
                {
                    DrawUsingTexture = settings.DrawUsingTexture;
                    if (settings.TextureFilePath != null && settings.TextureFilePath != PelviNor.NeHeTexture.TexFile)
                    {
                        PelviNor.NeHeTexture.TexFile = settings.TextureFilePath;
                        PelviNor.NeHeTexture.LoadRequired = true;
                    }
                }

                // Only the first view in the collection receives the optimization mode; any other
                // views keep theirs.
                if (settings.UsingHardwareAcceleration)
                    ModelView.GetViews()[ 0 ].GLDrawingMethods.Optimized = PelviNor.DrawingPrimitives.Optimization.HardwareAcceleration;
                else
                    ModelView.GetViews()[ 0 ].GLDrawingMethods.Optimized = PelviNor.DrawingPrimitives.Optimization.Software;

                SetViewDisplayPattern(settings.ViewDisplayPattern);

                // The remaining settings are replayed through TriggerEvent so they follow the same
                // path as user commands; the enum settings are passed as ints.
                TriggerEvent(PelviNor.CommandsAndStates.OrientationShow, settings.VisibleDirection);
                TriggerEvent(PelviNor.CommandsAndStates.SetDefaultAppearanceUndeveloped, (int) settings.DesignerDefaultSection);
                TriggerEvent(PelviNor.CommandsAndStates.ProfileSelect, (int) settings.DesignerDevelopedSection);
                TriggerEvent(PelviNor.CommandsAndStates.SetUndevelopedGraphicsForAnimation, (int)settings.AnimationUndevelopedSection);
                TriggerEvent(PelviNor.CommandsAndStates.SetDevelopedGraphicsForAnimation, (int)settings.AnimationDevelopedSection);
            }
        }
        public C1.Win.C1Command.C1ToolBar ToolbarItemPositioning { get { return c1ToolBarItemPositioning; } }
        /// <summary>
        /// Should model drawn using solid surfaces or wireframe and which color
        /// </summary>
        public bool DrawUsingSectionColour
        {
            get
            {
                return ModelView.DrawUsingSectionColour; 
            }
            set 
            {
                ModelView.DrawUsingSectionColour = value;
            }
        }
        /// <summary>
        /// Should the segment states view be used and not the section colour
        /// </summary>
        public bool ShowSegmentStates
        {
            get { return ModelView.ShowSegmentStates; }
            set
            {
                // The scene is flagged for a visual change only when the value really changes, so
                // setting the same value again causes no redraw request.
                if (value != ModelView.ShowSegmentStates)
                {
                    ModelView.ShowSegmentStates = value;
                    ModelContent.VisualChange = true;
                }
            }
        }
        /// <summary>
        /// Should model drawn using texture image
        /// </summary>
        public bool DrawUsingTexture
        {
            get
            {
                return ModelView.DrawUsingTexture; 
            }
            set
            {
                ModelView.DrawUsingTexture = value;
            }
        }
        /// <summary>
        /// Gets/Sets the background colour for the frame.
        /// </summary>
        public Color FrameBackColor
        {
            // While the field is Color.Empty, the frame follows BackColor. Setting Color.Empty
            // restores that behaviour.
            get { return frameBackground == Color.Empty ? BackColor : frameBackground; }
            set { frameBackground = value; }
        }
        /// <summary>
        /// Gets and sets the 3D map.
        /// </summary>
        public SceneGraph ModelContent
        {
            get { return interfaceManager.GetScene(); }
            // Replaces the scene through the interface manager, always passing true.
            set { interfaceManager.SetGraph(value, true); }
        }

        public bool Dirty
        {
            get
            {
                // Both accessors delegate to the ContentChanged overloads of the current scene.
                return ModelContent.ContentChanged();
            }
            set
            {
                ModelContent.ContentChanged(value);
            }
        }

        public string RegistryRoot
        {
            get { return interfaceManager.RegistryRoot; }
            set { interfaceManager.RegistryRoot = value; }
        }

        /// <summary>
        /// True when at least one handler is attached to the static status event.
        /// </summary>
        public static bool CanShowStatusMessage { get { return ShowStatusMessage != null; } }
        #endregion

        #region Notification of events

        // Executes when the model changes
        public event NotifyDelegate ModelContentChanged;

        // Sections events
        public event NotifyDelegate SectionAdded;
        public event NotifyDelegate SectionRemoved;
        public event NotifyDelegate SectionModified;
        public event NotifyDelegate SectionSelected;
        public event NotifyDelegate SectionUnselected;

        //Object events
        public event NotifyDelegate ObjectAdded;
        public event NotifyDelegate ObjectRemoved;
        public event NotifyDelegate ObjectModified;
        public event NotifyDelegate ObjectSelected;
        public event NotifyDelegate ObjectUnselected;

        // Vehicle events
        public event NotifyDelegate VehicleSelected;
        public event NotifyDelegate VehicleUnselected;

        // Selection events
        public event NotifyDelegate Cleared;
        public event NotifyDelegate SelectionCleared;

        // Executes when a selection of the model is sent to show the properties
        public event DisplayDelegate ShowModelProperties;

        public event VisibleFilterDelegate SectionVisible;

        /// <summary>
        /// Event that is issued when a project file has been imported from another external format 
        /// </summary>
        public event LayoutImportedFromExternalSourceDelegate LayoutImportedFromExternalSourceEvent;

        /// <summary>
        /// Event that is issued when logging must be written
        /// </summary>
        public event LogDelegate LogEvent;

        public event BeforeContextMenuPopupDelegate BeforeContextMenuPopupEvent;

        // Notification of events that have been performed in the model
        public void NotifyModelEvents(SceneEvent action)
        {   // Notify the subscribers
            // Routes by scope, then by action. Sections and installations map Add, Remove and
            // Modify to their events, and other action types are dropped. Selection raises Cleared
            // only on Refresh. Other scopes, such as vehicles, raise nothing here. The ?. calls
            // make missing subscribers harmless.
            switch (action.SubjectScope)
            {
                case SceneEvent.EventSet.Sections:                    
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Add: SectionAdded?.Invoke(action); break;
                        case SceneEvent.EventType.Remove: SectionRemoved?.Invoke(action); break;
                        case SceneEvent.EventType.Modify: SectionModified?.Invoke(action); break;
                    }
                    break;
                case SceneEvent.EventSet.Installations:
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Add: ObjectAdded?.Invoke(action); break;
                        case SceneEvent.EventType.Remove: ObjectRemoved?.Invoke(action); break;
                        case SceneEvent.EventType.Modify: ObjectModified?.Invoke(action); break;
                    }
                    break;
                case SceneEvent.EventSet.ModelContent: ModelContentChanged?.Invoke(action); break;
                case SceneEvent.EventSet.Selection:
                    if (action.ActionPerformed == SceneEvent.EventType.Refresh)
                        Cleared?.Invoke(action);
                    break;
            }
        }

        // Notification of event that have been performed in the selection
        public void NotifySelectionEvents(SceneEvent action)
        {
            // Add maps to Selected and Remove to Unselected for sections, installations and
            // vehicles; Modify raises nothing. Selection raises SelectionCleared only on Refresh,
            // and the ModelContent scope is ignored here.
            switch (action.SubjectScope)
            {
                case SceneEvent.EventSet.Sections:
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Add: SectionSelected?.Invoke(action); break;
                        case SceneEvent.EventType.Remove: SectionUnselected?.Invoke(action); break;
                    }
                    break;
                case SceneEvent.EventSet.Installations:
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Add: ObjectSelected?.Invoke(action); break;
                        case SceneEvent.EventType.Remove: ObjectUnselected?.Invoke(action); break;
                    }
                    break;

                case SceneEvent.EventSet.Vehicles:
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Add: VehicleSelected?.Invoke(action); break;
                        case SceneEvent.EventType.Remove: VehicleUnselected?.Invoke(action); break;
                    }
                    break;
                case SceneEvent.EventSet.Selection:
                    if (action.ActionPerformed == SceneEvent.EventType.Refresh)
                        SelectionCleared?.Invoke(action);
                    break;
            }

        }

        //Notify that the properties of the selection need to be shown
        public void ShowProperties(SceneEvent.EventSet scope, List<Section> selection) 
        {
            // Passes the scope and section list on unchanged to the handlers; nothing is raised
            // without a subscriber.
            ShowModelProperties?.Invoke(scope, selection);
        }

        #endregion

        #region command processing
        private void C1CommandZoomAll_Click(object sender, ClickEventArgs e)
        {
            // Reacts only when the click came through the clZoomAll link; clicks from other links
            // to the same command are ignored.
            if (e.CallerLink == clZoomAll) TriggerEvent(PelviNor.CommandsAndStates.ZoomAll);
        }

        private void C1CommandScale_Click(object sender, ClickEventArgs e)
        {
            // Reuses an open vehicle position window if there is one; otherwise a popup is created
            // first. In both cases the scale field gets focus.
            if (interfaceManager.VehiclePositionGUI == null)
            {
                var vehiclePosition = PopupVehiclePosition();
                vehiclePosition.FocusOnScale();
            }
            else interfaceManager.VehiclePositionGUI.FocusOnScale();
        }
        
        private void C1CommandObjectRotate_Click(object sender, ClickEventArgs e)
        {

        }

        private void C1CommandObjectZero_Click(object sender, ClickEventArgs e)
        {
            // Same reuse-or-create pattern as the scale command, but focusing the displacement
            // field.
            if (interfaceManager.VehiclePositionGUI == null)
            {
                var vehiclePosition = PopupVehiclePosition();
                vehiclePosition.FocusOnDisplacement();
            }
            else interfaceManager.VehiclePositionGUI.FocusOnDisplacement();
        }


        public delegate void ShowIntersectionPropertyDelegate(Vertex vertex);
        public event ShowIntersectionPropertyDelegate IntersectionChanged;

        public delegate Boolean GetIntersectionPropertyDelegate(Guid vertexID);
        public event GetIntersectionPropertyDelegate GetIntersection;

        private void C1IntersectionProperties_Click(object sender, ClickEventArgs e)
        {
            // Each stored ID is looked up in the scene graph and the first element that is a
            // Vertex is passed on. When none matches, handlers receive null.
            IntersectionChanged?.Invoke(currentIntersection.Select(id => ModelContent.GetGraph().FindElement(id)).OfType<Vertex>().FirstOrDefault());
        }

        public bool CheckIntersection(Guid vertexID)
        {
            // Returns false when no handler is attached. With several handlers, the result is that
            // of the last one invoked, as for any multicast delegate.
            return GetIntersection != null && GetIntersection(vertexID);
        }

        private VehiclePositionControl PopupVehiclePosition()
        {
            // The control is bound to the first vehicle of the current selection. Its Closed
            // handler is attached to the popup so the control is told when the window closes.
            VehiclePositionControl vehiclePosition = new VehiclePositionControl();
            vehiclePosition.Init(ModelContent.GetSelection().GetVehicleAt(0), interfaceManager);
            Form vehiclePositionPopup = CreateSubForm( vehiclePosition, "Vehicle position", false, false, null );
            vehiclePositionPopup.Closed += vehiclePosition.Closed;
            return vehiclePosition;
        }

        private void ReadSettingsRepository()
        {
            // A null result means the key is not stored, so the current value is kept. Reading a
            // texture file also flags a reload so the new image is used.
            object setting = SettingsRepository.Read(PelviNor.SettingseyNames.GraphicSettings, "TextureApplied", null);
            if (setting != null)
                DrawUsingTexture = Convert.ToBoolean(setting);

            setting = SettingsRepository.Read(PelviNor.SettingseyNames.GraphicSettings, "TextureFile", null);
            if (setting != null)
            {
                PelviNor.NeHeTexture.TexFile = Convert.ToString(setting);
                PelviNor.NeHeTexture.LoadRequired = true;
            }
        }

        private void C1ShowHideImage_Click(object sender, ClickEventArgs e)
        {
            SceneGraph selection = ModelContent.GetSelection();
            // Each selected image is hidden both by the user flag and by plain visibility. The
            // selection is then cleared so hidden images do not stay selected, and the view is
            // repainted.
            List<MovingObject> images = selection.GetImages().Cast<MovingObject>().ToList();
            // Hide images in the selection
            for (int i = 0; i < images.Count; i++)
            {
                images[i].VisibleByUser = false;
                images[i].Visible = false;
            }
            selection.Clear();
            RepaintAll();
        }

        private void C1MoveImage_Click(object sender, ClickEventArgs e)
        {
        }

        private void C1CommandInsertPoint_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(PelviNor.CommandsAndStates.InsertPoint);
        }

        private void C1CommandPasteSection_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(PelviNor.CommandsAndStates.PasteSection);
        }

        private void C1CommandCopySection_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(PelviNor.CommandsAndStates.CopySection);
        }

        private void C1CommandShowHideIntersections_Click(object sender, ClickEventArgs e)
        {
            // Copies the command's current check state into the static flag on ViewPanel, which
            // every view shares, and repaints.
            PelviNor.ViewPanel.ShowIntersections = c1CommandShowHideIntersections.Checked;
            RepaintAll();
        }

        private void CShowHideObjects_Click(object sender, ClickEventArgs e)
        {
            // Repaints only when the interface manager reports that something changed.
            bool show = clShowHideObjects.Command.Checked;
            if (interfaceManager.ShowHideObjects(show))
                RepaintAll();
        }

        private void C1CommandShowHideImages_Click(object sender, ClickEventArgs e)
        {
            // These three handlers invert the check state through the matching property, so the
            // view and the event manager are updated too.
            VisibleStaticStructures = !c1CommandShowHideImages.Checked;
        }

        private void C1CommandShowSectionInterior_Click(object sender, ClickEventArgs e)
        {
            ShowSectionInterior = !c1CommandShowSectionInterior.Checked;
        }

        private void C1CommandShowLocationProgressBar_Click(object sender, ClickEventArgs e)
        {
            ShowLocationProgressBar = !c1CommandShowLocationProgressBar.Checked;
        }

        private void C1CommandShowBottom_Click(object sender, ClickEventArgs e)
        {
            // Bottom and Perspective go through SetProjection with the projection as an int; the
            // other directions use their own states with a null argument.
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.SetProjection, (int)PelviNor.Projection.Bottom);
        }

        private void C1CommandShowRight_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.Right, null);
        }

        private void C1CommandShowBack_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.Rear, null);
        }

        private void C1CommandShowPersp_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.SetProjection, (int)PelviNor.Projection.Perspective);
        }

        private void C1CommandShowTop_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.Top, null);
        }

        private void C1CommandShowLeft_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.Left, null);
        }

        private void C1CommandShowFront_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(PelviNor.CommandsAndStates.Front, null);
        }

        private void ListViewObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection sends InsertObject with -1. Selecting an item sends nothing from
            // here.
            if (listViewObjects.SelectedItems.Count == 0)
            {
                TriggerEvent(PelviNor.CommandsAndStates.InsertObject, -1);
            }
        }

        private void ListViewObjects_LostFocus(object sender, EventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Exceptions thrown while painting are reported through LogEvent as errors instead
                // of being passed on. With no subscriber they are discarded.
                base.OnPaint(e);
            }
            catch (Exception exc)
            {
                LogEvent?.Invoke(EventLogEntryType.Error, null, exc);
            }
        }
        #endregion

        #endregion
    }
}
