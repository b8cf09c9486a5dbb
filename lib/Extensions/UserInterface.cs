using System.Windows.Forms;

namespace Extensions
{
    /// <summary>
    /// Schnittstelle zu den verwendeten UI-Elementen
    /// </summary>
    /// <remarks>
    /// Hier könnte immer noch C1WizardPage drinstecken.
    /// Es würde mich aber nicht wundern, wenn bei einem
    /// Versionswechsel C1-Sachen rausfliegen. Daher
    /// Interfaces möglichst generell halten.
    /// </remarks>
    public interface UserInterface
    {
        DevManager GetManager();
        void SetDisplayMode(DeveloperGUI.DisplayLayoutMode mode);
        void SetDisplayMode(DevManager.Display option);
        Panel GetViewArea();
        Panel GetObjectArea();
        Panel GetCommandArea();
        void SetViewPanels(PelviNor.ViewPanel[] panels);
        void Repaint();
        void TriggerEvent(PelviNor.CommandsAndStates command);
    }
}
