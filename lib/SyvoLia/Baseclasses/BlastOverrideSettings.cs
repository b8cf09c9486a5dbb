namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Override settings sent to the blasting activity when executed. Contains for example a reentry time if
    /// the blasting happens late or early due to a change in the model
    /// </summary>
    public class BlastOverrideSettings
    {
        /// <summary>
        /// Set to true if blasting shall happen now
        /// </summary>
        public bool BlastShallHappen = true;

        /// <summary>
        /// Reentry time
        /// </summary>
        public double ReentryTime;
    }
}
