/*
 * Keeps a named drawing layer and an immutable axis-aligned box. The box is built in one of three
 * ways: as a cube of given width centred at the origin, from explicit bounds, or as the bounding
 * box of a list of points. It saves itself with a version number for binary serialization, and
 * exposes its bounds, largest extent, eight corners and centre as freshly built values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PelviNor;
using Drawing = System.Drawing;
using SyvoLia.Baseclasses;
using log4net;

namespace PelviNor
{  
  /// <summary>
  /// A <dt>DrawingLayer</dt> is a logical container for all section objects to be rendered in a separate way.
  /// </summary>
  public class DrawingLayer
  {
    #region variables
    private string name;
    private bool visible;
    private List<SectionData> areas;
    private bool isTemporary;
    #endregion
    #region methods
    /// <summary>
    /// Creates a new drawing layer with the corresponding name.
    /// </summary>
    public DrawingLayer(string name)
    {
      // Only the name is set here, so visible and isTemporary start false and areas starts null.
      this.name = name;
    }
    #endregion
  }

  /// <summary>
  /// An axis aligned box given by its lower and upper bounds.
  /// </summary>
  [Serializable]
  public class Cube : ISerializable
  {
    public readonly double MinX;
    public readonly double MinY;
    public readonly double MinZ;
    public readonly double MaxX;
    public readonly double MaxY;
    public readonly double MaxZ;

    /// <summary>
    /// Leaves all six bounds at zero. CreateFromCoordinates returns this degenerate box at the
    /// origin when it gets no points.
    /// </summary>
    private Cube()
    {
    }

    /// <summary>
    /// Creates a cube of the given width centred at the origin.
    /// </summary>
    public Cube(double width)
    {
      // A width of 4 gives half 2, so each axis runs from -2 to 2.
      double half = width / 2.0;
      MinX = -half;
      MinY = -half;
      MinZ = -half;
      MaxX = half;
      MaxY = half;
      MaxZ = half;
    }

    private Cube(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
    {
      MinX = minX;
      MinY = minY;
      MinZ = minZ;
      MaxX = maxX;
      MaxY = maxY;
      MaxZ = maxZ;
    }

    //---------------------------------------------------------
    protected Cube(SerializationInfo info, StreamingContext context)
    {
      // The version is read before any bounds and decides which keys follow. Only version 1 is
      // accepted; any other value throws.
      int version = info.GetInt32("cbeVersion");
      switch (version)
      {
        case 1:
          MinX = info.GetDouble("cbeMinX");
          MinY = info.GetDouble("cbeMinY");
          MinZ = info.GetDouble("cbeMinZ");
          MaxX = info.GetDouble("cbeMaxX");
          MaxY = info.GetDouble("cbeMaxY");
          MaxZ = info.GetDouble("cbeMaxZ");
          break;
        default:
          throw (new Exception("Not supported version for Cube class!"));
      }
    }

    //---------------------------------------------------------
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // These key names and the version number must stay in step with the deserialization
      // constructor above, or saved cubes will no longer load.
      info.AddValue("cbeVersion", 1);
      info.AddValue("cbeMinX", MinX);
      info.AddValue("cbeMinY", MinY);
      info.AddValue("cbeMinZ", MinZ);
      info.AddValue("cbeMaxX", MaxX);
      info.AddValue("cbeMaxY", MaxY);
      info.AddValue("cbeMaxZ", MaxZ);
    }

    //---------------------------------------------------------
    /// <summary>
    /// Creates the smallest cube that holds all the given points.
    /// </summary>
    public static Cube CreateFromCoordinates(List<Coordinate> allPoints)
    {
      // A null or empty list falls through to the all-zero cube.
      if (allPoints != null && allPoints.Count > 0)
      {
        Coordinate firstPoint = allPoints[0];
        // Both bounds start at the first point, so the loop starts at index 1.
        Coordinate lower = Coordinate.FromKnownCoordinate(firstPoint);
        Coordinate upper = Coordinate.FromKnownCoordinate(firstPoint);
        for (int index = 1; index < allPoints.Count; index++)
        {
          double x = allPoints[index].X;
          // The else is enough because lower never exceeds upper, so a value below lower cannot
          // also be above upper. For x values 3, 1, 5, the bounds become 1 and then 5.
          if (x < lower.X)
            lower.X = x;
          else if (x > upper.X)
            upper.X = x;

          double y = allPoints[index].Y;
          if (y < lower.Y)
            lower.Y = y;
          else if (y > upper.Y)
            upper.Y = y;

          double z = allPoints[index].Z;
          if (z < lower.Z)
            lower.Z = z;
          else if (z > upper.Z)
            upper.Z = z;
        }
        return new Cube(lower.X, lower.Y, lower.Z, upper.X, upper.Y, upper.Z);
      }
      return new Cube();
    }

    //---------------------------------------------------------
    public double[] LowerBounds
    {
      // A new array is built on each call, so changing it does not change the cube.
      get { return new double[] { MinX, MinY, MinZ }; }
    }

    //---------------------------------------------------------
    public double[] UpperBounds
    {
      get { return new double[] { MaxX, MaxY, MaxZ }; }
    }

    //---------------------------------------------------------
    public double MaxDimension
    {
      get
      {
        // Here height is the Z extent and depth the Y extent. For extents X 2, Y 5, Z 3 the result
        // is 5.
        double width = MaxX - MinX;
        double height = MaxZ - MinZ;
        double depth = MaxY - MinY;
        double max = width;
        if (height > max)
          max = height;
        if (depth > max)
          max = depth;
        return max;
      }
    }

    //---------------------------------------------------------
    public Coordinate[] Corners
    {
      get
      {
        // The first four corners lie at MinZ and go round the bottom face. The last four lie at
        // MaxZ, in a different order: (MaxX,MinY), (MinX,MinY), (MinX,MaxY), (MaxX,MaxY).
        return new Coordinate[] {
          new Coordinate(MinX, MinY, MinZ),
          new Coordinate(MaxX, MinY, MinZ),
          new Coordinate(MaxX, MaxY, MinZ),
          new Coordinate(MinX, MaxY, MinZ),
          new Coordinate(MaxX, MinY, MaxZ),
          new Coordinate(MinX, MinY, MaxZ),
          new Coordinate(MinX, MaxY, MaxZ),
          new Coordinate(MaxX, MaxY, MaxZ) };
      }
    }

    //---------------------------------------------------------
    public Coordinate Centre
    {
      get { return new Coordinate((MinX + MaxX) / 2.0, (MinY + MaxY) / 2.0, (MinZ + MaxZ) / 2.0); }
    }

    //---------------------------------------------------------
    public Coordinate Centerpoint
    {
      // Same value as Centre under a second name.
      get { return Centre; }
    }
  }

}
