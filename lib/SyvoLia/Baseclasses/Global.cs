namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Constants used throughout the model.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// The number of seconds of a day
        /// </summary>
        public const int SecondsPerDay = 86400;
    }
}
