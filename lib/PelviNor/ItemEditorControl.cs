/*
 * Shows a 3D view beside an item property panel and lets the panel move between the control's
 * right edge and a floating owned tool window. Setting PropertyLocation re-parents the panel and
 * resizes the view, and CreateForm builds the floating window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviNor {
    public partial class ItemEditorControl: UserControl {
        public ItemEditorControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Starts as Internal, the enum's zero value, which matches the designer layout.
        /// </summary>
        private ItemPropertyLocation PropertyLocationInt;
        public ItemPropertyLocation PropertyLocation {
            get { return PropertyLocationInt; }
            set {
                switch (value) {
                    case ItemPropertyLocation.Internal:
                        itemPropertyControl.Dock = DockStyle.None;
                        // The view leaves room for the panel, e.g. 712 - 232 = 480 wide.
                        viewPanel.Size = new Size(Width - itemPropertyControl.Width, Height);
                        itemPropertyControl.Location = new Point(viewPanel.Right, 0);
                        if (itemPropertyControl.Parent is Form) {
                            Form floatingForm = (Form) itemPropertyControl.Parent;
                            floatingForm.Controls.Remove(itemPropertyControl);
                            floatingForm.Close();
                        }
                        if (!Controls.Contains(itemPropertyControl)) {
                            Controls.Add(itemPropertyControl);
                        }
                        break;
                    case ItemPropertyLocation.External:
                        if (Controls.Contains(itemPropertyControl)) {
                            Controls.Remove(itemPropertyControl);
                        }
                        // A panel that is already floating is taken out and its window closed, so
                        // setting External again leaves only one window.
                        if (itemPropertyControl.Parent is Form) {
                            Form oldForm = (Form) itemPropertyControl.Parent;
                            oldForm.Controls.Remove(itemPropertyControl);
                            oldForm.Close();
                        }
                        viewPanel.Size = new Size(Width, Height);

                        itemPropertyControl.Dock = DockStyle.Fill;
                        Form f = CreateForm("Item properties", itemPropertyControl);
                        f.FormClosed += delegate { f.Controls.Remove(itemPropertyControl); };
                        f.Show();
                        break;
                }
                PropertyLocationInt = value;
            }
        }

        private Form CreateForm(string title, UserControl control) {
            Form f = new Form();
            f.Text = title;
            // FindForm returns null before the control is on a form; the window then has no owner
            // and keeps the default icon.
            f.Owner = FindForm();
            f.ShowInTaskbar = false;
            f.MaximizeBox = false;
            if (f.Owner != null) {
                f.Icon = f.Owner.Icon;
            }
            // The client area takes the panel's current size, so the docked panel fits without
            // resizing.
            f.ClientSize = control.Size;
            f.Controls.Add(control);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            return f;
        }
    }

    public enum ItemPropertyLocation { Internal, External };
}
