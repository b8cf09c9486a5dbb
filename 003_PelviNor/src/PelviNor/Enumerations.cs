namespace PelviNor
{
	/// <summary>
	/// Summary description for Enumerations.
	/// </summary>
	public enum GraphicsLibrary
	{
		OpenGL,DirectX,OpenTK
	}
	public enum ViewFeatures
	{
		Axis, Grid, Direction, Snap, Area, Stack, PivotPoint, DirectionS, Distance
	}
	public enum InstructionSet
	{
		Snap, SelectionCommands, ViewCommands
	}
	public enum MenuBar
	{
		File, Visualisation
	}
	public enum Interface
	{
		Layers
	}
	public enum SelectionLevel
	{
		CompleteObjects, PartialObjects, KeyPoints, Intersections
	}
	public enum Instruction
	{
		ObjectSizeIncrease,
		ObjectSizeDecrease,
		ShowAll,
		Select,
		SelectPart,
		SelectLine,
		Pan,
		Rotate3D,
		Rotate2D,
		ZoomStep,
		ZoomFloat,
		ZoomWindow,
		ShowAxis,
		WhiteBackground,
		BlackBackground
	}
	public enum AttachMode
	{
		All, Selected, Endpoints
	}
	
	/// <summary>
	/// Used to determine which profile to use when drawing sections.
	/// </summary>
	public enum SectionProfileEnum
	{
		CentreLine = 0,
		FloorArea,
		WireframeFace,
		SolidFace,
		TranslucentFace,
		Hidden = -1
	}
	
	public enum SectionProfileTypeEnum
	{
		UndelevelopedDesignMode,
		DevelopedDesignMode = 3,
		UndeveleopedAnimationMode = 2,
		DevelopedAnimationMode = 1
	}

	public enum ItemPropertyLocation
	{
		Right, Floating
	}		

}
