using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DriveDevelopment;
using Extensions;
using OpenTK.Graphics.OpenGL;
using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using Transport;
using Xunit;

using static SyvoLia.Tests.DeveloperGUITests;

namespace SyvoLia.Tests
{
    /// <summary>
    /// A simulator host driving the DeveloperGUI's animation: it prepares the developments, hands
    /// SimOperator its list of developments, vehicles, vertices and locations, and sends events.
    /// </summary>
    public class SimulationTests : IDisposable
    {
        readonly Form form = new Form { ClientSize = new Size(640, 480) };
        readonly DeveloperGUI gui = new DeveloperGUI();
        readonly Dictionary<Guid, object> work = new Dictionary<Guid, object>();
        // the access (-50,0,0)-(0,0,0)-(50,0,0) and the heading from its joint (0,0,0) to (0,50,0)
        readonly SectionData access = ModelTests.Drift("Access", -50, 0, 50), heading = new SectionData { Name = "Heading" };
        readonly Vertex west, joint, east, middle, top;
        readonly MovingObject truck = new MovingObject("Truck"), station = new MovingObject("Station");
        readonly Development development;

        public SimulationTests()
        {
            Vertex[] a = access.GetGraph().OfType<Vertex>().ToArray();
            west = a[0]; joint = a[1]; east = a[2];
            access.DevelopmentSection = false;
            middle = new Vertex(0, 25, 0);
            top = new Vertex(0, 50, 0);
            foreach (Edge e in new[] { new Edge(joint, middle), new Edge(middle, top) })
            {
                e.Begin.Connections.Add(e);
                e.End.Connections.Add(e);
                heading.AddGraphElement(e);
            }
            LayoutData layout = ModelTests.Layout(access, heading);
            station.GetSpace().SetPosition(east);
            layout.AddObject(station);
            layout.AddVehicle(truck);

            gui.SetSectionBase(new SectionData { Name = "Section" });
            form.Controls.Add(gui);
            gui.Dock = DockStyle.Fill;
            gui.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.SchedulingMode);
            form.Show();
            gui.ModelContent = layout;

            development = new DevHandler(layout).InitDevelopment(heading, true);
            foreach (Vertex v in access.GetGraph().Concat(heading.GetGraph()).OfType<Vertex>())
                work[v.ID] = new SimVertexInfo(v, null);
            work[heading.ID] = development;
            work[truck.ID] = new Movable(truck);
            work[station.ID] = new SimVertexInfo(east, station);
            gui.Animator.SetDeveloperList(work);
            gui.Animator.SimStart();
            Pump();
        }

        public void Dispose()
        {
            gui.Animator.Stop();
            form.Dispose();
        }

        void Send(SimEvent.EventTypeEnum type, SimEvent.SimEventEnum kind, Guid id, Guid id2, Guid id3, double data = 0, int data2 = 0)
        {
            SimEvent ev = new SimEvent(type, kind, id, 0, data2) { ID2 = id2, ID3 = id3, Data = data };
            Exception error = null;
            Thread host = new Thread(() =>
            {
                try { gui.Animator.UpdateGraphics(new List<SimEvent> { ev }); }
                catch (Exception e) { error = e; }
            });
            host.Start();
            // the host waits in UpdateGraphics for the animation timer's next tick
            for (int i = 0; i < 100 && host.IsAlive; i++)
                Pump();
            Assert.False(host.IsAlive);
            Assert.Null(error);
        }

        void Develop(SimEvent.SimEventEnum kind, double meters = 0)
        {
            Send(SimEvent.EventTypeEnum.DEVELOPMENT, kind, heading.ID, joint.ID, Guid.Empty, meters);
        }

        void Move(SimEvent.SimEventEnum kind, Guid from, Guid to, double meters = 0)
        {
            Send(SimEvent.EventTypeEnum.MOVEMENT, kind, truck.ID, from, to, meters);
        }

        /// <summary>Where the truck stands: its base vertex and how far it is past it.</summary>
        void AssertTruckAt(Vertex vertex, double past)
        {
            Assert.Same(vertex, truck.GetSpace().GetPosition());
            Assert.Equal(past, truck.GetSpace().GetTransform()[3], 6);
        }

        /// <summary>How many pixels wide the view (last drawn from the top) draws the heading at y.</summary>
        int DrawnWidth(double y)
        {
            ViewPanel view = gui.GetManager().ViewArea.GetViews()[0];
            int[] p = view.Project(0, y, 0);
            byte[] row = new byte[4 * 61];
            ((OpenTK.GLControl)view.Controls[0]).MakeCurrent();
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(p[0] - 30, p[1], 61, 1, PixelFormat.Rgba, PixelType.UnsignedByte, row);
            int[] lit = Enumerable.Range(0, 61).Where(i => row[4 * i] + row[4 * i + 1] + row[4 * i + 2] > 0).ToArray();
            return lit.Length == 0 ? 0 : lit.Last() - lit.First() + 1;
        }

