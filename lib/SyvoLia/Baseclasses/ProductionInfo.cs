/*
 * Describes time for production planning: ExceptionInfo ranges kept in start-date order by
 * ExceptionInfoList, a ProductionPeriod that can be always active, IntervalInfo with per-rock
 * production totals, and RockTypeInfo naming a rock type. The list's search and verify methods
 * rely on the order AddAndSort keeps. Each serializable class writes a version key and maps it
 * back to fields when loaded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class ExceptionInfo : ISerializable
	{
		public DateTime Startdate;
		public DateTime Enddate;

		public ExceptionInfo(DateTime start, DateTime end)
		{
			Startdate = start;
			Enddate = end;
		}

		#region SERIALIZATION
		protected ExceptionInfo(SerializationInfo info, StreamingContext context)
		{
			int eiVer = 0;
			try {
				eiVer = info.GetInt32("eiVer");
			} catch {}
			// A missing key means version 0; any other unknown version leaves both dates at their
			// defaults instead of throwing.
			switch (eiVer)
			{
			case 0:
				Startdate = info.GetDateTime("Startdate");
				Enddate = info.GetDateTime("Enddate");
				break;
			case 1:
				Startdate = info.GetDateTime("ST");
				Enddate = info.GetDateTime("ET");
				break;
			}
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("eiVer", 1);
			try{
				info.AddValue("ST", Startdate);
				info.AddValue("ET", Enddate);
			} catch {}
		}
		#endregion
	}

	[Serializable]
	public class ExceptionInfoList : List<ExceptionInfo>
	{
		/// <summary>
		/// Returns where the new item ends up after sorting by start date; IndexOf finds it by
		/// reference, since ExceptionInfo does not override Equals.
		/// </summary>
		public int AddAndSort(ExceptionInfo value)
		{
			Add(value);
			Sort(delegate(ExceptionInfo a, ExceptionInfo b) { return a.Startdate.CompareTo(b.Startdate); });
			int res = this.IndexOf(value);
			return res;
		}

		/// <summary>
		/// Conversion to correct type of element!
		/// </summary>
		public new ExceptionInfo this[int index]
		{
			get{
				return (ExceptionInfo) base[index];
			}
		}

		/// <summary>
		/// Expects start-date order. Every range whose start is not before its end adds a message,
		/// but scanning stops at the first overlap: days 1–5 then 4–8 overlap because 5 &gt; 4,
		/// while 1–5 then 5–8 do not.
		/// </summary>
		public bool Verify(out string error)
		{
			error = "";
			ExceptionInfo ei=null;
			if (Count > 0)
			{
				//First element should be the earliest!
				for (int i=0; i < Count; i++)
				{
					ei = this[i];
					if (ei.Startdate >= ei.Enddate)
						error += "Exception has later start date than its end date!\n";
					if (i < Count-1 && ei.Enddate > this[i+1].Startdate)
					{
						error += "Overlapping dates for exceptions!\n";
						break;
					}
				}
			}
			if (error == "")
				return true;
			return false;
		}

		/// <summary>
		/// Relies on sorted order: returns the range containing dt, start inclusive and end
		/// exclusive, else the first starting after dt, or null when every range ends by dt.
		/// </summary>
		public ExceptionInfo GetNextException(DateTime dt)
		{
			for (int i=0; i < Count; i++)
			{
				if ((this[i].Startdate <= dt) && (this[i].Enddate > dt) )
					return (ExceptionInfo) this[i];
				if (this[i].Startdate > dt)
					return (ExceptionInfo) this[i];
			}
			return null;
		}

		/// <summary>
		/// Unlike GetNextException, the end date counts as inside here.
		/// </summary>
		public bool IsDateInList(DateTime dt)
		{
			for (int i=0; i < Count; i++)
			{
				if (this[i].Startdate <= dt && this[i].Enddate >= dt)
					return true;
			}
			return false;
		}
	}

	[Serializable]
	public class ProductionPeriod : ISerializable
	{
		public bool AlwaysRun;
		public DateTime StartDate=DateTime.Today, EndDate=DateTime.Today;

		/// <summary>
		/// Equal or reversed dates throw, so a constructed period always spans some time.
		/// </summary>
		public ProductionPeriod(DateTime start, DateTime end)
		{
			if (end <= start)
				throw new Exception("Start date must be earlier than end date for production period!");
			StartDate = start;
			EndDate = end;
		}

		#region SERIALIZATION
		protected ProductionPeriod(SerializationInfo info, StreamingContext context)
		{
			// No fallback: a missing tspVer makes GetInt32 throw rather than defaulting to an
			// older version.
			int tspVer = info.GetInt32("tspVer");
			switch (tspVer)
			{
			case 1:
				AlwaysRun = info.GetBoolean("tspAlways");
				StartDate = info.GetDateTime("tspStart");
				EndDate = info.GetDateTime("tspEnd");
				break;
			default:
				throw new Exception("Version not supported for Schedule period class!");
			}
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("tspVer", 1);
			info.AddValue("tspAlways", AlwaysRun);
			info.AddValue("tspStart", StartDate);
			info.AddValue("tspEnd", EndDate);
		}
		#endregion

		/// <summary>
		/// AlwaysRun ignores the dates; otherwise the end date itself lies outside the period.
		/// </summary>
		public bool IsActive(DateTime date)
		{
			if (AlwaysRun)
				return true;
			if (date >= StartDate && date < EndDate)
				return true;
			return false;
		}
	}

	[Serializable]
	public class IntervalInfo : ISerializable, IComparable
	{
		public DateTime Startdate;
		public DateTime Enddate;
		public List<long> Production; //Total in KG

		public IntervalInfo(DateTime start, DateTime end, int numberOfRocks)
		{
			Startdate = start;
			Enddate = end;
			// One zero total per rock index, so Production[i] can be added to at once.
			Production = new List<long>(numberOfRocks);
			for (int i=0; i < numberOfRocks; i++)
				Production.Add(0);
		}

		public IntervalInfo(DateTime start, DateTime end, List<long> production)
		{
			Startdate = start;
			Enddate = end;
			// Keeps the caller's list reference.
			Production = production;
		}

		#region SERIALIZATION
		protected IntervalInfo(SerializationInfo info, StreamingContext context)
		{
			int giiVer = 0;
			try {
				giiVer = info.GetInt32("giiVer");
			} catch {}
			switch(giiVer)
			{
			case 1:
				Startdate = info.GetDateTime("giiSD");
				Enddate = info.GetDateTime("giiED");
				Production = (List<long>) info.GetValue("giiPR", typeof(List<long>));
				break;
			default:
				throw new Exception("Version not supported for IntervalInfo class!");
			}
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("giiVer", 1);
			info.AddValue("giiSD", Startdate);
			info.AddValue("giiED", Enddate);
			info.AddValue("giiPR", Production);
		}
		#endregion

		/// <summary>
		/// Whole days, truncated: a 36-hour interval gives 1.
		/// </summary>
		public int TotalDays
		{
			get
			{
				return (int)(Enddate - Startdate).TotalDays;
			}
		}

		#region Implementation of IComparable
		/// <summary>
		/// Orders by start date; an argument that is not an IntervalInfo fails the cast.
		/// </summary>
		public int CompareTo (object obj)
		{
			IntervalInfo eval = (IntervalInfo) obj;
			return Startdate.CompareTo(eval.Startdate);
		}
		#endregion

	}

	/// <summary>
	/// Store RockType information - can handle texts too
	/// </summary>
	[Serializable]
	public class RockTypeInfo
	{
		public Guid RockTypeGUID = Guid.Empty;
		public RockTypeEnum RockType = RockTypeEnum.Waste;
		public int RockSubType = -1;
		public bool Unlimited;

		public RockTypeInfo(Guid rockGUID, RockProfileList rockProperties)
		{
			RockTypeGUID = rockGUID;
			// An empty GUID skips the lookup and keeps Waste with subtype -1.
			if (rockGUID != Guid.Empty)
			{
				RockProfile rp = rockProperties.FindProfile(rockGUID);
				RockType = rp.Rocktype;
				this.RockSubType = rp.SubType;
			}
		}

		public RockTypeInfo(RockProfile rock)
		{
			RockTypeGUID = rock.GUID;
			RockType = rock.Rocktype;
			this.RockSubType = rock.SubType;
		}

		/// <summary>
		/// The GUID stays empty and the subtype stays -1.
		/// </summary>
		public RockTypeInfo(RockTypeEnum rockType)
		{
			RockType = rockType;
		}
	}
}
