using SyvoLia.Graphics;
using SyvoLia.Baseclasses;


namespace PelviNor
{
	/// <summary>
	/// Graphic represanation of the distances between a list of coordinates.
	/// Derived from Viewgraphics in order to be treatened like the other graphics components
	/// to the user of the ViewPort
	/// </summary>
	public class Distance : ViewGraphics
	{
		/// <summary>
		/// Create a new Distancemeasurer, and redefine the datafields in this object
		/// </summary>
		public Distance()
		{
			ID = ViewFeatures.DistanceMeasurer;
			Define();
		}

		private void Define()
		{
		}

		public override void Display(ViewPanel view)
		{
		}
	}
}
