namespace PelviNor
{
    /// <summary>
    /// What a dependency link between two sections does.
    /// </summary>
    public enum LinkActionTypeEnum
    {
        Start,
        SectionAfterSection,
        FlagAsDependent
    }
}
