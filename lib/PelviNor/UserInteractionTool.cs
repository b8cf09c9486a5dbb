using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    //Easily distinguished from modifier tools, this class includes all tools that rely heavily
    //on the input from a specific user for an extended time period.  Moving to another tool
    //prior to task completion results in an abandoned action, which is not atypical.
    //Hence this type of tool is going to handle the repaint of the view.
    // If you have tools that are also occurring over a substantial time period, but are not reliant
    // on the user after the minimum mouse movement has passed, then they are modifier tools.
    public abstract class UserInteractionTool : MiningTool
    {
        public bool HandlesMouseWheelEvents;
        public bool HandlesKeyEvents;
        public bool HandlesEscapeKeyEvents;
        protected ViewPanel currentView;
        protected Rectangle mouseTracker;
        public UserInteractionTool() : base(ToolCategoryEnum.UtilityTool)
        {
        } 
        public virtual void MouseEntered(object sender, EventArgs e)
        {
        }
        public virtual void MouseMoved(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseExited(object sender, EventArgs e)
        {
        }
        public virtual void MouseLeftPressed(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseLeftReleased(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseRightPressed(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseRightReleased(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseWheelPressed(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseWheelReleased(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseWheelMoved(object sender, MouseEventArgs e)
        {
        }
        public virtual void MouseClicked(object sender, EventArgs e)
        {
        }

        protected bool HasMoved(Point currentPos)
        {
            return (currentPos.X != mouseTracker.X || currentPos.Y != mouseTracker.Y);
        }
    }
}
