using System;
using System.Collections;
using System.Collections.Generic;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A point in the layout's 3D space.
    /// </summary>
    [Serializable]
    public class Coordinate
    {
        /// <summary>
        /// Horizontal distance within which two points or lengths count as the same.
        /// </summary>
        public static double Tolerance = 0.01;

        /// <summary>
        /// Vertical distance within which two points count as level.
        /// </summary>
        public static double VerticalTolerance = 0.01;

        public double X;
        public double Y;
        public double Z;

        public Coordinate()
        {
        }

        public Coordinate(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Coordinate(double[] coordinates)
            : this(coordinates[0], coordinates[1], coordinates[2])
        {
        }

        public double[] ToArray()
        {
            return new double[] { X, Y, Z };
        }

        public Coordinate Add(Coordinate other)
        {
            return new Coordinate(X + other.X, Y + other.Y, Z + other.Z);
        }

        public Coordinate Multiply(double factor)
        {
            return new Coordinate(X * factor, Y * factor, Z * factor);
        }

        public override bool Equals(object obj)
        {
            Coordinate other = obj as Coordinate;
            return other != null && Math.Abs(X - other.X) <= Tolerance && Math.Abs(Y - other.Y) <= Tolerance && Math.Abs(Z - other.Z) <= VerticalTolerance;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Converts the vertices of older files to coordinates.
        /// </summary>
        public static Coordinate[] Convert(Vertex[] vertices)
        {
            if (vertices == null)
                return null;
            Coordinate[] coordinates = new Coordinate[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
                coordinates[i] = new Coordinate(vertices[i].Coord);
            return coordinates;
        }

        /// <summary>
        /// The positions of the vertices in a graph, and of the endpoints of its edges. The graph
        /// may be a list of its elements or an ElementList of them keyed by ID.
        /// </summary>
        public static List<Coordinate> ExtractCoordinates(IEnumerable graph)
        {
            List<Coordinate> coordinates = new List<Coordinate>();
            if (graph == null)
                return coordinates;
            foreach (object item in graph)
            {
                object element = item is KeyValuePair<Guid, Graph> pair ? pair.Value : item;
                if (element is Vertex vertex && vertex.Coord != null)
                    coordinates.Add(new Coordinate(vertex.Coord));
                else if (element is Edge edge)
                {
                    if (edge.Begin != null)
                        coordinates.Add(new Coordinate(edge.Begin.Coord));
                    if (edge.End != null)
                        coordinates.Add(new Coordinate(edge.End.Coord));
                }
            }
            return coordinates;
        }

        public static Coordinate FromKnownCoordinate(Coordinate known)
        {
            return new Coordinate(known.X, known.Y, known.Z);
        }

        /// <summary>
        /// The centre of the points: their mean when arithmetic is set, else the centre of their
        /// bounding box.
        /// </summary>
        public static Coordinate CalcCentre(List<Coordinate> coordinates, bool arithmetic)
        {
            if (coordinates == null || coordinates.Count == 0)
                return new Coordinate();
            if (arithmetic)
            {
                Coordinate sum = new Coordinate();
                foreach (Coordinate c in coordinates)
                    sum = sum.Add(c);
                return sum.Multiply(1.0 / coordinates.Count);
            }
            Cube cube = Cube.CreateFromCoordinates(coordinates);
            return new Coordinate((cube.MinX + cube.MaxX) / 2, (cube.MinY + cube.MaxY) / 2, (cube.MinZ + cube.MaxZ) / 2);
        }
    }
}
