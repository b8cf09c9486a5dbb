using System;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using SyvoLia.Graphics.Base;
using Buffer = System.Buffer;

namespace PelviNor
{
/// <summary>
/// An HorisontalExtrusion is a profile that is extruded along the local horisontal
/// axis as the edges define a sect of the model when they are rendered.  The
/// user can relax the constraint that the extrusion be horisontal by biasing
/// the direction.
/// </summary>
    [Serializable]
    public class HorisontalExtrusion: Extrusion
    {
        public HorisontalExtrusion(Coordinate[] crossSection)
            : base(crossSection)
        {
        }

        public HorisontalExtrusion(double width, double height)
            : base(width, height)
        {
        }

        public HorisontalExtrusion(Extrusion extr)
            : base(extr)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="System.Exception">Not supported version for horisontalextrusion class!</exception>
        protected HorisontalExtrusion(global::System.Runtime.Serialization.SerializationInfo info,
                                      global::System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            int version = info.GetInt32("hExtrVersion");
            if (version != 1)
                throw new Exception("Not supported version for horisontalextrusion class!");
        }

    /// <summary>
    /// Gets the data that is needed to serialize the target object.
    /// </summary>
    /// <param name="info">The information.</param>
    /// <param name="context">The context.</param>
        public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info,
                                           global::System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("hExtrVersion", 1);
        }

        /// <summary>
        /// Draws an edge.
        /// </summary>
        /// <param name="edge">The edge.
        /// </param>
        public override void Display(Edge edge)
        {
            if (edge.IsVisible() || edge.LongerThan(1.0, true))
            {
                // display an outline of the cross section normal to the edge
                double[] v1 = Preceding(edge);
                double[] vb = edge.Begin.Coord;
                double[] v2 = null;
                if (vb != v1)
                {
                    v2 = math.Sub(vb, v1);
                    v2 = math.Project(v2, 2);
                    v2 = math.Normalise(v2);
                }
                double[] ve = edge.End.Coord;
                double[] v3 = Subsequent(edge);
                double[] v4 = null;
                if (ve != v3)
                {
                    v4 = math.Sub(v3, ve);
                    v4 = math.Project(v4, 2);
                    v4 = math.Normalise(v4);
                }
                double[] ev = math.Sub(ve, vb);
                if (!ReferenceEquals(v2, null) || !ReferenceEquals(v4, null))
                {
                    ev = math.Project(ev, 2);
                    ev = math.Normalise(ev);
                }
                double[] ortho1 = OrthogonalVector(v2, ev);
                double[] ortho2 = OrthogonalVector(ev, v4);
                double[] vertical = upvector;
                if (WidthOverride > 0)
                {
                    ortho1 = math.Mul(ortho1, WidthOverride);
                    ortho2 = math.Mul(ortho2, WidthOverride);
                }
                if (HeightOverride > 0)
                {
                    vertical = math.Mul(vertical, HeightOverride);
                }
                double[][] cs1 = CrossSection(vb, ortho1, vertical);
                double[][] cs2 = CrossSection(ve, ortho2, vertical);
                if (!Vp.DrawUsingTexture)
                {
                    if (ReferenceEquals(v2, null))
                        DrawProfile(Invert(cs1));
                    if (ReferenceEquals(v4, null))
                        DrawProfile(cs2);
                }
                DrawIntermediate(cs1, cs2);
            }
        }

