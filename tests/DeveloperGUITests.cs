using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    /// <summary>
    /// The DeveloperGUI joined to a form as the Player joins it, worked through its toolbars and
    /// with mouse events sent to the view's drawing surface.
    /// </summary>
    public class DeveloperGUITests
    {
        /// <summary>Lets the form handle what is queued (the test classes share these helpers).</summary>
        internal static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        internal static ViewPanel View(DeveloperGUI gui)
        {
            return gui.GetManager().ViewArea.GetViews()[0];
        }

        internal static C1Command Command(DeveloperGUI gui, string field)
        {
            return (C1Command)typeof(DeveloperGUI).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui);
        }

        /// <summary>A DeveloperGUI filling the form in Designer mode, as a host holds it, showing the layout.</summary>
        internal static DeveloperGUI Designer(Form form, SceneGraph layout)
        {
            ViewPanel.libType = GraphicsLibrary.OpenTK;
            DeveloperGUI gui = new DeveloperGUI();
            gui.SetSectionBase(new SectionData { Name = "Section" });
            form.ClientSize = new System.Drawing.Size(800, 600);
            form.Controls.Add(gui);
            gui.Dock = DockStyle.Fill;
            gui.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Designer);
            form.Show();
            gui.ModelContent = layout;
            return gui;
        }

        /// <summary>Shows a layout of two drifts, (-50,0,0)-(50,0,0) and (0,0,0)-(50,50,0), as MainForm does.</summary>
        static DeveloperGUI Show(Form form, DeveloperGUI.DisplayLayoutMode mode)
        {
            DeveloperGUI gui = new DeveloperGUI();
            gui.SetSectionBase(new SectionData { Name = "Section" });
            form.ClientSize = new System.Drawing.Size(800, 600);
            form.Controls.Add(gui);
            gui.Dock = DockStyle.Fill;
            gui.SetDisplayMode(mode);
            form.Show();
            SectionData diagonal = ModelTests.Drift("B", 0, 50);
            foreach (Vertex v in diagonal.GetGraph().OfType<Vertex>())
                v.Coord[1] = v.Coord[0];
            gui.ModelContent = ModelTests.Layout(ModelTests.Drift("A", -50, 0, 50), diagonal);
            gui.GetManager().ReInitView();
            gui.RepaintAll();
            Pump();
            return gui;
        }

        static ToolStripItem Button(DeveloperGUI gui, string text)
        {
            return gui.GetToolBar().SelectMany(bar => ((ToolStrip)bar.Controls[0]).Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        static void Click(DeveloperGUI gui, string text)
        {
            Button(gui, text).PerformClick();
            Pump();
        }

        /// <summary>Raises a mouse event on the GL surface that covers the view, as its window's message would.</summary>
        static void Mouse(ViewPanel view, string name, MouseButtons button, int x, int y, int delta = 0)
        {
            Control surface = view.Controls[0];
            typeof(Control).GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(surface, new object[] { new MouseEventArgs(button, name == "MouseMove" ? 0 : 1, x, y, delta) });
            Pump();
        }

        static void Drag(ViewPanel view, int x0, int y0, int x1, int y1)
        {
            Mouse(view, "MouseDown", MouseButtons.Left, x0, y0);
            for (int i = 1; i <= 4; i++)
                Mouse(view, "MouseMove", MouseButtons.Left, x0 + (x1 - x0) * i / 4, y0 + (y1 - y0) * i / 4);
            Mouse(view, "MouseUp", MouseButtons.Left, x1, y1);
        }

        [Fact]
        public void ToolbarsAndMouseMoveTheView()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, DeveloperGUI.DisplayLayoutMode.SchedulingMode);
                ViewPanel view = gui.GetManager().ViewArea.GetViews()[0];
                Assert.Equal(Projection.Perspective, view.Projection);
                int[] fitted = view.Project(50, 50, 0);

                // the wheel zooms in, a translate drag pans; zoom all fits the layout again
                Mouse(view, "MouseWheel", MouseButtons.None, 300, 200, 5 * 120);
                Assert.True(view.ZoomValue > 0, "wheel zoom " + view.ZoomValue);
                Click(gui, "Translate");
                Drag(view, 300, 200, 380, 260);
                Assert.NotEqual(fitted, view.Project(50, 50, 0));
                Click(gui, "Zoom all");
                Assert.Equal(0, view.ZoomValue);
                Assert.Equal(fitted, view.Project(50, 50, 0));

                // top: x to the right, y upwards (Project gives GL window coordinates), z straight at the viewer
                Click(gui, "Show top");
                Assert.Equal(Projection.Top, view.Projection);
                int[] o = view.Project(0, 0, 0), x = view.Project(50, 0, 0), y = view.Project(0, 50, 0), z = view.Project(0, 0, 50);
                Assert.True(x[0] > o[0] + 50 && y[1] > o[1] + 50, "top " + string.Join(",", o.Concat(x).Concat(y)));
                Assert.InRange(x[1], o[1] - 1, o[1] + 1);
                Assert.InRange(y[0], o[0] - 1, o[0] + 1);
                Assert.Equal(o.Take(2), z.Take(2));
                int across = x[0] - o[0];

                // a sideways rotate drag orbits about the upright z: half a turn per view height
                Click(gui, "Rotate horisontal axis");
                Drag(view, 300, 300, 400, 300);
                Assert.NotEqual(Projection.Top, view.Projection);
                o = view.Project(0, 0, 0); x = view.Project(50, 0, 0); z = view.Project(0, 0, 50);
                Assert.Equal(o.Take(2), z.Take(2));
                Assert.InRange(Math.Sqrt(Math.Pow(x[0] - o[0], 2) + Math.Pow(x[1] - o[1], 2)), across - 2, across + 2);
                double turned = Math.Abs(Math.Atan2(x[1] - o[1], x[0] - o[0])) * 180 / Math.PI;
                Assert.InRange(turned, 180.0 * 100 / view.WinSize.Height - 1, 180.0 * 100 / view.WinSize.Height + 1);

                // a frame that slips a pixel sideways has no height: it leaves the zoom as it was
                double zoom = view.ViewFactor;
                Click(gui, "Zoom by frame");
                Drag(view, 300, 300, 301, 300);
                Assert.Equal(zoom, view.ViewFactor);
            }
        }

        [Fact]
        public void EnablePropertiesHideOrDisableTheirButtons()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, DeveloperGUI.DisplayLayoutMode.Designer);
                string[] governed = { "Properties", "Remove", "Draw polyline", "New section", "Expand section", "Move object" };
                Assert.All(governed, text => Assert.True(Button(gui, text).Visible, text));

                gui.EnableProperty = false;
                gui.EnableDelete = false;
                gui.EnableDrawing = false;
                gui.EnableSectioning = false;
                gui.EnableObjects = false;
                Pump();
                Assert.All(governed, text => Assert.False(Button(gui, text).Visible && Button(gui, text).Enabled, text));
                Assert.False(gui.GetObjectArea().Visible);
            }
        }
    }
}
