namespace PelviNor
{
	/// <summary>
	/// Summary description for DrawingModel.
	/// </summary>
	public enum DrawingModel
	{
		Standard,
		Fork,
		TripleFork,
		Parallel
	}
}
