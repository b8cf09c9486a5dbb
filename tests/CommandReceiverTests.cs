/*
 * Tests that put a DeveloperGUI in Designer mode onto a real form with the OpenTK view, and drive
 * it as a user or a host would: through TriggerEvent, through the surface's protected mouse and
 * key handlers, through private C1Command fields invoked by reflection, and through a timer that
 * answers a file dialog. Results are read back from the view's GL back buffer, from console output
 * captured by Log, from the model's selection and sections, and from the GUI's events. Show, Log,
 * Pixels and Mouse each call Pump before they return. ViewPanel.ShowIntersections and
 * DebugLevelStatus are static, so the tests that change them set them back before ending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensions;
using OpenTK.Graphics.OpenGL;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

using static SyvoLia.Tests.DeveloperGUITests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// Commands that the DeveloperGUI's senders hand the CommandListener, and the events a host of
    /// the GUI hears, in a Designer mode GUI on its own window.
    /// </summary>
    public class CommandReceiverTests
    {
        /// <summary>
        /// The tests assert that this text is absent from the captured console output, which shows
        /// that a command reached a handler.
        /// </summary>
        const string NotHandled = "This command is not handled.";

        /// <summary>
        /// The GUI is set up in a fixed order: Designer mode before the form is shown, then the
        /// layout, a view rebuild and a repaint. A test can therefore read pixels or send mouse
        /// events as soon as this returns. ViewPanel.libType is static, so choosing OpenTK here
        /// holds for every view made afterwards; Pixels depends on it when it casts the view's
        /// first child to GLControl.
        /// </summary>
        static DeveloperGUI Show(Form form, SceneGraph layout)
        {
            ViewPanel.libType = GraphicsLibrary.OpenTK;
            DeveloperGUI gui = new DeveloperGUI { Dock = DockStyle.Fill };
            form.ClientSize = new System.Drawing.Size(800, 600);
            form.Controls.Add(gui);
            gui.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Designer);
            form.Show();
            gui.ModelContent = layout;
            gui.GetManager().ReInitView();
            gui.RepaintAll();
            Pump();
            return gui;
        }

        /// <summary>What Logger.WriteLog writes (to the console) while the work runs.</summary>
        static string Log(Action work)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, so a failing
            // action still leaves the console as it was. Pump is called before the writer is
            // restored, so anything written during it is captured too.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                work();
                Pump();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        /// <summary>Every second pixel of the view, from the top left, as it last drew them (read from its GL buffer, so no window over the view counts).</summary>
        static int[] Pixels(ViewPanel view)
        {
            Pump();
            // Four bytes per pixel for the whole view; for example, an 800 by 600 view needs 4 *
            // 800 * 600 = 1,920,000 bytes.
            byte[] rgba = new byte[4 * view.Width * view.Height];
            ((OpenTK.GLControl)view.Controls[0]).MakeCurrent();
            // MakeCurrent must come before these GL calls so that they read this view's context
            // and not another one.
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(0, 0, view.Width, view.Height, PixelFormat.Rgba, PixelType.UnsignedByte, rgba);
            List<int> pixels = new List<int>();
            for (int y = 0; y < view.Height; y += 2)
                for (int x = 0; x < view.Width; x += 2)
                {
                    // ReadPixels fills rows from the bottom, so row y counted from the top is
                    // buffer row Height - 1 - y. With Height 600, y = 0 reads buffer row 599,
                    // starting at byte 4 * (599 * Width + x).
                    int i = 4 * ((view.Height - 1 - y) * view.Width + x);
                    // Only red, green and blue are read. FromArgb with three arguments sets alpha
                    // to 255, so the buffer's alpha plays no part in any comparison.
                    pixels.Add(System.Drawing.Color.FromArgb(rgba[i], rgba[i + 1], rgba[i + 2]).ToArgb());
                }
            // With a step of 2 both ways, the result has ((Width + 1) / 2) * ((Height + 1) / 2)
            // entries, in rows from the top; for example, 400 * 300 = 120000 for 800 by 600. The
            // intersection test relies on this layout.
            return pixels.ToArray();
        }

        /// <summary>A mouse event (of the left button unless told) at a point of the drawing, through the view's surface.</summary>
        static void Mouse(ViewPanel view, string name, double x, double y, MouseButtons button = MouseButtons.Left)
        {
            // Project gives the point in view pixels with y counted from the bottom, and the event
            // wants y from the top, hence surface.Height - 1 - at[1].
            int[] at = view.Project(x, y, 0);
            Control surface = view.Controls[0];
            // The protected On<name> method of the view's first child is called by reflection, so
            // the surface's own handlers run as they would for a real event. The name must match
            // such a method; otherwise GetMethod returns null and the call throws.
            typeof(Control).GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(surface, new object[] { new MouseEventArgs(button, 1, at[0], surface.Height - 1 - at[1], 0) });
            Pump();
        }

        static void Click(ViewPanel view, double x, double y)
        {
            // A click here is only a press and a release at the same point, with no MouseMove
            // between them.
            Mouse(view, "MouseDown", x, y);
            Mouse(view, "MouseUp", x, y);
        }

        static T Field<T>(DeveloperGUI gui, string name)
        {
            // GetField returns null for a name that DeveloperGUI lacks as a private instance
            // field, and GetValue then throws NullReferenceException. The cast throws if the field
            // holds another type.
            return (T)typeof(DeveloperGUI).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui);
        }

        static IEnumerable<Control> All(Control parent)
        {
            // The order is depth first: each child comes before all of its descendants, and parent
            // itself is not included.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Answers the next file dialog with a path, as a user types it and clicks Open.</summary>
        static void AnswerFileDialog(string path)
        {
            // A WinForms Timer ticks on the UI thread, so it keeps firing while the dialog's
            // message loop runs. It must therefore be started before the command that opens the
            // dialog. Each tick looks for an open form whose type is named DialogForm and returns
            // until one exists.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                if (dialog == null)
                    return;
                // The timer is disposed first, so no later tick answers this dialog a second time
                // or answers a later one.
                timer.Dispose();
                // The path goes into the first editable (DropDown) combo box, and the first button
                // whose text contains Open is clicked. First throws if either is missing.
                All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All(dialog).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void TheSectionInteriorShowsThroughTheNearWalls()
        {
            // a solid tunnel drawn with filled faces
            using (Form form = new Form())
            {
                SectionData drift = ModelTests.Drift("A", -50, 0, 50);
                drift.ProfileID = (int)SectionProfileEnum.SolidFace;
                DeveloperGUI gui = Show(form, ModelTests.Layout(drift));
                gui.TriggerEvent(CommandsAndStates.Zoom, 8);
                // The zoomed view, drawn with the interior hidden, is kept as a baseline. Turning
                // the interior on must change pixels, and turning it off must give back exactly
                // the same ones.
                int[] walls = Pixels(View(gui));

                string log = Log(() => gui.ShowSectionInterior = true);
                Assert.DoesNotContain(NotHandled, log);
                Assert.NotEqual(walls, Pixels(View(gui)));

                gui.ShowSectionInterior = false;
                Assert.Equal(walls, Pixels(View(gui)));
            }
        }

        [Fact]
        public void TheIntersectionsLevelSelectsTheCrossingPointOnly()
        {
            // B leaves A at its middle point, where three lines meet
            SectionData a = ModelTests.Drift("A", -50, 0, 50);
            // The end of A's first edge becomes the shared vertex. The new edge is added to the
            // Connections of both of its vertices, so B's graph joins A's vertex.
            Vertex middle = a.GetGraph().OfType<Edge>().First().End;
            Vertex north = new Vertex(0, 50, 0);
            Edge branch = new Edge(middle, north);
            middle.Connections.Add(branch);
            north.Connections.Add(branch);
            SectionData b = new SectionData { Name = "B" };
            b.AddGraphElement(branch);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, ModelTests.Layout(a, b));
                gui.TriggerEvent(CommandsAndStates.Top);
                // the level Intersections of the selection menu
                C1.Win.C1Command.C1Command level = Field<C1.Win.C1Command.C1Command>(gui, "c1CommandSelectIntersection");
                // The C1Command is run through its non-public Invoke(object) method with a null
                // argument, and the captured log shows whether the command was handled.
                string log = Log(() => typeof(C1.Win.C1Command.C1Command).GetMethod("Invoke", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(level, new object[] { null }));
                Assert.DoesNotContain(NotHandled, log);

                // At this level, a click on A at x 25, away from the crossing, selects nothing. A
                // click on the crossing selects only the middle vertex, which Assert.Single
                // checks.
                Click(View(gui), 25, 0);
                Assert.Empty(gui.ModelContent.GetSelection().GetGraph());
                Click(View(gui), 0, 0);
                Assert.Same(middle, Assert.Single(gui.ModelContent.GetSelection().GetGraph()).Value);

                // a region that holds lines but no crossing point, with whole items only, selects nothing
                gui.TriggerEvent(CommandsAndStates.ImageSensitivity, false);
                // The drag from (20, -10) to (30, 10) spans part of A but not the crossing at the
                // origin.
                Mouse(View(gui), "MouseDown", 20, -10);
                Mouse(View(gui), "MouseMove", 30, 10);
                Mouse(View(gui), "MouseUp", 30, 10);
                Assert.Empty(gui.ModelContent.GetSelection().GetGraph());
            }
        }

        [Fact]
        public void ShowHideIntersectionsMarksTheCrossingAndItsMenuHandsTheHostThePoint()
        {
            // three drifts that begin at one point
            Vertex crossing = new Vertex(0, 0, 0);
            // Each drift holds one edge from the shared crossing vertex. Select's index names the
            // drifts D0, D1 and D2, and all three edges are added to the crossing's Connections.
            SectionData[] drifts = new[] { new Vertex(-50, 0, 0), new Vertex(50, 0, 0), new Vertex(0, 50, 0) }.Select((end, i) =>
            {
                Edge drive = new Edge(crossing, end);
                crossing.Connections.Add(drive);
                end.Connections.Add(drive);
                SectionData drift = new SectionData { Name = "D" + i };
                drift.AddGraphElement(drive);
                return drift;
            }).ToArray();
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, ModelTests.Layout(drifts));
                gui.TriggerEvent(CommandsAndStates.Top);
                ViewPanel view = View(gui);
                Action<string> run = name => typeof(C1.Win.C1Command.C1Command).GetMethod("Invoke", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Field<C1.Win.C1Command.C1Command>(gui, name), new object[] { null });
                // the host gives the crossing point properties of its own
                List<Guid> asked = new List<Guid>();
                // The handler records every id it is asked about and answers true. The later check
                // compares only the distinct ids with the crossing's, so repeated requests pass.
                gui.GetIntersection += id => { asked.Add(id); return true; };
                int[] plain = Pixels(view);

                run("c1CommandShowHideIntersections");
                // Both the static flag and the menu's check mark must follow the command.
                Assert.True(ViewPanel.ShowIntersections && Field<C1.Win.C1Command.C1Command>(gui, "c1CommandShowHideIntersections").Checked);
                int[] marked = Pixels(view), at = view.Project(0, 0, 0);
                // Pixels keeps every second column, so a row has (Width + 1) / 2 entries: 400 for
                // a width of 800, 401 for 801.
                int columns = (view.Width + 1) / 2;
                List<int> changed = Enumerable.Range(0, plain.Length).Where(i => plain[i] != marked[i]).ToList();
                Assert.NotEmpty(changed);
                // Each changed index is turned back into view coordinates: column i % columns * 2
                // from the left, and row i / columns * 2 from the top, flipped to count from the
                // bottom like Project. With columns 400 and Height 600, i = 1201 gives x = 2 and y
                // = 599 - 6 = 593. Both must be within 8 pixels of the crossing's projection.
                Assert.All(changed, i => Assert.True(Math.Abs(i % columns * 2 - at[0]) < 8 && Math.Abs(view.Height - 1 - i / columns * 2 - at[1]) < 8));
                Assert.Equal(new[] { crossing.ID }, asked.Distinct());
                // Running the command again turns the static flag off, so it does not carry into
                // other tests, and the view must draw exactly the baseline again.
                run("c1CommandShowHideIntersections");
                Assert.False(ViewPanel.ShowIntersections);
                Assert.Equal(plain, Pixels(view));

                // a right click at the Intersections level on the selected crossing opens its menu
                Vertex shown = null;
                gui.IntersectionChanged += v => shown = v;
                run("c1CommandSelectIntersection");
                Click(view, 0, 0);
                // the menus open now (Mono keeps the tool strips, and other views' menus may stay open)
                Func<ContextMenuStrip[]> open = () => ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                    .Select(strip => strip.Target).OfType<ContextMenuStrip>().Where(menu => menu.Visible).ToArray();
                // ToolStripManager's private static list of weak references is read by reflection.
                // The menus already visible before the right click are removed from the later
                // list, so only the menu this click opened remains.
                ContextMenuStrip[] before = open();
                Mouse(view, "MouseDown", 0, 0, MouseButtons.Right);
                Mouse(view, "MouseUp", 0, 0, MouseButtons.Right);
                // the menu it opened, clicked as a user does
                ToolStripItem entry = Assert.Single(open().Except(before).SelectMany(menu => menu.Items.Cast<ToolStripItem>()));
                // The opened menu must hold exactly one item, with this text, and clicking it must
                // raise IntersectionChanged with the crossing vertex.
                Assert.Equal("Show intersection properties", entry.Text);
                entry.PerformClick();
                Pump();
                Assert.Same(crossing, shown);
            }
        }

        [Fact]
        public void UpdateReadsASecondDxfFileIntoTheLayout()
        {
            // A new directory with a Guid name under the temp path keeps repeated runs apart. The
            // assertions below expect a section named after the file, Second.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, "Second.dxf");
            // The file has only an ENTITIES section, LF line ends, and two LINE entities on layer
            // Ramp: from (0,20,0) to (10,20,0) and from (10,20,0) to (30,20,0).
            File.WriteAllText(path, "  0\nSECTION\n  2\nENTITIES\n" +
                "  0\nLINE\n  8\nRamp\n 10\n0\n 20\n20\n 30\n0\n 11\n10\n 21\n20\n 31\n0\n" +
                "  0\nLINE\n  8\nRamp\n 10\n10\n 20\n20\n 30\n0\n 11\n30\n 21\n20\n 31\n0\n" +
                "  0\nENDSEC\n  0\nEOF\n");
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, ModelTests.Layout(ModelTests.Drift("A", -50, 0, 50)));
                List<string> added = new List<string>();
                gui.SectionAdded += e => added.Add(((Section)e.Subject).Name);
                // The answer is set up before UpdateFile is triggered, because only the timer's
                // ticks answer the dialog that UpdateFile opens.
                AnswerFileDialog(path);
                string log = Log(() => gui.TriggerEvent(CommandsAndStates.UpdateFile));
                Assert.DoesNotContain(NotHandled, log);

                // Names are sorted, so the check does not depend on the order GetSections returns.
                // SectionAdded must fire for the new section only, not for A.
                Assert.Equal(new[] { "A", "Second" }, gui.ModelContent.GetSections().Select(s => s.Name).OrderBy(n => n));
                Assert.Equal(new[] { "Second" }, added);
                Section second = gui.ModelContent.GetSections().Single(s => s.Name == "Second");
                // Distinct folds the shared point (10,20,0) into one entry, leaving three points.
                // Whole-number coordinates keep string.Join free of decimal separators.
                Assert.Equal(new[] { "0,20,0", "10,20,0", "30,20,0" },
                    second.GetGraph().OfType<Edge>().SelectMany(e => new[] { e.Begin, e.End }).Select(v => string.Join(",", v.Coord)).Distinct().OrderBy(s => s));
            }
        }

        [Fact]
        public void CommandsSwitchedOffByTheirEnablePropertyAreRefused()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, ModelTests.Layout(ModelTests.Drift("A", -50, 0, 50)));
                int shown = 0;
                gui.ShowModelProperties += (scope, sections) => shown++;
                // ShowModelProperties counts calls. Once EnableProperty is off, the same command
                // must log the disabled message and leave the count at 1.
                gui.TriggerEvent(CommandsAndStates.Properties);
                Assert.Equal(1, shown);
                gui.EnableProperty = false;
                Assert.Contains("This command has been disabled.", Log(() => gui.TriggerEvent(CommandsAndStates.Properties)));
                Assert.Equal(1, shown);

                // drawing opens the position window; switching drawing off drops the tool and closes it
                gui.TriggerEvent(CommandsAndStates.DrawPolylines);
                // The visible owned forms of the test form are counted; this is how the position
                // window opened by drawing is detected.
                Assert.Single(form.OwnedForms.Where(f => f.Visible));
                string log = Log(() => gui.EnableDrawing = false);
                Assert.DoesNotContain(NotHandled, log);
                Assert.Empty(form.OwnedForms.Where(f => f.Visible));

                // With drawing off, the command is refused and no owned window appears again.
                Assert.Contains("This command has been disabled.", Log(() => gui.TriggerEvent(CommandsAndStates.DrawPolylines)));
                Assert.Empty(form.OwnedForms.Where(f => f.Visible));
            }
        }

        [Fact]
        public void AHostHearsTheChangesOfTheLayoutAndOfItsSelection()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, ModelTests.Layout(ModelTests.Drift("A", 0, 10, 20), ModelTests.Drift("B", 20, 35)));
                List<string> heard = new List<string>();
                gui.SectionAdded += e => heard.Add("added " + ((Section)e.Subject).Name);
                gui.SectionSelected += e => heard.Add("selected " + ((Section)e.Subject).Name);
                gui.SelectionCleared += e => heard.Add("selection cleared");
                gui.ModelContentChanged += e => heard.Add("content changed");

                gui.TriggerEvent(CommandsAndStates.SelectAll);
                // Only the selected entries are compared, with A heard before B, so any other
                // events raised by SelectAll do not matter.
                Assert.Equal(new[] { "selected A", "selected B" }, heard.Where(h => h.StartsWith("selected")));
                heard.Clear();
                // Transfer from, then to, copies the selected sections, and each copy is reported
                // as added under its name with " - copy".
                gui.TriggerEvent(CommandsAndStates.TransferSectionsFrom);
                gui.TriggerEvent(CommandsAndStates.TransferSectionsTo);
                Assert.Equal(new[] { "added A - copy", "added B - copy" }, heard.Where(h => h.StartsWith("added")));
                // Last() checks that the expected event was the final one heard after each call.
                gui.ClearSelection();
                Assert.Equal("selection cleared", heard.Last());
                gui.ContentChanged();
                Assert.Equal("content changed", heard.Last());

                // Clear of the File menu
                gui.Cleared += e => heard.Add("cleared");
                // Only presence is checked, not position, so events heard after it do not matter.
                gui.TriggerEvent(CommandsAndStates.Init);
                Assert.Contains("cleared", heard);
            }
        }

        [Fact]
        public void TheDesignerSwitchesAndTheDebugKeyAreReceived()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = null;
                // Show runs inside Log, so commands issued while the GUI is set up are also
                // checked for the not-handled message.
                string log = Log(() => gui = Show(form, ModelTests.Layout(ModelTests.Drift("A", -50, 0, 50))));
                Assert.DoesNotContain(NotHandled, log);

                // the selection menu goes with the objects
                C1.Win.C1Command.C1Command menu = Field<C1.Win.C1Command.C1Command>(gui, "c1CommandSelectionMenu");
                Assert.True(menu.Enabled);
                // EnableObjects must switch the selection menu off and back on.
                gui.EnableObjects = false;
                Assert.False(menu.Enabled);
                gui.EnableObjects = true;
                Assert.True(menu.Enabled);

                Control surface = View(gui).Controls[0];
                MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                // The key goes to the surface's protected OnKeyDown. Ctrl+Alt+J must switch the
                // static debug level to EngineFailure, and a second press must switch it back to
                // None, which leaves it as None for later tests.
                log = Log(() => keyDown.Invoke(surface, new object[] { new KeyEventArgs(Keys.J | Keys.Control | Keys.Alt) }));
                Assert.DoesNotContain(NotHandled, log);
                Assert.Equal(ViewPanel.DebugLevel.EngineFailure, ViewPanel.DebugLevelStatus);
                keyDown.Invoke(surface, new object[] { new KeyEventArgs(Keys.J | Keys.Control | Keys.Alt) });
                Assert.Equal(ViewPanel.DebugLevel.None, ViewPanel.DebugLevelStatus);
            }
        }
    }
}
