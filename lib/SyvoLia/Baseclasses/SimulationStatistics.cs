/*
 * Keeps simulation statistics as a list of periods, each pairing a period number with a map from
 * integer keys to double values. The list can be stored three ways: as named SerializationInfo
 * entries, as a compact stream through SerializationWriter and SerializationReader, or one period
 * at a time as a BinaryFormatter byte block. Each load path appends new PeriodInfo entries with
 * Add rather than replacing existing ones. Loading into a non-empty list, or loading the same
 * period twice, therefore leaves duplicate period numbers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Specialized;
using System.Reflection;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Generic pairing of a period number with its data; TimeStatistics uses it with a key-to-value
    /// dictionary.
    /// </summary>
    [Serializable()]
    public class PeriodInfo<T>
    {
        public int Period;
        public T Data;

        public PeriodInfo(int period, T data)
        {
            this.Period = period;
            this.Data = data;
        }
    }

    [Serializable()]
    public class TimeStatistics : List<PeriodInfo<Dictionary<int, double>>>, ISerializable
    {
        public TimeStatistics()
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TimeStatistics(SerializationInfo info, StreamingContext context)
        {
            int version = 0;
            // Without a "V" entry the version stays 0 and the switch throws.
            try
            {
                version = info.GetInt32("V");
            }
            catch
            {
            }
            switch (version)
            {
                case 1:
                    int count = info.GetInt32("C");
                    int period, keyCount;
                    int i;
                    PeriodInfo<Dictionary<int, double>> pi = null;
                    Dictionary<int, double> d = null;
                    int key;
                    double value;
                    // Keys follow the layout written by GetObjectData. A duplicate key within one
                    // period makes Dictionary.Add throw.
                    for (i = 0; i < count; i++)
                    {
                        period = info.GetInt32(String.Format("P{0}", i));
                        keyCount = info.GetInt32(String.Format("C{0}", i));
                        d = new Dictionary<int, double>();
                        for (int j = 0; j < keyCount; j++)
                        {
                            key = info.GetInt32(String.Format("K{0}-{1}", i, j));
                            value = info.GetDouble(String.Format("V{0}-{1}", i, j));
                            d.Add(key, value);
                        }
                        pi = new PeriodInfo<Dictionary<int, double>>(period, d);
                        Add(pi);
                    }
                    break;
                default:
                    throw new Exception("Not supported version for Time statistics class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 1);
            info.AddValue("C", this.Count);
            // Entries are flattened by index. For example, a first period holding two values
            // writes P0, C0, K0-0, V0-0, K0-1 and V0-1 after V and C.
            for (int i = 0; i < this.Count; i++)
            {
                info.AddValue(String.Format("P{0}", i), this[i].Period);
                int j = 0;
                info.AddValue(String.Format("C{0}", i), this[i].Data.Count);
                foreach (KeyValuePair<int, double> p in this[i].Data)
                {
                    info.AddValue(String.Format("K{0}-{1}", i, j), p.Key);
                    info.AddValue(String.Format("V{0}-{1}", i, j), p.Value);
                    j++;
                }
            }

        }

        /// <summary>
        /// Returns null when no entry has the given period, or when writing fails, since the catch
        /// swallows the exception. Find takes the first match if the period occurs more than once.
        /// </summary>
        public byte[] SavePeriodicData(int period)
        {
            byte[] buffer = null;
            PeriodInfo<Dictionary<int, double>> item = this.Find(delegate(PeriodInfo<Dictionary<int, double>> p) { return p.Period == period; });
            if (item != null)
            {
                MemoryStream ostream = null;
                ostream = new MemoryStream();
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    // The block is the period followed by alternating key and value payloads, each
                    // a separate BinaryFormatter graph. LoadPeriodicData reads them back in the
                    // same order.
                    formatter.Serialize(ostream, period);
                    foreach (KeyValuePair<int, double> kvp in item.Data)
                    {
                        formatter.Serialize(ostream, kvp.Key);
                        formatter.Serialize(ostream, kvp.Value);
                    }
                    {
                        long s = ostream.Position;
                        // GetBuffer returns the whole internal buffer, which can be longer than
                        // the data written, so only the first Position bytes are copied.
                        byte[] b = ostream.GetBuffer();
                        ostream.Close();
                        buffer = new byte[s];
                        Array.Copy(b, 0, buffer, 0, s);
                    }
                }
                catch (Exception e)
                { }
                finally
                {
                    // Once the normal path has closed the stream, CanWrite is false, so this
                    // closes the stream only when an exception skipped that step.
                    if (ostream != null && ostream.CanWrite)
                    {
                        ostream.Close();
                    }
                }
            }
            return buffer;
        }
        
        public void LoadPeriodicData(byte[] data)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new PeriodicDataBinder();
            MemoryStream istream = null;
            try
            {
            // Null or empty input adds nothing.
            if ((data != null) && (data.Length > 0))
            {
                istream = new MemoryStream(data);
                int period = 0;
                int key;
                double value;
                PeriodInfo<Dictionary<int, double>> item = null;
                Dictionary<int, double> d = new Dictionary<int, double>();
                period = (int)formatter.Deserialize(istream);
                // Reads key and value pairs until the stream is exhausted. A trailing key without
                // its value makes Deserialize throw, and the rethrow passes that to the caller.
                while (istream.Position < istream.Length)
                {
                    key = (int)formatter.Deserialize(istream);
                    value = (double)formatter.Deserialize(istream);
                    d.Add(key, value);
                }
                item = new PeriodInfo<Dictionary<int, double>>(period, d);
                Add(item);

                istream.Close();
            }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Only lets the periodic data stream resolve the primitive types it is made of.
        /// </summary>
        private sealed class PeriodicDataBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves only the Int32 and Double type names; any other name that reaches the
            /// binder raises SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(int).FullName)
                {
                    return typeof(int);
                }
                if (typeName == typeof(double).FullName)
                {
                    return typeof(double);
                }
                throw new SerializationException("Unexpected type in periodic data: " + typeName);
            }
        }

        #region IOwnedDataSerializable Members

        /// <summary>
        /// Delegates to Serialize, so DeserializeOwnedData must read the same byte order back.
        /// </summary>
        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion
        private void Serialize(SerializationWriter writer, object context)
        {
            try
            {
                // The layout is: version, an empty BitVector32, the period count, then for each
                // period its number, its key count and each raw key and double.
                writer.WriteOptimized((Int16)1); // Version
                writer.Write(new BitVector32());
                writer.WriteOptimized(Count);
                for (int i = 0; i < Count; i++)
                {
                    writer.WriteOptimized(this[i].Period);
                    writer.WriteOptimized(this[i].Data.Count);
                    foreach (KeyValuePair<int, double> p in this[i].Data)
                    {
                        writer.Write(p.Key);
                        writer.Write(p.Value);
                    }
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            // Any failure, including a duplicate key within one period, is printed to the console
            // and rethrown.
            try
            {
                Int16 version = reader.ReadOptimizedInt16();
                // Only version 1 is handled; any other version reads nothing more and leaves the
                // list as it was.
                switch (version)
                {
                    case 1:
                        // The flags word is read and discarded to keep the reader aligned with the
                        // empty BitVector32 that Serialize writes.
                        reader.ReadBitVector32();
                        int count = reader.ReadOptimizedInt32();
                        int period, keyCount;
                        int i;
                        PeriodInfo<Dictionary<int, double>> pi = null;
                        Dictionary<int, double> d = null;
                        int key;
                        double value;
                        for (i = 0; i < count; i++)
                        {
                            period = reader.ReadOptimizedInt32();
                            keyCount = reader.ReadOptimizedInt32();
                            d = new Dictionary<int, double>();
                            for (int j = 0; j < keyCount; j++)
                            {
                                key = reader.ReadInt32();
                                value = reader.ReadDouble();
                                d.Add(key, value);
                            }
                            pi = new PeriodInfo<Dictionary<int, double>>(period, d);
                            Add(pi);
                        }
                        break;
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
        }
    }
}