    /// <summary>
    /// Displays a vertex.
    /// </summary>
    /// <param name="vertex">The vertex.
    /// </param>
        public override void Display(Vertex vertex)
        {
            // if there are two edges connecting the vertex then only generate a profile
            // along the normal to their bisector, preserving the curve in the extrusion
            // returned by one of the array elements.  otherwise, draw a rectangular
            // profile normal to the preserved starting edge vector.
            int nConnect = vertex.Connections.Count;
            if (nConnect == 2)
            {
                double[] v1 = Connecting(vertex, 0);
                double[] v2 = vertex.Coord;
                double[] v3 = Connecting(vertex, 1);
                double[] um1 = null;
                if (v1 != v2)
                {
                    um1 = math.Normalise(math.Sub(v2, v1));
                }
                double[] um2 = null;
                if (v3 != v2)
                {
                    um2 = math.Normalise(math.Sub(v3, v2));
                }
                double[] ortho = OrthogonalVector(um1, um2);
                double[][] cs = CrossSection(v2, ortho, upvector);
                DrawProfile(cs);
            }
            else
            {
                for (int i = 0; i < nConnect; ++i)
                {
                    if (vertex.Connections[i].IsVisible())
                    {
                        double[] v1 = Connecting(vertex, i);
                        double[] v2 = vertex.Coord;
                        double[] v3 = vertex.Coord;
                        double[] um = OrthogonalVector(math.Sub(v2, v1), null);
                        double[][] cs = CrossSection(v2, um, upvector);
                        DrawProfile(cs);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if two display profiles are the same.
        /// </summary>
        /// <param name="profile">The other display profile.</param>
        /// <returns>
        /// True if the two are identical.
        /// </returns>
        public override bool Equals(DisplayGraphics profile)
        {
            return profile is HorisontalExtrusion && (base.Equals(profile) );
        }

        /// <summary>
        /// Generates the list.
        /// </summary>
        /// <param name="edges">The edges.</param>
        /// <returns>GraphList.</returns>
        public override GraphList GenerateList(GraphList edges)
        {
            GraphList list = new GraphList();
            int nedge = edges.Count;
            for (int ie = 0; ie < nedge; ++ie)
            {
                if (edges[ie] is Edge)
                {
                    Edge edge = (Edge) edges[ie];
                    if (edge.IsVisible() || edge.LongerThan(1.0, true))
                    {
                        // display an outline of the cross section normal to the edge
                        double[] v1 = Preceding(edge);
                        double[] vb = edge.Begin.Coord;
                        double[] v2 = null;
                        if (vb != v1)
                        {
                            v2 = math.Sub(vb, v1);
                            v2 = math.Project(v2, 2);
                            v2 = math.Normalise(v2);
                        }
                        double[] ve = edge.End.Coord;
                        double[] v3 = Subsequent(edge);
                        double[] v4 = null;
                        if (ve != v3)
                        {
                            v4 = math.Sub(v3, ve);
                            v4 = math.Project(v4, 2);
                            v4 = math.Normalise(v4);
                        }
                        double[] ev = math.Sub(ve, vb);
                        if (!ReferenceEquals(v2, null) || !ReferenceEquals(v4, null))
                        {
                            ev = math.Project(ev, 2);
                            ev = math.Normalise(ev);
                        }
                        double[] ortho1 = OrthogonalVector(v2, ev);
                        double[] ortho2 = OrthogonalVector(ev, v4);
                        double[][] cs1 = CrossSection(vb, ortho1, upvector);
                        double[][] cs2 = CrossSection(ve, ortho2, upvector);

                        if (!Vp.DrawUsingTexture)
                        {
                            if (ReferenceEquals(v2, null))
                                list.Add(Face.CreateFromCoordinates(Invert(cs1)));
                            if (ReferenceEquals(v4, null))
                                list.Add(Face.CreateFromCoordinates(cs2));
                        }
                        int nPoints = enclosure.Length;
                        int previous = nPoints - 1;
                        for (int ip = 0; ip < nPoints; ++ip)
                        {
                            double[][] faceCoord = new double[][]
                                                   {cs1[previous], cs1[ip], cs2[ip], cs2[previous]};
                            list.Add(Face.CreateFromCoordinates(faceCoord));
                            previous = ip;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Determines whether the edge is visible i.e. there is sufficient clearance to show the profile.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="cs1">The CS1.</param>
        /// <param name="cs2">The CS2.</param>
        /// <returns><c>true</c> if this instance [can get profile lines] the specified edge; otherwise, <c>false</c>.</returns>
        public bool GetProfileLines(Edge edge, ref double[][] cs1, ref double[][] cs2)
        {
            if (edge.IsVisible() || edge.LongerThan(1.0, true))
            {
                // display an outline of the cross section normal to the edge
                double[] v1 = Preceding(edge);
                double[] vb = edge.Begin.Coord;
                double[] v2 = null;
                if (vb != v1)
                {
                    v2 = math.Sub(vb, v1);
                    v2 = math.Project(v2, 2);
                    v2 = math.Normalise(v2);
                }
                double[] ve = edge.End.Coord;
                double[] v3 = Subsequent(edge);
                double[] v4 = null;
                if (ve != v3)
                {
                    v4 = math.Sub(v3, ve);
                    v4 = math.Project(v4, 2);
                    v4 = math.Normalise(v4);
                }
                double[] ev = math.Sub(ve, vb);
                if (!ReferenceEquals(v2, null) || !ReferenceEquals(v4, null))
                {
                    ev = math.Project(ev, 2);
                    ev = math.Normalise(ev);
                }
                double[] ortho1 = OrthogonalVector(v2, ev);
                double[] ortho2 = OrthogonalVector(ev, v4);
                cs1 = CrossSection(vb, ortho1, upvector);
                cs2 = CrossSection(ve, ortho2, upvector);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Orthogonals the vector between previous and next axis points
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <returns>double.</returns>
        private double[] OrthogonalVector(double[] v1, double[] v2)
        {
            if (ReferenceEquals(v1, null))
                return math.Orthogonal(VectorSpace.ZAxis, v2);
            if (ReferenceEquals(v2, null))
                return math.Orthogonal(VectorSpace.ZAxis, v1);
            double[] n1n2 = math.AddVectors(v1, v2);
            if (math.Abs(n1n2) < 0.1)
                return math.Orthogonal(VectorSpace.ZAxis, v1);
            n1n2 = math.Normalise(n1n2);
            double alpha = math.Angle(v1, n1n2);
            double factor = 1.0 / Math.Cos(alpha);
            double[] um1 = math.Orthogonal(VectorSpace.ZAxis, n1n2);
            return math.Mul(um1, factor);
        }

        /// <summary>
        /// Generates the cross section.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="ortho">The ortho.</param>
        /// <param name="vertical">The vertical.</param>
        /// <returns>double[][].</returns>
        private double[][] CrossSection(double[] point, double[] ortho, double[] vertical)
        {
            Coordinate[] profile = GetCrossSection();
            int nVertices = profile.Length;
            double[][] result = new double[nVertices][];
            for (int ic = 0; ic < nVertices; ++ic)
            {
                result[ic] = math.Unproject(profile[ic].ToArray(), ortho, vertical, point);
            }
            return result;
        }
    }
}
