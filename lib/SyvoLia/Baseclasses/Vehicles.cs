/*
 * Defines four serializable mine vehicle types: a drill rig, a long hole rig, a bolter and a cable
 * bolter. Each extends MineVehicle with its own timing arrays, penetration rate list and validated
 * settings. Each type writes its fields under its own keys in GetObjectData and reads them back in
 * a protected constructor, where keys read inside a try block may be missing and then keep their
 * field defaults, and short timing arrays are widened. Verify chains to the base check and then
 * adds penetration-rate and rod-length errors. MaterialListChange keeps the rates, and the
 * bolter's bolt times, in step with a material list, and UpdateFromOtherVehicle copies settings
 * from a vehicle of the same type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// The drill rig adds boom, slack, rod handling, operator and energy loss settings to
	/// MineVehicle, with four phase times in timeData and one rate per drill bit material in
	/// penetrationRates.
	/// </summary>
	[Serializable]
	public class AdvancedDrillrigVehicle : MineVehicle, ISerializable
	{
		private double m_BoomLength = 5;
		private double drillSlack;
		private int booms = 1;
		private bool automaticRodHandling;
		// Index 0 is setup drill pattern, 1 is actualDrilling, 2 is steering boom, 3 is move to next pattern.
		private double[] timeData = new double[4];
		/// <summary>
		/// Must be 0 or more; the setter enforces no upper limit.
		/// </summary>
		private double timeVariationPercent;

		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();
		/// <summary>
		/// Stored as a fraction: the setter accepts 0 up to but not including 1, so the default
		/// 0.03 stands for 3% per joint.
		/// </summary>
		private double energyLossPerJoint = 0.03;
		/// <summary>
		/// When false, CalculateOutputCosts multiplies the operator cost by operators.
		/// </summary>
		private bool automaticPositioning = true;
		private int operators = 1;

		public AdvancedDrillrigVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.Drillrig)
		{
			// Limits this vehicle to drilling and grouting activities and turns off the
			// requirement for activity times.
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Grouting };
			MustHaveActivityTimes = false;
		}

		/// <summary>
		/// Deserialization constructor. Field initializers run before it, so any value not read
		/// from info keeps its default.
		/// </summary>
		protected AdvancedDrillrigVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ChansToRepairInWorkShop = 0; // Bug fix for previous build of settings...
			m_BoomLength = info.GetDouble("BoomLength");
			drillSlack = info.GetDouble("DrillSlack");
			booms = info.GetInt32("Booms");
			// Read without a guard, so a stream lacking BoomLength, DrillSlack, Booms or
			// adTimeData makes this constructor throw.
			timeData = (double[])info.GetValue("adTimeData", typeof(double[]));
			// Set again after the base constructor, so the allowed activities are Drilling and
			// Grouting whatever the base constructor left there.
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Grouting };

			// A three-entry array is replaced with a zero-filled four-entry one, so indexes 0 to 3
			// are valid after loading; the three stored values are not carried over.
			if (timeData.Length == 3)
			{
				timeData = new double[4];
			}

			// Keys here may be missing from the stream. The first missing one throws and the catch
			// swallows it, so that field and every later one keep their defaults. For example, if
			// adOperators is absent, rates and energy loss are loaded but operators stays 1 and
			// rod handling stays false.
			try
			{
				penetrationRates = (PenetrationRateInfoList)info.GetValue("adRates", typeof(PenetrationRateInfoList));
				energyLossPerJoint = info.GetDouble("adEnLoss");
				automaticPositioning = info.GetBoolean("adAuto");
				operators = info.GetInt32("adOperators");
				automaticRodHandling = info.GetBoolean("adAutoRod");
				timeVariationPercent = info.GetDouble("adTimeVar");
			}
			catch
			{
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Key names must match the ones read in the deserialization constructor. The base data is
		/// written first under the base class's own keys.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter
			 = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("BoomLength", m_BoomLength);
			info.AddValue("DrillSlack", drillSlack);
			info.AddValue("Booms", booms);
			info.AddValue("adTimeData", timeData);
			info.AddValue("adRates", penetrationRates);
			info.AddValue("adEnLoss", energyLossPerJoint);
			info.AddValue("adAuto", automaticPositioning);
			info.AddValue("adOperators", operators);
			info.AddValue("adAutoRod", automaticRodHandling);
			info.AddValue("adTimeVar", timeVariationPercent);
		}

		#endregion

		/// <summary>
		/// Returns false at once, with the base error text, if the base check fails. Otherwise
		/// penetration-rate errors are appended, prefixed with the vehicle name, and the result is
		/// true only when no text was collected. A null rate list is not checked.
		/// </summary>
		public override bool Verify(LayoutData layout, out string Error)
		{
			Error = "";
			if (!base.Verify(layout, out Error))
			{
				return false;
			}
			string errpr;
			if (penetrationRates != null)
			{
				if (!penetrationRates.Verify(out errpr))
				{
					Error += String.Format("Vehicle {0}:{1}", Name, errpr);
				}
			}

			if (Error != "")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public override void CalculateOutputCosts(DateTime start, DateTime end, double simulatedYears, SimulationResultsInfo sri, OperatorCostList opCosts, ShiftList shifts, ShiftExceptionsList exceptions)
		{
			// The base call must come first because it fills OutputCost, which the next step
			// scales; an operator cost of 100 with 3 operators becomes 300.
			base.CalculateOutputCosts(start, end, simulatedYears, sri, opCosts, shifts, exceptions);
			if (!AutomaticPositioning)
			{
				OutputCost.OperatorCost *= Operators; //  Ensures that if we need subsequent operator, that any operator is paied for...
			}
		}

		#region Properties

		/// <summary>
		/// Setters in this region throw a plain Exception on out-of-range input and leave the field
		/// unchanged.
		/// </summary>
		public double BoomLength
		{
			get
			{
				return m_BoomLength;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("Boom length for drill rig must be above 0!");
				}
				m_BoomLength = value;
			}
		}

		public double DrillSlack
		{
			get
			{
				return drillSlack;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
				drillSlack = value;
			}
		}

		public int Booms
		{
			get
			{
				return booms;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("Number of booms for the drillrig must be above 0!");
				}
				booms = value;
			}
		}

		/// <summary>
		/// Index 0 is prepare, index 1 is actual drilling, index 2 is steer boom, index 3 is move between drill patterns
		/// </summary>
		public double[] TimeData
		{
			// Getter only: callers edit entries in place on the same array, whose length is fixed
			// when the object is built or loaded.
			get
			{
				return timeData;
			}
		}

		public PenetrationRateInfoList PenetrationRates
		{
			get
			{
				return penetrationRates;
			}
			set
			{
				penetrationRates = value;
			}
		}

		public double EnergyLossPerJoint
		{
			get
			{
				return energyLossPerJoint;
			}
			set
			{
				if (value < 0 || value >= 1)
				{
					throw new Exception("Energy loss must be between 0 and 100%!");
				}
				energyLossPerJoint = value;
			}
		}

		public bool AutomaticPositioning
		{
			get
			{
				return automaticPositioning;
			}
			set
			{
				automaticPositioning = value;
			}
		}

		public int Operators
		{
			get
			{
				return operators;
			}
			set
			{
				// Validation runs only when the value changes, so assigning the current value
				// never throws.
				if (value != operators)
				{
					if (value < 1)
					{
						throw new Exception("Number of operators for drill rig must be 1 or above!");
					}
					operators = value;
				}
			}
		}

		public bool AutomaticRodHandling
		{
			get
			{
				return automaticRodHandling;
			}
			set
			{
				automaticRodHandling = value;
			}
		}

		public double TimeVariationPercent
		{
			get
			{
				return timeVariationPercent;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
				timeVariationPercent = value;
			}
		}

		#endregion

		/// <summary>
		/// Brings the rate list in line with list. Rates whose drill bit no longer exists are
		/// dropped, then every Bit material without a rate gets a new entry with rate 0. Existing
		/// rates keep their values.
		/// </summary>
		internal override void MaterialListChange(MaterialList list)
		{
			base.MaterialListChange(list);
			for (int i = 0; i < PenetrationRates.Count; i++)
			{
				if (list.FindMaterial(PenetrationRates[i].DrillBitID) == null)
				{
					// Decrementing i after RemoveAt makes the next pass revisit the same index,
					// which now holds the following entry. With [A, B] and A removed, i goes 0,
					// then -1, then back to 0 to check B.
					PenetrationRates.RemoveAt(i--);
				}
			}
			// A null result means no bits are added; stale rates have still been removed above.
			List<MaterialInfo> bits = list.FindMaterial(MaterialInfo.MaterialType.Bit);
			if (bits != null)
				for (int i = 0; i < bits.Count; i++)
				{
					if (PenetrationRates.FindPenetrationRate(bits[i].ID) == null)
					{
						PenetrationRates.Add(new PenetrationRateInfo(bits[i], 0));
					}
				}
		}

		/// <summary>
		/// veh must be an AdvancedDrillrigVehicle or the cast throws InvalidCastException. Time
		/// entries are copied into this vehicle's existing array, so its length decides how many
		/// are copied, and veh's array must be at least as long. The other values go through their
		/// setters and are validated again. Boom length, rates, operators and energy loss are not
		/// copied.
		/// </summary>
		internal override void UpdateFromOtherVehicle(MineVehicle veh)
		{
			base.UpdateFromOtherVehicle(veh);
			AdvancedDrillrigVehicle advveh = (AdvancedDrillrigVehicle)veh;
			
			for (int t = 0; t < this.TimeData.Length; t++)
			{
				this.TimeData[t] = advveh.TimeData[t];
			}
			this.Booms = advveh.Booms;
			DrillSlack = advveh.DrillSlack;
			TimeVariationPercent = advveh.TimeVariationPercent;
		}
	}
	/// <summary>
	/// The long hole rig keeps a maximum rod length, drill slack, span length, six time entries and
	/// a penetration rate list.
	/// </summary>
	[Serializable]
	public class AdvancedLongHoleVehicle : MineVehicle, ISerializable
	{
		/// <summary>
		/// Must stay above 0 and strictly above drillSlack for Verify to pass.
		/// </summary>
		private double maximumRodLength = 1.8;
		private double drillSlack;
		private double workSpanLength;
		private double timeVariationPercent;

		//Index 0 is drill top part of fan (or up part of fan), index 1 is drill middle part of fan, index 2 is drill bottom of fan, index 3 is widen fan (or drill direct), index 4 is move to next fan.
		private double[] timeData = new double[6];
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();

		public AdvancedLongHoleVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.LongHole)
		{
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LongHoleDrilling };
			MustHaveActivityTimes = false;
		}

		/// <summary>
		/// Unlike the drill rig, maximumRodLength, alhTimeData and alhRates are read outside the
		/// try block, so a stream missing any of them makes this constructor throw.
		/// </summary>
		protected AdvancedLongHoleVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ChansToRepairInWorkShop = 0; // Bug fix for previous build of settings...
			maximumRodLength = info.GetDouble("maximumRodLength");
			timeData = (double[])info.GetValue("alhTimeData", typeof(double[]));

			// A five-entry array is replaced by a zero-filled six-entry one; other lengths are
			// kept as stored.
			if (timeData.Length == 5)
			{
				timeData = new double[6];
			}

			penetrationRates = (PenetrationRateInfoList)info.GetValue("alhRates", typeof(PenetrationRateInfoList));
			// A missing key ends this block early: fields read before it are set and later ones
			// keep their default of 0.
			try
			{
				drillSlack = info.GetDouble("DrillSlack");
				workSpanLength = info.GetDouble("alhSpan");
				timeVariationPercent = info.GetDouble("alhTimeVar");
			}
			catch
			{
			}
		}

		#region ISerializable Members

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter
			 = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("maximumRodLength", maximumRodLength);
			info.AddValue("DrillSlack", drillSlack);
			info.AddValue("alhTimeData", timeData);
			info.AddValue("alhRates", penetrationRates);
			info.AddValue("alhSpan", workSpanLength);
			info.AddValue("alhTimeVar", timeVariationPercent);
		}
		#endregion

		/// <summary>
		/// Same chain as the drill rig, plus a rod-length rule: drillSlack must be strictly below
		/// maximumRodLength. With the default rod length of 1.8, a slack of 1.8 already fails.
		/// </summary>
		public override bool Verify(LayoutData layout, out string Error)
		{
			Error = "";
			if (!base.Verify(layout, out Error))
			{
				return false;
			}
			string errpr;
			if (penetrationRates != null)
			{
				if (!penetrationRates.Verify(out errpr))
				{
					Error += String.Format("Vehicle {0}:{1}", Name, errpr);
				}
			}

			if (drillSlack >= maximumRodLength)
			{
				Error += String.Format("Maximum rod length ({0}) is less than drill slack ({1})!\n", maximumRodLength, drillSlack);
			}

			if (Error != "")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#region Properties

		public double MaximumRodLength
		{
			get
			{
				return maximumRodLength;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("Maximum rod length for long hole drill rig must be above 0!");
				}
				maximumRodLength = value;
			}
		}

		public double DrillSlack
		{
			get
			{
				return drillSlack;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
				drillSlack = value;
			}
		}

		/// <summary>
		/// Index 0 is drill top part of fan (or up part of fan), index 1 is drill middle part of fan, index 2 is drill bottom of fan, index 3 is widen fan (or drill direct), index 4 is move to next fan.
		/// </summary>
		public double[] TimeData
		{
			get
			{
				return timeData;
			}
		}

		public PenetrationRateInfoList PenetrationRates
		{
			get
			{
				return penetrationRates;
			}
			set
			{
				penetrationRates = value;
			}
		}

		public double WorkSpanLength
		{
			get
			{
				return workSpanLength;
			}
			set
			{
				// Accepts any value of 0 or more; any negative value throws.
				if (value >= 0)
				{
					workSpanLength = value;
				}
				else
				{
					throw new Exception("Span length must be -1 or above 0!");
				}
			}
		}

		public double TimeVariationPercent
		{
			get
			{
				return timeVariationPercent;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
				timeVariationPercent = value;
			}
		}
		#endregion

		/// <summary>
		/// Same rate sync as the drill rig: rates for vanished drill bits are removed, with i-- so
		/// that no entry is skipped, and each remaining Bit material without a rate gets one at 0.
		/// </summary>
		internal override void MaterialListChange(MaterialList list)
		{
			base.MaterialListChange(list);
			for (int i = 0; i < PenetrationRates.Count; i++)
			{
				if (list.FindMaterial(PenetrationRates[i].DrillBitID) == null)
				{
					PenetrationRates.RemoveAt(i--);
				}
			}
			List<MaterialInfo> bits = list.FindMaterial(MaterialInfo.MaterialType.Bit);
			if (bits != null)
				for (int i = 0; i < bits.Count; i++)
				{
					if (PenetrationRates.FindPenetrationRate(bits[i].ID) == null)
					{
						PenetrationRates.Add(new PenetrationRateInfo(bits[i], 0));
					}
				}
		}

		/// <summary>
		/// Copies only the time entries and the time variation; rod length, slack, span and rates
		/// stay as they are. veh must be an AdvancedLongHoleVehicle with at least as many time
		/// entries.
		/// </summary>
		internal override void UpdateFromOtherVehicle(MineVehicle veh)
		{
			base.UpdateFromOtherVehicle(veh);
			AdvancedLongHoleVehicle advveh = (AdvancedLongHoleVehicle)veh;

			for (int t = 0; t < this.TimeData.Length; t++)
			{
				this.TimeData[t] = advveh.TimeData[t];
			}
			TimeVariationPercent = advveh.TimeVariationPercent;
		}
	}
	/// <summary>
	/// The bolter adds cement times, a per-bolt time list, work distance, carousel size and span
	/// length to the common slack, time and rate settings.
	/// </summary>
	[Serializable]
	public class AdvancedBoltVehicle : MineVehicle, ISerializable
	{
		/// <summary>
		/// Three entries, loaded and saved as a whole array and copied element by element in
		/// UpdateFromOtherVehicle.
		/// </summary>
		private double[] cementData = new double[3];
		/// <summary>
		/// Holds one BoltTimeData per bolt-type material, kept in step by MaterialListChange
		/// through the material GUID.
		/// </summary>
		private BoltTimeDataList boltData = new BoltTimeDataList();
		/// <summary>
		/// Setter requires a value above 0.
		/// </summary>
		private double possibleWorkDistance = 3;
		private int maxBoltsInCarousel = 10;

		private double drillSlack;
		private double workSpanLength;
		private double timeVariationPercent;

		//Index 0 is time for vehicle to prepare for drilling bolt/mesh, 1 is time to drill and install bolt(s), 2 is time to close roof work and cement (added to index 1 if bolt and cement), 3 is time to move to next pattern
		private double[] timeData = new double[4];
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();

		public AdvancedBoltVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.BoltDriller)
		{
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Bolting };
			MustHaveActivityTimes = false;
		}

		protected AdvancedBoltVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ChansToRepairInWorkShop = 0; // Bug fix for previous build of settings...
			// These four values are read outside the try block, so a stream lacking any of them
			// makes this constructor throw.
			cementData = (double[])info.GetValue("abCementData", typeof(double[]));
			timeData = (double[])info.GetValue("abTimeData", typeof(double[]));
			boltData = (BoltTimeDataList)info.GetValue("abBoltData", typeof(BoltTimeDataList));
			penetrationRates = (PenetrationRateInfoList)info.GetValue("abRates", typeof(PenetrationRateInfoList));
			try
			{
				// An array shorter than four is widened: its first three entries are copied into a
				// new four-entry array, and index 3, the move-to-next-pattern time, starts at 0.
				if (timeData.Length < 4) // Only needed for backward compatibility...
				{
					double[] newTimes = new double[4];
					Array.Copy(timeData, 0, newTimes, 0, 3);
					timeData = newTimes;
				}
				// If any key from here on is missing, that field and the ones after it keep their
				// defaults, such as 3 for work distance and 10 bolts in the carousel.
				possibleWorkDistance = info.GetDouble("abWorkDist");
				drillSlack = info.GetDouble("abDrillSlack");
				workSpanLength = info.GetDouble("abSpan");
				maxBoltsInCarousel = info.GetInt32("abBolts");
				timeVariationPercent = info.GetDouble("abTimeVar");
			}
			catch
			{
			}
		}

		#region ISerializable Members
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter
			 = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("abCementData", cementData);
			info.AddValue("abBoltData", boltData);
			info.AddValue("abTimeData", timeData);
			info.AddValue("abRates", penetrationRates);
			info.AddValue("abWorkDist", possibleWorkDistance);
			info.AddValue("abDrillSlack", drillSlack);
			info.AddValue("abSpan", workSpanLength);
			info.AddValue("abBolts", maxBoltsInCarousel);
			info.AddValue("abTimeVar", timeVariationPercent);
		}
		#endregion

		/// <summary>
		/// Only the base check and the penetration rates are verified; bolt data and cement data
		/// are not examined here.
		/// </summary>
		public override bool Verify(LayoutData layout, out string Error)
		{
			Error = "";
			if (!base.Verify(layout, out Error))
			{
				return false;
			}
			string errpr;
			if (penetrationRates != null)
			{
				if (!penetrationRates.Verify(out errpr))
				{
					Error += String.Format("Vehicle {0}:{1}", Name, errpr);
				}
			}

			if (Error != "")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#region Properties
		public double[] CementData
		{
			get
			{
				return cementData;
			}
		}

		public BoltTimeDataList BoltData
		{
			get
			{
				return boltData;
			}
			set
			{
				boltData = value;
			}
		}

		/// <summary>
		/// Index 0 is time for vehicle to prepare for drilling bolt/mesh, 
		/// 1 is time to drill and install bolt(s) for each bolt drilled, 
		/// 2 is time to close roof (added to index 1 if bolt and cement) for each bolt drilled,
		/// 3 is time to move to next pattern
		/// </summary>
		public double[] TimeData
		{
			get
			{
				return timeData;
			}
		}

		public PenetrationRateInfoList PenetrationRates
		{
			get
			{
				return penetrationRates;
			}
			set
			{
				penetrationRates = value;
			}
		}


		public double PossibleWorkDistance
		{
			get
			{
				return possibleWorkDistance;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("The advanced bolt vehicle cannot have its possible work distance 0 or below!");
				}
				possibleWorkDistance = value;
			}
		}

		public double DrillSlack
		{
			get
			{
				return drillSlack;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
				drillSlack = value;
			}
		}

		public double WorkSpanLength
		{
			get
			{
				return workSpanLength;
			}
			set
			{
				// Accepts -1 as a special value or any value of 0 or more; for example, -0.5
				// throws.
				if (value == -1 || value >= 0)
				{
					workSpanLength = value;
				}
				else
				{
					throw new Exception("Span length must be -1 or 0 or above!");
				}
			}
		}

		public int MaxBoltsInCarousel
		{
			get
			{
				return maxBoltsInCarousel;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("Number of bolts in carousel must be above 0!");
				}
				maxBoltsInCarousel = value;
			}
		}

		public double TimeVariationPercent
		{
			get
			{
				return timeVariationPercent;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
				timeVariationPercent = value;
			}
		}
		#endregion

		/// <summary>
		/// Syncs two lists with list. Bolt times for vanished materials are removed by GUID. Every
		/// Bolt, CementBolt or BoltWithCement material without an entry then gets a new
		/// BoltTimeData built from it. The penetration rates are synced last, by drill bit ID, as
		/// on the other vehicles.
		/// </summary>
		internal override void MaterialListChange(MaterialList list)
		{
			base.MaterialListChange(list);
			BoltTimeData btd = null;
			MaterialInfo mi = null;
			for (int i = 0; i < BoltData.Count; i++)
			{
				btd = BoltData[i];
				if (list.FindMaterial(btd.MaterialGUID) == null)
				{
					// i-- keeps the loop from skipping the entry that moves into the removed slot.
					BoltData.RemoveAt(i--);
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				mi = list[i];
				if (mi.Type == MaterialInfo.MaterialType.Bolt || mi.Type == MaterialInfo.MaterialType.CementBolt || mi.Type == MaterialInfo.MaterialType.BoltWithCement)
				{
					if (BoltData.FindBolt(mi.GUID) == null)
					{
						BoltData.Add(new BoltTimeData(mi));
					}
				}
			}
			for (int i = 0; i < PenetrationRates.Count; i++)
			{
				if (list.FindMaterial(PenetrationRates[i].DrillBitID) == null)
				{
					PenetrationRates.RemoveAt(i--);
				}
			}
			List<MaterialInfo> bits = list.FindMaterial(MaterialInfo.MaterialType.Bit);
			if (bits != null)
				for (int i = 0; i < bits.Count; i++)
				{
					if (PenetrationRates.FindPenetrationRate(bits[i].ID) == null)
					{
						PenetrationRates.Add(new PenetrationRateInfo(bits[i], 0));
					}
				}
		}

		/// <summary>
		/// Arrays are copied element by element into this vehicle's own arrays, so veh's arrays
		/// must be at least as long. The bolt list is replaced by the result of Cloner.Clone on
		/// veh's list. Work distance, drill slack and rates are not copied, and the last three
		/// setters validate again.
		/// </summary>
		internal override void UpdateFromOtherVehicle(MineVehicle veh)
		{
			base.UpdateFromOtherVehicle(veh);
			AdvancedBoltVehicle advveh = (AdvancedBoltVehicle)veh;
			for (int t = 0; t < this.TimeData.Length; t++)
			{
				this.TimeData[t] = advveh.TimeData[t];
			}
			for (int c = 0; c < this.CementData.Length; c++)
			{
				this.CementData[c] = advveh.CementData[c];
			}
			this.BoltData = (BoltTimeDataList)Cloner.Clone(advveh.boltData);
			WorkSpanLength = advveh.WorkSpanLength;
			TimeVariationPercent = advveh.TimeVariationPercent;
			MaxBoltsInCarousel = advveh.MaxBoltsInCarousel;
		}
	}

	/// <summary>
	/// The cable bolter adds three cement times, nine time entries, a maximum rod length, a boom
	/// count and an energy loss per joint.
	/// </summary>
	[Serializable]
	public class AdvancedCableBoltVehicle : MineVehicle, ISerializable
	{
		//Index 0 is install cementbolt, index 1 is install cable, index 2 is cementing cable
		private double[] cementData = new double[3];

		//Index 0 is moving vehicle to prepare pattern, 1 is installing bolt, 2 is cleaning hole, 3 is preparing bolt, 4 is move to next hole, 5 is close roof, 6 is rod handling, 7 is cleaning, 8 is moving to next pattern
		private double[] timeData = new double[9];
		private double maximumRodLength = 1.8;
		private double drillSlack;
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();
		private int numberOfBooms = 2;
		/// <summary>
		/// The setter accepts any value from 0 to 100 inclusive.
		/// </summary>
		private double energyLossPerJoint = 0.03;

		private double workSpanLength;
		private double timeVariationPercent;

		public AdvancedCableBoltVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.CableBolter)
		{
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Cablebolting };
			MustHaveActivityTimes = false;
		}

		/// <summary>
		/// acbCementData, acbTimeData, acbMaximumRodLength and acbRates are read without a guard,
		/// so a stream missing any of them makes this constructor throw.
		/// </summary>
		protected AdvancedCableBoltVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ChansToRepairInWorkShop = 0; // Bug fix for previous build of settings...
			cementData = (double[])info.GetValue("acbCementData", typeof(double[]));
			timeData = (double[])info.GetValue("acbTimeData", typeof(double[]));
			maximumRodLength = info.GetDouble("acbMaximumRodLength");
			penetrationRates = (PenetrationRateInfoList)info.GetValue("acbRates", typeof(PenetrationRateInfoList));
			try
			{
				// Every stored entry is kept: a six-entry array becomes nine entries, with indexes
				// 6 to 8 set to 0.
				if (timeData.Length < 9)
				{
					double[] newTimes = new double[9];
					Array.Copy(timeData, 0, newTimes, 0, timeData.Length);
					timeData = newTimes;
				}

				// A missing key here leaves this field and the ones after it at their defaults,
				// such as 2 booms and 0.03 energy loss.
				drillSlack = info.GetDouble("DrillSlack");
				numberOfBooms = info.GetInt32("acbBooms");
				energyLossPerJoint = info.GetDouble("acbEnLoss");
				workSpanLength = info.GetDouble("acbSpan");
				timeVariationPercent = info.GetDouble("acbTimeVar");
			}
			catch
			{
			}
		}

		#region ISerializable Members
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter
			 = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("acbCementData", cementData);
			info.AddValue("acbTimeData", timeData);
			info.AddValue("acbMaximumRodLength", maximumRodLength);
			info.AddValue("DrillSlack", drillSlack);
			info.AddValue("acbRates", penetrationRates);
			info.AddValue("acbBooms", numberOfBooms);
			info.AddValue("acbEnLoss", energyLossPerJoint);
			info.AddValue("acbSpan", workSpanLength);
			info.AddValue("acbTimeVar", timeVariationPercent);
		}
		#endregion

		/// <summary>
		/// Same checks as the long hole rig: base result, penetration rates, then drill slack
		/// strictly below the maximum rod length.
		/// </summary>
		public override bool Verify(LayoutData layout, out string Error)
		{
			Error = "";
			if (!base.Verify(layout, out Error))
			{
				return false;
			}
			string errpr;
			if (penetrationRates != null)
			{
				if (!penetrationRates.Verify(out errpr))
				{
					Error += String.Format("Vehicle {0}:{1}", Name, errpr);
				}
			}

			if (drillSlack >= maximumRodLength)
			{
				Error += String.Format("Maximum rod length ({0}) is less than drill slack ({1})!\n", maximumRodLength, drillSlack);
			}

			if (Error != "")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#region Properties
		/// <summary>
		/// Index 0 is install cementbolt, index 1 is install cable, index 2 is cementing cable
		/// </summary>
		public double[] CementData
		{
			get
			{
				return cementData;
			}
		}

		/// <summary>
		/// Index 0 is moving vehicle to prepare pattern, 1 is installing bolt, 2 is cleaning hole, 3 is preparing bolt, 4 is move to next hole, 5 is close roof, 6 is rod handling, 7 is cleaning, 8 is moving pattern
		/// </summary>
		public double[] TimeData
		{
			get
			{
				return timeData;
			}
		}

		public double MaximumRodLength
		{
			get
			{
				return maximumRodLength;
			}
			set
			{
				if (value <= 0)
				{
					throw new Exception("Maximum rod length for cable bolter must be above 0!");
				}
				maximumRodLength = value;
			}
		}

		public double DrillSlack
		{
			get
			{
				return drillSlack;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
				drillSlack = value;
			}
		}

		public PenetrationRateInfoList PenetrationRates
		{
			get
			{
				return penetrationRates;
			}
			set
			{
				penetrationRates = value;
			}
		}

		public int NumberOfBooms
		{
			get
			{
				return numberOfBooms;
			}
			set
			{
				// Accepts 0, 1 or 2; any value outside that range throws.
				if (value < 0 || value > 2)
				{
					throw new Exception("Number of booms for cable bolter must be between 1 and 2!");
				}
				numberOfBooms = value;
			}
		}

		public double EnergyLossPerJoint
		{
			get
			{
				return energyLossPerJoint;
			}
			set
			{
				if (value < 0 || value > 100)
				{
					throw new Exception("Cannot set energy loss less than 0 or higher than 100%");
				}
				energyLossPerJoint = value;
			}
		}

		public double WorkSpanLength
		{
			get
			{
				return workSpanLength;
			}
			set
			{
				if (value >= 0)
				{
					workSpanLength = value;
				}
				else
				{
					throw new Exception("Span length must be -1 or above 0!");
				}
			}
		}

		public double TimeVariationPercent
		{
			get
			{
				return timeVariationPercent;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
				timeVariationPercent = value;
			}
		}
		#endregion

		/// <summary>
		/// Same rate sync as the other vehicles, but wrapped in a try block. Any exception, such as
		/// a null rate list, stops the sync where it is and is swallowed, leaving the list partly
		/// updated.
		/// </summary>
		internal override void MaterialListChange(MaterialList list)
		{
			base.MaterialListChange(list);
			try
			{
				for (int i = 0; i < PenetrationRates.Count; i++)
				{
					if (list.FindMaterial(PenetrationRates[i].DrillBitID) == null)
					{
						PenetrationRates.RemoveAt(i--);
					}
				}
				List<MaterialInfo> bits = list.FindMaterial(MaterialInfo.MaterialType.Bit);
				if (bits != null)
					for (int i = 0; i < bits.Count; i++)
					{
						if (PenetrationRates.FindPenetrationRate(bits[i].ID) == null)
						{
							PenetrationRates.Add(new PenetrationRateInfo(bits[i], 0));
						}
					}
			}
			catch { }
		}
		/// <summary>
		/// Copies time and cement entries in place, then rod length, booms, span and time variation
		/// through their setters, which validate again. Drill slack, energy loss and rates are not
		/// copied, and veh must be an AdvancedCableBoltVehicle.
		/// </summary>
		internal override void UpdateFromOtherVehicle(MineVehicle veh)
		{
			base.UpdateFromOtherVehicle(veh);
			AdvancedCableBoltVehicle advveh = (AdvancedCableBoltVehicle)veh;
			for (int t = 0; t < this.TimeData.Length; t++)
			{
				this.TimeData[t] = advveh.TimeData[t];
			}
			for (int c = 0; c < this.CementData.Length; c++)
			{
				this.CementData[c] = advveh.CementData[c];
			}
			MaximumRodLength = advveh.MaximumRodLength;
			NumberOfBooms = advveh.NumberOfBooms;
			WorkSpanLength = advveh.WorkSpanLength;
			TimeVariationPercent = advveh.TimeVariationPercent;
		}
	}
}
