/*
 * Pairs a period number with an array of amounts in kilos, storing the caller's array itself
 * rather than a copy.
 */
using System;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class AmountInfo
	{
		public int Period = 0;
		public long[] Amount;

		public AmountInfo(int period, long[] amountInKilos)
		{
			Period = period;
			Amount = amountInKilos;
		}
	}
}
