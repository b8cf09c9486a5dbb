/*
 * Drives the import and export wizards the way a host does, against a DeveloperGUI built by
 * LayoutToolsTests.Gui. Format asks the GUI for one format object, and Run walks that format's
 * steps with one user action per step. Set and Answering stand in for the user: Set types into or
 * ticks controls, and Answering reads and closes modal windows. Temp, Workbook and CubeFile write
 * input files into fresh temporary folders. Lines and Names reduce a layout to sorted strings, so
 * neither graph order nor edge direction affects the assertions. Each test closes the forms it
 * opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

using static SyvoLia.Tests.LayoutToolsTests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// Import and export as a host runs them: the formats DeveloperGUI.ManageTool gives, each step's
    /// control filled as the user fills it and the step performed, as the host's wizard does.
    /// </summary>
    public class ImportExportTests
    {
        /// <summary>
        /// Asks the import tool (ImportDXF) or the export tool (Export3D) for its formats with
        /// QueryFormat, which must report OK. Every import format, block models included, comes
        /// from the import tool's ImportFormats. Single fails if the id appears zero times or more
        /// than once.
        /// </summary>
        static ImportExportFormat Format(DeveloperGUI gui, ImportData.Format id, bool export = false)
        {
            ManageToolInfo info = gui.ManageTool(export ? ManageToolInfo.DefinedTools.Export3D : ManageToolInfo.DefinedTools.ImportDXF,
                ManageToolInfo.Action.QueryFormat);
            Assert.Equal(ManageToolInfo.ToolStatus.OK, info.Result);
            return (export ? info.ExportFormats : info.ImportFormats).Single(f => f.ID == (byte)id);
        }

        /// <summary>
        /// The wizard over one format: each step's control is loaded, set by the user, verified and
        /// saved, then the step is performed; the control's VerifyData names the next step.
        /// </summary>
        static bool Run(ImportExportFormat format, params Action<Control>[] user)
        {
            // step is not incremented by the loop: it is whatever VerifyData returns, so a wizard
            // can repeat or skip steps, and the loop ends once that index reaches format.Steps.
            // user needs an action at every index VerifyData can return, or the indexing throws.
            for (int step = 0; step < format.Steps;)
            {
                // Each step builds a fresh control, but every step is handed the same
                // format.DataHolder. What one step's SaveData stores is therefore what the next
                // step's LoadData finds.
                IImportExportStep control = format.CreateStepCallback(format, step);
                control.InitializeData(format.DataHolder);
                control.LoadData();
                user[step]((Control)control);
                // A failed Verify fails the test with the control's own error text, so a wrong
                // user action shows here and not as a failed perform.
                Assert.True(control.Verify(out string error), error);
                control.SaveData();
                // A failed perform returns false at once, without asking VerifyData for a next
                // step; the caller decides whether false was expected.
                if (!format.PerformStepCallback(format.DataHolder, format, step, out error))
                    return false;
                // The control must also implement IimportStep, or this cast throws; the error text
                // from VerifyData is not checked.
                step = ((IimportStep)control).VerifyData(out error);
            }
            return true;
        }

        /// <summary>
        /// Finds the named control at any depth below the step and requires exactly one match.
        /// Check boxes and radio buttons take a bool, and any other control takes a string placed
        /// in Text; a value of the wrong type throws InvalidCastException.
        /// </summary>
        static void Set(Control step, string name, object value)
        {
            Control control = step.Controls.Find(name, true).Single();
            if (control is CheckBox box)
                box.Checked = (bool)value;
            else if (control is RadioButton radio)
                radio.Checked = (bool)value;
            else
                control.Text = (string)value;
        }

        /// <summary>
        /// Runs the action and answers the windows it opens modally: a message box is read and closed,
        /// a save dialog gets the file name saveAs and is saved.
        /// </summary>
        static List<string> Answering(Action action, string saveAs = null)
        {
            // Message texts are collected in the order the timer finds the boxes.
            var messages = new List<string>();
            // A WinForms Timer ticks on the UI thread through the message loop. It therefore fires
            // while a modal window's own loop runs inside action. The using block stops and
            // disposes the timer once action returns.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot, because closing a window changes
                    // Application.OpenForms while the loop is running.
                    foreach (Form window in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        // A message box is recognised by a private msgbox_text field read by
                        // reflection; any other modal window falls through to the save-dialog
                        // handling below.
                        FieldInfo text = window.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(window));
                            window.Close();
                            continue;
                        }
                        // The dialog is searched at every depth. The file name box is the first
                        // control whose exact type is ComboBox and whose style is DropDown
                        // (editable). The button is matched by its text with mnemonic ampersands
                        // removed, so "&Save" matches "Save".
                        Control[] all = All(window).ToArray();
                        ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        Button save = all.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save");
                        // If saveAs is null or either control is missing, the window is left open
                        // and the next tick, 50 ms later, looks again.
                        if (saveAs != null && name != null && save != null)
                        {
                            name.Text = saveAs;
                            save.PerformClick();
                        }
                    }
                };
                timer.Start();
                // action runs on this thread and stays blocked in each modal window until the tick
                // handler closes or saves it.
                action();
            }
            return messages;
        }

        /// <summary>
        /// Depth first: each child is followed by all of its own descendants; the parent itself is
        /// not part of the result.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Each call creates a new folder named by a GUID under the temp path, so files from
        /// different calls never collide and each keeps the exact name given. With text null, no
        /// file is written and only the path is returned, as an export target needs.
        /// </summary>
        static string Temp(string name, string text = null)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, name);
            if (text != null)
                File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Each edge becomes its two end coordinates, with the pair sorted. For example, an edge
        /// from 10,0,-2 to 0,0,0 gives "0,0,0 10,0,-2". The whole list is sorted as well. Vertices
        /// without edges do not appear.
        /// </summary>
        static string[] Lines(SceneGraph layout)
        {
            return layout.GetGraph().Select(g => g.Value).OfType<Edge>()
                .Select(e => string.Join(" ", new[] { e.Begin, e.End }.Select(v => string.Join(",", v.Coord)).OrderBy(s => s)))
                .OrderBy(s => s).ToArray();
        }

        static string[] Names(SceneGraph layout)
        {
            return layout.GetSections().Select(s => s.Name).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// Two LINE entities, on layers Ramp and Shaft, and a three-point LWPOLYLINE on layer Drive
        /// at elevation 5. One section per layer therefore gives three sections and four edges: one
        /// for each line and two for the polyline.
        /// </summary>
        const string Dxf = "  0\nSECTION\n  2\nENTITIES\n" +
            "  0\nLINE\n  8\nRamp\n 10\n0\n 20\n0\n 30\n0\n 11\n10\n 21\n0\n 31\n-2\n" +
            "  0\nLINE\n  8\nShaft\n 10\n50\n 20\n50\n 30\n0\n 11\n50\n 21\n50\n 31\n-40\n" +
            "  0\nLWPOLYLINE\n  8\nDrive\n 90\n3\n 70\n0\n 38\n5\n 10\n20\n 20\n0\n 10\n20\n 20\n10\n 10\n30\n 20\n10\n" +
            "  0\nENDSEC\n  0\nEOF\n";

        /// <summary>
        /// The first step names the file and the second chooses one section per layer; a failed
        /// import fails the test.
        /// </summary>
        static void ImportDxf(DeveloperGUI gui, string path)
        {
            Assert.True(Run(Format(gui, ImportData.Format.AutoCADdxf),
                step => Set(step, "textBoxCentrelineFile", path),
                step => Set(step, "radioButtonSectionByLayer", true)));
        }

        [Fact]
        public void ADxfFileImportsALayerASectionAndAFileThatIsNoDxfChangesNothing()
        {
            LayoutData layout = new LayoutData();
            DeveloperGUI gui = Gui(layout);
            // Mine24D and Studio5 stay switched off in this build
            Assert.Equal(new[] { "AutoCADdxf", "DeswikCADxml", "StaticStructure", "BlockModel" },
                gui.ManageTool(ManageToolInfo.DefinedTools.ImportDXF, ManageToolInfo.Action.QueryFormat).ImportFormats.Select(f => ((ImportData.Format)f.ID).ToString()));

            ImportDxf(gui, Temp("Layout.dxf", Dxf));
            Assert.Equal(new[] { "Drive", "Ramp", "Shaft" }, Names(layout));
            // The edges are kept so the failed import below can be shown to leave the geometry as
            // it was.
            string[] lines = Lines(layout);
            Assert.Equal(4, lines.Length);

            string text = Temp("Notes.dxf", "These are notes, not a drawing.\n");
            bool imported = true;
            // The failed import shows a message box, so the run is wrapped in Answering. The
            // second step's action does nothing.
            List<string> messages = Answering(() => imported = Run(Format(gui, ImportData.Format.AutoCADdxf),
                step => Set(step, "textBoxCentrelineFile", text), step => { }));
            Assert.False(imported);
            Assert.Equal(new[] { "File format not accepted." }, messages);
            Assert.Equal(new[] { "Drive", "Ramp", "Shaft" }, Names(layout));
            Assert.Equal(lines, Lines(layout));
            gui.FindForm().Close();

            // merging that comes with the data stays set, although the option is hidden then
            ImportData merge = new ImportData(ImportData.Format.AutoCADdxf, false, ImportMethodEnum.AsFoundRoutes) { MergeSections = true };
            // The step control is used directly here, not through Run. Initialize hands it the
            // ImportData, and the LoadData then SaveData round trip without user input must leave
            // MergeSections true.
            ImportDxfStep1 step = new ImportDxfStep1();
            step.Initialize(merge);
            step.InitializeData(new ImportExportDataHolder());
            step.LoadData();
            step.SaveData();
            Assert.True(merge.MergeSections);
        }

        static string Polylines(params string[] polylines)
        {
            return "<?xml version=\"1.0\"?>\n<polylines>" + string.Concat(polylines) + "</polylines>\n";
        }

        /// <summary>A polyline through the points (x, y, z, ...) with the given x properties.</summary>
        static string Polyline(double[] points, params string[] properties)
        {
            // Points are read three at a time and properties as name, value pairs. A points length
            // that is not a multiple of three, or an odd number of properties, throws
            // IndexOutOfRangeException.
            string vertices = "";
            for (int i = 0; i < points.Length; i += 3)
                vertices += string.Format("<vertex><x>{0}</x><y>{1}</y><z>{2}</z></vertex>", points[i], points[i + 1], points[i + 2]);
            string xproperties = "";
            for (int i = 0; i < properties.Length; i += 2)
                xproperties += string.Format("<xproperty><name>{0}</name><value>{1}</value></xproperty>", properties[i], properties[i + 1]);
            return "<polyline><vertexlist>" + vertices + "</vertexlist><xproperties>" + xproperties + "</xproperties><color><index>1</index><r>200</r><g>0</g><b>0</b></color></polyline>";
        }

        /// <summary>
        /// North runs from the origin to 0,80,-5 through 0,40,0. East starts at North's last point
        /// and runs 60 along x, so together they give three edges.
        /// </summary>
        static readonly double[] North = { 0, 0, 0, 0, 40, 0, 0, 80, -5 }, East = { 0, 80, -5, 60, 80, -5 };

        /// <summary>
        /// With no task file, the task box is set to an empty string rather than left alone. update
        /// sets the box that chooses updating the existing layout. The second step takes no input.
        /// </summary>
        static bool ImportDeswik(DeveloperGUI gui, string centrelines, string tasks, bool update)
        {
            return Run(Format(gui, ImportData.Format.DeswikCADxml),
                step =>
                {
                    Set(step, "textBoxCentrelineFile", centrelines);
                    Set(step, "checkBoxApplyTasks", tasks != null);
                    Set(step, "textBoxTaskFile", tasks ?? "");
                    Set(step, "checkBoxUpdateExistingLayout", update);
                },
                step => { });
        }

        [Fact]
        public void DeswikCadXmlImportsWithAndWithoutTasksAndUpdatesALayout()
        {
            string centrelines = Temp("Centrelines.xml", Polylines(Polyline(North, "Name", "North"), Polyline(East, "Name", "East")));
            // Same geometry as the centrelines, carrying ID and rock properties in place of names.
            string tasks = Temp("Tasks.xml", Polylines(Polyline(North, "ID", "T1", "Rock", "Ore"), Polyline(East, "ID", "T2", "Rock", "Waste")));
            string[] lines = { "0,0,0 0,40,0", "0,40,0 0,80,-5", "0,80,-5 60,80,-5" };
            // Runs once without and once with the task file, each on a new layout and GUI.
            foreach (string tasksFile in new[] { null, tasks })
            {
                LayoutData layout = new LayoutData();
                DeveloperGUI gui = Gui(layout);
                Assert.True(ImportDeswik(gui, centrelines, tasksFile, false));
                // Two polylines give two sections, with North's two edges and East's one.
                Assert.Equal(2, layout.GetSections().Count);
                Assert.Equal(lines, Lines(layout));

                // the same file again, updating the layout
                Assert.True(ImportDeswik(gui, centrelines, tasksFile, true));
                // Importing the same file again with update set leaves the section count and edges
                // as they were, rather than adding to them.
                Assert.Equal(2, layout.GetSections().Count);
                Assert.Equal(lines, Lines(layout));
                gui.FindForm().Close();
            }
        }

        /// <summary>
        /// The eight corners of a 10 by 10 by 10 box at large world coordinates; {0} is filled with
        /// the face list by string.Format.
        /// </summary>
        const string Cube = "<?xml version=\"1.0\"?>\n<polyfaces><polyface><vertexlist>" +
            "<vertex><x>589000</x><y>7036000</y><z>-10</z></vertex><vertex><x>589010</x><y>7036000</y><z>-10</z></vertex>" +
            "<vertex><x>589010</x><y>7036010</y><z>-10</z></vertex><vertex><x>589000</x><y>7036010</y><z>-10</z></vertex>" +
            "<vertex><x>589000</x><y>7036000</y><z>0</z></vertex><vertex><x>589010</x><y>7036000</y><z>0</z></vertex>" +
            "<vertex><x>589010</x><y>7036010</y><z>0</z></vertex><vertex><x>589000</x><y>7036010</y><z>0</z></vertex>" +
            "</vertexlist><facelist>{0}</facelist></polyface></polyfaces>\n";

        static string CubeFile()
        {
            string faces = "";
            // Face indices count from one into the vertex list: bottom, top, then the four sides.
            foreach (int[] face in new[] { new[] { 1, 2, 3, 4 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } })
                faces += "<face>" + string.Concat(face.Select(i => "<pointindex>" + i + "</pointindex>")) + "</face>";
            return Temp("Block.xml", string.Format(Cube, faces));
        }

        /// <summary>A workbook of one sheet with the rows given, the first its column names.</summary>
        static string Workbook(params object[][] rows)
        {
            // Writes the smallest package a spreadsheet reader needs: content types, the root
            // relationship, a workbook with one sheet, its relationship, and the sheet itself.
            // Cell references are a letter plus the row number, so only up to 26 columns are
            // handled. Strings become inline strings and any other value is written as a number
            // through ToString. Disposing the archive closes the file.
            string path = Temp("Dots.xlsx");
            using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                Action<string, string> part = (name, xml) =>
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml);
                };
                const string pkg = "http://schemas.openxmlformats.org/package/2006/", doc = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                part("[Content_Types].xml", "<Types xmlns=\"" + pkg + "content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                part("_rels/.rels", "<Relationships xmlns=\"" + pkg + "relationships\"><Relationship Id=\"rId1\" Type=\"" + doc + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                part("xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + doc + "\"><sheets><sheet name=\"Dots\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                part("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + pkg + "relationships\"><Relationship Id=\"rId1\" Type=\"" + doc + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                part("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" +
                    string.Concat(rows.Select((row, r) => "<row r=\"" + (r + 1) + "\">" + string.Concat(row.Select((cell, c) =>
                        "<c r=\"" + (char)('A' + c) + (r + 1) + "\"" + (cell is string ? " t=\"inlineStr\"><is><t>" + cell + "</t></is>" : "><v>" + cell + "</v>") + "</c>")) + "</row>")) +
                    "</sheetData></worksheet>");
            }
            return path;
        }

        static bool ImportBlockModel(DeveloperGUI gui, string block, string dots)
        {
            return Run(Format(gui, ImportData.Format.BlockModel), step =>
            {
                Set(step, "textBoxObjectModelFile", block);
                Set(step, "textBoxDotPlotFile", dots);
            });
        }

        [Fact]
        public void ABlockModelKeepsItsCornersAndADotPlotAddsItsPoints()
        {
            LayoutData layout = new LayoutData();
            DeveloperGUI gui = Gui(layout);
            // A header row, then two points: one inside the cube's footprint and one beside it.
            string dots = Workbook(new object[] { "X", "Y", "Z" }, new object[] { 589005, 7036005, -5 }, new object[] { 589020, 7036000, -7 });
            Assert.True(ImportBlockModel(gui, CubeFile(), dots));

            // One block model for the cube and one for each dot row.
            Assert.Equal(3, layout.BlockModelCount);
            MovingObject cube = layout.GetBlockModelAt(0);
            Assert.Equal(6, cube.GetFaces().Count);
            string[] corners = cube.GetFaces().SelectMany(f => Enumerable.Range(0, f.CornerCount).Select(i => f.GetCorner(i)))
                .Select(c => string.Join(",", c.X, c.Y, c.Z)).Distinct().OrderBy(s => s, StringComparer.Ordinal).ToArray();
            // The cube comes back shifted by 589000,7036000,0, so 589000,7036000,-10 reads
            // 0,0,-10. The dots below show the same shift: 589020,7036000,-7 becomes 20,0,-7. The
            // ordinal sort puts "-" before the digits.
            Assert.Equal(new[] { "0,0,-10", "0,0,0", "0,10,-10", "0,10,0", "10,0,-10", "10,0,0", "10,10,-10", "10,10,0" }, corners);
            Assert.Equal(new[] { "5,5,-5", "20,0,-7" }, Enumerable.Range(1, 2).Select(i => layout.GetBlockModelAt(i))
                .Select(m => string.Join(",", m.GetGraph().OfType<Vertex>().Single().Coord)));

            // a file that is no workbook: the user is told, the block model comes in alone
            string notes = Temp("Notes.xlsx", "These are notes, not a workbook.\n");
            // The import still returns true: the unreadable dot plot only adds a message, and the
            // cube comes in as a fourth block model.
            List<string> messages = Answering(() => Assert.True(ImportBlockModel(gui, CubeFile(), notes)));
            Assert.Equal(new[] { "The file \"" + notes + "\" cannot be read." }, messages);
            Assert.Equal(4, layout.BlockModelCount);
            gui.FindForm().Close();
        }

        [Fact]
        public void ExportedAndSavedDxfFilesImportBackWithTheirLinesAndLayers()
        {
            LayoutData layout = new LayoutData();
            DeveloperGUI gui = Gui(layout);
            ImportDxf(gui, Temp("Layout.dxf", Dxf));

            // the export wizard
            string exported = Temp("Exported.dxf");
            // For export, the file box names the target; Temp without text gives a path where no
            // file exists yet.
            Assert.True(Run(Format(gui, ImportData.Format.AutoCADdxf, true), step => Set(step, "textBoxCentrelineFile", exported)));
            LayoutData back = new LayoutData();
            DeveloperGUI other = Gui(back);
            ImportDxf(other, exported);
            // Only edges are compared after the wizard export; section names are compared after
            // the keyboard save below.
            Assert.Equal(Lines(layout), Lines(back));
            other.FindForm().Close();

            // Shift+X then Shift+S in the view: a save dialog, then a DXF with the section names as layers
            ViewPanel view = gui.GetManager().ViewArea.GetViews()[0];
            // OnKeyDown is protected, so it is invoked by reflection to feed keys without a
            // keyboard. Both key presses run inside Answering, because Shift+S opens a modal save
            // dialog that the timer fills with saved and confirms.
            MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            string saved = Temp("Saved.dxf");
            Answering(() =>
            {
                keyDown.Invoke(view, new object[] { new KeyEventArgs(Keys.Shift | Keys.X) });
                keyDown.Invoke(view, new object[] { new KeyEventArgs(Keys.Shift | Keys.S) });
            }, saved);
            back = new LayoutData();
            other = Gui(back);
            ImportDxf(other, saved);
            Assert.Equal(Names(layout), Names(back));
            Assert.Equal(Lines(layout), Lines(back));
            other.FindForm().Close();
            gui.FindForm().Close();
        }
    }
}
