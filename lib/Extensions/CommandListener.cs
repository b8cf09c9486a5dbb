/*
 * Turns menu commands, toolbar clicks, mouse events and key presses from the view panels into
 * calls on a command handler, a development handler, a simulator and the display, all driven by
 * one state machine held in `state`. Three ActionPerformed overloads dispatch by command: one
 * plain, one carrying an integer selection and one carrying an accept flag; most paths end by
 * telling the display which command ran. The mouse handlers switch on `state`, usually moving from
 * an idle mode to an active one on press, following the pointer on move, and going back on release
 * or right-click. Modal commands save the prior state in returnState so that finishing them
 * restores it, and record resumeState so that ResumeCommand or a middle-button view drag can
 * re-enter them. MouseMoved and MouseReleased read currentView without setting it, so a
 * MousePressed must have made a view current first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using PelviNor;
using SyvoLia.Graphics.Base;
using SyvoLia.Baseclasses;
using SyvoLia.Core.Settings;
using DriveDevelopment;

namespace Extensions {
	/// <summary>
	/// Acts as mouse, key and action listener at once; the `command` passed to the constructor is
	/// what the plain ActionPerformed and ButtonPressed dispatch, while every other command arrives
	/// through the overloads or from the mouse and key handlers.
	/// </summary>
	public class CommandListener : MouseListener, KeyListener, ActionListener {

		#region Constants

		/// <summary>
		/// Index of the horizontal component in the two-element positions returned by
		/// GetWinPosition and kept in mousePos.
		/// </summary>
		public const int X = 0;
		/// <summary>
		/// Index of the vertical component in the same two-element position arrays.
		/// </summary>
		public const int Y = 1;

		/// <summary>
		/// Zoom step passed to ZoomBy for one discrete click; the integer ActionPerformed
		/// multiplies it by the selected value, so Zoom with 1 passes 0.1f and Zoom with -1 passes
		/// -0.1f.
		/// </summary>
		public const float ZoomDiscreteIncrements = 0.1f;

		// command labels for use with log, hints, etc

		public static String[] CommandLabels = new String[] {
			"Define section",
			"Draw lines",
			"Show axis",
			"Show grid",
			"Select section",
			"As new section",
			"Select point or line",
			"Area select",
			"Snap to line",
			"Open file",
			"Reset",
			"Disjoint lines",
			"Number of lines",
			"Number of points",
			"Shortest path",
			"Fill to boundary",
			"Show breakpoints",
			"Delete",
			"Rotate horisontal axis",
			"Translate",
			"Select drift",
			"Show small axis",
			"Append to section",
			"Rename section",
			"Remove section",
			"Show centreline",
			"Show floor",
			"Exit",
			"Fullscreen",
			"Show information",
			"Show unsectioned",
			"Set display surface",
			"Define new intersection",
			"Draw polyline",
			"Draw closed polyline",
			"Discrete zoom in/out",
			"Animate development",
			"Animate transport",
			"Pause/resume animation",
			"Open object file",
			"Select object",
			"Insert an object",
			"Resize object",
			"Remove object",
			"Do layout",
			"Simplified layout",
			"Reset layout",
			"Set simulation speed",
			"Set display interval",
			"Load simulation test layout",
			"Set availability",
			"Set speed limit",
			"Rename object",
			"Set view graphics",
			"Serialise graph",
			"Rotate vertical axis",
			"Continuous zoom in/out",
			"Zoom by frame",
			"Toggle display mode",
			"Load sample graph",
			"Show properties",
			"Show development direction",
			"Fill to end of line",
			"Route select",
			"Route unselect",
			"Route create",
			"New section",
			"Select section to append",
			"Cancel section",
			"Accept section",
			"Set view projection",
			"Print current layout",
			"Close window",
			"Accept current selection",
			"Select section/object",
			"One-way development",
			"Two-way development",
			"Change direction",
			"Set startpoint",
			"Cancel startpoint",
			"Accept startpoint",
			"Select startpoint",
			"Print current selection",
			"Peek at a file",
			"Update from file",
			"Open file from list",
			"Cancel display surface",
			"Set developed surface",
			"Set undeveloped surface",
			"Resume command",
			"Snap to section",
			"View layout",
			"Accept view layout",
			"Cancel view layout",
			"Open grid properties",
			"Close grid properties",
			"Select grid plane",
			"Unselect grid plane",
			"White background",
			"Open 3D view properties",
			"Close 3D view properties",
			"Move object",
			"Set designer surface",
			"Section completed",
			"Open file completed",
			"Enable/disable lighting",
			"Show/hide normals",
			"Using alternate path list",
			"Line coordinates modified",
			"Line completed",
			"Close line properties",
			"Polyline completed",
			"Centre on point",
			"Cancel current command",
			"Open manual attachment",
			"Close manual attachment",
			"Select drawing fragment",
			"Update the user interface",
			"Remove sharp angles",
			"Move object or section",
			"Move section",
			"Done inserting object",
			"Select all sections",
			"All sections visible",
			"Select selection level",
			"Select partial section",
			"Select drawing gaps",
			"Open drawing tools",
			"Close drawing tools",
			"Validate drawing content",
			"Open image file",
			"Move image object",
			"Move point or line",
			"Done moving point or line",
			"Merge sections",
			"Startpoint done",
			"Add layer",
			"Clear layer",
			"Merge layers",
			"Select layer",
			"Open/close layer window",
			"Promote to layer",
			"Promote to section",
			"Show/hide sections and objects",
			"Select area sensitivity",
			"Save file",
			"Verify polyline",
			"Look at",
			"Zoom all",
			"Set rotattion center",
			"End insert station",
			"Show front",
			"Show front",
			"Show front",
			"Show front",
			"Show front",
			"Show front",
			"Show front",
			"Set new section"
		};
		
		#endregion

		#region Instance variables

		/// <summary>
		/// The command this listener instance stands for, fixed at construction and run by the
		/// plain ActionPerformed and by ButtonPressed.
		/// </summary>
		private readonly CommandsAndStates command;
		/// <summary>
		/// Current mode of the listener; the mouse handlers and parts of the key handling switch on
		/// it, and it starts at NoSelection.
		/// </summary>
		private CommandsAndStates state = CommandsAndStates.NoSelection;
		/// <summary>
		/// State to go back to when a modal command ends; set on entry by CreateDrift, AppendClear,
		/// SetStartpoint, EditLine, NewStation, InsertPoint and the polyline commands, and read by
		/// CloseLine, EndSection, StartpointDone, NewStationCompleted and the accept-flag
		/// InsertPointDone.
		/// </summary>
		private CommandsAndStates returnState;
		/// <summary>
		/// State that ResumeCommand restores; MouseReleased also compares it with restoredState to
		/// decide whether a middle-button view drag ends through ResumeCommand.
		/// </summary>
		private CommandsAndStates resumeState;
		/// <summary>
		/// Panel that received the last mouse press, set only through SetCurrent; it stays null
		/// until the first press.
		/// </summary>
		private ViewPanel currentView;

		/// <summary>
		/// Five disable flags read by IsDisabled: index 0 is View, 1 DeleteSection, 2 both polyline
		/// commands, 3 the area, simple and polygon selections, 4 Properties. Index 3 is driven by
		/// the private Enable for the extruding instruction set, the others by the public Enable.
		/// </summary>
		private readonly bool[] disabledCommands = new bool[5];
		/// <summary>
		/// Set by MoveMouse and MoveMouseAttach; while false, UpdateSnapMarker does nothing and
		/// MouseExited skips ending the snap.
		/// </summary>
		private bool trackMovement = false;
		/// <summary>
		/// True while Shift is held during a middle-button translate, so that repeated key-down
		/// events push the view matrix only once; cleared on Shift release.
		/// </summary>
		private bool shiftPressed = false;

		private readonly IViewListener display;
		private readonly CommandHandler handler;
		private readonly DevHandler developer;
		private readonly SimOperator simulator;

		/// <summary>
		/// State saved when the middle button is pressed, so that releasing the middle button after
		/// a view drag can return to it.
		/// </summary>
		private CommandsAndStates restoredState = CommandsAndStates.NoSelection;
		/// <summary>
		/// Developed profile last chosen through ProfileSelect; EndSection and NewStationCompleted
		/// reapply it, replacing the circular default that section and station commands set on
		/// entry.
		/// </summary>
		private SectionProfileEnum restoredProfile;
		/// <summary>
		/// Startpoint profile last chosen through SetDefaultAppearanceStartpoint.
		/// </summary>
		private SectionProfileEnum restoredProfile2;
		
		/// <summary>
		/// Selects which shortcut table KeyPressed uses before its shared key switch; SetActiveKeys
		/// sets it, Shift+X arms the SHIFT set, and the next non-Shift key under SHIFT puts it back
		/// to STANDARD.
		/// </summary>
		private CommandKeySet activeKeys;
		/// <summary>
		/// Window position of the last mouse press (also written when a move starts in a fixed
		/// projection); HasMoved compares against it and MoveSection and MoveImage start from it.
		/// </summary>
		private int[] mousePos = new int[2];
		
		#endregion

		#region Construction

		/// <summary>
		/// Only stores the collaborators; state starts at NoSelection and currentView stays null
		/// until a mouse press calls SetCurrent.
		/// </summary>
		public CommandListener(CommandsAndStates command, CommandHandler handler, DevHandler developer, IViewListener display, SimOperator simulator) {
			this.command = command;
			this.handler = handler;
			this.developer = developer;
			this.display = display;
			this.simulator = simulator;
		}
		
		#endregion

		#region Action listener implementation
		
		/// <summary>
		/// Runs the command this listener was built for through the main overload.
		/// </summary>
		public void ActionPerformed() {
			ActionPerformed(command);
		}

		/// <summary>
		/// Main dispatcher for commands without a payload. Disabled commands are logged and
		/// dropped, commands claimed by MiningTool go to a tool, and everything else goes through
		/// the switch and ends with ShowCommand, including commands the switch logs as not handled.
		/// </summary>
		public void ActionPerformed(CommandsAndStates command, Control ownerControl = null)
		{
			// The early return means a disabled command changes no state and is not shown on the
			// display.
			if (IsDisabled(command))
			{
				Logger.WriteLog(MessageTypeEnum.ERROR, "    This command has been disabled.");
				return;
			}

            // A tool created for the display's frame takes over the command; Exec gets 0 here,
            // while the integer overload passes its selected value. The subscribed handler only
            // detaches itself again when the tool closes.
            if (MiningTool.IsHandled(command))
            {
                MiningTool t = MiningTool.CommandHandlerFor(command, ((DevManager)display).GetFrame());
                t.ToolClosedEvent += new MiningTool.ToolClosedDelegate(Tool_ToolClosedEvent);
                t.Exec(0);
                display.ShowCommand(command);
                return;
            }
            else
            {

                #region Command switch

                // Within this switch, cases that set `state` only select a mode; the actual work
                // happens in the mouse handlers that switch on it.
                switch (command)
                {

                    case CommandsAndStates.Exit:
                        display.Exit();
                        break;
                    // Swaps between Planner and Designer; from any other mode, such as fullscreen,
                    // the display mode is left unchanged.
                    case CommandsAndStates.ToggleMode:
                        switch (display.GetDisplayMode())
                        {
                            case DeveloperGUI.DisplayLayoutMode.Planner: display.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Designer); break;
                            case DeveloperGUI.DisplayLayoutMode.Designer: display.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner); break;
                        }
                        break;
                    case CommandsAndStates.Fullscreen:
                        display.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Fullscreen);
                        break;
                    case CommandsAndStates.LoadSampleGraph:
                        handler.LoadSampleGraph();
                        display.SetDisplayMode(DevManager.Display.ContentChanged);
                        break;
                    case CommandsAndStates.Properties:
                        display.SetDisplayMode(DevManager.Display.Property);
                        break;

                    // Switching straight from partial to polygon selection calls BeginBoundary
                    // before the new selection begins at section level; the PartialSelect case
                    // does the same in reverse.
                    case CommandsAndStates.PolygonSelect:
                        if (state == CommandsAndStates.PartialSelect)
                            handler.BeginBoundary();
                        state = command;
                        handler.BeginSelection(SelectionLevel.SECTION);
                        display.RepaintAll();
                        break;

                    case CommandsAndStates.PartialSelect:
                        if (state == CommandsAndStates.PolygonSelect)
                            handler.BeginBoundary();
                        state = command;
                        handler.BeginSelection(SelectionLevel.PARTIAL);
                        display.RepaintAll();
                        break;

                    // Leaving polyline drawing first runs CloseLine, which restores returnState,
                    // re-enables the extruding commands and closes the position panel; the state
                    // is then set to NoSelection regardless.
                    case CommandsAndStates.NoSelection:
                        if (state == CommandsAndStates.DrawPolylines)
                            ActionPerformed(CommandsAndStates.CloseLine);
                        state = command;
                        break;

                    // These only change the mode; for example, ZoomFrame makes the next left press
                    // start a zoom frame in MousePressed.
                    case CommandsAndStates.SelectSection:
                    case CommandsAndStates.ObjectSelect:
                    case CommandsAndStates.TranslateView:
                    case CommandsAndStates.View:
                    case CommandsAndStates.ViewRotation:
                    case CommandsAndStates.Zoom:
                    case CommandsAndStates.ZoomContinuous:
                    case CommandsAndStates.ZoomFrame:
                        state = command;
                        break;

					// Starts picking boundary vertices; in this state a left press selects a
					// vertex and a right press or Return runs Extend.
					case CommandsAndStates.DefineSection:
						state = command;
						handler.BeginBoundary();
						display.RepaintAll();
						break;

					// Enters section definition as a modal command: the previous state is kept in
					// returnState, DefineSection becomes resumable, the area, simple and polygon
					// selections are disabled, and the circular developed profile is set as
					// default until EndSection restores restoredProfile.
					case CommandsAndStates.CreateDrift:

						returnState = state;
						state = CommandsAndStates.DefineSection;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						handler.BeginSection(false);
						display.SetDisplayMode(DevManager.Display.OpenNewSection);
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, SectionProfileEnum.CIRCULAR);
						display.Repaint();
						display.RepaintAll();

						break;

					// Same setup as CreateDrift but starts in SelectAppendSection; left presses
					// then pick sections, and a right press switches to DefineSection with
					// BeginSection(true).
					case CommandsAndStates.AppendClear:

						returnState = state;
						state = CommandsAndStates.SelectAppendSection;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						handler.BeginSection(false);
						display.SetDisplayMode(DevManager.Display.OpenAppendSection);
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, SectionProfileEnum.CIRCULAR);

						display.RepaintAll();

						break;

					// Returns to the last resumable state without re-running that command's setup
					// code.
					case CommandsAndStates.ResumeCommand:

						state = resumeState;

						break;

					// Only opens the delete confirmation; the removal itself happens when the
					// accept-flag overload receives DeleteSection with true.
					case CommandsAndStates.DeleteSection:
						if (disabledCommands[1])
							break;
						display.SetDisplayMode(DevManager.Display.VerifyDelete);
						break;

					// Closes the simulator; the accept-flag Animate case starts or stops it, while
					// this overload's Animate case toggles it.
					case CommandsAndStates.Stop:
						simulator.Close();
						display.RepaintAll();
						break;

					case CommandsAndStates.Animate:
						simulator.ToggleAnimation();
						break;

					// PrintAll passes true to PrintScene and PrintLayout passes false.
					case CommandsAndStates.PrintAll:
						handler.PrintScene(true);
						break;

					case CommandsAndStates.PrintLayout:
						handler.PrintScene(false);
						break;

					// Also reached from a right press or Return in DefineSection, where it grows
					// the boundary by the picked vertex and redraws it.
					case CommandsAndStates.Extend:
						handler.ExpandBoundary();
						handler.ShowBoundary();
						display.Repaint();
						display.RepaintAll();
						break;

					// Selection at path level; a left press then enters AreaSelecting, and release
					// or cancel ends the area with the path level again.
					case CommandsAndStates.AreaSelect:

						state = command;
                        handler.BeginSelection(SelectionLevel.PATH);
                        display.RepaintAll();
                        break;

					// Selection of intersections; it shares the tracking code of AreaSelect
					// through the TrackInterSelection state.
					case CommandsAndStates.InterSelection:
						state = command;
						handler.BeginSelection(SelectionLevel.Intersections);
						display.RepaintAll();
						break;

					// DevelopSection passes true and UndevelopSection passes false to
					// SetDirection; ChangeDirection below flips the current direction.
					case CommandsAndStates.DevelopSection:
						developer.SetDirection(true);
						display.RepaintAll();
						break;

					case CommandsAndStates.UndevelopSection:
						developer.SetDirection(false);
						display.RepaintAll();
						break;

					case CommandsAndStates.ChangeDirection:
						developer.ToggleDirection();
						display.RepaintAll();
						break;

					// Modal entry for choosing a fill start point; the accept-flag
					// StartpointSelect switches between StartpointSelect and SetStartpoint, and
					// StartpointDone restores returnState and re-enables the disabled selections.
					case CommandsAndStates.SetStartpoint:
						returnState = state;
						state = command;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						handler.SelectBoundary();
						handler.ShowBoundary();
						display.SetDisplayMode(DevManager.Display.OpenStartpoint);
						break;

					// The display-panel commands below come in open and close pairs; the opening
					// ones also repaint.
					case CommandsAndStates.SetDisplaySurface:
						display.SetDisplayMode(DevManager.Display.OpenSectionGraphics);
						display.Repaint();
						break;

                    case CommandsAndStates.CancelDisplaySurface:
						display.SetDisplayMode(DevManager.Display.CloseSectionGraphics);
						break;

                    case CommandsAndStates.OpenViewLayout:
						display.SetDisplayMode(DevManager.Display.OpenViewLayout);
						display.Repaint();
						break;

					case CommandsAndStates.ViewLayout:
						display.SetDisplayMode(DevManager.Display.LayoutChanged);
						break;

					case CommandsAndStates.CloseViewLayout:
						display.SetDisplayMode(DevManager.Display.CloseViewLayout);
						break;

					case CommandsAndStates.OpenGrid:
						display.SetDisplayMode(DevManager.Display.OpenGrid);
						display.Repaint();
						break;

					case CommandsAndStates.CloseGrid:
						display.SetDisplayMode(DevManager.Display.CloseGrid);
						break;

					// Calls ShowGrid without a flag; the accept-flag overload passes the flag
					// through.
					case CommandsAndStates.ShowGrid:
						handler.ShowGrid(currentView);
						display.RepaintAll();
						break;

                    case CommandsAndStates.OpenViewProperties:
						display.SetDisplayMode(DevManager.Display.OpenViewProperties);
						display.Repaint();
						break;

					case CommandsAndStates.CloseViewProperties:
						display.SetDisplayMode(DevManager.Display.CloseViewProperties);
                        break;

					case CommandsAndStates.ShowNormals:
						handler.ShowNormals();
						display.RepaintAll();
						break;
					// -------------------- Line Editing -------------------- //

					case CommandsAndStates.EditLine:
						returnState = state;
						state = command;
						resumeState = state;
						display.SetDisplayMode(DevManager.Display.OpenPosition);
						display.Repaint();
						break;

					// Polyline drawing is only allowed when the current view has a fixed
					// projection; otherwise the display is told the action is denied. A view must
					// already be current.
					case CommandsAndStates.VerifyPolyline:

						if (currentView.IsFixedProjection()) 
							ActionPerformed(CommandsAndStates.DrawPolylines);
						else
							display.SetDisplayMode(DevManager.Display.ActionDenied);

						break;

					// Modal station insertion, left through NewStationCompleted, which
					// CancelCommand and Escape also reach.
					case CommandsAndStates.NewStation:
						returnState = state;
						state = command;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						display.SetDisplayMode(DevManager.Display.NewStation);
						display.Repaint();
						break;

					// Modal point insertion; in this state a left press selects a vertex and a
					// right press runs InsertPointDone.
					case CommandsAndStates.InsertPoint:
						returnState = state;
						state = command;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						display.SetDisplayMode(DevManager.Display.InsertPoint);
						display.Repaint();
						break;

					// Starts an open polyline; ClosedPolylines below passes true instead but uses
					// the same DrawPolylines state, so both share their mouse handling.
					case CommandsAndStates.DrawPolylines:
						returnState = state;
						state = command;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						handler.BeginPolyLine(false);
						display.SetDisplayMode(DevManager.Display.OpenPosition);
						display.Repaint();
						break;

					case CommandsAndStates.ClosedPolylines:
						returnState = state;
						state = CommandsAndStates.DrawPolylines;
						resumeState = state;
						Enable(InstructionSet.EXTRUDING, false);
						handler.BeginPolyLine(true);
						display.SetDisplayMode(DevManager.Display.OpenPosition);
						display.Repaint();
						break;
					// -------------------- Miscellaneous ------------------- //

					case CommandsAndStates.Init:
						handler.ResetScene();
						display.RepaintAll();
						break;

					case CommandsAndStates.Repaint:
						display.Repaint();
						display.RepaintAll();
						break;

					// Flips the static debug level between None and EngineFailure; any other level
					// also goes to None.
					case CommandsAndStates.ToggleDebug:
						ViewPanel.DebugLevelStatus = ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.None
							? ViewPanel.DebugLevel.EngineFailure : ViewPanel.DebugLevel.None;
						break;

					// Ends a line or polyline mode by restoring returnState, re-enabling the
					// extruding commands and closing the position panel.
					case CommandsAndStates.CloseLine:
						state = returnState;
						Enable(InstructionSet.EXTRUDING, true);
						display.SetDisplayMode(DevManager.Display.ClosePosition);
						break;

					// In this mode each left press centres the current view on the pressed
					// position.
					case CommandsAndStates.CenterView:
						state = command;
						break;

					case CommandsAndStates.AttachChanged:
						display.SetDisplayMode(DevManager.Display.AttachChanged);
						display.RepaintAll();
						break;

					// Enters MovingModel; the next press or a left release there calls the
					// accept-flag MoveStation to finish.
					case CommandsAndStates.MoveStation:
						state = CommandsAndStates.MovingModel;
						handler.BeginMoveStation();
						break;

                    // In a fixed projection the move starts from mousePos, the last press
                    // position; otherwise BeginMove(false) runs and the display shows the action
                    // as denied.
                    case CommandsAndStates.MoveSection:
                        if (currentView.IsFixedProjection()) {
                            state = CommandsAndStates.MovingSection;
                            handler.BeginMoveSection(currentView, mousePos);
                        } else {
                            handler.BeginMove(false);
                            display.SetDisplayMode(DevManager.Display.ActionDenied);
                        }
                        break;

					// Only fixed projections start an image move; elsewhere the state stays
					// unchanged and nothing is shown.
					case CommandsAndStates.MoveImage:
						if (currentView.IsFixedProjection()) {
							state = CommandsAndStates.MovingImage;
							handler.BeginMoveImage(currentView, mousePos);
						}
						break;

					case CommandsAndStates.InsertDone:
						handler.EndInsertStation();
						display.RepaintAll();
						break;

					// Leaves station insertion: state goes back to returnState, the developed
					// profile chosen earlier is reapplied, pending insertion is cancelled and the
					// selection commands are enabled again before the restored state is shown.
					case CommandsAndStates.NewStationCompleted:
						state = returnState;
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, restoredProfile);
						handler.CancelInsertStation();
						Enable(InstructionSet.EXTRUDING, true);
						Enable(CommandsAndStates.NewStation, true);
						Enable(CommandsAndStates.DrawPolylines, true);
						display.RepaintAll();
						display.ShowCommand(state);
						break;

					// Ends the insertion through the handler while staying in InsertPoint; the
					// accept-flag InsertPointDone is what leaves the mode.
					case CommandsAndStates.InsertPointDone:
						handler.EndInsertPoint();
						display.RepaintAll();
						break;

					case CommandsAndStates.SelectAll:
						handler.SelectAllSections();
						display.RepaintAll();
						break;

					// Enables this command to match whether the frame's object area is currently
					// enabled.
					case CommandsAndStates.Selection:
						// the object area is enabled and shown together (DeveloperGUI.EnableObjects)
						((DevManager)display).GetFrame().EnableCommand(command, ((DevManager)display).GetFrame().GetObjectArea().Enabled);
						break;

					case CommandsAndStates.ShowAll:
						handler.SetAllElementsVisible();
						display.RepaintAll();
						break;

                    // Selection at station level; a left press then tracks an area in SelectArea2.
                    case CommandsAndStates.SimpleSelect:
						state = command;
						handler.BeginSelection(SelectionLevel.STATION);
						display.RepaintAll();
						break;

					case CommandsAndStates.OpenDrawingTools:
						display.SetDisplayMode(DevManager.Display.OpenDrawingTools);
						display.Repaint();
						break;

					case CommandsAndStates.CloseDrawingTools:
						display.SetDisplayMode(DevManager.Display.CloseDrawingTools);
						break;

					case CommandsAndStates.ValidateDrawing:
						handler.ValidateDrawingContent();
						display.RepaintAll();
						break;

					case CommandsAndStates.OpenFileObject:
						display.SetDisplayMode(DevManager.Display.OpenObject);
						break;

					// Starts the line-move mode; a left press in a fixed projection then picks the
					// line to move.
					case CommandsAndStates.MoveLine:
						handler.BeginBoundary();
						state = command;
						break;
					
					case CommandsAndStates.MergeSections:
						handler.MergeSections();
						display.RepaintAll();
						break;

					// The promotion commands below call the handler and repaint; SetAsLayer also
					// repaints the main display.
					case CommandsAndStates.SetAsLayer:
						handler.SetAsLayer();
						display.Repaint();
						display.RepaintAll();
						break;

					case CommandsAndStates.SetAsSection:
						handler.SetAsSection();
						display.RepaintAll();
						break;

					case CommandsAndStates.SetAsSection2:
						handler.SetAsSection2();
						display.RepaintAll();
						break;

					case CommandsAndStates.SaveFile:
						display.SetDisplayMode(DevManager.Display.SaveFile);
						break;

					// Opening and updating a file both show the same UpdateFile display mode.
					case CommandsAndStates.OpenFile:
					case CommandsAndStates.UpdateFile:
						display.SetDisplayMode(DevManager.Display.UpdateFile);
						break;
					
					case CommandsAndStates.ShowAxis:
						handler.ShowAxis(currentView);
						display.RepaintAll();
						break;

                    case CommandsAndStates.ZoomAll:
                        display.SetDisplayMode(DevManager.Display.ZoomAll);
                        display.RepaintAll();
                        break;

                    // Both only set the mode; in SetRotateCenter a left press sets the rotation
                    // centre and switches to View.
                    case CommandsAndStates.SetLookAtPoint:
                    case CommandsAndStates.SetRotateCenter:
                        state = command;
                        break;

                    // The fixed-projection commands below set the projection on the current view
                    // directly, so a view must already be current.
                    case CommandsAndStates.Top:
						currentView.SetProjection(Projection.PLAN);
                        break;

					case CommandsAndStates.Right:
						currentView.SetProjection(Projection.LEFT);
						break;

					case CommandsAndStates.Front:
						currentView.SetProjection(Projection.FRONT);
						break;

					case CommandsAndStates.Left:
						currentView.SetProjection(Projection.RIGHT);
						break;

					case CommandsAndStates.Rear:
						currentView.SetProjection(Projection.BACK);
						break;

					case CommandsAndStates.SE:
						currentView.SetProjection(Projection.NORTHEAST);
						break;

					case CommandsAndStates.SW:
						currentView.SetProjection(Projection.NORTHWEST);
						break;

					// -------------------- Layout -------------------- //

					case CommandsAndStates.TransferSectionsFrom:
						handler.CopySectionsToClipboard();
						break;

					case CommandsAndStates.TransferSectionsTo:
						handler.RestoreSectionsFromClipboard();
						display.RepaintAll();
						break;

                    // -------------------- Graphics -------------------- //

					case CommandsAndStates.RotateObject:
						state = command;
						break;

					case CommandsAndStates.OpenTexturePopUp:
						display.SetDisplayMode(DevManager.Display.OpenTextureFile);
						display.RepaintAll();
						break;
					
					// -------------------- Zoom operations -------------------- //

					case CommandsAndStates.ZoomSelect:
						// Zooms the current view to the selection and repaints only that view.
						handler.ZoomSelection(currentView);
						display.Repaint(currentView);
						break;
					
					// -------------------- Naming Connections -------------------- //

					case CommandsAndStates.ValidateSections:
						handler.ValidateSections(true);
						display.RepaintAll();
						break;
					
					case CommandsAndStates.DetachSelected:
						handler.DetachSelected();
						display.RepaintAll();
						break;

					// Cancels according to the current mode: section definition or append ends
					// with the section rejected, object insertion is re-entered with -1 so that
					// the integer overload drops to NoSelection, and station insertion completes.
					// In any other state nothing changes.
					case CommandsAndStates.CancelCommand:
						if (state == CommandsAndStates.DefineSection || state == CommandsAndStates.SelectAppendSection)
							ActionPerformed(CommandsAndStates.EndSection, false);
						else if (state == CommandsAndStates.InsertObject) {
							ActionPerformed(CommandsAndStates.InsertObject, -1);
							display.ShowCommand(CommandsAndStates.NoSelection);
						}
						else if (state == CommandsAndStates.NewStation)
							ActionPerformed(CommandsAndStates.NewStationCompleted);
						break;

					// Accepted without action, so these are not logged as unhandled; the L
					// shortcut sends Lighting.
					case CommandsAndStates.DoLayout:
					case CommandsAndStates.Lighting:
						break;

					// Unknown commands are logged but still reach ShowCommand below.
					default:
						Logger.WriteLog(MessageTypeEnum.ERROR, "    This command is not handled.");
						break;
				}

                #endregion

            }
            // Runs for every command that was neither disabled nor handed to a tool.
            display.ShowCommand(command);
		}

		/// <summary>
		/// Dispatcher for commands that carry an integer selection, such as an index, a signed step
		/// or an enum value cast from int. Tools get the selection through Exec.
		/// </summary>
		public void ActionPerformed(CommandsAndStates command, int selected) {

			if (IsDisabled(command)) 

				Logger.WriteLog(MessageTypeEnum.ERROR, "    This command has been disabled.");

            else if (MiningTool.IsHandled(command))
            {

                MiningTool t = MiningTool.CommandHandlerFor(command, ((DevManager)display).GetFrame());
                t.ToolClosedEvent += new MiningTool.ToolClosedDelegate(Tool_ToolClosedEvent);
                t.Exec(selected);
                display.ShowCommand(command);

            }
            else
            {

                #region Command switch

                switch (command)
                {

                    // Accepted without action in this overload.
                    case CommandsAndStates.OpenFileFromList:
                        break;

                    // The selection picks what to toggle; the A shortcut sends 0 and G sends 2.
                    case CommandsAndStates.ObjectShowHide:
                        handler.ToggleVisibility(currentView, selected);
                        display.RepaintAll();
                        break;

                    // Zooms by the selection times the discrete step, with no centre point: Z
                    // sends 1 for +0.1 and X sends -1 for -0.1. Mouse zooming instead passes the
                    // pressed position.
                    case CommandsAndStates.Zoom:
                        handler.ZoomBy(currentView, null, selected * ZoomDiscreteIncrements);
                        display.Repaint(currentView);
                        break;

					// RouteSelect passes true and RouteUnselect passes false for the boundary with
					// this index.
					case CommandsAndStates.RouteSelect:
						handler.ShowBoundary(selected, true);
						display.RepaintAll();
						break;

					case CommandsAndStates.RouteUnselect:
						handler.ShowBoundary(selected, false);
						display.RepaintAll();
						break;
					
					case CommandsAndStates.InsertObject:

					// A negative selection, as sent by CancelCommand, leaves the mode at
					// NoSelection; any other value enters InsertObject. BeginInsertStation and the
					// circular default are applied in both cases.
					if(selected<0){
						this.state = CommandsAndStates.NoSelection;
					}else{
						this.state = command;
					}

                    handler.BeginInsertStation(selected);
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, SectionProfileEnum.CIRCULAR);
						
						display.RepaintAll();

						break;

					// Plus sends 1 and minus sends -1 through the shortcut keys.
					case CommandsAndStates.ModelResize:
						handler.ResizeBy(selected);
						display.RepaintAll();
						break;

					case CommandsAndStates.SetProjection:
						// The selection is cast straight to Projection; the shortcut keys 1 to 4
						// send 0 to 3.
						currentView.SetProjection((Projection)selected);
						break;

					// Shows the boundary with the selected index through the handler.
					case CommandsAndStates.StartpointSelect:
						handler.ShowBoundary(selected);
						display.RepaintAll();
						break;

                    case CommandsAndStates.ProfileSelect:
                        // Kept so that EndSection and NewStationCompleted can reapply this profile
                        // after their own circular default.
                        restoredProfile = (SectionProfileEnum)selected;
                        handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, (SectionProfileEnum)selected);
                        display.RepaintAll();
                        break;

					// The appearance cases below differ only in the profile type they set; the
					// undeveloped and unsectioned ones do not repaint.
					case CommandsAndStates.SetDefaultAppearanceUndeveloped:
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.UNDEVELOPED, (SectionProfileEnum)selected);
						break;

					case CommandsAndStates.SetDevelopedGraphicsForAnimation:
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.ANIMATION_APPLIED, (SectionProfileEnum)selected);
						display.RepaintAll();
						break;

					case CommandsAndStates.SetUndevelopedGraphicsForAnimation:
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.ANIMATION_UNAPPLIED, (SectionProfileEnum)selected);
						display.RepaintAll();
						break;

					case CommandsAndStates.SetDefaultAppearanceUnsectioned:
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.UNSECTIONED, (SectionProfileEnum)selected);
						break;

					case CommandsAndStates.SetDefaultAppearanceStartpoint:
						// The selection is also kept in restoredProfile2 before it is applied.
						restoredProfile2 = (SectionProfileEnum)selected;
						handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.STARTPOINT, (SectionProfileEnum)selected);
						display.RepaintAll();
						break;

					// The selection is cast to DrawingModel to pick which sample to load; the main
					// overload loads without one.
					case CommandsAndStates.LoadSampleGraph:
						handler.LoadSampleGraph((DrawingModel)selected);
						display.SetDisplayMode(DevManager.Display.ContentChanged);
						break;

					// With a selection, AttachChanged selects that drawing fragment; the main
					// overload only switches the display mode.
					case CommandsAndStates.AttachChanged:
						((DevManager)display).SelectDrawingFragment(selected);
						display.RepaintAll();
						break;

					// Selects the drawing gap with this index without repainting.
					case CommandsAndStates.SelectDrawingGap:
						((DevManager)display).SelectDrawingGap(selected);
						break;

					case CommandsAndStates.OrientationChanged:
						display.RepaintAll();
						break;

					// Unknown commands are logged and still reach ShowCommand.
					default:
						Logger.WriteLog(MessageTypeEnum.ERROR, "    This command is not handled.");
						break;
				}
                #endregion
            }
            display.ShowCommand(command);
		}

		/// <summary>
		/// Dispatcher for commands that carry an accept or on/off flag. Unlike the other overloads
		/// it has no disabled check and no tool routing, and it always ends with ShowCommand.
		/// </summary>
		public void ActionPerformed(CommandsAndStates command, bool accept) {

			switch(command) {
				// -------------------- Boolean Commands -------------------- //

				case CommandsAndStates.EndSection:
					// Closes section definition: state returns to returnState and the selections
					// are enabled before the handler ends the section with the flag, and the
					// profile chosen through ProfileSelect is applied again. Reached from Return
					// with true and from CancelCommand with false.
					state = returnState;
					Enable(InstructionSet.EXTRUDING, true);
					handler.EndSection(accept);
					display.SetDisplayMode(DevManager.Display.CloseNewSection);
					handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.DEVELOPED, restoredProfile);
					display.RepaintAll();
					break;

				// Passes the flag straight to the display's AttachLines.
				case CommandsAndStates.AttachLines:
					((DevManager)display).AttachLines(accept);
					break;

				// Passes the flag to SetFillEndpoint, then redraws the boundary.
				case CommandsAndStates.EndStartpoint:
					handler.SetFillEndpoint(accept);
					handler.ShowBoundary();
					display.Repaint();
					display.RepaintAll();
					break;

				// Turns snap tracking on or off; MoveMouseAttach below does the same but passes
				// true to BeginSnap.
				case CommandsAndStates.MoveMouse:
					trackMovement = accept;
					if(trackMovement) {
						handler.BeginSnap(currentView, false);
					} else {
						handler.EndSnap(currentView);
					}
					break;

				case CommandsAndStates.MoveMouseAttach:
					trackMovement = accept;
					if (trackMovement)
						handler.BeginSnap(currentView, true);
					else
						handler.EndSnap(currentView);
					break;

				// Applies the flag to the current view and stores it in the graphic settings as a
				// bool.
				case CommandsAndStates.OrientationShow:
					developer.ShowDirection(currentView, accept);
					display.RepaintAll();
					SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowDirection", accept);
					break;

				case CommandsAndStates.ShowAxis:
					handler.ShowAxis(currentView, accept);
					display.RepaintAll();
					break;

				case CommandsAndStates.ShowGrid:
					handler.ShowGrid(currentView, accept);
					display.RepaintAll();
					break;

				case CommandsAndStates.SetViewGraphics:
					// the selection marker settings the Selection page changed
					display.RepaintAll();
					break;

				// W sends true for white and B sends false for black; the choice is stored as
				// accept.ToString().
				case CommandsAndStates.ColourBackground:
					if (accept)
						display.SetDisplayMode(DevManager.Display.WhiteBackground);
					else
						display.SetDisplayMode(DevManager.Display.BlackBackground);
					SettingsRepository.Write(SettingseyNames.GraphicSettings, "Background", accept.ToString());
					break;

				// Passes the flag to SetAlternatePathList and redraws the boundary.
				case CommandsAndStates.UseShortestPath:
					handler.SetAlternatePathList(accept);
					handler.ShowBoundary();
					display.Repaint();
					display.RepaintAll();
					break;

				case CommandsAndStates.MovingObject:

					// True comes from a left press in MovingObject after the object under the
					// pointer was picked, and shows the move; false enters MovingObject and calls
					// BeginMove(false).
					if (accept) {

						// Actually moved the selected object
						display.SetDisplayMode(DevManager.Display.MoveObject);
						display.RepaintAll();

					}
					else {
						state = command;
						handler.BeginMove(false);
						display.RepaintAll();

					}
					break;

					// The three move-ending cases below return to MovingObject before the handler
					// applies or drops the move according to the flag; MousePressed and
					// MouseReleased reach them from the Moving states.
					case CommandsAndStates.MoveStation:
						state = CommandsAndStates.MovingObject;
						handler.EndMoveStation(accept);
						display.RepaintAll();
						break;

					case CommandsAndStates.MoveSection:
						state = CommandsAndStates.MovingObject;
						handler.EndMoveSection(accept);
						display.RepaintAll();
						break;

					case CommandsAndStates.MoveImage:
						state = CommandsAndStates.MovingObject;
						handler.EndMoveImage(accept);
						display.RepaintAll();
						break;

				case CommandsAndStates.EndLine:
					// Goes back to EditLine so that the next left press starts a new line; the
					// flag usually comes from HasMoved, so a press at the start point rejects the
					// line.
					state = CommandsAndStates.EditLine;
					handler.EndLine(accept);
					ActionPerformed(CommandsAndStates.Repaint);
					break;

				case CommandsAndStates.ClosePolyline:
					// False keeps the polyline going through FollowPolyLine; true ends it and
					// makes DrawPolylines the resumable state again.
					if (!accept)
						handler.FollowPolyLine();

					else {
						// Stop drawing
						state = CommandsAndStates.DrawPolylines;
                        resumeState = state;

                        handler.EndPolyLine();
						display.ShowCommand(state);

					}
					ActionPerformed(CommandsAndStates.Repaint);
					break;

				case CommandsAndStates.DeleteSection:
					// Only an accepted confirmation removes the objects and refreshes the grid;
					// false does nothing.
					if (accept) {
						handler.RemoveObjects();
						handler.ShowGrid(currentView);
						display.RepaintAll();
					}
					break;

				// Starts the simulator on true and stops it on false.
				case CommandsAndStates.Animate:
					if (accept)
						simulator.Start();
					else
						simulator.Stop();
					break;

				// Repaints the main display only when accepted, but every view in both cases.
				case CommandsAndStates.ModelResized:
					if (accept) {
						display.Repaint();
					}
					display.RepaintAll();
					break;

				case CommandsAndStates.MovingLine:
					// Goes back to MoveLine, so a further press can pick another line, while
					// EndMoveLine applies or drops the move.
					state = CommandsAndStates.MoveLine;
					handler.EndMoveLine(accept);
					display.RepaintAll();
					break;

				case CommandsAndStates.StartpointSelect:
					// True enters StartpointSelect and false returns to SetStartpoint; either
					// becomes the resumable state.
					if (accept)
						state = command;
					else
						state = CommandsAndStates.SetStartpoint;

					resumeState = state;
					break;

				case CommandsAndStates.StartpointDone:
					// State and the extruding flag are restored first; if SetStartpoint returns
					// false the exception leaves the method before CloseStartpoint is shown and
					// the views repaint. Rejecting cancels the boundary instead.
					state = returnState;
					Enable(InstructionSet.EXTRUDING, true);
					if (accept) {
						if (!developer.SetStartpoint(true, true))
							throw new Exception("Cannot set start point in the middle of a segment!");
					}
					else {
						handler.CancelBoundary();
					}
					display.SetDisplayMode(DevManager.Display.CloseStartpoint);
					display.RepaintAll();
					break;

				// Passes the flag to SetVisible; ImageSensitivity below passes its flag to
				// SetSelectAreaSensitivity without a repaint.
				case CommandsAndStates.ImageVisible:
					handler.SetVisible(accept);
					display.RepaintAll();
					break;

				case CommandsAndStates.ImageSensitivity:
					handler.SetSelectAreaSensitivity(accept);
					break;
					
				case CommandsAndStates.InsertPointDone: 
					// Leaves point insertion: state returns to returnState, the selections are
					// enabled again and the insert panel closes.
					state = returnState;
					Enable(InstructionSet.EXTRUDING, true);
					display.SetDisplayMode(DevManager.Display.CloseInsertPoint);
					display.RepaintAll();
					break;

				// Passes the flag as the first argument of ShowImages, with false as the second.
				case CommandsAndStates.ImagesShowHide:
					handler.ShowImages(accept, false);
					display.RepaintAll();
					break;

				// These two only repaint every view.
				case CommandsAndStates.ShowSectionInterior:
					display.RepaintAll();
					break;
					
				case CommandsAndStates.ShowProperties:
					display.RepaintAll();
					break;

				case CommandsAndStates.UseTexture:
                    ((DevManager)display).GetFrame().DrawUsingTexture = accept;
					display.RepaintAll();
					break;

                // Sets whether the frame shows segment states, then repaints.
                case CommandsAndStates.VerifySections:
                    ((DevManager)display).GetFrame().ShowSegmentStates = accept;
                    display.RepaintAll();
                    break;

					
				// Passes the flag to ValidateSections; the main overload always passes true.
				case CommandsAndStates.ValidateSections:
					handler.ValidateSections(accept);
					display.RepaintAll();
					break;

                // Accepted without action; a right press in SetLookAtPoint sends it.
                case CommandsAndStates.UsingSegments:
                    break;

				default:
					Logger.WriteLog(MessageTypeEnum.ERROR, "    This command is not handled.");
					break;
			}
			display.ShowCommand(command);
		}
		#endregion

		#region Mouse listener implementation

		/// <summary>
		/// Entering a view needs no action.
		/// </summary>
		public override void MouseEntered(object sender, EventArgs e) {}
		
		/// <summary>
		/// Only states that show a snap marker or draw at fixed scale react when the pointer leaves
		/// a view.
		/// </summary>
		public override void MouseExited(object sender, EventArgs e) {

			switch(state) {
				// -------------------- Position Jumps -------------------- //
				case CommandsAndStates.DefineSection:
				case CommandsAndStates.InsertObject:

                    // Ends the snap only when tracking is on and the pointer left the current
                    // view.
                    if (trackMovement && (ViewPanel)sender == currentView) {
						handler.EndSnap(currentView);
						display.Repaint(currentView);
					}
					break;

				// The snap-marker states below hide the marker; UpdateSnapMarker does nothing
				// unless tracking is on and the event comes from the current view.
				case CommandsAndStates.EditLine:
					UpdateSnapMarker(false, (ViewPanel)sender, null);
					break;

				case CommandsAndStates.DrawPolylines:
					UpdateSnapMarker(false, (ViewPanel)sender, null);
					break;

				case CommandsAndStates.MoveLine:
					UpdateSnapMarker(false, (ViewPanel)sender, null);
					break;

				case CommandsAndStates.StartpointSelect:
					UpdateSnapMarker(false, (ViewPanel)sender, null);
					break;

				// While a fixed-scale line or polyline is drawn, leaving the current view scrolls
				// the panel instead of hiding the marker.
				case CommandsAndStates.FixedScaleNewLine:
				case CommandsAndStates.FixedScaleNewPolyline:
					if ((ViewPanel)sender == currentView && currentView.IsFixedProjection())
						handler.ScrollPanel(currentView);
					break;
			}
		}
		
		
		/// <summary>
		/// Called whenever the mouse is pressed in a view. The action taken
		/// depends on the current state and the button pressed.
		/// </summary>
		public override void MousePressed(object sender, MouseEventArgs e) {

			// The pressed panel becomes current before anything else, since the following steps
			// and the later move and release handlers work on currentView.
			SetCurrent((ViewPanel)sender);
			// loc is copied into mousePos only after the switch, so every HasMoved call below
			// compares against the previous press.
			int[] loc = currentView.GetWinPosition(e.X, e.Y);

			// A middle press remembers the current state and switches to View; the switch below
			// then sees View with the middle button and enters ViewPressed. If View is disabled,
			// the call is dropped and the press is handled under the old state.
			if (e.Button == MouseButtons.Middle) {
				restoredState = state;
				ActionPerformed(CommandsAndStates.View);
			}
						
			// Do a state switch to determine action
			switch (state) {

				// A left press starts tracking a partial-selection area in SelectArea3, and a
				// right press opens the partial-selection popup menu 5.
				case CommandsAndStates.PartialSelect:

					switch (e.Button) {
						
						case MouseButtons.Left:
							state = CommandsAndStates.SelectArea3;
							handler.BeginSelectArea(currentView, loc);
							display.ShowCommand(CommandsAndStates.PartialSelect);
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X,e.Y), 5);
							break;
					}
					break;
					
				// A left press starts a section-level area in SelectArea1; a right press opens the
				// polygon-selection popup menu 3.
				case CommandsAndStates.PolygonSelect:
					
					switch (e.Button) {
						
						case MouseButtons.Left:
							state = CommandsAndStates.SelectArea1;
							handler.BeginSelectArea(currentView, loc);
							display.ShowCommand(CommandsAndStates.PolygonSelect);
							display.RepaintAll();
							break;
						
						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X,e.Y), 3);
							break;
					}
					break;
				
				/* ********* EDIT Models ********* */

				case CommandsAndStates.SelectSection:

					switch (e.Button) {

                        case MouseButtons.Right:
                            break;

						case MouseButtons.Left:
							handler.SelectSection(currentView, loc, false, false);
							display.RepaintAll();
							break;
					}
					break;

				// A left press selects the station at the pressed position.
				case CommandsAndStates.ObjectSelect:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							handler.SelectStation(currentView, loc);
							display.RepaintAll();
							break;
					}
					break;

				/* ********* View ********* */

				case CommandsAndStates.View:
				
					switch (e.Button) {
						
						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							state = CommandsAndStates.ViewPressed;
							handler.PushMatrix(currentView, loc);
							break;

						case MouseButtons.Middle:
							state = CommandsAndStates.ViewPressed;
							handler.PushMatrix(currentView, loc);
							break;
					}
					break;

				// A right press before any movement returns to View without popping the matrix.
				case CommandsAndStates.ViewPressed:

					switch (e.Button) {

						case MouseButtons.Right:
							state = CommandsAndStates.View;
							break;
					}
					break;
					
				// A right press during a drag pops the matrix pushed on press, undoing the drag.
				case CommandsAndStates.ViewTranslating:

					switch (e.Button) {
			
						case MouseButtons.Right:

							state = CommandsAndStates.View;
							handler.PopMatrix(currentView);
							display.Repaint(currentView);
							break;
					}
					break;

				// A left press pushes the matrix and starts rotating in ViewRotating.
				case CommandsAndStates.ViewRotation:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							state = CommandsAndStates.ViewRotating;
							handler.PushMatrix(currentView, loc);
							handler.BeginRotation(currentView, loc);
							break;
					}
					break;
				
				// A right press during rotation pops the matrix and ends the rotation, undoing it.
				case CommandsAndStates.ViewRotating: 
					
					switch (e.Button) {
			
						case MouseButtons.Right:

							state = CommandsAndStates.ViewRotation;
							handler.PopMatrix(currentView);
							handler.EndRotation(currentView);
							display.Repaint(currentView);
							break;
					}
					break;

				// A left press pushes the matrix and starts translating in TranslatingView.
				case CommandsAndStates.TranslateView:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							state = CommandsAndStates.TranslatingView;
							handler.PushMatrix(currentView, loc);
							break;
					}
					break;

				// A right press during translation pops the matrix, undoing the translation.
				case CommandsAndStates.TranslatingView:

					switch (e.Button) {

						case MouseButtons.Right:

							state = CommandsAndStates.TranslateView;
							handler.PopMatrix(currentView);
							display.Repaint(currentView);
							break;
					}
					break;

				// Zooms about the pressed position: left zooms by +0.1 and right by -0.1.
				case CommandsAndStates.Zoom:
			
					switch (e.Button) {

						case MouseButtons.Left:
							handler.ZoomBy(currentView, loc, ZoomDiscreteIncrements);
							display.Repaint(currentView);
							break;

						case MouseButtons.Right:
							handler.ZoomBy(currentView, loc, -ZoomDiscreteIncrements);
							display.Repaint(currentView);
							break;
					}
					break;
				
				// A left press starts a continuous zoom about the pressed position.
				case CommandsAndStates.ZoomContinuous:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							state = CommandsAndStates.ViewContinuousZooming;
							handler.BeginZoom(currentView, loc);
							break;
					}
					break;

				// A right press stops the continuous zoom with EndZoom(false).
				case CommandsAndStates.ViewContinuousZooming:
			
					switch (e.Button) {

						case MouseButtons.Right:

							state = CommandsAndStates.ZoomContinuous;
							handler.EndZoom(currentView, false);
							display.Repaint(currentView);
							break;
					}
					break;

				// A left press starts a zoom frame; a right press zooms out by one step at the
				// pressed position.
				case CommandsAndStates.ZoomFrame:
					
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.ViewZoomingFrame;
							handler.BeginZoomFrame(currentView, loc);
							break;

						case MouseButtons.Right:
							handler.ZoomBy(currentView, loc, -ZoomDiscreteIncrements);
							display.Repaint(currentView);
							break;
					}
					break;

				// A right press ends the frame with EndZoomFrame(false).
				case CommandsAndStates.ViewZoomingFrame:
					
					switch (e.Button) {

						case MouseButtons.Right:

							state = CommandsAndStates.ZoomFrame;
							handler.EndZoomFrame(currentView, false);
							display.Repaint(currentView);
							break;
					}
					break;

					/* ********* EXTRUDE Sections ********* */

					case CommandsAndStates.DefineSection:

						// A left press picks a boundary vertex and redraws the boundary; a right
						// press runs Extend, as Return does when a point is picked.
						switch (e.Button) {

							case MouseButtons.Left:
								handler.SelectVertex(currentView, loc);
								handler.ShowBoundary();
								display.RepaintAll();
								break;
							
							case MouseButtons.Right:
								ActionPerformed(CommandsAndStates.Extend);
								break;
						}
						break;
					
					// A left press picks a vertex and advances the insertion; holding only Ctrl
					// also switches the display to TestingNewFunctionality. A right press runs
					// InsertDone.
					case CommandsAndStates.InsertObject:

						switch (e.Button) {

							case MouseButtons.Left:
								handler.SelectVertex(currentView, loc);
								handler.FollowInsertStation();
								handler.ShowBoundary();
								if (Control.ModifierKeys == Keys.Control) {
								display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
								}
									display.RepaintAll();
									display.Repaint();

								break;

							case MouseButtons.Right:
								ActionPerformed(CommandsAndStates.InsertDone);
								break;
						}
						break;

				// A left press picks a vertex; a right press runs InsertPointDone through the main
				// overload, which stays in InsertPoint.
				case CommandsAndStates.InsertPoint:

					switch (e.Button) {

						case MouseButtons.Left:
							handler.SelectVertex(currentView, loc);
							display.RepaintAll();
							display.Repaint();
							break;
						
						case MouseButtons.Right:
							ActionPerformed(CommandsAndStates.InsertPointDone);
							break;
					}
					break;

				// Left presses pick sections to append to; a right press switches to
				// DefineSection, makes it resumable and begins the section with true.
				case CommandsAndStates.SelectAppendSection:

					switch (e.Button) {

						case MouseButtons.Left:
							handler.SelectSection(currentView, loc, false, false);
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							state = CommandsAndStates.DefineSection;
							resumeState = state;
							handler.BeginSection(true);
							handler.ShowBoundary();
							display.Repaint();
							display.RepaintAll();
							break;
					}
					break;

				// A left press starts a path-level area in AreaSelecting; a right press opens
				// popup menu 1.
				case CommandsAndStates.AreaSelect:
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.AreaSelecting;
							handler.BeginSelectArea(currentView, loc);
							display.ShowCommand(CommandsAndStates.AreaSelect);
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X, e.Y), 1);
							break;
					}
					break;

				// A left press starts tracking intersections; a right press opens popup menu 6.
				case CommandsAndStates.InterSelection:
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.TrackInterSelection;
							handler.BeginSelectArea(currentView, loc);
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X, e.Y), 6);
							break;
					}
					break;

				/* ********* MOVE an Object ********* */

				case CommandsAndStates.MovingObject:
					
					// A left press picks the object under the pointer for moving, passing whether
					// the view has a fixed projection, then shows the move through the accept-flag
					// MovingObject.
					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:

							if (currentView.IsFixedProjection()) {

								handler.SelectForMove(currentView, loc, true);
								mousePos = loc;

							} else
								handler.SelectForMove(currentView, loc, false);

							ActionPerformed(CommandsAndStates.MovingObject, true);
							break;
					}
					break;

					// A press in any of the three Moving states ends the move: left accepts and
					// right rejects. A left release ends it too, accepting only if the pointer
					// moved.
					case CommandsAndStates.MovingModel:
						switch (e.Button) {

							case MouseButtons.Right:
								ActionPerformed(CommandsAndStates.MoveStation, false);
								break;

							case MouseButtons.Left:
								ActionPerformed(CommandsAndStates.MoveStation, true);
								break;
						}
						break;

					case CommandsAndStates.MovingSection:
						switch (e.Button) {

							case MouseButtons.Right:
								ActionPerformed(CommandsAndStates.MoveSection, false);
								break;

							case MouseButtons.Left:
								ActionPerformed(CommandsAndStates.MoveSection, true);
								break;
						}
						break;

					case CommandsAndStates.MovingImage:
						switch (e.Button) {

							case MouseButtons.Right:
								ActionPerformed(CommandsAndStates.MoveImage, false);
								break;

							case MouseButtons.Left:
								ActionPerformed(CommandsAndStates.MoveImage, true);
								break;
						}
						break;
				
				/* ********* Line Editing ********* */

				case CommandsAndStates.EditLine:
					
					// Only a left press in a fixed projection starts a new line; in other
					// projections the press is ignored.
					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:

							if (currentView.IsFixedProjection()) {
								state = CommandsAndStates.FixedScaleNewLine;

								handler.BeginLine(currentView, loc);

								display.SetDisplayMode(DevManager.Display.PositionChanged);
								display.Repaint();
							}
							break;
					}
					break;
				
				// A left press ends the line, accepting it only if the pointer is away from the
				// previous press: after a start at (10,20), a press at (15,20) accepts and one at
				// (10,20) rejects. A right press rejects.
				case CommandsAndStates.FixedScaleNewLine:
					
					switch (e.Button) {

						case MouseButtons.Left:
							if (HasMoved(loc)) ActionPerformed(CommandsAndStates.EndLine, true);
							else ActionPerformed(CommandsAndStates.EndLine, false);
							display.SetDisplayMode(DevManager.Display.PositionChanged);
							break;

						case MouseButtons.Right:
							ActionPerformed(CommandsAndStates.EndLine, false);
							display.SetDisplayMode(DevManager.Display.PositionChanged);
							break;
					}
					break;

				case CommandsAndStates.DrawPolylines:

					// A left press in a fixed projection starts a polyline and makes
					// FixedScaleNewPolyline resumable; in other projections the action is denied.
					switch (e.Button) {
						
						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							if (currentView.IsFixedProjection()) {
								state = CommandsAndStates.FixedScaleNewPolyline;

								resumeState = state;
								handler.BeginLine(currentView, loc);

								display.SetDisplayMode(DevManager.Display.PositionChanged);
								display.Repaint();

							} else
								display.SetDisplayMode(DevManager.Display.ActionDenied);
							break;
					}
					break;
				
				case CommandsAndStates.FixedScaleNewPolyline:
					
					// A left press at a new position adds a vertex through FollowPolyLine; a press
					// at the same position as the previous one, or a right press, ends the
					// polyline and returns to DrawPolylines.
					switch (e.Button) {

						case MouseButtons.Left:
							if (HasMoved(loc)) handler.FollowPolyLine();
							else {
								state = CommandsAndStates.DrawPolylines;
								resumeState = state;
								handler.EndPolyLine();
								display.ShowCommand(state);
								display.SetDisplayMode(DevManager.Display.PositionChanged);
							}
							ActionPerformed(CommandsAndStates.Repaint);
							break;

						case MouseButtons.Right:
							state = CommandsAndStates.DrawPolylines;
							resumeState = state;
							handler.EndPolyLine();
							display.ShowCommand(state);
							display.SetDisplayMode(DevManager.Display.PositionChanged);
							ActionPerformed(CommandsAndStates.Repaint);
							break;
					}
					break;
				
				/* ********* CENTER on Position ********* */

				case CommandsAndStates.CenterView:
					
					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							handler.Centre(currentView, loc);
							display.Repaint(currentView);
							break;
					}
					break;
				
				/* ********* Changing the FILL ENDPOINT ********* */

				case CommandsAndStates.StartpointSelect:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							handler.SelectBoundary(currentView, loc);
							display.Repaint();
							display.RepaintAll();
							break;
					}
					break;
				
				/* ********* EXTRUDE Position ********* */

				case CommandsAndStates.SetLookAtPoint:
					
					switch (e.Button) {

						case MouseButtons.Left:
							handler.SelectVertex(currentView, loc);
							handler.ShowBoundary();
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							ActionPerformed(CommandsAndStates.UsingSegments, true);
							break;
					}
					break;

				// A left press starts a station-level area in SelectArea2; a right press opens
				// popup menu 2.
				case CommandsAndStates.SimpleSelect:
					
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.SelectArea2;
							handler.BeginSelectArea(currentView, loc);
							display.ShowCommand(CommandsAndStates.SimpleSelect);
							display.RepaintAll();
							break;

						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X, e.Y), 2);
							break;
					}
					break;

				/* ********* DIVIDE Section ********* */

				case CommandsAndStates.MoveLine:

					switch(e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:

							if (currentView.IsFixedProjection()) {

								state = CommandsAndStates.FixedScaleMoveLine;
								handler.AllowDetailedSectioning(false);
								handler.SelectVertex(currentView, loc);
								handler.AllowDetailedSectioning(true);

								handler.BeginMoveLine();
								UpdateSnapMarker(false, currentView, loc);
								display.RepaintAll();

							} else
								display.SetDisplayMode(DevManager.Display.ActionDenied);

							break;
					}
					break;

				// A left press ends the move, accepting it only if the pointer moved since the
				// previous press; a right press rejects it.
				case CommandsAndStates.FixedScaleMoveLine:

					switch(e.Button) {

						case MouseButtons.Left:
							ActionPerformed(CommandsAndStates.MovingLine, HasMoved(loc));
							break;

						case MouseButtons.Right:
							ActionPerformed(CommandsAndStates.MovingLine, false);
							break;
					}
					break;

				/* ********* Area Select ********* */

				case CommandsAndStates.SelectArea3:

					switch (e.Button) {

						case MouseButtons.Right:
							state = CommandsAndStates.PartialSelect;
							handler.EndSelectArea(currentView, false, SelectionLevel.PARTIAL, false);
							display.Repaint(currentView);
							break;
					}
					break;

				case CommandsAndStates.SelectArea1:

					switch (e.Button) {

						case MouseButtons.Right:
							state = CommandsAndStates.PolygonSelect;
							handler.EndSelectArea(currentView, false, SelectionLevel.SECTION, false);
							display.Repaint(currentView);
							break;
					}
					break;

				case CommandsAndStates.SelectArea2:

					switch (e.Button) {

						case MouseButtons.Right:
							state = CommandsAndStates.SimpleSelect;
							handler.EndSelectArea(currentView, false, SelectionLevel.STATION, false);
							display.Repaint(currentView);
							break;
					}
					break;
				
				// Both tracking states cancel at path level; the new state is picked by which
				// state the listener was in.
				case CommandsAndStates.AreaSelecting:
				case CommandsAndStates.TrackInterSelection:

					switch (e.Button) {
					
						case MouseButtons.Right:
							state = state == CommandsAndStates.AreaSelecting ? CommandsAndStates.AreaSelect : CommandsAndStates.InterSelection;
							handler.EndSelectArea(currentView, false, SelectionLevel.PATH, false);
							display.Repaint(currentView);
							break;

					}
					break;

				/* ********* Set Rotation Center ********* */

				case CommandsAndStates.SetRotateCenter:
					
					// A left press sets the rotation centre at the pressed position and switches
					// to View; a right press opens popup menu 4.
					switch (e.Button) {

						case MouseButtons.Left:
							currentView.SetRotCenter(loc[0], loc[1]);
							display.Repaint(currentView);

							ActionPerformed(CommandsAndStates.View);
							break;

						case MouseButtons.Right:
							display.ShowPopupMenu(currentView, new Point(e.X, e.Y), 4);
							break;
					}
					break;

				/* ********* Rotate Object ********* */

				case CommandsAndStates.RotateObject:

					switch (e.Button) {

						case MouseButtons.Right:
							break;

						case MouseButtons.Left:
							state = CommandsAndStates.RotatingObject;
							handler.BeginRotateObject(currentView, loc);
							break;
					}
					break;

				// A right press returns to RotateObject and repaints.
				case CommandsAndStates.RotatingObject:

					switch (e.Button)  {

						case MouseButtons.Right:

							state = CommandsAndStates.RotateObject;
							display.RepaintAll();
							break;
					}
					break;
			}

			// -------------------- Update Mouse State -------------------- //

			mousePos = loc;
		}
		
		/// <summary>
		/// Follows the pointer for whatever drag or snap the current state has under way; states
		/// without a case ignore movement.
		/// </summary>
		public override void MouseMoved(object sender, MouseEventArgs e) {

			// Positions are converted by currentView, the view of the last press, while snap and
			// fixed-scale cases also check that the event came from that view.
			int[] loc = currentView.GetWinPosition(e.X, e.Y);

			switch (state) {
				// ---------------------------------------------
				//						EDITING
				// ---------------------------------------------

				case CommandsAndStates.DefineSection:
				case CommandsAndStates.InsertObject:
					UpdateSnapMarker(true, (ViewPanel)sender, loc);
					break;

				case CommandsAndStates.EditLine:
					UpdateSnapMarker(true, (ViewPanel)sender, loc);
					break;

				case CommandsAndStates.DrawPolylines:
					UpdateSnapMarker(true, (ViewPanel)sender, loc);
					break;

				case CommandsAndStates.StartpointSelect:
					UpdateSnapMarker(true, (ViewPanel)sender, loc);
					break;

				case CommandsAndStates.MoveLine:
					UpdateSnapMarker(true, (ViewPanel)sender, loc);
					break;

				// ---------------------------------------------
				//						VIEWING
				// ---------------------------------------------

				case CommandsAndStates.ViewTranslating:

					if (Control.ModifierKeys == Keys.Shift && (Control.MouseButtons & MouseButtons.Middle) != 0) {
						handler.FollowTranslate(currentView, loc);
						display.Repaint(currentView);

					} else {
						handler.FollowRotate(currentView, loc);
						display.Repaint(currentView);
					}
					break;

				// The first move away from the press position turns the press into a drag in
				// ViewTranslating and, unless only Shift and the middle button are held, switches
				// the view to a custom projection; without movement nothing happens.
				case CommandsAndStates.ViewPressed:
					if (HasMoved(loc)) {
							state = CommandsAndStates.ViewTranslating;
							if (Control.ModifierKeys != Keys.Shift || (Control.MouseButtons & MouseButtons.Middle) == 0)
								currentView.SetProjection(Projection.CUSTOM, false);

					} else {
						break;
					}

					if (Control.ModifierKeys == Keys.Shift && (Control.MouseButtons & MouseButtons.Middle) != 0) {
						handler.FollowTranslate(currentView, loc);
						display.Repaint(currentView);

					} else {
						handler.FollowRotate(currentView, loc);
						display.Repaint(currentView);
					}
					break;

				// Follows the rotation begun on a left press in ViewRotation.
				case CommandsAndStates.ViewRotating:

					handler.FollowRotatePlane(currentView, loc);
					display.Repaint(currentView);
					break;

				case CommandsAndStates.TranslatingView:

					handler.FollowTranslate(currentView, loc);
					display.Repaint(currentView);
					break;

				case CommandsAndStates.ViewContinuousZooming:

					handler.FollowZoom(currentView, loc);
					display.Repaint(currentView);
					break;

				case CommandsAndStates.ViewZoomingFrame:

					handler.FollowZoomFrame(currentView, loc);
					display.Repaint(currentView);
					break;

				// The three Moving states below follow the pointer and repaint every view.
				case CommandsAndStates.MovingModel:

					handler.FollowMoveStation(currentView, loc);
					display.RepaintAll();
					break;

                case CommandsAndStates.MovingSection:

                    handler.FollowMoveSection(currentView, loc);
                    display.RepaintAll();
                    break;

                case CommandsAndStates.MovingImage:

					handler.FollowMoveImage(currentView, loc);
					display.RepaintAll();
					break;

				// While a line is drawn in a fixed projection, the end follows the pointer, the
				// snap marker is moved and all views repaint through the Repaint command.
				case CommandsAndStates.FixedScaleNewLine:
					if ((ViewPanel)sender == currentView && currentView.IsFixedProjection()) {
						handler.FollowLine(currentView, loc);
						UpdateSnapMarker(true, currentView, loc);
						ActionPerformed(CommandsAndStates.Repaint);
					}
					break;

				case CommandsAndStates.FixedScaleNewPolyline:
					if ((ViewPanel)sender == currentView && currentView.IsFixedProjection()) {
						handler.FollowLine(currentView, loc);
						UpdateSnapMarker(true, currentView, loc);
						ActionPerformed(CommandsAndStates.Repaint);
					}
					break;

				// Follows the line move only when the event comes from the current
				// fixed-projection view.
				case CommandsAndStates.FixedScaleMoveLine:

					if ((ViewPanel)sender == currentView && currentView.IsFixedProjection()) {
						handler.FollowMoveLine(currentView, loc);
						display.RepaintAll();
					}
					break;
				// ---------------------------------------------
				//						SELECTING
				// ---------------------------------------------


				case CommandsAndStates.SelectArea3: case CommandsAndStates.SelectArea1:
					handler.FollowSelectArea(currentView, loc);
					display.Repaint(currentView);
					break;

				case CommandsAndStates.SelectArea2: case CommandsAndStates.AreaSelecting: case CommandsAndStates.TrackInterSelection:
					handler.FollowSelectArea(currentView, loc);
					display.Repaint(currentView);
					break;

				// Follows the object rotation and repaints both the main display and every view.
				case CommandsAndStates.RotatingObject:

					handler.FollowRotateObject(currentView, loc);
					display.Repaint();
					display.RepaintAll();
					break;

			}
		}
		
		/// <summary>
		/// Finishes drags begun in MousePressed; states without a case ignore releases.
		/// </summary>
		public override void MouseReleased(object sender, MouseEventArgs e) {

			int[] loc = currentView.GetWinPosition(e.X, e.Y);
			
			// Releasing the middle button while only Shift is held ends the translation before the
			// state switch below.
			if (e.Button == MouseButtons.Middle && state == CommandsAndStates.ViewTranslating && Control.ModifierKeys == Keys.Shift) {
				handler.EndTranslate(currentView, loc);
			}

			switch (state) {

				// A left release returns to View. A middle release goes back to the state saved on
				// the middle press: through ResumeCommand when it equals resumeState, as after a
				// drag begun in DrawPolylines, otherwise by setting and showing it directly.
				case CommandsAndStates.ViewTranslating:
					
					switch (e.Button) {

						case MouseButtons.Right: break;
				
						case MouseButtons.Left:
							state = CommandsAndStates.View;
							break;
						
						case MouseButtons.Middle:

							if (restoredState == resumeState)
								ActionPerformed(CommandsAndStates.ResumeCommand);
							else {
								state = restoredState;
								display.ShowCommand(restoredState);
							}
							break;
					}
					break;

				// Releasing without having moved returns to View, whichever button was pressed, so
				// a middle click without dragging also ends in View.
				case CommandsAndStates.ViewPressed:
			
					state = CommandsAndStates.View;
					break;

				case CommandsAndStates.ViewRotating:

					switch (e.Button) {

						case MouseButtons.Left:

							state = CommandsAndStates.ViewRotation;
							handler.EndRotation(currentView);
							display.Repaint(currentView);
							break;
					}
					break;

				// Ends a plane rotation and returns to ViewRotation on any button.
				case CommandsAndStates.RotationPlane:

					state = CommandsAndStates.ViewRotation;
					handler.EndRotation(currentView);
					display.Repaint(currentView);
					break;

				// A left release ends the translation at the released position and returns to
				// TranslateView.
				case CommandsAndStates.TranslatingView:

					switch (e.Button) {
			
						case MouseButtons.Left:
							state = CommandsAndStates.TranslateView;
							handler.EndTranslate(currentView, loc);
							break;
					}
					break;

				// A left release returns to ZoomContinuous without calling EndZoom, which only a
				// right press calls.
				case CommandsAndStates.ViewContinuousZooming:
					
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.ZoomContinuous;
							break;
					}
					break;

				// A left release applies the frame only if the pointer moved since the press; a
				// click without dragging ends the frame with false.
				case CommandsAndStates.ViewZoomingFrame:
					
					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.ZoomFrame;
							if (HasMoved(loc))
								handler.EndZoomFrame(currentView, true);
							else
								handler.EndZoomFrame(currentView, false);
							display.Repaint(currentView);
							break;
					}
					break;

				// A left release ends the move, accepting it only if the pointer moved since the
				// press.
				case CommandsAndStates.MovingModel:

					switch(e.Button) {
						
						
						case MouseButtons.Left:
							if (HasMoved(loc)) ActionPerformed(CommandsAndStates.MoveStation, true);
							else ActionPerformed(CommandsAndStates.MoveStation, false);
							break;

					}
					break;

				case CommandsAndStates.MovingSection:

                    switch (e.Button) {
						
						case MouseButtons.Left:
							if (HasMoved(loc)) ActionPerformed(CommandsAndStates.MoveSection, true);
							else ActionPerformed(CommandsAndStates.MoveSection, false);
							break;

					}
					break;

				case CommandsAndStates.MovingImage:

					switch(e.Button) {
						
						
						case MouseButtons.Left:
							if (HasMoved(loc)) ActionPerformed(CommandsAndStates.MoveImage, true);
							else ActionPerformed(CommandsAndStates.MoveImage, false);
							break;

					}
					break;

				// A left release after a drag ends the line as accepted; without movement the line
				// stays open until the next press, so a line can be drawn by dragging or by two
				// clicks.
				case CommandsAndStates.FixedScaleNewLine:

					switch (e.Button) {

						case MouseButtons.Left:
							if (!HasMoved(loc)) break;
							ActionPerformed(CommandsAndStates.EndLine, true);
							display.SetDisplayMode(DevManager.Display.PositionChanged);
							break;
					}
					break;

				// A left release ends the line move, accepting it only if the pointer moved.
				case CommandsAndStates.FixedScaleMoveLine:

					switch (e.Button) {

						case MouseButtons.Left:
							ActionPerformed(CommandsAndStates.MovingLine, HasMoved(loc));
							break;
					}
					break;

				/* ********* Normal Select ********* */

				case CommandsAndStates.SelectArea3:
					
					switch(e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.PartialSelect;
							bool complement = Control.ModifierKeys == Keys.Control;
							handler.EndSelectArea(currentView, true, SelectionLevel.PARTIAL, complement);
							display.ShowCommand(state);
							display.RepaintAll();
							break;

					}
					break;

				case CommandsAndStates.SelectArea1:
					
					switch(e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.PolygonSelect;
							bool complement = Control.ModifierKeys == Keys.Control;
							handler.EndSelectArea(currentView, true, SelectionLevel.SECTION, complement);
							display.ShowCommand(state);
							display.RepaintAll();
							break;

					}
					break;

				case CommandsAndStates.SelectArea2:

					switch (e.Button) {

						case MouseButtons.Left:
							state = CommandsAndStates.SimpleSelect;
							bool complement = Control.ModifierKeys == Keys.Control;
							handler.EndSelectArea(currentView, true, SelectionLevel.STATION, complement);
							display.ShowCommand(state);
							display.RepaintAll();
							break;
					}
					break;

				// The intersection flag picks both the state to return to and the selection level.
				case CommandsAndStates.AreaSelecting:
				case CommandsAndStates.TrackInterSelection:

					switch(e.Button) {

						case MouseButtons.Left:
							bool inter = state == CommandsAndStates.TrackInterSelection;
							state = inter ? CommandsAndStates.InterSelection : CommandsAndStates.AreaSelect;
							bool complement = Control.ModifierKeys == Keys.Control;
							handler.EndSelectArea(currentView, true, inter ? SelectionLevel.Intersections : SelectionLevel.PATH, complement);
							display.ShowCommand(state);
							display.RepaintAll();
							break;

					}
					break;

				// A left release returns to RotateObject and repaints.
				case CommandsAndStates.RotatingObject:

					switch (e.Button) {
						
						case MouseButtons.Left:

							state = CommandsAndStates.RotateObject;
							HasMoved(loc);

							display.RepaintAll();
							break;

					}
					break;

			}
		}
		
		/// <summary>
		/// Zooms the current view about the pointer position with the wheel distance converted to
		/// view units, unlike the Zoom command, which passes no centre.
		/// </summary>
		public override void MouseWheel(object sender, MouseEventArgs e) {

			int[] p = currentView.GetWinPosition(e.X, e.Y);
			// ToOglDistance takes a window distance: a notch (Delta 120) zooms as far as a
			// 120 pixel drag moves on the 2D surface
			double increments = currentView.ToOglDistance(0, e.Delta)[1];
			handler.ZoomBy(currentView, p, (float)increments);
			display.Repaint(currentView);
		}

		/// <summary>
		/// A click while in AreaSelecting or SimpleSelect opens the properties display, subject to
		/// the Properties disable flag.
		/// </summary>
		public override void MouseClicked(object sender, EventArgs e) {

			if (state == CommandsAndStates.AreaSelecting || state == CommandsAndStates.SimpleSelect) {
				ActionPerformed(CommandsAndStates.Properties);
			}
		}

		#endregion

		#region Key listener implementation

		/// <summary>
		/// Shift during a middle drag is handled first; otherwise the key goes through the table
		/// chosen by activeKeys and then, unless returned early, through the shared switch below.
		/// </summary>
		public void KeyPressed(object sender, KeyEventArgs e) {

			// While a middle-button drag translates, pressing Shift pushes the matrix at the last
			// press position once and returns, so the key goes nowhere else.
			if (e.KeyCode == Keys.ShiftKey &&
					(Control.MouseButtons & MouseButtons.Middle) != 0 &&
					state == CommandsAndStates.ViewTranslating) {

				if (!shiftPressed) {
					handler.PushMatrix(currentView, mousePos);
				}
				shiftPressed = true;
				return;
			}

			switch (activeKeys) {

				// After this single-key table the shared switch below also runs for the same key.
				case CommandKeySet.SHORTCUTS:

					switch (e.KeyCode) {
						// plus sign
						case Keys.Add:
							ActionPerformed(CommandsAndStates.ModelResize, 1);
							break;
						// minus sign
						case Keys.Subtract:
							ActionPerformed(CommandsAndStates.ModelResize, -1);
							break;

						case Keys.F1:
							display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
							break;

						case Keys.A:
							ActionPerformed(CommandsAndStates.ObjectShowHide, 0);
							break;

						case Keys.B:
							ActionPerformed(CommandsAndStates.ColourBackground, false);
							break;

						case Keys.C:
							ActionPerformed(CommandsAndStates.CenterView);
							break;

						case Keys.D:
							handler.RemoveSelection();
							display.RepaintAll();
							break;

						case Keys.D1:
							ActionPerformed(CommandsAndStates.SetProjection, 0);
							break;

						case Keys.D2:
							ActionPerformed(CommandsAndStates.SetProjection, 1);
							break;

						case Keys.D3:
							ActionPerformed(CommandsAndStates.SetProjection, 2);
							break;

						case Keys.D4:
							ActionPerformed(CommandsAndStates.SetProjection, 3);
							break;

						case Keys.F:
							ActionPerformed(CommandsAndStates.Fullscreen);
							break;

						case Keys.G:
							ActionPerformed(CommandsAndStates.ObjectShowHide, 2);
							break;

						case Keys.L:
							ActionPerformed(CommandsAndStates.Lighting);
							break;

						case Keys.N:
							ActionPerformed(CommandsAndStates.ShowNormals);
							break;

						case Keys.O:
							ActionPerformed(CommandsAndStates.OpenFile);
							break;

						case Keys.R:
							ActionPerformed(CommandsAndStates.View);
							break;

						case Keys.S:
							ActionPerformed(CommandsAndStates.PolygonSelect);
							break;

						case Keys.T:
							ActionPerformed(CommandsAndStates.TranslateView);
							break;

						case Keys.W:
							ActionPerformed(CommandsAndStates.ColourBackground, true);
							break;

						case Keys.X:
							ActionPerformed(CommandsAndStates.Zoom, -1);
							break;

						case Keys.Z:
							ActionPerformed(CommandsAndStates.Zoom, 1);
							break;
					}
					break;

				// Only the shared switch handles keys in this set.
				case CommandKeySet.STANDARD:
					
					break;

				// The Shift table is good for one key: any non-Shift key puts activeKeys back to
				// STANDARD. A matched Shift shortcut returns before the shared switch; an
				// unmatched key falls through to it.
				case CommandKeySet.SHIFT:

					// True only for a non-Shift key pressed with Shift held; the default case
					// clears it again when no shortcut matches.
					bool setShift = 
						e.Shift && e.KeyCode != Keys.ShiftKey;

					if (setShift) {
						
						switch(e.KeyCode) {

							case Keys.A:
								ActionPerformed(CommandsAndStates.ShowAxis);
								break;

							case Keys.F:
								ActionPerformed(CommandsAndStates.OpenFile);
								break;

							case Keys.F1:
								display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
								break;

							case Keys.P:
								ActionPerformed(CommandsAndStates.PrintLayout);
								break;

							case Keys.S:
								ActionPerformed(CommandsAndStates.SaveFile);
								break;

							case Keys.V:
								((DevManager) display).ReValidateAllSections();
								break;

							default :
								setShift = false;
								break;
						}
					}

					if (e.KeyCode != Keys.ShiftKey) activeKeys = CommandKeySet.STANDARD;
					if (setShift) return;

					break;

				// Any other key set returns without handling.
				default:
					return;
			}

			// Shared keys for the SHORTCUTS and STANDARD sets, and for SHIFT keys that matched no
			// Shift shortcut.
			switch (e.KeyCode) {

				// carriage return
				case Keys.Return:
					
					// Only finish drift position if possible: a picked point is added, else the section ends
					if (state == CommandsAndStates.DefineSection && handler.BoundaryPointPicked)
						ActionPerformed(CommandsAndStates.Extend);
					else if (state == CommandsAndStates.DefineSection)
						ActionPerformed(CommandsAndStates.EndSection, true);
					else if (state == CommandsAndStates.InsertObject)
						ActionPerformed(CommandsAndStates.InsertDone);
					break;

				// escape
				case Keys.Escape:
					// Escape cancels according to the current mode, as CancelCommand describes.
					ActionPerformed(CommandsAndStates.CancelCommand);
					break;

				// delete key
				case Keys.Delete:

					// Delete only opens the delete confirmation in AreaSelect or SimpleSelect.
					if (state != CommandsAndStates.AreaSelect  && state != CommandsAndStates.SimpleSelect )
						break;

					ActionPerformed(CommandsAndStates.DeleteSection);
					break;
                    
                // Shift+X arms the Shift table for the next key.
                case Keys.X:
					// shift key (pressed, not released)
					if (e.Shift)
						activeKeys = CommandKeySet.SHIFT;
					break;
                    
                // e.Control is true whenever Ctrl is held, so other modifiers held along with it
                // do not stop the undo.
                case Keys.Z:
					// control key (pressed, not released)
					if (e.Control) {
						handler.UndoMove();
						display.RepaintAll();
					}
					
					break;

				// B marks a destination without checking modifiers.
				case Keys.B:

					handler.MarkDestination();
					display.RepaintAll();
					break;

				// C clears destinations only when neither Ctrl nor Alt is held.
				case Keys.C:

					if (!e.Control && !e.Alt) {
						handler.ClearDestinations();
						display.RepaintAll();
					}
					break;

				// Ctrl+Alt+D copies the handler's text for the selection; the empty check matters
				// because Clipboard.SetText rejects null or empty text.
				case Keys.D:

					if (e.Alt && e.Control) {
						String info = handler.GetDebugInfoFromSelection(state);
						if (!string.IsNullOrEmpty(info)) {
							Clipboard.SetText(info);
						}
					}
					break;

                // Shift alone toggles texture drawing; without it, and only while textures are
                // drawn, a dialog offers a bmp file, loaded only on OK, and the dialog is disposed
                // afterwards.
                case Keys.Y:
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        ((DevManager)display).GetFrame().DrawUsingTexture = !((DevManager)display).GetFrame().DrawUsingTexture;
                        display.RepaintAll();
                    }
                    else
                    {
                        if (((DevManager)display).GetFrame().DrawUsingTexture)
                        {
                            OpenFileDialog ofd = new OpenFileDialog
                            {
                                Title = "Open Image",
                                Filter = "bmp files (*.bmp)|*.bmp"
                            };

                            if (ofd.ShowDialog() == DialogResult.OK)
                                NeHeTexture.LoadBmp(ofd.FileName);

                            display.RepaintAll();
                            ofd.Dispose();
                        }
                    }

                    break;

                // Each press scales the texture factor by 1.1487, about the fifth root of 2, so
                // five L presses double it and five M presses halve it.
                case Keys.L:
                    if (((DevManager)display).GetFrame().DrawUsingTexture)
                    {
                        ViewPanel.TexFactor *= 1.1487;
                        display.RepaintAll();
                    }
                    break;

                case Keys.M:
                    if (((DevManager)display).GetFrame().DrawUsingTexture)
                    {
                        ViewPanel.TexFactor /= 1.1487;
                        display.RepaintAll();
                    } 
                    break;
                
				// Ctrl+Alt+F creates a SelectControl and initialises it with the display's frame.
				case Keys.F:

					if (e.Control && e.Alt)
                        new SelectControl().Init(((DevManager)display).GetFrame());

					break;

				// Ctrl+Alt+O flips a static flag on MovingObject.
				case Keys.O:

					if (e.Control && e.Alt)
						MovingObject.DrawVehicleFrontToFace = !MovingObject.DrawVehicleFrontToFace;

					break;

				case Keys.I:

					if (e.Control && e.Alt) {
						ElementList list = ((DevManager)display).GetScene().GetSelection().GetGraph();
						int n = list.Count;
						string s = "    ";
						
						Console.WriteLine("");
						Console.WriteLine("Element count: " + n);
						for (int i=0; i<n; i++) {
							Edge edge = list[i] as Edge;
							if (edge != null) {
								Console.Write("Edge: " + edge.ID);
								if (edge.IsVisible()) 
									Console.WriteLine(" (" + edge.Length + "m)");
								else
									Console.WriteLine(" (binding)");
								Console.WriteLine(s + "-> Vertex: " + edge.Begin.ID);
								Console.WriteLine(s + "-> Vertex: " + edge.End.ID);
							} else {
								Vertex vertex = (Vertex) list[i];
								Console.WriteLine("Vertex: " + vertex.ID);
								for (int j=0; j<vertex.Connections.Count; j++)
									Console.WriteLine(s + "-> Edge: " + vertex.Connections[j].ID);
							}
						}
					}
					break;
                
				// Ctrl+Alt+J flips the debug level through ToggleDebug.
				case Keys.J:

					if (e.Control && e.Alt)
						ActionPerformed(CommandsAndStates.ToggleDebug);
				
					break;

				// Ctrl+Alt+K writes to a chosen text file; a false return shows a warning that the
				// file may be partly written, and an exception is printed to the console and shown
				// in a message box. The dialog is disposed in both cases.
				case Keys.K:

					if (e.Control && e.Alt) {
						SaveFileDialog exf = new SaveFileDialog() { Filter = "Textdokument (*.txt)|*.txt" };

						if (exf.ShowDialog() == DialogResult.OK)
                            try
                            {
                                if (!MineAreaTimes.WriteFile(exf.FileName))
                                    MessageBox.Show(((DevManager)display).GetFrame(),
                                                    "The file cannot be completed, some parts may have been written.",
                                                    Path.GetFileName(exf.FileName), MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					    }
					    catch (Exception ex)
                            {
                                string txt = "The file cannot be written.";
                                Console.WriteLine(txt);
                                Console.WriteLine("(" + ex.Message + ")");
                                MessageBox.Show(((DevManager)display).GetFrame(), txt, Path.GetFileName(exf.FileName),
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                                MessageBoxDefaultButton.Button1);
                            }
                        exf.Dispose();
                    }
                    break;
                
				case Keys.U:

					// Ctrl+Alt+U marks the key handled, turns on segment states, and for each
					// section resets the first segment's state, adds state (2, 10, true), colours
					// its first appearance blue and clears the drawing cache. Each section must be
					// a SegmentedSection with at least one segment.
					if (e.Control && e.Alt) {
						e.Handled = true;

                        ((DevManager) display).GetFrame().ShowSegmentStates = true;

                        SceneGraph scene = ((DevManager)display).GetScene();
                        for (int i = 0; i < scene.SectionCount; i++) {
                            SceneElement element = (SceneElement) ((SegmentedSection) scene.GetSection(i)).GetSegments()[0];
                            element.ClearState();
                            element.AddState(2, 10, true);
                            element.Appearances[0].Colour = Colour.Blue;
                            scene.GetSection(i).ClearDrawingCache();
						}

						display.RepaintAll();
					}
					break;

			}
		}

		/// <summary>
		/// Releasing Shift during a middle drag ends the translation at position (0,0), pushes the
		/// matrix again at the last press position and switches to a custom projection, so the same
		/// drag goes on rotating.
		/// </summary>
		public void KeyReleased(object sender, KeyEventArgs e) {

			if (e.KeyCode == Keys.ShiftKey) {
				
				if((Control.MouseButtons & MouseButtons.Middle) != 0 &&
						state == CommandsAndStates.ViewTranslating) {

					int[] pos = new int[2];
					handler.EndTranslate(currentView, pos);
					handler.PushMatrix(currentView, mousePos);
					currentView.SetProjection(Projection.CUSTOM, false);
				}
				shiftPressed = false;
			}
		}

		/// <summary>
		/// Character key presses need no handling.
		/// </summary>
		public void KeyPressed(object sender, KeyPressEventArgs e) {

		}
		#endregion

		#region Button Listener Implementation
		
		/// <summary>
		/// A toolbar click runs this listener's command; the event arguments are not read.
		/// </summary>
		public void ButtonPressed(object sender, C1.Win.C1Command.ClickEventArgs e) {
			ActionPerformed(command);
		}
		#endregion

		#region Utility Methods
		
		/// <summary>
		/// Moves the Active flag from the old current view to the new one; passing the current view
		/// again changes nothing.
		/// </summary>
		public void SetCurrent(ViewPanel view) {
			
			if (view != currentView) {
				if (currentView != null) currentView.Active = false;
				currentView = view;
				currentView.Active = true;
			}
		}

		/// <summary>
		/// Disabling the command that is the current state first drops to NoSelection. Only View,
		/// DeleteSection, DrawPolylines and Properties have flags here, and the DrawPolylines flag
		/// also covers ClosedPolylines in IsDisabled.
		/// </summary>
		public void Enable(CommandsAndStates command, bool enable) {

			bool disable = !enable;
			if (disable && command == state)
				ActionPerformed(CommandsAndStates.NoSelection);

			switch(command) {
				case CommandsAndStates.View: 
					disabledCommands[0] = disable; 
					break;
				case CommandsAndStates.DeleteSection: 
					disabledCommands[1] = disable; 
					break;
				case CommandsAndStates.DrawPolylines: 
					disabledCommands[2] = disable;
					break;
				case CommandsAndStates.Properties:
					disabledCommands[4] = disable;
					break;
			}
		}

		/// <summary>
		/// Chooses the shortcut table KeyPressed uses; the Shift table resets itself to STANDARD
		/// after one key.
		/// </summary>
		public void SetActiveKeys(CommandKeySet activeKeys) {
			this.activeKeys = activeKeys;
		}

		/// <summary>
		/// Only the extruding set has a flag: modal commands pass false on entry, disabling the
		/// area, simple and polygon selections through index 3, and their completions pass true.
		/// </summary>
		private void Enable(InstructionSet commands, bool enable) {

			if (commands == InstructionSet.EXTRUDING)
				disabledCommands[3] = !enable;
		}

		/// <summary>
		/// Maps a command to its flag; commands without one are never disabled.
		/// </summary>
		private bool IsDisabled(CommandsAndStates command) {
			switch(command) {
				
				case CommandsAndStates.View: 
					return disabledCommands[0];

				case CommandsAndStates.DeleteSection: 
					return disabledCommands[1];

				case CommandsAndStates.DrawPolylines:
				case CommandsAndStates.ClosedPolylines:
					return disabledCommands[2];

				case CommandsAndStates.Properties:
					return disabledCommands[4];

				case CommandsAndStates.AreaSelect:
				case CommandsAndStates.SimpleSelect: 
				case CommandsAndStates.PolygonSelect:
					return disabledCommands[3];
			}
			return false;
		}

		/// <summary>
		/// Acts only while snap tracking is on and the event came from the current view: visible
		/// moves the marker to the position, otherwise the snap ends. currentPos may be null when
		/// hiding.
		/// </summary>
		private void UpdateSnapMarker(bool visible, ViewPanel view, int[] currentPos) {

			if (trackMovement && view == currentView) {

				if (visible)
					handler.FollowSnap(currentView, currentPos);

				else
					handler.EndSnap(currentView);

				display.Repaint(currentView);
			}
		}

		/// <summary>
		/// Compares exact window positions with the last press: (10,20) against (10,21) counts as
		/// moved, while the same pixel does not.
		/// </summary>
		private bool HasMoved(int[] currentPos) {
			return (currentPos[X] != mousePos[X]
					|| currentPos[Y] != mousePos[Y]);
		}

		/// <summary>
		/// Detaches from the tool's event when it closes; ActionPerformed attaches it each time a
		/// tool is created.
		/// </summary>
		private void Tool_ToolClosedEvent(MiningTool tool) {
			tool.ToolClosedEvent -= Tool_ToolClosedEvent;
		}

		#endregion
	}
}
