/*
 * Holds a processing location's input and output rock settings, an in/out factor and one output
 * location ID per rock type, and saves and restores them through .NET serialization. The regular
 * constructor fixes the location type and sizes the ID array. The serialization constructor reads
 * back, after the base class has restored its own fields, the keys that GetObjectData writes. Only
 * data stamped with version 1 can be loaded.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class ProcessLocationData : LocationData, ISerializable
    {
        #region constructors

        /// <summary>
        /// Just a regular constructor
        /// </summary>
        public ProcessLocationData()
            : base(LocationTypeEnum.ProcessLocation)
        {
            LocationSpecificType = LocationEnum.ProcessLocation;
            MaximumCapacityKilo = 100000;
            // Field initializers have already created OutputRock before this body runs, so its
            // NumberOfRockTypes can size the array, one slot per rock type.
            OutputLocationIDs = new int[OutputRock.NumberOfRockTypes];
        }
        /// <summary>
        /// Constructor added for serialization interfacing
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ProcessLocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            LocationSpecificType = LocationEnum.ProcessLocation;

            int version = info.GetInt32("gplVersion");
            switch (version)
            {
                case 1:
                    // A negative capacity restored by the base constructor is replaced with the
                    // same 100000 default that the regular constructor uses.
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    InputRock = (RockAmountSettings)info.GetValue("gplInRock", typeof(RockAmountSettings));
                    OutputRock = (RockAmountSettings)info.GetValue("gplOutRock", typeof(RockAmountSettings));
                    // This reads straight into the field, so the InOutFactor range check is not
                    // applied to stored values.
                    inOutFactor = info.GetDouble("gplFactor");
                    // If the "gplOutLoc" entry cannot be read, OutputLocationIDs stays null,
                    // because this constructor never creates the array.
                    try
                    {
                        OutputLocationIDs = (int[])info.GetValue("gplOutLoc", typeof(int[]));
                    }
                    catch
                    {
                    }
                    break;
                // Any version other than 1 stops deserialization with an exception.
                default:
                    throw new Exception("Not supported version for graphic process location class!");
            }
        }
        #endregion constructors

        #region serialization

        /// <summary>
        /// The base data is written first, then version 1 and the same key names that the
        /// serialization constructor expects.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gplVersion", 1);
            info.AddValue("gplInRock", InputRock);
            info.AddValue("gplOutRock", OutputRock);
            info.AddValue("gplFactor", inOutFactor);
            info.AddValue("gplOutLoc", OutputLocationIDs);
        }
        #endregion serialization

        #region GeneralVariables
        /// <summary>
        /// Id to the different output locations
        /// </summary>
        public int[] OutputLocationIDs;
        /// <summary>
        /// The rock and percentages for input
        /// </summary>
        public RockAmountSettings InputRock = new RockAmountSettings();
        /// <summary>
        /// The rock and percentages for output
        /// </summary>
        public RockAmountSettings OutputRock = new RockAmountSettings();
        double inOutFactor = 1;
        #endregion GeneralVariables

        #region properties
        /// <summary>
        /// Returns the allowed transport methods
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            // Each call builds a new array, so a caller that changes it leaves the location
            // unaffected.
            get { return new TransportMethodEnum[] { TransportMethodEnum.Truck }; }
        }
        /// <summary>
        /// Setting the in out factor
        /// </summary>
        public double InOutFactor
        {
            get { return inOutFactor; }
            set
            {
                // Only values in (0, 10] pass: 10 is kept, while 0 or 10.5 throw and leave the old
                // factor in place.
                if (value <= 0 || value > 10)
                {
                    throw new Exception("In out factor must be between 0 and 10!");
                }
                inOutFactor = value;
            }
        }
        #endregion properties
    }
}
