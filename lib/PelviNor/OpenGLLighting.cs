/*
 * Sets up fixed-function OpenGL lighting for light 0 from the base class settings. The material
 * ambient and diffuse colours follow glColor calls. Changes to the light position and the clear
 * colour are sent to GL as soon as they are set.
 */
using SyvoLia.Baseclasses;
using OpenGL;

/**
 * Sets the OpenGl settings for lighting.
 */

namespace PelviNor {
	public class OpenGLLighting: Lighting {
		public OpenGLLighting()
			: base() {
		}
		public override void Init(bool bTexture) {
			GL.glEnable(GL.GL_LIGHTING);

			GL.glLightModelfv(GL.GL_LIGHT_MODEL_AMBIENT, this.LightAmbient);
			GL.glEnable(GL.GL_LIGHT0);
			// GL transforms the position by the modelview matrix current at this call.
			this.ApplyLightPosition(this.lightPosition);
			GL.glLightfv(GL.GL_LIGHT0, GL.GL_AMBIENT, Colour.Black.RGBa);
			GL.glLightfv(GL.GL_LIGHT0, GL.GL_DIFFUSE, this.LightDiffuse);
			GL.glLightfv(GL.GL_LIGHT0, GL.GL_SPECULAR, this.LightSpecular);

			GL.glMaterialfv(GL.GL_FRONT, GL.GL_SPECULAR, this.MaterialSpecular);
			GL.glMaterialfv(GL.GL_FRONT, GL.GL_EMISSION, this.MaterialEmission);
			GL.glMaterialf(GL.GL_FRONT, GL.GL_SHININESS, this.MaterialShininess);

			GL.glEnable(GL.GL_COLOR_MATERIAL);
			GL.glColorMaterial(GL.GL_FRONT, GL.GL_AMBIENT_AND_DIFFUSE);
			if(bTexture) {
				// When texturing, this replaces the diffuse value set above.
				GL.glLightfv(GL.GL_LIGHT0, GL.GL_DIFFUSE, this.TexLightDiffuse);
			}

			// With alpha 0.25, a drawn pixel keeps 75% of the colour already in the buffer.
			GL.glBlendFunc(GL.GL_SRC_ALPHA, GL.GL_ONE_MINUS_SRC_ALPHA);
		}

		public override void ApplyLightPosition(Coordinate lightPosition) {
			float converted = this.ConvertedDirection;
			// A w of 0 makes xyz a direction, and a w of 1 makes it a point in space.
			float[] position = new float[] {
				(float) lightPosition.X,
				(float) lightPosition.Y,
				(float) lightPosition.Z,
				converted
			};
			GL.glLightfv(GL.GL_LIGHT0, GL.GL_POSITION, position);
		}

		// Properties

		public override float[] ClearColour {
			get {
				return base.ClearColour;
			}
			set {
				base.ClearColour = value;
				// The value must hold four elements: red, green, blue, alpha.
				GL.glClearColor(value[0], value[1], value[2], value[3]);
			}
		}
		public float ConvertedDirection {
			get {
				switch(this.lightDirection) {
					case LightType.Directional:
						return 0.0f;
					case LightType.Spot:
						return 1.0f;
					default:
						return 0.0f;
				}
			}
		}
	}
}
