using System;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;
using System.Drawing;

namespace PelviNor
{
	/// <summary>
	/// ModelView contains all the parameters that are needed to set the graphics
	/// system according to the users choices.  it is purely a data structure to
	/// facilitate setting of initial conditions across a wide range of graphics
	/// systems.
	/// </summary>
	[Serializable]
	public class ModelView : ISerializable
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelView" /> class.
        /// </summary>
		public ModelView()
		{

		}

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="System.Exception">Not supported version for ModelView class!</exception>
		protected ModelView(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			int version = info.GetInt32("mvwVersion");
			if (version == 1)
			{
				ViewFactor = info.GetDouble("mvwViewFactor");
				ViewOrigin = (Coordinate)info.GetValue("mvwViewOrigin", typeof(Coordinate));
				RotationOrigin = (Coordinate)info.GetValue("mvwRotationOrigin", typeof(Coordinate));
				NearClippingPlane = info.GetDouble("mvwNearClippingPlane");
				FarClippingPlane = info.GetDouble("mvwFarClippingPlane");
				DrawingDepth = info.GetDouble("mvwDrawingDepth");
			}
			else
			{
				throw new Exception("Not supported version for ModelView class!");
			}
		}
		
		/// <summary>
		/// Gets the data the is needed to serialize the target object.
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		public void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("mvwVersion", 1);
			info.AddValue("mvwViewFactor", ViewFactor);
			info.AddValue("mvwViewOrigin", ViewOrigin);
			info.AddValue("mvwRotationOrigin", RotationOrigin);
			info.AddValue("mvwNearClippingPlane", NearClippingPlane);
			info.AddValue("mvwFarClippingPlane", FarClippingPlane);
			info.AddValue("mvwDrawingDepth", DrawingDepth);
		}
	

		#region fields
		/// <summary>
		/// Origin of the displayed scene.
		/// </summary>
		public Coordinate ViewOrigin;   
		/// <summary>
		/// The coordinate that acts as the rotation origin.
		/// </summary>
		public Coordinate RotationOrigin;
        /// <summary>
        /// Viewing angle {2^n where n is power.}
        /// </summary>
        public double ViewFactor = 1.0;
        /// <summary>
        /// The drawing depth.
        /// </summary>
        public double DrawingDepth;
        /// <summary>
        /// Clipping planes, the closest to the viewing origin that
        /// will be displayed.
        /// </summary>
        public double NearClippingPlane = -10.0;
        /// <summary>
        /// How far from the viewing origin will images be rendered.
        /// </summary>
        public double FarClippingPlane = 10.0;
		#endregion
		
	}

    /// <summary>
    /// User's choice of properties that are to be applied to model view
    /// </summary>
    public class ModelViewProperties
    {
        /// <summary>
        /// True if the graphics system is to use a texture | false use solid colours
        /// </summary>
        public bool DrawUsingTexture;
        /// <summary>
        /// Texture file path for built in rotated object
        /// </summary>
        public string TextureFilePath;
        /// <summary>
        /// Enum to define what multi-view display to use
        /// </summary>
        public ViewLayout ViewDisplayPattern;
        /// <summary>
        /// For multi view use to ensure accurate drawing direction
        /// </summary>
        public bool VisibleDirection;

        /// <summary>
        /// Whether to use hardware accelerated graphics or software rendering
        /// </summary>
        public bool UsingHardwareAcceleration = true;

        /// <summary>
        /// What to use when developing a section in a designer
        /// </summary>
        public SectionProfileEnum DesignerDevelopedSection = SectionProfileEnum.Section;

        /// <summary>
        /// What to use in the designer when undeveloped
        /// </summary>
        public SectionProfileEnum DesignerDefaultSection;

        /// <summary>
        /// What to use when developing a section in animation mode
        /// </summary>
        public SectionProfileEnum AnimationDevelopedSection = SectionProfileEnum.Section;

        /// <summary>
        /// What to use when not developed
        /// </summary>
        public SectionProfileEnum AnimationUndevelopedSection;
        /// <summary>
        /// The view panel back colour
        /// </summary>
        public Color BackColor = Color.Black;
    }
}
