using System;
using System.Drawing;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;
using SyvoLia.Baseclasses.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using OpenTK;
using OpenTK.Graphics.OpenGL;


namespace PelviNor
{
	/// <summary>
	/// OpenGL control that hands its painting over to the PaintGL event.
	/// </summary>
	public class NeHeAdapter : OpenGL.BaseGLControl
	{
		private System.ComponentModel.IContainer components = null;

		public NeHeAdapter()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (PaintGL != null)
				PaintGL(this, e);
		}

		public event System.Windows.Forms.PaintEventHandler PaintGL;

		public void BaseInitializeGL(Object sender, EventArgs e)
		{
			base.InitializeGL(sender, e);
		}

		public void BaseResizeGL(Object sender, EventArgs e)
		{
			base.ResizeGL(sender, e);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> it is.
        /// </param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{ 
		   this.SuspendLayout();
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;                  

           this.Name = "NeHeAdapter";
           this.ResumeLayout(false);

		}     

	}
}
