/*
 * Holds a location's loading settings: the load spot count, the load speed and extra load time
 * distributions, and per-spot availability. They are serialized by named keys under version 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Description of LocationLoadingParametersInfo.
	/// </summary>
	[Serializable()]
	public class LocationLoadingParametersInfo : ISerializable, IEquatable<LocationLoadingParametersInfo>
	{
		public int LoadSpots = 1;

        public bool UnlimitedLoadSpots;
        
        public DistributionInfo LoadSpeed;

		public DistributionInfo ExtraLoadTime;

		public List<Availability> AvailabilityPerLoadSpot = new List<Availability>();

		public LocationLoadingParametersInfo()
		{
		}

		/// <summary>
		/// Deserialization ctor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LocationLoadingParametersInfo(SerializationInfo info, StreamingContext context)
		{
			int version = 0;

			// A missing "V" entry leaves version at 0, which the switch rejects with an exception.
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
					LoadSpeed = (DistributionInfo) info.GetValue("LSp", typeof(DistributionInfo));
					LoadSpots = info.GetInt32("LS");
					ExtraLoadTime = (DistributionInfo) info.GetValue("ELT", typeof(DistributionInfo));
					// The A and ULS entries are optional. If reading A fails, ULS is skipped too,
					// so the initial empty list stays in place and UnlimitedLoadSpots stays false.
					try
					{
                        AvailabilityPerLoadSpot = (List<Availability>)info.GetValue("A", typeof(List<Availability>));
                        UnlimitedLoadSpots = info.GetBoolean("ULS");
					}
					catch {}
					break;
				default:
					throw new Exception("Not supported version for truck loading parametr info class!");
			}
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("V", 1);
            // The order of keys here does not matter, because the deserialization constructor
            // reads entries by name.
            info.AddValue("ULS", UnlimitedLoadSpots);
            info.AddValue("LS", LoadSpots);
            info.AddValue("LSp", LoadSpeed);
            info.AddValue("ELT", ExtraLoadTime);
            info.AddValue("A", AvailabilityPerLoadSpot);
		}

		#endregion

		#region IEquatable<LocationLoadingParametersInfo> Members

		/// <summary>
		/// Compares load spots and both distributions; UnlimitedLoadSpots and
		/// AvailabilityPerLoadSpot play no part. A distribution matches when both references are
		/// the same (including both null), or when this side is non-null and its EqualsTo accepts
		/// the other.
		/// </summary>
		public bool Equals(LocationLoadingParametersInfo other)
		{
			return other != null
				&& LoadSpots == other.LoadSpots
				&& (LoadSpeed == other.LoadSpeed || (LoadSpeed != null && LoadSpeed.EqualsTo(other.LoadSpeed)))
				&& (ExtraLoadTime == other.ExtraLoadTime|| (ExtraLoadTime != null && ExtraLoadTime.EqualsTo(other.ExtraLoadTime)));
		}

		#endregion
	}
}
