/*
 * Builds and checks the layout model without any GUI. Drift makes a straight section of vertices
 * on the x axis joined by edges, and Layout adds sections and their graph elements to one
 * LayoutData; other test classes use both as well. The tests cover metering states on a section, a
 * binary round trip of a layout, references and development sections, stepping an excavation,
 * moving an object along a route, and equality and parsing in location, distribution and blast
 * data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.Serialization;
using DriveDevelopment;
using SyvoLia.Baseclasses;
using Transport;
using Xunit;

namespace SyvoLia.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// A straight section along x through the given points, its vertices connected by its edges.
        /// </summary>
        internal static SectionData Drift(string name, params double[] xs)
        {
            SectionData section = new SectionData();
            section.Name = name;
            Vertex previous = null;
            foreach (double x in xs)
            {
                Vertex v = new Vertex(x, 0, 0);
                if (previous != null)
                {
                    Edge e = new Edge(previous, v);
                    previous.Connections.Add(e);
                    v.Connections.Add(e);
                    section.AddGraphElement(e);
                }
                previous = v;
            }
            return section;
        }

        internal static LayoutData Layout(params SectionData[] sections)
        {
            LayoutData layout = new LayoutData();
            foreach (SectionData section in sections)
            {
                layout.AddSection(section);
                // The layout graph is keyed by ID; ContainsKey keeps an element that two sections
                // share from being added twice.
                foreach (Graph g in section.GetGraph())
                    if (!layout.GetGraph().ContainsKey(g.ID))
                        layout.GetGraph().Add(g);
            }
            return layout;
        }

        [Fact]
        public void MeteringStatesGrowShrinkFillAndClearAsThePlayerUsesThem()
        {
            SectionData section = Drift("Drift", 0, 40);
            Assert.Equal(40, section.Length, 6);

            // On the 40-long drift the last state grows to 30, then to 40 when only 10 of the 25
            // fits, then drops to 25 after the -15.
            Assert.Equal(30, section.UpdateLastState(1, 30, true), 6);
            Assert.Equal(10, section.UpdateLastState(1, 25, true), 6);   // capped at what is left
            Assert.Equal(-15, section.UpdateLastState(1, -15, true), 6); // undo passes through
            Assert.Equal(1, section.Appearances.Count);
            Assert.Equal(25, section.Appearances[0].Length, 6);

            // FillLastState returns what it adds, 40 - 25 = 15.
            Assert.Equal(15, section.FillLastState(), 6);
            Assert.Equal(40, section.Appearances[0].Length, 6);

            // ClearState removes every appearance; AddState then starts a new one of full length.
            section.ClearState();
            Assert.Equal(0, section.Appearances.Count);
            section.AddState(1, 40);
            Assert.Equal(40, section.Appearances[0].Length, 6);
        }

        [Fact]
        public void ASceneGraphWithSectionsAndGraphsIsReadBackEqual()
        {
            LayoutData layout = Layout(Drift("A", 0, 10, 20), Drift("B", 20, 35));
            // Only A's flag is changed; B is left as created and comes back true.
            layout.GetSectionList()[0].DevelopmentSection = false;
            // ResetBeforeSave before serialising and SetReferences after deserialising bracket the
            // round trip. The checks below require each element to point at its section again and
            // an edge's Begin to be the same object as the layout graph's entry.
            layout.ResetBeforeSave();

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, layout);
            stream.Position = 0;
            LayoutData copy = (LayoutData)formatter.Deserialize(stream);
            copy.SetReferences();

            Assert.Equal(layout.GetSections().Select(s => s.ID), copy.GetSections().Select(s => s.ID));
            Assert.Equal(new[] { "A", "B" }, copy.GetSections().Select(s => s.Name));
            Assert.Equal(layout.GetGraph().Keys, copy.GetGraph().Keys);
            SectionData b = copy.GetSectionList()[1];
            Assert.True(b.DevelopmentSection);
            Assert.False(copy.GetSectionList()[0].DevelopmentSection);
            Assert.Equal(15, b.Length, 6);
            Assert.All(b.GetGraph(), g => Assert.Same(b, g.Section));
            Edge edge = b.GetGraph().OfType<Edge>().Single();
            Assert.Same(copy.GetGraph()[edge.Begin.ID], edge.Begin);
        }

        [Fact]
        public void SetReferencesAndFindDevelopmentSectionsOnASmallLayout()
        {
            SectionData access = Drift("Access", 0, 10);
            SectionData heading = Drift("Heading", 10, 30);
            // the heading starts at the access's end vertex
            Vertex joint = (Vertex)access.GetGraph().Last();
            Vertex far = (Vertex)heading.GetGraph().Last();
            Edge edge = heading.GetGraph().OfType<Edge>().Single();
            // The heading's own first vertex is dropped. The edge is unhooked from it and made to
            // begin at access's last vertex, and the heading's graph becomes joint, edge and far.
            edge.Begin.Connections.Remove(edge);
            edge.Replace(edge.Begin, joint);
            joint.Connections.Add(edge);
            heading.SetGraph(new GraphList(new Graph[] { joint, edge, far }));
            // The joint stays owned by access even though the heading uses it.
            joint.Section = access;
            // With access marked as no development section, only the heading can be found.
            access.DevelopmentSection = false;
            LayoutData layout = Layout(access, heading);

            layout.SetReferences();

            Assert.Same(heading, Assert.Single(layout.FindDevelopmentSections()));
            Assert.Contains(joint, layout.GetReachableHeadings());
            bool modified;
            Assert.Same(joint, layout.GetStartPointForDevelopment(heading, out modified));
            // With no development section, FindDevelopmentSections returns null rather than an
            // empty list.
            Assert.Null(Layout(access).FindDevelopmentSections());
        }

        [Fact]
        public void DevelopmentStepsTheExcavationAlongThePlannedSection()
        {
            SectionData planned = Drift("Planned", 0, 10, 20);
            SectionData completed = new SectionData();
            Vertex entry = (Vertex)planned.GetGraph()[0];
            Development development = new Development(planned, completed);

            // Excavating 4, then 10, puts the face at 14. Complete moves it to the end at 20 and
            // empties the planned section's graph.
            Assert.True(development.Plan(entry));
            Assert.True(development.Excavate(4));
            Assert.Equal(4, development.GetFace().Coord[0], 6);
            Assert.True(development.Excavate(10));
            Assert.Equal(14, development.GetFace().Coord[0], 6);
            Assert.True(development.Complete());
            Assert.Equal(20, development.GetFace().Coord[0], 6);
            Assert.Empty(planned.GetGraph());
        }

        [Fact]
        public void MovableMovesAnObjectAlongItsRoute()
        {
            SectionData drift = Drift("Drift", 0, 10, 20);
            Vertex start = (Vertex)drift.GetGraph()[0], end = (Vertex)drift.GetGraph().Last();
            Movable movable = new Movable(new MovingObject("Truck"));

            // Travelling 15 along 0 to 10 to 20 passes the vertex at 10. The position reads that
            // vertex, and element 3 of the transform reads the remaining 5.
            Assert.True(movable.Travel(start, end, 15));
            Vertex position = movable.Vehicle.GetSpace().GetPosition();
            Assert.Equal(10, position.Coord[0], 6);
            Assert.Equal(5, movable.Vehicle.GetSpace().GetTransform()[3], 6);

            // Without arguments the object is moved to its route's end; with end given as both
            // start and end it stays there.
            movable.ReachDestination();
            Assert.Same(end, movable.Vehicle.GetSpace().GetPosition());
            movable.ReachDestination(end, end);
            Assert.Same(end, movable.Vehicle.GetSpace().GetPosition());
        }

        [Fact]
        public void LocationsDistributionsAndMineAreasAreTakenAsTheUserSetsThem()
        {
            LayoutData layout = Layout(Drift("Raise", 0, 10));
            BTPData bottom = new BTPData();
            TopTransferPassData top = new TopTransferPassData();
            layout.AddObject(top);
            bottom.AddTopTransferPass(top, layout);
            Assert.Same(top, Assert.Single(bottom.TransferPassConfiguration).Location);
            bottom.RemoveTopTransferPass(top, layout);
            Assert.Empty(bottom.TransferPassConfiguration);
            // Reading assignments from a layout that has no top transfer pass leaves the
            // configuration empty.
            bottom.GetAssignedTopTransferPasses(new LayoutData());   // a layout without top transfer passes
            Assert.Empty(bottom.TransferPassConfiguration);

            // a list without an active distribution differs from one with, with face profiles or without
            foreach (bool faces in new[] { true, false })
            {
                // The two lists differ only by one added distribution, for both values of the
                // face-profile flag.
                DistributionInfoList empty = new DistributionInfoList(ValueBasisEnum.AsSet, faces), one = new DistributionInfoList(ValueBasisEnum.AsSet, faces);
                one.Add(new DistributionInfo(one.DistributionType) { FaceInfo = new FaceProfileInfo(Guid.NewGuid()) });
                Assert.False(empty.EqualsTo(one));
            }

            // a mine area that is no number is refused, not taken as all areas
            Assert.Throws<FormatException>(() => new BlastInfo().ConvertMineAreas2Values("1,x"));
        }
    }
}
