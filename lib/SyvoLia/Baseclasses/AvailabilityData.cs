/*
 * One advanced availability entry: a time limit, an MTBF held as a DistributionInfo that defaults
 * to exponential, and an MTTR with its deviation. Serialization writes version 2, and reading
 * upgrades older streams that stored the MTBF as a plain integer.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class AvailabilityData : ISerializable
    {
        public int LimitSeconds;
        public int MttrSeconds;
        public int MttrDeviation;

        /// <summary>
        /// Built by the initializer before any constructor body runs, so the constructors can write
        /// into its ValueList.
        /// </summary>
        public DistributionInfo MtbfData = new DistributionInfo(DistributionInfo.DistributionEnum.Exponential);

        /// <summary>
        /// The mtbf argument becomes the first value of the exponential distribution.
        /// </summary>
        public AvailabilityData(int limitSeconds, int mtbf, int mttr, int mttrDeviation)
        {
            this.LimitSeconds = limitSeconds;
            this.MtbfData.ValueList[0] = mtbf;
            this.MttrSeconds = mttr;
            this.MttrDeviation = mttrDeviation;
        }

        /// <summary>
        /// A missing V key means version 0 with long key names. Versions 0 and 1 put the stored
        /// integer MTBF into the default exponential distribution, while version 2 replaces the
        /// distribution as a whole.
        /// </summary>
        protected AvailabilityData(SerializationInfo info, StreamingContext context)
        {
            int deserVersion = 0;

            try
            {
                deserVersion = info.GetInt32("V");
            }
            catch { }

            switch (deserVersion)
            {
                case 2:
                    {
                        LimitSeconds = info.GetInt32("LS");
                        MttrSeconds = info.GetInt32("MTRS");
                        MttrDeviation = info.GetInt32("MTRD");
                        MtbfData = (DistributionInfo)info.GetValue("MD", typeof(DistributionInfo));

                    }
                    break;
                case 1:
                    {
                        LimitSeconds = info.GetInt32("LS");
                        double mtbfvalue = info.GetInt32("MFS");
                        MtbfData.ValueList[0] = mtbfvalue;
                        MttrSeconds = info.GetInt32("MTRS");
                        MttrDeviation = info.GetInt32("MTRD");

                    }
                    break;
                case 0:
                    {
                        LimitSeconds = info.GetInt32("LimitSeconds");
                        double mtbfvalue = info.GetInt32("MTBFSeconds");
                        MtbfData.ValueList[0] =mtbfvalue;
                        MttrSeconds = info.GetInt32("MTTRSeconds");
                        MttrDeviation = info.GetInt32("MTTRdevSeconds");

                    }
                    break;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 2);
            info.AddValue("LS", LimitSeconds);
            info.AddValue("MTRS", MttrSeconds);
            info.AddValue("MTRD", MttrDeviation);
            info.AddValue("MD", MtbfData);
        }

        /// <summary>
        /// True when MTTR is positive, the distribution's MainValue is positive and the limit is
        /// non-zero; a negative limit such as the indexer default -1 therefore counts.
        /// </summary>
        public bool DoesHaveAvailability
        {
            get
            {
                return MttrSeconds > 0 && MtbfData.MainValue>0.0d && LimitSeconds!=0;
            }

        }
    }
}
