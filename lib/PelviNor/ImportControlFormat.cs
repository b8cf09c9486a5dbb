namespace PelviNor
{
    public interface ImportControlFormat
    {
        /// <summary>
        /// Name des Formats
        /// </summary>
        string FormatName { get; }
        string Description { get; }
    }
}
