/*
 * Turns the settings inherited from Lighting into light slot 0 of a SlimDX Direct3D 9 device. Init
 * pushes the light through ApplyLightPosition, switches slot 0 on and sets a gray global ambient,
 * and later ApplyLightPosition calls rebuild and replace that same slot.
 */
using SyvoLia.Baseclasses;
namespace PelviNor
{
	using System;
	using SlimDX.Direct3D9;
	using SlimDX;
	using System.Windows.Forms;
	using System.Drawing;
	
	public class DirectXLighting : Lighting
	{
		Device mDevice ;
		
		public DirectXLighting (SlimDX.Direct3D9.Device mDevice)
		{
			this.mDevice = mDevice;
		}
		
		public override void Init(bool bTexture)
		{
			ApplyLightPosition(lightPosition);
			
			mDevice.EnableLight(0,true);
			
			mDevice.SetRenderState(RenderState.Ambient,
			                       Color.Gray.ToArgb()
			                      );
			
			mDevice.SetRenderState(RenderState.AmbientMaterialSource,true);
			mDevice.SetRenderState(RenderState.DiffuseMaterialSource,true);
		}
		
		public override void ApplyLightPosition(Coordinate lightPosition) 
		{
			// Define a light object
			SlimDX.Direct3D9.Light light = new SlimDX.Direct3D9.Light();
			
			// Set the properties of the first light source
			light.Ambient = new SlimDX.Color4(LightAmbient[3], LightAmbient[0], LightAmbient[1], LightAmbient[2]);
			// The inherited colour arrays hold red, green, blue, alpha at indices 0 to 3, while
			// Color4 takes alpha first, so index 3 leads.
			light.Diffuse = new SlimDX.Color4(LightDiffuse[3], LightDiffuse[0], LightDiffuse[1], LightDiffuse[2]);
			light.Specular = new SlimDX.Color4(LightSpecular[3], LightSpecular[0], LightSpecular[1], LightSpecular[2]);
			light.Type = ConvertedDirection ;
			// The coordinate only becomes the light's Direction; no Position is set here.
			light.Direction = new SlimDX.Vector3((float) lightPosition.X, (float) lightPosition.Y , (float) lightPosition.Z);
			
			// Assign a light source to a device
			mDevice.SetLight(0, light);		
			
		}
		
		public SlimDX.Direct3D9.LightType ConvertedDirection 
		{
			get
			{
				switch (lightDirection)
				{
					case Lighting.LightType.Directional :
						return SlimDX.Direct3D9.LightType.Directional;
						
					case Lighting.LightType.Spot :
						return SlimDX.Direct3D9.LightType.Spot;
						
					case Lighting.LightType.Point:
						return SlimDX.Direct3D9.LightType.Point;
						
					// Any other LightType value falls back to a directional light.
					default :
						return SlimDX.Direct3D9.LightType.Directional;
				}
			}
		}
	}
}
