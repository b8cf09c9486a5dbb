using SyvoLia.Baseclasses;
namespace PelviNor
{
    /// <summary>
    /// Defines how to light a scene
    /// </summary>
    public abstract class Lighting
    {
		protected enum LightType
		{
			Directional,
			Spot,
			Point
		};
		protected LightType lightDirection;
		public float[] LightAmbient = { 0.5F, 0.5F, 0.5F, 1.0F };
		public float[] LightDiffuse = { 0.003F, 0.003F, 0.003F, 1.0F }; 
		public float[] TexLightAmbient = { 0.5F, 0.5F, 0.5F, 1.0F };
		public float[] TexLightDiffuse = { 1.0F, 1.0F, 1.0F, 1.0F }; 
		
		
        /// <summary>
        /// Defines how to light a scene
        /// </summary>
        protected Lighting()
        {
        }

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        /// <param name="bTexture">if set to <c>true</c> [b texture].</param>
		public virtual void Init(bool bTexture)
		{
		}

        /// <summary>
        /// Applies the light position.
        /// </summary>
        /// <param name="lightPosition">The light position.</param>
		public virtual void ApplyLightPosition(Coordinate lightPosition)
		{
		}

        #region properties
        /// <summary>
        /// Gets or sets the clear colour.
        /// </summary>
        /// <value>The clear colour.</value>
        public virtual float[] ClearColour
        {
            get { return clearColour; }
            set { clearColour = value; }
        }
        #endregion

        #region fields
        /// <summary>
        /// The clear colour
        /// </summary>
        protected float[] clearColour;
        /// <summary>
        /// Determines with what colour broad brush lines are drawn.
        /// </summary>
		public float[] LightSpecular = { 1.0F, 1.0F, 1.0F, 1.0F };
		/// <summary>
		/// Material properties determine what colour broad brush lines are drawn; allows neon.
		/// </summary>
		public float[] MaterialSpecular = { 0.0F, 0.0F, 0.0F, 1.0F };
		/// <summary>
		/// Material properties determine what colour broad brush lines are drawn; allows lighting
		/// effects such as shine.
		/// </summary>
		public float MaterialShininess = 0;
		/// <summary>
		/// Sets the material to be a light source.
		/// </summary>
		public float[] MaterialEmission = { 0.0F, 0.0F, 0.0F, 1.0F };
		/// <summary>
		/// Defines the position of the light source.
		/// </summary>
        protected Coordinate lightPosition = new Coordinate(1.0, 1.0, 1.0);
        #endregion
    }
}
