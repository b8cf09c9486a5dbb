/*
 * What a tool's host offers: a command handler, a settable scene graph, a layout control, and
 * showing or zooming to the selection.
 */
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public interface IToolWithUserInterfaceHost
    {
        CommandHandler Handler { get; }
        SceneGraph Layout { get; set; }
        DeveloperGUI LayoutControl { get; }
        void ShowSelection();
        void ZoomToSelection();
    }
}
