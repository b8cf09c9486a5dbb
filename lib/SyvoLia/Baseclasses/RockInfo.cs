/*
 * Holds one rock portion: its type, subtype, property id, backfill type, amount, a fragmentation
 * percentage kept between -100 and 300, and two fill factors. Amounts can be split off into new
 * instances, merged into another instance or copied. The state has two serialized forms. A compact
 * writer form uses a bit-flag header so that fields still at their defaults are left out. The .NET
 * ISerializable form wraps that compact payload in a byte array.
 */
using System;
using System.Collections.Specialized;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class RockInfo : IOwnedDataSerializable, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Each CreateMask call chained on the previous one yields the next single bit (1, 2, 4, 8,
		/// 16, 32). Each bit marks that one optional field is present in the serialized stream.
		/// </summary>
		private static readonly int FragmentationExist = BitVector32.CreateMask();
		private static readonly int FillFactorExist = BitVector32.CreateMask(FragmentationExist);
		private static readonly int RockTypeSet = BitVector32.CreateMask(FillFactorExist);
		private static readonly int RockSubTypeSet = BitVector32.CreateMask(RockTypeSet);
		private static readonly int RockPropertySet = BitVector32.CreateMask(RockSubTypeSet);
		private static readonly int BackfillRockTypeSet = BitVector32.CreateMask(RockPropertySet);
		public RockTypeEnum RockType;
		public int RockSubType = -1; //Rock type, dolomite, limestone etc...
		public int RockPropertyID = -1; //the rock data id
		private long m_Amount = 0; //The amount of this rock type to use
		private int m_Fragmentation = 0; //is a value between -100 and +300 procent of the bulkknifesfactor
		private int[] fillFactors = new int[2] { 100, 100 } ;//value between 0 and 100 (%) of bookknife factor
		public RockTypeEnum BackfillRockType = RockTypeEnum.None;

		public RockInfo(RockTypeEnum type, int fillFactor)
		{
			this.RockType = type;
			this.fillFactors[0] = this.fillFactors[1] = fillFactor ;
		}

		/// <summary>
		/// A null array falls back to the default fill factors of 100 and 100.
		/// </summary>
		public RockInfo(RockTypeEnum type, int[] fillFactors)
		{
			this.RockType = type;
			if (fillFactors == null)
				this.fillFactors = new int[2] { 100, 100 };
			else
				this.fillFactors = fillFactors;
		}

		/// <summary>
		/// The array is stored as given, without a null check, so callers that pass null get no
		/// default.
		/// </summary>
		public RockInfo(RockTypeEnum type, int[] fillFactors, int subType, long amountInKilos)
		{
			this.RockType = type;
			this.RockSubType = subType;
			this.fillFactors = fillFactors;
			m_Amount = amountInKilos;
		}

		#region ISerializable Members

		/// <summary>
		/// Reads back what GetObjectData stored: version 1 under "riV", and the compact payload
		/// under "riD". Any other version throws.
		/// </summary>
		protected RockInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int version = info.GetInt32("riV");
			switch (version)
			{
				case 1:
					byte[] data = (byte[])info.GetValue("riD", typeof(byte[]));
					SerializationReader r = new SerializationReader(data);
					this.Deserialize(r, null);
					r.Close();
					break;
				default :
					throw new Exception("Not supported version for graphic section class!");
			}
		}
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("riV", 1); // Serialize version

			SerializationWriter w = new SerializationWriter();
			this.Serialize(w, null);
			info.AddValue("riD", w.ToArray());
			w.Close();
		}

		#endregion

		#region Public
		/// <summary>
		/// The clone receives the same fillFactors array reference, not a copy, so both instances
		/// see changes to its elements.
		/// </summary>
		public RockInfo Clone()
		{
			return new RockInfo(this.RockType, this.fillFactors, this.RockSubType, this.m_Amount)
			{
				m_Fragmentation = this.m_Fragmentation,
				RockPropertyID = this.RockPropertyID,
				BackfillRockType = this.BackfillRockType
			};
		}
		/// <summary>
		/// Splits the amount between two instances. With an amount of 1000, fetching 300 returns a
		/// new instance holding 300 and leaves 700 here. RockPropertyID and BackfillRockType are
		/// not carried over, so they keep their defaults in the result.
		/// </summary>
		public RockInfo FetchAmount(long amount)
		{
			if (amount > this.m_Amount)
				throw new Exception("Amount fetched from rock class amount cannot be greater than existing amount!");
			RockInfo ri = new RockInfo(this.RockType, this.fillFactors, this.RockSubType, amount);
			ri.m_Fragmentation = this.m_Fragmentation;
			ri.m_Amount = amount;
			m_Amount -= amount;
			return ri;
		}
		/// <summary>
		/// Moves the amount into an existing instance instead of creating one. Only RockType and
		/// Fragmentation are copied, and the amount is added to what that instance already holds.
		/// When rock is null, the amount is only removed from this instance.
		/// </summary>
		public void FetchAmount(long amount, RockInfo rock)
		{
			if (amount > this.m_Amount)
				throw new Exception("Amount fetched from rock class amount cannot be greater than existing amount!");
			if (rock != null)
			{
				rock.RockType = this.RockType;
				rock.m_Amount += amount;
				rock.m_Fragmentation = this.m_Fragmentation;
			}
			m_Amount -= amount;
		}
		/// <summary>
		/// Unlike FetchAmount, this returns a full clone with the requested amount and leaves this
		/// instance's amount unchanged.
		/// </summary>
		public RockInfo GetAmount(long amount)
		{
			if (amount > this.m_Amount)
				throw new Exception("Amount got from rock class amount cannot be greater than existing amount!");
			RockInfo ri = this.Clone();
			ri.m_Amount = amount;
			return ri;
		}

		#region Property

		public long Amount
		{
			get
			{
				return m_Amount;
			}
			set
			{
				m_Amount = value;
			}

		}
		public int Fragmentation
		{
			get { return m_Fragmentation; }
			set
			{
				if ( value < -100 || value > 300)
					throw new Exception("Fragmentation value for rock type must be between -100 and +300");
				m_Fragmentation = value;
			}
		}

		public int[] FillFactors
		{
			get{return fillFactors;}
		}

		/// <summary>
		/// If the sum wraps past long.MaxValue it becomes negative, and the check below clamps that
		/// result to long.MaxValue.
		/// </summary>
		public void AddAmount(long amount)
		{
			if (amount < 0 || amount > long.MaxValue )
				throw new Exception(String.Format("Amount for rock property must be between 0 and {0}", long.MaxValue));
			if (m_Amount + amount > long.MaxValue)
				throw new Exception(String.Format("Resulting amount for rock property must be between below {0}", long.MaxValue));
			m_Amount += amount;
			if (m_Amount < 0)
				m_Amount = long.MaxValue;
		}
		#endregion

		public void Clear()
		{
			m_Amount=0;
		}
		/// <summary>
		/// Equality uses only RockType and RockSubType, and GetHashCode combines the same two
		/// fields so that hashing agrees with Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;
			RockInfo ri = (RockInfo)obj;
			return (this.RockType == ri.RockType && this.RockSubType == ri.RockSubType); 
		}
		public override int GetHashCode()
		{
			return this.RockSubType ^(int)this.RockType;
		}
		/// <summary>
		/// Index 0 of the fill factor array serves the scoop case, and index 1 serves every other
		/// case.
		/// </summary>
		public int GetFillFactor(bool scoop)
		{
			if(scoop)
				return this.fillFactors[0];
			return this.fillFactors[1];
		}
		/// <summary>
		/// Fragmentation is compared with the profile's Loadability value.
		/// </summary>
		public bool EqualsTo(RockProfile rp)
		{
			if(this.RockType == rp.Rocktype && this.RockSubType == rp.SubType && this.m_Fragmentation == rp.Loadability && this.fillFactors[0] == rp.FillFactors[0] && this.fillFactors[1] == rp.FillFactors[1])
				return true;
			return false;
		}
		/// <summary>
		/// Unlike Equals, this compares every descriptive field except the amount.
		/// </summary>
		public bool EqualsTo(RockInfo ri)
		{
			if(this.RockType == ri.RockType 
				&& this.RockSubType == ri.RockSubType 
				&& this.m_Fragmentation == ri.Fragmentation 
				&& this.fillFactors[0] == ri.FillFactors[0] 
				&& this.fillFactors[1] == ri.FillFactors[1]
				&& this.RockPropertyID == ri.RockPropertyID
				&& this.BackfillRockType == ri.BackfillRockType)
				return true;
			return false;
		}

		#endregion

		#region Internal 

		#region IOwnedDataSerializable Members

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		#endregion
		/// <summary>
		/// Written in this order: version, flag vector, amount, then each flagged field. For
		/// example, type Ore, subtype -1, property id -1, no backfill, fragmentation 0 and fill
		/// factors 100/100 write only the version, an all-zero vector and the amount. Deserialize
		/// must read the fields in the same order.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1); // Serialize version

			BitVector32 bv = new BitVector32();
			bv[FragmentationExist] = this.Fragmentation != 0;
			bv[FillFactorExist] = this.fillFactors[0] != 100 || this.fillFactors[1] != 100;
			bv[RockTypeSet] = this.RockType != RockTypeEnum.Ore;
			bv[RockSubTypeSet] = this.RockSubType != -1;
			bv[RockPropertySet] = this.RockPropertyID != -1;
			bv[BackfillRockTypeSet] = this.BackfillRockType != RockTypeEnum.None;

			writer.WriteOptimized(bv);
			writer.WriteOptimized(this.m_Amount);
			if (bv[FragmentationExist])
				writer.WriteOptimized(this.Fragmentation);
			if (bv[FillFactorExist])
				writer.Write(this.fillFactors);
			if (bv[RockTypeSet])
				writer.WriteOptimized((int)this.RockType);
			if (bv[RockSubTypeSet])
				writer.Write(this.RockSubType);
			if (bv[RockPropertySet])
				writer.Write(this.RockPropertyID);
			if (bv[BackfillRockTypeSet])
				writer.WriteOptimized((int)this.BackfillRockType);

		}

		/// <summary>
		/// Fields whose flag is clear keep the values set by their initializers. Fragmentation is
		/// assigned through its property, so its -100 to 300 range check also applies to data being
		/// read.
		/// </summary>
		private void Deserialize(SerializationReader reader, object context)
		{
            short version = reader.ReadOptimizedInt16();
			switch (version)
			{
				case 1:
					BitVector32 bv = reader.ReadOptimizedBitVector32();
					this.m_Amount = reader.ReadOptimizedInt64();
					if (bv[FragmentationExist])
						this.Fragmentation = reader.ReadOptimizedInt32();
					if (bv[FillFactorExist])
						this.fillFactors = reader.ReadInt32Array();
					if (bv[RockTypeSet])
						this.RockType = (RockTypeEnum)reader.ReadOptimizedInt32();
					if (bv[RockSubTypeSet])
						this.RockSubType = reader.ReadInt32();
					if (bv[RockPropertySet])
						this.RockPropertyID = reader.ReadInt32();
					if (bv[BackfillRockTypeSet])
						this.BackfillRockType = (RockTypeEnum)reader.ReadOptimizedInt32();
					break;
			}
		}

		#endregion
	}
}
