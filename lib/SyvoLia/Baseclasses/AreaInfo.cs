namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is used to hold information about area/equipment id
	/// </summary>
	public class AreaInfo
	{
		public AreaInfo(int area,int info)
		{
			this.MineArea	= area;
			this.Info		= info;
		}

		public AreaInfo(int area)
		{
			this.MineArea	= area;
		}
		/// <summary>
		/// Id of the area
		/// </summary>
		public int MineArea;

		/// <summary>
		/// Auxillary information for the area, id of the equipment
		/// </summary>
		public int Info;

		/// <summary>
		/// Information about last think of this area
		/// </summary>
		public int Current;
		
		/// <summary>
		/// Data representing information about last update
		/// </summary>
		public object Data;
	}
}
