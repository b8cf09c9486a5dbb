/*
 * Turns a mouse drag into an orbit of a view. The drag's width and height are taken as fractions
 * of the view height, scaled to degrees and added to the view's saved angles. A new drag start is
 * detected when the tracker's origin differs from the last one seen, and it reloads the saved
 * angles from the view. Exec only sets the state.
 */
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class RotationTool : MiningTool
    {
        public static bool ConstrainedOrbit = true;
        double angleOfRotationX;
        double angleOfRotationY;
        double xAngleSaved;
        double yAngleSaved;
        Point basePointSaved;
        Rectangle mouseTracker;
        public RotationTool() : base(ToolCategoryEnum.CameraTool)
        {
        }
        public override void Exec(int startMode)
        {
            state = CommandsAndStates.ROTATE_EYE;
            return;

        }
        /// <summary>
        /// Example: with a view height of 400, a drag width of 200 adds 90 degrees to the saved X
        /// angle. A drag height of 300 from a saved 0 gives 135, which is clamped to 90. The
        /// horizontal angle is wrapped once into -180..180, and the vertical angle is clamped to
        /// -90..90.
        /// </summary>
        public void RotateView(ViewPanel currentView, Rectangle mouseTracker)
        {
            if (basePointSaved.X != mouseTracker.X || basePointSaved.Y != mouseTracker.Y ){
                basePointSaved.X = mouseTracker.X;
                basePointSaved.Y = mouseTracker.Y;
                xAngleSaved = currentView.XAngleSaved;
                yAngleSaved = currentView.YAngleSaved;
                }
            var height = (float)currentView.WinSize.Height;
            var width = mouseTracker.Width;
            var currentAngle = mouseTracker.Height;

            angleOfRotationX = (width / height) * 180 + xAngleSaved;
            if (angleOfRotationX < -180)
            {
                angleOfRotationX += 360;
            }
            else if (angleOfRotationX > 180)
            {
                angleOfRotationX -= 360;
            }

            angleOfRotationY = (currentAngle / height) * 180 + yAngleSaved;
            if (angleOfRotationY < -90)
            {
                angleOfRotationY = -90;
            }
            else if (angleOfRotationY > 90)
            {
                angleOfRotationY = 90;
            }

            currentView.Rotate3DOrbit((float)angleOfRotationX, (float)angleOfRotationY);
        }
        protected override bool Handles(CommandsAndStates command)
        {
            switch (command)
            {
                case CommandsAndStates.ROTATE_EYE: return true;
            }
            return false;
        }
        protected override CommandsAndStates handledCommand => CommandsAndStates.ROTATE_EYE;

        protected override object localContext
        {
            get => null;
            set { }
        }

        public void MousePressed(object sender, MouseEventArgs e)
        {
        }
    }
}
