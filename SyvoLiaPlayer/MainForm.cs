/*
 * Main window that loads a recording on a BackgroundWorker, reduces it to time-ordered meter
 * events and replays them against the layout shown in a DeveloperGUI 3D control. Playback runs on
 * its own thread in Animate, which applies events through DoEvent and reports back to the UI
 * thread through OnSimUpdate and OnSimFinished via Invoke. The timeline slider instead calls
 * BuildScene on the UI thread to apply or undo the events between two positions. SliderValue,
 * restartPlay and the player's AnimationOn flag are the state these paths share: SliderValue
 * counts applied events, and AnimationOn is 1 while playing, 0 when paused or stopped and -1 while
 * the form closes. Playback controls stay disabled until loading completes, so the command
 * handlers can rely on simPlayer being set.
 */
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Extensions;

namespace SyvoLiaPlayer
{
    public partial class MainForm : C1RibbonForm
    {      
        /// <summary>
        /// The 3D view; it is created in Init so it exists from the constructor on, but it is added
        /// to the form only in Initialize3DControl.
        /// </summary>
        public DeveloperGUI PlayControl;
        protected Thread animThread;
        protected int AnimationOn = 0;
        protected int animDelay = 10;
        /// <summary>
        /// Re-entry guard for slider_Scroll, held while BuildScene and the repaint run.
        /// </summary>
        protected bool Repainting = false;
        /// <summary>
        /// Set when playback was stopped or reached the last event; the next StartPlay then clears
        /// and rebuilds all section states before animating. While it is set, SimFinished leaves
        /// the slider disabled.
        /// </summary>
        private bool restartPlay = false;

        // The simulation player
        private SimPlayer simPlayer = null;

        /// <summary>
        /// Number of events currently applied to the scene, which is also the index of the next
        /// event to play; 0 means the start condition. Animate starts from it and slider_Scroll
        /// moves the scene away from it.
        /// </summary>
        private int SliderValue = 0;

        /// <summary>
        /// Style given to every toolbar that Initialize3DControl moves into the bottom panel.
        /// </summary>
        public static C1.Win.C1Command.VisualStyle VisualStyle = (C1.Win.C1Command.VisualStyle)3;

        public MainForm()
        {
            InitializeComponent();
            this.Init();
        }

        private void Init()
        {
            // Exit and About are wired here rather than in the designer; the 3D control is created
            // now but only placed on the form during Load.
            ribbonButtonExit.Click += new EventHandler(OnExit);
            ribbonButtonAbout.Click += new EventHandler(OnAbout);

            // Initialize the GUI
            PlayControl = new DeveloperGUI();

            SectionData section = new SectionData();
            section.Name = "Section";
            PlayControl.SetSectionBase(section);  
        }