        [Fact]
        public void DevelopmentEventsMeterTheHeading()
        {
            List<Section> sections = gui.ModelContent.GetSections();
            Section planned = development.GetPlanned(), completed = development.GetCompleted();
            // the heading is drawn as its plan, a centre line, until it is started
            Assert.Same(planned, sections[1]);
            Assert.Equal((int)SectionProfileEnum.CentreLine, planned.ProfileID);
            Assert.Equal((int)SectionProfileEnum.SolidFace, completed.ProfileID);

            Develop(SimEvent.SimEventEnum.Development_Start);
            Assert.Contains(completed, sections);
            Develop(SimEvent.SimEventEnum.Development_Excavate, 30);
            Assert.Equal(30, completed.AbsoluteLength, 6);
            Assert.Equal(20, planned.AbsoluteLength, 6);
            Assert.Equal(new double[] { 0, 30, 0 }, development.GetFace().Coord);
            Develop(SimEvent.SimEventEnum.Development_Excavate, 40);
            Assert.Equal(40, completed.AbsoluteLength, 6);
            Assert.Equal(10, planned.AbsoluteLength, 6);
            // from the top, the developed part is drawn with its width, the rest as a centre line
            gui.GetManager().ViewArea.GetViews()[0].Projection = Projection.Top;
            gui.RepaintAll();
            Pump();
            int developed = DrawnWidth(20), rest = DrawnWidth(45);
            Assert.True(developed > 5 && rest == 1, developed + " " + rest);

            Develop(SimEvent.SimEventEnum.Development_End);
            Assert.DoesNotContain(planned, sections);
            Assert.Equal(50, completed.AbsoluteLength, 6);
            Assert.Same(top, development.GetFace());
        }

        [Fact]
        public void AVehicleIsPlacedAndTravelsBetweenVerticesAndAlongADevelopment()
        {
            // at the east end, facing the joint
            Move(SimEvent.SimEventEnum.Vehicle_Place, east.ID, joint.ID);
            AssertTruckAt(east, 0);
            Assert.Equal(180, truck.GetSpace().GetTransform()[1], 6);

            // west to east through the joint, each event giving the distance from the start
            Move(SimEvent.SimEventEnum.Vehicle_Travel, west.ID, east.ID, 30);
            AssertTruckAt(west, 30);
            Move(SimEvent.SimEventEnum.Vehicle_Travel, west.ID, east.ID, 70);
            AssertTruckAt(joint, 20);
            Move(SimEvent.SimEventEnum.Vehicle_Travel, west.ID, east.ID, 120);
            AssertTruckAt(east, 0);

            // from the face of the heading back along what is developed
            Develop(SimEvent.SimEventEnum.Development_Start);
            Develop(SimEvent.SimEventEnum.Development_Excavate, 30);
            Move(SimEvent.SimEventEnum.Vehicle_Travel, heading.ID, heading.ID, 10);
            // five metres to the middle vertex, five past it
            AssertTruckAt(middle, 5);
            Assert.Equal(270, truck.GetSpace().GetTransform()[1], 6);
        }

        [Fact]
        public void TheHostWaitsForTheAnimationTimersTickUntilTheTimerStops()
        {
            Thread host = new Thread(() => gui.Animator.UpdateGraphics(new List<SimEvent>()));
            host.Start();
            // without the message loop no tick comes
            Assert.False(host.Join(200));
            Pump();
            Assert.True(host.Join(1000));

            host = new Thread(() => gui.Animator.UpdateGraphics(new List<SimEvent>()));
            host.Start();
            Assert.False(host.Join(200));
            gui.Animator.Stop();
            Assert.True(host.Join(1000));
            // stopped, the timer holds no one back
            gui.Animator.UpdateGraphics(new List<SimEvent>());
        }

        [Fact]
        public void TransportWandersTheLocationsOverTheLayoutOnItsTimer()
        {
            TransportOperator transport = new TransportOperator(gui.ModelContent);
            // opened, the station faces the joint, the only way from the east end; each tick moves it 4 m
            transport.ToggleAnimation();
            for (int i = 0; i < 20 && station.GetSpace().GetTransform()[3] < 8; i++)
                Pump();
            transport.ToggleAnimation();
            Assert.Same(east, station.GetSpace().GetPosition());
            Assert.Equal(180, station.GetSpace().GetTransform()[1], 6);
            int past = (int)station.GetSpace().GetTransform()[3];
            Assert.InRange(past, 8, 48);

            // a step past the joint and the next dead end turns back there
            transport.Trigger(120 - past);
            Assert.Contains(station.GetSpace().GetPosition(), new[] { west, top });
            Assert.Equal(20, station.GetSpace().GetTransform()[3], 6);
        }

        [Fact]
        public void LocationEventsColourTheLocationAndSetItsProgress()
        {
            Assert.Equal(Color.Red.ToArgb(), station.WinColour.ToArgb());
            Send(SimEvent.EventTypeEnum.LOCATION, SimEvent.SimEventEnum.Location_Colour, station.ID, Guid.Empty, Guid.Empty, 0, 1);
            Assert.Equal(Color.LightGreen.ToArgb(), station.WinColour.ToArgb());
            Send(SimEvent.EventTypeEnum.LOCATION, SimEvent.SimEventEnum.Location_Progress, station.ID, Guid.Empty, Guid.Empty, 0.25);
            Assert.Equal(0.25, station.Progress);
        }
    }
}
