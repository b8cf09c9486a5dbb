/*
 * Shows a small search box whose Find button parses the typed text as a Guid and asks the GUI
 * given to Init to find that element. A message is shown if the text is not an ID or no element is
 * found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    /// <summary>
    /// Finds an element of the drawing by its ID, selects it and brings it into view.
    /// </summary>
    public class SelectControl : UserControl
    {
        /// <summary>
        /// Set only by Init, so Init must run before Find is clicked.
        /// </summary>
        private DeveloperGUI modelControl;
        private TextBox textBoxID;
        private Button buttonFind;

        public SelectControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxID = new TextBox();
            this.buttonFind = new Button();
            this.SuspendLayout();
            // 
            // textBoxID
            // 
            this.textBoxID.Location = new Point(8, 8);
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.Size = new Size(264, 20);
            this.textBoxID.TabIndex = 0;
            // 
            // buttonFind
            // 
            this.buttonFind.Location = new Point(280, 6);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new Size(75, 23);
            this.buttonFind.TabIndex = 1;
            this.buttonFind.Text = "Find";
            this.buttonFind.Click += new EventHandler(this.ButtonFind_Click);
            // 
            // SelectControl
            // 
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.buttonFind);
            this.Name = "SelectControl";
            this.Size = new Size(364, 36);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens the search window over the given GUI.
        /// </summary>
        public void Init(DeveloperGUI modelControl)
        {
            this.modelControl = modelControl;
            // Making Find the accept button lets Enter run the search.
            modelControl.CreateSubForm(this, "Find element", false, false).AcceptButton = buttonFind;
        }

        private void ButtonFind_Click(object sender, EventArgs e)
        {
            Guid id;
            // Surrounding spaces are trimmed before parsing, but the message shows the text as
            // typed.
            if (!Guid.TryParse(textBoxID.Text.Trim(), out id))
                DeveloperGUI.ShowMessage("Not an ID: " + textBoxID.Text);
            else if (modelControl.FindID(id, true) == null)
                DeveloperGUI.ShowMessage("No element with ID " + id);
        }
    }
}
