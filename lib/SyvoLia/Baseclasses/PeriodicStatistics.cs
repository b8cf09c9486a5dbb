using System;
using System.Collections.Specialized;

using Framework.Serialization;

namespace SyvoLia.Baseclasses
{

    /// <summary>
    /// Statistics values for one period
    /// </summary>
    [Serializable()]
    public class PeriodicStatistics : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Periodnbr of the period
        /// </summary>
		public int Period = 0;					// Periodnbr of the period
        /// <summary>
        /// Traffic disturbance time at the time of the statistics insertion
        /// Note that this value is calculated for the complete mine at the AO level, so it is in fact LOGICAL and not PHYSICAL traffic disturbance time.
        /// </summary>
        public double TrafficDisturbanceTime = 0;	// traffic disturbance time at the time of the statistics insertion
        /// <summary>
        /// Amounts of material consumed during the period
        /// </summary>
		public ConsumablesValues ConsumedAmounts;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="period">period for statistics in the object</param>
        public PeriodicStatistics(int period)
        {
            Period = period;
        }

        /// <summary>
        /// For serialization of the member variables
        /// </summary>
        /// <param name="info">the serialization info</param>
        /// <param name="context">the serialization context</param>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("V", 1);
            info.AddValue("P", Period);
            info.AddValue("CA", ConsumedAmounts);
        }

        /// <summary>
        /// Used for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PeriodicStatistics(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int version = info.GetInt32("V");
            switch (version)
            {
                case 1:
                    Period = info.GetInt32("P");
                    ConsumedAmounts = (ConsumablesValues)info.GetValue("CA", typeof(ConsumablesValues));
                    break;
            }
        }

        #region ISerializationOwnedData Members

        // used for marking if an ConsumedAmount object exists (for serialization)
        private static readonly int ConsumedAmountsExistFlag = BitVector32.CreateMask();

        /// <summary>
        /// Serialize this "object" (data is written into a stream):
        /// Note that data just is written into the stream here and not into the
        /// list as the base serialization class would expect it to be.
        /// </summary>
        /// <param name="writer">writer object to which the serialized data is written</param>
        /// <param name="context">serialization context</param>
        public void SerializeOwnedData(SerializationWriter writer, Object context)
        {
            Serialize(writer, context);
        }
        /// <summary>
        /// Deserialize this "object" (data is read from a stream):
        /// Note that data just is read from the stream here and not into the
        /// list as the base serialization class would expect it to be.
        /// </summary>
        /// <param name="reader">reader object to get data from.</param>
        /// <param name="context">serialization context</param>
        public void DeserializeOwnedData(SerializationReader reader, Object context)
        {
            Deserialize(reader, context);
        }

        /// <summary>
        /// Serialize periodic statistics list
        /// data is written into the writer
        /// </summary>  
        /// <param name="writer">writer object to which the serialized data is written</param>
        /// <param name="context">serialization context</param>
        private void Serialize(SerializationWriter writer, Object context)
        {
            try
            {
                writer.WriteOptimized((short)1);    // write version number

                // write the bit flags
                BitVector32 bitFlags = new BitVector32();
                bitFlags[ConsumedAmountsExistFlag] = !(ConsumedAmounts == null);
                writer.Write(bitFlags);

                writer.WriteOptimized(Period);

                if (bitFlags[ConsumedAmountsExistFlag]) ConsumedAmounts.SerializeOwnedData(writer, context);

                writer.Write(TrafficDisturbanceTime);

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Deserialize periodic statistics list
        /// data is read from the reader
        /// </summary>
        /// <param name="reader">reader object to get data from.</param>
        /// <param name="context">serialization context</param>
        private void Deserialize(SerializationReader reader, Object context)
        {
            try
            {
                short version = reader.ReadOptimizedInt16(); // version number

                BitVector32 bitFlags;

                switch (version)
                {
                    case 1:
                        bitFlags = reader.ReadBitVector32(); // read the bitflags

                        Period = reader.ReadOptimizedInt32();

                        if (bitFlags[ConsumedAmountsExistFlag])
                        {
                            ConsumedAmounts = new ConsumablesValues();
                            ConsumedAmounts.DeserializeOwnedData(reader, context);
                        }

                        TrafficDisturbanceTime = reader.ReadDouble();
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                throw;
            }
        }
        #endregion
    }
}
