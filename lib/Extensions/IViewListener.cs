using PelviNor;
using System.Windows.Forms;

namespace Extensions
{
    /// <summary>
    /// Vom View zu höher
    /// </summary>
    public interface IViewListener
    {
        void Repaint();
        void Repaint(ViewPanel panel);
        void RepaintAll();
        void Close();
        void Exit();
        /// <summary>
        /// Gibt den aktuell verwendeten Ansichtsmodus an
        /// </summary>
        /// <returns>Ansichtsmodus</returns>
        DeveloperGUI.DisplayLayoutMode GetDisplayMode();
        /// <summary>
        /// Setzt den Ansichtsmodus
        /// </summary>
        /// <param name="mode">Modus</param>
        void SetDisplayMode(DeveloperGUI.DisplayLayoutMode mode);
        /// <summary>
        /// Setzt den Ansichtsmodus
        /// </summary>
        /// <param name="option">Ansicht</param>
        /// <param name="owner">Form, die Parent sein soll</param>
        /// <remarks>
        /// Gedacht für externe Aufrufe
        /// </remarks>
        void SetDisplayMode(DevManager.Display option, Form owner = null);
        void ShowPopupMenu(ViewPanel panel, System.Drawing.Point mousePos, int nType);
        void ShowCommand(CommandsAndStates command);
        string RegistryRoot { get; set; }
        void SetRegistryValue(Microsoft.Win32.RegistryKey registryKey, string keyName, object keyValue);
    }
}
