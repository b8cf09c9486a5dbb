/*
 * Holds the settings for boulder events: how boulders are spaced (Tonnage or Round), the mean
 * kilos between them, a risk value, flags and a distribution list for time to fix. Persistence is
 * a custom ISerializable with a version under "V". The reading constructor branches on that
 * version. The TimeToFixDistributionType property keeps a cached enum in step with the
 * DistributionType of the TimeToFix list, so the two must be changed together through the
 * property.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class BoulderInfo : ISerializable
    {
        public enum BoulderModeEnum
        {
            Tonnage,
            Round
        }


        #region General boulder information
        public BoulderModeEnum BoulderMode;

        //Tonnage
        public int MeanKilosBetweenBoulders;

        //Time to fix				
        private DistributionInfo.DistributionEnum timeToFixDistributionType;
        /// <summary>
        /// Public field: changing its DistributionType directly leaves timeToFixDistributionType
        /// stale, so set the type through TimeToFixDistributionType instead.
        /// </summary>
        public DistributionInfoList TimeToFix = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        public int RiskOfBoulder;

        public bool BoulderAtFetch = true;

        public bool AutomaticallyFixed;
        #endregion General boulder information

        public BoulderInfo(bool boulderAtFetch)
        {
            BoulderAtFetch = boulderAtFetch;
            // Goes through the property so that the list and the cached field both start as
            // Triangular.
            TimeToFixDistributionType = DistributionInfo.DistributionEnum.Triangular;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Version 2 is the one that adds the "TF" entry, and the reading constructor below
            // branches on this number.
            info.AddValue("V", 2);

            info.AddValue("BM", BoulderMode);
            info.AddValue("KBB", MeanKilosBetweenBoulders);
            info.AddValue("TF", TimeToFix);
            info.AddValue("ROB", RiskOfBoulder);

            info.AddValue("BAF", BoulderAtFetch);
            info.AddValue("AF", AutomaticallyFixed);
        }

        protected BoulderInfo(SerializationInfo info, StreamingContext context)
        {
            int version = info.GetInt32("V");

            // An unknown version matches no case and leaves every field at its initializer or
            // default value without throwing.
            switch (version)
            {
                // Version 1 streams carry no "TF" entry, so TimeToFix keeps the list created by
                // its field initializer and timeToFixDistributionType keeps the enum's default
                // value.
                case 1:
                    this.BoulderMode = (BoulderInfo.BoulderModeEnum)info.GetValue("BM", typeof(BoulderInfo.BoulderModeEnum));
                    this.MeanKilosBetweenBoulders = info.GetInt32("KBB");
                    this.RiskOfBoulder = info.GetInt32("ROB");

                    this.BoulderAtFetch = info.GetBoolean("BAF");
                    this.AutomaticallyFixed = info.GetBoolean("AF");
                    break;

                case 2:
                    this.BoulderMode = (BoulderInfo.BoulderModeEnum)info.GetValue("BM", typeof(BoulderInfo.BoulderModeEnum));
                    this.MeanKilosBetweenBoulders = info.GetInt32("KBB");
                    this.TimeToFix = (DistributionInfoList)info.GetValue("TF", typeof(DistributionInfoList));
                    // The cached type is taken from the loaded list rather than stored on its own,
                    // so field and list agree after loading.
                    this.timeToFixDistributionType = this.TimeToFix.DistributionType;
                    this.RiskOfBoulder = info.GetInt32("ROB");

                    this.BoulderAtFetch = info.GetBoolean("BAF");
                    this.AutomaticallyFixed = info.GetBoolean("AF");
                    break;
            }
        }

        public DistributionInfo.DistributionEnum TimeToFixDistributionType
        {
            get
            {
                return this.timeToFixDistributionType;
            }
            
            // Writes the list first, then the cached copy that the getter returns.
            set
            {
                this.TimeToFix.DistributionType = value;
                this.timeToFixDistributionType = value;
            }
        }
    }
}
