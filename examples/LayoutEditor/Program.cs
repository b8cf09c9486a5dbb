/*
 * Starts the layout editor: the DeveloperGUI in Designer mode in a host window of its own.
 */
using System;
using System.Windows.Forms;

namespace LayoutEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LayoutEditorForm());
        }
    }
}
