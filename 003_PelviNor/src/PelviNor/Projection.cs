namespace PelviNor
{
	/// <summary>
	/// Summary description for Projection.
	/// </summary>
	public enum Projection
	{
		Modified,
		Front,
		Right,
		Top,
		Perspective,
		Back,
		Left,
		Bottom
	}
}
