using SyvoLia.Baseclasses;
using System.Collections.Generic;

namespace Extensions
{
    /// <summary>
    /// Interface zur Kommunikation mit dem Manager
    /// </summary>
    /// <remarks>
    /// Das Interface muss einmal von SimLink umgesetzt werden.
    /// </remarks>
    public interface EngineManager
    {
        void SetGraph(SceneGraph graph, bool doValidation = true);
        void AddLocationDefinitions(List<MovingObject> stations);
        /// <summary>
        /// Add object from a file path and assign it a description/name
        /// </summary>
        /// <param name="path"></param>
        /// <param name="desc"></param>
        void AddObject(string path, string desc);
        void SetSection(Section section);
        void SetDisplayMode(DeveloperGUI.DisplayLayoutMode mode);
    }
}
