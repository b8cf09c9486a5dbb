/*
 * Settings page that lets the user pick a one-view or a four-view layout with two button-style
 * radio buttons inside one panel. Checking either button runs Apply, which triggers the ViewLayout
 * command, and GetViewCollection maps the checked button back to a ViewLayout value.
 * SetViewCollection loads the current layout and records it as the value that Cancel later
 * restores and reapplies.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ExtendedPanel;
using Extensions;
using PelviNor;

#endregion

namespace Extensions
{
    public class ViewLayoutControl : SettingsControl, DualBackgroundControl
    {
        /// <summary>
        /// Layout last passed to SetViewCollection, which Cancel reverts the buttons to.
        /// </summary>
        private ViewLayout selectedLayout;

        private Container components;
        private RadioButton radioButtonImageOneView;
        private RadioButton radioButtonImageFourViews;
        private ExtendedPanel.ExtendedPanel extendedPanelLayouts;
        private Label labelLayouts;
        private Label labelDescription;

        public ViewLayoutControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(ViewLayoutControl));
            radioButtonImageOneView = new RadioButton();
            radioButtonImageFourViews = new RadioButton();
            extendedPanelLayouts = new ExtendedPanel.ExtendedPanel();
            labelLayouts = new Label();
            labelDescription = new Label();
            extendedPanelLayouts.SuspendLayout();
            SuspendLayout();
            // 
            // radioButtonImageOneView
            // 
            radioButtonImageOneView.Appearance = Appearance.Button;
            radioButtonImageOneView.Image = (Image)(resources.GetObject("radioButtonImageOneView.Image"));
            radioButtonImageOneView.Location = new Point(24, 48);
            radioButtonImageOneView.Name = "radioButtonImageOneView";
            radioButtonImageOneView.Size = new Size(35, 35);
            radioButtonImageOneView.TabIndex = 8;
            radioButtonImageOneView.CheckedChanged += SelectViewLayout;
            // 
            // radioButtonImageFourViews
            // 
            radioButtonImageFourViews.Appearance = Appearance.Button;
            radioButtonImageFourViews.Image = (Image)(resources.GetObject("radioButtonImageFourViews.Image"));
            radioButtonImageFourViews.Location = new Point(80, 48);
            radioButtonImageFourViews.Name = "radioButtonImageFourViews";
            radioButtonImageFourViews.Size = new Size(35, 35);
            radioButtonImageFourViews.TabIndex = 9;
            radioButtonImageFourViews.CheckedChanged += SelectViewLayout;
            // 
            // extendedPanelLayouts
            // 
            extendedPanelLayouts.BorderColor = Color.Gray;
            extendedPanelLayouts.CaptionColorOne = Color.White;
            extendedPanelLayouts.CaptionColorTwo = Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            extendedPanelLayouts.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            extendedPanelLayouts.CaptionTextColor = Color.Black;
            extendedPanelLayouts.Controls.Add(labelDescription);
            extendedPanelLayouts.Controls.Add(labelLayouts);
            extendedPanelLayouts.Controls.Add(radioButtonImageOneView);
            extendedPanelLayouts.Controls.Add(radioButtonImageFourViews);
            extendedPanelLayouts.DirectionCtrlColor = Color.DarkGray;
            extendedPanelLayouts.DirectionCtrlHoverColor = Color.Orange;
            extendedPanelLayouts.Location = new Point(16, 16);
            extendedPanelLayouts.Name = "extendedPanelLayouts";
            extendedPanelLayouts.ShowCaption = false;
            extendedPanelLayouts.Size = new Size(264, 144);
            extendedPanelLayouts.TabIndex = 8;
            // 
            // labelLayouts
            // 
            labelLayouts.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelLayouts.Location = new Point(16, 16);
            labelLayouts.Name = "labelLayouts";
            labelLayouts.TabIndex = 10;
            labelLayouts.Text = "Layout options";
            // 
            // labelDescription
            // 
            labelDescription.Location = new Point(16, 96);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(232, 32);
            labelDescription.TabIndex = 11;
            labelDescription.Text = "Controls the layout of 3D-views within the main window.";
            // 
            // ViewLayoutControl
            // 
            Controls.Add(extendedPanelLayouts);
            Name = "ViewLayoutControl";
            Size = new Size(296, 312);
            extendedPanelLayouts.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        public override void Accept()
        {
        }

        /// <summary>
        /// Restores the buttons to the remembered layout and triggers ViewLayout again, so the view
        /// goes back to it even if the user applied another choice in the meantime.
        /// </summary>
        public override void Cancel()
        {
            SetViewCollection(selectedLayout);
            Apply();
        }

        public override void Apply()
        {
            Trigger(CommandsAndStates.ViewLayout);
        }

        public override void Close()
        {
            Close(CommandsAndStates.CloseViewLayout);
        }

        /// <summary>
        /// Reads the layout from the buttons. With neither checked, as after SetViewCollection with
        /// an unrecognised value, it yields VIEWLAYOUT_UNDEFINEDFRAME.
        /// </summary>
        public ViewLayout GetViewCollection()
        {
            if (radioButtonImageOneView.Checked)
            {
                return ViewLayout.VIEWLAYOUT_IMG_ONE;
            }
            if (radioButtonImageFourViews.Checked)
            {
                return ViewLayout.VIEWLAYOUT_IMG_FOUR;
            }
            return ViewLayout.VIEWLAYOUT_UNDEFINEDFRAME;
        }

        public void SetViewCollection(ViewLayout layout)
        {
            selectedLayout = layout;
            Disable();
            switch (layout)
            {
                case ViewLayout.VIEWLAYOUT_IMG_ONE:
                    radioButtonImageOneView.Checked = true;
                    break;
                case ViewLayout.VIEWLAYOUT_IMG_FOUR:
                    radioButtonImageFourViews.Checked = true;
                    break;
                // Any other value unchecks both buttons, so GetViewCollection then reports
                // VIEWLAYOUT_UNDEFINEDFRAME.
                default:
                    if (radioButtonImageOneView.Checked)
                    {
                        radioButtonImageOneView.Checked = false;
                    }
                    if (radioButtonImageFourViews.Checked)
                    {
                        radioButtonImageFourViews.Checked = false;
                    }
                    break;
            }
            Enable();
        }

        public Color PanelBackColor
        {
            get
            {
                return extendedPanelLayouts.BackColor;
            }
            set
            {
                extendedPanelLayouts.BackColor = value;
            }
        }

        public CornerStyle PanelCornerStyle
        {
            get
            {
                return extendedPanelLayouts.CornerStyle;
            }
            set
            {
                extendedPanelLayouts.CornerStyle = value;
            }
        }

        /// <summary>
        /// Both buttons share the panel, so a switch raises CheckedChanged on the button being
        /// unchecked and on the one being checked. The Checked test lets only the latter call
        /// Apply, so it runs once per switch.
        /// </summary>
        private void SelectViewLayout(object sender, System.EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                Apply();
            }
        }
    }
}
