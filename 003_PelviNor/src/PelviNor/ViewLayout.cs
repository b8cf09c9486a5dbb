namespace PelviNor
{
	/// <summary>
	/// Summary description for ViewLayout.
	/// </summary>
	public enum ViewLayout
	{
		SingleView,
		QuadView,
		Undefined
	}
}
