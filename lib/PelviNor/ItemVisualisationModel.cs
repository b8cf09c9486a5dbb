/*
 * Holds the geometry and placement of one drawn item: structure graphs, surface faces,
 * displacement, scale, bounding size, rotation and tilt. It saves and restores these through a
 * versioned set of keys. WorldTransform uses the angles, Size, Scale and Displacement to find the
 * extent of the item along one axis. The angle properties keep the angles within fixed ranges when
 * they are set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    [Serializable]
    public class ItemVisualisationModel : ISerializable
    {
        public List<Graph> DrawingStructure;
        public List<Face> DrawingSurface;

        public Colour Colour = Colour.Red;  // Should be a part of the state
        public int State;
        public Coordinate Displacement = new Coordinate();
        public double Scale = 1;
        public Cube Size;   // In world coordinates
        private double rotationAngle, tiltAngle;

        public ItemVisualisationModel()
        {
        }

        /// <summary>
        /// Rebuilds the model from the keys that GetObjectData writes, and reads only version 1;
        /// any other version throws. Colour and State are not stored, so they keep their initial
        /// values, Red and zero.
        /// </summary>
        protected ItemVisualisationModel(SerializationInfo info, StreamingContext context) {
           int version = info.GetInt32("ivmVer");
           switch (version) {
               case 1: // From 2006-05-29
                   DrawingStructure = (List<Graph>)info.GetValue("ivmStr", typeof(List<Graph>));
                   DrawingSurface = (List<Face>)info.GetValue("ivmSrf", typeof(List<Face>));
                   Displacement = (Coordinate)info.GetValue("ivmDpl", typeof(Coordinate));
                   Scale = info.GetDouble("ivmScl");
                   rotationAngle = info.GetDouble("ivmRAn");
                   tiltAngle = info.GetDouble("ivmTAn");
                   Size = (Cube)info.GetValue("ivmSze", typeof(Cube));
                   return;
               default:
                   throw new Exception("Not supported version for ItemVisualisationModel class!");   
           }
        }

        /// <summary>
        /// Writes version 1 and seven values under the keys that the constructor above reads.
        /// Renaming a key or adding a value needs a matching change in that constructor's case.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("ivmVer", 1);
            info.AddValue("ivmStr", DrawingStructure);
            info.AddValue("ivmSrf", DrawingSurface);
            info.AddValue("ivmDpl", Displacement);
            info.AddValue("ivmScl", Scale);
            info.AddValue("ivmRAn", rotationAngle);
            info.AddValue("ivmTAn", tiltAngle);
            info.AddValue("ivmSze", Size);
        }

        public double[] WorldTransform() { // Image transformation matrix
           VectorTransforms k = VectorSpace.LinearAlgebra();
           double[] x = VectorSpace.XAxis;
           double[] y = VectorSpace.YAxis;
           double[] z = VectorSpace.ZAxis;
           // Turns the three axes about Z by the rotation angle, then about X by the negated tilt,
           // with both angles passed through Radian.
           double a = k.Radian(rotationAngle);
           x = k.RotateZAxis(x, a);
           y = k.RotateZAxis(y, a);
           z = k.RotateZAxis(z, a);
           double b = - k.Radian(tiltAngle);
           x = k.RotateXAxis(x, b);
           y = k.RotateXAxis(y, b);
           z = k.RotateXAxis(z, b);
           // Each corner is scaled and then displaced. With Scale 2 and a displacement of 5 in X,
           // a corner at x 1 moves to x 7.
           Coordinate[] corners = Size.Corners;
           for (int i = 0; i < corners.Length; i ++) {
              corners[i].Multiply(Scale);
              corners[i].Add(Displacement);
           }
           // Projects each corner onto the first components of the turned axes and keeps the
           // lowest and highest values. The loop reads indexes 1 to 7, so Corners needs eight
           // entries.
           double lowest = corners[0].X*x[0] + corners[0].Y*y[0] + corners[0].Z*z[0];
           double highest = lowest;
           for (int i = 1; i < 8; i ++) {
              double p = corners[i].X*x[0] + corners[i].Y*y[0] + corners[i].Z*z[0];
              if (p > highest) highest = p;
              else if (p < lowest) lowest = p;
           }
           return new double[] {lowest, highest}; // Return "Floor" and "Ceiling" - 2D transforms
        }

        public double RotationAngle {
           get { return rotationAngle; }
           // Wraps the value into the range -180 to 180, so 190 becomes -170 and -540 becomes
           // -180.
           set { 
              rotationAngle = value;
              if (rotationAngle <= -180) {
                 while (rotationAngle < -180) rotationAngle += 360;
              } else if (value > 180) {
                 while (rotationAngle > 180) rotationAngle -= 360;
              }
           }
        }

        public double TiltAngle {
           get { return tiltAngle; }
           // Clamps the value to -90 to 90 rather than wrapping it, so 120 becomes 90.
           set {
              if (value < -90) tiltAngle = -90;
              else if (value > 90) tiltAngle = 90;
              else tiltAngle = value;
           }
        }
    }
}
