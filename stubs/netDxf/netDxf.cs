// Stand-in for the netDxf library: only the members the tree calls (DxfDocument.AddEntity/Save,
// Line, EntityObject, Vector3). Save writes an ASCII DXF (R12 layout: HEADER and ENTITIES sections,
// LINE entities on layer "0" with group codes 0/8/10/20/30/11/21/31, EOF) as read by DXFReader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using netDxf.Entities;

namespace netDxf
{
    public struct Vector3
    {
        internal readonly double X, Y, Z;

        public Vector3(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }
    }

    public class DxfDocument
    {
        private readonly List<EntityObject> entities = new List<EntityObject>();

        public void AddEntity(IEnumerable<EntityObject> entities)
        {
            if (entities == null) throw new ArgumentNullException(nameof(entities));
            foreach (EntityObject e in entities)
                if (e != null) this.entities.Add(e);
        }

        /// <summary>Writes the document to <paramref name="file"/>; only ASCII output is supported.</summary>
        public bool Save(string file, bool isBinary)
        {
            if (isBinary) throw new NotSupportedException("Binary DXF output is not supported.");
            using (var w = new StreamWriter(file, false, Encoding.ASCII))
            {
                w.NewLine = "\r\n";
                Pair(w, 0, "SECTION");
                Pair(w, 2, "HEADER");
                Pair(w, 9, "$ACADVER");
                Pair(w, 1, "AC1009");
                Pair(w, 0, "ENDSEC");
                Pair(w, 0, "SECTION");
                Pair(w, 2, "ENTITIES");
                foreach (EntityObject e in entities) e.Write(w);
                Pair(w, 0, "ENDSEC");
                Pair(w, 0, "EOF");
            }
            return true;
        }

        internal static void Pair(TextWriter w, int code, string value)
        {
            w.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            w.WriteLine(value);
        }

        internal static void Pair(TextWriter w, int code, double value)
        {
            Pair(w, code, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}

namespace netDxf.Entities
{
    public abstract class EntityObject
    {
        internal EntityObject() { }

        internal abstract void Write(TextWriter w);
    }

    public class Line : EntityObject
    {
        private readonly Vector3 start, end;

        public Line(Vector3 startPoint, Vector3 endPoint)
        {
            start = startPoint; end = endPoint;
        }

        internal override void Write(TextWriter w)
        {
            DxfDocument.Pair(w, 0, "LINE");
            DxfDocument.Pair(w, 8, "0");
            DxfDocument.Pair(w, 10, start.X);
            DxfDocument.Pair(w, 20, start.Y);
            DxfDocument.Pair(w, 30, start.Z);
            DxfDocument.Pair(w, 11, end.X);
            DxfDocument.Pair(w, 21, end.Y);
            DxfDocument.Pair(w, 31, end.Z);
        }
    }
}

// ExportDxfStep1.cs imports these namespaces without using any of their types; each holds one
// internal placeholder so that the using directives resolve.
namespace netDxf.Header { internal static class NamespacePlaceholder { } }
namespace netDxf.Tables { internal static class NamespacePlaceholder { } }
namespace netDxf.Objects { internal static class NamespacePlaceholder { } }
