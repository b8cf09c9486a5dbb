/*
 * Describes one named property with a description, a value and a value type. The type is stored as
 * the integer PropertyTypeAsNumber, which is the data member, and PropertyType converts it to and
 * from PropertyTypeEnum.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{
  [DataContract]
	public class PropertyInfo
	{
		[DataMember] public string PropertyName;
		[DataMember] public string PropertyDescription;
		[DataMember]  public int PropertyTypeAsNumber;
		[DataMember]  public object Value;

		/// <summary>
		/// Constructor for the property information class
		/// </summary>
		/// <param name="name">Name of the property</param>
		/// <param name="description">Description of the property</param>
		/// <param name="type">Value type of the property</param>
		/// <param name="val">The actual value</param>
		public PropertyInfo(string name, string description, PropertyTypeEnum type, object val)
		{
			PropertyName = name;
			PropertyDescription = description;
			PropertyType = type;
			Value = val;
		}
		/// <summary>
		/// Constructor for the property information class
		/// </summary>
		/// <param name="name">Name of the property</param>
		/// <param name="description">Description of the property</param>
		/// <param name="type">Value type of the property</param>
		/// <param name="val">The actual value</param>
		public PropertyInfo(string name, string description, int type, object val)
		{
			PropertyName = name;
			PropertyDescription = description;
			// The integer is stored as given; a number not defined in the enum is kept and only
			// mapped to UnknownType when read through PropertyType.
			PropertyTypeAsNumber = type;
			Value = val;
		}

		public PropertyTypeEnum PropertyType
		{
			get
			{
				// The cast to int[] holds only while PropertyTypeEnum has int as its underlying
				// type; a stored number that matches no enum member gives UnknownType.
				int[] Vals = (int[])Enum.GetValues(typeof(PropertyTypeEnum));
				if (Array.IndexOf<int>(Vals, PropertyTypeAsNumber) >= 0)
					return (PropertyTypeEnum)PropertyTypeAsNumber;
				else
					return PropertyTypeEnum.UnknownType;
			}
			set
			{
				PropertyTypeAsNumber = (int)value;
			}
		}
	}
}
