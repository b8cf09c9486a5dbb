/*
 * Does the simulator's part for the Player: builds a small layout of development sections, hands
 * SimRecorder the metering events of a short run (UpdateGraphics, SimFinished) and saves the
 * recording (Save asks where).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Extensions;
using SyvoLia.Baseclasses;
using SyvoLia.Core;

namespace RecordExample
{
    static class Program
    {
        /// <summary>
        /// A development section along x from x0, in steps of 10 m.
        /// </summary>
        static SectionData Drift(string name, double x0, double y, int steps, Vertex start)
        {
            SectionData section = new SectionData();
            section.Name = name;
            Vertex previous = start ?? new Vertex(x0, y, 0);
            for (int i = 1; i <= steps; i++)
            {
                Vertex v = new Vertex(x0 + 10 * i, y, 0);
                Edge e = new Edge(previous, v);
                previous.Connections.Add(e);
                v.Connections.Add(e);
                section.AddGraphElement(e);
                previous = v;
            }
            return section;
        }

        [STAThread]
        static void Main()
        {
            LayoutData layout = new LayoutData();
            SectionData access = Drift("Access", 0, 0, 3, null);
            SectionData east = Drift("Drift East", 30, 0, 4, (Vertex)access.GetGraph().Last());
            SectionData north = Drift("Drift North", 0, 20, 3, null);
            foreach (SectionData section in new[] { access, east, north })
            {
                layout.AddSection(section);
                foreach (Graph g in section.GetGraph())
                    if (!layout.GetGraph().ContainsKey(g.ID))
                        layout.GetGraph().Add(g);
            }
            access.DevelopmentSection = false;

            ModelDataHolder model = new ModelDataHolder();
            model.Layout = layout;
            model.Results = new OutputData();
            model.Results.Settings = new GeneralSettings();
            model.Results.Settings.SimStartDate = new DateTime(2026, 1, 5, 6, 0, 0);
            model.Results.Settings.SimEndDate = new DateTime(2026, 1, 6, 6, 0, 0);

            SimRecorder recorder = new SimRecorder(layout, model, "Example mine");
            // Each development section advances 5 m an hour from its first vertex, until it is done.
            double time = 0;
            foreach (SectionData section in new[] { east, north })
            {
                Guid face = section.GetGraph()[0].ID;
                for (double metered = 0; metered < section.Length; metered += 5)
                {
                    time += 3600;
                    SimEvent ev = new SimEvent(SimEvent.EventTypeEnum.GraphicsUpdate, SimEvent.SimEventEnum.AddMeters, section.ID, time);
                    ev.Data = 5;
                    ev.ID2 = face;
                    recorder.UpdateGraphics(new List<SimEvent> { ev });
                }
            }
            recorder.SimFinished(true);
            recorder.Save();
        }
    }
}
