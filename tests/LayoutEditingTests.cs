/*
 * Drives layout editing in a DeveloperGUI the way a user would: toolbar clicks, C1Command
 * invocations looked up by field name, and mouse and key events sent to the view's surface
 * control, with Pump called after each action. Each test builds a LayoutData with Section, which
 * joins new edges to vertices already at the same points, and shows it from the top with Show. It
 * then checks the layout's sections, graph and selection, or the owned settings windows found by
 * title. Message boxes are answered by Answer, which must be set up before the click that raises
 * them. Ends turns a section into a sorted, rounded string, so edge order and direction do not
 * affect comparisons.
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
    /// Layout editing in a DeveloperGUI held by a form in Designer mode, as a host holds it: the
    /// commands as its toolbars and menus send them, mouse and keys on the view seen from the top.
    /// </summary>
    public class LayoutEditingTests
    {
        static DeveloperGUI Show(Form form, SceneGraph layout)
        {
            DeveloperGUI gui = Designer(form, layout);
            // The view is set up again before Show top is clicked, so every test starts in the top
            // view, where Mouse's points (x, y, 0) of the plane are projected.
            gui.GetManager().ReInitView();
            Click(gui, "Show top");
            return gui;
        }

        /// <summary>A section through the given points of the plane, joined to the layout's points there.</summary>
        static SectionData Section(SceneGraph layout, string name, params double[] xy)
        {
            // The section gets only edges here; the vertices reach the layout through the
            // section's graph, which is merged into the layout's graph below.
            SectionData section = new SectionData { Name = name };
            Vertex previous = null;
            // xy is read as (x, y) pairs with z always 0. For example, -50, 0, 0, 0, 50, 0 gives
            // three points and two edges. An odd count of numbers throws when xy[i + 1] is read
            // for the last x.
            for (int i = 0; i < xy.Length; i += 2)
            {
                // A point the layout already has is reused rather than duplicated. In the first
                // test, B starts at the origin and takes A's middle vertex there, so the two
                // sections meet at one shared joint.
                Vertex v = layout.GetVertexAtPoint(new[] { xy[i], xy[i + 1], 0 }) ?? new Vertex(xy[i], xy[i + 1], 0);
                if (previous != null)
                {
                    Edge e = new Edge(previous, v);
                    // The edge is added to both vertices' Connections because later tests count a
                    // joint's connections and follow Opposite from it.
                    previous.Connections.Add(e);
                    v.Connections.Add(e);
                    section.AddGraphElement(e);
                }
                previous = v;
            }
            // The section is added first, and then its graph elements are merged in.
            layout.AddSection(section);
            // Elements are added only when their ID is not already in the layout's graph, so a
            // reused vertex such as the origin above is not added a second time.
            foreach (Graph g in section.GetGraph())
                if (!layout.GetGraph().ContainsKey(g.ID))
                    layout.GetGraph().Add(g);
            return section;
        }

        static ToolStripItem Button(DeveloperGUI gui, string text)
        {
            return gui.GetToolBar().SelectMany(bar => ((ToolStrip)bar.Controls[0]).Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        /// <summary>Clicks a command as its toolbar button or menu entry does.</summary>
        static void Click(DeveloperGUI gui, string text)
        {
            // Each toolbar's first control is its ToolStrip. First throws if no item carries that
            // text, so a renamed label fails the test at this line rather than clicking nothing.
            gui.GetToolBar().SelectMany(bar => ((ToolStrip)bar.Controls[0]).Items.Cast<ToolStripItem>()).First(i => i.Text == text).PerformClick();
            Pump();
        }

        static void Menu(DeveloperGUI gui, string field)
        {
            // Commands that have no toolbar button are reached through the C1Command that Command
            // returns for the field name, and its non-public Invoke is called with a null
            // argument.
            typeof(C1Command).GetMethod("Invoke", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Command(gui, field), new object[] { null });
            Pump();
        }

        /// <summary>Moves to a point (of the plane unless z is given) on the view's surface and presses and releases a mouse button there.</summary>
        static void Mouse(DeveloperGUI gui, MouseButtons button, double x, double y, double z = 0)
        {
            ViewPanel view = View(gui);
            // Project gives pixel coordinates with y counting upward, while MouseEventArgs counts
            // y down from the top of the surface. With a surface 400 high and a projected y of
            // 100, the event is at y 300.
            int[] at = view.Project(x, y, z);
            Control surface = view.Controls[0];
            MouseEventArgs e = new MouseEventArgs(button, 1, at[0], surface.Height - at[1], 0);
            // Move, down and up are sent in this order with the same arguments, so the view sees
            // the pointer over the point before the press, as it would with a real click.
            foreach (string name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(surface, new object[] { e });
            Pump();
        }

        /// <summary>Selects the section under a point of the plane and opens Set startpoint for it.</summary>
        static Form Startpoint(DeveloperGUI gui, double x, double y)
        {
            // The section has to be selected before Set startpoint is opened, so the command works
            // on the section clicked at (x, y).
            Menu(gui, "c1CommandSelectSection");
            Mouse(gui, MouseButtons.Left, x, y);
            Menu(gui, "c1CommandSetStartpoint");
            return Window(gui, "Startpoint");
        }

        static void Key(DeveloperGUI gui, Keys key)
        {
            // Only OnKeyDown is sent; no key-up follows.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(View(gui).Controls[0], new object[] { new KeyEventArgs(key) });
            Pump();
        }

        /// <summary>Answers the message box with the given caption, once it shows, with the given button.</summary>
        static void Answer(string caption, string button)
        {
            // The timer polls every 20 ms until a form with that caption and a button with that
            // text exist, then disposes itself and clicks once. It must be started before the
            // action that shows the box.
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == caption);
                // Ampersands are removed before comparing, so a mnemonic caption such as "&Yes"
                // matches "Yes".
                Button answer = box?.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                if (answer == null)
                    return;
                timer.Dispose();
                answer.PerformClick();
            };
            timer.Start();
        }

        /// <summary>The settings window with the given title that the GUI's form owns.</summary>
        static Form Window(DeveloperGUI gui, string title)
        {
            // Returns null when no visible owned form has that title, which tests use with
            // Assert.Null to check that a window closed. It throws if two visible owned forms
            // share the title.
            return gui.FindForm().OwnedForms.SingleOrDefault(f => f.Text == title && f.Visible);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers nested controls, and Single throws unless exactly one control has
            // that name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        static void Press(Control button)
        {
            ((Button)button).PerformClick();
            Pump();
        }

        static string Ends(Section section)
        {
            // Coordinates are rounded to whole numbers, so an end at 10.2 reads as "10".
            Func<Vertex, string> at = v => string.Join(",", v.Coord.Select(c => Math.Round(c)));
            // Each edge's two ends are sorted ordinally and then the edges are sorted. '-' sorts
            // before digits, so the edge from (0,0,0) to (-25,0,0) reads "-25,0,0-0,0,0" whichever
            // way it was built.
            return string.Join(" ", section.GetGraph().OfType<Edge>().Select(e => string.Join("-", new[] { at(e.Begin), at(e.End) }.OrderBy(s => s, StringComparer.Ordinal))).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void ANewSectionFromPickedPointsIsKeptAndExpandSectionAddsALine()
        {
            // A along x through the origin, B from the origin up y
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, 0, 0, 0, 50, 0);
            Section(layout, "B", 0, 0, 0, 50);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                Click(gui, "New section");
                // While New section is active, the Select command stays disabled.
                Assert.False(Command(gui, "c1CommandSelect").Enabled);
                Mouse(gui, MouseButtons.Left, -25, 0);
                Mouse(gui, MouseButtons.Right, -25, 0);
                Mouse(gui, MouseButtons.Left, 0, 25);
                Key(gui, Keys.Return);   // adds the picked point
                Key(gui, Keys.Return);   // ends the section
                Section added = layout.GetSections().Last();
                // The picked points (-25,0), the origin and (0,25) give two edges, and the middle
                // one of these points is A's and B's shared vertex.
                Assert.Equal("-25,0,0-0,0,0 0,0,0-0,25,0", Ends(added));
                Assert.True(Command(gui, "c1CommandSelect").Enabled);
                Assert.False(Command(gui, "c1CommandNewSection").Checked);

                Click(gui, "Expand section");
                Mouse(gui, MouseButtons.Left, 0, 10);
                Mouse(gui, MouseButtons.Right, 0, 10);
                Mouse(gui, MouseButtons.Left, 25, 0);
                Mouse(gui, MouseButtons.Right, 25, 0);
                // Expand section adds to the last new section instead of making another, so the
                // section count must not change on Return.
                int sections = layout.SectionCount;
                Key(gui, Keys.Return);
                Assert.Equal(sections, layout.SectionCount);
                // The added edge runs from the origin to (25,0), although the first click was at
                // (0,10).
                Assert.Equal("-25,0,0-0,0,0 0,0,0-0,25,0 0,0,0-25,0,0", Ends(added));

                // Escape leaves a new section without one
                Click(gui, "New section");
                Key(gui, Keys.Escape);
                Assert.Equal(sections, layout.SectionCount);
                Assert.True(Command(gui, "c1CommandSelect").Enabled);
            }
        }

        [Fact]
        public void RemoveTakesTheSelectedSectionAwayOnYesAndKeepsItOnNo()
        {
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, 0, 50, 0);
            SectionData b = Section(layout, "B", -50, 30, 50, 30);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                Menu(gui, "c1CommandSelectSection");
                Mouse(gui, MouseButtons.Left, 0, 30);
                // The click at (0,30) lies on B only, so the selection holds B alone.
                Assert.Equal(new Section[] { b }, layout.GetSelection().GetSections());
                gui.GetManager().Repaint();   // the commands follow the selection

                // The answer is set up before the click because Remove's box must be handled while
                // the click is still running.
                Answer("Remove", "No");
                Click(gui, "Remove");
                // Answering No leaves both sections in the layout.
                Assert.Equal(2, layout.SectionCount);

                Answer("Remove", "Yes");
                Click(gui, "Remove");
                Assert.Equal(new[] { "A" }, layout.GetSections().Select(s => s.Name));
            }
        }

        [Fact]
        public void AttachFindsAGapWithinItsDistanceAndClosesIt()
        {
            // C ends 0.3 beside the middle of A
            LayoutData layout = new LayoutData();
            Section(layout, "A", 0, 0, 10, 0);
            Edge c = Section(layout, "C", 5, 0.3, 5, 10).GetGraph().OfType<Edge>().Single();
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                layout.GetSelection().GetGraph().Add(c.ID, c);   // the line picked before Attach of its context menu
                Menu(gui, "c1CommandAttachSelected");
                Form window = Window(gui, "Attach");
                C1.Win.C1Input.C1NumericEdit distance = Find<C1.Win.C1Input.C1NumericEdit>(window, "textBoxAttachValue");
                Assert.True(distance.Enabled);
                ListView gaps = Find<ListView>(window, "listViewKeyPoints");
                // The gap list stays empty until Refresh is pressed.
                Assert.Empty(gaps.Items);

                // A distance of 0.5 covers C's 0.3 gap to A, so Refresh lists exactly one gap, and
                // its text ends with the distance in metres.
                distance.Value = 0.5;
                Press(Find<Button>(window, "btnRefresh"));
                ListViewItem gap = Assert.Single(gaps.Items.Cast<ListViewItem>());
                Assert.EndsWith(", 0.3m", gap.Text);
                gap.Selected = true;   // shows the gap: its two points and the line between
                Pump();
                // The three selected elements are the gap's two points and the line between them.
                Assert.Equal(3, layout.GetSelection().GetGraph().Count);
                gap.Checked = true;
                Press(Find<Button>(window, "buttonAccept"));

                Assert.Null(Window(gui, "Attach"));
                // A is broken at the foot of C's end, and a hidden line joins the two
                Vertex joint = layout.GetVertexAtPoint(new double[] { 5, 0, 0 });
                Assert.NotNull(joint);
                // The two visible connections at the joint are A's two halves at (5,0).
                Assert.Equal(2, joint.Connections.Count(e => e.IsVisible()));
                // The single hidden connection leads to C's end at y 0.3, checked to 6 decimals.
                Assert.Equal(0.3, Assert.Single(joint.Connections, e => !e.IsVisible()).Opposite(joint).Coord[1], 6);
            }
        }

        [Fact]
        public void SetStartpointListsTheEndsOfTheSectionAndSetsTheChosenOne()
        {
            LayoutData layout = new LayoutData();
            SectionData a = Section(layout, "A", -50, 0, 50, 0);
            Section(layout, "B", -50, 30, 50, 30);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // The click at (0,0) lies on A, not on B at y 30.
                Form window = Startpoint(gui, 0, 0);
                ListView ends = Find<ListView>(window, "listViewAvailable");
                // A single-edge section has two ends, listed as Point 1 and Point 2.
                Assert.Equal(new[] { "Point 1", "Point 2" }, ends.Items.Cast<ListViewItem>().Select(i => i.Text));

                // The item index matches the boundary index, since the test expects item 1 to set
                // boundary vertex 1.
                Vertex chosen = (Vertex)a.GetBoundary()[1];
                ends.Items[1].Checked = true;
                Press(Find<Button>(window, "buttonAccept"));
                Assert.Same(chosen, a.GetStartpoint());
                Assert.Null(Window(gui, "Startpoint"));
                // Accepting ends the command: Set startpoint is unchecked and Select is usable
                // again.
                Assert.False(Command(gui, "c1CommandSetStartpoint").Checked);
                Assert.True(Command(gui, "c1CommandSelect").Enabled);
            }
        }

        [Fact]
        public void SetStartpointTakesAClickedEndAlsoWhenItIsClickedAgain()
        {
            LayoutData layout = new LayoutData();
            SectionData a = Section(layout, "A", -50, 0, 50, 0);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                Form window = Startpoint(gui, 0, 0);
                Press(Find<Button>(window, "buttonCustom"));
                Vertex clicked = (Vertex)a.GetBoundary()[1];
                // A lies on the x axis, so the end is clicked at y 0. Clicking it a second time
                // must not undo the choice.
                Mouse(gui, MouseButtons.Left, clicked.Coord[0], 0);
                Mouse(gui, MouseButtons.Left, clicked.Coord[0], 0);
                Press(Find<Button>(window, "buttonAccept"));
                Assert.Same(clicked, a.GetStartpoint());
            }
        }

        [Fact]
        public void AnObjectTypeFromTheHostIsPlacedWithAClick()
        {
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, 0, 50, 0);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // The host hands the GUI its object types, which show in the object list read
                // through the private field below.
                gui.AddLocationDefinitions(new System.Collections.Generic.List<MovingObject> { new WorkshopData { Name = "Workshop" } });
                ListView types = (ListView)typeof(DeveloperGUI).GetField("listViewObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui);
                ListViewItem workshop = Assert.Single(types.Items.Cast<ListViewItem>());
                Assert.Equal("Workshop", workshop.Text);
                // The list must be visible and wider than 50 pixels, or the item bounds used below
                // could not be clicked.
                Assert.True(gui.GetObjectArea().Visible && types.Width > 50, "object list width " + types.Width);

                System.Drawing.Rectangle item = workshop.Bounds;
                // The press is two pixels inside the item's left edge and halfway down it, which
                // picks Workshop as the type to place.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(types, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.X + 2, item.Y + item.Height / 2, 0) });
                Mouse(gui, MouseButtons.Left, 20, 0);
                Mouse(gui, MouseButtons.Right, 20, 0);
                MovingObject placed = Assert.Single(layout.GetObjects());
                Assert.IsType<WorkshopData>(placed);
                // The placed object's x is compared to 20 at 0 decimals.
                Assert.Equal(20, placed.GetSpace().GetPosition().Coord[0], 0);

                // Escape ends the placing: a click places nothing more
                Key(gui, Keys.Escape);
                Mouse(gui, MouseButtons.Left, -20, 0);
                Mouse(gui, MouseButtons.Right, -20, 0);
                Assert.Single(layout.GetObjects());
                Assert.True(Command(gui, "c1CommandSelect").Enabled);

                // the placing command locks the other tools until Escape
                Menu(gui, "c1CommandNewObject");
                Assert.False(Command(gui, "c1CommandSelect").Enabled);
                Key(gui, Keys.Escape);
                Assert.True(Command(gui, "c1CommandSelect").Enabled);
                Assert.False(Command(gui, "c1CommandNewObject").Checked);
            }
        }

        [Fact]
        public void AClickOnAnObjectSelectsItWhereItIsPlaced()
        {
            // the object's line is in its own coordinates, 5 to 10 m beside the end of A where it stands
            LayoutData layout = new LayoutData();
            SectionData a = Section(layout, "A", -50, 0, 50, 0);
            MovingObject bay = new WorkshopData { Name = "Bay" };
            // The model line runs from (0,5) to (0,10) in the object's own coordinates.
            bay.Set3DModel(new GraphList { new Edge(new Vertex(0, 5, 0), new Vertex(0, 10, 0)) }, null);
            // The object stands on A's vertex at x 50. Its line therefore lies from (50,5) to
            // (50,10) in the layout, and the click at (50,8) hits it only if the position is
            // applied.
            bay.GetSpace().SetPosition(a.GetGraph().OfType<Edge>().SelectMany(e => new[] { e.Begin, e.End }).First(v => v.Coord[0] == 50));
            layout.AddObject(bay);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                Menu(gui, "c1CommandSelect");
                Mouse(gui, MouseButtons.Left, 50, 8);
                Assert.Same(bay, Assert.Single(layout.GetSelection().GetObjects()));
            }
        }

        [Fact]
        public void PropertiesHandTheHostTheSelectedStaticStructure()
        {
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, 0, 50, 0);
            MovingObject hall = new WorkshopData { Name = "Hall" };
            hall.GetSpace().SetPosition(new Vertex(0, 10, 0));
            layout.AddImage(hall);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // shown starts as Any, so the assertion below also proves that the handler ran.
                SceneEvent.EventSet shown = SceneEvent.EventSet.Any;
                System.Collections.Generic.List<Section> handed = null;
                gui.ShowModelProperties += (scope, selection) => { shown = scope; handed = selection; };
                // The selection holds the hall, added as an image, and no section.
                layout.GetSelection().AddImage(hall);
                gui.GetManager().Repaint();
                Menu(gui, "c1CommandShowProperties");
                Assert.Equal(SceneEvent.EventSet.Surroundings, shown);
                Assert.Same(hall, Assert.Single(handed));
            }
        }

        [Fact]
        public void AutomaticDevelopmentDirectionTurnsAnUnsegmentedSectionFromItsHeading()
        {
            // the drift B is to be developed from where it meets the access A, but runs towards it,
            // in the layout the host example edits
            ViewPanel.libType = GraphicsLibrary.OpenTK;
            using (LayoutEditor.LayoutEditorForm form = new LayoutEditor.LayoutEditorForm())
            {
                LayoutData layout = (LayoutData)form.EditControl.ModelContent;
                // A is an access, and B is a development drift that runs from x 50 towards A's end
                // at the origin.
                Section(layout, "A", -50, 0, 0, 0).DevelopmentSection = false;
                SectionData b = Section(layout, "B", 50, 0, 0, 0);
                b.DevelopmentSection = true;
                form.Show();
                DeveloperGUI gui = form.EditControl;
                // Drawing validation opens its window as the form's last owned form.
                gui.TriggerEvent(CommandsAndStates.DrawingValidation);
                Form window = gui.FindForm().OwnedForms.Last();
                Press(Find<Button>(window, "buttonSetDevelopmentDirection"));
                Press(Find<Button>(window, "buttonStartSetDevelopmentDirection"));
                Label changed = Find<Label>(window, "labelSegmentsWithChangedDirectionTitle");
                // The label keeps its bare title while the run goes on; the loop waits up to 300
                // pumps for the count to be appended.
                for (int i = 0; i < 300 && changed.Text == "Changed segments"; i++)
                    Pump();
                Assert.True(b.Directed);
                // After the run, B is developed from the origin, where it meets A.
                Assert.Equal(new double[] { 0, 0, 0 }, layout.GetStartPointForDevelopment(b, out _).Coord);
                Assert.StartsWith("Changed segments (", changed.Text);
                Assert.All(Find<ListView>(window, "listViewChangedDirections").Items.Cast<ListViewItem>(), item => Assert.Equal("B", item.Text));
                window.Close();
            }
        }

        [Fact]
        public void MoveWithoutASelectedSectionStartsNothing()
        {
            LayoutData layout = new LayoutData();
            SectionData a = Section(layout, "A", -50, 0, 50, 0);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // With nothing selected, Move object starts nothing.
                Click(gui, "Move object");
                Vertex end = a.GetGraph().OfType<Vertex>().First();
                // A vertex alone, without its section, still does not start a move.
                layout.GetSelection().GetGraph().Add(end.ID, end);   // points only
                Click(gui, "Move object");
                Assert.Empty(layout.GetSelection().GetObjects());

                layout.GetSelection().AddSection(a);
                Click(gui, "Move object");
                Assert.Single(layout.GetSelection().GetObjects());   // the section's move has begun
            }
        }

        [Fact]
        public void APolylineInAFixedViewPassesThroughTheClickedPointsAtItsStartsDepth()
        {
            // each polyline starts at the raised end of A, (40,30,20), and keeps its depth along the view
            LayoutData layout = new LayoutData();
            SectionData a = Section(layout, "A", 0, 0, 40, 30);
            // A's end at (40,30) is raised to z 20, so the polylines do not start on the plane.
            a.GetGraph().OfType<Vertex>().Single(v => v.Coord[0] == 40).Coord[2] = 20;
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // In each view, p and q keep the start's depth coordinate: z 20 for top, y 30 for
                // front, and x 40 for left and right. Given as full 3D points to Mouse, they must
                // come back exactly, rounded to whole numbers.
                foreach (var (view, p, q) in new[] { ("Show top", new[] { 50, 50, 20 }, new[] { 30, 40, 20 }),
                    ("Show front", new[] { 50, 30, 40 }, new[] { 30, 30, 10 }), ("Show left", new[] { 40, 50, 40 }, new[] { 40, 10, 10 }),
                    ("Show right", new[] { 40, 20, 0 }, new[] { 40, 45, 30 }) })
                {
                    Click(gui, view);
                    Click(gui, "Draw polyline");
                    Mouse(gui, MouseButtons.Left, 40, 30, 20);
                    Mouse(gui, MouseButtons.Left, p[0], p[1], p[2]);
                    Mouse(gui, MouseButtons.Left, q[0], q[1], q[2]);
                    Mouse(gui, MouseButtons.Right, q[0], q[1], q[2]);
                    // The new section's vertices are compared in graph order: the start first,
                    // then p and q.
                    Assert.Equal(new[] { "40,30,20", string.Join(",", p), string.Join(",", q) },
                        layout.GetSections().Last().GetGraph().OfType<Vertex>().Select(v => string.Join(",", v.Coord.Select(c => Math.Round(c)))));
                }
            }
        }

        [Fact]
        public void TheLineCoordinatesWindowEndsTypesAndCancelsThePolylineBeingDrawn()
        {
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, -40, 50, -40);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                Click(gui, "Draw polyline");
                // The Position window opens with Draw polyline and stays open for the whole test.
                Form window = Window(gui, "Position");
                // ended in the view, then OK: one section, and nothing follows the mouse
                Mouse(gui, MouseButtons.Left, 0, 0);
                Mouse(gui, MouseButtons.Left, 20, 0);
                Mouse(gui, MouseButtons.Left, 20, 20);
                Mouse(gui, MouseButtons.Right, 20, 20);
                Press(Find<Button>(window, "buttonAccept"));
                // Moving the mouse after OK must add nothing, which the two assertions below
                // check.
                Mouse(gui, MouseButtons.None, 30, 30);
                Assert.Equal("0,0,0-20,0,0 20,0,0-20,20,0", Ends(layout.GetSections().Last()));
                // Two sections: A and the first polyline.
                Assert.Equal(2, layout.SectionCount);

                // OK ends the polyline as Return does
                Mouse(gui, MouseButtons.Left, 0, 10);
                Mouse(gui, MouseButtons.Left, 10, 10);
                Mouse(gui, MouseButtons.Left, 10, 20);
                // OK ends this polyline without a right-click.
                Press(Find<Button>(window, "buttonAccept"));
                Assert.Equal("0,10,0-10,10,0 10,10,0-10,20,0", Ends(layout.GetSections().Last()));

                // an end point typed in: a section from the clicked point to it
                Mouse(gui, MouseButtons.Left, -20, 0);
                // The typed end Y of 30 makes the section run from the clicked point (-20,0) to
                // (-20,30).
                Find<C1.Win.C1Input.C1NumericEdit>(window, "c1NumericEditEndY").Value = 30.0;
                Press(Find<Button>(window, "buttonAccept"));
                // "-20,0,0--20,30,0" reads as the edge from (-20,0,0) to (-20,30,0); the second
                // dash is the minus sign of the next x.
                Assert.Equal("-20,0,0--20,0,0 -20,0,0--20,30,0", Ends(layout.GetSections().Last()));

                // Cancel leaves no line and ends the drawing
                Mouse(gui, MouseButtons.Left, -30, 0);
                Press(Find<Button>(window, "buttonCancel"));
                Mouse(gui, MouseButtons.None, -30, 20);
                Mouse(gui, MouseButtons.Left, -30, 20);
                // Cancel adds nothing: A and the three polylines make four sections. The click at
                // (-30,20) afterwards starts no new drawing.
                Assert.Equal(4, layout.SectionCount);
                Assert.Null(Window(gui, "Position"));
                Assert.True(Command(gui, "c1CommandSelect").Enabled);
            }
        }

        [Fact]
        public void AttachFindsTheGapBetweenTwoSectionEndsAndJoinsThem()
        {
            LayoutData layout = new LayoutData();
            Section(layout, "A", 0, 0, 10, 0);
            Section(layout, "B", 10.2, 0, 20, 0);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // With nothing selected, Attach searches the whole layout.
                Menu(gui, "c1CommandAttachSelected");
                Form window = Window(gui, "Attach");
                Find<C1.Win.C1Input.C1NumericEdit>(window, "textBoxAttachValue").Value = 0.5;
                Press(Find<Button>(window, "btnRefresh"));
                ListViewItem gap = Assert.Single(Find<ListView>(window, "listViewKeyPoints").Items.Cast<ListViewItem>());
                // The gap from A's end at 10 to B's start at 10.2 is 0.2.
                Assert.EndsWith(", 0.2m", gap.Text);
                gap.Checked = true;
                Press(Find<Button>(window, "buttonAccept"));
                // joined by a hidden line between the two ends, which Detach at the end of A takes away again
                Vertex end = layout.GetVertexAtPoint(new double[] { 10, 0, 0 });
                Edge joint = Assert.Single(end.Connections, e => !e.IsVisible());
                Assert.Equal(10.2, joint.Opposite(end).Coord[0], 6);
                layout.GetSelection().GetGraph().Add(end.ID, end);
                Menu(gui, "c1CommandDetachSelected");
                // Detach at A's end removes the hidden line, so all four ends again have one
                // connection each.
                Assert.All(layout.GetGraph().GetAsList().OfType<Vertex>(), v => Assert.Single(v.Connections));

                // a gap ticked, then a longer distance lists one more: OK with none of the new list ticked joins both
                Section(layout, "C", 20.4, 0, 30, 0);
                // Clearing drops the end selected for Detach, so Attach again searches the whole
                // layout.
                layout.GetSelection().Clear();
                Menu(gui, "c1CommandAttachSelected");
                window = Window(gui, "Attach");
                Find<C1.Win.C1Input.C1NumericEdit>(window, "textBoxAttachValue").Value = 0.3;
                Press(Find<Button>(window, "btnRefresh"));
                Assert.Single(Find<ListView>(window, "listViewKeyPoints").Items.Cast<ListViewItem>()).Checked = true;
                Find<C1.Win.C1Input.C1NumericEdit>(window, "textBoxAttachValue").Value = 0.5;
                Press(Find<Button>(window, "btnRefresh"));
                Assert.Equal(2, Find<ListView>(window, "listViewKeyPoints").Items.Count);
                Press(Find<Button>(window, "buttonAccept"));
                // Both gaps are joined: two hidden edges in the layout.
                Assert.Equal(2, layout.GetGraph().GetAsList().OfType<Edge>().Count(e => !e.IsVisible()));
            }
        }

        [Fact]
        public void SetStartpointTakesTheEndOfASegmentedSectionWhereAnotherSectionBegins()
        {
            // B is split where C crosses it at the origin, and begins where A ends
            LayoutData layout = new LayoutData();
            Section(layout, "A", -50, 0, -25, 0);
            Section(layout, "C", 0, 0, 0, 50);
            // B reuses the vertices at the origin, from C, and at (-25,0), from A. It is therefore
            // split at C's start and begins where A ends.
            SectionData b = Section(layout, "B", 50, 0, 0, 0, -25, 0);
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form, layout);
                // The click at (25,0) lies on B's first part, between x 50 and the origin.
                Form window = Startpoint(gui, 25, 0);
                Vertex joint = layout.GetVertexAtPoint(new double[] { -25, 0, 0 });
                // The list item is picked by the joint's index in B's boundary.
                Find<ListView>(window, "listViewAvailable").Items[b.GetBoundary().IndexOf(joint)].Checked = true;
                Answer("Start point", "OK");   // the error box, should it show
                Press(Find<Button>(window, "buttonAccept"));
                Assert.Same(joint, b.GetStartpoint());
            }
        }
    }
}
