using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// For converting a weekdays list to a string
    /// </summary>
    public class WeekdaysConverter : TypeConverter
    {
        /// <summary>
        /// Used to convert from string to weekdays. Not implemented
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Convert a weekdays list to a string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                {
                    return "All";
                }
                List<DayOfWeek> list = (List<DayOfWeek>)value;
                if (list.Count == 0 || list.Count == 7)
                {
                    return "All";
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < list.Count; i++)
                {
                    sb.AppendFormat(",{0}", CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)list[i]]);
                }
                sb.Remove(0, 1);
                return sb.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }


    /// <summary>
    /// Weekday list descendent. Only exists to add the TypeConverter attribute
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(WeekdaysConverter))]
    public class WeekdaysList : List<DayOfWeek>
    {
        /// <summary>
        /// Create the class
        /// </summary>
        public WeekdaysList()
            : base()
        {
        }
        /// <summary>
        /// Create the class and initialize the list with the specified list
        /// </summary>
        /// <param name="days">List containing the weekdays to use</param>
        public WeekdaysList(List<DayOfWeek> days)
            : base()
        {
            AddRange(days);
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Hej";
        }

        /// <summary>
        /// Indicates whether the current Object is equal to another Object of the same type.
        /// </summary>
        /// <param name="days">days with which to compare</param>
        /// <returns>True if equal</returns>
        public bool EqualTo(List<DayOfWeek> days)
        {
            if (days != null && days.Count == Count)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (!days.Contains(this[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
