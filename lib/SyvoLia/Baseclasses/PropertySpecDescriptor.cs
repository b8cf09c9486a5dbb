using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A custom property descriptor that can be used to add custom properties
    /// to an object.
    /// </summary>
    public class PropertySpecDescriptor : PropertyDescriptor
    {
        private PropertySpec item; // Underlying PropertySpec
        private Object Component;
        private PropertyDescriptor BaseProp;

        private static ResourceManager rm = new ResourceManager("SyvoLia.Baseclasses.PropertyNames", Assembly.GetExecutingAssembly());
        private string displayName;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item">The PropertySpec that this Descriptor should wrap</param>
        /// <param name="component">The object for which to build this descriptor</param>
        /// <param name="name">The name of this descriptor</param>
        /// <param name="attrs">The attributes assigned to it</param>
        public PropertySpecDescriptor(PropertySpec item, Object component, String name, Attribute[] attrs)
            : base(name, attrs)
		{
            this.Component = component;
            this.item = item;

            Type type = component.GetType();
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component, attrs, true);//don't use transparent props here
            BaseProp = props.Find(item.Name, true);
		}

        #region PropertyDescriptor overrides
        // Must override the DisplayName property.
        public override string DisplayName
		{
			get
			{
				string s = item.Name;

				// Look up the actual display name from a resource manager.
                string tmp = rm.GetString(s);

				// Set the string if a resource is found.
                if (tmp != null)
                {
                    s = tmp;
                }

				// Return the string.
				return s;
			}
		}

		// Returns the type of the underlying PropertySpec object.
		public override Type ComponentType
		{
			get
			{
				return item.GetType();
			}
		}

        // overrides the IsReadOnly property.
        public override bool IsReadOnly
        {
            get
            {
                return this.Attributes.Matches(ReadOnlyAttribute.Yes);
            }
        }

        // overrides the PropertyType property.
        public override Type PropertyType
		{
			get
			{
				return Type.GetType(item.TypeName);
			}
		}

        // Determines whether the value should be reset using the 
		// DefaultValue from PropertySpec.
		public override bool CanResetValue(object component)
		{
			if(item.DefaultValue == null)
				return false;
			else
				return !Object.Equals(GetValue(component), item.DefaultValue);
		}

        // Get the value of the underlying PropertySpec.
        public override object GetValue(object component)
        {
            if (BaseProp != null)
            {
                return BaseProp.GetValue(component);
            }
            else
            {
                return ((IPropertySpec)component).GetPropertyValue(item.Name);
            }
        }

        // Resets the value of the underlying PropertySpec.
        public override void ResetValue(object component)
        {
            SetValue(component, item.DefaultValue);
        }

        // Sets the value of the underlying PropertySpec.
        public override void SetValue(object component, object value)
        {
            if (BaseProp != null)
            {
                BaseProp.SetValue(component, value);
            }
            else
            {
                ((IPropertySpec)component).SetPropertyValue(item.Name, value);
            }
        }

        // Determines whether the value should be persisted.
		public override bool ShouldSerializeValue(Object component)
		{
			Object v = GetValue(component);
			if(item.DefaultValue == null && v == null)
				return false;
			else
				return !Object.Equals(v, item.DefaultValue);
		}
		#endregion
    }
}
