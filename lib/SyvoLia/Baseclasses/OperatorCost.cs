/*
 * Holds a named operator-cost schedule as a 9-by-3 array of hour values, read as three groups of
 * three rows. In each row, column 0 is a start hour and column 1 an end hour. A new instance ends
 * the last row of each group at 24. Verify checks that each group starts at 0, runs without gaps
 * and ends at 0 or 24. Identity is an ID drawn from or reported to UniqueID, plus a GUID, and both
 * are kept through ISerializable.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class OperatorCost : ISerializable
	{
		public delegate void OperatorCostNameDelegate(OperatorCost oc);
		public double[,] CostData =new double[9,3]; //9 x 3 matrix for all 24 hours for each day
		private string m_Name = "New operator cost";
		private int m_ID = -1;
		private Guid guid = Guid.Empty;
	
		/// <summary>
		/// An empty GUID is replaced by a fresh one. An id of zero or less takes a new value from
		/// UniqueID.GetID; a positive id is kept and passed to UniqueID.SetMinID.
		/// </summary>
		public OperatorCost(Guid guid, int id)
		{
			if(guid == Guid.Empty)
				this.guid = Guid.NewGuid();
			else
				this.guid = guid;
			if (id <= 0)
			{
				this.m_ID = UniqueID.GetID();
			}
			else
			{ //Keep the ID value
				this.m_ID = id;
				UniqueID.SetMinID(id);
			}
            this.CostData[2, 1] = CostData[5, 1] = CostData[8, 1] = 24;
		}

		#region ISerializable Members

		protected OperatorCost(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			object TempArray = info.GetValue("CostData",typeof(object));
			this.CostData = (double[,]) TempArray ;
			m_Name = info.GetString("ocName");
			m_ID = info.GetInt32("ocID");
			guid = (Guid)info.GetValue("ocGUID",typeof(Guid));
			// Reports the loaded ID to UniqueID.SetMinID, as the constructor does for an ID it
			// keeps.
			UniqueID.SetMinID(m_ID);
		}
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("CostData",this.CostData);
			info.AddValue("ocName",this.m_Name);
			info.AddValue("ocID",this.m_ID);
			info.AddValue("ocGUID",guid);
		}

		#endregion

		#region Public
		public string Name
		{
			get{return m_Name;}
			set
			{
				if (!Helper.CheckString(value))
                    throw new Exception("Operator cost name is invalid!");
				m_Name = value;
			}
		}
		public int ID{get{return m_ID;}}
		public Guid GUID{get{return guid;}}

		/// <summary>
		/// Collects every violation instead of stopping at the first, and numbers rows from 1.
		/// Within a group, a row's start must equal the previous row's end, and its end may not be
		/// less than its own start. OldEnd resets to 0 after each group's last row. Example: rows
		/// 0–8, 8–16, 16–24 pass, while a second row starting at 7 adds the "preceding end time"
		/// message.
		/// </summary>
		public bool Verify(out String Error)
		{
			Error = "";
			int i;
			double OldEnd = CostData[CostData.GetLength(0)-1,1];
			double d;
			for (i = 0; i < CostData.GetLength(0); i++)
			{
				d = CostData[i,0];
				if (i%3 == 0)
				{
					if (d != 0)
						Error += String.Format("Start time at line {0} must be at time 00:00!\n", i + 1);
				}
				else
					if (d != OldEnd)
						Error += String.Format("Start time at line {0} must be equal to the preceding end time!\n", i + 1);
				OldEnd = d;
				d = CostData[i,1];
				if ((i + 1)%3 == 0)
				{
					if (d != 0 && d != 24)
						Error += String.Format("End time at line {0} must be at time 00:00 or 24:00!\n", i + 1);
				}
				else
					if (d < OldEnd)
						Error += String.Format("End time at line {0} cannot be less than last start time!\n", i + 1);
				OldEnd = d;
				if ((i + 1)%3 == 0)
					OldEnd = 0;
			}
			if (Error != "")	
				return false;
			return true;
		}
		public void GenerateNewGuid()
		{
			this.guid = Guid.NewGuid();
		}
		#region Utility
		/// <summary>
		/// Compares only Name and every CostData cell; ID and GUID are ignored. obj is cast
		/// directly, so an argument of another type throws.
		/// </summary>
		public bool EqualsTo(Object obj)
		{
			OperatorCost oc = (OperatorCost)obj;
			if( Name.Equals(oc.Name))
			{
				for(int i = 0; i < CostData.GetLength(0); i++)
				{
					for(int j = 0; j < CostData.GetLength(1); j++)
					{
						if(CostData[i,j] != oc.CostData[i,j])
							return false;
					}
				}
			}
			else
				return false;
			return true;
		}
		
		#endregion
		#endregion
	}
}
