/*
 * A fixed-size modal About dialog that shows the product name, the running assembly's version and
 * a one-line description, with an OK button. It is closed by clicking OK or pressing Enter.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SyvoLiaPlayer
{
    /// <summary>
    /// Shows the product's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = "About SyvoLia Player";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 120);

            Label label = new Label();
            // The version is read from the executing assembly at run time, so it follows the
            // build's assembly version.
            label.Text = "SyvoLia Player\nVersion " + Assembly.GetExecutingAssembly().GetName().Version +
                "\n\nReplays recorded mining simulations.";
            label.SetBounds(12, 12, 296, 64);

            Button ok = new Button();
            ok.Text = "OK";
            // Setting DialogResult on the button closes the form when it is shown with ShowDialog.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(233, 85, 75, 23);

            Controls.Add(label);
            Controls.Add(ok);
            // AcceptButton lets Enter press OK.
            AcceptButton = ok;
        }
    }
}
