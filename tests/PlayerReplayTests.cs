using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLiaPlayer;
using Xunit;

namespace SyvoLia.Tests
{
    /// <summary>
    /// The Player playing again (after the end, after a stop, in a loop), its appearance toggles,
    /// and the keyboard and wheel of its view.
    /// </summary>
    public class PlayerReplayTests
    {
        static T Field<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>Opens a recording of two sections (see PlayerTests) in a shown Player.</summary>
        static void Play(Action<MainForm, SimPlayer> job)
        {
            string file = (string)typeof(PlayerTests).GetMethod("Record", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.True((bool)typeof(PlayerTests).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { form, file }));
                SimPlayer player = Field<SimPlayer>(form, "simPlayer");
                player.animDelay = 0;
                job(form, player);
                form.Close();
            }
            File.Delete(file);
        }

        static double[] Metered(SimPlayer player)
        {
            return player.Layout.GetSections().Select(s => s.Appearances.Count == 0 ? 0 : s.Appearances[0].Length).ToArray();
        }

        static bool Ended(MainForm form)
        {
            Thread thread = Field<Thread>(form, "animThread");
            return thread != null && !thread.IsAlive;
        }

        static void Click(object ribbonItem)
        {
            ToolStripItem item = (ToolStripItem)ribbonItem.GetType().GetProperty("Item", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbonItem);
            item.PerformClick();
        }

        [Fact]
        public void StartAfterTheEndOrAStopAndLoopReplayFromTheFirstEvent()
        {
            Play((form, player) =>
            {
                TrackBar slider = Field<TrackBar>(form, "sliderTime");
                form.StartPlay();
                Until(() => Ended(form) && Field<int>(form, "SliderValue") == 3);
                Assert.Equal(new double[] { 25, 10 }, Metered(player));

                // after the end: all three events again (North's 10 m is the first)
                form.StartPlay();
                Until(() => Ended(form) && Field<int>(form, "SliderValue") == 3);
                Assert.Equal(new double[] { 25, 10 }, Metered(player));

                // stop after the first event: the next start begins with the first event again
                player.animDelay = 20000;   // DoEvent waits 2e9 loop steps after each event
                List<int> positions = new List<int>();
                slider.ValueChanged += (s, e) => positions.Add(slider.Value);
                form.StartPlay();
                Until(() => positions.Contains(1));
                typeof(MainForm).GetMethod("StopPlay", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                player.animDelay = 0;
                Until(() => Ended(form));
                positions.Clear();
                form.StartPlay();
                Until(() => Ended(form) && Field<int>(form, "SliderValue") == 3);
                Assert.Equal(new[] { 0, 1, 2, 3 }, positions);
                Assert.Equal(new double[] { 25, 10 }, Metered(player));

                // Loop: the slider and the time run to the end and start over, again and again
                positions.Clear();
                Label time = Field<Label>(form, "labelTime");
                List<string> times = new List<string>();
                time.TextChanged += (s, e) => times.Add(time.Text.Substring(11));
                Field<C1.Win.C1Command.C1Command>(form, "cCommandLoop").Checked = true;
                form.StartPlay();
                Until(() => positions.Count >= 12);
                Field<C1.Win.C1Command.C1Command>(form, "cCommandLoop").Checked = false;
                Until(() => Ended(form));
                Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 }, positions.Take(12));
                Assert.Equal(new[] { "00:00:00", "01:00:00", "02:00:00", "03:00:00", "00:00:00", "01:00:00" }, times.Take(6));
            });
        }

        [Fact]
        public void TheAppearanceTogglesSetHowTheUnmeteredPartsAreDrawn()
        {
            Play((form, player) =>
            {
                form.StartPlay();
                Until(() => Ended(form) && Field<int>(form, "SliderValue") == 3);
                // East (40 m) has 25 m metered: the view draws its states in their profiles and the
                // other 15 m, as all of North's rest, in the section's own profile
                Click(Field<object>(form, "ribbonToggleButtonSolid"));
                Assert.Equal((int)SectionProfileEnum.SolidFace, SceneGraph.SectionUndevelopedAnimation.ProfileID);
                Assert.All(player.Layout.GetSections(), s => Assert.Equal((int)SectionProfileEnum.SolidFace, s.ProfileID));
                // solid faces are filled, wireframe faces are not
                Assert.True(((Extrusion)ViewPanel.GetGraphicsByIdFromProfiles((int)SectionProfileEnum.SolidFace)).GetFill());
                Assert.False(((Extrusion)ViewPanel.GetGraphicsByIdFromProfiles((int)SectionProfileEnum.WireframeFace)).GetFill());
                // translucent faces are blended, with an alpha (1 - Translucence) below the solid's
                Assert.True(((Extrusion)ViewPanel.GetGraphicsByIdFromProfiles((int)SectionProfileEnum.TranslucentFace)).GetOpacity() && form.PlayControl.Translucence > 0);
                Click(Field<object>(form, "ribbonToggleButtonCentreLine"));
                Assert.False(Field<C1.Win.C1Ribbon.RibbonToggleButton>(form, "ribbonToggleButtonSolid").Pressed);
                Assert.All(player.Layout.GetSections(), s => Assert.Equal((int)SectionProfileEnum.CentreLine, s.ProfileID));
                Assert.IsType<Line>(ViewPanel.GetGraphicsByIdFromProfiles(player.Layout.GetSections()[1].ProfileID));

                // a host's view settings reach both animation templates (shared: put back after)
                try
                {
                    form.PlayControl.ModelViewSettings = new ModelViewProperties { AnimationUndevelopedSection = SectionProfileEnum.TranslucentFace, AnimationDevelopedSection = SectionProfileEnum.WireframeFace };
                    Assert.Equal((int)SectionProfileEnum.TranslucentFace, SceneGraph.SectionUndevelopedAnimation.ProfileID);
                    Assert.Equal((int)SectionProfileEnum.WireframeFace, SceneGraph.SectionDevelopedAnimation.ProfileID);
                }
                finally
                {
                    SceneGraph.SectionUndevelopedAnimation.ProfileID = (int)SectionProfileEnum.CentreLine;
                    SceneGraph.SectionDevelopedAnimation.ProfileID = (int)SectionProfileEnum.SolidFace;
                }
            });
        }

        static void XDoTool(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void AClickGivesTheViewTheKeysAndAWheelNotchZoomsOnce()
        {
            Play((form, player) =>
            {
                form.Location = new System.Drawing.Point(0, 0);
                ViewPanel view = form.PlayControl.ModelView.GetViews()[0];
                Control surface = view.Controls[0];
                System.Drawing.Point centre = surface.PointToScreen(new System.Drawing.Point(surface.Width / 2, surface.Height / 2));
                // the middle button, which navigates (Mono focuses a control on the left button only)
                XDoTool("mousemove " + centre.X + " " + centre.Y + " click 2");
                Assert.True(surface.Focused);

                float zoom = view.ZoomValue;
                XDoTool("click 4");
                // a notch up zooms in once, by as much as a 120 pixel drag moves on the 2D surface
                double expected = Math.Log(1 + 240.0 / view.ClientSize.Height, 2);
                Assert.True(expected > 0.3);
                Assert.Equal(expected, view.ZoomValue - zoom, 3);

                ViewGraphics axis = view.GetGraphics(ViewFeatures.AXIS);
                bool shown = axis.IsVisible();
                XDoTool("key shift+x shift+a");
                Assert.NotEqual(shown, axis.IsVisible());
            });
        }
    }
}
