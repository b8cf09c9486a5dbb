/*
 * Drives a DeveloperGUI on a form shown on screen, as a user would. Commands run through the
 * non-public Invoke of C1Command. Mouse input goes straight to the protected handlers of the
 * view's first child control. What is drawn is read back by copying screen pixels around projected
 * scene points. Each test builds the same two-drift layout with Show, then steps through commands
 * and input and checks the selection, command states, projection and pixels. The input helpers end
 * with Pump so queued work has run before the next assertion.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

using static SyvoLia.Tests.DeveloperGUITests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// The view of a DeveloperGUI held by a form in Designer mode, as a host holds it: selecting
    /// with the mouse, fixed projections, picking points and what the view draws of the model.
    /// </summary>
    public class ViewSelectionTests
    {
        /// <summary>Two drifts, A (-50,0,0)-(50,0,0) and B (0,0,0)-(50,50,0), handed over as a host's SetGraph.</summary>
        static DeveloperGUI Show(Form form)
        {
            // Drift B is made along x from 0 to 50; copying each vertex's x into its y below turns
            // it into the diagonal (0,0,0)-(50,50,0), which meets A only at the origin.
            SectionData diagonal = ModelTests.Drift("B", 0, 50);
            foreach (Vertex v in diagonal.GetGraph().OfType<Vertex>())
                v.Coord[1] = v.Coord[0];
            // A gets three points, at -50, 0 and 50, so a click at x = -25 falls on A's line
            // between -50 and 0 and far from B.
            DeveloperGUI gui = Designer(form, ModelTests.Layout(ModelTests.Drift("A", -50, 0, 50), diagonal));
            Pump();
            return gui;
        }

        /// <summary>Runs a command as a click on one of its links does.</summary>
        static void Click(DeveloperGUI gui, string field)
        {
            // Invoke on C1Command is not public, so it is found by reflection and called on the
            // command with a single null argument.
            typeof(C1Command).GetMethod("Invoke", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Command(gui, field), new object[] { null });
            Pump();
        }

        static void Mouse(ViewPanel view, string name, MouseButtons button, int x, int y)
        {
            // The first child control is the surface that takes mouse input, so its protected
            // OnMouseDown, OnMouseMove or OnMouseUp is called directly with a built event; the
            // click count is 0 for a move and 1 for a press or release.
            Control surface = view.Controls[0];
            typeof(Control).GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(surface, new object[] { new MouseEventArgs(button, name == "MouseMove" ? 0 : 1, x, y, 0) });
            Pump();
        }

        /// <summary>Presses at one scene point and lets go at another (window rows counted from the top).</summary>
        static void Drag(ViewPanel view, double[] from, double[] to)
        {
            // Project gives window coordinates with rows counted from the bottom, and h minus that
            // row gives the row from the top that mouse events use: with a client height of 300,
            // projected row 100 becomes row 199.
            int[] a = view.Project(from[0], from[1], from[2]), b = view.Project(to[0], to[1], to[2]);
            int h = view.ClientSize.Height - 1;
            Mouse(view, "MouseDown", MouseButtons.Left, a[0], h - a[1]);
            // Three moves at one third, two thirds and all of the way, with integer steps: from
            // column 100 to 160 they land on 120, 140 and 160. A press and release at the same
            // point acts as a click.
            for (int i = 1; i <= 3; i++)
                Mouse(view, "MouseMove", MouseButtons.Left, a[0] + (b[0] - a[0]) * i / 3, h - (a[1] + (b[1] - a[1]) * i / 3));
            Mouse(view, "MouseUp", MouseButtons.Left, b[0], h - b[1]);
        }

        [Fact]
        public void AClickSelectsASectionAndARegionSelectsTwo()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                SceneGraph scene = gui.ModelContent;
                // In select mode a click on A at x = -25 picks the whole section; with a single
                // section selected, Merge stays disabled.
                Click(gui, "c1CommandSelect");
                Drag(view, new double[] { -25, 0, 0 }, new double[] { -25, 0, 0 });
                Assert.Equal(new[] { "A" }, scene.GetSelection().GetSections().Select(s => s.Name));
                Assert.True(Command(gui, "c1CommandShowProperties").Enabled);
                Assert.True(Command(gui, "c1CommandRemove").Enabled);
                Assert.False(Command(gui, "c1CommandMerge").Enabled);

                // A region from (-60,-10) to (60,60) encloses both drifts, so both are selected,
                // and with two sections Merge is enabled.
                Drag(view, new double[] { -60, -10, 0 }, new double[] { 60, 60, 0 });
                Assert.Equal(new[] { "A", "B" }, scene.GetSelection().GetSections().Select(s => s.Name).OrderBy(n => n));
                Assert.True(Command(gui, "c1CommandMerge").Enabled);

                // at the level Lines/Points a click selects the line under it
                Click(gui, "c1CommandSelectKeyPoints");
                Drag(view, new double[] { -25, 0, 0 }, new double[] { -25, 0, 0 });
                Assert.Empty(scene.GetSelection().GetSections());
                Edge line = Assert.IsType<Edge>(Assert.Single(scene.GetSelection().GetGraph()).Value);
                // A's points are -50, 0 and 50, so the line under x = -25 runs from -50 to 0; the
                // ends are sorted so the check does not depend on which one is Begin.
                Assert.Equal(new double[] { -50, 0 }, new[] { line.Begin.Coord[0], line.End.Coord[0] }.OrderBy(x => x));
            }
        }

        [Fact]
        public void SelectAllIsDrawnAndVisibleHidesASection()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                SceneGraph scene = gui.ModelContent;
                // the selection is drawn white over the sections' own colour
                Section a = scene.GetSections().First(s => s.Name == "A");
                // Pure red with section colours switched on, so the pixels around (-25,0) show red
                // before anything is selected.
                a.Colour = new float[] { 1f, 0f, 0f, 1f };
                gui.DrawUsingSectionColour = true;
                Assert.Contains(new byte[] { 255, 0, 0 }, Pixels(view, -25, 0));
                // Selecting A through the GUI enables Show properties; Select all then adds B,
                // giving two selected sections and enabling Merge.
                gui.Select(a);
                Assert.True(Command(gui, "c1CommandShowProperties").Enabled);
                Click(gui, "c1CommandSelectAll");
                Assert.Equal(2, scene.GetSelection().SectionCount);
                Assert.True(Command(gui, "c1CommandMerge").Enabled);
                Assert.Contains(new byte[] { 255, 255, 255 }, Pixels(view, -25, 0));
                Assert.DoesNotContain(new byte[] { 255, 0, 0 }, Pixels(view, -25, 0));
                Click(gui, "c1CommandSelectAll");

                // Visible in the section's context menu hides it: not drawn, not picked
                Click(gui, "c1CommandSelect");
                Drag(view, new double[] { -25, 0, 0 }, new double[] { -25, 0, 0 });
                // The context menu is opened at window point (10,10) after the click on A; Visible
                // starts checked because A is shown.
                gui.GetManager().ShowPopupMenu(view, new System.Drawing.Point(10, 10), 3);
                Assert.True(Command(gui, "c1CommandVisible").Checked);
                Click(gui, "c1CommandVisible");
                Assert.False(a.VisibleByUser);
                // All nine pixels are black once A is hidden, and a click on its place then
                // selects nothing.
                Assert.All(Pixels(view, -25, 0), c => Assert.Equal(new byte[] { 0, 0, 0 }, c));
                Drag(view, new double[] { -25, 0, 0 }, new double[] { -25, 0, 0 });
                Assert.Empty(scene.GetSelection().GetSections());
                Click(gui, "c1CommandVisibleAll");
                // Show all brings A back: some pixel near it has a red channel above 200.
                Assert.Contains(Pixels(view, -25, 0), c => c[0] > 200);
            }
        }

        /// <summary>
        /// Update on the drawing surface runs its pending paint at once, so a screen copy taken
        /// afterwards shows the state after Repaint.
        /// </summary>
        static void Redraw(ViewPanel view)
        {
            view.Repaint();
            view.Controls[0].Update();
            Pump();
        }

        /// <summary>The colours (RGB) the screen shows within a pixel of a scene point after a redraw.</summary>
        static byte[][] Pixels(ViewPanel view, double x, double y)
        {
            Redraw(view);
            int[] w = view.Project(x, y, 0);
            // Height - 1 - row is the point's row from the top; one less, and one column less,
            // gives the corner up and to the left, so the 3x3 copy is centred on the point.
            // CopyFromScreen reads what is on screen, so the form must be shown and uncovered.
            System.Drawing.Point corner = view.PointToScreen(new System.Drawing.Point(w[0] - 1, view.ClientSize.Height - 2 - w[1]));
            using (var shot = new System.Drawing.Bitmap(3, 3))
            {
                using (var canvas = System.Drawing.Graphics.FromImage(shot))
                    canvas.CopyFromScreen(corner, System.Drawing.Point.Empty, shot.Size);
                // The nine colours come row by row: index i is column i % 3 and row i / 3, so
                // index 4 is the point itself.
                return Enumerable.Range(0, 9).Select(i => shot.GetPixel(i % 3, i / 3)).Select(c => new[] { c.R, c.G, c.B }).ToArray();
            }
        }

        [Fact]
        public void ShowTopAllowsDrawingAndSnapsToAPoint()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                // ShowStatusMessage is a static event, so the handler is removed in finally;
                // otherwise later tests would keep adding to this list.
                var messages = new System.Collections.Generic.List<string>();
                DeveloperGUI.StatusDelegate status = m => messages.Add(m);
                DeveloperGUI.ShowStatusMessage += status;
                try
                {
                    // Drawing a polyline in the perspective view gives one status message. After
                    // Show top, with all selected and Move object chosen, the same command adds no
                    // further message.
                    Click(gui, "c1CommandDrawPolyLine");
                    Assert.Single(messages);
                    Click(gui, "c1CommandShowTop");
                    Assert.True(view.IsFixedProjection());
                    Click(gui, "c1CommandSelectAll");
                    Click(gui, "c1CommandMoveObject");
                    Click(gui, "c1CommandDrawPolyLine");
                    Assert.Single(messages);

                    // snap to point: the marker turns green near a point, red away from one
                    Click(gui, "c1CommandSnap");
                    // The snap marker's colour is read after moves with no button held: 2 pixels
                    // from the end point (50,0,0) it is green, and at (-25,20), 20 units off any
                    // line, it is red.
                    Snap snap = (Snap)view.GetGraphics(ViewFeatures.Snap);
                    int[] p = view.Project(50, 0, 0);
                    Mouse(view, "MouseMove", MouseButtons.None, p[0] + 2, view.ClientSize.Height - 1 - p[1]);
                    Assert.Equal(Colour.Green.RGBa, snap.GetColour());
                    p = view.Project(-25, 20, 0);
                    Mouse(view, "MouseMove", MouseButtons.None, p[0], view.ClientSize.Height - 1 - p[1]);
                    Assert.Equal(Colour.Red.RGBa, snap.GetColour());

                    Click(gui, "c1CommandShowPersp");
                    Assert.False(view.IsFixedProjection());
                }
                finally
                {
                    DeveloperGUI.ShowStatusMessage -= status;
                }
            }
        }

        /// <summary>An item whose line runs 10 units up from its position (x, -20, 0).</summary>
        static MovingObject Item(string name, double x, float[] colour)
        {
            // The edge runs from (0,0,0) to (0,10,0) in the item's own space and the position
            // moves it to (x,-20,0), so it covers y from -20 to -10 with its middle at y = -15.
            MovingObject item = new MovingObject(name);
            item.Set3DModel(new Graph[] { new Edge(new Vertex(0, 0, 0), new Vertex(0, 10, 0)) }, null);
            item.GetSpace().SetPosition(new Vertex(x, -20, 0));
            item.Colour = colour;
            return item;
        }

        static byte[] Colour255(float[] colour)
        {
            // Only red, green and blue are kept, each scaled to 0-255 with truncation: 1f gives
            // 255 and 0f gives 0, matching the screen bytes for these pure colours.
            return colour.Take(3).Select(c => (byte)(c * 255)).ToArray();
        }

        [Fact]
        public void ObjectsVehiclesStaticStructuresAndDotPlotPointsAreDrawn()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                SceneGraph scene = gui.ModelContent;
                float[] magenta = { 1, 0, 1, 1 }, cyan = { 0, 1, 1, 1 }, yellow = { 1, 1, 0, 1 }, blue = { 0, 0, 1, 1 };
                // Each kind of item sits at its own x (-40, -20, 20 and 40) and has its own
                // colour, so a pixel check near (x,-15) tells which kind was drawn.
                scene.AddObject(Item("Loader", -40, magenta));
                scene.GetObject(0).Colour = magenta;
                scene.AddVehicle(Item("Truck", -20, cyan));
                scene.AddImage(Item("Ramp", 20, yellow));
                // a dot-plot point as the block model import makes it: a lone vertex at its place
                MovingObject point = new MovingObject("Dots 1");
                point.Set3DModel(new Graph[] { new Vertex(40, -15, 0) }, null);
                // The lone vertex already holds its place (40,-15,0), so the item's position is
                // the origin.
                point.GetSpace().SetPosition(new Vertex(new double[3]));
                point.Colour = blue;
                scene.AddBlockModel(point);
                gui.RepaintAll();

                Assert.Contains(Colour255(magenta), Pixels(view, -40, -15));
                Assert.Contains(Colour255(cyan), Pixels(view, -20, -15));
                Assert.Contains(Colour255(yellow), Pixels(view, 20, -15));
                Assert.Contains(Colour255(blue), Pixels(view, 40, -15));

                // Show/hide objects hides the objects, and only them
                ToolbarClick(gui, "Show/hide objects");
                Assert.DoesNotContain(Colour255(magenta), Pixels(view, -40, -15));
                Assert.Contains(Colour255(yellow), Pixels(view, 20, -15));
                ToolbarClick(gui, "Show/hide objects");
                Assert.Contains(Colour255(magenta), Pixels(view, -40, -15));

                // a selected object and static structure are drawn in the selection colour (white on black) until the selection is cleared
                scene.GetSelection().AddObject(scene.GetObject(0));
                scene.GetSelection().AddImage(scene.GetImageAt(0));
                byte[] white = { 255, 255, 255 };
                Assert.Contains(white, Pixels(view, -40, -15));
                Assert.Contains(white, Pixels(view, 20, -15));
                scene.GetSelection().Clear();
                Assert.DoesNotContain(white, Pixels(view, -40, -15));
            }
        }

        static void ToolbarClick(DeveloperGUI gui, string text)
        {
            // Each toolbar's first control is a ToolStrip. The items of all of them are searched
            // by text and the first match is clicked, so an unknown text throws from First.
            gui.GetToolBar().SelectMany(bar => ((ToolStrip)bar.Controls[0]).Items.Cast<ToolStripItem>()).First(i => i.Text == text).PerformClick();
            Pump();
        }

        [Fact]
        public void DirectionMarkersAreTheirRelativeSizeOfTheView()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                Click(gui, "c1CommandShowTop");
                // The direction marker is made visible in the top view; its width in scene units
                // is taken as twice the non-public field scalar.
                DriveDevelopment.Direction direction = (DriveDevelopment.Direction)view.GetGraphics(ViewFeatures.Direction);
                direction.SetVisible(true);
                foreach (float zoom in new[] { 0f, 2f })
                {
                    view.ZoomTo(zoom);
                    Redraw(view);
                    double width = 2 * (double)typeof(DriveDevelopment.Direction).GetField("scalar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(direction);
                    // At zoom 0 and 2 alike, the marker's projected width must be 2% of the view's
                    // height, give or take a pixel: with a height of 400, that is 7 to 9 pixels.
                    Assert.InRange(view.Project(width, 0, 0)[0] - view.Project(0, 0, 0)[0], 0.02 * view.ClientSize.Height - 1, 0.02 * view.ClientSize.Height + 1);
                }
            }
        }

        [Fact]
        public void ZoomAllFitsANewModelAndFindIDCentresAPoint()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                int[] centre = { view.ClientSize.Width / 2, view.ClientSize.Height / 2 };
                Click(gui, "c1CommandShowTop");
                // what the host hands over after the first layout is fitted
                gui.ModelContent = ModelTests.Layout(ModelTests.Drift("C", 200, 300, 400));
                ToolbarClick(gui, "Zoom all");
                int[] middle = view.Project(300, 0, 0);
                // C runs from 200 to 400 along x, so Zoom all puts 300 at the centre and fits the
                // 200-unit length to 90% of the view's height: with a height of 400, about 360
                // pixels.
                Assert.InRange(middle[0], centre[0] - 2, centre[0] + 2);
                Assert.InRange(view.Project(400, 0, 0)[0] - view.Project(200, 0, 0)[0], (int)(0.9 * view.ClientSize.Height) - 2, (int)(0.9 * view.ClientSize.Height) + 2);

                // an import adds to the model: Zoom all takes it in
                SectionData d = ModelTests.Drift("D", 400, 600);
                // Both the section and its graph items are added to the model, so Zoom all sees
                // bounds from 200 to 600 and centres x = 400.
                gui.ModelContent.AddSection(d);
                foreach (Graph g in d.GetGraph())
                    gui.ModelContent.GetGraph().Add(g);
                ToolbarClick(gui, "Zoom all");
                Assert.InRange(view.Project(400, 0, 0)[0], centre[0] - 2, centre[0] + 2);

                // FindID on a point centres it in the perspective view at the zoom it has (a pan
                // in the perspective is exact at the depth of the view's centre only)
                Click(gui, "c1CommandShowPersp");
                // D's last graph item is taken as its point at x = 600, and FindID with true must
                // return that same object.
                Vertex far = (Vertex)d.GetGraph().Last();
                Assert.Same(far, gui.FindID(far.ID, true));
                int[] p = view.Project(600, 0, 0);
                Assert.InRange(p[0], centre[0] - 15, centre[0] + 15);
                Assert.InRange(p[1], centre[1] - 15, centre[1] + 15);
                // The zoom stays at 0, and the pixels near the point have some channel brighter
                // than 100.
                Assert.Equal(0, view.ZoomValue);
                Assert.Contains(Pixels(view, 600, 0), c => c.Any(v => v > 100));
            }
        }

        [Fact]
        public void ZoomAllFitsAStaticStructureInALayoutWithoutSections()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                Click(gui, "c1CommandShowTop");
                // An empty layout, so the structure alone sets the bounds.
                gui.ModelContent = ModelTests.Layout();
                // a structure as the import places it: its lines about a position, 200 to 400 along x
                MovingObject structure = new MovingObject("Ramp");
                // The edge from 0 to 200, placed about position 200, covers x from 200 to 400, so
                // the checks match the section case: 300 in the middle and 200 units over 90% of
                // the height.
                structure.Set3DModel(new Graph[] { new Edge(new Vertex(0, 0, 0), new Vertex(200, 0, 0)) }, null);
                structure.GetSpace().SetPosition(new Vertex(200, 0, 0));
                gui.ModelContent.AddImage(structure);
                ToolbarClick(gui, "Zoom all");
                Assert.InRange(view.Project(300, 0, 0)[0], view.ClientSize.Width / 2 - 2, view.ClientSize.Width / 2 + 2);
                Assert.InRange(view.Project(400, 0, 0)[0] - view.Project(200, 0, 0)[0], (int)(0.9 * view.ClientSize.Height) - 2, (int)(0.9 * view.ClientSize.Height) + 2);
            }
        }

        [Fact]
        public void ZoomAllCentresTheLayoutAfterANewRotationCentreAndATurn()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                Click(gui, "c1CommandSetRotCenter");
                // In Set rotation centre mode, a click at B's far end (50,50,0) sets the rotation
                // centre, and the scene is then turned before Zoom all.
                Drag(view, new double[] { 50, 50, 0 }, new double[] { 50, 50, 0 });
                view.RotateScene(200, 100);
                ToolbarClick(gui, "Zoom all");
                // the middle of the layout's bounds, (0,25,0), is in the middle of the view
                int[] middle = view.Project(0, 25, 0);
                Assert.InRange(middle[0], view.ClientSize.Width / 2 - 2, view.ClientSize.Width / 2 + 2);
                Assert.InRange(middle[1], view.ClientSize.Height / 2 - 2, view.ClientSize.Height / 2 + 2);
            }
        }

        [Fact]
        public void ZoomToFillsTheViewWithTheSelectionCentred()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                // The layout's first section is selected; the checks below treat it as A, from -50
                // to 50 along x.
                gui.ModelContent.GetSelection().AddSection(gui.ModelContent.GetSection(0));
                foreach (string projection in new[] { "c1CommandShowPersp", "c1CommandShowTop" })
                {
                    // Each projection starts from Zoom all before Zoom to selection, so the result
                    // does not depend on the zoom left by the previous pass.
                    Click(gui, projection);
                    ToolbarClick(gui, "Zoom all");
                    Click(gui, "c1CommandZoomToSelection");
                    // A's ends lie within the view, A spans most of its width and its middle is near the view's centre
                    int[] a = view.Project(-50, 0, 0), b = view.Project(50, 0, 0), size = { view.ClientSize.Width, view.ClientSize.Height };
                    for (int i = 0; i < 2; i++)
                    {
                        // For i = 0 the check is on columns and width, for i = 1 on rows and
                        // height: both ends lie inside, and their middle is within 15 pixels of
                        // the view's middle.
                        Assert.All(new[] { a[i], b[i] }, w => Assert.InRange(w, 0, size[i]));
                        Assert.InRange((a[i] + b[i]) / 2, size[i] / 2 - 15, size[i] / 2 + 15);
                    }

                    // A lies along x, so its projected length across the columns must be at least
                    // 80% of the view's width.
                    Assert.InRange(Math.Abs(b[0] - a[0]), 0.8 * size[0], size[0]);
                }
            }
        }
    }
}
