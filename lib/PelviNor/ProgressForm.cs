/*
 * Small tool window with a label and a progress bar, whose title shows a caption and the
 * percentage done. SetStep moves the bar, clamping at the maximum, and rewrites the title and
 * label; ProgressClass drives it through SetStep, Maximum and CurrentValue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Summary description for ProgressForm.
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		
		private System.Windows.Forms.Label labelMessage;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    private void SetMaximumValue(int max)
    {
      progressBar1.Maximum = max;
    }
		// Backing field:
		private string caption="";

		public ProgressForm(string caption)
		{
			this.InitializeComponent();
			this.Caption = caption;
			// The title shows 0% until the first SetStep; setting Caption resets it the same way.
			this.Text = caption + " (0%)";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar1.Location = new System.Drawing.Point(0, 16);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(424, 16);
			this.progressBar1.TabIndex = 0;
			// 
			// labelMessage
			// 
			this.labelMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelMessage.Location = new System.Drawing.Point(0, 0);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(424, 16);
			this.labelMessage.TabIndex = 1;
			this.labelMessage.Text = "label1";
			// 
			// ProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 32);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ProgressForm";
			this.Text = "Progress form";
			this.ResumeLayout(false);
		}

		#endregion

		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
                caption = value;
				this.Text = caption + " (0%)";
			}
		}

		public void SetStep(int current, string message)
		{
			try
			{
                // -1, or any value above the maximum, fills the bar; any other negative value
                // makes the Value setter throw, and the catch below prints the message.
                if (current == -1 || current > this.progressBar1.Maximum)
                {
                    current = this.progressBar1.Maximum;
                }

                this.progressBar1.Value = current;

				// Percentage is value over maximum, rounded by the format: value 30 of 120 shows
				// 25%.
				double percentage = (double)this.progressBar1.Value;
				percentage /= this.progressBar1.Maximum;
				this.Text= String.Format("{0} ({1:0}%)",this.Caption,percentage*100);
				this.labelMessage.Text = message;
				this.Refresh();

			}
			catch(Exception e)
			{
				System.Console.WriteLine(e.Message);
			}

		}

		public int CurrentValue
		{
			get
			{
				return this.progressBar1.Value;
			}
			set
			{
				this.progressBar1.Value = value;
			}
		}

    public int Maximum
    {
      get { return this.progressBar1.Maximum; }
      set { this.progressBar1.Maximum = value; }
    }

	}
}
