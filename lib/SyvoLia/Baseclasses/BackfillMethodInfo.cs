/*
 * Holds a backfill method choice with its percentage and auto-fill flag. It is serialized through
 * ISerializable under a version key, and instances are compared by method and percentage only.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Description of BackfillMethodInfo.
	/// </summary>
	[Serializable]
	public class BackfillMethodInfo : ISerializable, IEquatable<BackfillMethodInfo>
	{
		public BackfillMethodInfo(BackfillMethodEnum method)
		{
			Method = method;
		}

		public BackfillMethodInfo(BackfillMethodEnum method, string name)
		{
			Method = method;
			Name = name;
		}

		public BackfillMethodEnum Method = BackfillMethodEnum.PasteFill;

        public short Percentage = 100;

        public bool AutoFill;
		public string Name;

		/// <summary>
		/// Method de-serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected BackfillMethodInfo(SerializationInfo info, StreamingContext context)
		{
			// A stream without the "V" entry leaves version at 0, and the switch below rejects 0
			// by throwing.
			int version = 0;

			try
			{
				version = info.GetInt32("V");
			}
			catch
			{
			}

			switch (version)
			{
				case 2:
				case 1:
					Method = (BackfillMethodEnum) info.GetValue("M", typeof(BackfillMethodEnum));
					Percentage = info.GetInt16("P");
					// Version 1 data has no "AF" entry, so AutoFill stays false for it.
					if (version > 1)
					{
						AutoFill = info.GetBoolean("AF");
					}
					break;
				default:
					throw new Exception("Not supported version for backfill method info class!");
			}
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Name is not written, so a deserialized instance has a null Name and ToString returns
			// null.
			info.AddValue("V", 2);
            info.AddValue("M", Method);
            info.AddValue("P", Percentage);
            info.AddValue("AF", AutoFill);
		}

		#endregion


		#region IEquatable<BackfillMethodInfo> Members

		public override string ToString()
		{
			return Name;
		}

        public override bool Equals(object obj)
        {
            if ((obj == null) || (obj == DBNull.Value)) { return false; }

            return Equals(obj as BackfillMethodInfo);
        }

        /// <summary>
        /// AutoFill and Name are ignored here. A null, or an object of another type passed through
        /// Equals(object), arrives here as null and yields false.
        /// </summary>
        public bool Equals(BackfillMethodInfo other)
		{
			if (other == null)
			{
				return false;
			}

            return (Method == other.Method && Percentage == other.Percentage);
		}
         
        public override int GetHashCode()
        {
            // Mixes the same two fields that Equals compares, so instances that Equals treats as
            // equal get the same hash.
            return (Percentage * 16777619) ^ Method.GetHashCode();
        }

		#endregion
	}
}
