/*
 * Wraps a single MovingObject, which carries the vehicle's graphics, so it can be saved with the
 * vehicle. The object is stored under "MD" next to a version key "V" that is always written as 1.
 * When deserializing, a missing "V" reads as 0, and any version other than 1 throws with the
 * version number in the message.
 */
using System;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>Graphical display of mine vehicle.</summary>
    [Serializable()]
    public class VehicleModel : ISerializable
    {
        public MovingObject VehicleGraphics;

        #region Serialization

        public VehicleModel()
        {
        }

        /// <summary>Deserialization.</summary>
        protected VehicleModel(SerializationInfo info, StreamingContext context)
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
                    case 1:
                        // The graphics object is restored as one unit; its own state is read by
                        // MovingObject's deserialization.
                        this.VehicleGraphics = (MovingObject)info.GetValue("MD", typeof(MovingObject));
                        break;
                    default:
                        throw new Exception(string.Format("Version {0} isn't supported for vehicle model class!", version));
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
            info.AddValue("V", 1);
            info.AddValue("MD", this.VehicleGraphics);
        }
        #endregion
    }
}
