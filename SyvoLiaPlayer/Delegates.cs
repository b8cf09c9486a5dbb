namespace SyvoLiaPlayer
{
    /// <summary>
    /// Reports that step events are applied, at the given time.
    /// </summary>
    public delegate void UpdateEventHandler(int step, string date);

    /// <summary>
    /// Reports that playing has ended.
    /// </summary>
    public delegate void FinishEventHandler();
}
