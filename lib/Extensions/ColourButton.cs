/*
 * Shows a chosen colour on a Windows Forms button as a 16 by 16 swatch image in the bottom-left
 * corner. SetColour stores the colour, paints a fresh swatch and swaps it in as the button image.
 * ShowDialog opens a colour picker preset to the current colour and applies the pick only when the
 * user confirms.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace Extensions
{
    public class ColourButton : System.Windows.Forms.Button
    {
        private System.ComponentModel.Container components = null;
        private Color colour;
        private Bitmap swatch;
        public ColourButton()
        {
            InitializeComponent();
            ImageAlign = ContentAlignment.BottomLeft;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion

        public Color GetColour()
        {
            return colour;
        }
        public void SetColour(Color colour)
        {
            this.colour = colour;
            Bitmap surface = new Bitmap(16,16);
            using (Graphics g = Graphics.FromImage(surface))
            using (Brush brush = new SolidBrush(colour))
            {
                g.FillRectangle(brush, 0, 0, 16, 16);
            }
            Image old = Image;
            Image = surface;
            // Disposes the old image only if this button painted it, so an image assigned from
            // outside is left to its owner.
            if (old != null && old == swatch)
            {
                old.Dispose();
            }
            // Kept so the next SetColour can recognise this bitmap and dispose it.
            swatch = surface;
            Refresh();
        }

        /// <summary>
        /// Returns Cancel and keeps the current colour whenever the picker is closed without OK.
        /// </summary>
        public DialogResult ShowDialog()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = colour;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SetColour(dialog.Color);
                    return DialogResult.OK;
                }
            }
            return DialogResult.Cancel;
        }
    }
}
