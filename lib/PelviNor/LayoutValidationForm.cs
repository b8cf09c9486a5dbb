/*
 * Shows one validation tool at a time inside panelMain, where it replaces the three start buttons.
 * A tool is picked by ShowTool, by the two tool buttons, or on Load when SetStartMode was given 1.
 * DisplayTool docks the chosen control, and if the control implements IToolWithUserInterface it
 * becomes CurrentTool and the apply buttons appear. Apply and "Apply and close" both go through
 * the private Apply, which hands the work to CurrentTool. The window closes only when that call
 * succeeds.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

using Extensions;

namespace PelviNor
{
    public partial class LayoutValidationForm : UserControl, IToolWithUserInterfaceHost
    {
        public enum ToolTypeEnum
        {
            DuplicatePoints,
            DevelopmentDirection
        }

        /// <summary>
        /// Set only by DisplayTool. While it is null the start buttons are still shown, and Apply
        /// reports success without doing anything.
        /// </summary>
        private IToolWithUserInterface CurrentTool;
        /// <summary>
        /// Read only in the Load handler, so SetStartMode must be called before the control first
        /// loads.
        /// </summary>
        private int StartMode;

        /// <summary>
        /// All arguments are optional, but DisplayTool throws for any tool control unless both
        /// handler and layoutControl were supplied.
        /// </summary>
        public LayoutValidationForm(CommandHandler handler = null, SceneGraph layout = null, DeveloperGUI layoutControl = null)
        {
            Handler = handler;
            Layout = layout;
            LayoutControl = layoutControl;
            InitializeComponent();
        }

        public void SetStartMode(int mode)
        {
            StartMode = mode;
        }

        public void ShowTool(ToolTypeEnum tool)
        {
            switch (tool)
            {
                case ToolTypeEnum.DevelopmentDirection:
                    DisplayTool(new LayoutValidationDevelopmentDirectionControl());
                    break;
                case ToolTypeEnum.DuplicatePoints:
                    DisplayTool(new LayoutValidationDuplicatePointsControl(LayoutValidationDuplicatePointsControl.ModeEnum.DuplicatePoints));
                    break;
            }
        }

        /// <summary>
        /// Needs a non-null LayoutControl. The listener is optional, but the repaint always
        /// happens.
        /// </summary>
        public void ShowSelection()
        {
            var listener = LayoutControl.ModelView.GetListener();

            if (listener != null)
            {
                listener.ActionPerformed(CommandsAndStates.Repaint, null);
            }

            this.LayoutControl.RepaintAll();
        }

        public void ZoomToSelection()
        {
            var listener = LayoutControl.ModelView.GetListener();

            if (listener != null)
            {
                listener.ActionPerformed(CommandsAndStates.ZoomSelect, null);
            }

            this.LayoutControl.RepaintAll();
        }

        /// <summary>
        /// Controls that are not tools are docked too, but CurrentTool and the button visibility
        /// are left unchanged.
        /// </summary>
        private void DisplayTool(Control tool)
        {
            if (tool as IToolWithUserInterface != null)
            {
                // Checked before CurrentTool is assigned, so a failed check keeps the previous
                // tool active.
                if ((this.Handler == null) || this.LayoutControl == null)
                {
                    throw new Exception("A command handler and a layout control must be assigned in the layout validation tool host form before using its tools!");
                }

                this.buttonApply.Visible = this.buttonOk.Visible = true;

                this.CurrentTool = (IToolWithUserInterface)tool;
                // Gives the tool this host, so it can call ShowSelection or ZoomToSelection back.
                this.CurrentTool.ToolHost = this;
            }

            // Clearing removes the start buttons or the previous tool, so exactly one control is
            // ever shown.
            panelMain.Controls.Clear();
            tool.Dock = DockStyle.Fill;
            panelMain.Controls.Add(tool);
        }

        /// <summary>
        /// Returns the tool's result, or true when no tool is active. The wait cursor is reset on
        /// both paths.
        /// </summary>
        private bool Apply(out string error)
        {
            error = null;

            if (this.CurrentTool != null)
            {
                Cursor.Current = Cursors.WaitCursor;

                if (!this.CurrentTool.Apply(out error))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(error, "Tool error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            Cursor.Current = Cursors.Default;

            return true;
        }

        #region Public Properties

        public CommandHandler Handler { get; private set; }
        public SceneGraph Layout { get; set; }
        public DeveloperGUI LayoutControl { get; private set; }

        #endregion

        #region Eventhandler

        /// <summary>
        /// If VerifyLayout throws, its error is shown and no verify result message follows.
        /// </summary>
        private void c1ButtonVerifyLayout_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            System.Collections.Generic.List<SectionData> updated = null;

            try
            {
                updated = Handler.VerifyLayout();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Verify error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            if (updated != null && updated.Count > 0)
            {
                this.LayoutControl.RepaintAll();

                // For fixed segments A and B, the message ends "Fixed segments:A" followed by a
                // new line and "B", so the first name follows the colon directly.
                MessageBox.Show(
                    $"Verify complete. Found {updated.Count} issues which are corrected!\nFixed segments:{string.Join("\n", updated.Select(o => o.Name).ToArray())}",
                    "Verify complete",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Verify complete. No issues found!", "Verify complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ButtonGaps_Click(object sender, EventArgs e)
        {
            DisplayTool(new LayoutValidationDuplicatePointsControl(LayoutValidationDuplicatePointsControl.ModeEnum.DuplicatePoints));
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            string error;

            if (this.Apply(out error))
            {
                // Needs the control to sit in a container on a form. Not reached when Apply fails,
                // so the error stays visible.
                this.Parent.FindForm().Close();
            }
        }

        private void buttonSetDevelopmentDirection_Click(object sender, EventArgs e)
        {
            DisplayTool(new LayoutValidationDevelopmentDirectionControl());
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Parent.FindForm().Close();
        }

        private void ButtonApply_Click(object sender, EventArgs e)
        {
            string error;
            // Any error has already been shown inside Apply.
            Apply(out error);
        }

        private void LayoutValidationForm_Load(object sender, EventArgs e)
        {
            // Mode 1 opens the duplicate-points control in ConnectPointsAndLines mode. Any other
            // value keeps the start buttons.
            if (StartMode == 1)
            {
                DisplayTool(new LayoutValidationDuplicatePointsControl(LayoutValidationDuplicatePointsControl.ModeEnum.ConnectPointsAndLines));
            }
        }

        #endregion
    }
}
