/*
 * Zooms views through a small state machine on the inherited state field, with a CommandHandler
 * doing the geometry. Discrete mode zooms by a fixed step, in on left press and out on right
 * press. An area mode switches to a tracking state on left press and follows the mouse while it
 * moves. It returns to its armed state on left release or right press. Moves, releases and wheel
 * events use the view captured by an earlier left press.
 */
using System.Drawing;

namespace PelviNor
{
    public class ZoomTool : UserInteractionTool
    {
        #region Class Variables
        /// <summary>
        /// Step passed to ZoomBy on each discrete click: +0.1 on left press, -0.1 on right press.
        /// </summary>
        public const float ZoomDiscreteIncrements = 0.1f;
        CommandHandler handler;
        #endregion

        public ZoomTool()
        {
            handler = new CommandHandler(null);
        }
        public override void Exec(int startMode)
        {
        }

        #region Mouse Listening Methods
        /// <summary>
        /// Only the tracking states ZOOM and ZOOM_FRAME follow the mouse. In armed or discrete
        /// states moving does nothing.
        /// </summary>
        public override void MouseMoved(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var mousePos = currentView.GetWinPosition(e.X, e.Y);

            //handle the mouse motion events
            switch (state)
            {
                case CommandsAndStates.ZOOM:
                    {
                        handler.FollowZoom(currentView, mousePos);
                        currentView.Repaint();
                        break;
                    }
                case CommandsAndStates.ZOOM_FRAME:
                    {
                        handler.FollowZoomFrame(currentView, mousePos);
                        currentView.Repaint();
                        break;
                    }
            }
        }
        public override void MouseLeftPressed(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stores the pressed view for later move, release and wheel events, which read
            // currentView rather than sender.
            currentView = (ViewPanel)sender;
            var mousePos = currentView.GetWinPosition(e.X, e.Y);

            switch (state)
            {
                case CommandsAndStates.ZOOM_DISCRETE:
                    {
                        handler.ZoomBy(currentView, mousePos, ZoomDiscreteIncrements);
                        currentView.Repaint();
                        break;
                    }
                // A left press on an armed area zoom starts tracking. ZOOM_AREA becomes ZOOM and
                // ZOOM_AREA_FRAME becomes ZOOM_FRAME.
                case CommandsAndStates.ZOOM_AREA:
                    {
                        //first state
                        state = CommandsAndStates.ZOOM;
                        handler.BeginZoom(currentView, mousePos);
                        break;
                    }

                case CommandsAndStates.ZOOM_AREA_FRAME:
                    {
                        //first state
                        state = CommandsAndStates.ZOOM_FRAME;
                        handler.BeginZoomFrame(currentView, mousePos);
                        break;
                    }
            }
            // Records the press point with zero size, so HasMoved can tell a drag from a click on
            // release.
            mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
        }
        /// <summary>
        /// Releasing in ZOOM only re-arms the state, without an EndZoom call. Releasing in
        /// ZOOM_FRAME re-arms, calls EndZoomFrame with whether the mouse moved from the press
        /// point, and repaints.
        /// </summary>
        public override void MouseLeftReleased(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var mousePos = currentView.GetWinPosition(e.X, e.Y);

            //handle the mouse release methods
            switch (state)
            {
                case CommandsAndStates.ZOOM:
                    {
                        state = CommandsAndStates.ZOOM_AREA;
                        break;
                    }
                case CommandsAndStates.ZOOM_FRAME:
                    {
                        state = CommandsAndStates.ZOOM_AREA_FRAME;
                        if (HasMoved(new Point(mousePos[0],mousePos[1])))
                            handler.EndZoomFrame(currentView, true);
                        else
                            handler.EndZoomFrame(currentView, false);

                        currentView.Repaint();


                        break;
                    }
            }
        }
        public override void MouseRightPressed(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Takes the view from sender into a local, so a right press does not change the view
            // that later moves and releases use.
            var currentView = (ViewPanel)sender;
            var mousePos = currentView.GetWinPosition(e.X, e.Y);

            switch (state)
            {
                case CommandsAndStates.ZOOM_DISCRETE:
                    {
                        //zoom the view out
                        handler.ZoomBy(currentView, mousePos, -ZoomDiscreteIncrements);
                        currentView.Repaint();
                        break;
                    }
                // A right press while tracking re-arms the state and ends the zoom with false.
                case CommandsAndStates.ZOOM:
                    {
                        state = CommandsAndStates.ZOOM_AREA;
                        handler.EndZoom(currentView, false);
                        currentView.Repaint();
                        break;
                    }
                // In armed frame mode a right press zooms by -1, not by the discrete step.
                case CommandsAndStates.ZOOM_AREA_FRAME:
                    {
                        //zoom the view out
                        handler.ZoomBy(currentView, mousePos, -1);
                        currentView.Repaint();
                        break;
                    }
                case CommandsAndStates.ZOOM_FRAME:
                    {
                        state = CommandsAndStates.ZOOM_AREA_FRAME;
                        handler.EndZoomFrame(currentView, false);
                        currentView.Repaint();
                        break;
                    }
            }

        }

        /// <summary>
        /// Acts in every state, not only zoom modes, and relies on the view captured by the last
        /// left press.
        /// </summary>
        public override void MouseWheelMoved(object sender, System.Windows.Forms.MouseEventArgs e)
        //handles the mouse wheel events
        {
            int[] mousePos = currentView.GetWinPosition(e.X, e.Y);
            // a window distance, as in CommandListener.MouseWheel: a notch (Delta 120) as 120 pixels
            double ogldelta = currentView.ToOglDistance(0, e.Delta)[1];
            handler.ZoomBy(currentView, mousePos, (float) ogldelta);
            currentView.Repaint();
        }
        #endregion
        #region ManageTools methods


        /// <summary>
        /// Claims every zoom state, the tracking ones and WAIT included, so CommandHandlerFor
        /// routes any of them here. AddTool checks only ZOOM_DISCRETE against registered tools.
        /// </summary>
        protected override bool Handles(CommandsAndStates command)
        {
            switch (command)
            {
                case CommandsAndStates.ZOOM_DISCRETE:
                case CommandsAndStates.ZOOM_AREA:
                case CommandsAndStates.ZOOM_AREA_FRAME:
                case CommandsAndStates.WAIT:
                case CommandsAndStates.ZOOM_EYE:
                case CommandsAndStates.ZOOM:
                case CommandsAndStates.ZOOM_FRAME: return true;
            }
            return false;
        }
        #endregion

        protected override CommandsAndStates handledCommand => CommandsAndStates.ZOOM_DISCRETE;

        /// <summary>
        /// Discards any context set by CommandHandlerFor and returns null.
        /// </summary>
        protected override object localContext
        {
            get => null;
            set { }
        }
    }
}
