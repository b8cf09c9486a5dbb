/*
 * Relays mouse and key callbacks to another listener, passing on the object given at construction
 * as the sender instead of the one that raised the event. Each constructor fills only one
 * receiver, so the constructor used decides whether the mouse members or the key members have a
 * target.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Summary description for EventForward.
	/// </summary>
	public class EventForward :  MouseListener, KeyListener
	{
		// An instance which sends the event, rather than the concrete class which actually
		// fires the event.
		private object sender;

		/// <summary>
		/// Target of the mouse overrides; only the first constructor sets it.
		/// </summary>
		private MouseListener mouseReciever;
        private KeyListener keyReciever;


        public EventForward(object sender, MouseListener mouseReciever)
		{
			this.sender = sender;
			this.mouseReciever = mouseReciever;
		}


        public EventForward(object sender, KeyListener keyReciever)
        {
            this.sender = sender;
            this.keyReciever = keyReciever;
        }



        /// <summary>
        /// Each override drops the sender parameter it receives and forwards the stored sender with
        /// the same event arguments.
        /// </summary>
        public override void MouseEntered(object sender, EventArgs e)
		{
			mouseReciever.MouseEntered(this.sender, e);
			
		}

		public override void MouseExited(object sender, EventArgs e)
		{
			mouseReciever.MouseExited(this.sender, e);
		}


		public override void MousePressed (object sender, MouseEventArgs e)
		{
			mouseReciever.MousePressed(this.sender, e);
		}
		
		
		public override void MouseReleased(object sender, MouseEventArgs e)
		{
			mouseReciever.MouseReleased(this.sender, e);
		}


		public override void MouseMoved(object sender, MouseEventArgs e)
		{
			mouseReciever.MouseMoved(this.sender, e);
		}

		public override void MouseClicked(object sender, EventArgs e)
		{
			mouseReciever.MouseClicked(this.sender, e);
		}

		public override void MouseWheel(object sender, MouseEventArgs e)
		{
			mouseReciever.MouseWheel(this.sender, e);
			
		}

		#region KeyListener Members

        /// <summary>
        /// Key members forward in the same way, to the receiver set by the second constructor.
        /// </summary>
        public void KeyPressed(object sender, KeyEventArgs e)
        {
            keyReciever.KeyPressed(this.sender, e);
        }
        public void KeyPressed(object sender, KeyPressEventArgs e)
        {
            keyReciever.KeyPressed(this.sender, e);
        }

        public void KeyReleased(object sender, KeyEventArgs e)
        {
            keyReciever.KeyReleased(this.sender, e);
        }

        public void SetActiveKeys(CommandKeySet active_keys)
        {
           
        }
        
        // KeyListener Members
        #endregion

    }
}
