using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Framework.Serialization
{
    /// <summary>
    /// Reads the byte arrays which the SerializationWriter writes. Since this class is a BinaryReader, the
    /// plain Read methods (ReadBoolean, ReadByte, ReadInt32, ReadDouble, ...) read what the plain Write
    /// methods of the writer wrote. The reader may be positioned anywhere through BaseStream, also backwards.
    /// When ReadObject meets a type, Binder.CheckIfTypeShallBeSkipped decides whether the object is skipped
    /// and Binder.SerializationConversion, if set, binds the type name to a type.
    /// </summary>
    public class SerializationReader : BinaryReader
    {
        /// <summary>
        /// Holds the types read so far, by the stream position where they are defined
        /// </summary>
        private readonly Dictionary<long, TypeEntry> typeEntries = new Dictionary<long, TypeEntry>();

        /// <summary>
        /// Holds the end position of each object whose owned data is being read by ReadObject, innermost on top
        /// </summary>
        private readonly Stack<long> objectEnds = new Stack<long>();

        /// <summary>
        /// Constructor which creates a reader of the given bytes
        /// </summary>
        /// <param name="data">The bytes written by a SerializationWriter</param>
        public SerializationReader(byte[] data) : base(new MemoryStream(data, false))
        {
        }

        /// <summary>
        /// Gets the number of bytes left to read. While ReadObject reads the owned data of an object, only the
        /// bytes left of that object's data are counted.
        /// </summary>
        public long BytesRemaining
        {
            get
            {
                long end = objectEnds.Count > 0 ? objectEnds.Peek() : BaseStream.Length;
                return end - BaseStream.Position;
            }
        }

        #region Strings, Guid and BitVector32

        /// <summary>
        /// Reads a string which may be null
        /// </summary>
        /// <returns>The string, or null</returns>
        public override string ReadString()
        {
            int b = ReadByte();
            uint length = (uint)(b & 0x7F);
            if ((b & 0x80) != 0)
            {
                b = ReadByte();
                if (b == 0 && length == 0)
                {
                    return null;
                }

                int shift = 7;
                length |= (uint)(b & 0x7F) << shift;
                while ((b & 0x80) != 0)
                {
                    shift += 7;
                    b = ReadByte();
                    if (shift == 28 && b > 0x0F)
                    {
                        throw new SerializationException("Invalid string length at position " + BaseStream.Position);
                    }
                    length |= (uint)(b & 0x7F) << shift;
                }
            }

            return Encoding.UTF8.GetString(ReadBytesExactly(length));
        }

        /// <summary>
        /// Reads a Guid
        /// </summary>
        /// <returns>The Guid</returns>
        public Guid ReadGuid()
        {
            return new Guid(ReadBytesExactly(16));
        }

        /// <summary>
        /// Reads a BitVector32 written as a 4 byte integer
        /// </summary>
        /// <returns>The BitVector32</returns>
        public BitVector32 ReadBitVector32()
        {
            return new BitVector32(ReadInt32());
        }

        #endregion

        #region Arrays and lists

        /// <summary>
        /// Reads an array of floats
        /// </summary>
        /// <returns>The array, or null</returns>
        public float[] ReadSingleArray()
        {
            int length = ReadArrayLength(4);
            if (length < 0)
            {
                return null;
            }

            float[] values = new float[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = ReadSingle();
            }
            return values;
        }

        /// <summary>
        /// Reads an array of doubles
        /// </summary>
        /// <returns>The array, or null</returns>
        public double[] ReadDoubleArray()
        {
            int length = ReadArrayLength(8);
            if (length < 0)
            {
                return null;
            }

            double[] values = new double[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = ReadDouble();
            }
            return values;
        }

        /// <summary>
        /// Reads an array of integers written with 4 bytes each
        /// </summary>
        /// <returns>The array, or null</returns>
        public int[] ReadInt32Array()
        {
            int length = ReadArrayLength(4);
            if (length < 0)
            {
                return null;
            }

            int[] values = new int[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = ReadInt32();
            }
            return values;
        }

        /// <summary>
        /// Reads an array of strings
        /// </summary>
        /// <returns>The array, or null</returns>
        public string[] ReadStringArray()
        {
            int length = ReadArrayLength(1);
            if (length < 0)
            {
                return null;
            }

            string[] values = new string[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = ReadString();
            }
            return values;
        }

        /// <summary>
        /// Reads an ArrayList written by Write(ArrayList), WriteNullable or WriteObject
        /// </summary>
        /// <returns>The list, or null</returns>
        public ArrayList ReadArrayList()
        {
            return (ArrayList)ReadObject();
        }

        /// <summary>
        /// Reads a generic list written by Write&lt;T&gt;(List&lt;T&gt;) or WriteObject
        /// </summary>
        /// <typeparam name="T">The type of the items</typeparam>
        /// <returns>The list, or null</returns>
        public List<T> ReadList<T>()
        {
            return (List<T>)ReadObject();
        }

        #endregion

        #region Owned data

        /// <summary>
        /// Reads owned data written by SerializationWriter.Write(IOwnedDataSerializable, object) into an
        /// object that the caller has created
        /// </summary>
        /// <param name="target">The object which reads its data</param>
        /// <param name="context">An optional context which is passed on to the object</param>
        public void ReadOwnedData(IOwnedDataSerializable target, object context)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            target.DeserializeOwnedData(this, context);
        }

        #endregion

        #region Optimized numbers

        /// <summary>
        /// Reads a short written by WriteOptimized
        /// </summary>
        /// <returns>The value</returns>
        public short ReadOptimizedInt16()
        {
            int value = ReadOptimizedInt32();
            if (value < short.MinValue || value > short.MaxValue)
            {
                throw new SerializationException("The value " + value + " does not fit in a short");
            }
            return (short)value;
        }

        /// <summary>
        /// Reads an integer written by WriteOptimized
        /// </summary>
        /// <returns>The value</returns>
        public int ReadOptimizedInt32()
        {
            uint result = 0;
            int shift = 0;
            while (true)
            {
                byte b = ReadByte();
                if (shift == 28 && b > 0x0F)
                {
                    throw new SerializationException("Invalid 7-bit encoded integer at position " + BaseStream.Position);
                }

                result |= (uint)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return unchecked((int)result);
                }
                shift += 7;
            }
        }

        /// <summary>
        /// Reads a long written by WriteOptimized
        /// </summary>
        /// <returns>The value</returns>
        public long ReadOptimizedInt64()
        {
            ulong result = 0;
            int shift = 0;
            while (true)
            {
                byte b = ReadByte();
                if (shift == 63 && b > 0x01)
                {
                    throw new SerializationException("Invalid 7-bit encoded long at position " + BaseStream.Position);
                }

                result |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return unchecked((long)result);
                }
                shift += 7;
            }
        }

        /// <summary>
        /// Reads an array of integers written by WriteOptimized(int[])
        /// </summary>
        /// <returns>The array, or null</returns>
        public int[] ReadOptimizedInt32Array()
        {
            int length = ReadArrayLength(1);
            if (length < 0)
            {
                return null;
            }

            int[] values = new int[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = ReadOptimizedInt32();
            }
            return values;
        }

        /// <summary>
        /// Reads a BitVector32 written by WriteOptimized(BitVector32)
        /// </summary>
        /// <returns>The BitVector32</returns>
        public BitVector32 ReadOptimizedBitVector32()
        {
            return new BitVector32(ReadOptimizedInt32());
        }

        #endregion

        #region Objects

        /// <summary>
        /// Reads an object written by WriteObject, WriteNullable, Write(ArrayList) or Write&lt;T&gt;(List&lt;T&gt;).
        /// An object whose type Binder.CheckIfTypeShallBeSkipped tells to skip is read past and returned as null.
        /// </summary>
        /// <returns>The object, or null</returns>
        public object ReadObject()
        {
            SerializedType code = (SerializedType)ReadByte();
            switch (code)
            {
                case SerializedType.Null:
                    return null;
                case SerializedType.Enum:
                    return ReadEnum();
                case SerializedType.Owned:
                    return ReadOwnedObject();
                case SerializedType.Array:
                    return ReadItems(false);
                case SerializedType.GenericList:
                    return ReadItems(true);
                case SerializedType.ArrayList:
                    {
                        int count = ReadCount();
                        ArrayList list = new ArrayList(count);
                        for (int i = 0; i < count; i++)
                        {
                            list.Add(ReadObject());
                        }
                        return list;
                    }
                case SerializedType.Serializable:
                    return ReadSerializable();
                default:
                    if (SerializedTypeInfo.GetType(code) == null)
                    {
                        throw new SerializationException("Unknown type code " + (int)code + " at position " +
                            (BaseStream.Position - 1));
                    }
                    return ReadValue(code);
            }
        }

        /// <summary>
        /// Reads the value of a type that has its own type code
        /// </summary>
        /// <param name="code">The type code of the value</param>
        /// <returns>The value</returns>
        private object ReadValue(SerializedType code)
        {
            switch (code)
            {
                case SerializedType.Boolean: return ReadBoolean();
                case SerializedType.Byte: return ReadByte();
                case SerializedType.SByte: return ReadSByte();
                case SerializedType.Char: return (char)ReadUInt16();
                case SerializedType.Int16: return ReadInt16();
                case SerializedType.UInt16: return ReadUInt16();
                case SerializedType.Int32: return ReadInt32();
                case SerializedType.UInt32: return ReadUInt32();
                case SerializedType.Int64: return ReadInt64();
                case SerializedType.UInt64: return ReadUInt64();
                case SerializedType.Single: return ReadSingle();
                case SerializedType.Double: return ReadDouble();
                case SerializedType.Decimal: return ReadDecimal();
                case SerializedType.String: return ReadString();
                case SerializedType.Guid: return ReadGuid();
                case SerializedType.DateTime: return DateTime.FromBinary(ReadInt64());
                case SerializedType.TimeSpan: return new TimeSpan(ReadInt64());
                case SerializedType.BitVector32: return ReadBitVector32();
                default: throw new SerializationException("No value can be read for the type code " + code);
            }
        }

        /// <summary>
        /// Reads an enum value
        /// </summary>
        /// <returns>The enum value, or null if its type shall be skipped</returns>
        private object ReadEnum()
        {
            TypeEntry entry = ReadTypeEntry();
            long value = ReadOptimizedInt64();
            if (ShallBeSkipped(entry))
            {
                return null;
            }
            return Enum.ToObject(ResolveType(entry), value);
        }

        /// <summary>
        /// Reads an array or a generic list
        /// </summary>
        /// <param name="genericList">True for a List&lt;T&gt;, false for an array</param>
        /// <returns>The array or list, or null if the type of its items shall be skipped</returns>
        private object ReadItems(bool genericList)
        {
            SerializedType code = (SerializedType)ReadByte();
            TypeEntry entry = null;
            Type elementType;
            if (code == SerializedType.Null)
            {
                entry = ReadTypeEntry();
                elementType = null;
            }
            else
            {
                elementType = SerializedTypeInfo.GetType(code);
                if (elementType == null)
                {
                    throw new SerializationException("Unknown element type code " + (int)code);
                }
            }

            int count = ReadCount();
            if (entry != null && ShallBeSkipped(entry))
            {
                for (int i = 0; i < count; i++)
                {
                    ReadObject();
                }
                return null;
            }

            if (entry != null)
            {
                elementType = ResolveType(entry);
            }

            IList items;
            if (genericList)
            {
                items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType), count);
            }
            else if (code == SerializedType.Byte)
            {
                return ReadBytesExactly((uint)count);
            }
            else
            {
                items = Array.CreateInstance(elementType, count);
            }

            for (int i = 0; i < count; i++)
            {
                object item = code == SerializedType.Null ? ReadObject() : ReadValue(code);
                if (genericList)
                {
                    items.Add(item);
                }
                else
                {
                    items[i] = item;
                }
            }
            return items;
        }

        /// <summary>
        /// Recreates an object through its parameterless constructor and lets it read its owned data
        /// </summary>
        /// <returns>The object, or null if its type shall be skipped</returns>
        private object ReadOwnedObject()
        {
            TypeEntry entry = ReadTypeEntry();
            long end = ReadDataEnd();
            if (ShallBeSkipped(entry))
            {
                BaseStream.Position = end;
                return null;
            }

            Type type = ResolveType(entry);
            if (!typeof(IOwnedDataSerializable).IsAssignableFrom(type))
            {
                throw new SerializationException("The type " + type.FullName + " does not implement IOwnedDataSerializable");
            }

            IOwnedDataSerializable value;
            try
            {
                value = (IOwnedDataSerializable)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                if (e is MissingMethodException || e is MemberAccessException || e is System.Reflection.TargetInvocationException)
                {
                    throw new SerializationException("The type " + type.FullName + " could not be created through a parameterless constructor", e);
                }
                throw;
            }

            objectEnds.Push(end);
            try
            {
                value.DeserializeOwnedData(this, null);
            }
            finally
            {
                objectEnds.Pop();
            }

            if (BaseStream.Position > end)
            {
                throw new SerializationException("The type " + type.FullName + " read past the end of its data");
            }
            BaseStream.Position = end;
            return value;
        }

        /// <summary>
        /// Reads an object written by a BinaryFormatter. Binder.SerializationConversion, if set, binds its types.
        /// </summary>
        /// <returns>The object, or null if its type shall be skipped</returns>
        private object ReadSerializable()
        {
            TypeEntry entry = ReadTypeEntry();
            long end = ReadDataEnd();
            if (ShallBeSkipped(entry))
            {
                BaseStream.Position = end;
                return null;
            }

            byte[] data = ReadBytesExactly((uint)(end - BaseStream.Position));
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
            formatter.Binder = Binder.SerializationConversion;
            using (MemoryStream stream = new MemoryStream(data, false))
            {
                return formatter.Deserialize(stream);
            }
        }

        #endregion

        #region Types

        /// <summary>
        /// Help class which holds a type read from the stream
        /// </summary>
        private sealed class TypeEntry
        {
            /// <summary>
            /// Constructor which copies the names of the type
            /// </summary>
            public TypeEntry(string assemblyName, string typeName)
            {
                AssemblyName = assemblyName;
                TypeName = typeName;
            }

            /// <summary>
            /// Holds the full name of the assembly of the type
            /// </summary>
            public readonly string AssemblyName;

            /// <summary>
            /// Holds the full name of the type
            /// </summary>
            public readonly string TypeName;

            /// <summary>
            /// Holds the type once it has been bound
            /// </summary>
            public Type Type;

            /// <summary>
            /// Holds the binder which bound the type, or null
            /// </summary>
            public SerializationBinder BoundBy;
        }

        /// <summary>
        /// Reads a type: either its definition or a reference to the position of its definition
        /// </summary>
        /// <returns>The type names</returns>
        private TypeEntry ReadTypeEntry()
        {
            long position = BaseStream.Position;
            int reference = ReadOptimizedInt32();
            TypeEntry entry;
            if (reference == 0)
            {
                string assemblyName = ReadString();
                string typeName = ReadString();
                if (!typeEntries.TryGetValue(position, out entry))
                {
                    entry = new TypeEntry(assemblyName, typeName);
                    typeEntries.Add(position, entry);
                }
                return entry;
            }

            long definition = (long)(uint)reference - 1;
            if (!typeEntries.TryGetValue(definition, out entry))
            {
                if (definition >= position)
                {
                    throw new SerializationException("Invalid type reference at position " + position);
                }

                // The definition has not been read yet, e.g. since it was part of a skipped object
                long current = BaseStream.Position;
                BaseStream.Position = definition;
                try
                {
                    if (ReadOptimizedInt32() != 0)
                    {
                        throw new SerializationException("Invalid type reference at position " + position);
                    }
                    entry = new TypeEntry(ReadString(), ReadString());
                }
                finally
                {
                    BaseStream.Position = current;
                }
                typeEntries.Add(definition, entry);
            }
            return entry;
        }

        /// <summary>
        /// Tells whether objects of a type shall be skipped, as Binder.CheckIfTypeShallBeSkipped decides
        /// </summary>
        /// <param name="entry">The type</param>
        /// <returns>True if the object shall be skipped</returns>
        private static bool ShallBeSkipped(TypeEntry entry)
        {
            CheckToSkipTypeDelegate check = Binder.CheckIfTypeShallBeSkipped;
            return check != null && check(entry.AssemblyName, entry.TypeName);
        }

        /// <summary>
        /// Binds the names of a type to a type: first through Binder.SerializationConversion if it is set,
        /// then by the names, at last by the type name in the loaded assemblies
        /// </summary>
        /// <param name="entry">The type names</param>
        /// <returns>The type</returns>
        private static Type ResolveType(TypeEntry entry)
        {
            SerializationBinder binder = Binder.SerializationConversion;
            if (entry.Type != null && entry.BoundBy == binder)
            {
                return entry.Type;
            }

            Type type = null;
            if (binder != null)
            {
                type = binder.BindToType(entry.AssemblyName, entry.TypeName);
            }
            if (type == null)
            {
                type = Type.GetType(entry.TypeName + ", " + entry.AssemblyName, false);
            }
            if (type == null)
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(entry.TypeName, false);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type == null)
            {
                throw new SerializationException("The type " + entry.TypeName + " of the assembly " + entry.AssemblyName +
                    " could not be found");
            }

            entry.Type = type;
            entry.BoundBy = binder;
            return type;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reads the length of an array written as length + 1, or 0 for null, and checks that the stream holds
        /// that many items
        /// </summary>
        /// <param name="itemSize">The least number of bytes an item takes</param>
        /// <returns>The length, or -1 for null</returns>
        private int ReadArrayLength(int itemSize)
        {
            int value = ReadOptimizedInt32();
            if (value == 0)
            {
                return -1;
            }
            if (value < 0)
            {
                throw new SerializationException("Invalid array length at position " + BaseStream.Position);
            }

            int length = value - 1;
            CheckAvailable((long)length * itemSize);
            return length;
        }

        /// <summary>
        /// Reads the number of items of an array or a list and checks that the stream holds that many items
        /// </summary>
        /// <returns>The count</returns>
        private int ReadCount()
        {
            int count = ReadOptimizedInt32();
            if (count < 0)
            {
                throw new SerializationException("Invalid count at position " + BaseStream.Position);
            }
            CheckAvailable(count);
            return count;
        }

        /// <summary>
        /// Reads the Int32 length of an object's data and returns the position where the data ends
        /// </summary>
        /// <returns>The end position</returns>
        private long ReadDataEnd()
        {
            int length = ReadInt32();
            if (length < 0)
            {
                throw new SerializationException("Invalid data length at position " + BaseStream.Position);
            }
            CheckAvailable(length);
            return BaseStream.Position + length;
        }

        /// <summary>
        /// Reads exactly the given number of bytes
        /// </summary>
        /// <param name="count">The number of bytes</param>
        /// <returns>The bytes</returns>
        private byte[] ReadBytesExactly(uint count)
        {
            CheckAvailable(count);
            byte[] bytes = ReadBytes((int)count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }

        /// <summary>
        /// Throws an EndOfStreamException if fewer bytes than asked for are left in the stream
        /// </summary>
        /// <param name="count">The number of bytes needed</param>
        private void CheckAvailable(long count)
        {
            if (count > BaseStream.Length - BaseStream.Position)
            {
                throw new EndOfStreamException("The data ends before the " + count + " bytes to read at position " +
                    BaseStream.Position);
            }
        }

        #endregion
    }
}
