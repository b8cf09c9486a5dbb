namespace SyvoLiaPlayer
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TrackBar sliderTime;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1Command cStartSimulation;
        private C1.Win.C1Command.C1Command cIncreaseSpeed;
        private C1.Win.C1Command.C1Command cDecreaseSpeed;
        private C1.Win.C1Command.C1Command cShowHideLocations;
        private C1.Win.C1Command.C1Command cBackgroundColor;
        private C1.Win.C1Command.C1Command c1Command4;
        private C1.Win.C1Command.C1Command c1Command5;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageListToolbar;
        private C1.Win.C1Command.C1ToolBar c1ToolBar2;
        private C1.Win.C1Command.C1CommandLink clStartSimulation;
        private C1.Win.C1Command.C1CommandLink clIncreaseSpeed;
        private C1.Win.C1Command.C1CommandLink clDecreaseSpeed;
        private C1.Win.C1Command.C1CommandLink clStopSimulation;
        private C1.Win.C1Command.C1Command cStopSimulation;
        private C1.Win.C1Command.C1Command cCommandLoop;
        private C1.Win.C1Command.C1CommandLink clCommandLoop;
        private System.Windows.Forms.Panel panelToolbars;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Label labelTime;
        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelStatus;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.C1Ribbon.RibbonProgressBar ribbonProgressBar1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private C1.Win.C1Ribbon.C1Ribbon c1Ribbon1;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabStart;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupFile;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonOpenFile;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupView3D;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonToggleButtonSolid;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonToggleButtonWireframe;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonToggleButtonTransparent;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonAbout;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonExit;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonToggleButtonCentreLine;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.cStartSimulation = new C1.Win.C1Command.C1Command();
            this.cIncreaseSpeed = new C1.Win.C1Command.C1Command();
            this.cDecreaseSpeed = new C1.Win.C1Command.C1Command();
            this.cShowHideLocations = new C1.Win.C1Command.C1Command();
            this.cBackgroundColor = new C1.Win.C1Command.C1Command();
            this.c1Command4 = new C1.Win.C1Command.C1Command();
            this.c1Command5 = new C1.Win.C1Command.C1Command();
            this.cStopSimulation = new C1.Win.C1Command.C1Command();
            this.cCommandLoop = new C1.Win.C1Command.C1Command();
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.clStartSimulation = new C1.Win.C1Command.C1CommandLink();
            this.clIncreaseSpeed = new C1.Win.C1Command.C1CommandLink();
            this.clDecreaseSpeed = new C1.Win.C1Command.C1CommandLink();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.c1ToolBar2 = new C1.Win.C1Command.C1ToolBar();
            this.clStopSimulation = new C1.Win.C1Command.C1CommandLink();
            this.clCommandLoop = new C1.Win.C1Command.C1CommandLink();
            this.sliderTime = new System.Windows.Forms.TrackBar();
            this.panelToolbars = new System.Windows.Forms.Panel();
            this.panelControls = new System.Windows.Forms.Panel();
            this.labelTime = new System.Windows.Forms.Label();
            this.c1StatusBar1 = new C1.Win.C1Ribbon.C1StatusBar();
            this.ribbonLabelStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonProgressBar1 = new C1.Win.C1Ribbon.RibbonProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.c1Ribbon1 = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonButtonAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonExit = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTabStart = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupFile = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonOpenFile = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupView3D = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonToggleButtonCentreLine = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonToggleButtonSolid = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonToggleButtonWireframe = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonToggleButtonTransparent = new C1.Win.C1Ribbon.RibbonToggleButton();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliderTime)).BeginInit();
            this.panelControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.cStartSimulation);
            this.c1CommandHolder1.Commands.Add(this.cIncreaseSpeed);
            this.c1CommandHolder1.Commands.Add(this.cDecreaseSpeed);
            this.c1CommandHolder1.Commands.Add(this.cShowHideLocations);
            this.c1CommandHolder1.Commands.Add(this.cBackgroundColor);
            this.c1CommandHolder1.Commands.Add(this.c1Command4);
            this.c1CommandHolder1.Commands.Add(this.c1Command5);
            this.c1CommandHolder1.Commands.Add(this.cStopSimulation);
            this.c1CommandHolder1.Commands.Add(this.cCommandLoop);
            this.c1CommandHolder1.ImageList = this.imageListToolbar;
            this.c1CommandHolder1.Owner = this;
            // 
            // cStartSimulation
            // 
            this.cStartSimulation.ImageIndex = 0;
            this.cStartSimulation.Name = "cStartSimulation";
            this.cStartSimulation.ShortcutText = "";
            this.cStartSimulation.Text = "Start";
            this.cStartSimulation.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
            // 
            // cIncreaseSpeed
            // 
            this.cIncreaseSpeed.ImageIndex = 2;
            this.cIncreaseSpeed.Name = "cIncreaseSpeed";
            this.cIncreaseSpeed.ShortcutText = "";
            this.cIncreaseSpeed.Text = "Increase speed (+)";
            this.cIncreaseSpeed.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
            // 
            // cDecreaseSpeed
            // 
            this.cDecreaseSpeed.ImageIndex = 3;
            this.cDecreaseSpeed.Name = "cDecreaseSpeed";
            this.cDecreaseSpeed.ShortcutText = "";
            this.cDecreaseSpeed.Text = "Decrease speed (-)";
            this.cDecreaseSpeed.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
            // 
            // cShowHideLocations
            // 
            this.cShowHideLocations.CheckAutoToggle = true;
            this.cShowHideLocations.Checked = true;
            this.cShowHideLocations.Icon = ((System.Drawing.Icon)(resources.GetObject("cShowHideLocations.Icon")));
            this.cShowHideLocations.Name = "cShowHideLocations";
            this.cShowHideLocations.ShortcutText = "";
            this.cShowHideLocations.Text = "Show/hide locations";
            // 
            // cBackgroundColor
            // 
            this.cBackgroundColor.CheckAutoToggle = true;
            this.cBackgroundColor.Icon = ((System.Drawing.Icon)(resources.GetObject("cBackgroundColor.Icon")));
            this.cBackgroundColor.Name = "cBackgroundColor";
            this.cBackgroundColor.ShortcutText = "";
            this.cBackgroundColor.Text = "Black/white background";
            // 
            // c1Command4
            // 
            this.c1Command4.CheckAutoToggle = true;
            this.c1Command4.Checked = true;
            this.c1Command4.Icon = ((System.Drawing.Icon)(resources.GetObject("c1Command4.Icon")));
            this.c1Command4.Name = "c1Command4";
            this.c1Command4.ShortcutText = "";
            this.c1Command4.Text = "Show/hide locations";
            // 
            // c1Command5
            // 
            this.c1Command5.CheckAutoToggle = true;
            this.c1Command5.Icon = ((System.Drawing.Icon)(resources.GetObject("c1Command5.Icon")));
            this.c1Command5.Name = "c1Command5";
            this.c1Command5.ShortcutText = "";
            this.c1Command5.Text = "Black/white background";
            // 
            // cStopSimulation
            // 
            this.cStopSimulation.ImageIndex = 4;
            this.cStopSimulation.Name = "cStopSimulation";
            this.cStopSimulation.ShortcutText = "";
            this.cStopSimulation.Text = "Stop simulation";
            this.cStopSimulation.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
            // 
            // cCommandLoop
            // 
            this.cCommandLoop.CheckAutoToggle = true;
            this.cCommandLoop.ImageIndex = 5;
            this.cCommandLoop.Name = "cCommandLoop";
            this.cCommandLoop.ShortcutText = "";
            this.cCommandLoop.Text = "Loop simulation";
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "");
            this.imageListToolbar.Images.SetKeyName(1, "");
            this.imageListToolbar.Images.SetKeyName(2, "");
            this.imageListToolbar.Images.SetKeyName(3, "");
            this.imageListToolbar.Images.SetKeyName(4, "red_light.png");
            this.imageListToolbar.Images.SetKeyName(5, "loop-platform_16.png");
            // 
            // clStartSimulation
            // 
            this.clStartSimulation.Command = this.cStartSimulation;
            // 
            // clIncreaseSpeed
            // 
            this.clIncreaseSpeed.Command = this.cIncreaseSpeed;
            this.clIncreaseSpeed.SortOrder = 2;
            // 
            // clDecreaseSpeed
            // 
            this.clDecreaseSpeed.Command = this.cDecreaseSpeed;
            this.clDecreaseSpeed.SortOrder = 3;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "red_light.png");
            // 
            // c1ToolBar2
            // 
            this.c1ToolBar2.AccessibleName = "Tool Bar";
            this.c1ToolBar2.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBar2.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clStartSimulation,
            this.clStopSimulation,
            this.clIncreaseSpeed,
            this.clDecreaseSpeed,
            this.clCommandLoop});
            this.c1ToolBar2.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)(7));
            this.c1ToolBar2.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBar2.Name = "c1ToolBar2";
            this.c1ToolBar2.Size = new System.Drawing.Size(122, 26);
            this.c1ToolBar2.Text = "c1ToolBar1";
            this.c1ToolBar2.VisualStyleBase = ((C1.Win.C1Command.VisualStyle)(3));
            // 
            // clStopSimulation
            // 
            this.clStopSimulation.Command = this.cStopSimulation;
            this.clStopSimulation.SortOrder = 1;
            // 
            // clCommandLoop
            // 
            this.clCommandLoop.Command = this.cCommandLoop;
            this.clCommandLoop.SortOrder = 4;
            // 
            // sliderTime
            // 
            this.sliderTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sliderTime.AutoSize = false;
            this.sliderTime.Location = new System.Drawing.Point(249, 6);
            this.sliderTime.Name = "sliderTime";
            this.sliderTime.Size = new System.Drawing.Size(535, 20);
            this.sliderTime.TabIndex = 101;
            this.sliderTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sliderTime.Scroll += new System.EventHandler(this.slider_Scroll);
            // 
            // panelToolbars
            // 
            this.panelToolbars.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelToolbars.Location = new System.Drawing.Point(0, 476);
            this.panelToolbars.Name = "panelToolbars";
            this.panelToolbars.Size = new System.Drawing.Size(784, 31);
            this.panelToolbars.TabIndex = 102;
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.labelTime);
            this.panelControls.Controls.Add(this.sliderTime);
            this.panelControls.Controls.Add(this.c1ToolBar2);
            this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControls.Location = new System.Drawing.Point(0, 507);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(784, 32);
            this.panelControls.TabIndex = 103;
            // 
            // labelTime
            // 
            this.labelTime.Location = new System.Drawing.Point(126, 3);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(117, 19);
            this.labelTime.TabIndex = 102;
            // 
            // c1StatusBar1
            // 
            this.c1StatusBar1.LeftPaneItems.Add(this.ribbonLabelStatus);
            this.c1StatusBar1.LeftPaneItems.Add(this.ribbonSeparator1);
            this.c1StatusBar1.LeftPaneItems.Add(this.ribbonProgressBar1);
            this.c1StatusBar1.Location = new System.Drawing.Point(0, 539);
            this.c1StatusBar1.Name = "c1StatusBar1";
            this.c1StatusBar1.Size = new System.Drawing.Size(784, 23);
            // 
            // ribbonLabelStatus
            // 
            this.ribbonLabelStatus.MinTextWidth = 50;
            this.ribbonLabelStatus.Name = "ribbonLabelStatus";
            this.ribbonLabelStatus.Text = "Label";
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // ribbonProgressBar1
            // 
            this.ribbonProgressBar1.Name = "ribbonProgressBar1";
            this.ribbonProgressBar1.Step = 5;
            this.ribbonProgressBar1.Visible = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // c1Ribbon1
            // 
            this.c1Ribbon1.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon1.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon1.Location = new System.Drawing.Point(0, 0);
            this.c1Ribbon1.Name = "c1Ribbon1";
            this.c1Ribbon1.QatHolder = this.ribbonQat1;
            this.c1Ribbon1.Size = new System.Drawing.Size(784, 153);
            this.c1Ribbon1.Tabs.Add(this.ribbonTabStart);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.DropDownWidth = 150;
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonAbout);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonExit);
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Text = "File";
            this.ribbonApplicationMenu1.Win7Look = true;
            // 
            // ribbonButtonAbout
            // 
            this.ribbonButtonAbout.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.LargeImage")));
            this.ribbonButtonAbout.Name = "ribbonButtonAbout";
            this.ribbonButtonAbout.Text = "About";
            // 
            // ribbonButtonExit
            // 
            this.ribbonButtonExit.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonExit.LargeImage")));
            this.ribbonButtonExit.Name = "ribbonButtonExit";
            this.ribbonButtonExit.Text = "Exit";
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            // 
            // ribbonTabStart
            // 
            this.ribbonTabStart.Groups.Add(this.ribbonGroupFile);
            this.ribbonTabStart.Groups.Add(this.ribbonGroupView3D);
            this.ribbonTabStart.Name = "ribbonTabStart";
            this.ribbonTabStart.Text = "Start";
            // 
            // ribbonGroupFile
            // 
            this.ribbonGroupFile.Items.Add(this.ribbonButtonOpenFile);
            this.ribbonGroupFile.Name = "ribbonGroupFile";
            this.ribbonGroupFile.Text = "File";
            // 
            // ribbonButtonOpenFile
            // 
            this.ribbonButtonOpenFile.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOpenFile.LargeImage")));
            this.ribbonButtonOpenFile.Name = "ribbonButtonOpenFile";
            this.ribbonButtonOpenFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOpenFile.SmallImage")));
            this.ribbonButtonOpenFile.Text = "Open";
            this.ribbonButtonOpenFile.Click += new System.EventHandler(this.OnOpenFile);
            // 
            // ribbonGroupView3D
            // 
            this.ribbonGroupView3D.Items.Add(this.ribbonToggleButtonCentreLine);
            this.ribbonGroupView3D.Items.Add(this.ribbonToggleButtonSolid);
            this.ribbonGroupView3D.Items.Add(this.ribbonToggleButtonWireframe);
            this.ribbonGroupView3D.Items.Add(this.ribbonToggleButtonTransparent);
            this.ribbonGroupView3D.Name = "ribbonGroupView3D";
            this.ribbonGroupView3D.Text = "Section appearance undeveloped";
            // 
            // ribbonToggleButtonCentreLine
            // 
            this.ribbonToggleButtonCentreLine.LargeImage = PlayerResources.Centreline;
            this.ribbonToggleButtonCentreLine.Name = "ribbonToggleButtonCentreLine";
            this.ribbonToggleButtonCentreLine.Pressed = true;
            this.ribbonToggleButtonCentreLine.Text = "Centre line";
            this.ribbonToggleButtonCentreLine.Click += new System.EventHandler(this.OnSectionAppearanceUndeveloped);
            // 
            // ribbonToggleButtonSolid
            // 
            this.ribbonToggleButtonSolid.LargeImage = PlayerResources.Solid;
            this.ribbonToggleButtonSolid.Name = "ribbonToggleButtonSolid";
            this.ribbonToggleButtonSolid.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButtonSolid.SmallImage")));
            this.ribbonToggleButtonSolid.Text = "Solid";
            this.ribbonToggleButtonSolid.Click += new System.EventHandler(this.OnSectionAppearanceUndeveloped);
            // 
            // ribbonToggleButtonWireframe
            // 
            this.ribbonToggleButtonWireframe.LargeImage = PlayerResources.wireframe;
            this.ribbonToggleButtonWireframe.Name = "ribbonToggleButtonWireframe";
            this.ribbonToggleButtonWireframe.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButtonWireframe.SmallImage")));
            this.ribbonToggleButtonWireframe.Text = "Wireframe";
            this.ribbonToggleButtonWireframe.Click += new System.EventHandler(this.OnSectionAppearanceUndeveloped);
            // 
            // ribbonToggleButtonTransparent
            // 
            this.ribbonToggleButtonTransparent.LargeImage = PlayerResources.transparent;
            this.ribbonToggleButtonTransparent.Name = "ribbonToggleButtonTransparent";
            this.ribbonToggleButtonTransparent.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButtonTransparent.SmallImage")));
            this.ribbonToggleButtonTransparent.Text = "Transparent";
            this.ribbonToggleButtonTransparent.Click += new System.EventHandler(this.OnSectionAppearanceUndeveloped);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.c1Ribbon1);
            this.Controls.Add(this.panelToolbars);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.c1StatusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SyvoLia Player";
            this.VisualStyleHolder = ((C1.Win.C1Ribbon.VisualStyle)(4));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliderTime)).EndInit();
            this.panelControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
