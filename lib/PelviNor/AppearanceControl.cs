/*
 * Settings page with one check box that turns section appearance on or off and enables the panel
 * beneath it to match. Init reads the frame's ShowSegmentStates into the box and remembers that
 * value. Later changes made while the control is enabled trigger VerifySections with the new
 * state, and Cancel restores the remembered value through the same handler.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ExtendedPanel;
using Extensions;
using PelviNor;

#endregion

namespace PelviNor
{
    public class AppearanceControl : SettingsControl, DualBackgroundControl
    {
        /// <summary>
        /// Value of ShowSegmentStates read in Init, which Cancel puts back.
        /// </summary>
        private bool originalAppearanceValue;
        private IContainer components;
        private ExtendedPanel.ExtendedPanel extendedPanelAppearance;
        private Label labelAppearance;
        private CheckBox checkBoxDrawUsingAppearance;
        private Panel panelDrawUsingAppearance;

        public AppearanceControl()
        {
            InitializeComponent();
        }

        public override void Init(ActionListener eventManager, string description, DevManager manager)
        {
            base.Init(eventManager, description, manager);

            originalAppearanceValue = manager.GetFrame().ShowSegmentStates;
            // Setting the box inside Disable/Enable keeps the change handler, which tests
            // IsEnabled, from triggering VerifySections for the initial value.
            Disable();
            checkBoxDrawUsingAppearance.Checked = originalAppearanceValue;
            panelDrawUsingAppearance.Enabled = checkBoxDrawUsingAppearance.Checked;
            Enable();
        }

        public override void Accept()
        {
        }

        public override void Cancel()
        {
            // Setting Checked reruns the change handler when the value differs, so an altered box
            // sends VerifySections with the original state if the control is enabled.
            checkBoxDrawUsingAppearance.Checked = originalAppearanceValue;
        }

        public Color PanelBackColor
        {
            get
            {
                return extendedPanelAppearance.BackColor;
            }
            set
            {
                extendedPanelAppearance.BackColor = value;
            }
        }

        public CornerStyle PanelCornerStyle
        {
            get
            {
                return extendedPanelAppearance.CornerStyle;
            }
            set
            {
                extendedPanelAppearance.CornerStyle = value;
            }
        }

        private void checkBoxDrawUsingAppearance_CheckedChanged(object sender, System.EventArgs e)
        {
            panelDrawUsingAppearance.Enabled = checkBoxDrawUsingAppearance.Checked;
            if (IsEnabled())
            {
                Trigger(CommandsAndStates.VerifySections, checkBoxDrawUsingAppearance.Checked);
            }
        }

        #region Component designer code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            extendedPanelAppearance = new ExtendedPanel.ExtendedPanel();
            panelDrawUsingAppearance = new Panel();
            labelAppearance = new Label();
            checkBoxDrawUsingAppearance = new CheckBox();
            extendedPanelAppearance.SuspendLayout();
            SuspendLayout();
            // 
            // extendedPanelAppearance
            // 
            extendedPanelAppearance.BorderColor = Color.Gray;
            extendedPanelAppearance.CaptionColorOne = Color.White;
            extendedPanelAppearance.CaptionColorTwo = Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            extendedPanelAppearance.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            extendedPanelAppearance.CaptionTextColor = Color.Black;
            extendedPanelAppearance.Controls.Add(panelDrawUsingAppearance);
            extendedPanelAppearance.Controls.Add(labelAppearance);
            extendedPanelAppearance.Controls.Add(checkBoxDrawUsingAppearance);
            extendedPanelAppearance.DirectionCtrlColor = Color.DarkGray;
            extendedPanelAppearance.DirectionCtrlHoverColor = Color.Orange;
            extendedPanelAppearance.Location = new Point(16, 16);
            extendedPanelAppearance.Name = "extendedPanelAppearance";
            extendedPanelAppearance.ShowCaption = false;
            extendedPanelAppearance.Size = new Size(264, 223);
            extendedPanelAppearance.TabIndex = 4;
            // 
            // panelDrawUsingAppearance
            // 
            panelDrawUsingAppearance.Location = new Point(20, 64);
            panelDrawUsingAppearance.Name = "panelDrawUsingAppearance";
            panelDrawUsingAppearance.Size = new Size(224, 136);
            panelDrawUsingAppearance.TabIndex = 10;
            // 
            // labelAppearance
            // 
            labelAppearance.AutoSize = true;
            labelAppearance.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelAppearance.Location = new Point(16, 16);
            labelAppearance.Name = "labelAppearance";
            labelAppearance.Size = new Size(83, 15);
            labelAppearance.TabIndex = 0;
            labelAppearance.Text = "Appearance";
            // 
            // checkBoxDrawUsingAppearance
            // 
            checkBoxDrawUsingAppearance.AutoSize = true;
            checkBoxDrawUsingAppearance.Location = new Point(20, 40);
            checkBoxDrawUsingAppearance.Name = "checkBoxDrawUsingAppearance";
            checkBoxDrawUsingAppearance.Size = new Size(176, 17);
            checkBoxDrawUsingAppearance.TabIndex = 2;
            checkBoxDrawUsingAppearance.Text = "Enable appearance for sections";
            checkBoxDrawUsingAppearance.UseVisualStyleBackColor = true;
            checkBoxDrawUsingAppearance.CheckedChanged += new System.EventHandler(checkBoxDrawUsingAppearance_CheckedChanged);
            // 
            // AppearanceControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(extendedPanelAppearance);
            Name = "AppearanceControl";
            extendedPanelAppearance.ResumeLayout(false);
            extendedPanelAppearance.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

    }
}
