using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyvoLia.Baseclasses
{
    /// ColouredText datatype control and helper functions
    [Editor(typeof(ColorTextEditor), typeof(UITypeEditor))]
    public class ColouredText
    {
        /// <summary>
        /// Constructor for ColorText.
        /// </summary>
        /// <param name="value">the text for the ColouredText value</param>
        public ColouredText(String value, Color color, Font font)
        {
            Text = value;
            ColorValue = color;
            FontToUse = font;
        }

        /// <summary>
        /// The Text for the ColouredText instance
        /// </summary>
        public string Text;

        /// <summary>
        /// The Color for the ColouredText instance
        /// </summary>
        public Color ColorValue;

        /// <summary>
        /// This is the font associated with the setting
        /// </summary>
        public Font FontToUse;
    }


    /// <summary>
    /// This class is needed to convert correctly when the ColouredText value
    /// is asked as a string.  It will return the Text of the associated ColouredText
    /// class
    /// </summary>
    public class ColourTypeConverter : TypeConverter
    {
        /// <summary>
        /// This is the overridden ConvertTo method which returns the Text of the associated
        /// ColouredText class
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == typeof(System.String) &&
                ((context != null && context.PropertyDescriptor != null)
                    ? context.PropertyDescriptor.PropertyType == typeof(SyvoLia.Baseclasses.ColouredText)
                    : value is SyvoLia.Baseclasses.ColouredText))
            {
                if (value == null) return PropertyNames.General_NA;
                return ((ColouredText)value).Text;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
