/*
 * Combines several settings pages into one panel. A tree on the left lists each page added with
 * AddControl, and selecting a node shows that page in the right-hand panel. OK or Cancel passes
 * Accept or Cancel to every page in the order they were added, then closes the panel. Init must
 * run before any other member, because it creates the page list. Background colour and corner
 * style are read from the first page that supports dual backgrounds and written to all such pages.
 */
namespace Extensions
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Animation;
	using ExtendedPanel;
	using PelviNor;

	public class SettingsMultiControl : SettingsControl, DualBackgroundControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Pages in the order they were added; an index into this list is what SelectControl(int)
		/// takes.
		/// </summary>
		private List<SettingsControl> settingControls;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelSettings;
		private System.Windows.Forms.TreeView treeViewSelector;
		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonCancel;
		private DevManager viewManager;

		public SettingsMultiControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			// A second Init starts a new, empty list, but tree nodes added earlier stay in the
			// tree.
			settingControls = new List<SettingsControl>();
			viewManager = manager;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonAccept = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.treeViewSelector = new System.Windows.Forms.TreeView();
			this.panelSettings = new System.Windows.Forms.Panel();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();

			// panelBottom
			this.panelBottom.Controls.Add(this.buttonAccept);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 312);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(416, 40);
			this.panelBottom.TabIndex = 0;

			// buttonAccept
			this.buttonAccept.Location = new System.Drawing.Point(248, 8);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 1;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);

			// buttonCancel
			this.buttonCancel.Location = new System.Drawing.Point(328, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

			// treeViewSelector
			this.treeViewSelector.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewSelector.Location = new System.Drawing.Point(0, 0);
			this.treeViewSelector.Name = "treeViewSelector";
			this.treeViewSelector.Size = new System.Drawing.Size(120, 312);
			this.treeViewSelector.TabIndex = 4;
			this.treeViewSelector.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSelector_AfterSelect);

			// panelSettings
			this.panelSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSettings.Location = new System.Drawing.Point(120, 0);
			this.panelSettings.Name = "panelSettings";
			this.panelSettings.Size = new System.Drawing.Size(296, 312);
			this.panelSettings.TabIndex = 5;

			// SettingsMultiControl
			this.Controls.Add(this.panelSettings);
			this.Controls.Add(this.treeViewSelector);
			this.Controls.Add(this.panelBottom);
			this.Name = "SettingsMultiControl";
			this.Size = new System.Drawing.Size(416, 352);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region SettingsControl Members

		public override void Accept()
		{
			for (int i = 0, n = settingControls.Count; i < n; i++) {
				settingControls[i].Accept();
			}
			// Camera settings are saved once, after every page has accepted, through the manager
			// given to Init.
			if (viewManager != null) {
				viewManager.SaveCameraSettings();
			}
		}

		public override void Cancel()
		{
			for (int i = 0, n = settingControls.Count; i < n; i++) {
				settingControls[i].Cancel();
			}
		}

		#endregion

		#region Methods
		public void AddControl(SettingsControl panel)
		{
			settingControls.Add(panel);
			// The node's Tag holds the page itself, which SelectControl(TreeNode) casts back to a
			// Control.
			TreeNode node = new TreeNode(panel.GetText());
			node.Tag = panel;
			treeViewSelector.Nodes.Add(node);
		}

		/// <summary>
		/// Index 0 is the first page added; an index outside the list makes List throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void SelectControl(int selected)
		{
			// Clearing first keeps exactly one page visible; Clear only removes the page, so its
			// edited values stay until Accept or Cancel.
			panelSettings.Controls.Clear();
			panelSettings.Controls.Add(settingControls[selected]);
		}
		public void SelectControl(TreeNode selected)
		{
			panelSettings.Controls.Clear();
			panelSettings.Controls.Add((Control)selected.Tag);
		}

		#endregion

		#region DualBackgroundControl Members

		public Color PanelBackColor
		{
			get
			{
				// The first page that supports dual backgrounds decides; with none, the panel's
				// own BackColor is returned.
				for (int i = 0, n = settingControls.Count; i < n; i++) {
					object o = settingControls[i];
					if (o is DualBackgroundControl) {
						return ((DualBackgroundControl)o).PanelBackColor;
					}
				}
				return BackColor;
			}
			set
			{
				// Pages without dual-background support are skipped; if there are none, the value
				// is dropped.
				for (int i = 0, n = settingControls.Count; i < n; i++) {
					object o = settingControls[i];
					if (o is DualBackgroundControl) {
						((DualBackgroundControl)o).PanelBackColor = value;
					}
				}
			}
		}

		public CornerStyle PanelCornerStyle
		{
			get
			{
				for (int i = 0, n = settingControls.Count; i < n; i++) {
					object o = settingControls[i];
					if (o is DualBackgroundControl) {
						return ((DualBackgroundControl)o).PanelCornerStyle;
					}
				}
				// Traditional is the fallback when no page supports dual backgrounds.
				return CornerStyle.Traditional;
			}
			set
			{
				for (int i = 0, n = settingControls.Count; i < n; i++) {
					object o = settingControls[i];
					if (o is DualBackgroundControl) {
						((DualBackgroundControl)o).PanelCornerStyle = value;
					}
				}
			}
		}

		#endregion

		private void treeViewSelector_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SelectControl(e.Node);
		}
		private void buttonAccept_Click(object sender, System.EventArgs e)
		{
			// Pages commit their values before the panel closes.
			Accept();
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Cancel();
			Close();
		}
	}
}
