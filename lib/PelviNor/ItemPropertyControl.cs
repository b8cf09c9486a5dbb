/*
 * Enables only the resize inputs matching the chosen mode, from one handler wired to the
 * percentage radio button only.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
    public partial class ItemPropertyControl : UserControl
    {
        public ItemPropertyControl()
        {
            this.InitializeComponent();
        }

        private void radioButtonResizeByPercentage_CheckedChanged(object sender, EventArgs e)
        {
            //Enable/disable absolute size panel
            this.c1NumericEditResizeByPercentage.Enabled = this.radioButtonResizeByPercentage.Checked;
            // Both radio buttons share the resize group box, so unchecking percentage checks
            // absolute size and this one handler covers either switch.
            this.panelResizeByAbsoluteSize.Enabled = this.radioButtonResizeByAbsoluteSize.Checked;
        }
    }
}
