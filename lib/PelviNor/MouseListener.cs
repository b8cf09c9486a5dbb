/*
 * Base class for mouse handlers whose virtual callbacks all do nothing; a subclass such as
 * EventForward overrides just the events it handles, and the rest stay no-ops.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Summary description for MouseListener.
	/// </summary>
	public class MouseListener
	{
		public MouseListener()
		{
			
		}

		public virtual void MouseEntered (object sender, EventArgs e)
		{
		}

		public virtual void MouseExited(object sender, EventArgs e)
		{
		}

		public virtual void MousePressed(object sender, MouseEventArgs e)
		{
		}

		public virtual void MouseReleased(object sender, MouseEventArgs e)
		{
		}
		
		public virtual void MouseMoved(object sender, MouseEventArgs e)
		{
		}

		public virtual void MouseClicked(object sender, EventArgs e)
		{
		}

		public virtual void MouseWheel(object sender, MouseEventArgs e)
		{
		}
	}
}
