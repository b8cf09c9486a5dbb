/*
 * Keeps a vehicle's cost setup: an ID, a name, an investment spread over a write-off period, and
 * per-hour costs. The hour costs are split into eight diesel-hour slots, a separate maintenance
 * value and three electrical-hour slots. SetHourCost and GetHourCost map a CostTypeEnum value to
 * one of these three stores, and the Sum properties add them up. Serialization always writes
 * version 3. Reading accepts versions 0 to 3 and converts older layouts, where maintenance was the
 * last element of the diesel array, into the current one.
 */
using System;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class VehicleCost : System.Runtime.Serialization.ISerializable
	{
		public enum CostGroupEnum
		{
			DieselHours,
			ElectricalHours,
		}
		/// <summary>
		/// Values 0 to 7 index the diesel array, and Maintenance (8) maps to the separate field.
		/// The last three values (9 to 11) map to electrical slots 0 to 2.
		/// </summary>
		public enum CostTypeEnum
		{
			//The cost values for dieselhours
			Equipment,
			Electric,
			Fuel,
			Tires,
			Other,
			Hydraulic,
			PowerTrain,
			WearTear, 
			//The cost value for maintenance, IN DIESEL COST GROUP!
			Maintenance,
			//The cost values for electrical hours
			Electric2,
			Water,
			OtherElectric
		}

		public const int DieselHourCostCount = 8; // Does not include maintenance
		public const int ElectricalHourCostCount = 3;

		public delegate void VehicleCostNameDelegate(VehicleCost oc);

		private string m_Name = "New vehicle cost";
		private int m_ID = -1;
		private long m_InvestmentCost = 0;
		private int m_WriteoffPeriod = 1;
		private long m_AnnualWriteoff;
		
		
		protected double[] DieselHourCosts;
		protected double[] ElectricalHourCosts;
		protected double maintenanceCost;

		/// <summary>
		/// An id of zero or less takes a new value from UniqueID.GetID; a positive id is kept and
		/// passed to SetMinID. All costs start at 0.
		/// </summary>
		public VehicleCost(int id)
		{
			if (id <= 0)
			{ //Generate a new unique ID
				m_ID = UniqueID.GetID();
			}
			else
			{ //Keep the ID value
				m_ID = id;
				UniqueID.SetMinID(id);
			}
			DieselHourCosts = new double[DieselHourCostCount];
			ElectricalHourCosts = new double[ElectricalHourCostCount];
		}

		#region ISerializable Members

		protected VehicleCost(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int version = 0;
            double[] TempDieselHourCosts, TempEectricalHourCosts2;
			
            // A stream without a "vcVersion" entry makes GetInt32 throw. The exception is
            // swallowed, so version stays 0 and the legacy layout is read.
            try
			{
				version = info.GetInt32("vcVersion");
			}
			catch{}
			switch (version)
			{
				case 0:
				{
					// Legacy data carry no ID or name, so a new ID and the name "Old" are
					// assigned.
					m_ID = UniqueID.GetID();
					m_Name = "Old";
					m_InvestmentCost = info.GetInt64("m_InvestmentCost");
					m_WriteoffPeriod =info.GetInt32("m_WriteoffPeriod");
					m_AnnualWriteoff = info.GetInt64("m_AnnualWriteoff");
					ElectricalHourCosts = new double[ElectricalHourCostCount];
					// The legacy array must have at least nine elements. Element 8 becomes
					// maintenance, and the array is then cut to its first eight. Example: a
					// nine-element array gives maintenance from index 8 and keeps indexes 0 to 7.
					DieselHourCosts = (double[])info.GetValue("HourCosts",typeof(double[]));
					//This was a mistake, shoudl have been done as new cost type!
					maintenanceCost = DieselHourCosts[DieselHourCostCount];
					DieselHourCosts[DieselHourCostCount] = 0; 
					if (DieselHourCosts.Length != DieselHourCostCount)
					{
						TempDieselHourCosts = new double[DieselHourCostCount];
						Array.Copy(DieselHourCosts,0,TempDieselHourCosts,0,DieselHourCostCount);
						DieselHourCosts = TempDieselHourCosts;
					}
					break;
				}
				case 1:
				{
					m_ID = info.GetInt32("vcID");
					m_Name = info.GetString("vcName");
					m_InvestmentCost = info.GetInt64("vcInvestment");
					m_WriteoffPeriod =info.GetInt32("vcWriteOff");
					m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");
					ElectricalHourCosts = new double[ElectricalHourCostCount];
					// Maintenance is taken from the last element whatever the length, and that
					// element is zeroed. The array is then copied into eight slots, truncated or
					// padded with zeros. Example: a six-element array takes maintenance from index
					// 5 and leaves diesel slots 5 to 7 at 0.
					DieselHourCosts = (double[])info.GetValue("vcHourCosts",typeof(Double[]));
					//This was a mistake, shoudl have been done as new cost type!
					maintenanceCost = DieselHourCosts[DieselHourCosts.Length-1];
					DieselHourCosts[DieselHourCosts.Length-1] = 0; 
					if (DieselHourCosts.Length != DieselHourCostCount)
					{ //Make it all right...
						TempDieselHourCosts = new double[DieselHourCostCount];
						Array.Copy(DieselHourCosts,0,TempDieselHourCosts, 0, DieselHourCosts.Length > DieselHourCostCount ? DieselHourCostCount : DieselHourCosts.Length);
						DieselHourCosts = TempDieselHourCosts;
					}
					break;
				}
				case 2:
				{
					m_ID = info.GetInt32("vcID");
					m_Name = info.GetString("vcName");
					m_InvestmentCost = info.GetInt64("vcInvestment");
					m_WriteoffPeriod =info.GetInt32("vcWriteOff");
					m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");
					DieselHourCosts = (double[])info.GetValue("vcDieselHourCosts",typeof(double[]));
					ElectricalHourCosts = (double[])info.GetValue("vcElHourCosts",typeof(double[]));
					maintenanceCost = info.GetDouble("vcMaintCost");
					// Maintenance is already separate here, so only the diesel array is truncated
					// or zero-padded to eight slots. The electrical array is used as stored.
					if (DieselHourCosts.Length != DieselHourCostCount)
					{ //Make it all right...
						TempEectricalHourCosts2 = new double[DieselHourCostCount];
						Array.Copy(DieselHourCosts,0,TempEectricalHourCosts2, 0, DieselHourCosts.Length > DieselHourCostCount ? DieselHourCostCount : DieselHourCosts.Length);
						DieselHourCosts = TempEectricalHourCosts2;
					}
					break;
				}
				case 3:
				{
					m_ID = info.GetInt32("vcID");
					m_Name = info.GetString("vcName");
					m_InvestmentCost = info.GetInt64("vcInvestment");
					m_WriteoffPeriod =info.GetInt32("vcWriteOff");
					m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");
					// Both arrays are taken as stored, with no length adjustment.
					ElectricalHourCosts = (double[])info.GetValue("vcElHourCosts",typeof(double[]));
					DieselHourCosts = (double[])info.GetValue("vcDieselHourCosts",typeof(double[]));
					maintenanceCost = info.GetDouble("vcMaintCost");
					break;
				}
					
				default :
					throw new Exception("Not supported version for vehicle cost class!");
			}
			// Every accepted version reports the resulting ID to UniqueID.SetMinID.
			UniqueID.SetMinID(m_ID);
		}
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("vcVersion",3); // serialize version
			info.AddValue("vcID",m_ID);
			info.AddValue("vcName", m_Name);
			info.AddValue("vcInvestment",m_InvestmentCost);
			info.AddValue("vcWriteOff",m_WriteoffPeriod);
			info.AddValue("vcAnnualWriteOff",m_AnnualWriteoff);
			info.AddValue("vcDieselHourCosts",DieselHourCosts);
			info.AddValue("vcElHourCosts",ElectricalHourCosts);
			info.AddValue("vcMaintCost",maintenanceCost);
		}

		#endregion

		#region Public
		public void SetHourCost(CostGroupEnum group, CostTypeEnum type, double Cost)
		{
			// Rejects negative values and positive infinity.
			if (Cost < 0 || Cost > Double.MaxValue)
				throw new Exception(String.Format("Vehicle spare part cost must be between 0 and {0}!",Double.MaxValue));
			switch (group)
			{
				case CostGroupEnum.DieselHours:
				{
					// Only types 0 to 7 fit the diesel array; an electrical type here indexes past
					// its end.
					if (type == CostTypeEnum.Maintenance)
						maintenanceCost = Cost;
					else
						DieselHourCosts[(int)type] = Cost;
					break;
				}
				
				case CostGroupEnum.ElectricalHours:
				{
					// Example: Water (10) gives 10 - 8 - 1 = 1, while a diesel type such as Fuel
					// (2) gives -7 and throws.
					int index = (int)type - DieselHourCostCount - 1; //Always 1 in excess - maintenance
					if ( index < 0)
						throw new Exception("Index mindre än 0!");
					ElectricalHourCosts[index] = Cost;
					break;
				}
				default :
					throw new Exception("Not supported cost group!");
			}
		}
		public double GetHourCost(CostGroupEnum group, CostTypeEnum type)
		{
			switch (group)
			{
				case CostGroupEnum.DieselHours:
				{
					if (type == CostTypeEnum.Maintenance)
						return maintenanceCost;
					// Uses the same mapping as SetHourCost: Maintenance reads the separate field,
					// and types 0 to 7 read the diesel array.
					return DieselHourCosts[(int)type];
				}
				case CostGroupEnum.ElectricalHours:
				{
					int index = (int)type - DieselHourCostCount - 1; //Always 1 in excess - maintenance
					if ( index < 0)
						throw new Exception("Index mindre än 0!");
					return ElectricalHourCosts[index];
				}
				default :
					throw new Exception("Not supported cost group!");
			}
		}

		#region Properties
		public string Name
		{
			get{return m_Name;}
			set
				{
					if (!Helper.CheckString(value))
						throw new Exception("Vehicle cost name is invalid!");
					m_Name = value;
				}
		}
		public int ID
		{
			get{return m_ID;}
		}
		public long InvestmentCost
		{
			get{return m_InvestmentCost;}
			// The annual write-off is recomputed with integer division whenever the investment or
			// the period changes. Example: 1000 over a period of 3 gives 333.
			set
				{
					 if (value < 0 || value > long.MaxValue)
						throw new Exception(String.Format("Vehicle investment cost must be between 0 and {0}!",long.MaxValue));
					m_InvestmentCost = value;
					if (m_WriteoffPeriod == 0)
						m_AnnualWriteoff = 0;
					else
						m_AnnualWriteoff = m_InvestmentCost  / m_WriteoffPeriod;
				}
		}
		public long AnnualWriteoff
		{
			get{return m_AnnualWriteoff;}
		}
		public int WriteoffPeriod
		{
			get{return m_WriteoffPeriod;}
			set
				{
					if (value < 0 || value > Int32.MaxValue )
						throw new Exception(String.Format("Vehicle write-off period must be between 1 and {0}!",Int32.MaxValue));
					m_WriteoffPeriod = value;
					// A period of 0 is accepted and sets the annual write-off to 0 instead of
					// dividing by zero.
					if (value == 0)
							m_AnnualWriteoff = 0;
					else
						m_AnnualWriteoff = m_InvestmentCost  / m_WriteoffPeriod;
				}
		}
		/// <summary>
		/// Adds diesel slots, electrical slots and maintenance; SumHourCostsNoMaintenance gives the
		/// same total without maintenance.
		/// </summary>
		public double SumAllHourCosts
		{
			get{
				   double sum = 0;
				   int i;
				   for (i = 0 ; i < DieselHourCosts.Length ; i++)
						sum += DieselHourCosts[i];
				   for (i = 0 ; i < ElectricalHourCosts.Length ; i++)
					   sum += ElectricalHourCosts[i];
				   sum += MaintenanceCost;
				return sum;
				}
		}
		public double SumDieselHourCosts
		{
			get{
				   double sum = 0;
				   for (int i = 0 ; i < DieselHourCosts.Length ; i++)
					   sum += DieselHourCosts[i];
				return sum;
			   }
		}
		public double SumElectricalHourCosts
		{
			get{
				   double sum = 0;
				   for (int i = 0 ; i < ElectricalHourCosts.Length ; i++)
					   sum += ElectricalHourCosts[i];
				   return sum;
				}
		}
		public double SumHourCostsNoMaintenance
		{
			get{
				   double sum = 0;
				   int i;
				   for (i = 0 ; i < DieselHourCosts.Length ; i++)
					   sum += DieselHourCosts[i];
				   for (i = 0 ; i < ElectricalHourCosts.Length ; i++)
					   sum += ElectricalHourCosts[i];
				   return sum;
				}
		}
		public double MaintenanceCost
		{
			get{return maintenanceCost;}
			// Negative values are ignored without an error, unlike SetHourCost, which throws.
			set
			{
				if (value >= 0) //Don't set minimum limit
					maintenanceCost = value;
			}
		}
		#endregion

		#endregion
	} 
}
