/*
 * Translates clicks on the C1 commands, ribbon buttons and object list of the developer GUI into
 * TriggerEvent calls, each naming a CommandsAndStates value and sometimes a check state or an item
 * index. InitializeComponent wires each handler to its command, and several commands reach the
 * same event from both a menu or toolbar entry and a ribbon button. The handlers read the Checked
 * or Pressed state of the controls to choose the argument, so the order of reading, triggering and
 * setting checks matters. The selection handlers share the selectingAny flag, and SelectionLevel
 * feeds into SelectAny. SubForm_Load sizes and centres dialog forms over their owner.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
    public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
    {
        #region Types

        /// <summary>
        /// The layouts of the GUI: editing (Planner, Designer), the views alone (Fullscreen) and
        /// the replay of a simulation (SchedulingMode).
        /// </summary>
        public enum DisplayLayoutMode
        {
            Planner,
            Designer,
            Fullscreen,
            SchedulingMode
        }

        /// <summary>
        /// What was selected when a context menu pops up.
        /// </summary>
        public enum ContextMenuTypeEnum
        {
            SectionSelected,
            ObjectSelected,
            NoneSelected
        }

        public delegate void StatusDelegate(string message);
        public delegate void DisplayDelegate(SceneEvent.EventSet scope, List<Section> selection);
        public delegate void NotifyDelegate(SceneEvent action);
        public delegate void LogDelegate(EventLogEntryType type, string message, Exception exception);
        public delegate void BeforeContextMenuPopupDelegate(C1ContextMenu menu, ContextMenuTypeEnum type);
        public delegate bool VisibleFilterDelegate(Section section);
        public delegate void LayoutImportedFromExternalSourceDelegate(string fileName);

        #endregion

        #region Sub forms

        /// <summary>
        /// Handles a sub form's Load; the sender must be a Form, since the cast throws otherwise.
        /// Freezing the minimum size at the loaded size lets the user enlarge the form but not
        /// shrink it below its designed size.
        /// </summary>
        private void SubForm_Load(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            form.MinimumSize = form.Size;
            // Forms without an owner keep their default start position.
            if (form.Owner != null)
            {
                Rectangle owner = form.Owner.Bounds;
                form.StartPosition = FormStartPosition.Manual;
                // Centres the form on the owner, e.g. owner Left 100 and Width 800 with a form 400
                // wide gives x = 100 + (800 - 400) / 2 = 300; a form wider than its owner gets a
                // negative offset and extends past the owner's left edge.
                form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2,
                                          owner.Top + (owner.Height - form.Height) / 2);
            }
        }

        #endregion

        #region File

        /// <summary>
        /// Wired to c1CommandImport, which InitializeComponent creates hidden, so this is only
        /// reachable once that command is made visible.
        /// </summary>
        private void OpenFile(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenFile);
        }

        private void UpdateFile(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.UpdateFile);
        }

        /// <summary>
        /// The "Clear drawing" command resets by raising Init rather than a dedicated clear event.
        /// </summary>
        private void ClearDrawing(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.Init);
        }

        #endregion

        #region Selection

        /// <summary>
        /// Guards SelectAny against re-entry: c1CommandSelectionMenu has both Click and
        /// CheckedChanged wired to SelectAny, so a selection event that changes the menu's check
        /// state would call it again while it is still running.
        /// </summary>
        private bool selectingAny = false;

        /// <summary>
        /// Raises AreaSelect, the same event that SelectAny raises for the "Lines/Points" level.
        /// </summary>
        private void SelectLine(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.AreaSelect);
        }

        private void SelectSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SelectSection);
        }

        private void SelectObject(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectSelect);
        }

        /// <summary>
        /// Select at the level that the selection menu has checked. The menu's check mark set by
        /// Mark (no link) only shows the state: the listener is already selecting.
        /// </summary>
        private void SelectAny(object sender, ClickEventArgs e)
        {
            // A call from the selection menu that carries a CallerLink came from a real click on a
            // toolbar link, so it goes on; the same menu without a link only reflects state and is
            // ignored.
            if (selectingAny || (sender == c1CommandSelectionMenu && e.CallerLink == null))
                return;
            selectingAny = true;
            // The levels are tested in a fixed order, so if more than one is checked, the first
            // wins: Segments, then Lines/Points, then Intersections. The "Sections/Objects" level,
            // or no check at all, falls through to PolygonSelect.
            if (c1CommandSelectPartial.Checked) TriggerEvent(CommandsAndStates.PartialSelect);
            else if (c1CommandSelectKeyPoints.Checked) TriggerEvent(CommandsAndStates.AreaSelect);
            else if (c1CommandSelectIntersection.Checked) TriggerEvent(CommandsAndStates.InterSelection);
            else TriggerEvent(CommandsAndStates.PolygonSelect);
            selectingAny = false;
        }

        /// <summary>
        /// Shared by all four level commands in the selection menu. The level is marked first
        /// because SelectAny decides by the Checked flags. c1CommandSelect is passed as sender so
        /// that the selection-menu guard in SelectAny does not drop the call.
        /// </summary>
        private void SelectionLevel(object sender, ClickEventArgs e)
        {
            MarkSelectionLevel((C1Command)sender);
            SelectAny(c1CommandSelect, e);
        }

        private void AllSectionsSelect(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SelectAll);
        }

        private void SelectionRegionSensitivity(object sender, ClickEventArgs e)
        {
            // c1CommandSelectionRegion has no CheckAutoToggle, so Checked still holds the old
            // state and its negation is the state being requested.
            TriggerEvent(CommandsAndStates.ImageSensitivity, !c1CommandSelectionRegion.Checked);
        }

        private void MousePressed(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null when the press misses every item, and then nothing is marked
            // or inserted. The item's position in the list is what InsertObject receives.
            ListViewItem item = listViewObjects.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                Mark(item);
                TriggerEvent(CommandsAndStates.InsertObject, item.Index);
            }
        }

        #endregion

        #region View

        private void ZoomDiscrete(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.Zoom);
        }

        private void ZoomContinuous(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomContinuous);
        }

        private void ZoomFrame(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomFrame);
        }

        private void C1CommandZoomToSelection_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomSelect);
        }

        private void RotateHorisontal(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.View);
        }

        private void RotateVertical(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ViewRotation);
        }

        private void Translate(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.TranslateView);
        }

        private void LookAt(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetLookAtPoint);
        }

        private void SetRotCenter(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetRotateCenter);
        }

        private void Snap(object sender, ClickEventArgs e)
        {
            // The new snap state is the negation of the current check. The event is raised before
            // the check is updated.
            bool snap = !c1CommandSnap.Checked;
            TriggerEvent(CommandsAndStates.MoveMouse, snap);
            c1CommandSnap.Checked = snap;
            // Point snapping and section snapping exclude each other: the other command's check is
            // cleared without raising its event.
            c1CommandSnapSection.Checked = false;
        }

        private void SnapSection(object sender, ClickEventArgs e)
        {
            bool snap = !c1CommandSnapSection.Checked;
            TriggerEvent(CommandsAndStates.MoveMouseAttach, snap);
            c1CommandSnapSection.Checked = snap;
            c1CommandSnap.Checked = false;
        }

        private void C1CommandAxis_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowAxis);
        }

        /// <summary>
        /// The ribbon button uses the plain EventHandler signature, so it needs its own handler for
        /// the same event as C1CommandAxis_Click.
        /// </summary>
        private void RibbonButtonAxis_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowAxis);
        }

        private void C1CommandDirection_Click(object sender, ClickEventArgs e)
        {
            // Checked is passed without negation because c1CommandDirection is set to
            // CheckAutoToggle. c1CommandSelectionRegion and c1CommandVisible have no auto-toggle
            // and are negated instead.
            TriggerEvent(CommandsAndStates.OrientationShow, c1CommandDirection.Checked);
            ShowDirection(c1CommandDirection.Checked);
        }

        private void ShowDirection_Click(object sender, EventArgs e)
        {
            // The ribbon toggle's Pressed state plays the same role as the menu command's Checked
            // state. The two are not synchronised here.
            TriggerEvent(CommandsAndStates.OrientationShow, ribbonButtonShowDirection.Pressed);
            ShowDirection(ribbonButtonShowDirection.Pressed);
        }

        private void ToggleBackground(object sender, ClickEventArgs e)
        {
            // c1CommandBackground also auto-toggles, so Checked is passed as is.
            TriggerEvent(CommandsAndStates.ColourBackground, c1CommandBackground.Checked);
        }

        private void ToggleBackground_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.ColourBackground, ribbonButtonToggleBackground.Pressed);
        }

        #endregion

        #region Settings

        private void GridProperty(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenGrid);
        }

        private void ViewLayout(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenViewLayout);
        }

        private void SectionGraphics(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetDisplaySurface);
        }

        private void C1Command3DProperties_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenViewProperties);
        }

        /// <summary>
        /// Ribbon entry point for the same event as C1Command3DProperties_Click.
        /// </summary>
        private void Settings3D_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenViewProperties);
        }

        #endregion

        #region Drawing

        private void BeginNewSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.CreateDrift);
        }

        private void BeginAppendSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.AppendClear);
        }

        private void DrawLine(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.EditLine);
        }

        private void DrawPolyLine(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.VerifyPolyline);
        }

        private void NewObject(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.NewStation);
        }

        private void DrawingTools(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.OpenDrawingTools);
        }

        private void C1CommandLayoutTool_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.DrawingValidation);
        }

        private void RibbonButtonManageLayout_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.DrawingValidation);
        }

        private void C1CommandLayers_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowLayers);
        }

        private void Layers_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowLayers);
        }

        private void C1CommandShowDistance_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowDistance);
        }

        #endregion

        #region Selected items

        private void ShowProperty(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.Properties);
        }

        private void Delete(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.DeleteSection);
        }

        /// <summary>
        /// Wired to "One-way development"; DirectionUnlock below is wired to "Two-way development".
        /// </summary>
        private void DirectionLock(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.DevelopSection);
        }

        private void DirectionUnlock(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.UndevelopSection);
        }

        private void DirectionChange(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ChangeDirection);
        }

        private void StartPoint(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetStartpoint);
        }

        private void C1CommandVisible_Click(object sender, ClickEventArgs e)
        {
            // Negated for the same reason as in SelectionRegionSensitivity: c1CommandVisible does
            // not auto-toggle.
            TriggerEvent(CommandsAndStates.ImageVisible, !c1CommandVisible.Checked);
        }

        private void C1CommandVisibleAll_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ShowAll);
        }

        private void C1CommandValidateSection_Click(object sender, ClickEventArgs e)
        {
            // The single-section "Re-calculate subdivision" entry passes false, while
            // C1CommandValidateSections below uses the overload without the flag.
            TriggerEvent(CommandsAndStates.ValidateSections, false);
        }

        private void C1CommandValidateSections_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ValidateSections);
        }

        private void C1CommandMerge_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.MergeSections);
        }

        private void RibbonButtonMergeSections_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.MergeSections);
        }

        private void SetAsLayer(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetAsLayer);
        }

        private void SetAsSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetAsSection);
        }

        /// <summary>
        /// Wired to the section context menu's "Set as new section"; SetAsSection above serves the
        /// element menu's entry with the same text.
        /// </summary>
        private void SetAsSection2(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetAsSection2);
        }

        private void C1CommandAttachSelected_Click(object sender, ClickEventArgs e)
        {
            // Unlike the other handlers, Attach does not raise an event; it switches the interface
            // manager's display mode instead.
            interfaceManager.SetDisplayMode(DevManager.Display.OpenAttach);
        }

        private void C1CommandDetachSelected_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.DetachSelected);
        }

        private void C1CommandMoveObject_Click(object sender, ClickEventArgs e)
        {
            SceneGraph selection = ModelContent.GetSelection();
            // Chooses the move mode from the selection in priority order, e.g. a selection holding
            // both installations and sections moves as stations. A selection with none of the
            // three kinds does nothing.
            if (selection.ContainsInstallations) TriggerEvent(CommandsAndStates.MoveStation);
            else if (selection.ContainsSurroundings) TriggerEvent(CommandsAndStates.MoveImage);
            else if (selection.ContainsSections) TriggerEvent(CommandsAndStates.MoveSection);
        }

        private void C1CommandRotateObject_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.RotateObject);
        }

        /// <summary>
        /// The vehicle toolbar's rotate command raises the same RotateObject event as the general
        /// rotate command.
        /// </summary>
        private void C1CommandRotateVehicle_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.RotateObject);
        }

        #endregion
    }
}
