namespace PelviNor
{
    /// <summary>
    /// Features that are switched off in this build.
    /// </summary>
    public class RestrictedFeatures
    {
        public const bool EnableSectionWidth = false;
        public const bool EnableVehicleAnimationStates = false;
        public const bool EnableTexturedSurfaces = false;
        public const bool EnableM4DImport = false;

        public RestrictedFeatures()
        {
        }
    }
}
