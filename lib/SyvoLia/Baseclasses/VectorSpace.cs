using System;
using System.Text;
using System.Runtime.Serialization;
using System.Collections;

namespace SyvoLia.Baseclasses
{
    /// <summary>Contains a local coordinate system for a vector space.</summary>
    [Serializable]
    public class VectorSpace : ISerializable
    {
        #region A transformation specification struct
        /// <summary>Simple means for accessing elements of the lcs array.</summary>
        public enum TransSpec
        {
            /// <summary>Index of transformation angle.</summary>
            TiltAngle,
            /// <summary>Index of rotation angle.</summary>
            RotAngle,
            /// <summary>Index of scale.</summary>
            Scale,
            /// <summary>Index of displacement.</summary>
            Displacement,
        }
        #endregion

        #region A permanent local coordinate system.
        /// <summary>Local coordinate system, permanent editable part.</summary>
        protected double[] lcs = new double[] { 0, 0, 1, 0 };
        /// <summary>X axis symbol.</summary>
        public const int X = 0;
        /// <summary>Y axis symbol.</summary>
        public const int Y = 1;
        /// <summary>Z axis symbol.</summary>
        public const int Z = 2;
        #endregion

        #region Specific vector space constants
        /// <summary>Beginning of a vector space.</summary>
        public static double[] Origin = { 0, 0, 0 };
        /// <summary>Local X.</summary>
        public static double[] XAxis = { 1, 0, 0 };
        /// <summary>Local Y.</summary>
        public static double[] YAxis = { 0, 1, 0 };
        /// <summary>Local Z.</summary>
        public static double[] ZAxis = { 0, 0, 1 };
        #endregion

        #region Fields and properties

        /// <summary>Position identification: -1 none, -2 a position of its own, 0 or above a vertex of a section.</summary>
        public int PositionID;

        /// <summary>The ID of the section vertex that SetReferences looks up when PositionID is 0 or above.</summary>
        private Guid positionGuid;

        /// <summary>Description of the vector space.</summary>
        public string Description;

        /// <summary>Position from a super space when applicable. Use with nested vector spaces. Otherwise null.</summary>
        protected Vertex position;

        /// <summary>Type of the vector space.</summary>
        protected int type;
        #endregion
        /// <summary>Constructor.</summary>
        public VectorSpace()
        {
        }

        #region Serialization

        /// <summary>Deserialization.</summary>
        protected VectorSpace(SerializationInfo info, StreamingContext context)
        {
            int version = info.GetInt32("vsVersion");
            switch (version)
            {
                case 1:
                case 2:
                    this.lcs = (double[])info.GetValue("lcs", typeof(double[]));
                    this.PositionID = info.GetInt32("positionID");
                    if (this.PositionID >= 0)
                    {
                        this.positionGuid = (version == 1) ? Helper.CreateGuidFromID(this.PositionID) : (Guid)info.GetValue("vsPosGuid", typeof(Guid));
                    }
                    if (this.PositionID == -2)
                    {
                        this.position = (Vertex)info.GetValue("vsPosition", typeof(Vertex));
                    }
                    this.Description = info.GetString("vsDesc");
                    this.type = info.GetInt32("vsType");
                    break;
                default:
                    throw new Exception("Not supported version for VectorSpace class!");
            }
        }

        /// <summary>Serialization.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("vsVersion", 2);
            info.AddValue("lcs", this.lcs);
            if (this.position == null)
                info.AddValue("positionID", -1);
            else
                if (this.position.Section == null)
                {
                    info.AddValue("positionID", -2);
                    info.AddValue("vsPosition", this.position);
                }
                else
                {
                    info.AddValue("positionID", 0);
                    info.AddValue("vsPosGuid", this.position.ID);
                }
            info.AddValue("vsDesc", this.Description);
            info.AddValue("vsType", this.type);
        }

        public void SetReferences(IList list)
        {
            if (PositionID >= 0)
            {
                Vertex v = null;
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i] is Vertex)
                    {
                        v = (Vertex)list[i];
                        if (v.ID == positionGuid)
                        {
                            this.position = v;
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Public methods

        public Vertex GetPosition()
        {
            return this.position;
        }

        public void SetPosition(Vertex basePos)
        {
            this.position = basePos;
        }

        /// <summary>Sets the displacement of the space.</summary>
        /// <param name="distance">Distance the plane is moved parallel to itself.</param>
        public void SetPosition(double distance)
        {
            this.lcs[(int)TransSpec.Displacement] = distance;
        }

        /// <summary>Returns the local coordinate system.</summary>
        public double[] GetTransform()
        {
            return this.lcs;
        }

        /// <summary>Sets a new transformation.</summary>
        /// <param name="transform">Transformation array.</param>
        public void SetTransform(double[] transform)
        {
            this.lcs = transform;
        }

        /// <summary>Zoom in/out by a factor.</summary>
        /// <param name="zoom">The magnifying factor.</param>
        public void SetScale(double zoom)
        {
            this.lcs[(int)TransSpec.Scale] = zoom;
        }
        #endregion

        #region Linear algebra part
        private static VectorTransforms transforms = new VectorTransforms();
        public static VectorTransforms LinearAlgebra()
        {
            return transforms;
        }
        #endregion
    }
}
