namespace PelviNor
{
	partial class LayoutValidationWizardControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutValidationWizardControl));
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.c1ContextMenuFragments = new C1.Win.C1Command.C1ContextMenu();
			this.c1CommandLinkZoomTo = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandZoomToFragment = new C1.Win.C1Command.C1Command();
			this.c1CommandRemove = new C1.Win.C1Command.C1Command();
			this.listViewKeyPoints = new System.Windows.Forms.ListView();
			this.listViewFragments = new System.Windows.Forms.ListView();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxSelection = new System.Windows.Forms.CheckBox();
			this.checkBoxConnectedPoints = new System.Windows.Forms.CheckBox();
			this.advancedWizard1 = new AdvancedWizardControl.Wizard.AdvancedWizard();
			this.advancedWizardPageDuplicatePoints = new AdvancedWizardControl.WizardPages.AdvancedWizardPage();
			this.panelDuplicatePoints = new System.Windows.Forms.Panel();
			this.extendedPanelFragments = new ExtendedPanel.ExtendedPanel();
			this.buttonZoomToFragment = new System.Windows.Forms.Button();
			this.labelFragmentCount = new System.Windows.Forms.Label();
			this.labelFragmentsTitle = new System.Windows.Forms.Label();
			this.extendedPanelKeyPoints = new ExtendedPanel.ExtendedPanel();
			this.buttonApplyPoints = new System.Windows.Forms.Button();
			this.checkBoxAllKeyPoints = new System.Windows.Forms.CheckBox();
			this.labelKeyPointsCount = new System.Windows.Forms.Label();
			this.labelKeyPointsTitle = new System.Windows.Forms.Label();
			this.extendedPanelVariables = new ExtendedPanel.ExtendedPanel();
			this.buttonCancelSearch = new System.Windows.Forms.Button();
			this.textBoxAttachValue = new C1.Win.C1Input.C1NumericEdit();
			this.labelAttachUnit = new System.Windows.Forms.Label();
			this.labelAttachText = new System.Windows.Forms.Label();
			this.buttonFindDuplicates = new System.Windows.Forms.Button();
			this.panelWarning = new System.Windows.Forms.Panel();
			this.labelWarningInfo = new System.Windows.Forms.Label();
			this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
			this.labelVariablesTitle = new System.Windows.Forms.Label();
			this.advancedWizardPageDevelopmentDirection = new AdvancedWizardControl.WizardPages.AdvancedWizardPage();
			this.panelDevelopmentDirection = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelFragmentsNotChecked = new System.Windows.Forms.Label();
			this.listViewFragmentsNotCheckedDirectionControl = new System.Windows.Forms.ListView();
			this.panelChangedDirections = new System.Windows.Forms.Panel();
			this.labelSegmentsWithChangedDirectionTitle = new System.Windows.Forms.Label();
			this.listViewChangedDirections = new System.Windows.Forms.ListView();
			this.panelDevelopmentDirectionControls = new System.Windows.Forms.Panel();
			this.progressControl21 = new SyvoLia.Graphics.Base.ProgressControl2();
			this.labelDevelopmentDirectionInfo = new System.Windows.Forms.Label();
			this.buttonStartSetDevelopmentDirection = new C1.Win.C1Input.C1Button();
			this.advancedWizardPageStart = new AdvancedWizardControl.WizardPages.AdvancedWizardPage();
			this.labelStart = new System.Windows.Forms.Label();
			this.buttonSetDevelopmentDirection = new System.Windows.Forms.Button();
			this.buttonPoints = new System.Windows.Forms.Button();
			this.c1CommandLinkRemove = new C1.Win.C1Command.C1CommandLink();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.advancedWizard1.SuspendLayout();
			this.advancedWizardPageDuplicatePoints.SuspendLayout();
			this.panelDuplicatePoints.SuspendLayout();
			this.extendedPanelFragments.SuspendLayout();
			this.extendedPanelKeyPoints.SuspendLayout();
			this.extendedPanelVariables.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAttachValue)).BeginInit();
			this.panelWarning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
			this.advancedWizardPageDevelopmentDirection.SuspendLayout();
			this.panelDevelopmentDirection.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelChangedDirections.SuspendLayout();
			this.panelDevelopmentDirectionControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonStartSetDevelopmentDirection)).BeginInit();
			this.advancedWizardPageStart.SuspendLayout();
			this.SuspendLayout();
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuFragments);
			this.c1CommandHolder1.Commands.Add(this.c1CommandZoomToFragment);
			this.c1CommandHolder1.Commands.Add(this.c1CommandRemove);
			this.c1CommandHolder1.Owner = this;
			// 
			// c1ContextMenuFragments
			// 
			this.c1ContextMenuFragments.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
			this.c1CommandLinkRemove,
			this.c1CommandLinkZoomTo});
			this.c1ContextMenuFragments.Name = "c1ContextMenuFragments";
			this.c1ContextMenuFragments.ShortcutText = "";
			// 
			// c1CommandLinkZoomTo
			// 
			this.c1CommandLinkZoomTo.Command = this.c1CommandZoomToFragment;
			this.c1CommandLinkZoomTo.SortOrder = 1;
			// 
			// c1CommandZoomToFragment
			// 
			this.c1CommandZoomToFragment.Name = "c1CommandZoomToFragment";
			this.c1CommandZoomToFragment.ShortcutText = "";
			this.c1CommandZoomToFragment.Text = "Zoom to";
			this.c1CommandZoomToFragment.Click += new C1.Win.C1Command.ClickEventHandler(this.C1CommandZoomToFragment_Click);
			// 
			// c1CommandRemove
			// 
			this.c1CommandRemove.Name = "c1CommandRemove";
			this.c1CommandRemove.ShortcutText = "";
			this.c1CommandRemove.Text = "Remove";
			this.c1CommandRemove.Click += new C1.Win.C1Command.ClickEventHandler(this.C1CommandRemove_Click);
			// 
			// listViewKeyPoints
			// 
			this.listViewKeyPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewKeyPoints.BackColor = System.Drawing.Color.White;
			this.listViewKeyPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1CommandHolder1.SetC1ContextMenu(this.listViewKeyPoints, this.c1ContextMenuFragments);
			this.listViewKeyPoints.CheckBoxes = true;
			this.listViewKeyPoints.HideSelection = false;
			this.listViewKeyPoints.Location = new System.Drawing.Point(12, 58);
			this.listViewKeyPoints.Name = "listViewKeyPoints";
			this.listViewKeyPoints.Size = new System.Drawing.Size(276, 115);
			this.listViewKeyPoints.TabIndex = 23;
			this.listViewKeyPoints.UseCompatibleStateImageBehavior = false;
			this.listViewKeyPoints.View = System.Windows.Forms.View.List;
			this.listViewKeyPoints.SelectedIndexChanged += new System.EventHandler(this.listViewKeyPoints_SelectedIndexChanged);
			// 
			// listViewFragments
			// 
			this.listViewFragments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewFragments.BackColor = System.Drawing.Color.White;
			this.listViewFragments.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1CommandHolder1.SetC1ContextMenu(this.listViewFragments, this.c1ContextMenuFragments);
			this.listViewFragments.HideSelection = false;
			this.listViewFragments.Location = new System.Drawing.Point(12, 39);
			this.listViewFragments.Name = "listViewFragments";
			this.listViewFragments.Size = new System.Drawing.Size(315, 136);
			this.listViewFragments.TabIndex = 23;
			this.listViewFragments.UseCompatibleStateImageBehavior = false;
			this.listViewFragments.View = System.Windows.Forms.View.List;
			this.listViewFragments.SelectedIndexChanged += new System.EventHandler(this.ListViewFragments_SelectedIndexChanged);
			// 
			// checkBoxSelection
			// 
			this.checkBoxSelection.AutoSize = true;
			this.checkBoxSelection.Location = new System.Drawing.Point(12, 76);
			this.checkBoxSelection.Margin = new System.Windows.Forms.Padding(2);
			this.checkBoxSelection.Name = "checkBoxSelection";
			this.checkBoxSelection.Size = new System.Drawing.Size(156, 17);
			this.checkBoxSelection.TabIndex = 34;
			this.checkBoxSelection.Text = "Search selected points only";
			this.toolTip1.SetToolTip(this.checkBoxSelection, "Search for duplicate points are limited to the current selection, either points or sections");
			this.checkBoxSelection.UseVisualStyleBackColor = true;
			// 
			// checkBoxConnectedPoints
			// 
			this.checkBoxConnectedPoints.AutoSize = true;
			this.checkBoxConnectedPoints.Location = new System.Drawing.Point(12, 58);
			this.checkBoxConnectedPoints.Margin = new System.Windows.Forms.Padding(2);
			this.checkBoxConnectedPoints.Name = "checkBoxConnectedPoints";
			this.checkBoxConnectedPoints.Size = new System.Drawing.Size(166, 17);
			this.checkBoxConnectedPoints.TabIndex = 33;
			this.checkBoxConnectedPoints.Text = "Include connected duplicates";
			this.toolTip1.SetToolTip(this.checkBoxConnectedPoints, "Search for duplicate points include points with a line between them");
			this.checkBoxConnectedPoints.UseVisualStyleBackColor = true;
			// 
			// advancedWizard1
			// 
			this.advancedWizard1.BackButtonEnabled = false;
			this.advancedWizard1.BackButtonText = "< Back";
			this.advancedWizard1.ButtonLayout = default(AdvancedWizardControl.Enums.ButtonLayoutKind);
			this.advancedWizard1.ButtonsVisible = true;
			this.advancedWizard1.CancelButtonText = "&Cancel";
			this.advancedWizard1.Controls.Add(this.advancedWizardPageStart);
			this.advancedWizard1.Controls.Add(this.advancedWizardPageDuplicatePoints);
			this.advancedWizard1.Controls.Add(this.advancedWizardPageDevelopmentDirection);
			this.advancedWizard1.CurrentPageIsFinishPage = false;
			this.advancedWizard1.FinishButton = true;
			this.advancedWizard1.FinishButtonEnabled = true;
			this.advancedWizard1.FinishButtonText = "&Finish";
			this.advancedWizard1.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.advancedWizard1.HelpButton = false;
			this.advancedWizard1.HelpButtonText = "&Help";
			this.advancedWizard1.Location = new System.Drawing.Point(3, 3);
			this.advancedWizard1.Name = "advancedWizard1";
			this.advancedWizard1.NextButtonEnabled = true;
			this.advancedWizard1.NextButtonText = "Next >";
			this.advancedWizard1.ProcessKeys = false;
			this.advancedWizard1.Size = new System.Drawing.Size(634, 416);
			this.advancedWizard1.TabIndex = 3;
			this.advancedWizard1.TouchScreen = false;
			this.advancedWizard1.WizardPages.Add(this.advancedWizardPageStart);
			this.advancedWizard1.WizardPages.Add(this.advancedWizardPageDuplicatePoints);
			this.advancedWizard1.WizardPages.Add(this.advancedWizardPageDevelopmentDirection);
			this.advancedWizard1.Cancel += new System.EventHandler(this.AdvancedWizard1_Cancel);
			this.advancedWizard1.Next += new System.EventHandler<AdvancedWizardControl.EventArguments.WizardEventArgs>(this.AdvancedWizard1_Next);
			this.advancedWizard1.Back += new System.EventHandler(this.AdvancedWizard1_Back);
			this.advancedWizard1.Finish += new System.EventHandler(this.AdvancedWizard1_Finish);
			this.advancedWizard1.PageChanged += new System.EventHandler<AdvancedWizardControl.EventArguments.WizardPageChangedEventArgs>(this.AdvancedWizard1_PageChanged);
			this.advancedWizard1.Load += new System.EventHandler(this.AdvancedWizard1_Load);
			// 
			// advancedWizardPageDuplicatePoints
			// 
			this.advancedWizardPageDuplicatePoints.Controls.Add(this.panelDuplicatePoints);
			this.advancedWizardPageDuplicatePoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedWizardPageDuplicatePoints.Header = true;
			this.advancedWizardPageDuplicatePoints.HeaderBackgroundColor = System.Drawing.Color.White;
			this.advancedWizardPageDuplicatePoints.HeaderFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.advancedWizardPageDuplicatePoints.HeaderImage = ((System.Drawing.Image)(resources.GetObject("advancedWizardPageDuplicatePoints.HeaderImage")));
			this.advancedWizardPageDuplicatePoints.HeaderImageVisible = true;
			this.advancedWizardPageDuplicatePoints.HeaderTitle = "Duplicate points";
			this.advancedWizardPageDuplicatePoints.Location = new System.Drawing.Point(0, 0);
			this.advancedWizardPageDuplicatePoints.Name = "advancedWizardPageDuplicatePoints";
			this.advancedWizardPageDuplicatePoints.PreviousPage = 0;
			this.advancedWizardPageDuplicatePoints.Size = new System.Drawing.Size(634, 376);
			this.advancedWizardPageDuplicatePoints.SubTitle = "Search and remove duplicate points";
			this.advancedWizardPageDuplicatePoints.SubTitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.advancedWizardPageDuplicatePoints.TabIndex = 2;
			// 
			// panelDuplicatePoints
			// 
			this.panelDuplicatePoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelDuplicatePoints.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelDuplicatePoints.Controls.Add(this.extendedPanelFragments);
			this.panelDuplicatePoints.Controls.Add(this.extendedPanelKeyPoints);
			this.panelDuplicatePoints.Controls.Add(this.extendedPanelVariables);
			this.panelDuplicatePoints.Location = new System.Drawing.Point(0, 70);
			this.panelDuplicatePoints.Name = "panelDuplicatePoints";
			this.panelDuplicatePoints.Size = new System.Drawing.Size(634, 306);
			this.panelDuplicatePoints.TabIndex = 1;
			// 
			// extendedPanelFragments
			// 
			this.extendedPanelFragments.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelFragments.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelFragments.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelFragments.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelFragments.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelFragments.Controls.Add(this.buttonZoomToFragment);
			this.extendedPanelFragments.Controls.Add(this.labelFragmentCount);
			this.extendedPanelFragments.Controls.Add(this.labelFragmentsTitle);
			this.extendedPanelFragments.Controls.Add(this.listViewFragments);
			this.extendedPanelFragments.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelFragments.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelFragments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedPanelFragments.Location = new System.Drawing.Point(297, 100);
			this.extendedPanelFragments.Name = "extendedPanelFragments";
			this.extendedPanelFragments.ShowCaption = false;
			this.extendedPanelFragments.Size = new System.Drawing.Size(335, 204);
			this.extendedPanelFragments.TabIndex = 29;
			// 
			// buttonZoomToFragment
			// 
			this.buttonZoomToFragment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonZoomToFragment.AutoSize = true;
			this.buttonZoomToFragment.Location = new System.Drawing.Point(195, 171);
			this.buttonZoomToFragment.Margin = new System.Windows.Forms.Padding(2);
			this.buttonZoomToFragment.Name = "buttonZoomToFragment";
			this.buttonZoomToFragment.Size = new System.Drawing.Size(140, 30);
			this.buttonZoomToFragment.TabIndex = 29;
			this.buttonZoomToFragment.Text = "Zoom to selection";
			this.buttonZoomToFragment.Click += new System.EventHandler(this.buttonZoomToFragment_Click);
			// 
			// labelFragmentCount
			// 
			this.labelFragmentCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelFragmentCount.Location = new System.Drawing.Point(234, 15);
			this.labelFragmentCount.Name = "labelFragmentCount";
			this.labelFragmentCount.Size = new System.Drawing.Size(98, 14);
			this.labelFragmentCount.TabIndex = 27;
			this.labelFragmentCount.Text = "labelCount";
			this.labelFragmentCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelFragmentsTitle
			// 
			this.labelFragmentsTitle.AutoSize = true;
			this.labelFragmentsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFragmentsTitle.Location = new System.Drawing.Point(12, 13);
			this.labelFragmentsTitle.Name = "labelFragmentsTitle";
			this.labelFragmentsTitle.Size = new System.Drawing.Size(75, 15);
			this.labelFragmentsTitle.TabIndex = 25;
			this.labelFragmentsTitle.Text = "Fragments";
			// 
			// extendedPanelKeyPoints
			// 
			this.extendedPanelKeyPoints.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelKeyPoints.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelKeyPoints.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelKeyPoints.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelKeyPoints.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelKeyPoints.Controls.Add(this.buttonApplyPoints);
			this.extendedPanelKeyPoints.Controls.Add(this.checkBoxAllKeyPoints);
			this.extendedPanelKeyPoints.Controls.Add(this.labelKeyPointsCount);
			this.extendedPanelKeyPoints.Controls.Add(this.listViewKeyPoints);
			this.extendedPanelKeyPoints.Controls.Add(this.labelKeyPointsTitle);
			this.extendedPanelKeyPoints.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelKeyPoints.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelKeyPoints.Dock = System.Windows.Forms.DockStyle.Left;
			this.extendedPanelKeyPoints.Location = new System.Drawing.Point(0, 100);
			this.extendedPanelKeyPoints.Name = "extendedPanelKeyPoints";
			this.extendedPanelKeyPoints.ShowCaption = false;
			this.extendedPanelKeyPoints.Size = new System.Drawing.Size(297, 204);
			this.extendedPanelKeyPoints.TabIndex = 28;
			// 
			// buttonApplyPoints
			// 
			this.buttonApplyPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonApplyPoints.AutoSize = true;
			this.buttonApplyPoints.Location = new System.Drawing.Point(156, 171);
			this.buttonApplyPoints.Margin = new System.Windows.Forms.Padding(2);
			this.buttonApplyPoints.Name = "buttonApplyPoints";
			this.buttonApplyPoints.Size = new System.Drawing.Size(139, 30);
			this.buttonApplyPoints.TabIndex = 28;
			this.buttonApplyPoints.Text = "Apply";
			this.buttonApplyPoints.Click += new System.EventHandler(this.buttonApplyPoints_Click);
			// 
			// checkBoxAllKeyPoints
			// 
			this.checkBoxAllKeyPoints.AutoSize = true;
			this.checkBoxAllKeyPoints.Enabled = false;
			this.checkBoxAllKeyPoints.Location = new System.Drawing.Point(12, 32);
			this.checkBoxAllKeyPoints.Margin = new System.Windows.Forms.Padding(2);
			this.checkBoxAllKeyPoints.Name = "checkBoxAllKeyPoints";
			this.checkBoxAllKeyPoints.Size = new System.Drawing.Size(69, 17);
			this.checkBoxAllKeyPoints.TabIndex = 26;
			this.checkBoxAllKeyPoints.Text = "Select all";
			this.checkBoxAllKeyPoints.UseVisualStyleBackColor = true;
			this.checkBoxAllKeyPoints.CheckedChanged += new System.EventHandler(this.checkBoxAllKeyPoints_CheckedChanged);
			// 
			// labelKeyPointsCount
			// 
			this.labelKeyPointsCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelKeyPointsCount.Location = new System.Drawing.Point(193, 15);
			this.labelKeyPointsCount.Name = "labelKeyPointsCount";
			this.labelKeyPointsCount.Size = new System.Drawing.Size(101, 14);
			this.labelKeyPointsCount.TabIndex = 24;
			this.labelKeyPointsCount.Text = "labelCount";
			this.labelKeyPointsCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelKeyPointsTitle
			// 
			this.labelKeyPointsTitle.AutoSize = true;
			this.labelKeyPointsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelKeyPointsTitle.Location = new System.Drawing.Point(12, 13);
			this.labelKeyPointsTitle.Name = "labelKeyPointsTitle";
			this.labelKeyPointsTitle.Size = new System.Drawing.Size(63, 15);
			this.labelKeyPointsTitle.TabIndex = 20;
			this.labelKeyPointsTitle.Text = "Distance";
			// 
			// extendedPanelVariables
			// 
			this.extendedPanelVariables.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelVariables.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelVariables.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelVariables.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelVariables.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelVariables.Controls.Add(this.checkBoxSelection);
			this.extendedPanelVariables.Controls.Add(this.checkBoxConnectedPoints);
			this.extendedPanelVariables.Controls.Add(this.buttonCancelSearch);
			this.extendedPanelVariables.Controls.Add(this.textBoxAttachValue);
			this.extendedPanelVariables.Controls.Add(this.labelAttachText);
			this.extendedPanelVariables.Controls.Add(this.labelAttachUnit);
			this.extendedPanelVariables.Controls.Add(this.buttonFindDuplicates);
			this.extendedPanelVariables.Controls.Add(this.panelWarning);
			this.extendedPanelVariables.Controls.Add(this.labelVariablesTitle);
			this.extendedPanelVariables.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelVariables.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelVariables.Dock = System.Windows.Forms.DockStyle.Top;
			this.extendedPanelVariables.Location = new System.Drawing.Point(0, 0);
			this.extendedPanelVariables.Name = "extendedPanelVariables";
			this.extendedPanelVariables.ShowCaption = false;
			this.extendedPanelVariables.Size = new System.Drawing.Size(632, 100);
			this.extendedPanelVariables.TabIndex = 27;
			// 
			// buttonCancelSearch
			// 
			this.buttonCancelSearch.AutoSize = true;
			this.buttonCancelSearch.Location = new System.Drawing.Point(251, 63);
			this.buttonCancelSearch.Margin = new System.Windows.Forms.Padding(2);
			this.buttonCancelSearch.Name = "buttonCancelSearch";
			this.buttonCancelSearch.Size = new System.Drawing.Size(128, 30);
			this.buttonCancelSearch.TabIndex = 32;
			this.buttonCancelSearch.Text = "Cancel search";
			this.buttonCancelSearch.Click += new System.EventHandler(this.ButtonCancelSearch_Click);
			// 
			// textBoxAttachValue
			// 
			this.textBoxAttachValue.ErrorInfo.CanLoseFocus = true;
			this.textBoxAttachValue.ImagePadding = new System.Windows.Forms.Padding(0);
			this.textBoxAttachValue.Label = this.labelAttachUnit;
			this.textBoxAttachValue.Location = new System.Drawing.Point(98, 37);
			this.textBoxAttachValue.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxAttachValue.Name = "textBoxAttachValue";
			this.textBoxAttachValue.Size = new System.Drawing.Size(70, 18);
			this.textBoxAttachValue.TabIndex = 29;
			this.textBoxAttachValue.Tag = null;
			this.textBoxAttachValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAttachValue.Value = new decimal(new int[] {
			10,
			0,
			0,
			-2147418112});
			this.textBoxAttachValue.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAttachValue.TextChanged += new System.EventHandler(this.TextBoxAttachValue_TextChanged);
			// 
			// labelAttachUnit
			// 
			this.labelAttachUnit.AutoSize = true;
			this.labelAttachUnit.Location = new System.Drawing.Point(172, 39);
			this.labelAttachUnit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelAttachUnit.Name = "labelAttachUnit";
			this.labelAttachUnit.Size = new System.Drawing.Size(33, 13);
			this.labelAttachUnit.TabIndex = 30;
			this.labelAttachUnit.Text = "meter";
			this.labelAttachUnit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// labelAttachText
			// 
			this.labelAttachText.AutoSize = true;
			this.labelAttachText.Location = new System.Drawing.Point(12, 39);
			this.labelAttachText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelAttachText.Name = "labelAttachText";
			this.labelAttachText.Size = new System.Drawing.Size(78, 13);
			this.labelAttachText.TabIndex = 31;
			this.labelAttachText.Text = "Search margin:";
			// 
			// buttonFindDuplicates
			// 
			this.buttonFindDuplicates.AutoSize = true;
			this.buttonFindDuplicates.Location = new System.Drawing.Point(251, 37);
			this.buttonFindDuplicates.Margin = new System.Windows.Forms.Padding(2);
			this.buttonFindDuplicates.Name = "buttonFindDuplicates";
			this.buttonFindDuplicates.Size = new System.Drawing.Size(128, 30);
			this.buttonFindDuplicates.TabIndex = 28;
			this.buttonFindDuplicates.Text = "Search";
			this.buttonFindDuplicates.Click += new System.EventHandler(this.ButtonFindDuplicates_Click);
			// 
			// panelWarning
			// 
			this.panelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panelWarning.Controls.Add(this.labelWarningInfo);
			this.panelWarning.Controls.Add(this.pictureBoxWarning);
			this.panelWarning.Location = new System.Drawing.Point(390, 6);
			this.panelWarning.Margin = new System.Windows.Forms.Padding(2);
			this.panelWarning.Name = "panelWarning";
			this.panelWarning.Size = new System.Drawing.Size(238, 87);
			this.panelWarning.TabIndex = 26;
			this.panelWarning.Visible = false;
			// 
			// labelWarningInfo
			// 
			this.labelWarningInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelWarningInfo.Location = new System.Drawing.Point(48, 6);
			this.labelWarningInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelWarningInfo.Name = "labelWarningInfo";
			this.labelWarningInfo.Size = new System.Drawing.Size(183, 73);
			this.labelWarningInfo.TabIndex = 25;
			this.labelWarningInfo.Text = "Some parts of the layout are hidden, which can affect the number of attach points and fragments shown.";
			this.labelWarningInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBoxWarning
			// 
			this.pictureBoxWarning.Image = global::SimLink.Properties.Resources.Warning;
			this.pictureBoxWarning.Location = new System.Drawing.Point(6, 6);
			this.pictureBoxWarning.Margin = new System.Windows.Forms.Padding(2);
			this.pictureBoxWarning.Name = "pictureBoxWarning";
			this.pictureBoxWarning.Size = new System.Drawing.Size(39, 41);
			this.pictureBoxWarning.TabIndex = 0;
			this.pictureBoxWarning.TabStop = false;
			// 
			// labelVariablesTitle
			// 
			this.labelVariablesTitle.AutoSize = true;
			this.labelVariablesTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVariablesTitle.Location = new System.Drawing.Point(12, 13);
			this.labelVariablesTitle.Name = "labelVariablesTitle";
			this.labelVariablesTitle.Size = new System.Drawing.Size(162, 15);
			this.labelVariablesTitle.TabIndex = 20;
			this.labelVariablesTitle.Text = "Fragmentation variables";
			// 
			// advancedWizardPageDevelopmentDirection
			// 
			this.advancedWizardPageDevelopmentDirection.Controls.Add(this.panelDevelopmentDirection);
			this.advancedWizardPageDevelopmentDirection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedWizardPageDevelopmentDirection.Header = true;
			this.advancedWizardPageDevelopmentDirection.HeaderBackgroundColor = System.Drawing.Color.White;
			this.advancedWizardPageDevelopmentDirection.HeaderFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.advancedWizardPageDevelopmentDirection.HeaderImage = ((System.Drawing.Image)(resources.GetObject("advancedWizardPageDevelopmentDirection.HeaderImage")));
			this.advancedWizardPageDevelopmentDirection.HeaderImageVisible = true;
			this.advancedWizardPageDevelopmentDirection.HeaderTitle = "Development direction wizard";
			this.advancedWizardPageDevelopmentDirection.Location = new System.Drawing.Point(0, 0);
			this.advancedWizardPageDevelopmentDirection.Name = "advancedWizardPageDevelopmentDirection";
			this.advancedWizardPageDevelopmentDirection.PreviousPage = 1;
			this.advancedWizardPageDevelopmentDirection.Size = new System.Drawing.Size(634, 376);
			this.advancedWizardPageDevelopmentDirection.SubTitle = "This wizard will set the developpment direction so all parts can be developed";
			this.advancedWizardPageDevelopmentDirection.SubTitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.advancedWizardPageDevelopmentDirection.TabIndex = 3;
			// 
			// panelDevelopmentDirection
			// 
			this.panelDevelopmentDirection.Controls.Add(this.tableLayoutPanel1);
			this.panelDevelopmentDirection.Controls.Add(this.panelDevelopmentDirectionControls);
			this.panelDevelopmentDirection.Location = new System.Drawing.Point(0, 70);
			this.panelDevelopmentDirection.Name = "panelDevelopmentDirection";
			this.panelDevelopmentDirection.Size = new System.Drawing.Size(634, 306);
			this.panelDevelopmentDirection.TabIndex = 1;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.panelChangedDirections, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 53);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(634, 253);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.labelFragmentsNotChecked);
			this.panel1.Controls.Add(this.listViewFragmentsNotCheckedDirectionControl);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(320, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(311, 247);
			this.panel1.TabIndex = 2;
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
			this.listViewFragmentsNotCheckedDirectionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewFragmentsNotCheckedDirectionControl.Location = new System.Drawing.Point(4, 28);
			this.listViewFragmentsNotCheckedDirectionControl.MultiSelect = false;
			this.listViewFragmentsNotCheckedDirectionControl.Name = "listViewFragmentsNotCheckedDirectionControl";
			this.listViewFragmentsNotCheckedDirectionControl.Size = new System.Drawing.Size(304, 193);
			this.listViewFragmentsNotCheckedDirectionControl.TabIndex = 1;
			this.listViewFragmentsNotCheckedDirectionControl.UseCompatibleStateImageBehavior = false;
			this.listViewFragmentsNotCheckedDirectionControl.View = System.Windows.Forms.View.List;
			this.listViewFragmentsNotCheckedDirectionControl.SelectedIndexChanged += new System.EventHandler(this.ListViewFragmentsNotCheckedDirectionControl_SelectedIndexChanged);
			this.listViewFragmentsNotCheckedDirectionControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewFragmentsNotCheckedDirectionControl_MouseUp);
			// 
			// panelChangedDirections
			// 
			this.panelChangedDirections.Controls.Add(this.labelSegmentsWithChangedDirectionTitle);
			this.panelChangedDirections.Controls.Add(this.listViewChangedDirections);
			this.panelChangedDirections.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelChangedDirections.Location = new System.Drawing.Point(3, 3);
			this.panelChangedDirections.Name = "panelChangedDirections";
			this.panelChangedDirections.Size = new System.Drawing.Size(311, 247);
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
			this.listViewChangedDirections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewChangedDirections.Location = new System.Drawing.Point(4, 28);
			this.listViewChangedDirections.MultiSelect = false;
			this.listViewChangedDirections.Name = "listViewChangedDirections";
			this.listViewChangedDirections.Size = new System.Drawing.Size(304, 193);
			this.listViewChangedDirections.TabIndex = 1;
			this.listViewChangedDirections.UseCompatibleStateImageBehavior = false;
			this.listViewChangedDirections.View = System.Windows.Forms.View.List;
			this.listViewChangedDirections.SelectedIndexChanged += new System.EventHandler(this.ListViewChangedDirections_SelectedIndexChanged);
			this.listViewChangedDirections.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewChangedDirections_MouseUp);
			// 
			// panelDevelopmentDirectionControls
			// 
			this.panelDevelopmentDirectionControls.Controls.Add(this.progressControl21);
			this.panelDevelopmentDirectionControls.Controls.Add(this.labelDevelopmentDirectionInfo);
			this.panelDevelopmentDirectionControls.Controls.Add(this.buttonStartSetDevelopmentDirection);
			this.panelDevelopmentDirectionControls.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDevelopmentDirectionControls.Location = new System.Drawing.Point(0, 0);
			this.panelDevelopmentDirectionControls.Name = "panelDevelopmentDirectionControls";
			this.panelDevelopmentDirectionControls.Size = new System.Drawing.Size(634, 53);
			this.panelDevelopmentDirectionControls.TabIndex = 0;
			// 
			// progressControl21
			// 
			this.progressControl21.Location = new System.Drawing.Point(393, 22);
			this.progressControl21.Maximum = 100;
			this.progressControl21.Name = "progressControl21";
			this.progressControl21.Size = new System.Drawing.Size(232, 13);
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
			this.labelDevelopmentDirectionInfo.Text = "Press start to perform an automatic development direction setting process, which starts at all reachable headings and checks the whole layout. ";
			// 
			// buttonStartSetDevelopmentDirection
			// 
			this.buttonStartSetDevelopmentDirection.Location = new System.Drawing.Point(298, 14);
			this.buttonStartSetDevelopmentDirection.Name = "buttonStartSetDevelopmentDirection";
			this.buttonStartSetDevelopmentDirection.Size = new System.Drawing.Size(75, 23);
			this.buttonStartSetDevelopmentDirection.TabIndex = 1;
			this.buttonStartSetDevelopmentDirection.Text = "Start";
			this.buttonStartSetDevelopmentDirection.UseVisualStyleBackColor = true;
			this.buttonStartSetDevelopmentDirection.Click += new System.EventHandler(this.ButtonStartSetDevelopmentDirections_Click);
			// 
			// advancedWizardPageStart
			// 
			this.advancedWizardPageStart.Controls.Add(this.labelStart);
			this.advancedWizardPageStart.Controls.Add(this.buttonSetDevelopmentDirection);
			this.advancedWizardPageStart.Controls.Add(this.buttonPoints);
			this.advancedWizardPageStart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedWizardPageStart.Header = true;
			this.advancedWizardPageStart.HeaderBackgroundColor = System.Drawing.Color.White;
			this.advancedWizardPageStart.HeaderFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.advancedWizardPageStart.HeaderImage = ((System.Drawing.Image)(resources.GetObject("advancedWizardPageStart.HeaderImage")));
			this.advancedWizardPageStart.HeaderImageVisible = true;
			this.advancedWizardPageStart.HeaderTitle = "Layout management wizard";
			this.advancedWizardPageStart.Location = new System.Drawing.Point(0, 0);
			this.advancedWizardPageStart.Name = "advancedWizardPageStart";
			this.advancedWizardPageStart.PreviousPage = 0;
			this.advancedWizardPageStart.Size = new System.Drawing.Size(634, 376);
			this.advancedWizardPageStart.SubTitle = "Select the task to perform";
			this.advancedWizardPageStart.SubTitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.advancedWizardPageStart.TabIndex = 1;
			// 
			// labelStart
			// 
			this.labelStart.AutoSize = true;
			this.labelStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelStart.Location = new System.Drawing.Point(18, 92);
			this.labelStart.Name = "labelStart";
			this.labelStart.Size = new System.Drawing.Size(44, 20);
			this.labelStart.TabIndex = 3;
			this.labelStart.Text = "Start";
			// 
			// buttonSetDevelopmentDirection
			// 
			this.buttonSetDevelopmentDirection.BackColor = System.Drawing.Color.Transparent;
			this.buttonSetDevelopmentDirection.Location = new System.Drawing.Point(22, 225);
			this.buttonSetDevelopmentDirection.Name = "buttonSetDevelopmentDirection";
			this.buttonSetDevelopmentDirection.Size = new System.Drawing.Size(278, 75);
			this.buttonSetDevelopmentDirection.TabIndex = 2;
			this.buttonSetDevelopmentDirection.Text = "Set development direction wizard";
			this.buttonSetDevelopmentDirection.UseVisualStyleBackColor = true;
			this.buttonSetDevelopmentDirection.Click += new System.EventHandler(this.ButtonSetDevelopmentDirection_Click);
			// 
			// buttonPoints
			// 
			this.buttonPoints.BackColor = System.Drawing.Color.Transparent;
			this.buttonPoints.Location = new System.Drawing.Point(22, 133);
			this.buttonPoints.Name = "buttonPoints";
			this.buttonPoints.Size = new System.Drawing.Size(278, 75);
			this.buttonPoints.TabIndex = 2;
			this.buttonPoints.Text = "Duplicate points";
			this.buttonPoints.UseVisualStyleBackColor = true;
			this.buttonPoints.Click += new System.EventHandler(this.ButtonPoints_Click);
			// 
			// c1CommandLinkRemove
			// 
			this.c1CommandLinkRemove.Command = this.c1CommandRemove;
			// 
			// LayoutValidationWizardControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.advancedWizard1);
			this.DoubleBuffered = true;
			this.Name = "LayoutValidationWizardControl";
			this.Size = new System.Drawing.Size(641, 421);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.advancedWizard1.ResumeLayout(false);
			this.advancedWizardPageDuplicatePoints.ResumeLayout(false);
			this.panelDuplicatePoints.ResumeLayout(false);
			this.extendedPanelFragments.ResumeLayout(false);
			this.extendedPanelFragments.PerformLayout();
			this.extendedPanelKeyPoints.ResumeLayout(false);
			this.extendedPanelKeyPoints.PerformLayout();
			this.extendedPanelVariables.ResumeLayout(false);
			this.extendedPanelVariables.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAttachValue)).EndInit();
			this.panelWarning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
			this.advancedWizardPageDevelopmentDirection.ResumeLayout(false);
			this.panelDevelopmentDirection.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelChangedDirections.ResumeLayout(false);
			this.panelChangedDirections.PerformLayout();
			this.panelDevelopmentDirectionControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonStartSetDevelopmentDirection)).EndInit();
			this.advancedWizardPageStart.ResumeLayout(false);
			this.advancedWizardPageStart.PerformLayout();
			this.ResumeLayout(false);
		}

		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuFragments;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomTo;
		private C1.Win.C1Command.C1Command c1CommandZoomToFragment;
		private System.Windows.Forms.ToolTip toolTip1;
		private AdvancedWizardControl.Wizard.AdvancedWizard advancedWizard1;
		private AdvancedWizardControl.WizardPages.AdvancedWizardPage advancedWizardPageDuplicatePoints;
		private AdvancedWizardControl.WizardPages.AdvancedWizardPage advancedWizardPageStart;
		private System.Windows.Forms.Label labelStart;
		private System.Windows.Forms.Button buttonPoints;
		private System.Windows.Forms.Panel panelDuplicatePoints;
		private ExtendedPanel.ExtendedPanel extendedPanelVariables;
		private System.Windows.Forms.CheckBox checkBoxSelection;
		private System.Windows.Forms.CheckBox checkBoxConnectedPoints;
		private System.Windows.Forms.Button buttonCancelSearch;
		private C1.Win.C1Input.C1NumericEdit textBoxAttachValue;
		private System.Windows.Forms.Label labelAttachUnit;
		private System.Windows.Forms.Label labelAttachText;
		private System.Windows.Forms.Button buttonFindDuplicates;
		private System.Windows.Forms.Panel panelWarning;
		private System.Windows.Forms.Label labelWarningInfo;
		private System.Windows.Forms.PictureBox pictureBoxWarning;
		private System.Windows.Forms.Label labelVariablesTitle;
		private ExtendedPanel.ExtendedPanel extendedPanelKeyPoints;
		private System.Windows.Forms.Button buttonApplyPoints;
		private System.Windows.Forms.CheckBox checkBoxAllKeyPoints;
		private System.Windows.Forms.Label labelKeyPointsCount;
		private System.Windows.Forms.ListView listViewKeyPoints;
		private System.Windows.Forms.Label labelKeyPointsTitle;
		private ExtendedPanel.ExtendedPanel extendedPanelFragments;
		private System.Windows.Forms.Button buttonZoomToFragment;
		private System.Windows.Forms.Label labelFragmentCount;
		private System.Windows.Forms.Label labelFragmentsTitle;
		private System.Windows.Forms.ListView listViewFragments;
		private System.Windows.Forms.Button buttonSetDevelopmentDirection;
		private AdvancedWizardControl.WizardPages.AdvancedWizardPage advancedWizardPageDevelopmentDirection;
		private System.Windows.Forms.Panel panelDevelopmentDirection;
		private System.Windows.Forms.Panel panelDevelopmentDirectionControls;
		private C1.Win.C1Input.C1Button buttonStartSetDevelopmentDirection;
		private System.Windows.Forms.Panel panelChangedDirections;
		private System.Windows.Forms.ListView listViewChangedDirections;
		private System.Windows.Forms.Label labelSegmentsWithChangedDirectionTitle;
		private System.Windows.Forms.Label labelDevelopmentDirectionInfo;
		private SyvoLia.Graphics.Base.ProgressControl2 progressControl21;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelFragmentsNotChecked;
		private System.Windows.Forms.ListView listViewFragmentsNotCheckedDirectionControl;
		private C1.Win.C1Command.C1Command c1CommandRemove;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkRemove;
	}
}
