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
		Parallel,
		RAMP,
		// The names the sample layouts of the command handler use.
		Straight = Standard,
		MINING_DRIFT = Fork,
		INTERSECTION = TripleFork,
		MINE = Parallel
	}
}
