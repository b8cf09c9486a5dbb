/*
 * Checks that values written by SerializationWriter read back equal through SerializationReader:
 * primitives, strings, Guids, boxed objects, optimized integers, arrays, lists, bit vectors and
 * owned objects that write their own fields. RoundTrip runs a write step, takes the bytes and
 * opens a reader on them. Each test then reads in exactly the order it wrote, and most end by
 * asserting BytesRemaining is zero. Node writes and reads its own fields. The last test checks
 * that data cut short ends in EndOfStreamException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Framework.Serialization;
using Xunit;

namespace SyvoLia.Tests
{
    /// <summary>
    /// Round trips through SerializationWriter and SerializationReader: whatever the writer writes, the
    /// reader reads back equal.
    /// </summary>
    public class SerializationTests
    {
        /// <summary>
        /// A small owned object with a nested child, as the scene model and the painters use them
        /// </summary>
        public class Node : IOwnedDataSerializableAndRecreatable
        {
            public string Name;
            public int[] Values;
            public Node Child;
            /// <summary>
            /// Stays -1 unless DeserializeOwnedData runs. There it records how many bytes the
            /// reader still held after this node's fields, which the nested test expects to be zero
            /// for a root read through ReadObject.
            /// </summary>
            public long RemainingAfterRead = -1;

            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                // DeserializeOwnedData reads this leading short and discards it. Both methods must
                // keep the same field order, or every field after a change is read from the wrong
                // bytes.
                writer.WriteOptimized((short)1);
                writer.Write(Name);
                writer.WriteOptimized(Values);
                // The child goes through WriteObject, so both a null child and a nested Node round
                // trip. The read side casts ReadObject's result back to Node.
                writer.WriteObject(Child);
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                reader.ReadOptimizedInt16();
                Name = reader.ReadString();
                Values = reader.ReadOptimizedInt32Array();
                Child = (Node)reader.ReadObject();
                RemainingAfterRead = reader.BytesRemaining;
            }
        }

        /// <summary>
        /// Takes the bytes with ToArray before Close and gives the reader only that array, so each
        /// test reads exactly what its write step produced.
        /// </summary>
        private static SerializationReader RoundTrip(Action<SerializationWriter> write)
        {
            SerializationWriter writer = new SerializationWriter();
            write(writer);
            byte[] data = writer.ToArray();
            writer.Close();
            return new SerializationReader(data);
        }

        [Fact]
        public void PrimitivesStringsGuidAndNullRoundTrip()
        {
            Guid guid = Guid.NewGuid();
            // A fixed UTC time, so the value written and the one expected are the same.
            DateTime time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            SerializationReader reader = RoundTrip(w =>
            {
                w.Write(true); w.Write((byte)200); w.Write((sbyte)-5); w.Write(-123456); w.Write(3.25);
                // A null string and an empty string are written separately, and the reads expect
                // null and "" back as distinct values.
                w.Write("Malm \u00e5\u00e4\u00f6"); w.Write((string)null); w.Write(""); w.Write(guid);
                // Assert.Equal compares the boxed results, so ReadObject must return the same
                // types: 42 as int, 2.5 as double, the enum as DayOfWeek.
                w.WriteObject(null); w.WriteObject(42); w.WriteObject(2.5); w.WriteObject("o"); w.WriteObject(guid);
                w.WriteObject(time); w.WriteObject(DayOfWeek.Friday); w.WriteNullable(null);
            });

            Assert.True(reader.ReadBoolean());
            Assert.Equal(200, reader.ReadByte());
            Assert.Equal(-5, reader.ReadSByte());
            Assert.Equal(-123456, reader.ReadInt32());
            Assert.Equal(3.25, reader.ReadDouble());
            Assert.Equal("Malm \u00e5\u00e4\u00f6", reader.ReadString());
            Assert.Null(reader.ReadString());
            Assert.Equal("", reader.ReadString());
            Assert.Equal(guid, reader.ReadGuid());
            Assert.Null(reader.ReadObject());
            Assert.Equal(42, reader.ReadObject());
            Assert.Equal(2.5, reader.ReadObject());
            Assert.Equal("o", reader.ReadObject());
            Assert.Equal(guid, reader.ReadObject());
            Assert.Equal(time, reader.ReadObject());
            Assert.Equal(DayOfWeek.Friday, reader.ReadObject());
            Assert.Null(reader.ReadObject());
            // Zero bytes left shows that every read consumed exactly the bytes its write produced.
            Assert.Equal(0, reader.BytesRemaining);
        }

        [Fact]
        public void OptimizedNumbersRoundTripIncludingNegativeAndLarge()
        {
            // Values on each side of 127 and 128, at 16384, at the extremes and at -1, so small,
            // boundary, extreme and negative values are all written.
            short[] shorts = { 0, 127, 128, short.MaxValue, -1, short.MinValue };
            int[] ints = { 0, 127, 128, 16384, int.MaxValue, -1, int.MinValue };
            long[] longs = { 0, 1L << 40, long.MaxValue, -1, long.MinValue };
            // With the top bit set, the vector's underlying int is negative.
            BitVector32 bits = new BitVector32(unchecked((int)0x80000005));
            SerializationReader reader = RoundTrip(w =>
            {
                foreach (short s in shorts) w.WriteOptimized(s);
                foreach (int i in ints) w.WriteOptimized(i);
                foreach (long l in longs) w.WriteOptimized(l);
                w.WriteOptimized(ints);
                w.WriteOptimized(bits);
            });

            foreach (short s in shorts) Assert.Equal(s, reader.ReadOptimizedInt16());
            foreach (int i in ints) Assert.Equal(i, reader.ReadOptimizedInt32());
            foreach (long l in longs) Assert.Equal(l, reader.ReadOptimizedInt64());
            Assert.Equal(ints, reader.ReadOptimizedInt32Array());
            Assert.Equal(bits, reader.ReadOptimizedBitVector32());
            Assert.Equal(0, reader.BytesRemaining);

            // A separate writer outside the round trip. The test expects 100 and 300 together to
            // take three bytes, where two plain 32-bit ints would take eight.
            SerializationWriter small = new SerializationWriter();
            small.WriteOptimized(100);
            small.WriteOptimized(300);
            Assert.Equal(3, small.ToArray().Length);
        }

        [Fact]
        public void ArraysListsAndBitVectorsRoundTrip()
        {
            float[] floats = { 1.5f, -2f, float.MaxValue };
            double[] doubles = { 0.1, -1e300 };
            int[] ints = { 1, -2, int.MinValue };
            // Holds an int, a string, a null, a nested ArrayList and an int array, so each element
            // is written with its own type.
            ArrayList mixed = new ArrayList { 1, "two", null, new ArrayList { 3.0 }, new int[] { 4, 5 } };
            List<int> numbers = new List<int> { 7, -8 };
            List<Guid> guids = new List<Guid> { Guid.NewGuid() };
            BitVector32 bits = new BitVector32(-1);
            SerializationReader reader = RoundTrip(w =>
            {
                w.Write(floats); w.Write(doubles); w.Write(ints);
                // A null array, an empty array and a string array holding null. The reads must
                // return null, empty and the null element, each distinct.
                w.Write((float[])null); w.Write(new double[0]); w.Write(new[] { "a", null });
                // The same ArrayList is written twice by Write: the first copy is read with
                // ReadArrayList, the second through ReadObject. WriteNullable(null) then reads
                // back as a null ArrayList.
                w.Write(mixed); w.Write(mixed); w.WriteNullable(null);
                w.Write<int>(numbers); w.Write(guids);
                w.Write(bits);
            });

            Assert.Equal(floats, reader.ReadSingleArray());
            Assert.Equal(doubles, reader.ReadDoubleArray());
            Assert.Equal(ints, reader.ReadInt32Array());
            Assert.Null(reader.ReadSingleArray());
            Assert.Empty(reader.ReadDoubleArray());
            Assert.Equal(new[] { "a", null }, reader.ReadStringArray());
            Assert.Equal(mixed, reader.ReadArrayList());
            Assert.Equal(mixed, (ArrayList)reader.ReadObject());
            Assert.Null(reader.ReadArrayList());
            Assert.Equal(numbers, reader.ReadList<int>());
            Assert.Equal(guids, (List<Guid>)reader.ReadObject());
            Assert.Equal(bits, reader.ReadBitVector32());
            Assert.Equal(0, reader.BytesRemaining);
        }

        [Fact]
        public void OwnedNestedObjectsRoundTrip()
        {
            // The child has null Name, null Values and no child, covering the null case of each
            // field Node writes.
            Node root = new Node { Name = "root", Values = new[] { 1, -1 }, Child = new Node { Name = null, Values = null } };
            Dictionary<string, int> serializable = new Dictionary<string, int> { { "x", 1 } };
            SerializationReader reader = RoundTrip(w =>
            {
                w.WriteObject(root);
                // Writes root's own data with a null context. ReadOwnedData later fills an
                // existing Node from it, unlike ReadObject, which returns the Node itself.
                w.Write(root, null);
                // A list holding a Node and a null; ReadList<Node> must keep both, in order.
                w.Write(new List<Node> { root, null });
                w.WriteObject(serializable);
                // A second copy of root, read later while the binder skips Node. The true written
                // after it checks that the skip lands exactly on the next value.
                w.WriteObject(root);
                w.Write(true);
            });

            Node read = (Node)reader.ReadObject();
            Assert.Equal("root", read.Name);
            Assert.Equal(new[] { 1, -1 }, read.Values);
            Assert.Null(read.Child.Name);
            Assert.Null(read.Child.Values);
            Assert.Null(read.Child.Child);
            // Zero even though more data follows in the stream: the test expects the reader handed
            // to a Node inside ReadObject to end with that object's bytes.
            Assert.Equal(0, read.RemainingAfterRead);

            Node owned = new Node();
            reader.ReadOwnedData(owned, null);
            Assert.Equal("root", owned.Name);
            Assert.NotNull(owned.Child);

            List<Node> nodes = reader.ReadList<Node>();
            Assert.Equal(2, nodes.Count);
            Assert.Equal("root", nodes[0].Name);
            Assert.Null(nodes[1]);
            Assert.Equal(serializable, (Dictionary<string, int>)reader.ReadObject());

            // An object whose type shall be skipped is read past and returned as null
            Binder.SetBinders((assemblyName, typeName) => typeName == typeof(Node).FullName, null);
            try
            {
                Assert.Null(reader.ReadObject());
            }
            finally
            {
                // Restoring in finally keeps a failed assert from leaving the binder setting in
                // place for later tests.
                Binder.RestorePreviousBinder();
            }
            Assert.True(reader.ReadBoolean());
        }

        [Fact]
        public void TruncatedArrayThrows()
        {
            SerializationWriter writer = new SerializationWriter();
            writer.Write(new[] { 1, 2, 3 });
            byte[] data = writer.ToArray();
            // Drops the last two bytes, so the data ends inside what Write put last and each array
            // read runs out before it is done.
            byte[] truncated = new byte[data.Length - 2];
            Array.Copy(data, truncated, truncated.Length);

            Assert.Throws<EndOfStreamException>(() => new SerializationReader(truncated).ReadInt32Array());
            Assert.Throws<EndOfStreamException>(() => new SerializationReader(truncated).ReadDoubleArray());
            // A hand-made three-byte buffer that the test expects to end before
            // ReadOptimizedInt32Array has read all it needs.
            Assert.Throws<EndOfStreamException>(() => new SerializationReader(new byte[] { 200, 1, 5 }).ReadOptimizedInt32Array());
        }
    }
}
