using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{
    /// <summary>
    /// Lets a binary formatter build only the types that the program's own data is made of: its
    /// own classes, enums and plain values, and the framework's lists and dictionaries of them.
    /// Bytes that another program or machine hands in are read through it.
    /// </summary>
    public sealed class KnownTypesBinder : SerializationBinder
    {
        private static readonly HashSet<string> Collections = new HashSet<string> {
            "System.Collections.Generic.List`1", "System.Collections.Generic.Dictionary`2",
            "System.Collections.Generic.KeyValuePair`2", "System.Collections.Generic.GenericEqualityComparer`1",
            "System.Collections.Generic.ObjectEqualityComparer`1", "System.Collections.Generic.EnumEqualityComparer`1" };
        private static readonly HashSet<Type> Values = new HashSet<Type> {
            typeof(string), typeof(decimal), typeof(DateTime), typeof(TimeSpan), typeof(Guid), typeof(ArrayList), typeof(Hashtable) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !Known(type))
            {
                throw new SerializationException("Unexpected type in the data: " + typeName);
            }
            return type;
        }

        private static bool Known(Type type)
        {
            if (type.IsArray)
            {
                return Known(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return (type.Assembly == typeof(KnownTypesBinder).Assembly || Collections.Contains(type.GetGenericTypeDefinition().FullName))
                    && type.GetGenericArguments().All(Known);
            }
            return type.Assembly == typeof(KnownTypesBinder).Assembly || type.IsPrimitive || type.IsEnum || Values.Contains(type);
        }
    }
}
