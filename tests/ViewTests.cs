/*
 * Checks an OpenTK view on its own, outside the GUI. A subclass reads back the pixels around a
 * probe point after each draw. The test shows the view on a form, round-trips a scene point
 * through Project and Unproject, looks for the section's red among the read pixels and picks the
 * section at that point.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// An OpenTK view that reads back the pixels under a point after drawing.
        /// </summary>
        class ProbeView : OpenTKControl
        {
            public ProbeView(SceneGraph scene, Projection projection) : base(scene, projection) { }
            public int[] Probe;
            /// <summary>
            /// The 36 bytes hold the 3x3 block as RGBA, four bytes per pixel, from the last draw
            /// made with a probe set.
            /// </summary>
            public byte[] Pixels = new byte[36];

            protected override void Display()
            {
                base.Display();
                if (Probe != null)
                {
                    GL.ReadBuffer(ReadBufferMode.Back);
                    // Probe is in GL window coordinates, with rows from the bottom as Project
                    // gives them, so the block starts one pixel left of and below the point.
                    GL.ReadPixels(Probe[0] - 1, Probe[1] - 1, 3, 3, PixelFormat.Rgba, PixelType.UnsignedByte, Pixels);
                }
            }
        }

        [Fact]
        public void AnOpenTKViewDrawsASectionAndProjectsAndPicksIt()
        {
            // The library choice is static and applies to views made after it.
            ViewPanel.libType = GraphicsLibrary.OpenTK;
            SectionData section = ModelTests.Drift("Red", -50, 0, 50);
            section.Colour = new float[] { 1f, 0f, 0f, 1f };
            SectionData other = ModelTests.Drift("Other", -50, 50);
            foreach (Vertex v in other.GetGraph().OfType<Vertex>())
                v.Coord[1] = 40;
            LayoutData layout = ModelTests.Layout(section, other);

            using (Form form = new Form { ClientSize = new System.Drawing.Size(320, 240) })
            {
                ProbeView view = new ProbeView(layout, Projection.Top) { Dock = DockStyle.Fill, DrawUsingSectionColour = true, Active = true };
                form.Controls.Add(view);
                form.Show();
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                int[] point = view.Project(25, 0, 0);
                double[] back = view.Unproject(point[0], point[1]);
                // With precision 0, the values are compared after rounding to whole units.
                Assert.Equal(25, back[0], 0);
                Assert.Equal(0, back[1], 0);

                view.Probe = point;
                view.Repaint();
                view.Controls[0].Update();
                Application.DoEvents();
                // the line is a pixel wide: one of the 3x3 pixels around its point is red
                Assert.Contains(Enumerable.Range(0, 9), i => view.Pixels[4 * i] > 200 && view.Pixels[4 * i + 1] < 60 && view.Pixels[4 * i + 2] < 60);

                SceneElement[] picked = view.SelectSceneElements(point[0], point[1], layout.GetSections());
                Assert.Same(section, Assert.Single(picked));
            }
        }
    }
}
