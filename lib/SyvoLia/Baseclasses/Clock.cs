namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Time constants of the simulation clock.
    /// </summary>
    public static class Clock
    {
        public const int DayInSeconds = 24 * 60 * 60;
    }
}
