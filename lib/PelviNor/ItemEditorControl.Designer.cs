using System.Drawing;
using System.Windows.Forms;

namespace PelviNor {
    partial class ItemEditorControl: UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.itemPropertyControl = new PelviNor.ItemPropertyControl();
			this.viewPanel = new PelviNor.ViewPanel();
			this.SuspendLayout();
			// 
			// itemPropertyControl
			// 
			this.itemPropertyControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
			this.itemPropertyControl.Location = new System.Drawing.Point(480, 0);
			this.itemPropertyControl.Name = "itemPropertyControl";
			this.itemPropertyControl.Size = new System.Drawing.Size(232, 480);
			this.itemPropertyControl.TabIndex = 0;
			// 
			// viewPanel
			// 
			this.viewPanel.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.viewPanel.DrawUsingSectionColour = true;
			this.viewPanel.Location = new System.Drawing.Point(0, 0);
			this.viewPanel.Name = "viewPanel";
			this.viewPanel.ShowSegmentStates = false;
			this.viewPanel.Size = new System.Drawing.Size(480, 480);
			this.viewPanel.TabIndex = 1;
			// 
			// ItemEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.viewPanel);
			this.Controls.Add(this.itemPropertyControl);
			this.MinimumSize = new System.Drawing.Size(712, 480);
			this.Name = "ItemEditorControl";
			this.Size = new System.Drawing.Size(712, 480);
			this.ResumeLayout(false);
		}
        #endregion

        private ItemPropertyControl itemPropertyControl;
        private ViewPanel viewPanel;
    }
}
