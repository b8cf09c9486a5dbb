/*
 * The shortest host of the DeveloperGUI in Designer mode: it takes into its own window what the
 * control hands out to a host (its menus, its Visualization ribbon group and its toolbars), runs
 * the control's import and export formats in ImportExportWizard, hands the control two object
 * types, shows the properties the control asks for in a PropertyGrid and its status messages in
 * a status bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;

namespace LayoutEditor
{
    public class LayoutEditorForm : C1RibbonForm
    {
        /// <summary>
        /// The 3D layout control, shown in Designer mode.
        /// </summary>
        public DeveloperGUI EditControl;
        public C1MainMenu MainMenuBar;
        // Always shown, so that the view keeps its size when the selection changes during a click.
        private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Right, Width = 260 };
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel("Ready");

        public LayoutEditorForm()
        {
            Text = "SyvoLia Layout Editor";
            Size = new Size(1100, 800);

            EditControl = new DeveloperGUI { Dock = DockStyle.Fill };
            // The layout the control edits, as the Player hands it one.
            EditControl.ModelContent = new LayoutData();
            SectionData section = new SectionData();
            section.Name = "Section";
            EditControl.SetSectionBase(section);
            // Added first, so it fills what the bars docked around it leave.
            Controls.Add(EditControl);
            EditControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Designer);

            // The toolbars below the view; the top toolbar stays where the control put it.
            Panel panelToolbars = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            int pos = 0;
            foreach (C1ToolBar toolBar in EditControl.GetToolBar())
            {
                if (toolBar.Name == "c1ToolBarTop")
                    continue;
                toolBar.Dock = DockStyle.Left;
                panelToolbars.Controls.Add(toolBar);
                toolBar.Location = new Point(pos, 0);
                pos += toolBar.Width + 8;
            }

            // The control's menus, and this host's own for import, export and exit
            MainMenuBar = new C1MainMenu { Dock = DockStyle.Top };
            MainMenuBar.CommandLinks.AddRange(EditControl.GetMenu());
            foreach (MenuBar option in new[] { MenuBar.File, MenuBar.Visualisation })
            {
                C1CommandLink link = EditControl.GetMenu(option);
                if (link != null)
                    MainMenuBar.CommandLinks.Add(link);
            }
            C1CommandMenu layoutMenu = new C1CommandMenu { Text = "Layout" };
            layoutMenu.CommandLinks.Add(Entry("Import...", (sender, e) => RunWizard(ManageToolInfo.DefinedTools.ImportDXF, "Import")));
            layoutMenu.CommandLinks.Add(Entry("Export...", (sender, e) => RunWizard(ManageToolInfo.DefinedTools.Export3D, "Export")));
            layoutMenu.CommandLinks.Add(Entry("Exit", (sender, e) => Close()));
            MainMenuBar.CommandLinks.Add(new C1CommandLink { Command = layoutMenu });

            C1Ribbon ribbon = new C1Ribbon { Height = 90 };
            RibbonGroup group = EditControl.GetRibbonGroup(MenuBar.Visualisation);
            if (group != null)
            {
                RibbonTab tab = new RibbonTab { Text = "Layout" };
                tab.Groups.Add(group);
                ribbon.Tabs.Add(tab);
            }

            StatusStrip statusBar = new StatusStrip();
            statusBar.Items.Add(statusLabel);

            // Docked from the last added: menu, ribbon, status bar, toolbars, then the properties.
            Controls.Add(propertyGrid);
            Controls.Add(panelToolbars);
            Controls.Add(statusBar);
            Controls.Add(ribbon);
            Controls.Add(MainMenuBar);

            EditControl.AddLocationDefinitions(new List<MovingObject>
            {
                new LoadingBayLocationData { Name = "Loading bay" },
                new MeetingLocationData { Name = "Meeting point" }
            });
            EditControl.ShowModelProperties += ShowProperties;
            DeveloperGUI.ShowStatusMessage += ShowStatus;
            FormClosed += (sender, e) => DeveloperGUI.ShowStatusMessage -= ShowStatus;
            // The control starts with no tool chosen and takes no mouse clicks until one is: start selecting.
            EditControl.RunCommand(Instruction.Select);
        }

        private static C1CommandLink Entry(string text, ClickEventHandler click)
        {
            C1Command command = new C1Command { Text = text };
            command.Click += click;
            return new C1CommandLink { Command = command };
        }

        /// <summary>
        /// A wizard over the formats the control hands out for the tool; null when it hands out none.
        /// </summary>
        public ImportExportWizard CreateWizard(ManageToolInfo.DefinedTools tool, string title)
        {
            ManageToolInfo info = EditControl.ManageTool(tool, ManageToolInfo.Action.QueryFormat);
            List<ImportExportFormat> formats = tool == ManageToolInfo.DefinedTools.Export3D ? info.ExportFormats : info.ImportFormats;
            if (info.Result != ManageToolInfo.ToolStatus.OK || formats == null)
            {
                ShowStatus(title + ": the control offers no formats.");
                return null;
            }
            ImportExportWizard wizard = new ImportExportWizard(title, formats);
            wizard.StepDone += ShowStatus;
            wizard.FormClosed += (sender, e) =>
            {
                // An imported layout is fitted into the view, as the Player does with a loaded one.
                if (wizard.DialogResult == DialogResult.OK && tool != ManageToolInfo.DefinedTools.Export3D)
                {
                    EditControl.ContentChanged();
                    EditControl.GetManager().ReInitView();
                }
            };
            return wizard;
        }

        private void RunWizard(ManageToolInfo.DefinedTools tool, string title)
        {
            using (ImportExportWizard wizard = CreateWizard(tool, title))
                wizard?.ShowDialog(this);
        }

        private void ShowStatus(string message)
        {
            statusLabel.Text = message;
        }

        private void ShowProperties(SceneEvent.EventSet scope, List<Section> selection)
        {
            propertyGrid.SelectedObjects = selection.ToArray();
        }
    }
}
