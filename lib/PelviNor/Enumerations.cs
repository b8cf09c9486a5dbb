namespace PelviNor
{
	/// <summary>
	/// Summary description for Enumerations.
	/// </summary>
	/// <summary>
	/// The drawing library of the views; the other names that parts of the code use for the same
	/// library stand as aliases.
	/// </summary>
	public enum GraphicsLibrary
	{
		OpenGL,DirectX,OpenTK,Hybrid,WPF,
		NeHe = OpenGL, OPENGL = OpenGL, lib_OpenGL = OpenGL,
		SlimDX = DirectX, DIRECTX10 = DirectX, lib_SlimDX = DirectX
	}
	/// <summary>
	/// The IDs of the view graphics; a graphic's ID and the name its users ask for stand for the
	/// same value.
	/// </summary>
	public enum ViewFeatures
	{
		Axis, Grid, Direction, Snap, Area, Stack, PivotPoint, DirectionS, Distance,
		AXIS = Axis, GRID = Grid, grid = Grid, Gridlines = Grid, Updateable = Direction,
		Ruler = Snap, ZoomWindow = Area, RubberbandView = Area, WaitPHID = Stack, ProgressBar = Stack,
		Wait = PivotPoint, DistanceMeasurer = Distance
	}
	public enum InstructionSet
	{
		Snap, SelectionCommands, ViewCommands,
		EXTRUDING = SelectionCommands
	}
	public enum MenuBar
	{
		File, Visualisation
	}
	public enum Interface
	{
		Layers
	}
	/// <summary>
	/// What a selection picks; the command listener and the command handler name the levels
	/// differently.
	/// </summary>
	public enum SelectionLevel
	{
		CompleteObjects, PartialObjects, KeyPoints, Intersections, Lines, OBJECT,
		SECTION = CompleteObjects, Section = CompleteObjects, STATION = CompleteObjects,
		PARTIAL = PartialObjects, Subsection = PartialObjects,
		GRAPH = Lines, PATH = Lines, POINT = KeyPoints, Sectors = Intersections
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
		BlackBackground,
		zoomOut = ObjectSizeIncrease,
		zoomIn = ObjectSizeDecrease,
		create3D = ShowAll,
		selectFull = Select,
		selectPartial = SelectPart,
		selectKeyPoints = SelectLine,
		pan = Pan,
		rotate3D = Rotate3D,
		rotate2D = Rotate2D,
		zoomStep = ZoomStep,
		zoomFloat = ZoomFloat,
		zoomWindow = ZoomWindow,
		showAxis = ShowAxis,
		setWhite = WhiteBackground,
		setBlack = BlackBackground
	}
	public enum AttachMode
	{
		All, Selected, Endpoints,
		AREA = All, KEY = Endpoints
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
		Hidden = -1,
		WIREFRAME,
		HORISONTAL,
		HORISONTAL_COLOUR,
		HORISONTAL_FRAME,
		HORISONTAL_SIXCOLOUR,
		Default,
		Section = SolidFace, CIRCULAR = SolidFace
	}
	
	public enum SectionProfileTypeEnum
	{
		UndelevelopedDesignMode,
		DevelopedDesignMode = 3,
		UndeveleopedAnimationMode = 2,
		DevelopedAnimationMode = 1,
		// The names the settings screens and the command handler use for the same modes.
		UndevelopedDesign = UndelevelopedDesignMode, DESIGN_UNAPPLIED = UndelevelopedDesignMode,
		DevelopedDesign = DevelopedDesignMode, DESIGN_APPLIED = DevelopedDesignMode,
		UndevelopedAnimation = UndeveleopedAnimationMode, ANIMATION_UNAPPLIED = UndeveleopedAnimationMode,
		DevelopedAnimation = DevelopedAnimationMode, ANIMATION_APPLIED = DevelopedAnimationMode,
		DEVELOPED = DevelopedDesignMode, UNDEVELOPED = UndelevelopedDesignMode,
		UNSECTIONED = 4, STARTPOINT = 5
	}

}
