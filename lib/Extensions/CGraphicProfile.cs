using SyvoLia.Baseclasses;

namespace Extensions
{
    /// <summary>
    /// The face profile that the face dependent commands of a DeveloperGUI work with.
    /// </summary>
    public class CGraphicProfile
    {
        private readonly DeveloperGUI gui;
        private FaceProfile current;

        public CGraphicProfile(DeveloperGUI gui)
        {
            this.gui = gui;
        }

        /// <summary>
        /// Gets or sets the current face profile; a change redraws the sections drawn with it.
        /// </summary>
        public FaceProfile Current
        {
            get { return current; }
            set
            {
                current = value;
                if (value != null)
                    gui.FaceProfileChanged(value);
            }
        }
    }
}