        /// <summary>
        /// Places the 3D control between the ribbon and the bottom panels, locks it into a
        /// scheduling view with editing disabled and moves its bottom toolbars into panelToolbars.
        /// Any exception is written to the console and ends the setup at that step.
        /// </summary>
        private void Initialize3DControl()
        {
            try
            {
                this.Controls.Add(PlayControl);
                PlayControl.Location = new Point(0, 26);
                // The 90-pixel reduction is the same one MainForm_SizeChanged applies, so both
                // must change together.
                PlayControl.Size = new Size(this.Width, this.Height - 90);

                // The playback toolbar and slider stay disabled until
                // backgroundWorker1_RunWorkerCompleted enables them after a successful load, so
                // OnCommand and slider_Scroll never run without a simPlayer.
                this.c1ToolBar2.Enabled = false;
                this.sliderTime.Enabled = false;

                PlayControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.SchedulingMode);
                PlayControl.EnableDevelopment = false;
                PlayControl.EnableProperty = false;
                PlayControl.EnableDelete = false;
                PlayControl.EnableImport = false;
                PlayControl.EnableObjects = false;

                DeveloperGUI.ShowStatusMessage += new DeveloperGUI.StatusDelegate(DevManager_showStatusMessage);
                PlayControl.ShowModelProperties += new DeveloperGUI.DisplayDelegate(DeveloperGUI_ShowModelProperties);

                PlayControl.ShowSegmentStates = true;

                // This copies the toolbars to the toolbarholders:
                panelToolbars.Controls.Clear();
                C1ToolBar[] toolbars = PlayControl.GetToolBar();
                // pos is the running x offset: each moved toolbar is placed at pos, which then
                // grows by its width plus 8 pixels, so widths 120 and 80 give positions 0 and 128
                // and leave pos at 216.
                int pos = 0;
                C1ToolBar toolBar = null;
                for (int i = 0; i < toolbars.Length; i++)
                {
                    toolBar = toolbars[i];
                    toolBar.VisualStyle = SyvoLiaPlayer.MainForm.VisualStyle;
                    switch (toolBar.Name)
                    {
                        // The top toolbar and any toolbar with another name stay where the control
                        // put them.
                        case "c1ToolBarTop":
                        default:
                            break;

                        case "c1ToolBarBottom":
                            toolBar.Dock = DockStyle.Left;
                            this.panelToolbars.Controls.Add(toolBar);
                            toolBar.Location = new Point(pos, 0);
                            pos += toolBar.Width + 8;
                            break;

                        case "c1ToolBarShow":
                            toolBar.Dock = DockStyle.Left;
                            this.panelToolbars.Controls.Add(toolBar);
                            toolBar.Location = new Point(pos, 0);
                            pos += toolBar.Width + 8;
                            break;

                        case "c1ToolBarShowHide":
                            toolBar.Dock = DockStyle.Left;
                            this.panelToolbars.Controls.Add(toolBar);
                            toolBar.Location = new Point(pos, 0);
                            pos += toolBar.Width + 8;
                            break;
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// General delegate for simulation functions
        /// </summary>
        protected delegate void MySimDelegate();

        /// <summary>
        /// Runs on the UI thread through OnSimUpdate; step is the count of applied events, so the
        /// slider and SliderValue both move to the next event to play. The view is repainted here,
        /// since a window is invalidated on its own thread only (Mono's X11 driver is not thread safe).
        /// </summary>
        public void SimUpdate(int step, string date)
        {
            PlayControl.RepaintAll();
            labelTime.Text = date;
            sliderTime.Value = step;
            SliderValue = step;
        }
  
        /// <summary>
        /// Called on the UI thread when Animate ends without the close flag. AnimationOn still
        /// being 1 means the loop ran out of events rather than being paused or stopped, and only
        /// then does Loop restart play; StartPlay sees the restartPlay set by Animate and resets
        /// the scene first.
        /// </summary>
        public void SimFinished() 
        {
            if(this.simPlayer.AnimationOn == 1 && this.cCommandLoop.Checked)
            {
                StartPlay(); // start all over again
                return;
            }
            // Animation ends
            SetSimulateButton(false, false);
            // When the recording ran to its end, restartPlay is set and the slider stays disabled;
            // after a pause it is re-enabled for scrubbing. A stop has already re-enabled it in
            // StopPlay.
            if (!restartPlay)
            {
                sliderTime.Enabled = true;
            }
        }

        /// <summary>
        /// Start ('play') the simulation animation
        /// </summary>
        public void StartPlay()
        {
            // The slider is disabled while the animation thread owns the scene and SliderValue.
            sliderTime.Enabled = false;
            if(restartPlay)
            {
                // We have played at least once
                SceneGraph layout = simPlayer.Layout;
                // Resets every section to its start state and plays again from the first event.
                RestoreScene(ref layout);
                SliderValue = 0;
                sliderTime.Value = 0;
                labelTime.Text = simPlayer.getStart().ToString("yyyy-MM-dd HH:mm:ss");
                PlayControl.RepaintAll();
                restartPlay = false;
            }
            SetSimulateButton(true, false); // Set the 'Start' button to 'Stop'
            // Each play gets a new thread running Animate; pause and stop end it by changing
            // simPlayer.AnimationOn, not by joining it.
            animThread = new Thread(new ThreadStart(Animate));
            animThread.Start();
        }

        /// <summary>
        /// Stop ('play') the animation
        /// Called from ribbon or keyboard command
        /// </summary>
        private void StopPlay()
        {
            // Setting the flag to 0 makes Animate and DoEvent leave their loops before the next
            // event or section.
            simPlayer.AnimationOn = 0;
            restartPlay = true; // restart animation on next run
            sliderTime.Enabled = true;
        }

        /// <summary>
        /// Sort the graph
        /// Align all elements
        /// </summary>
        private void SortGraph(ref SectionData sec)
        {            
            // Only aligns the section in place; the reference is never reassigned.
            sec.Align();
        }

        /// <summary>
        /// Do all required actions to start the animation
        /// (from simulation recording and/or start condition)
        /// </summary>
        /// <param name="sg"></param>
        private void PrepareScene(ref LayoutData sg)
        {            
            // Runs on the worker thread during loading, so progress goes through ReportProgress;
            // references are set before any section is aligned.
            sg.SetReferences();
            backgroundWorker1.ReportProgress(60);

            for (int i = 0; i < sg.GetSections().Count; i++)
            {
                SectionData sec = (SectionData)sg.GetSection(i);
                this.SortGraph(ref sec);
                // A section starts fully metered unless it is a development section with nothing
                // done at start or with length left to dig. For example, Length 50,
                // ProductionDistanceDiff 0 and MetersDoneAtStart 30 leave 20 > 0, so it starts
                // unmetered; with 50 done the rest rounds to 0 and all 50 m are metered. Rounding
                // to two decimals keeps tiny floating errors from counting as remaining length.
                // RestoreScene repeats this rule and must stay identical.
                if (!(sec.DevelopmentSection && (sec.MetersDoneAtStart == 0 ||
                    (Math.Round(sec.Length + sec.ProductionDistanceDiff - sec.MetersDoneAtStart, 2) > 0 ))))
                {
                    sec.AddState(SimExtension.State.Metered, sec.Length);
                }                                          
            }
            backgroundWorker1.ReportProgress(90);
        }

        /// <summary>
        /// Reset the scene
        /// </summary>
        /// <param name="sg"></param>
        private void RestoreScene(ref SceneGraph sg)
        {
            for (int i = 0; i < sg.GetSections().Count; i++)
            {
                SectionData sec = (SectionData)sg.GetSection(i);
                // Every state added by playback is dropped before the start rule is applied again,
                // so the scene matches what PrepareScene produced.
                sec.ClearState();
                if (!(sec.DevelopmentSection && (sec.MetersDoneAtStart == 0 ||
                    (Math.Round(sec.Length + sec.ProductionDistanceDiff - sec.MetersDoneAtStart, 2) > 0))))
                {
                    sec.AddState(SimExtension.State.Metered, sec.Length);
                }                
            }            
        }

        /// <summary>
        /// Execute an simulation event
        /// </summary>
        /// <param name="multiplicative"></param>
        /// <param name="ev"></param>
        /// <param name="update"></param>
        /// <param name="step"></param>
        /// <param name="sg"></param>
        private void DoEvent(int multiplicative, ref SimEvent ev, bool update, int step, ref SceneGraph sg)
        {
            // Applies one meter event to the section whose ID matches ev.ID; multiplicative is +1
            // to play and -1 to undo. With update true it runs on the animation thread, reports
            // progress (and so repaints) and waits; with update false, as BuildScene calls it, it only
            // changes section states. Events other than graph AddMeters or SubtractMeters are
            // ignored.
            if (ev.EventType == SimEvent.EventTypeEnum.Graph &&
               (ev.Event == SimEvent.SimEventEnum.AddMeters ||
                ev.Event == SimEvent.SimEventEnum.SubtractMeters))
            {

                Guid id = ev.ID;
                Guid id2 = ev.ID2;
                // positive tells which end the metering grows from: true when ev.ID2 is on the
                // first graph element, false when it is only on the last, and true when it is on
                // neither.
                bool positive = true;
                double amount = ev.Data;
                for (int j = 0; j < sg.GetSections().Count; j++)
                {
                    // Cancel running animation
                    if (update && simPlayer.AnimationOn != 1)
                        break;

                    SectionData section = (SectionData)sg.GetSection(j);
                    if (section.ID == id)
                    {
                        if (ev.Event == SimEvent.SimEventEnum.AddMeters)
                        {
                            // Add
                            GraphList graphs = section.GetGraph();
                            if (graphs != null && graphs.Count > 0)
                            {
                                Graph graph = graphs[0];
                                if (this.CheckID(graph, id2))
                                {
                                    positive = true;
                                }
                                else
                                {
                                    graph = graphs[graphs.Count - 1];
                                    if (this.CheckID(graph, id2))
                                    {
                                        positive = false;
                                    }
                                }
                            }
                            double lengthFactor = 1.0;
                            // Fixed-length sections scale recorded meters to their absolute
                            // length: AbsoluteLength 40 and Length 50 give a factor of 0.8, so 10
                            // recorded meters become 8.
                            if (section.IsFixedLength)
                            {
                                lengthFactor = (section.AbsoluteLength / section.Length);
                            }
                            double updatedAmount = section.UpdateLastState(SimExtension.State.Metered, multiplicative * amount * lengthFactor, positive);
                            // On a forward pass the event keeps the amount the section actually
                            // accepted, so an undo with -1 takes off that amount rather than the
                            // recorded one.
                            if (multiplicative > 0)
                            {
                                ev.Data = updatedAmount;
                            }                            
                        }
                        else
                        {
                            //Remove
                            double filledAmount = section.FillLastState();
                            ev.Event = SimEvent.SimEventEnum.AddMeters;
                            ev.Data = filledAmount;
                        }

                        if (update)
                        {
                            // Update GUI
                            string dateTime = simPlayer.getStart().AddSeconds(ev.Time).ToString("yyyy-MM-dd HH:mm:ss");
                            // Event time is in seconds after the recording start, and step is this
                            // event's index, so step+1 events are applied after it. The delay that
                            // follows is a busy loop of animDelay * 100000 iterations: the default
                            // of 10 spins a million times per event and 0 skips it.
                            OnSimUpdate(step+1, dateTime);

                            // Slow down animation
                            if (simPlayer.animDelay > 0)
                                for (int i = 0; i < simPlayer.animDelay * 100000; i++) // Windows Timer is not accurate, so we use a loop
                                    ;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Build the scene with all steps in the recording
        /// </summary>
        /// <param name="sg"></param>
        private void BuildScene(ref SceneGraph sg, int pos1, int pos2)
        {           
            // Apply all steps for the start condition
            List<SimEvent> events = simPlayer.getEvents();
            // Positions count applied events, as SliderValue does. A position below 0 or above the
            // event count, or no movement at all, returns with the scene and label unchanged.
            if (pos1 < 0 || pos2 < 0 || pos1 > events.Count || pos2 > events.Count || pos1 == pos2)
            {
                return;
            }

            // Moving from 3 to 5 applies events[3] and events[4]; moving back from 5 to 2 undoes
            // events[4], events[3] and events[2].
            if (pos2 > pos1)
            {
                // forward
                for (int i = pos1 + 1; i <= pos2; i++)
                {
                    SimEvent ev = events[i - 1];
                    this.DoEvent(1, ref ev, false, 0, ref sg);
                }
            }
            else
            {
                // rewind
                for (int i = pos1; i > pos2; i--)
                {
                    SimEvent ev = events[i - 1];
                    this.DoEvent(-1, ref ev, false, 0, ref sg);
                }
            }

            // Update GUI
            if (pos2 == 0)
            {
                // Position 0 means no event is applied, so the label shows the recording start;
                // otherwise it shows the time of the last applied event.
                this.labelTime.Text = simPlayer.getStart().ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                labelTime.Text = simPlayer.getStart().AddSeconds(events[pos2-1].Time).ToString("yyyy-MM-dd HH:mm:ss");
            }
        }  

        /// <summary>
        /// Orders events by Time with null entries first; used to sort the list once after loading,
        /// before any playback.
        /// </summary>
        private int CompareEvents(SimEvent event1, SimEvent event2)
        {
            if (event1 == null)
            {
                if (event1 == event2)
                    return 0;
                return -1;
            }
            else if (event2 == null)
            {
                return 1;
            }
            return (int)(event1.Time - event2.Time);
        }

        /// <summary>
        /// Open a recording file 
        /// calls the player
        /// </summary>
        private void OpenSimFile()
        {
            // Open file dialog
            OpenFileDialog fd = new OpenFileDialog();
            fd.DefaultExt = "rec";
            fd.Filter = "MineSimulator record files (*.rec)|*.rec|All files (*.*)|*.*";
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Show progress bar
                this.ribbonProgressBar1.Visible = true;
                this.ribbonLabelStatus.Text = "Loading...";

                // Loading, filtering and scene preparation continue in backgroundWorker1_DoWork,
                // and the window is updated only in RunWorkerCompleted.
                this.backgroundWorker1.RunWorkerAsync(fd.FileName);                                              
            }
            fd.Dispose();
        }

        protected void UpdateScene()
        {
        }

        /// <summary>
        /// True when id is the vertex itself or, for any other graph element, the Begin or End
        /// vertex of the edge; every element that is not a Vertex is treated as an Edge.
        /// </summary>
        private bool CheckID(Graph graph, Guid id)
        {
            bool flag = false;
            if (graph is Vertex)
            {
                flag = ((Vertex)graph).ID == id;
            }
            else
            {
                flag = ((Edge)graph).Begin.ID == id;
                if (!flag)
                {
                    flag = ((Edge)graph).End.ID == id;
                }
            }
            return flag;
        }
                
        /// <summary>
        /// Runs on animThread. It reads SliderValue once, marks the player as playing and applies
        /// events from there until the list ends or AnimationOn changes. position ends as the
        /// number of events applied, and a value equal to the count means the next play must reset
        /// the scene. With AnimationOn at -1 the form is closing, so no finish callback is made.
        /// </summary>
        private void Animate()
        { 
            int position = SliderValue;
            this.simPlayer.AnimationOn = 1;
            SceneGraph graph = (SceneGraph)this.simPlayer.Layout;
            List<SimEvent> list = this.simPlayer.getEvents();
            for (int i = position; i < list.Count; i++)
            {
                SimEvent ev = list[i];
                if (this.simPlayer.AnimationOn != 1)
                {
                    break;
                }
                // position equals i here, so DoEvent moves the slider to i+1 once the event is
                // applied.
                this.DoEvent(1, ref ev, true, position, ref graph);
                position++;
            }
            if (position == list.Count)
            {
                restartPlay = true;
            }
            if (simPlayer.AnimationOn != -1)
            {
                OnSimFinished();
            }
        }

        private void ShowObjectProperties(List<LocationData> locList)
        {

        }

        private void ShowSectionProperties(List<SectionData> secList)
        {

        }

        /// <summary>
        /// Make delegate to update the start/pause button
        /// </summary>
        /// <param name="pause"></param>
        /// <param name="doCallback"></param>
        public void SetSimulateButton(bool pause, bool doCallback)
        {
            // Update start button image
            if (pause)
            {
                // The command's ImageIndex also holds the play state: OnCommand reads 0 as start
                // and 1 as pause, so the image and the behaviour change together.
                cStartSimulation.ImageIndex = 1;
                clStartSimulation.Text = "Pause simulation";
            }
            else
            {
                cStartSimulation.ImageIndex = 0;
                clStartSimulation.Text = "Start simulation";
            }
        }

        /// <summary>
        /// Makes the pressed appearance toggle the profile of the undeveloped animation template,
        /// which the sections of the recording take, as DevHandler's planned parts do: the view
        /// draws the part of a section that no state covers (not yet metered) in the section's
        /// own profile.
        /// </summary>
        private void SetViewSurface()
        {
            PelviNor.SectionProfileEnum profile = PelviNor.SectionProfileEnum.CentreLine;
            if (ribbonToggleButtonSolid.Pressed)
                profile = PelviNor.SectionProfileEnum.SolidFace;
            else if (ribbonToggleButtonWireframe.Pressed)
                profile = PelviNor.SectionProfileEnum.WireframeFace;
            else if (ribbonToggleButtonTransparent.Pressed)
                profile = PelviNor.SectionProfileEnum.TranslucentFace;
            PlayControl.TriggerEvent(PelviNor.CommandsAndStates.SetUndevelopedGraphicsForAnimation, (int)profile);
            if (simPlayer != null)
            {
                foreach (Section section in simPlayer.Layout.GetSections())
                {
                    section.ProfileID = SceneGraph.SectionUndevelopedAnimation.ProfileID;
                }
            }
            PlayControl.RepaintAll();
        }

        /// <summary>
        /// Makes the four appearance toggles act as a radio group: the given button keeps its state
        /// and all others are released.
        /// </summary>
        private void ClearRadioButtons(RibbonToggleButton notThis)
        {
            // Deselect all other buttons
            var Buttons = new RibbonToggleButton[] { ribbonToggleButtonCentreLine, ribbonToggleButtonSolid,
                ribbonToggleButtonTransparent, ribbonToggleButtonWireframe };
            foreach (var button in Buttons)
            {
                if (button != notThis) { button.Pressed = false; }
            }
        }

        /// <summary>
        /// Runs off the UI thread; an exception here ends loading and reaches RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            int percent = 0;
            string fileName = (string)e.Argument;  // Filename to open
            this.simPlayer = new SimPlayer(fileName);

            // Update progressbar
            this.backgroundWorker1.ReportProgress((percent += 10));

            // Check events
            for (int i = 0; i < simPlayer.getEvents().Count; i++)
            {
                SimEvent evt = simPlayer.getEvents()[i];
                // Keeps only graph AddMeters and SubtractMeters events; after a removal i is
                // stepped back, so the event that moved into slot i is checked too.
                if (evt.EventType != SimEvent.EventTypeEnum.Graph ||
                    (evt.Event != SimEvent.SimEventEnum.AddMeters && evt.Event != SimEvent.SimEventEnum.SubtractMeters))
                {
                    // Remove it from the list
                    simPlayer.getEvents().Remove(evt);
                    i--;
                }
            }

            // Sort events
            simPlayer.getEvents().Sort(CompareEvents);

            // Update progressbar
            this.backgroundWorker1.ReportProgress((percent += 10));

            this.simPlayer.parent = this;

            // Build layout
            LayoutData layout = (LayoutData)simPlayer.Layout;
            this.PrepareScene(ref layout);

            // Update progressbar
            this.backgroundWorker1.ReportProgress((percent += 20));

            // Indicate done
            this.backgroundWorker1.ReportProgress(100);

        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the thread that started it, here the UI thread, so
            // the ribbon bar can be set directly.
            this.ribbonProgressBar1.Value = e.ProgressPercentage;
        }              

        /// <summary>
        /// Handles a selection in the 3D control: section selections are all cast to SectionData,
        /// while object selections are narrowed to objects of the same location type as the first
        /// one.
        /// </summary>
        private void DeveloperGUI_ShowModelProperties(SceneEvent.EventSet scope, List<Section> list)
        {
            switch (scope)
            {
                case SceneEvent.EventSet.ActualSection:
                    List<SectionData> sectionList = new List<SectionData>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        sectionList.Add((SectionData)list[i]);
                    }
                    this.ShowSectionProperties(sectionList);
                    break;

                case SceneEvent.EventSet.ActualObject:
                    // The first item decides the kept location type, so an object selection must
                    // not be empty.
                    LocationEnum location = ((LocationData)list[0]).LocationSpecificType;
                    List<LocationData> locList = new List<LocationData>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (((LocationData)list[i]).LocationSpecificType == location)
                        {
                            locList.Add((LocationData)list[i]);
                        }
                    }
                    this.ShowObjectProperties(locList);
                    break;

            }
        }      

        private void OnOpenFile(object sender, EventArgs e)
        {
            this.OpenSimFile();
        }

        private void OnExit(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnAbout(object sender, EventArgs e)
        {
            AboutBox box = new AboutBox();
            box.ShowDialog();
        }
        
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the 3D control as wide as the form and 90 pixels shorter. Under Mono the
            // form's auto-scaling in InitializeComponent already resizes it, before Init has
            // created PlayControl.
            if (PlayControl != null)
                PlayControl.Size = new Size(this.Width, this.Height - 90);
        }
        
        private void DevManager_showStatusMessage(string message)
        {
        }

        /// <summary>
        /// All toolbar commands arrive here and are told apart by the link that raised them.
        /// </summary>
        private void OnCommand(object sender, ClickEventArgs e)
        {
            if (e.CallerLink == clStartSimulation)
            {
                switch(e.CallerLink.Command.ImageIndex)
                { 
                    case 0:
                        StartPlay();
                        break;
                    case 1:
                        // Pause: Animate stops before its next event and SimFinished resets the
                        // button, leaving SliderValue where play can resume.
                        simPlayer.AnimationOn = 0;
                        break;
                    default:
                        break;
                }
            }
            if(e.CallerLink== clStopSimulation)
            {
                StopPlay();
            }
            if (e.CallerLink == clIncreaseSpeed)
            {
                // animDelay sets the busy wait in DoEvent; faster lowers it by 2 down to 0 (10, 8,
                // … 0), while slower raises it by 2 without an upper limit.
                simPlayer.animDelay -= 2;
                if (simPlayer.animDelay < 0)
                    simPlayer.animDelay = 0;
            }
            if (e.CallerLink == clDecreaseSpeed) 
            {
                simPlayer.animDelay += 2;
            }

        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {    
            if (simPlayer != null)
            {
                // -1 tells Animate to end without calling OnSimFinished, which would Invoke on a
                // form that is closing.
                simPlayer.AnimationOn = -1; // Cancel play               
            }

            try
            {
                // Store current window state so it restores after start
                // Never store minimized
                if (this.WindowState != FormWindowState.Minimized)
                {
                    Properties.Settings.Default.MainWindowState = (int)this.WindowState;
                }

                // Store window position and size if window is in
                // the normal state
                if (this.WindowState == FormWindowState.Normal)
                {
                    // these properties are only applicable when window state
                    // is 'normal'
                    Properties.Settings.Default.MainWindowPosition = Location;
                    Properties.Settings.Default.MainWindowSize = Size;
                }
                // Failures while storing the settings are ignored, so closing always continues.
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called from the animation thread; Invoke runs SimUpdate on the UI thread and blocks
        /// until it has run, so the slider advances in step with the events. Nothing is sent once
        /// the form is disposed.
        /// </summary>
        public void OnSimUpdate(int step, string date)
        {
            UpdateEventHandler h = new UpdateEventHandler(this.SimUpdate);
            object[] obj2 = new object[] { step, date };
            if (!IsDisposed)
            {
                base.Invoke(h, obj2);
            }
        }

        public void OnSimFinished() 
        {
            // Same marshalling for SimFinished at the end of Animate.
            FinishEventHandler h = new FinishEventHandler(this.SimFinished);
            if (!IsDisposed)
            {
                base.Invoke(h);  // Callback
            }
        }

        /// <summary>
        /// Moves the scene from SliderValue to the new slider position by applying or undoing
        /// events in BuildScene on the UI thread; SliderValue takes the new value before the
        /// rebuild. A slider value past the last event counts as the last event.
        /// </summary>
        private void slider_Scroll(object sender, EventArgs e)
        {
            if (Repainting)
                return;
            TrackBar slider = (TrackBar)sender;
            Repainting = true;
            // Rewind or forward
            int current = SliderValue;
            // Get new value
            int value = SliderValue = Math.Min(slider.Value, simPlayer.getEvents().Count);
            if (current != value)
            {
                SceneGraph layout = simPlayer.Layout;
                BuildScene(ref layout, current, value);

                PlayControl.RepaintAll();
            }

            Repainting = false;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ribbonProgressBar1.Visible = false;
            // On error the status bar tells why, and the playback controls are disabled, also
            // after an earlier recording was loaded.
            this.ribbonLabelStatus.Text = e.Error == null ? "" : e.Error.Message;
            if (e.Error == null)
            {
                this.Text = "SyvoLia Player: " + simPlayer.Filename + " [" + simPlayer.getInfo() + "]";
                
                // We're going to need these soon:
                int length = simPlayer.getEvents().Count;
                // Display the scene
                PlayControl.ModelContent = simPlayer.Layout;
                SetViewSurface();

                // Show model (set camera position)
                PlayControl.GetManager().ReInitView();
                PlayControl.RepaintAll();
              
                // Set time
                this.labelTime.Text = simPlayer.getStart().ToString("yyyy-MM-dd HH:mm:ss");

                // Enable controls
                this.SliderValue = 0;
                c1ToolBar2.Enabled = true;
                sliderTime.Enabled = true;
                sliderTime.Minimum = 0;
                sliderTime.Maximum = length+9; // Last existing event never gets processed...
                sliderTime.Value = 0;
                // Step sizes are 1% and 10% of the event count, with 1 as the minimum: 2500 events
                // give 25 and 250, and 50 events give 1 and 5.
                if (length/100 == 0)
                {
                    sliderTime.SmallChange = 1; // No valid slider value...
                }
                else
                {
                    sliderTime.SmallChange = length/100;
                }
                if (length/10 == 0)
                {
                    sliderTime.LargeChange = 1;
                }
                else
                {
                    sliderTime.LargeChange = length/10;
                }  
            }
            else
            {
                c1ToolBar2.Enabled = false;
                sliderTime.Enabled = false;
            }
        }

        private void OnSectionAppearanceUndeveloped(object sender, EventArgs e)
        {
            // All four appearance toggles share this handler, which keeps only the clicked one
            // pressed.
            ClearRadioButtons((RibbonToggleButton)sender);                       
            SetViewSurface();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Runs at Load, after the constructor has created PlayControl.
            Initialize3DControl();
            this.ribbonLabelStatus.Text = "";

            try
            {
                // Restore position and size
                FormWindowState stateWindowState =
                (FormWindowState)Properties.Settings.Default.MainWindowState;

                // Update window state only when it's not minimized.
                // Minimized state can not be persisted and can not be
                // restored the next time due Windows do not allow
                // creation of invisible/minimized window at system startup
                if (stateWindowState != FormWindowState.Minimized)
                {
                    this.WindowState = stateWindowState;
                }

                // update window position and size
                Point position = Properties.Settings.Default.MainWindowPosition;
                Size size = Properties.Settings.Default.MainWindowSize;
                // placed by hand, or the designer's CenterScreen moves the form after Load (Mono)
                this.StartPosition = FormStartPosition.Manual;
                this.Location = position;
                // A stored size of 200 pixels or less in either dimension is ignored and the
                // designer size is kept, while the stored position is always applied; any settings
                // error leaves the default placement.
                if (size.Width > 200 && size.Height > 200)
                {
                    this.Size = size;
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container holds the image lists and is disposed before the base form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }  
    }
}
