/*
 * Writes a minimal DXF text file holding one entities section. Open writes the section header,
 * WriteGraphicalObject emits one LINE entity per visible edge, and Close writes the section end
 * and end-of-file tags. Calls must follow that order because all three share one StreamWriter.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace PelviNor {
  public class DXFWriter : DXFFormat {
    private StreamWriter writer;

    public DXFWriter() {}

    /// <summary>
    /// The StreamWriter is created outside the try, so a failure to create the file propagates;
    /// only a failure while writing the header returns false.
    /// </summary>
    public bool Open(string path) {
      this.writer = new StreamWriter(path);

      try {
        WriteCodeValuePair("0", tag_sec);
        WriteCodeValuePair("2", tag_entities);

        return true;
      } catch {
      }

      return false;
    }

    /// <summary>
    /// If writing the trailer fails, the writer is still closed, and the original exception is
    /// rethrown.
    /// </summary>
    public void Close() {
      try {
        WriteCodeValuePair("0", tag_endsec);
        WriteCodeValuePair("0", tag_eof);
      } catch {
        try {
          this.writer.Close();
        } catch {
        }
        throw;
      }

      this.writer.Close();
    }

    /// <summary>
    /// Only visible edges are written, and only when individual is true; vertices, faces and the
    /// false case write nothing.
    /// </summary>
    public void WriteGraphicalObject(ElementList entity, bool individual) {
      if (individual) {
        foreach (KeyValuePair<Guid, Graph> item in entity) {
          if (item.Value is Edge && ((Edge)item.Value).IsVisible()) {
            WriteLineEntity((Edge)item.Value);
          }
        }
      }
    }
    
    private void WriteLine(string line) {
      this.writer.WriteLine(line);
    }

    private void WriteDouble(double dval) {
      this.writer.WriteLine(dval.ToString(nfi));
    }

    private void WriteInt(int ival) {
      this.writer.WriteLine(ival);
    }

    /// <summary>
    /// Codes are right-aligned to three characters, for example "8" becomes "  8"; DXFReader trims
    /// lines, so it reads them back.
    /// </summary>
    private void WriteCodeValuePair(string code, string value) {
     this.writer.WriteLine(code.PadLeft(3));
      this.writer.WriteLine(value);
    }

    /// <summary>
    /// Numbers are formatted with nfi, so the decimal separator does not depend on the current
    /// culture.
    /// </summary>
    private void WriteCodeValuePair(string code, double value) {
      this.writer.WriteLine(code.PadLeft(3));
      this.writer.WriteLine(value.ToString(nfi));
    }

    /// <summary>
    /// The edge's Section must be set, because its Name is written as the layer name; the handle
    /// pair is written only when a handle exists.
    /// </summary>
    private void WriteLineEntity(Edge e) {
      WriteCodeValuePair("0", tag_line);

      if (e.Handle != null) {
        WriteCodeValuePair("5", e.Handle);
      }
      WriteCodeValuePair("8", e.Section.Name);
      WriteCodeValuePair(tag_coord_x, e.Begin.Coord[0]);
      WriteCodeValuePair(tag_coord_y, e.Begin.Coord[1]);
      WriteCodeValuePair(tag_coord_z, e.Begin.Coord[2]);
      WriteCodeValuePair(tag_end_coord_x, e.End.Coord[0]);
      WriteCodeValuePair(tag_end_coord_y, e.End.Coord[1]);
      WriteCodeValuePair(tag_end_coord_z, e.End.Coord[2]);
    }
  }
}
