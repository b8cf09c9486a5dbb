using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One entry of a property bag: the name, type and default value of a property that a
    /// PropertySpecDescriptor shows for an object.
    /// </summary>
    public class PropertySpec
    {
        private string name;
        private string typeName;
        private object defaultValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <param name="typeName">The assembly qualified name of the property's type</param>
        /// <param name="defaultValue">The default value of the property, or null</param>
        public PropertySpec(string name, string typeName, object defaultValue)
        {
            this.name = name;
            this.typeName = typeName;
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <param name="type">The type of the property</param>
        /// <param name="defaultValue">The default value of the property, or null</param>
        public PropertySpec(string name, Type type, object defaultValue)
            : this(name, type.AssemblyQualifiedName, defaultValue)
        {
        }

        /// <summary>
        /// Gets the name of the property
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the type name of the property
        /// </summary>
        public string TypeName
        {
            get { return typeName; }
        }

        /// <summary>
        /// Gets the default value of the property
        /// </summary>
        public object DefaultValue
        {
            get { return defaultValue; }
        }
    }
}
