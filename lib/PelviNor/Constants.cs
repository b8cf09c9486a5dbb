namespace PelviNor
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>

	public static class Constants
	{
		public const int MaxZoomModifier = 800;
	}
}
