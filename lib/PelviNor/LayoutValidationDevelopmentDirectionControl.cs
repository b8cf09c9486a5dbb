/*
 * Sets the development direction of every development segment in the host layout and shows the
 * result in two lists. Pressing Start runs DrawingModelValidationTool.SetDevelopmentDirectionAutomatically on a worker
 * thread. That method first handles segments that end at a dead-end vertex. It then walks the
 * graph breadth-first from the reachable headings, flipping segments that point against the walk,
 * and returns the reversed segments together with those it never reached. The click handler lists
 * the reversed segments and has the host handler group the unreached ones into fragments.
 * Selecting an item pushes it to the layout selection, and a right-click menu can zoom to it or
 * hide everything else.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1Command;

namespace PelviNor
{
    /// <summary>
    /// ToolHost must be assigned before Start is pressed, because the run reads the layout, the
    /// graph and the command handler from it.
    /// </summary>
    public class LayoutValidationDevelopmentDirectionControl : UserControl, IToolWithUserInterface
    {
        /// <summary>
        /// Item and list under the last right-click, recorded by both MouseUp handlers before the
        /// shared context menu opens; the item is null when the click hit no item.
        /// </summary>
        private System.Windows.Forms.ListViewItem rightClickItem;
        private System.Windows.Forms.ListView rightClickControl;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelFragments;
        private System.Windows.Forms.Label labelFragmentsNotChecked;
        private System.Windows.Forms.ListView listViewFragmentsNotCheckedDirectionControl;
        private System.Windows.Forms.Panel panelChangedDirections;
        private System.Windows.Forms.Label labelSegmentsWithChangedDirectionTitle;
        private System.Windows.Forms.ListView listViewChangedDirections;
        private System.Windows.Forms.Panel panelDevelopmentDirectionControls;
        private SyvoLia.Graphics.Base.ProgressControl2 progressControl21;
        private System.Windows.Forms.Label labelDevelopmentDirectionInfo;
        private C1.Win.C1Input.C1Button buttonStartSetDevelopmentDirection;

        public LayoutValidationDevelopmentDirectionControl()
        {
            InitializeComponent();
        }
        #region IToolWithUserInterface Members

        /// <summary>
        /// Directions are written to the layout during the run itself, so Apply has nothing left to
        /// do and always reports success.
        /// </summary>
        public bool Apply(out string error)
        {
            error = null;
            return true;
        }

        /// <summary>
        /// The tool has a single step, matching LastStep returning true.
        /// </summary>
        public void NextStep()
        {
            throw new System.Exception("Invalid operation. No more steps exist for the control!");
        }
        #endregion

        /// <summary>
        /// Collects the Tag of each selected item in the fragments list only, and returns null
        /// rather than an empty list when nothing is selected. With MultiSelect off, the result
        /// holds at most one fragment.
        /// </summary>
        private System.Collections.Generic.List<SyvoLia.Baseclasses.SectionData> GetSelectedFragments()
        {
            ListView control = this.listViewFragmentsNotCheckedDirectionControl;
            if (control.SelectedIndices.Count > 0)
            {
                var fragments = new System.Collections.Generic.List<SyvoLia.Baseclasses.SectionData>();
                for (int i = 0; i < control.SelectedItems.Count; i++)
                {
                    fragments.Add((SyvoLia.Baseclasses.SectionData)control.SelectedItems[i].Tag);
                }
                return fragments;
            }
            return null;
        }

        public bool LastStep
        {
            get { return true; }
        }

        public IToolWithUserInterfaceHost ToolHost
        {
            get;
            set;
        }

        public SceneGraph Layout { get; set; }

        #region event handlers

        /// <summary>
        /// The direction setting runs on a thread-pool thread and is passed the progress control.
        /// After the await, execution returns to the UI thread, where the lists are filled.
        /// </summary>
        async private void buttonStartSetDevelopmentDirections_Click(object sender, EventArgs e)
        {
            string error = null;
            progressControl21.Visible = true;

            System.Collections.Generic.Dictionary<System.Guid, SectionData> segmentsNotChecked = null;
            // The out values are written into the captured locals and are read only after the
            // await completes.
            var tool = new DrawingModelValidationTool(ToolHost);
            var task = System.Threading.Tasks.Task.Run(()=> tool.SetDevelopmentDirectionAutomatically(progressControl21, out segmentsNotChecked, out error));
            await task;
            if (string.IsNullOrEmpty(error))
            {
                ListViewItem item = null;
                this.listViewChangedDirections.Items.Clear();
                this.listViewFragmentsNotCheckedDirectionControl.Items.Clear();
                var changedList = task.Result;
                if (changedList != null && changedList.Count > 0)
                {
                    this.labelSegmentsWithChangedDirectionTitle.Text = string.Format("Changed segments ({0})", changedList.Count);
                    foreach (var section in changedList)
                    {
                        item = new System.Windows.Forms.ListViewItem(section.Name);
                        item.Tag = section;
                        this.listViewChangedDirections.Items.Add(item);
                        // Items are added until the count exceeds 10, so at most 11 appear while
                        // the label shows the full count. For example, 25 changed segments give
                        // "Changed segments (25)" and 11 items.
                        if (this.listViewChangedDirections.Items.Count > 10)
                            break;
                    }
                }
                else
                    this.labelSegmentsWithChangedDirectionTitle.Text = "Changed segments (None)";

                if (segmentsNotChecked != null && segmentsNotChecked.Count > 0)
                {
                    // The host handler groups the unchecked segments into fragments. Each item
                    // shows its number and its length to two decimals, for example "Fragment
                    // 1:12.50m".
                    List<SectionData> sections = tool.CalcFragmentation(segmentsNotChecked.Select(o => o.Value).ToList());
                    this.labelFragmentsNotChecked.Text = string.Format("Fragments not checked ({0})", sections == null ? "none" : sections.Count.ToString());
                    if (sections != null)
                    {
                        for (int i = 0; i < sections.Count; i++)
                        {
                            item = new System.Windows.Forms.ListViewItem(string.Format("Fragment {0}:{1:N2}{2}", i + 1, sections[i].Length, "m"));
                            item.Tag = sections[i];
                            this.listViewFragmentsNotCheckedDirectionControl.Items.Add(item);
                        }
                    }
                }
                else
                    this.labelFragmentsNotChecked.Text = "Fragments not checked (none)";
            }
            else
            {
                MessageBox.Show(error, "Development wizard error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Acts on right-click only: it hit-tests the cursor, records the item and the list, and
        /// opens the shared menu only over an item.
        /// </summary>
        private void listViewChangedDirections_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var control = (System.Windows.Forms.ListView)sender;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                System.Drawing.Point location = control.PointToClient(System.Windows.Forms.Control.MousePosition);
                System.Windows.Forms.ListViewItem item = control.GetItemAt(location.X, location.Y);
                rightClickItem = item;
                rightClickControl = control;
                if (item != null)
                {
                    this.c1ContextMenu1.ShowContextMenu(control, location);
                }
            }
        }
		
		/// <summary>
		/// Same behaviour as the changed-segments handler, applied to the fragments list.
		/// </summary>
		private void listViewFragmentsNotCheckedDirectionControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.ListView control = (System.Windows.Forms.ListView)sender;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                System.Drawing.Point location = control.PointToClient(System.Windows.Forms.Control.MousePosition);
                System.Windows.Forms.ListViewItem item = control.GetItemAt(location.X, location.Y);
                rightClickItem = item;
                rightClickControl = control;
                if (item != null)
                {
                    this.c1ContextMenu1.ShowContextMenu(control, location);
                }
            }
        }

        /// <summary>
        /// A selection enables Zoom to, passes the fragment to the handler as the layout selection
        /// and repaints. A deselection changes nothing.
        /// </summary>
        private void listViewFragmentsNotCheckedDirectionControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var control = (System.Windows.Forms.ListView)sender;
            if (control.SelectedIndices.Count > 0)
            {
                var selectedFragments = new System.Collections.Generic.List<SectionData>();
                for (int i = 0; i < control.SelectedItems.Count; i++)
                {
                    selectedFragments.Add((SectionData)control.SelectedItems[i].Tag);
                }
                this.c1CommandZoomToFragment.Enabled = true;
                this.ToolHost.Handler.SelectFragments(selectedFragments);
                this.ToolHost.LayoutControl.RepaintAll();
            }
        }

        /// <summary>
        /// Same as the fragments handler, except that the layout is not repainted here.
        /// </summary>
        private void listViewChangedDirections_SelectedIndexChanged(object sender, EventArgs e)
        {
            var control = (System.Windows.Forms.ListView)sender;
            if (control.SelectedIndices.Count > 0)
            {
                var selectedFragments = new System.Collections.Generic.List<SectionData>();
                for (int i = 0; i < control.SelectedItems.Count; i++)
                {
                    selectedFragments.Add((SectionData)control.SelectedItems[i].Tag);
                }
                this.c1CommandZoomToFragment.Enabled = true;
                this.ToolHost.Handler.SelectFragments(selectedFragments);
            }
        }

        /// <summary>
        /// Uses the item under the right-click that opened the menu, then repaints after
        /// hiding.
        /// </summary>
        private void c1CommandHideAllExceptThisAndAdjacent_Click(object sender, ClickEventArgs e)
        {
            var list = rightClickItem != null ? new List<SectionData> { (SectionData)rightClickItem.Tag } : this.GetSelectedFragments();
            this.ToolHost.Handler.HideAllExceptSelected(list.Cast<Section>().ToList<Section>(), CommandHandler.SectionListContentTypeEnum.ConstructedSections, true);
            this.ToolHost.LayoutControl.RepaintAll();
        }

          /// <summary>
          /// Zooms to whatever the handler last selected through the SelectedIndexChanged handlers.
          /// </summary>
          private void c1CommandZoomToFragment_Click(object sender, ClickEventArgs e)
        {
            this.ToolHost.ZoomToSelection();
        }
        #endregion event handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a top panel holding the info text, the Start button and the hidden progress bar.
        /// Below it are two equal rows for the changed-segments list and the fragments list, and
        /// both lists use single selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelFragments = new System.Windows.Forms.Panel();
            this.labelFragmentsNotChecked = new System.Windows.Forms.Label();
            this.listViewFragmentsNotCheckedDirectionControl = new System.Windows.Forms.ListView();
            this.panelChangedDirections = new System.Windows.Forms.Panel();
            this.labelSegmentsWithChangedDirectionTitle = new System.Windows.Forms.Label();
            this.listViewChangedDirections = new System.Windows.Forms.ListView();
            this.panelDevelopmentDirectionControls = new System.Windows.Forms.Panel();
            this.progressControl21 = new SyvoLia.Graphics.Base.ProgressControl2();
            this.labelDevelopmentDirectionInfo = new System.Windows.Forms.Label();
            this.buttonStartSetDevelopmentDirection = new C1.Win.C1Input.C1Button();
            this.c1ContextMenu1 = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkZoomToFragment = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandZoomToFragment = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkHideAllExceptThisAndAdjacent = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandHideAllExceptThisAndAdjacent = new C1.Win.C1Command.C1Command();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelFragments.SuspendLayout();
            this.panelChangedDirections.SuspendLayout();
            this.panelDevelopmentDirectionControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonStartSetDevelopmentDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelFragments, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelChangedDirections, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 53);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(485, 492);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // panelFragments
            // 
            this.panelFragments.Controls.Add(this.labelFragmentsNotChecked);
            this.panelFragments.Controls.Add(this.listViewFragmentsNotCheckedDirectionControl);
            this.panelFragments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFragments.Location = new System.Drawing.Point(3, 249);
            this.panelFragments.Name = "panelFragments";
            this.panelFragments.Size = new System.Drawing.Size(479, 240);
            this.panelFragments.TabIndex = 2;
            // 
            // labelFragmentsNotChecked
            // 
            this.labelFragmentsNotChecked.AutoSize = true;
            this.labelFragmentsNotChecked.Location = new System.Drawing.Point(4, 10);
            this.labelFragmentsNotChecked.Name = "labelFragmentsNotChecked";
            this.labelFragmentsNotChecked.Size = new System.Drawing.Size(119, 13);
            this.labelFragmentsNotChecked.TabIndex = 3;
            this.labelFragmentsNotChecked.Text = "Fragments not checked";
            // 
            // listViewFragmentsNotCheckedDirectionControl
            // 
            this.listViewFragmentsNotCheckedDirectionControl.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.listViewFragmentsNotCheckedDirectionControl.HideSelection = false;
            this.listViewFragmentsNotCheckedDirectionControl.Location = new System.Drawing.Point(4, 28);
            this.listViewFragmentsNotCheckedDirectionControl.MultiSelect = false;
            this.listViewFragmentsNotCheckedDirectionControl.Name = "listViewFragmentsNotCheckedDirectionControl";
            this.listViewFragmentsNotCheckedDirectionControl.Size = new System.Drawing.Size(472, 186);
            this.listViewFragmentsNotCheckedDirectionControl.TabIndex = 1;
            this.listViewFragmentsNotCheckedDirectionControl.UseCompatibleStateImageBehavior = false;
            this.listViewFragmentsNotCheckedDirectionControl.View = System.Windows.Forms.View.List;
            this.listViewFragmentsNotCheckedDirectionControl.SelectedIndexChanged += new System.EventHandler(this.listViewFragmentsNotCheckedDirectionControl_SelectedIndexChanged);
            this.listViewFragmentsNotCheckedDirectionControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewFragmentsNotCheckedDirectionControl_MouseUp);
            // 
            // panelChangedDirections
            // 
            this.panelChangedDirections.Controls.Add(this.labelSegmentsWithChangedDirectionTitle);
            this.panelChangedDirections.Controls.Add(this.listViewChangedDirections);
            this.panelChangedDirections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChangedDirections.Location = new System.Drawing.Point(3, 3);
            this.panelChangedDirections.Name = "panelChangedDirections";
            this.panelChangedDirections.Size = new System.Drawing.Size(479, 240);
            this.panelChangedDirections.TabIndex = 1;
            // 
            // labelSegmentsWithChangedDirectionTitle
            // 
            this.labelSegmentsWithChangedDirectionTitle.AutoSize = true;
            this.labelSegmentsWithChangedDirectionTitle.Location = new System.Drawing.Point(4, 10);
            this.labelSegmentsWithChangedDirectionTitle.Name = "labelSegmentsWithChangedDirectionTitle";
            this.labelSegmentsWithChangedDirectionTitle.Size = new System.Drawing.Size(98, 13);
            this.labelSegmentsWithChangedDirectionTitle.TabIndex = 3;
            this.labelSegmentsWithChangedDirectionTitle.Text = "Changed segments";
            // 
            // listViewChangedDirections
            // 
            this.listViewChangedDirections.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.listViewChangedDirections.HideSelection = false;
            this.listViewChangedDirections.Location = new System.Drawing.Point(4, 28);
            this.listViewChangedDirections.MultiSelect = false;
            this.listViewChangedDirections.Name = "listViewChangedDirections";
            this.listViewChangedDirections.Size = new System.Drawing.Size(472, 186);
            this.listViewChangedDirections.TabIndex = 1;
            this.listViewChangedDirections.UseCompatibleStateImageBehavior = false;
            this.listViewChangedDirections.View = System.Windows.Forms.View.List;
            this.listViewChangedDirections.SelectedIndexChanged += new System.EventHandler(this.listViewChangedDirections_SelectedIndexChanged);
            this.listViewChangedDirections.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewChangedDirections_MouseUp);
            // 
            // panelDevelopmentDirectionControls
            // 
            this.panelDevelopmentDirectionControls.Controls.Add(this.progressControl21);
            this.panelDevelopmentDirectionControls.Controls.Add(this.labelDevelopmentDirectionInfo);
            this.panelDevelopmentDirectionControls.Controls.Add(this.buttonStartSetDevelopmentDirection);
            this.panelDevelopmentDirectionControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDevelopmentDirectionControls.Location = new System.Drawing.Point(0, 0);
            this.panelDevelopmentDirectionControls.Name = "panelDevelopmentDirectionControls";
            this.panelDevelopmentDirectionControls.Size = new System.Drawing.Size(485, 53);
            this.panelDevelopmentDirectionControls.TabIndex = 4;
            // 
            // progressControl21
            // 
            this.progressControl21.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.progressControl21.Location = new System.Drawing.Point(360, 22);
            this.progressControl21.Maximum = 100;
            this.progressControl21.Name = "progressControl21";
            this.progressControl21.Size = new System.Drawing.Size(119, 13);
            this.progressControl21.TabIndex = 4;
            this.progressControl21.Title = "";
            this.progressControl21.Visible = false;
            // 
            // labelDevelopmentDirectionInfo
            // 
            this.labelDevelopmentDirectionInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDevelopmentDirectionInfo.Location = new System.Drawing.Point(0, 0);
            this.labelDevelopmentDirectionInfo.Name = "labelDevelopmentDirectionInfo";
            this.labelDevelopmentDirectionInfo.Size = new System.Drawing.Size(263, 53);
            this.labelDevelopmentDirectionInfo.TabIndex = 2;
            this.labelDevelopmentDirectionInfo.Text = "Press start to perform an automatic development direction setting process, which " +
    "starts at all reachable headings and checks the whole layout. ";
            // 
            // buttonStartSetDevelopmentDirection
            // 
            this.buttonStartSetDevelopmentDirection.Location = new System.Drawing.Point(279, 12);
            this.buttonStartSetDevelopmentDirection.Name = "buttonStartSetDevelopmentDirection";
            this.buttonStartSetDevelopmentDirection.Size = new System.Drawing.Size(75, 23);
            this.buttonStartSetDevelopmentDirection.TabIndex = 1;
            this.buttonStartSetDevelopmentDirection.Text = "Start";
            this.buttonStartSetDevelopmentDirection.UseVisualStyleBackColor = true;
            this.buttonStartSetDevelopmentDirection.Click += new System.EventHandler(this.buttonStartSetDevelopmentDirections_Click);
            // 
            // c1ContextMenu1
            // 
            this.c1ContextMenu1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkZoomToFragment,
            this.c1CommandLinkHideAllExceptThisAndAdjacent});
            this.c1ContextMenu1.Name = "c1ContextMenu1";
            this.c1ContextMenu1.ShortcutText = "";
            // 
            // c1CommandLinkZoomToFragment
            // 
            this.c1CommandLinkZoomToFragment.Command = this.c1CommandZoomToFragment;
            // 
            // c1CommandZoomToFragment
            // 
            this.c1CommandZoomToFragment.Name = "c1CommandZoomToFragment";
            this.c1CommandZoomToFragment.ShortcutText = "";
            this.c1CommandZoomToFragment.Text = "Zoom to";
            this.c1CommandZoomToFragment.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandZoomToFragment_Click);
            // 
            // c1CommandLinkHideAllExceptThisAndAdjacent
            // 
            this.c1CommandLinkHideAllExceptThisAndAdjacent.Command = this.c1CommandHideAllExceptThisAndAdjacent;
            this.c1CommandLinkHideAllExceptThisAndAdjacent.SortOrder = 1;
            // 
            // c1CommandHideAllExceptThisAndAdjacent
            // 
            this.c1CommandHideAllExceptThisAndAdjacent.Name = "c1CommandHideAllExceptThisAndAdjacent";
            this.c1CommandHideAllExceptThisAndAdjacent.ShortcutText = "";
            this.c1CommandHideAllExceptThisAndAdjacent.Text = "Hide all except this and adjacent segments";
            this.c1CommandHideAllExceptThisAndAdjacent.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandHideAllExceptThisAndAdjacent_Click);
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenu1);
            this.c1CommandHolder1.Commands.Add(this.c1CommandZoomToFragment);
            this.c1CommandHolder1.Commands.Add(this.c1CommandHideAllExceptThisAndAdjacent);
            this.c1CommandHolder1.Owner = this;
            // 
            // LayoutValidationDevelopmentDirectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelDevelopmentDirectionControls);
            this.Name = "LayoutValidationDevelopmentDirectionControl";
            this.Size = new System.Drawing.Size(485, 545);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelFragments.ResumeLayout(false);
            this.panelFragments.PerformLayout();
            this.panelChangedDirections.ResumeLayout(false);
            this.panelChangedDirections.PerformLayout();
            this.panelDevelopmentDirectionControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonStartSetDevelopmentDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The Zoom to and Hide all except commands are held by c1CommandHolder1 and shared through
        /// one context menu by both lists.
        /// </summary>
        private C1CommandLink c1CommandLinkZoomToFragment;
        private C1CommandHolder c1CommandHolder1;
        private C1Command c1CommandZoomToFragment;
        private C1ContextMenu c1ContextMenu1;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkHideAllExceptThisAndAdjacent;
        private C1.Win.C1Command.C1Command c1CommandHideAllExceptThisAndAdjacent;
    }
}
