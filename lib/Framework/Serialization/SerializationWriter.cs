using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Framework.Serialization
{
    /// <summary>
    /// A compact binary writer which writes into memory. Objects use it to store themselves as a byte array
    /// (see IOwnedDataSerializable), and the SerializationReader reads the array back.
    /// Since this class is a BinaryWriter, all the plain Write methods (bool, byte, sbyte, int, double, ...)
    /// write the same bytes as the BinaryWriter does. On top of that it writes strings which may be null,
    /// Guids, BitVector32s, arrays and lists, 7-bit variable-length encoded ("optimized") numbers, owned data
    /// and whole objects together with their type (WriteObject).
    /// </summary>
    public class SerializationWriter : BinaryWriter
    {
        /// <summary>
        /// The first byte of the two bytes that tell that a string is null. The bytes 0x80 0x00 would be a
        /// non-minimal 7-bit encoding of the length zero, which is never written for a real string.
        /// </summary>
        internal const byte NullStringMarker = 0x80;

        /// <summary>
        /// Holds the stream position where each type written so far has been defined. Later objects of the
        /// same type only write a reference to that position.
        /// </summary>
        private readonly Dictionary<Type, int> typePositions = new Dictionary<Type, int>();

        /// <summary>
        /// Constructor which creates a writer that writes into a new memory stream
        /// </summary>
        public SerializationWriter() : base(new MemoryStream())
        {
        }

        /// <summary>
        /// Returns everything written so far as a byte array. This works even after the writer has been closed.
        /// </summary>
        /// <returns>The written bytes</returns>
        public byte[] ToArray()
        {
            OutStream.Flush();
            return ((MemoryStream)OutStream).ToArray();
        }

        #region Strings, Guid and BitVector32

        /// <summary>
        /// Writes a string which may be null. A string which is not null is written as the BinaryWriter does it:
        /// the 7-bit encoded length of its UTF-8 bytes followed by the bytes.
        /// </summary>
        /// <param name="value">The string to write, or null</param>
        public override void Write(string value)
        {
            if (value == null)
            {
                base.Write(NullStringMarker);
                base.Write((byte)0);
                return;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteVarUInt32((uint)bytes.Length);
            base.Write(bytes);
        }

        /// <summary>
        /// Writes a Guid as its 16 bytes
        /// </summary>
        /// <param name="value">The Guid to write</param>
        public void Write(Guid value)
        {
            base.Write(value.ToByteArray());
        }

        /// <summary>
        /// Writes a BitVector32 as a 4 byte integer
        /// </summary>
        /// <param name="value">The BitVector32 to write</param>
        public void Write(BitVector32 value)
        {
            base.Write(value.Data);
        }

        #endregion

        #region Arrays and lists

        /// <summary>
        /// Writes an array of floats, 4 bytes each. The array may be null.
        /// </summary>
        /// <param name="values">The array to write</param>
        public void Write(float[] values)
        {
            if (WriteArrayLength(values))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    base.Write(values[i]);
                }
            }
        }

        /// <summary>
        /// Writes an array of doubles, 8 bytes each. The array may be null.
        /// </summary>
        /// <param name="values">The array to write</param>
        public void Write(double[] values)
        {
            if (WriteArrayLength(values))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    base.Write(values[i]);
                }
            }
        }

        /// <summary>
        /// Writes an array of integers, 4 bytes each. The array may be null.
        /// </summary>
        /// <param name="values">The array to write</param>
        public void Write(int[] values)
        {
            if (WriteArrayLength(values))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    base.Write(values[i]);
                }
            }
        }

        /// <summary>
        /// Writes an array of strings. The array and its strings may be null.
        /// </summary>
        /// <param name="values">The array to write</param>
        public void Write(string[] values)
        {
            if (WriteArrayLength(values))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    Write(values[i]);
                }
            }
        }

        /// <summary>
        /// Writes an ArrayList and its items. The list is written as an object (see WriteObject), so it can be
        /// read back either with ReadArrayList or with ReadObject.
        /// </summary>
        /// <param name="list">The list to write, or null</param>
        public void Write(ArrayList list)
        {
            WriteObject(list);
        }

        /// <summary>
        /// Writes a generic list and its items. The list is written as an object (see WriteObject), so it can be
        /// read back either with ReadList&lt;T&gt; or with ReadObject.
        /// </summary>
        /// <typeparam name="T">The type of the items</typeparam>
        /// <param name="list">The list to write, or null</param>
        public void Write<T>(List<T> list)
        {
            WriteObject(list);
        }

        #endregion

        #region Owned data

        /// <summary>
        /// Writes the owned data of an object, without its type. The reader reads it back with ReadOwnedData
        /// into an instance that the caller has created. Nothing is written if the object is null, so the
        /// caller has to store itself whether the object exists.
        /// </summary>
        /// <param name="value">The object to write</param>
        /// <param name="context">An optional context which is passed on to the object</param>
        public void Write(IOwnedDataSerializable value, object context)
        {
            if (value != null)
            {
                value.SerializeOwnedData(this, context);
            }
        }

        #endregion

        #region Optimized numbers

        /// <summary>
        /// Writes a short in 7-bit variable-length encoding: 1 byte for 0 to 127, 2 bytes up to 16383 and 3
        /// bytes for the rest of the positive values. A negative value takes 5 bytes.
        /// </summary>
        /// <param name="value">The value to write</param>
        public void WriteOptimized(short value)
        {
            WriteOptimized((int)value);
        }

        /// <summary>
        /// Writes an integer in 7-bit variable-length encoding: 1 byte for 0 to 127, 2 bytes up to 16383 and so
        /// on. A negative value is written as its 32 bits two's complement and takes 5 bytes.
        /// </summary>
        /// <param name="value">The value to write</param>
        public void WriteOptimized(int value)
        {
            WriteVarUInt32(unchecked((uint)value));
        }

        /// <summary>
        /// Writes a long in 7-bit variable-length encoding. A negative value is written as its 64 bits two's
        /// complement and takes 10 bytes.
        /// </summary>
        /// <param name="value">The value to write</param>
        public void WriteOptimized(long value)
        {
            WriteVarUInt64(unchecked((ulong)value));
        }

        /// <summary>
        /// Writes an array of integers, each in 7-bit variable-length encoding. The array may be null.
        /// </summary>
        /// <param name="values">The array to write</param>
        public void WriteOptimized(int[] values)
        {
            if (WriteArrayLength(values))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    WriteOptimized(values[i]);
                }
            }
        }

        /// <summary>
        /// Writes a BitVector32 in 7-bit variable-length encoding, which is short when only the low bits are set
        /// </summary>
        /// <param name="value">The BitVector32 to write</param>
        public void WriteOptimized(BitVector32 value)
        {
            WriteOptimized(value.Data);
        }

        #endregion

        #region Objects

        /// <summary>
        /// Writes an object which may be null, in the same format as WriteObject
        /// </summary>
        /// <param name="value">The object to write</param>
        public void WriteNullable(object value)
        {
            WriteObject(value);
        }

        /// <summary>
        /// Writes an object together with its type, so that ReadObject can recreate it. Handled are null,
        /// primitives, decimal, string, Guid, DateTime, TimeSpan, BitVector32, enums, one-dimensional arrays,
        /// ArrayList, List&lt;T&gt;, objects that implement IOwnedDataSerializableAndRecreatable (their type
        /// and owned data are written) and at last any other [Serializable] object, which is written by a
        /// BinaryFormatter.
        /// </summary>
        /// <param name="value">The object to write</param>
        public void WriteObject(object value)
        {
            if (value == null)
            {
                base.Write((byte)SerializedType.Null);
                return;
            }

            Type type = value.GetType();
            SerializedType code = SerializedTypeInfo.GetValueCode(type);
            if (code != SerializedType.Null)
            {
                base.Write((byte)code);
                WriteValue(code, value);
            }
            else if (type.IsEnum)
            {
                base.Write((byte)SerializedType.Enum);
                WriteType(type);
                WriteOptimized(SerializedTypeInfo.EnumToInt64(value));
            }
            else if (value is IOwnedDataSerializableAndRecreatable)
            {
                base.Write((byte)SerializedType.Owned);
                WriteType(type);
                WriteOwnedDataWithLength((IOwnedDataSerializable)value);
            }
            else if (type.IsArray && type.GetElementType().MakeArrayType() == type)
            {
                base.Write((byte)SerializedType.Array);
                WriteItems((Array)value, type.GetElementType());
            }
            else if (type == typeof(ArrayList))
            {
                ArrayList list = (ArrayList)value;
                base.Write((byte)SerializedType.ArrayList);
                WriteOptimized(list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    WriteObject(list[i]);
                }
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                base.Write((byte)SerializedType.GenericList);
                WriteItems((IList)value, type.GetGenericArguments()[0]);
            }
            else
            {
                WriteSerializable(value, type);
            }
        }

        /// <summary>
        /// Writes the value of a type that has its own type code, without the code
        /// </summary>
        /// <param name="code">The type code of the value</param>
        /// <param name="value">The value to write</param>
        private void WriteValue(SerializedType code, object value)
        {
            switch (code)
            {
                case SerializedType.Boolean: base.Write((bool)value); break;
                case SerializedType.Byte: base.Write((byte)value); break;
                case SerializedType.SByte: base.Write((sbyte)value); break;
                case SerializedType.Char: base.Write((ushort)(char)value); break;
                case SerializedType.Int16: base.Write((short)value); break;
                case SerializedType.UInt16: base.Write((ushort)value); break;
                case SerializedType.Int32: base.Write((int)value); break;
                case SerializedType.UInt32: base.Write((uint)value); break;
                case SerializedType.Int64: base.Write((long)value); break;
                case SerializedType.UInt64: base.Write((ulong)value); break;
                case SerializedType.Single: base.Write((float)value); break;
                case SerializedType.Double: base.Write((double)value); break;
                case SerializedType.Decimal: base.Write((decimal)value); break;
                case SerializedType.String: Write((string)value); break;
                case SerializedType.Guid: Write((Guid)value); break;
                case SerializedType.DateTime: base.Write(((DateTime)value).ToBinary()); break;
                case SerializedType.TimeSpan: base.Write(((TimeSpan)value).Ticks); break;
                case SerializedType.BitVector32: Write((BitVector32)value); break;
                default: throw new SerializationException("No value can be written for the type code " + code);
            }
        }

        /// <summary>
        /// Writes the element type, the count and the items of an array or a generic list. Items of a type with
        /// its own type code are written without code, all other items are written with WriteObject.
        /// </summary>
        /// <param name="items">The array or list</param>
        /// <param name="elementType">The declared type of the items</param>
        private void WriteItems(IList items, Type elementType)
        {
            SerializedType code = SerializedTypeInfo.GetValueCode(elementType);
            base.Write((byte)code);
            if (code == SerializedType.Null)
            {
                WriteType(elementType);
            }

            WriteOptimized(items.Count);
            if (code == SerializedType.Byte && items is byte[])
            {
                base.Write((byte[])items);
                return;
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (code == SerializedType.Null)
                {
                    WriteObject(items[i]);
                }
                else
                {
                    WriteValue(code, items[i]);
                }
            }
        }

        /// <summary>
        /// Writes the owned data of an object preceded by its length in bytes, so that the reader can skip it
        /// </summary>
        /// <param name="value">The object to write</param>
        private void WriteOwnedDataWithLength(IOwnedDataSerializable value)
        {
            Stream stream = BaseStream;
            long lengthPosition = stream.Position;
            base.Write(0);
            value.SerializeOwnedData(this, null);
            OutStream.Flush();
            long end = stream.Position;
            long length = end - lengthPosition - 4;
            if (length > int.MaxValue)
            {
                throw new SerializationException("The data of " + value.GetType().FullName + " is too large");
            }

            stream.Position = lengthPosition;
            base.Write((int)length);
            OutStream.Flush();
            stream.Position = end;
        }

        /// <summary>
        /// Writes an object of any other type by a BinaryFormatter, preceded by its type and its length in bytes
        /// </summary>
        /// <param name="value">The object to write</param>
        /// <param name="type">The type of the object</param>
        private void WriteSerializable(object value, Type type)
        {
            if (!type.IsSerializable)
            {
                throw new SerializationException("The type " + type.AssemblyQualifiedName +
                    " can not be written: it is neither IOwnedDataSerializableAndRecreatable nor serializable");
            }

            byte[] data;
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                data = stream.ToArray();
            }

            base.Write((byte)SerializedType.Serializable);
            WriteType(type);
            base.Write(data.Length);
            base.Write(data);
        }

        /// <summary>
        /// Writes a type. The first time a type is written its assembly name and full name are written;
        /// afterwards only the position of that first definition.
        /// </summary>
        /// <param name="type">The type to write</param>
        private void WriteType(Type type)
        {
            int position;
            if (typePositions.TryGetValue(type, out position))
            {
                WriteOptimized(position + 1);
                return;
            }

            long definition = BaseStream.Position;
            if (definition < int.MaxValue)
            {
                typePositions.Add(type, (int)definition);
            }

            WriteOptimized(0);
            Write(type.Assembly.FullName);
            Write(type.FullName);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Writes the length of an array as length + 1, or 0 if the array is null
        /// </summary>
        /// <param name="values">The array</param>
        /// <returns>True if the array is not null and its items shall be written</returns>
        private bool WriteArrayLength(Array values)
        {
            if (values == null)
            {
                WriteOptimized(0);
                return false;
            }

            WriteOptimized(values.Length + 1);
            return true;
        }

        /// <summary>
        /// Writes an unsigned integer, 7 bits a byte, lowest bits first. The high bit of each byte tells
        /// whether another byte follows.
        /// </summary>
        /// <param name="value">The value to write</param>
        private void WriteVarUInt32(uint value)
        {
            while (value >= 0x80)
            {
                base.Write((byte)(value | 0x80));
                value >>= 7;
            }
            base.Write((byte)value);
        }

        /// <summary>
        /// Writes an unsigned long, 7 bits a byte, lowest bits first
        /// </summary>
        /// <param name="value">The value to write</param>
        private void WriteVarUInt64(ulong value)
        {
            while (value >= 0x80)
            {
                base.Write((byte)(value | 0x80));
                value >>= 7;
            }
            base.Write((byte)value);
        }

        #endregion
    }

    /// <summary>
    /// The codes which WriteObject writes in front of each object to tell what follows
    /// </summary>
    internal enum SerializedType : byte
    {
        Null = 0,
        Boolean = 1,
        Byte = 2,
        SByte = 3,
        Char = 4,
        Int16 = 5,
        UInt16 = 6,
        Int32 = 7,
        UInt32 = 8,
        Int64 = 9,
        UInt64 = 10,
        Single = 11,
        Double = 12,
        Decimal = 13,
        String = 14,
        Guid = 15,
        DateTime = 16,
        TimeSpan = 17,
        BitVector32 = 18,

        /// <summary>Type, then the value as optimized Int64</summary>
        Enum = 32,
        /// <summary>Element type, count, items</summary>
        Array = 33,
        /// <summary>Count, items as objects</summary>
        ArrayList = 34,
        /// <summary>Element type, count, items</summary>
        GenericList = 35,
        /// <summary>Type, Int32 length, owned data</summary>
        Owned = 36,
        /// <summary>Type, Int32 length, BinaryFormatter data</summary>
        Serializable = 37
    }

    /// <summary>
    /// Maps the types which have their own type code to their code and back
    /// </summary>
    internal static class SerializedTypeInfo
    {
        /// <summary>
        /// Holds the type code of each type which has its own
        /// </summary>
        private static readonly Dictionary<Type, SerializedType> Codes = new Dictionary<Type, SerializedType>
        {
            { typeof(bool), SerializedType.Boolean },
            { typeof(byte), SerializedType.Byte },
            { typeof(sbyte), SerializedType.SByte },
            { typeof(char), SerializedType.Char },
            { typeof(short), SerializedType.Int16 },
            { typeof(ushort), SerializedType.UInt16 },
            { typeof(int), SerializedType.Int32 },
            { typeof(uint), SerializedType.UInt32 },
            { typeof(long), SerializedType.Int64 },
            { typeof(ulong), SerializedType.UInt64 },
            { typeof(float), SerializedType.Single },
            { typeof(double), SerializedType.Double },
            { typeof(decimal), SerializedType.Decimal },
            { typeof(string), SerializedType.String },
            { typeof(Guid), SerializedType.Guid },
            { typeof(DateTime), SerializedType.DateTime },
            { typeof(TimeSpan), SerializedType.TimeSpan },
            { typeof(BitVector32), SerializedType.BitVector32 }
        };

        /// <summary>
        /// Returns the type code of a type, or SerializedType.Null if the type has no code of its own
        /// </summary>
        /// <param name="type">The type</param>
        /// <returns>The type code</returns>
        public static SerializedType GetValueCode(Type type)
        {
            SerializedType code;
            return Codes.TryGetValue(type, out code) ? code : SerializedType.Null;
        }

        /// <summary>
        /// Returns the type which has the given code
        /// </summary>
        /// <param name="code">The type code</param>
        /// <returns>The type, or null if the code does not stand for a type of its own</returns>
        public static Type GetType(SerializedType code)
        {
            foreach (KeyValuePair<Type, SerializedType> pair in Codes)
            {
                if (pair.Value == code)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the value of an enum to a long, whatever its underlying type
        /// </summary>
        /// <param name="value">The enum value</param>
        /// <returns>The value as a long</returns>
        public static long EnumToInt64(object value)
        {
            if (Enum.GetUnderlyingType(value.GetType()) == typeof(ulong))
            {
                return unchecked((long)Convert.ToUInt64(value));
            }
            return Convert.ToInt64(value);
        }
    }
}
