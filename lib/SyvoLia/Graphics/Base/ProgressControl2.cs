/*
 * User control that pairs a title label with a progress bar filling the remaining width. Clear,
 * the Maximum setter, IncreaseProgress and SetAsComplete each check InvokeRequired. From a worker
 * thread they rerun themselves through Invoke on the control's GUI thread and block until that
 * finishes. The Title accessors read and write the label directly.
 */
using System.Windows.Forms;

namespace SyvoLia.Graphics.Base
{
    public partial class ProgressControl2 : UserControl
    {
        /// <summary>
        /// Holds the last maximum as a double, alongside the bar's own Maximum.
        /// </summary>
        private double maximumValue = 0;

        public ProgressControl2()
        {
            InitializeComponent();
        }

        public void Clear()
        {
            if (progressBar1.InvokeRequired)
            {
                // Need to marshal the call onto the correct GUI
                // thread.
                
                this.Invoke(new MethodInvoker(delegate { Clear(); }));
                return;
            }

            this.progressBar1.Value = 0;
        }


        public string Title
        {
            get { return this.labelTitle.Text; }
            set { this.labelTitle.Text = value; }
        }

        public int Maximum
        {
            get { return this.progressBar1.Maximum; }
            set { 

                if (progressBar1.InvokeRequired)
                {
                    // Need to marshal the call onto the correct GUI
                    // thread.
                    this.Invoke(new MethodInvoker(delegate { SetMaximumValue(value); }));
                    return;
                }
                this.progressBar1.Maximum = value;
                this.maximumValue = (double)value;
            }
        }

        public void IncreaseProgress(int increaseAmount)
        {
            if (progressBar1.InvokeRequired)
            {
                // Need to marshal the call onto the correct GUI
                // thread.
                this.Invoke(new MethodInvoker(delegate { IncreaseProgress(increaseAmount); }));
                return;
            }

            // Caps the value at Maximum: with Maximum 100, value 95 and an increase of 10, the bar
            // ends at 100.
            this.progressBar1.Value = System.Math.Min(this.progressBar1.Maximum, this.progressBar1.Value + increaseAmount);
        }

        public void SetAsComplete()
        {
            if (progressBar1.InvokeRequired)
            {
                // Need to marshal the call onto the correct GUI
                // thread.
                this.Invoke(new MethodInvoker(delegate { SetAsComplete(); }));
                return;
            }
            // Fills the bar regardless of earlier increments.
            this.progressBar1.Value = this.progressBar1.Maximum;
        }

        private void SetMaximumValue(int maximum)
        {
            this.progressBar1.Maximum = maximum;
            this.maximumValue = (double)maximum;
        }

        
    }
}
