namespace PelviNor
{
    /// <summary>
    /// Outcome of one step of an import or export wizard.
    /// </summary>
    public enum ImportStepResultEnum
    {
        Success,
        IncorrectInput,
        ErrorOccured
    }
}
