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
		Bottom,
		NORTHEAST,
		NORTHWEST,
		TopRotated,
		FrontRotated,
		SideRotated,
		// The names other parts of the code use for the same projections. A grid plane is kept
		// under the projection index that GridControl names it by.
		User = Modified, CUSTOM = Modified,
		PLAN = Top, FRONT = Front, RIGHT = Right, BACK = Back, LEFT = Left,
		eTop = Top, eFront = Front, eLeft = Left, eBottom = Bottom,
		TopView = Top, FrontView = Front, SideView = Right,
		XY = Back, YZ = Bottom, XZ = Left, vertical = Back
	}
}
