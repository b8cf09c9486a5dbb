/*
 * Holds the values that start a vehicle in a simulation run. ApplyStartStateToVehicle in
 * VehicleList fills them from stored start states. Only the start position ID, UseStartPosition
 * and StartToWorkAt are persisted. DoNotStartWorkBefore, TimeForRepair and VehicleState are not
 * written, so after a round trip they come back at their defaults.
 */
using System;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class VehicleStartSettings : ISerializable 
    {
        public int StartToWorkAt = 0;
        public int DoNotStartWorkBefore = 0;
        public double TimeForRepair = 0.0;
        public byte[] VehicleState;

        /// <summary>
        /// Defaults to true. Version 1 data does not store it, so loading version 1 keeps this
        /// default.
        /// </summary>
        public bool UseStartPosition = true;

        private int startPositionID = 0;

        public VehicleStartSettings()
        {
        }

        /// <summary>Deserialization.</summary>
        protected VehicleStartSettings(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Check version
                int version = 0;
                try
                {
                    version = info.GetInt32("V");
                }
                catch { }

                switch (version)
                {
                    // Version 1 stored only the position ID, so the other fields keep their
                    // defaults.
                    case 1:
                        this.startPositionID = info.GetInt32("SP");
                        break;
                    case 2:
                        this.startPositionID = info.GetInt32("SP");
                        this.UseStartPosition = info.GetBoolean("USP");
                        this.StartToWorkAt = info.GetInt32("SWa");
                        break;
                    default:
                        throw new Exception(string.Format("Version {0} isn't supported for vehicle start setting class!", version));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>Serialization.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 2. The keys must match case 2 of the deserializing
            // constructor.
            info.AddValue("V", 2);
            info.AddValue("SP", this.startPositionID);
            info.AddValue("USP", this.UseStartPosition);
            info.AddValue("SWa", this.StartToWorkAt);
        }

        #region *** Public properties ***

        /// <summary>Id of the vehicle start position structure.</summary>
        public int StartPositionID
        {
            get { return this.startPositionID; }
            set { this.startPositionID = value; }
        }
        #endregion

    }
}
