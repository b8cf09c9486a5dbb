using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{
    /// <summary>
    /// This class represents a graphic that indicates the direction
    /// of a mining section
    /// 
    /// Modified Sep 2014
    /// </summary>
    [Serializable]
    public class Direction : PelviNor.ViewGraphics
    {
        /// <summary>
        /// Defines whether the direction is selected
        /// and should be drawn or not
        /// </summary>
        public bool Selected;

        /// <summary>
        /// Vertices of the direction graphics
        /// </summary>
        private double[][] def;

        /// <summary>
        /// Defines the scaling of the graphics 
        /// realted to window width or live length
        /// </summary>
        private double scalar;


        /// <summary>
        /// Ausrichtung auf unterteilten Strecken
        /// </summary>
        private bool showOnSubsections;

        /// <summary>
        /// line object to outline the direction graphics
        /// </summary>
        private PelviNor.Line lines;

        /// <summary>
        /// Controls the Heading of the Gradient. TRUE for the Middle and FALSE at
        /// the EndPoint of the Section.
        /// </summary>
        private bool showAtMidpoint = true;

        /// <summary>
        /// Relative size controls direction size. Either relativeSize or scalar are
        /// used.If relativeSize is > 0, scalar is not used.
        /// </summary>
        private double relativeSize = .02;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Direction(double width)
        {
            scalar = width / 2.0;

            lines = new PelviNor.Line();

            Selected = false;

            Define();
        }

        /// <summary>
        /// Defines the vertices and edges of the direction graphics
        /// </summary>
        private void Define()
        {
            def = new double[4][];

            def[0] = new double[] { -3.0, -1.0, 0.0 };
            def[1] = VectorSpace.Origin;
            def[2] = new double[] { -3.0, 1.0, 0.0 };
            def[3] = new double[] { -2.0, 0.0, 0.0 };
        }

        /// <summary>
        /// This function updates the display with direction graphics
        /// </summary>
        public override void Display(PelviNor.ViewPanel view)
        {
            if (Selected)
            {
                return;
            }

            List<Section> allSections = view.DrawingModel.GetSections();
            List<Section> singleSections = view.DrawingModel.GetSelection().GetSections();

            // Set the direction zoom settings
            if (IsRelative())
            {
                scalar = relativeSize / view.ViewFactor;
            }

            lines.Vp = Vp;
            int num = allSections.Count;

            lines.Init();

            // Paint direction graphics and ignore selected sections
            for (int i = 0; i < num; i++)
            {
                Section section = allSections[i];
                if (section.Visible && section is DevelopmentSection)
                {
                    DevelopmentSection development = (DevelopmentSection)section;
                    if (!singleSections.Contains(section))
                    {
                        PaintOnSection(development);
                    }
                }
            }

            // Now paint on selected sections
            num = singleSections.Count;
            if (num > 0)
            {

                float[] Old = GetColour();

                float[] convert = PelviNor.Colour.White.RGBa;
                if (PelviNor.Colour.White.Equals(PelviNor.Colour.ToRGBA(view.BackColor)))
                {
                    convert = PelviNor.Colour.Black.RGBa;
                }

                SetColour(convert);
                lines.Init();
                SetColour(Old);

                for (int i = 0; i < num; i++)
                {
                    Section section = singleSections[i];
                    if (section.Visible && section is DevelopmentSection)
                    {
                        DevelopmentSection development = (DevelopmentSection)section;
                        PaintOnSection(development);
                    }
                }

            }
        }

        /// <summary>
        /// This function checks whether the arrow graphic is applied
        /// on subsections or entire sections
        /// </summary>
        /// <returns>
        ///  false -> graphic only at end points; true -> subsections
        /// </returns>
        public bool DisplayOnSubsections()
        {
            return showOnSubsections;
        }

        /// <summary>
        /// This function sets the applying of the direction graphics to
        /// subsections or to entire sections only
        /// 
        /// </summary>
        /// <param name="subsections">
        /// if true the direction graphics are displayed
        /// at subsections level, otherwise the graphic
        /// is painted only on endpoints
        /// </param>
        public void DisplayOnSubsections(bool subsections)
        {
            showOnSubsections = subsections;
        }
        
        /// <summary>
        /// This function returns the colour settings of 
        /// this object
        /// </summary>
        /// <returns>colour settings</returns>
        public float[] GetColour()
        {
            return lines.Colour;
        }

        /// <summary>
        /// This function returns the current size of the direction
        /// graphics
        /// </summary>
        /// <returns>size of direction graphic</returns>
        public double GetSize()
        {
            if (IsRelative())
            {
                return relativeSize;
            }
            return scalar * 2.0;
        }

        /// <summary>
        /// Is the direction graphic drawn based on a size relative to the 
        /// size of the sections to which it is applied?
        /// </summary>
        /// <returns> 
        /// <c>true</c> if graphics are drawn based on relative size; otherwise, <c>false</c>.
        /// </returns>
        public bool IsRelative()
        {
            return relativeSize > 0;
        }

        /// <summary>
        /// This function sets the colour of the representation that
        /// indicates the direction on level
        /// </summary>
        /// <param name="colour">
        /// required colour definition of the graphic
        /// </param>
        public void SetColour(float[] colour)
        {
            lines.Colour = colour;
        }

        /// <summary>
        /// Fixes the size of the direction graphics, so that
        /// the size of the graphics does not change when zooming
        /// is applied.
        /// </summary>
        /// <param name="width">
        /// size of direction graphics related to window width
        /// </param>
        public void SetFixedSize(double width)
        {
            scalar = width / 2.0;
            relativeSize = 0;
        }

        /// <summary>
        /// Sets the relative size of the direction indicator.
        /// Size is relative to the sections to which it is applied.
        /// </summary>
        /// <param name="width">
        /// relative size of the direction indicator
        /// </param>
        public void SetRelativeSize(double width)
        {
            relativeSize = width;
        }

        /// <summary>
        /// This fuction paints the direction graphics on end points 
        /// or subsection locations for a certain section
        /// </summary>
        /// <param name="section">
        /// section on which the graphic is painted on
        /// </param>
        private void PaintOnSection(DevelopmentSection section)
        {
            if (section.IsSegmented())
            {
                List<Section> subsections = section.GetSegments();
                int num;
                if (showOnSubsections)
                {
                    num = subsections.Count;
                }
                else
                {
                    num = 1;
                }
                for (int j = 0; j < num; j++)
                {
                    PaintOnSegment((DevelopmentSection)subsections[j]);
                }

            }
            else
            {
                if (section.Parent != null)
                {
                    PaintOnSegment(section);
                }
                else
                {
                    PaintOnLine(section);
                }
            }

        }

        /// <summary>
        /// This function paints a direction graphics for 
        /// a certain mining segment
        /// </summary>
        /// <param name="segment">segment to be drawn</param>
        private void PaintOnSegment(DevelopmentSection segment)
        {
            Vertex position = segment.GetStartpoint();
            if (showAtMidpoint)
            {
                try
                {
                    double distance;
                    int num = segment.GetElementCount();
                    if (segment.IsFixedLength)
                    {
                        distance = (segment.AbsoluteLength / 2.0);
                    }
                    else
                    {
                        distance = (segment.Length / 2.0);
                    }

                    double walked = 0;
                    Edge walkedEdge = null;
                    segment.Align();
                    if ((object)position == (object)segment.GetElementAt(0))
                    {
                        for (int i = 1; i < num && walked < distance; i += 1)
                        {
                            Graph graph = segment.GetElementAt(i);
                            if (graph is Edge && graph.IsVisible())
                            {
                                walkedEdge = (Edge)graph;
                                walked += walkedEdge.Length;
                                position = (Vertex)segment.GetElementAt(i - 1);
                            }
                        }
                    }
                    else if ((object)position == (object)segment.GetElementAt(num - 1))
                    {
                        for (int i = num - 2; i >= 0 && walked < distance; i -= 1)
                        {
                            Graph graph = segment.GetElementAt(i);
                            if (graph is Edge && graph.IsVisible())
                            {
                                walkedEdge = (Edge)graph;
                                walked += walkedEdge.Length;
                                position = (Vertex)segment.GetElementAt(i + 1);
                            }
                        }
                    }

                    if (walkedEdge != null && (walkedEdge.Layer == null || walkedEdge.Layer.Visible))
                    {
                        Vertex opposite = walkedEdge.Opposite(position);
                        if (opposite != null)
                        {
                            PaintMarker(segment, position, opposite);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            else
            {
                PaintOnLine(segment);
            }
        }

        /// <summary>
        /// This function paints a direction graphics for a 
        /// mining section at end point level
        /// </summary>
        /// <param name="section">section to be drawn</param>
        private void PaintOnLine(DevelopmentSection section)
        {
            Vertex position = section.GetStartpoint();
            List<Edge> edges = position.Connections;

            for (int i = 0; i < edges.Count; i += 1)
            {
                Edge edge = edges[i];
                if (section.GetGraph().Contains(edge))
                {
                    if (edge.Layer == null || edge.Layer.Visible)
                    {
                        Vertex heading = GraphIterator.DepthFirstSearch().NextVertex(position, edge);
                        PaintMarker(section, position, heading);
                    }
                }
            }
        }

        /// <summary>
        /// This function paints a directional graphic that is positionised
        /// between two vertices that are edgewise connected. If the section
        /// is directed the direction of the graphic is considered by painting
        /// the triangle is direction of edge or direction that is reversed to
        /// the direction of edge, otherwise the graphic is painted in both directions
        /// </summary>
        /// <param name="section">section that contains the 2 vertices</param>
        /// <param name="position">position for centre-line of graphic</param>
        /// <param name="heading">direction that the graphic is pointed to</param>
        private void PaintMarker(DevelopmentSection section, Vertex position, Vertex heading)
        {
            if (!section.Directed || !section.Reversed)
            {
                PaintMarker(position, heading);
            }
            if (!section.Directed || section.Reversed)
            {
                PaintMarker(heading, position);
            }
        }

        /// <summary>
        /// This function paints a directional graphic that is positionised
        /// between two vertices that are edgewise connected
        /// </summary>
        /// <param name="p1">
        /// vertex that is used to position the centre-line of the graphic
        /// </param>
        /// <param name="p2">
        /// vertex that is used as a position reference for the heading
        /// of the graphic
        ///</param>
        private void PaintMarker(Vertex p1, Vertex p2)
        {
            if (PelviNor.ViewPanel.libType == PelviNor.GraphicsLibrary.DIRECTX10)
            {
                SetPosition(p1, p2);
                Vp.SetScene();
                lines.DrawLineStrip(def);
            }
            else if (PelviNor.ViewPanel.libType == PelviNor.GraphicsLibrary.OPENGL || PelviNor.ViewPanel.libType == PelviNor.GraphicsLibrary.OpenTK || PelviNor.ViewPanel.libType == PelviNor.GraphicsLibrary.WPF)
            {
                Vp.GLDrawingMethods.PushMatrix();
                SetPosition(p1, p2);
                Vp.GLDrawingMethods.Scale(scalar, scalar, scalar);
                lines.DrawLineStrip(def);
                Vp.GLDrawingMethods.PopMatrix();
            }
        }

        /// <summary>
        /// This function sets the direction of a graphic towards 
        /// a certain direction and calculates the position in the
        /// window 2-point format
        /// </summary>
        /// <param name="basePos">
        /// base position of the graphic
        /// </param>
        /// <param name="direction">
        /// direction the front of it should point to
        ///</param>
        private void SetPosition(Vertex basePos, Vertex direction)
        {
            double[] position = math.CentrePoint(basePos.Coord, direction.Coord);
            double[] top = VectorSpace.ZAxis;
            double[] front = math.Neg(VectorSpace.YAxis);
            double[] walk = math.Sub(direction.Coord, basePos.Coord);
            double[] projection = math.Project(walk, 2);
            double orientX = math.Degree(math.Angle(projection, VectorSpace.XAxis));
            if (walk[1] < 0)
            {
                orientX = 360 - orientX;
            }
            double orientY = 90 - math.Degree(math.Angle(walk, VectorSpace.ZAxis));
            Vp.SetDir(top, front, position, scalar, orientX, orientY);
        }
    }
}
