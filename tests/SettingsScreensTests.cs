/*
 * Drives a Designer-mode DeveloperGUI through its toolbar and menu commands, the 3D properties
 * screen and the grid screen, then checks both the objects behind the view and the pixels OpenGL
 * draws. Show builds a two-drift layout. Click, Link and Links find a command by its text and
 * invoke it. Screen, Page, Find and Press locate the open settings form, select a page and work
 * its controls. Pixels reads back a small window of the view. Settings go to the current user's
 * registry under a test application name, and Dispose clears that key and the static lighting
 * state so tests don't see each other's values.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using Microsoft.Win32;
using OpenTK.Graphics.OpenGL;
using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLia.Core.Settings;
using Xunit;

using static SyvoLia.Tests.DeveloperGUITests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// The 3D properties screen, the grid screen and the view toggles of a DeveloperGUI in Designer
    /// mode, worked as a user works them, and what they store coming back at the next start.
    /// Under Mono the registry of the current user lies in the home folder (~/.mono/registry), so
    /// each test stores under an application key of its own and removes it afterwards.
    /// </summary>
    public class SettingsScreensTests : IDisposable
    {
        /// <summary>
        /// A field initializer runs before the constructor, so this holds the application name in
        /// force before the test replaced it, for Dispose to put back.
        /// </summary>
        readonly string application = SettingsRepository.Application;
        const string TestApplication = "SMAppSettingsScreensTests";

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts out storing to the
        /// current user's registry under TestApplication.
        /// </summary>
        public SettingsScreensTests()
        {
            SettingsRepository.Source = SourceType.Registry;
            SettingsRepository.Access = AccessType.User;
            SettingsRepository.Application = TestApplication;
        }

        /// <summary>
        /// Runs after each test. It clears the test's registry key and restores the application
        /// name. It also turns off the static lighting switch and each profile painter's light,
        /// which the lighting test turns on and which outlive the GUI.
        /// </summary>
        public void Dispose()
        {
            // Mono caches a key under each spelling of its path and writes it back a while after a
            // change: empty and write them now, so that nothing is read or written after the key is gone.
            string root = @"SOFTWARE\" + SettingsRepository.Developer + @"\" + TestApplication;
            // Both spellings of the graphics key: without and with a trailing backslash.
            foreach (string path in new[] { root + @"\" + SettingseyNames.GraphicSettings, root + @"\" + SettingseyNames.GraphicSettings + @"\" })
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path, true))
                {
                    // OpenSubKey returns null when the key is missing; the null checks turn that
                    // into an empty loop and a skipped Flush.
                    foreach (string name in key?.GetValueNames() ?? new string[0])
                        key.DeleteValue(name);
                    key?.Flush();
                }
            // With false as the second argument, a missing tree is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(root, false);
            SettingsRepository.Application = application;
            LightingControl.Enable = false;
            foreach (SectionProfileEnum profile in Enum.GetValues(typeof(SectionProfileEnum)))
                if (ViewPanel.GetGraphicsByIdFromProfiles((int)profile) is Extrusion painter)
                    painter.Light = false;
        }

        /// <summary>
        /// A DeveloperGUI in Designer mode showing two drifts, (-50,0,0)-(50,0,0) with a solid
        /// metered state over its length and (-50,0,40)-(50,0,40).
        /// </summary>
        static DeveloperGUI Show(Form form)
        {
            // Drift A gets the centre-line profile and a solid-face last state, so what is drawn
            // at its middle changes when state drawing is switched off.
            SectionData metered = ModelTests.Drift("A", -50, 0, 50);
            metered.ProfileID = (int)SectionProfileEnum.CentreLine;
            metered.UpdateLastState((int)SectionProfileEnum.SolidFace, 100, true);
            SectionData other = ModelTests.Drift("B", -50, 50);
            // Each edge sets both of its ends, so a vertex shared by two edges is set twice to the
            // same value. All of B then lies at z = 40, above A.
            foreach (Edge e in other.GetGraph().OfType<Edge>())
                e.Begin.Coord[2] = e.End.Coord[2] = 40;
            DeveloperGUI gui = Designer(form, ModelTests.Layout(metered, other));
            // The view is rebuilt, repainted and Pump is run before returning, so projections and
            // pixel reads start from a drawn scene.
            gui.GetManager().ReInitView();
            gui.RepaintAll();
            Pump();
            return gui;
        }

        /// <summary>Clicks a command of the toolbars or the 3D File menu as its link would.</summary>
        static void Click(DeveloperGUI gui, string text)
        {
            C1CommandLink link = Link(gui, text);
            // C1Command's non-public Invoke is called by reflection with the link. If the method
            // is not found, GetMethod returns null and the call throws NullReferenceException.
            typeof(C1Command).GetMethod("Invoke", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link.Command, new object[] { link });
            Pump();
        }

        static C1CommandLink Link(DeveloperGUI gui, string text)
        {
            // Searches every menu link, including submenus, then the toolbar links, and takes the
            // first whose Text matches exactly. A text found in both resolves to the menu's link;
            // a text found in neither makes First throw InvalidOperationException.
            return gui.GetMenu().SelectMany(Links).Concat(gui.GetToolBar().SelectMany(bar => bar.CommandLinks)).First(l => l.Text == text);
        }

        static System.Collections.Generic.IEnumerable<C1CommandLink> Links(C1CommandLink link)
        {
            C1CommandMenu menu = link.Command as C1CommandMenu;
            // Depth first: a link comes before the links of its submenu, and a command that is not
            // a menu adds only itself.
            return new[] { link }.Concat(menu == null ? Enumerable.Empty<C1CommandLink>() : menu.CommandLinks.SelectMany(Links));
        }

        /// <summary>The settings screen that is open, moved beside the view so that the view stays in sight.</summary>
        static T Screen<T>(Form form) where T : Control
        {
            // Takes the first owned form that is not disposed and has a T among its direct
            // controls; OfType looks only one level down.
            Form screen = form.OwnedForms.First(f => !f.IsDisposed && f.Controls.OfType<T>().Any());
            screen.Location = new System.Drawing.Point(form.Right, 0);
            Pump();
            return screen.Controls.OfType<T>().First();
        }

        static T Page<T>(SettingsMultiControl screen) where T : SettingsControl
        {
            // Selects the node whose Tag is the page, as a click in the tree would, before the
            // test works the page's controls. The page returned is that Tag.
            TreeView tree = Find<TreeView>(screen, "treeViewSelector");
            TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => n.Tag is T);
            tree.SelectedNode = node;
            Pump();
            return (T)node.Tag;
        }

        static T Find<T>(Control control, string name) where T : Control
        {
            // Searches all descendants by Name and casts the first hit; a missing name makes First
            // throw.
            return (T)control.Controls.Find(name, true).First();
        }

        static void Press(Control control, string button)
        {
            Find<Button>(control, button).PerformClick();
            Pump();
        }

        /// <summary>
        /// The colours of the 15 x 15 window pixels about (x, y), counted from the bottom, after
        /// the view has drawn: how many are not the background, their summed brightness, and how
        /// many are red.
        /// </summary>
        static int[] Pixels(ViewPanel view, int x, int y)
        {
            // Repaint, Update and DoEvents let the view draw before its buffer is read.
            view.Repaint();
            view.Controls[0].Update();
            Application.DoEvents();
            ((OpenTK.GLControl)view.Controls[0]).MakeCurrent();
            byte[] pixels = new byte[15 * 15 * 4];
            // Reads the back buffer in window coordinates counted from the bottom: a 15 x 15
            // square from x - 7 to x + 7 and y - 7 to y + 7, four bytes per pixel.
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(x - 7, y - 7, 15, 15, PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
            int lit = 0, brightness = 0, red = 0;
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // Alpha is ignored. A pixel counts as lit when any of R, G, B is non-zero, and
                // brightness adds R + G + B, up to 765 per pixel. A pixel counts as red when R is
                // above 200 and G and B are below 60.
                int sum = pixels[i] + pixels[i + 1] + pixels[i + 2];
                lit += sum > 0 ? 1 : 0;
                brightness += sum;
                red += pixels[i] > 200 && pixels[i + 1] < 60 && pixels[i + 2] < 60 ? 1 : 0;
            }
            return new[] { lit, brightness, red };
        }

        [Fact]
        public void ThreeDPropertiesPagesShowInTheViewAfterOkAndCancelPutsThemBack()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                Snap snap = (Snap)view.GetGraphics(ViewFeatures.Snap);
                Click(gui, "3D properties");
                SettingsMultiControl screen = Screen<SettingsMultiControl>(form);

                // Snap: the visible marker turns snapping on; 150 % is refused, 5 % taken
                SnapControl snapPage = Page<SnapControl>(screen);
                Find<CheckBox>(snapPage, "checkBoxVisible").Checked = true;
                Assert.True(snap.IsVisible());
                C1.Win.C1Input.C1NumericEdit percent = Find<C1.Win.C1Input.C1NumericEdit>(snapPage, "textBoxPercent");
                percent.Value = "150";
                // 150 % is refused, so the snap size stays at 0.02. The 5 % entered next is
                // checked only after accept.
                Assert.Equal(0.02, snap.GetSize(), 6);
                percent.Value = "5";

                // Appearance: the metered states are switched off
                AppearanceControl appearance = Page<AppearanceControl>(screen);
                Assert.True(view.ShowSegmentStates);
                // Project gives the window position of a model point; x = -25 lies on drift A,
                // halfway along its western half.
                int[] onState = view.Project(-25, 0, 0);
                // Lit-pixel count with the solid state drawn, kept for comparison after states are
                // switched off.
                int[] solid = Pixels(view, onState[0], onState[1]);
                Find<CheckBox>(appearance, "checkBoxDrawUsingAppearance").Checked = false;

                // Selection: the marker about a selected point grows from 1 m to 5 m
                Vertex point = gui.ModelContent.GetSections().Single(x => x.Name == "B").GetGraph().OfType<Edge>().Select(e => e.End).First(v => v.Coord[0] == 50);
                gui.ModelContent.GetSelection().AddGraph(point);
                int[] atPoint = view.Project(50, 0, 40);
                // The red-pixel count about the selected point measures the marker.
                int small = Pixels(view, atPoint[0], atPoint[1])[2];
                Assert.True(small > 0, "no marker");
                Find<C1.Win.C1Input.C1NumericEdit>(Page<SelectionControl>(screen), "textBoxFixed").Value = "5";

                Press(screen, "buttonAccept");
                Assert.True(screen.IsDisposed || screen.FindForm() == null || !screen.FindForm().Visible);
                Assert.Equal(0.05, snap.GetSize(), 6);
                // The stored value is converted in the invariant culture, so the comparison with
                // "0.05" holds where the decimal separator is a comma.
                Assert.Equal("0.05", Convert.ToString(SettingsRepository.Read(SettingseyNames.GraphicSettings, "SnapSize", null), System.Globalization.CultureInfo.InvariantCulture));
                Assert.False(view.ShowSegmentStates);
                Assert.True(Pixels(view, onState[0], onState[1])[0] < solid[0], "states off " + solid[0]);
                int large = Pixels(view, atPoint[0], atPoint[1])[2];
                // The window caps the count at 225, so the test asks only for more than four times
                // the small count rather than the marker's full growth.
                Assert.True(large > small * 4, small + " marker " + large);

                // Cancel puts the page's values back
                Click(gui, "3D properties");
                screen = Screen<SettingsMultiControl>(form);
                snapPage = Page<SnapControl>(screen);
                // On the reopened screen, each change shows in the view before any button is
                // pressed: the snap size, state drawing and marker all follow the controls.
                Find<C1.Win.C1Input.C1NumericEdit>(snapPage, "textBoxPercent").Value = "10";
                Assert.Equal(0.1, snap.GetSize(), 6);
                Find<CheckBox>(Page<AppearanceControl>(screen), "checkBoxDrawUsingAppearance").Checked = true;
                Assert.True(view.ShowSegmentStates);
                Find<C1.Win.C1Input.C1NumericEdit>(Page<SelectionControl>(screen), "textBoxFixed").Value = "1";
                Assert.Equal(small, Pixels(view, atPoint[0], atPoint[1])[2]);
                // Cancel must return all three to what accept stored, including the large marker's
                // red count.
                Press(screen, "buttonCancel");
                Assert.Equal(0.05, snap.GetSize(), 6);
                Assert.False(view.ShowSegmentStates);
                Assert.Equal(large, Pixels(view, atPoint[0], atPoint[1])[2]);
            }
        }

        [Fact]
        public void LightingAppliedOnOkShadesTheSolidSectionsAndCancelPutsItBack()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                int[] onState = view.Project(-25, 0, 0);
                // Summed brightness at drift A's middle with lighting off.
                int unlit = Pixels(view, onState[0], onState[1])[1];

                Click(gui, "3D properties");
                SettingsMultiControl screen = Screen<SettingsMultiControl>(form);
                LightingControl lighting = Page<LightingControl>(screen);
                Find<CheckBox>(lighting, "checkBoxLighting").Checked = true;
                // Ambient light 0.1 in each channel and no specular light.
                foreach (string box in new[] { "Ambient", "Specular" })
                    foreach (string part in new[] { "R", "G", "B" })
                        Find<TextBox>(lighting, "textBoxLight" + box + part).Text = box == "Ambient" ? "0.1" : "0";
                Press(screen, "buttonAccept");
                int dark = Pixels(view, onState[0], onState[1])[1];
                // For example, an unlit brightness of 40000 requires the lit view to fall below
                // 30000.
                Assert.True(dark < unlit * 3 / 4, unlit + " lit " + dark);

                Click(gui, "3D properties");
                screen = Screen<SettingsMultiControl>(form);
                lighting = Page<LightingControl>(screen);
                Find<CheckBox>(lighting, "checkBoxLighting").Checked = false;
                // With lighting unchecked, pressing the page's button1 must bring brightness back
                // to within 10 % of the unlit value while the screen is still open.
                Press(lighting, "button1");
                Assert.InRange(Pixels(view, onState[0], onState[1])[1], unlit * 9 / 10, unlit * 11 / 10);
                // Cancel must restore the accepted lighting: Enable true and the same dark
                // brightness.
                Press(screen, "buttonCancel");
                Assert.True(LightingControl.Enable);
                Assert.Equal(dark, Pixels(view, onState[0], onState[1])[1]);
            }
        }

        [Fact]
        public void ShowDirectionTogglesAndTheViewSettingsSaveAndLoad()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewGraphics[] features = gui.ModelView.ViewFeatureSet;
                // The test relies on Grid and Direction sitting at positions 2 and 3; features[0]
                // is the one Show axis makes visible.
                Assert.IsType<Grid>(features[2]);
                Assert.IsType<DriveDevelopment.Direction>(features[3]);

                // Each click toggles the feature, and the command's Checked follows it.
                Click(gui, "Show direction");
                Assert.True(features[3].IsVisible());
                Assert.True(Link(gui, "Show direction").Command.Checked);
                Click(gui, "Show direction");
                Assert.False(features[3].IsVisible());
                Assert.False(Link(gui, "Show direction").Command.Checked);

                // the axis and the grid shown: saved and applied to another GUI
                Click(gui, "Show axis");
                // The grid screen is opened through its event rather than through a command link.
                gui.TriggerEvent(CommandsAndStates.OpenGrid);
                Find<CheckBox>(Screen<GridControl>(form), "checkBoxGrid").Checked = true;
                Assert.True(features[0].IsVisible());
                // The bytes carry the first GUI's view state. The second GUI starts with the axis
                // hidden and shows the axis and the grid only once SetViewSettings applies them.
                byte[] settings = gui.GetViewSettings();
                Assert.NotNull(settings);
                using (Form other = new Form())
                {
                    DeveloperGUI second = Show(other);
                    Assert.False(second.ModelView.ViewFeatureSet[0].IsVisible());
                    second.SetViewSettings(settings);
                    Assert.True(second.ModelView.ViewFeatureSet[0].IsVisible());
                    Assert.True(((Grid)second.ModelView.ViewFeatureSet[2]).IsVisible());
                }
            }
        }

        [Fact]
        public void GridScreenShowsTheGridOfTheViewAndItComesBack()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                gui.TriggerEvent(CommandsAndStates.OpenGrid);
                GridControl screen = Screen<GridControl>(form);
                Find<CheckBox>(screen, "checkBoxGrid").Checked = true;
                Find<C1.Win.C1Input.C1NumericEdit>(screen, "textBoxGridSize").Value = "500";
                Grid grid = (Grid)View(gui).GetGraphics(ViewFeatures.Grid);
                Assert.True(grid.IsVisible());
                Assert.Equal(500, grid.GetSize());
                // After the screen closes, a new form and GUI must read the grid back as visible
                // with size 500 from what was stored.
                screen.FindForm().Close();
                Pump();
            }

            using (Form form = new Form())
            {
                Grid grid = (Grid)View(Show(form)).GetGraphics(ViewFeatures.Grid);
                Assert.True(grid.IsVisible());
                Assert.Equal(500, grid.GetSize());
            }
        }

        [Fact]
        public void BackgroundAxisAndDirectionComeBackInANewDeveloperGUI()
        {
            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                // A white background, the axis, and direction arrows at 5 % are set before accept,
                // then checked in a new GUI.
                Click(gui, "White background");
                Click(gui, "Show axis");
                Click(gui, "3D properties");
                SettingsMultiControl screen = Screen<SettingsMultiControl>(form);
                DirectionControl direction = Page<DirectionControl>(screen);
                Find<CheckBox>(direction, "checkBoxVisible").Checked = true;
                Find<C1.Win.C1Input.C1NumericEdit>(direction, "textBoxPercent").Value = "5";
                Press(screen, "buttonAccept");
                // the view settings lie under the key the other settings use (Mono writes each spelling of a key over the other)
                Assert.NotNull(SettingsRepository.Read(SettingseyNames.GraphicSettings, "ViewSettings", null));
            }

            using (Form form = new Form())
            {
                DeveloperGUI gui = Show(form);
                ViewPanel view = View(gui);
                Assert.Equal(System.Drawing.Color.White.ToArgb(), view.BackColor.ToArgb());
                // The test expects this square to be background only: 225 white pixels at 765
                // each, 172125 in all.
                int[] empty = Pixels(view, 20, 20);
                Assert.Equal(15 * 15 * 3 * 255, empty[1]);
                DriveDevelopment.Direction arrows = (DriveDevelopment.Direction)view.GetGraphics(ViewFeatures.Direction);
                Assert.True(arrows.IsVisible());
                Assert.Equal(0.05, arrows.GetSize(), 6);
                // The command's Checked state comes back together with the direction feature's
                // visibility.
                Assert.True(Link(gui, "Show direction").Command.Checked);
                Assert.True(view.GetGraphics(ViewFeatures.Axis).IsVisible());
            }
        }
    }
}
