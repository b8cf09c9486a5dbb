/*
 * Starts the LayoutEditorForm example and drives it through its main menu, its view's context menu
 * and its ImportExportWizard. Wizard opens the wizard for a tool and moves past the format list;
 * the tests then fill step controls found by name with Find, press Next or Finish, and pump. The
 * import test writes a small DXF file to a new temp folder and imports it by layer. It then checks
 * the sections, the fit into the view and the property grid, and finally exports the layout and
 * counts the LINE entities in the output.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LayoutEditor;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

using static SyvoLia.Tests.DeveloperGUITests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// The host example examples/LayoutEditor, started as its Main starts it, worked through its
    /// menus and its import and export wizard.
    /// </summary>
    public class LayoutEditorTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers nested controls, and Single throws unless exactly one control has
            // that name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        static string[] Entries(ToolStripItemCollection items)
        {
            // Hidden items and separators are skipped, so the result holds only the entry texts a
            // user sees.
            return items.Cast<ToolStripItem>().Where(i => i.Visible && !(i is ToolStripSeparator)).Select(i => i.Text).ToArray();
        }

        /// <summary>Two LINE entities on layer Ramp, joined end to start, and one on layer Drive.</summary>
        const string Dxf = "  0\nSECTION\n  2\nENTITIES\n" +
            "  0\nLINE\n  8\nRamp\n 10\n0\n 20\n0\n 30\n0\n 11\n10\n 21\n0\n 31\n-2\n" +
            "  0\nLINE\n  8\nRamp\n 10\n10\n 20\n0\n 30\n-2\n 11\n20\n 21\n0\n 31\n-4\n" +
            "  0\nLINE\n  8\nDrive\n 10\n20\n 20\n5\n 30\n0\n 11\n20\n 21\n25\n 31\n0\n" +
            "  0\nENDSEC\n  0\nEOF\n";

        /// <summary>
        /// Opens the wizard as Layout > Import... or Export... opens it, and goes on from the format list
        /// with the first format whose title holds the text.
        /// </summary>
        static ImportExportWizard Wizard(LayoutEditorForm form, ManageToolInfo.DefinedTools tool, string format)
        {
            // CreateWizard gets the tool's name as its second argument.
            ImportExportWizard wizard = form.CreateWizard(tool, tool.ToString());
            wizard.Show(form);
            // First throws if no format title contains the text.
            wizard.FormatList.SelectedItem = wizard.FormatList.Items.Cast<ImportExportFormat>().First(f => f.Title.Contains(format));
            wizard.ButtonNext.PerformClick();
            Pump();
            return wizard;
        }

        [Fact]
        public void TheMenusHoldTheControlsEntriesAndTheLayoutMenu()
        {
            using (LayoutEditorForm form = new LayoutEditorForm())
            {
                form.Show();
                Pump();
                MenuStrip menu = (MenuStrip)form.MainMenuBar.Controls[0];
                Assert.Equal(new[] { "3D File", "File", "Visualisation", "Layout" }, Entries(menu.Items));
                // Each menu is dropped down before its entries are read, because a ToolStripItem
                // reports Visible as false while its drop-down is not shown.
                string[][] entries = menu.Items.Cast<ToolStripMenuItem>().Select(item =>
                {
                    item.ShowDropDown();
                    Pump();
                    string[] shown = Entries(item.DropDownItems);
                    item.HideDropDown();
                    return shown;
                }).ToArray();
                Assert.Contains("3D properties", entries[0]);
                Assert.Contains("Update", entries[1]);
                Assert.Contains("Edit layers", entries[2]);
                // The Layout menu is compared in full, in order.
                Assert.Equal(new[] { "Import...", "Export...", "Exit" }, entries[3]);

                // the example starts selecting: a right-click in the view opens the context menu
                Extensions.DeveloperGUI.ContextMenuTypeEnum? shown = null;
                form.EditControl.BeforeContextMenuPopupEvent += (m, type) => shown = type;
                // The right-click goes to the surface control of the first view.
                Control surface = form.EditControl.GetManager().ViewArea.GetViews()[0].Controls[0];
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(surface, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                Pump();
                // Nothing is selected when the form opens, so the context menu raised is the
                // NoneSelected one.
                Assert.Equal(Extensions.DeveloperGUI.ContextMenuTypeEnum.NoneSelected, shown);
            }
        }

        [Fact]
        public void ADxfOnTwoLayersImportsThroughTheWizardAsTwoSectionsAndExportsAgain()
        {
            // A new GUID-named folder keeps both files apart from other runs.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string path = Path.Combine(folder, "Layout.dxf");
            File.WriteAllText(path, Dxf);
            using (LayoutEditorForm form = new LayoutEditorForm())
            {
                form.Show();
                Pump();
                // This wizard only lists the import formats and is disposed before the real run.
                ImportExportWizard wizard = form.CreateWizard(ManageToolInfo.DefinedTools.ImportDXF, "Import");
                string[] formats = wizard.FormatList.Items.Cast<ImportExportFormat>().Select(f => f.Title).ToArray();
                Assert.Contains("Import AutoCAD (dxf)", formats);
                Assert.Contains("Import Static structure (dxf)", formats);
                wizard.Dispose();

                wizard = Wizard(form, ManageToolInfo.DefinedTools.ImportDXF, "AutoCAD");
                Find<TextBox>(wizard.StepControl, "textBoxCentrelineFile").Text = path;
                wizard.ButtonNext.PerformClick();
                Pump();
                // The layers are listed in file order.
                Assert.Equal(new[] { "Ramp", "Drive" }, Find<ListView>(wizard.StepControl, "listViewLayers").Items.Cast<ListViewItem>().Select(i => i.Text));
                // Sectioning by layer makes Ramp's two lines one section and Drive's line another.
                Find<RadioButton>(wizard.StepControl, "radioButtonSectionByLayer").Checked = true;
                wizard.ButtonFinish.PerformClick();
                Pump();
                // The wizard is disposed on success; otherwise its message text becomes the
                // failure text.
                Assert.True(wizard.IsDisposed, wizard.Message.Text);
                SceneGraph layout = form.EditControl.ModelContent;
                // The names are sorted because section order is not part of the check.
                Assert.Equal(new[] { "Drive", "Ramp" }, layout.GetSections().Select(s => s.Name).OrderBy(n => n));
                // the host's FindID finds an imported section (it reads the layout as LayoutData)
                Section drive = layout.GetSections().First(s => s.Name == "Drive");
                Assert.Same(drive, form.EditControl.FindID(drive.ID, false));
                // fitted into the view
                ViewPanel view = form.EditControl.GetManager().ViewArea.GetViews()[0];
                // Every imported vertex must project inside the view's window.
                foreach (Vertex v in layout.GetGraph().Select(g => g.Value).OfType<Vertex>())
                {
                    int[] at = view.Project(v.Coord[0], v.Coord[1], v.Coord[2]);
                    Assert.True(at[0] >= 0 && at[0] <= view.WinSize.Width && at[1] >= 0 && at[1] <= view.WinSize.Height, string.Join(",", at));
                }

                // the command the Properties button sends shows the selection in the host's property grid
                form.EditControl.TriggerEvent(CommandsAndStates.SelectAll);
                form.EditControl.TriggerEvent(CommandsAndStates.Properties);
                Pump();
                PropertyGrid grid = form.Controls.OfType<PropertyGrid>().Single();
                Assert.True(grid.Visible);
                // Select all followed by Properties puts the two imported sections into the grid.
                Assert.Equal(2, grid.SelectedObjects.Length);

                string exported = Path.Combine(folder, "Export.dxf");
                wizard = Wizard(form, ManageToolInfo.DefinedTools.Export3D, "dxf");
                Find<TextBox>(wizard.StepControl, "textBoxCentrelineFile").Text = exported;
                wizard.ButtonFinish.PerformClick();
                Pump();
                // The export writes one LINE entity for each of the three lines.
                Assert.Equal(3, File.ReadAllLines(exported).Count(line => line.Trim() == "LINE"));
            }
        }
    }
}
