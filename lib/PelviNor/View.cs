/*
 * Holds one saved camera setup and controls exactly how it is written to and read back from a
 * serialization stream. The setup is the named projection, the projection and rotation matrices,
 * two rotation angles, zoom, the perspective flag and a camera translation. GetObjectData always
 * writes format 3 with every field. The deserialization constructor reads a version tag and gives
 * fields an older format lacks neutral defaults: zero angles and an identity camera translation.
 * Description turns a projection into the caption text that menus show.
 */
using SyvoLia.Baseclasses;
using SlimDX;

using System;
using System.Runtime.Serialization;


namespace PelviNor
{
    /// <summary>
    /// Summary description for View.
    /// </summary>
    [Serializable]
    public class View : ISerializable
    {
        private Projection	projection;
		/// <summary>
		/// Typed as object; after deserialization it holds either a SlimDX Matrix read directly or
		/// what ViewPanel.ConvertToMatrix returns for a stored double array.
		/// </summary>
		private object		projMatrix;
		private object		rotMatrix;
        private double rotAngleX;
        private double rotAngleY;
        private double		zoomValue;
		private bool		perspective;
        private object transCamera;

        public View(Projection projection,object projMatrix,object rotMatrix,
           double rotAngleX, double rotAngleY, double zoom, bool perspective,object transCamera)
		{
            this.projection = projection;
            this.projMatrix = projMatrix;
            this.rotMatrix = rotMatrix;
            this.rotAngleX = rotAngleX;
            this.rotAngleY = rotAngleY;
            this.zoomValue = zoom;
            this.perspective = perspective;
            this.transCamera = transCamera;
		}

        protected View(SerializationInfo info, StreamingContext context)
        {
            // A stream without vwVersion makes GetInt32 throw; the empty catch turns that into
            // version 0, the format whose field names carry no prefix.
            int version = 0;
            try
            {
                version = info.GetInt32("vwVersion");
                
            }
            catch
            {
            }
            switch (version)
            {
                // Format 0 stores the projection as an int and the matrices as double arrays;
                // angles and camera translation are not in it, so they get defaults.
                case 0:
                    this.projection = (Projection)info.GetInt32("projection");
                    this.projMatrix = ViewPanel.ConvertToMatrix((double[])info.GetValue
                        ("proj_matrix", typeof(double[])));
                    this.rotMatrix = ViewPanel.ConvertToMatrix((double[])info.GetValue
                        ("rot_matrix", typeof (double[])));
                    this.zoomValue = info.GetDouble("zoom_value");
                    this.perspective = info.GetBoolean("perspective");
                    this.rotAngleX = 0;
                    this.rotAngleY = 0;
                    this.transCamera = Matrix.Identity;
                    break;
                case 1:
                    // Read untyped so that a stored value that is not a Projection falls back to
                    // User instead of failing the load.
                    object objProj = info.GetValue("vwProjection", typeof(object));
                    if (objProj is Projection)
                        this.projection = (Projection)objProj;
                    else this.projection = Projection.User;
                    // Under the same keys the matrices may be stored as Matrix or as double
                    // arrays; when the Matrix read throws InvalidCastException, both are reread as
                    // arrays.
                    try
                    {
                        this.projMatrix = (Matrix)info.GetValue("vwprojMatrix", typeof(Matrix));
                        this.rotMatrix = (Matrix)info.GetValue("vwRotMatrix", typeof(Matrix));
                    }
                    catch (InvalidCastException)
                    {
                        this.projMatrix =
                            ViewPanel.ConvertToMatrix((double[])info.GetValue
                            ("vwprojMatrix", typeof(double[])));
                        this.rotMatrix =
                            ViewPanel.ConvertToMatrix((double[])info.GetValue
                            ("vwRotMatrix", typeof(double[])));
                    }
                    this.zoomValue = info.GetDouble("vwZoomValue");
                    this.perspective = info.GetBoolean("vwPerspective");
                    this.rotAngleX = 0;
                    this.rotAngleY = 0;
                    this.transCamera = Matrix.Identity;
                    break;
                // Format 2 adds the two rotation angles and requires the matrices to be stored as
                // Matrix; only the camera translation is defaulted.
                case 2:
                    this.projection = (Projection)info.GetValue("vwProjection", typeof(Projection));
                    this.projMatrix = (Matrix)info.GetValue("vwprojMatrix", typeof(Matrix));
                    this.rotMatrix = (Matrix)info.GetValue("vwRotMatrix", typeof(Matrix));
                    this.rotAngleX = info.GetDouble("vwRotX");
                    this.rotAngleY = info.GetDouble("vwRotY");
                    this.zoomValue = info.GetDouble("vwZoomValue");
                    this.perspective = info.GetBoolean("vwPerspective");
                    this.transCamera = Matrix.Identity;
                    break;
                case 3:
                    this.projection = (Projection)info.GetValue("vwProjection", typeof(Projection));
                    this.projMatrix = (Matrix)info.GetValue("vwprojMatrix", typeof(Matrix));
                    this.rotMatrix = (Matrix)info.GetValue("vwRotMatrix", typeof(Matrix));
                    this.rotAngleX = info.GetDouble("vwRotX");
                    this.rotAngleY = info.GetDouble("vwRotY");
                    this.zoomValue = info.GetDouble("vwZoomValue");
                    this.perspective = info.GetBoolean("vwPerspective");
                    this.transCamera = (Matrix)info.GetValue("vwTransCamera", typeof(Matrix));
                    break;
                // Any version above 3 throws, so a stream in an unknown format fails outright
                // instead of loading in part.
                default:
                    throw (new Exception("Not supported version for view class!"));
            }

        }

        /// <summary>
        /// Always writes format 3 with all eight fields, so data saved here loads through case 3;
        /// the key names must stay identical to the ones read there.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("vwVersion", 3);
            info.AddValue("vwProjection", projection);
            info.AddValue("vwprojMatrix", projMatrix);
            info.AddValue("vwRotMatrix", rotMatrix);
            info.AddValue("vwZoomValue", zoomValue);
            info.AddValue("vwPerspective", perspective);
            info.AddValue("vwRotX", rotAngleX);
            info.AddValue("vwRotY", rotAngleY);
            info.AddValue("vwTransCamera",transCamera);
        }

        public Projection GetProjection() 
		{ 
			return projection; 
		}

		public object GetMatrix()
		{
			return projMatrix;
		}

		public object GetRotation()
		{
			return rotMatrix;
		}

		public double GetZoom()
		{
			return zoomValue;
		}

		public bool GetPerspective()
		{
			return perspective;
		}

        public double RotAngleX { get { return this.rotAngleX; } }
        public double RotAngleY { get { return this.rotAngleY; } }
        public object TransCamera { get { return this.transCamera; } }

    
        /// <summary>
        /// Any projection not listed returns an empty string, which ViewMenu then shows as blank
        /// caption text.
        /// </summary>
        public static String Description(Projection proj)
        {
            switch (proj)
            {
                case Projection.Front:
                    return "Front";
                case Projection.Right:
                    return "Right";
                case Projection.Top:
                    return "Top";
                case Projection.Perspective:
                    return "Perspective";
                case Projection.Back:
                    return "Back";
                case Projection.Left:
                    return "Left";
                case Projection.Bottom:
                    return "Bottom";
                case Projection.User:
                    return "User";
                default:
                    return "";
            }
        }
		
    }
}
