namespace PelviNor
{
    /// <summary>
    /// Features that are switched on or off in this build.
    /// </summary>
    public class AdvancedFeatures
    {
        public const bool EnableSectionWidth = false;
        public const bool EnableVehicleAnimationStates = false;
        public const bool EnableTexturedSurfaces = false;
        public const bool EnableM4DImport = false;
        public const bool EnableDCADImport = true;
        public const bool EnableTestMode = true;

        public AdvancedFeatures()
        {
        }
    }
}
