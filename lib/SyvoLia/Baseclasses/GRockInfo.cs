/*
 * Holds how much of each rock type a generator should produce and how much it may hold.
 * RockAmountSettings has two modes chosen by UseEasyRock: a fixed two-row table of relative
 * amounts and capacities, or a RockProfileInfoList with one entry per rock profile, and every
 * index-based method reads from whichever the flag selects. Relative amounts become shares of a
 * total by dividing by the sum of the positive ones, and a negative value means unlimited. Each
 * class writes a version key and rebuilds itself from it, throwing on versions it does not know.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class RockProfileInfo : ISerializable
	{
		public RockProfile Rock;
		public int RelativeAmount;
		public double Amount; //number of tonnes with the given PF (Percentage finest) and FV (FreeMoistureValue);
		/// <summary>
		/// -1 means no capacity limit, as SetMaxCapacity stores it.
		/// </summary>
		public long MaximumCapacity = -1;

		public RockProfileInfo()
		{
		}

		/// <summary>
		/// Only Rock and RelativeAmount are written; after loading, Amount is 0 and MaximumCapacity
		/// is back at its -1 initializer.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("rpVersion", 1);
			info.AddValue("Rock", Rock);
			info.AddValue("RelativeAmount", RelativeAmount);
		}

		/// <summary>
		/// Versions 0 and 1 share keys; a missing version key falls back to 0 through the empty
		/// catch.
		/// </summary>
		protected RockProfileInfo(SerializationInfo info, StreamingContext context)
		{
			int rpVersion = 0;
			try {
				rpVersion = info.GetInt32("rpVersion");
			}catch{}
			switch (rpVersion)
			{
			case 0:
			case 1:
				Rock = (RockProfile) info.GetValue("Rock", typeof(RockProfile));
				RelativeAmount = info.GetInt32("RelativeAmount");
				break;
			default:
				throw new Exception("Not supported version for the rock profile info class!");
			}
		}

		public RockProfileInfo(RockProfile rp)
		{
			Rock = rp;
		}

		public override string ToString()
		{
			return Rock.Name;
		}

		public string Name
		{
			get
			{
				return Rock.Name;
			}
			set{
				Rock.Name = value;
			}
		}

		public int ID
		{
			get
			{
				return Rock.ID;
			}
		}
		
		/// <summary>
		/// Equality is by rock type and subtype only, not name or amounts; GetHashCode uses just
		/// Rocktype, so equal objects hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			RockProfileInfo r2;
			r2 = obj as RockProfileInfo;
			if (r2 == null)
				return false;
			if (Rock.Rocktype == r2.Rock.Rocktype && Rock.SubType == r2.Rock.SubType)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			return Rock.Rocktype.GetHashCode();
		}
	}

	[Serializable]
	public class RockProfileInfoList : List<RockProfileInfo>, ISerializable
	{
		/// <summary>
		/// Items are stored under keys rpl0, rpl1 and so on after the count rplC, and read back in
		/// that order.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("rplVersion", 1);
			info.AddValue("rplC", this.Count);
			for (int i=0; i < this.Count; i++)
				info.AddValue(string.Format("rpl{0}", i), this[i]);
		}

		protected RockProfileInfoList(SerializationInfo info, StreamingContext context)
		{
			int rplVersion = 0;
			try {
				rplVersion = info.GetInt32("rplVersion");
			} catch {}
			switch (rplVersion)
			{
			case 0:
			case 1:
				int c = info.GetInt32("rplC");
				RockProfileInfo rpi;
				for (int i=0; i < c; i++)
				{
					rpi = (RockProfileInfo) info.GetValue(string.Format("rpl{0}", i), typeof(RockProfileInfo));
					this.Add(rpi);
				}
				break;
			default:
				throw new Exception("Not supported version for the rock profile info list class!");
			}
		}


		public RockProfileInfoList()
		{
		}

		public new RockProfileInfo this[int index]
		{
			get
			{
				return base[index];
			}
		}

		/// <summary>
		/// Returns the first entry whose Rock == rock, or null.
		/// </summary>
		public RockProfileInfo FindRock(RockProfile rock)
		{
			int idx;
			for (idx = 0; idx < this.Count; idx++)
				if (this[idx].Rock == rock)
					break;
			if (idx < this.Count)
				return this[idx];
			return null;
		}

		/// <summary>
		/// Negative amounts mark unlimited rock and are left out, so amounts 3, -1 and 2 give 5.
		/// </summary>
		public int TotalRelativeAmount
		{
			get
			{
				int res=0;
				for (int i=0; i < this.Count; i++)
					if (this[i].RelativeAmount > 0)
						res += this[i].RelativeAmount;
				return res;
			}
		}
	}

	/// <summary>
	/// Class information about the rock amounts for the given generator!
	/// </summary>
	[Serializable]
	public class RockAmountSettings : ISerializable
	{
		public bool UseEasyRock = true;
		public RockProfileInfoList RockAmounts = new RockProfileInfoList(); 
		/// <summary>
		/// One row per easy rock type: column 0 is the relative amount, column 1 the maximum
		/// capacity, with -1 meaning unlimited.
		/// </summary>
		public int[,] RockEasyAmounts = new int[RockTypeNumber,2];

		//Total number of rock types used, set to 2 and not to 3 for now!
		//Used when easy rocks are used!
		public const int RockTypeNumber = 2;

		public RockAmountSettings()
		{
			// Capacities start unlimited; relative amounts start at 0.
			RockEasyAmounts[0, 1] = RockEasyAmounts[1, 1] = -1;
		}

		#region serialization
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("rasVersion", 1);
			info.AddValue("rasUseEasy", UseEasyRock);
			info.AddValue("rasRockAm", RockAmounts);
			info.AddValue("rasRockEasyAm", RockEasyAmounts);
		}

		protected RockAmountSettings(SerializationInfo info, StreamingContext context)
		{
			int rasVersion = 0;
			try {
				rasVersion = info.GetInt32("rasVersion");
			} catch {}
			switch (rasVersion)
			{
			// Version 0 stored a one-dimensional array of amounts only, so capacities are reset to
			// unlimited.
			case 0:
				UseEasyRock = info.GetBoolean("UseEasyRock");
				RockAmounts = (RockProfileInfoList) info.GetValue("RockAmounts", typeof(RockProfileInfoList));
				int[] tmp = (int[]) info.GetValue("RockEasyAmounts", typeof(int[]));
				RockEasyAmounts[0, 0] = tmp[0];
				RockEasyAmounts[0, 1] = -1;
				RockEasyAmounts[1, 0] = tmp[1];
				RockEasyAmounts[1, 1] = -1;
				break;
			case 1:
				UseEasyRock = info.GetBoolean("rasUseEasy");
				RockAmounts = (RockProfileInfoList) info.GetValue("rasRockAm", typeof(RockProfileInfoList));
				object tmp2 = info.GetValue("rasRockEasyAm", typeof(object));
				RockEasyAmounts = (int[,]) tmp2;
				break;
			default:
				throw new Exception("Not supported version for the rock amount settings class!");
			}
		}
		#endregion

		public bool Verify(out string error)
		{
			error = "";
			if (error != "")
				return false;
			return true;
		}

		/// <summary>
		/// Index is an recalculated index for the current rock list.
		/// It is assumed that the list is sorted by rock type.
		/// </summary>
		public double GetAmountOfRockType(int rockIndex, double totalAmount)
		{
			// Easy mode with amounts 3 and 1 and totalAmount 100: the total is 4, so index 0 gets
			// 100*3/4 = 75 and index 1 gets 25. With amounts 3 and -1, index 1 returns -1 and
			// index 0 gets all 100.
			if (UseEasyRock)
			{
				if (RockEasyAmounts[rockIndex, 0] < 0)
					return -1; //Unlimited amount of this rock type!
				return (totalAmount*RockEasyAmounts[rockIndex, 0])/TotalRelativeAmount;	
			}
			else
			{
				//Rock type unlimited
				if (RockAmounts[rockIndex].RelativeAmount < 0)
					return -1;
				return (totalAmount*RockAmounts[rockIndex].RelativeAmount)/TotalRelativeAmount;
			}
		}

		/// <summary>
		/// In easy mode the index is cast directly, so index i stands for the RockTypeEnum member
		/// whose value is i.
		/// </summary>
		public RockTypeEnum GetRockType(int rockIndex)
		{
			if (UseEasyRock)
			{
				return (RockTypeEnum) rockIndex;
			}
			else
			{
				RockProfile rock = ((RockProfileInfo)RockAmounts[rockIndex]).Rock;
				return rock.Rocktype;
			}
		}

		public double GetMaxCapacity(int rockIndex)
		{
			if (UseEasyRock)
				return RockEasyAmounts[rockIndex, 1];
			else
				return RockAmounts[rockIndex].MaximumCapacity;
		}

		/// <summary>
		/// Setting to -1 or lower value will mean unlimited capacity!
		/// </summary>
		public void SetMaxCapacity(int rockIndex, int maxCapacityInKilos)
		{
			// Any negative input is stored as -1, the single value that marks unlimited capacity.
			if (maxCapacityInKilos < 0)
				maxCapacityInKilos = -1;

			if (UseEasyRock)
				RockEasyAmounts[rockIndex, 1] = maxCapacityInKilos;
			else
				RockAmounts[rockIndex].MaximumCapacity = maxCapacityInKilos;
		}

		public int GetRelativeNumber(int rockIndex)
		{
			if (UseEasyRock)
				return RockEasyAmounts[rockIndex, 0];
			else
				return RockAmounts[rockIndex].RelativeAmount;
		}

		/// <summary>
		/// Equal when the mode matches, both lists are null or of equal length, both easy rows
		/// match in amount and capacity, and list entries match RelativeAmount by position. Rock
		/// identity and list capacities are not compared, and the easy table is compared even in
		/// list mode.
		/// </summary>
		public bool IsEqual(RockAmountSettings obj2)
		{
			if (this.UseEasyRock == obj2.UseEasyRock) {
				if ((this.RockAmounts == null && obj2.RockAmounts == null) || (this.RockAmounts != null && obj2.RockAmounts != null && this.RockAmounts.Count==obj2.RockAmounts.Count)) {
					for (int i = 0; i < RockTypeNumber; i++)
						if (this.RockEasyAmounts[i, 0] != obj2.RockEasyAmounts[i, 0] || this.RockEasyAmounts[i, 1] != obj2.RockEasyAmounts[i, 1])
							return false;
					if (this.RockAmounts != null)
						for (int i = 0; i < this.RockAmounts.Count; i++)
							if (this.RockAmounts[i].RelativeAmount != obj2.RockAmounts[i].RelativeAmount)
								return false;
					return true;
				}
			}
			return false;
		}

		#region accessors

		/// <summary>
		/// Only positive amounts count, matching the negative-means-unlimited rule in
		/// GetAmountOfRockType; in list mode a null list gives 0.
		/// </summary>
		public int TotalRelativeAmount
		{
			get
			{
				if (UseEasyRock) 
				{
					int res=0;
					if (RockEasyAmounts[0, 0] > 0)
						res += RockEasyAmounts[0, 0];
					if (RockEasyAmounts[1,0] > 0)
						res += RockEasyAmounts[1, 0];
					return res;
				}
				else
					if (RockAmounts != null)
						return RockAmounts.TotalRelativeAmount;
				return 0;
			}
		}

		/// <summary>
		/// Easy mode always reports RockTypeNumber, whatever the list holds.
		/// </summary>
		public int NumberOfRockTypes
		{
			get
			{
				if (UseEasyRock)
					return RockTypeNumber;
				return RockAmounts.Count;
			}
		}
		#endregion
	}
}
