/*
 * Tests the player's main form against a recording made with SimRecorder. Record builds a
 * two-section layout, feeds metering events and one movement event to a Recorder subclass that
 * exposes its output file, and returns that file's path. The form's private worker, slider, labels
 * and player are read through reflection. Until pumps the message loop so the background loader
 * and the animation thread can finish. The tests check the meters on each section after loading,
 * after playing to the end and after dragging the slider back, and check that the window's bounds
 * survive a close and a reopen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Extensions;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using SyvoLiaPlayer;
using Xunit;

namespace SyvoLia.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Hands on the file the recorder wrote, which Save would move.
        /// </summary>
        class Recorder : SimRecorder
        {
            public Recorder(SceneGraph scene, ModelDataHolder model) : base(scene, model, "Test mine") { }
            public string File { get { return fn; } }
            /// <summary>
            /// Exposes the recording thread so the test can check that Dispose ended it.
            /// </summary>
            public Thread Worker { get { return recordThread; } }
        }

        /// <summary>
        /// The event's Time is in simulation seconds, Data carries the metres added, and ID2 is the
        /// ID of the section's first graph entry.
        /// </summary>
        static SimEvent Event(SimEvent.SimEventEnum kind, SectionData section, double time, double meters)
        {
            SimEvent ev = new SimEvent(SimEvent.EventTypeEnum.GraphicsUpdate, kind, section.ID, time);
            ev.Data = meters;
            ev.ID2 = section.GetGraph()[0].ID;
            return ev;
        }

        /// <summary>
        /// Records a run on two development sections, as the simulator hands it to SimRecorder.
        /// </summary>
        static string Record()
        {
            LayoutData layout = ModelTests.Layout(ModelTests.Drift("East", 0, 20, 40), ModelTests.Drift("North", 100, 130));
            ModelDataHolder model = new ModelDataHolder();
            model.Layout = layout;
            // The simulation start date is the time origin for labelTime: event time 3600 is shown
            // as one hour after it.
            model.Results = new OutputData { Settings = new GeneralSettings { SimStartDate = new DateTime(2026, 1, 5), SimEndDate = new DateTime(2026, 1, 6) } };
            SectionData east = layout.GetSectionList()[0], north = layout.GetSectionList()[1];

            Recorder recorder = new Recorder(layout, model);
            // The events are fed out of time order (7200, then 3600, then 10800), and the player
            // is expected to list them sorted by time.
            recorder.UpdateGraphics(new List<SimEvent> { Event(SimEvent.SimEventEnum.AddMeters, east, 7200, 15) });
            // a movement event is not metering: the Player leaves it out
            SimEvent move = new SimEvent(SimEvent.EventTypeEnum.MOVEMENT, SimEvent.SimEventEnum.Vehicle_Travel, Guid.NewGuid(), 100);
            recorder.UpdateGraphics(new List<SimEvent> { Event(SimEvent.SimEventEnum.AddMeters, north, 3600, 10), move });
            recorder.UpdateGraphics(new List<SimEvent> { Event(SimEvent.SimEventEnum.AddMeters, east, 10800, 10) });
            // Ends the run so the recorder completes its file.
            recorder.SimFinished(true);

            // a recorder disposed before the run finished ends its worker, which completes its file
            Recorder unfinished = new Recorder(layout, model);
            unfinished.Dispose();
            Assert.False(unfinished.Worker.IsAlive);
            // Deletes the unfinished recording, so the run's only leftover file is the finished
            // one that is returned.
            File.Delete(unfinished.File);
            return recorder.File;
        }

        static T Field<T>(MainForm form, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with
            // NullReferenceException, and a wrong T fails the cast.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Until(Func<bool> done)
        {
            // Waits at most 500 × 20 ms, about 10 s, and then asserts, so a stuck condition fails
            // the test instead of hanging it.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        static bool Load(MainForm form, string file)
        {
            bool completed = false, failed = false;
            BackgroundWorker worker = Field<BackgroundWorker>(form, "backgroundWorker1");
            // Completion is only seen once Until pumps messages, and e.Error is set when the
            // loader throws.
            worker.RunWorkerCompleted += (s, e) => { completed = true; failed = e.Error != null; };
            worker.RunWorkerAsync(file);
            Until(() => completed);
            return !failed;
        }

        static double[] Metered(SceneGraph layout)
        {
            // Returns one entry per section, in section order: the length of its first appearance,
            // or 0 when the section has none yet.
            return layout.GetSections().Select(s => s.Appearances.Count == 0 ? 0 : s.Appearances[0].Length).ToArray();
        }

        [Fact]
        public void TheRecordingLoadsPlaysToTheEndAndRewindsToTheStart()
        {
            string file = Record();
            // as under Application.Run, the loader's completion comes back through the message loop
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();

                // GetTempFileName creates an empty file, which the loader must reject.
                Assert.False(Load(form, Path.GetTempFileName()));   // not a recording
                Assert.False(Field<TrackBar>(form, "sliderTime").Enabled);
                Assert.Contains("not a simulation recording", Field<C1.Win.C1Ribbon.RibbonLabel>(form, "ribbonLabelStatus").Text);

                Assert.True(Load(form, file));
                SimPlayer player = Field<SimPlayer>(form, "simPlayer");
                // The movement event is absent, leaving the three metering events.
                Assert.Equal(new double[] { 3600, 7200, 10800 }, player.getEvents().Select(e => e.Time));
                // Loading draws no metres until playback runs.
                Assert.Equal(new double[] { 0, 0 }, Metered(player.Layout));

                player.animDelay = 0;
                form.StartPlay();
                // The slider advances one step per event, so 3 means every event has been played.
                Until(() => Field<int>(form, "SliderValue") == 3 && player.AnimationOn == 1 && !Field<Thread>(form, "animThread").IsAlive);
                // East gets 15 + 10 = 25 and north gets 10.
                Assert.Equal(new double[] { 25, 10 }, Metered(player.Layout));

                // the slider runs past the last event: its right end is the last event, and a drag back from there undoes from it
                TrackBar slider = Field<TrackBar>(form, "sliderTime");
                Label time = Field<Label>(form, "labelTime");
                foreach (int value in new[] { slider.Maximum, 1, 0 })
                {
                    slider.Value = value;
                    // Setting Value in code does not raise Scroll, so the handler is called
                    // directly.
                    typeof(MainForm).GetMethod("slider_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { slider, EventArgs.Empty });
                    if (value == 1)
                    {
                        // At value 1, only the 3600 event (north, 10) remains applied, and east's
                        // two events are undone.
                        Assert.Equal(new double[] { 0, 10 }, Metered(player.Layout));
                        Assert.Equal("2026-01-05 01:00:00", time.Text);
                    }
                }
                // Value 0 undoes every event and shows the start time.
                Assert.Equal(new double[] { 0, 0 }, Metered(player.Layout));
                Assert.Equal("2026-01-05 00:00:00", time.Text);

                // a file that is no recording, opened after one that is, disables the playback again
                Assert.True(Field<Control>(form, "c1ToolBar2").Enabled);
                Assert.False(Load(form, Path.GetTempFileName()));
                Assert.False(Field<Control>(form, "c1ToolBar2").Enabled);
                form.Close();
            }
            File.Delete(file);
        }

        [Fact]
        public void TheWindowOpensWhereAndAsLargeAsItWasLeft()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                // Moves and resizes the first window before closing it, so the second window can
                // be checked against these bounds.
                form.Location = new System.Drawing.Point(200, 100);
                form.Size = new System.Drawing.Size(900, 700);
                Application.DoEvents();
                form.Close();
            }
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                // The reopened window must take the bounds the first window had when it was
                // closed.
                Assert.Equal(new System.Drawing.Rectangle(200, 100, 900, 700), form.Bounds);
                form.Close();
            }
        }
    }
}
