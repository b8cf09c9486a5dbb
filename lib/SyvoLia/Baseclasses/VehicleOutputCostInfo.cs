/*
 * Holds a vehicle's computed cost figures: fixed amounts plus arrays of hour costs. The Total
 * properties sum these arrays, treating a null array as 0.
 */
using System;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class VehicleOutputCostInfo
	{
		public double InvestmentCost;
		public double OperatorCost;
		public double MaintenanceLabourCost;
		public double[] HourCostForWorkHours;
		public double[] HourCostForPercussionHours;
		public double[] HourCostForDieselHours;
		public double TotalWorkHours;
		public double[] PeriodicTotalCost = null;
		public VehicleOutputCostInfo()
		{
		}
		public double TotalWorkHourCost
		{
			get
			{
				double sum = 0;
				if (this.HourCostForWorkHours != null)
				{
					for (int i = 0; i < this.HourCostForWorkHours.Length; i++)
						sum += this.HourCostForWorkHours[i];
				}
				return sum;
			}
		}
		public double TotalPercussionHourCost
		{
			get
			{
				double sum = 0;
				if (this.HourCostForPercussionHours != null)
				{
					for (int i = 0; i < this.HourCostForPercussionHours.Length; i++)
						sum += this.HourCostForPercussionHours[i];
				}
				return sum;
			}
		}
		public double TotalDieselHourCost
		{
			get
			{
				double sum = 0;
				if (this.HourCostForDieselHours != null)
				{
					for (int i = 0; i < this.HourCostForDieselHours.Length; i++)
						sum += this.HourCostForDieselHours[i];
				}
				return sum;
			}
		}
		/// <summary>
		/// Example: investment 100, operator 50, maintenance labour 20 and work-hour costs {5, 5}
		/// give 180.
		/// </summary>
		public double TotalCostWithWorkHour
		{
			get{
				return this.InvestmentCost + this.OperatorCost + this.MaintenanceLabourCost +
					this.TotalWorkHourCost;}
		}
		/// <summary>
		/// Uses the percussion-hour and diesel-hour sums in place of the work-hour sum.
		/// </summary>
		public double TotalCost2
		{
			get{
				return this.InvestmentCost + this.OperatorCost + this.MaintenanceLabourCost +
					this.TotalPercussionHourCost + this.TotalDieselHourCost ;}
		}
	}
}
