namespace SimExtension
{
    /// <summary>
    /// The states that playing gives the parts of a section; a state's ID is the profile that
    /// draws that part.
    /// </summary>
    public static class State
    {
        /// <summary>
        /// The metered (developed) part of a section, drawn as a solid face.
        /// </summary>
        public const int Metered = (int)PelviNor.SectionProfileEnum.SolidFace;
    }
}
