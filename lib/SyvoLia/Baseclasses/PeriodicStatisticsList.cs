using System;

using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// List to store the periodic statistics (one per period)
    /// </summary>
    [Serializable()]
    public class PeriodicStatisticsList : System.Collections.Generic.List<PeriodicStatistics>
    {

        /// <summary>
        /// Get the statistics object for the given period
        /// </summary>
        /// <param name="period">period for which to return the object</param>
        /// <param name="createIfNotExist">if true create a new entry for the period in the list if there is none yet</param>
        /// <returns>The period object or null on failure</returns>
        public PeriodicStatistics GetStatistics(int period, bool createIfNotExist)
        {
            if (createIfNotExist)
            {
                // Create the entry if it does not exist
                if (this.Count == 0 || this[this.Count - 1].Period != period)
                {
                    PeriodicStatistics addePeriodicStatistics = new PeriodicStatistics(period);
                    this.Add(addePeriodicStatistics);
                    return addePeriodicStatistics;
                }
                else
                {
                    return this[this.Count - 1];
                }
            }
            else
            {
                return this.Find(delegate(PeriodicStatistics p)
                {
                    return p.Period == period;
                });
            }
        }

        #region ISerializationOwnedData Members

        /// <summary>
        /// Serialize this "object" (data is written into a stream)
        /// </summary>
		/// <param name="writer">writer object to which the serialized data is written</param>
		/// <param name="context">serialization context</param>
        public void SerializeOwnedData(SerializationWriter writer, Object context)
        {
            Serialize(writer, context);
        }
        /// <summary>
        /// Deserialize this "object" (data is read from a stream)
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
                // write version number
                writer.WriteOptimized((short)1);

                writer.WriteOptimized(this.Count);
                for (int loop = 0; loop < this.Count; loop++)
                {
                    this[loop].SerializeOwnedData(writer, context);
                }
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
                // version number
                short version = reader.ReadOptimizedInt16();
                // switch over the version number
                switch (version)
                {
                    case 1:
                        {
                            PeriodicStatistics ps = null;

                            int nbr = reader.ReadOptimizedInt32();
                            for (int loop = 0; loop < nbr; loop++)
                            {
                                ps = new PeriodicStatistics(0);
                                ps.DeserializeOwnedData(reader, context);
                                this.Add(ps);
                            }
                            break;
                        }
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
