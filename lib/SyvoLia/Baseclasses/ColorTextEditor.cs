using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This the type editor to edit the ColourValue
    /// </summary>
    public class ColorTextEditor : UITypeEditor
    {
        /// Indicate that we support the Paint methods
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        
        /// This is called when to paint the color on a property row
        /// We draw the color in the whole rectangle of the color value
        public override void PaintValue(PaintValueEventArgs e)
        {
            ColouredText colour = (ColouredText)e.Value;
            if (colour != null)
            {
                using (SolidBrush brush = new SolidBrush(colour.ColorValue))
                    e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        /// Indicate that we want to use the drop-down editor
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
