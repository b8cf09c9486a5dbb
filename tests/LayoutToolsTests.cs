/*
 * Exercises the layout tools through a live DeveloperGUI shown in its own form. It covers DXF
 * import through the OpenFileTool's two steps, saving through CommandHandler, section copy and
 * paste, the drawing validation window and the layers window. Gui is shared with
 * ImportExportTests. Layouts are built with ModelTests.Drift and ModelTests.Layout. At, Points and
 * Lines turn geometry into sorted coordinate strings, so vertex order and edge direction do not
 * matter.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

// WinForms and GDI+ (libgdiplus, Pango) are not thread-safe: test classes run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyvoLia.Tests
{
    /// <summary>
    /// The layout tools as the DeveloperGUI reaches them: its commands, the tools registered with
    /// MiningTool and the CommandHandler each of them builds on the drawing model.
    /// </summary>
    public class LayoutToolsTests
    {
        /// <summary>
        /// The same line and polyline as ImportExportTests uses, without the Shaft line. Read as
        /// one section it gives five points and three edges.
        /// </summary>
        const string Dxf = "  0\nSECTION\n  2\nENTITIES\n" +
            "  0\nLINE\n  8\nRamp\n 10\n0\n 20\n0\n 30\n0\n 11\n10\n 21\n0\n 31\n-2\n" +
            "  0\nLWPOLYLINE\n  8\nDrive\n 90\n3\n 70\n0\n 38\n5\n 10\n20\n 20\n0\n 10\n20\n 20\n10\n 10\n30\n 20\n10\n" +
            "  0\nENDSEC\n  0\nEOF\n";

        /// <summary>
        /// A DeveloperGUI on its own window showing the layout, as the Player holds it.
        /// </summary>
        internal static DeveloperGUI Gui(SceneGraph layout)
        {
            // The graphics library is chosen before the GUI is built. ModelContent is set only
            // after the form is shown, and DoEvents runs the queued messages before the caller
            // acts. Callers close gui.FindForm() when done.
            ViewPanel.libType = GraphicsLibrary.OpenTK;
            Form form = new Form { ClientSize = new System.Drawing.Size(640, 480) };
            DeveloperGUI gui = new DeveloperGUI { Dock = DockStyle.Fill };
            form.Controls.Add(gui);
            form.Show();
            gui.ModelContent = layout;
            Application.DoEvents();
            return gui;
        }

        /// <summary>
        /// The DXF import wizard's two steps through the OpenFileTool, with the wizard's defaults.
        /// </summary>
        static LayoutData Import(string path)
        {
            LayoutData layout = new LayoutData();
            DeveloperGUI gui = Gui(layout);
            // The handler registered for OPENDB is cast to OpenFileTool. CreateFormats runs before
            // the first NextStep so the tool has its formats.
            OpenFileTool tool = (OpenFileTool)MiningTool.CommandHandlerFor(CommandsAndStates.OPENDB, gui);
            tool.CreateFormats();
            ImportData data = new ImportData(ImportData.Format.AutoCADdxf, true, ImportMethodEnum.AsFoundRoutes) { FileNames = new[] { path } };
            // Step 0 reads the file under AsFoundRoutes. The method is then switched to
            // OneSectionOnly for step 1, which puts everything into a single section.
            Assert.Equal(ImportStepResultEnum.Success, tool.NextStep(data, 0, out _));
            data.ImportMethod = ImportMethodEnum.OneSectionOnly;
            Assert.Equal(ImportStepResultEnum.Success, tool.NextStep(data, 1, out _));
            gui.FindForm().Close();
            return layout;
        }

        /// <summary>
        /// For example, vertices at 10,0,-2 and 0,0,0 give "0,0,0 10,0,-2".
        /// </summary>
        static string At(params Vertex[] vertices)
        {
            return string.Join(" ", vertices.Select(v => string.Join(",", v.Coord)).OrderBy(s => s));
        }

        static string Points(Section section)
        {
            return At(section.GetGraph().OfType<Vertex>().ToArray());
        }

        static string[] Lines(SceneGraph layout)
        {
            return layout.GetGraph().Select(g => g.Value).OfType<Edge>().Select(e => At(e.Begin, e.End)).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// Always named Layout.dxf inside a new GUID folder; the one-section import below expects a
        /// section named Layout.
        /// </summary>
        static string TempDxf(string text)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, "Layout.dxf");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ADxfFileWithALineAndAPolylineImportsAsOneSection()
        {
            LayoutData layout = Import(TempDxf(Dxf));
            Section section = Assert.Single(layout.GetSections());
            Assert.Equal("Layout", section.Name);
            // The polyline's elevation of 5 becomes the z of its three points.
            Assert.Equal("0,0,0 10,0,-2 20,0,5 20,10,5 30,10,5", Points(section));
            Assert.Equal(new[] { "0,0,0 10,0,-2", "20,0,5 20,10,5", "20,10,5 30,10,5" }, Lines(layout));

            // an inserted block brings all its lines
            layout = Import(TempDxf("  0\nSECTION\n  2\nBLOCKS\n  0\nBLOCK\n  8\n0\n  2\nBay\n 10\n0\n 20\n0\n 30\n0\n" +
                "  0\nLINE\n  8\n0\n 10\n0\n 20\n0\n 30\n0\n 11\n4\n 21\n0\n 31\n0\n" +
                "  0\nLINE\n  8\n0\n 10\n4\n 20\n0\n 30\n0\n 11\n4\n 21\n3\n 31\n0\n  0\nENDBLK\n  0\nENDSEC\n" +
                "  0\nSECTION\n  2\nENTITIES\n  0\nINSERT\n  8\nBays\n  2\nBay\n 10\n100\n 20\n0\n 30\n0\n  0\nENDSEC\n  0\nEOF\n"));
            Assert.Equal(new[] { "100,0,0 104,0,0", "104,0,0 104,3,0" }, Lines(layout));
        }

        [Fact]
        public void ALayoutSavedAsDxfReadsBackWithTheSameLines()
        {
            LayoutData layout = Import(TempDxf(Dxf));
            // TempDxf with an empty string creates an empty file, which SaveFile then writes over.
            string path = TempDxf("");
            new CommandHandler(layout).SaveFile(path);
            Assert.Equal(Lines(layout), Lines(Import(path)));
        }

        [Fact]
        public void CopiedSectionsPasteBackAsEqualSections()
        {
            // the Copy and Paste buttons (CopyPasteTool), and the transfer commands (ClipboardSection)
            foreach (var commands in new[] { new[] { CommandsAndStates.CopySection, CommandsAndStates.PasteSection },
                new[] { CommandsAndStates.TransferSectionsFrom, CommandsAndStates.TransferSectionsTo } })
            {
                LayoutData layout = ModelTests.Layout(ModelTests.Drift("A", 0, 10, 20), ModelTests.Drift("B", 20, 35));
                DeveloperGUI gui = Gui(layout);
                // SelectAll, then copy, then paste doubles the two sections. Each copy is named
                // with " - copy" appended, gets a new ID and keeps the same points.
                gui.TriggerEvent(CommandsAndStates.SelectAll);
                gui.TriggerEvent(commands[0]);
                gui.TriggerEvent(commands[1]);
                Assert.Equal(4, layout.GetSections().Count);
                foreach (string name in new[] { "A", "B" })
                {
                    Section original = layout.GetSections().Single(s => s.Name == name);
                    Section copy = layout.GetSections().Single(s => s.Name == name + " - copy");
                    Assert.NotEqual(original.ID, copy.ID);
                    Assert.Equal(Points(original), Points(copy));
                }
                // what another program puts on the clipboard under the same format name is not built
                MemoryStream foreign = new MemoryStream();
                // The foreign data is a BinaryFormatter stream of a System.Version; pasting it
                // throws SerializationException.
                new BinaryFormatter().Serialize(foreign, new Version(1, 0));
                Clipboard.SetDataObject(new DataObject(CopyPasteTool.SMFormat.Name, foreign.ToArray()));
                Assert.Throws<SerializationException>(() => gui.TriggerEvent(commands[1]));
                gui.FindForm().Close();
            }
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Sets the distance and clicks Find in the validation window, then waits for its result list.
        /// </summary>
        static Edge[] Search(Form window, string distance)
        {
            // Old results are cleared first so the list holds only this search. buttonFind is
            // disabled while the search runs. The loop pumps messages for at most 500 rounds of 10
            // ms, about five seconds, then reads whatever is listed, each item's Tag holding an
            // Edge.
            ListView results = Find<ListView>(window, "listViewKeyPoints");
            results.Items.Clear();
            Find<Control>(window, "textBoxAttachValue").Text = distance;
            Find<Button>(window, "buttonFind").PerformClick();
            for (int i = 0; i < 500 && !Find<Button>(window, "buttonFind").Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return results.Items.Cast<ListViewItem>().Select(item => (Edge)item.Tag).ToArray();
        }

        [Fact]
        public void TheValidationWindowFindsADuplicatePointAndAGap()
        {
            // B starts 0.2 after A ends; C ends 0.3 beside the middle of A
            SectionData c = ModelTests.Drift("C", 0.3, 10);
            // C is turned to run along y at x 5, since each vertex's x becomes its y. It then runs
            // from 5,0.3,0 to 5,10,0, and its start lies 0.3 from the point 5,0,0 on A's edge.
            foreach (Vertex v in c.GetGraph().OfType<Vertex>())
                v.Coord = new[] { 5, v.Coord[0], 0 };
            LayoutData layout = ModelTests.Layout(ModelTests.Drift("A", 0, 10), ModelTests.Drift("B", 10.2, 20), c);
            DeveloperGUI gui = Gui(layout);
            gui.TriggerEvent(CommandsAndStates.DrawingValidation);
            // The validation window is taken as the last form owned by the GUI's form.
            Form window = gui.FindForm().OwnedForms.Last();
            Find<Button>(window, "buttonGaps").PerformClick();

            // The 0.2 between A's end at 10 and B's start at 10.2 is under 0.5, so it is the
            // single result.
            Edge duplicate = Assert.Single(Search(window, "0.5"));
            Assert.Equal("10,0,0 10.2,0,0", At(duplicate.Begin, duplicate.End));

            Find<C1.Win.C1Input.C1CheckBox>(window, "c1CheckBoxGaps").Checked = true;
            // With the gaps box ticked, the 0.3 between C and A is found as well; Contains is used
            // because other results may be listed too.
            Assert.Contains(Search(window, "0.5"), gap => At(gap.Begin, gap.End) == "5,0,0 5,0.3,0");
            window.Close();
            gui.FindForm().Close();
        }

        [Fact]
        public void UntickingALayerInTheLayersWindowHidesIt()
        {
            LayoutData layout = ModelTests.Layout(ModelTests.Drift("A", 0, 10));
            Layer layer = new Layer();
            layout.AddLayer(layer);
            DeveloperGUI gui = Gui(layout);
            gui.TriggerEvent(CommandsAndStates.ShowLayers);
            // The layers window's list is the only ListView among LayerGUI's direct child
            // controls.
            ListView list = gui.GetManager().LayerGUI.Controls.OfType<ListView>().Single();
            list.Items[0].Checked = false;
            // DoEvents lets the unticking be processed before the layer's Visible flag is read.
            Application.DoEvents();
            Assert.False(layer.Visible);
            Assert.False(list.Items[0].Checked);
            gui.FindForm().Close();
        }
    }
}
