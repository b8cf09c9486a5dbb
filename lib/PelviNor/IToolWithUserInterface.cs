/*
 * Tool contract: a settable host, plus Apply, which returns a flag and error text.
 */
using C1.Win.C1Ribbon;
using SyvoLia.Baseclasses;
using System.Windows.Forms;

namespace PelviNor
{
    public interface IToolWithUserInterface
    {
        IToolWithUserInterfaceHost ToolHost { get; set; }
        bool Apply(out string error);
    }
}
