namespace PelviNor
{
	/// <summary>
	/// Summary description for ViewLayout.
	/// </summary>
	public enum ViewLayout
	{
		SingleView,
		QuadView,
		Undefined,
		VIEWLAYOUT_IMG_ONE = SingleView, VIEWLAYOUT_IMG_FOUR = QuadView, VIEWLAYOUT_UNDEFINEDFRAME = Undefined
	}
}
