using System;
using System.Windows.Forms;

namespace SyvoLiaPlayer
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the SyvoLia Player.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
