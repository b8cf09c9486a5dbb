namespace PelviNor
{
	/// <summary>
	/// Summary description for CommandKeySet.
	/// </summary>
	public enum CommandKeySet
	{
        Basic,
        Extended,
        Escape,
        SHIFT,
        STANDARD = Basic, SHORTCUTS = Extended
    }
}
