/*
 * Base for drawn objects that hold a colour plus lighting and blending flags, which Init turns
 * into OpenGL state on whichever back end ViewPanel.libType selects before applying the colour.
 * The same three fields are saved by a private Serialize and Deserialize pair. That pair is
 * reached either from Framework.Serialization owned-data calls or as a byte payload inside .NET
 * binary serialization, whose constructor also reads three older flat formats.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using GL = OpenGL.GL;
using OpenTK.Graphics.OpenGL;
using Framework.Serialization;

namespace PelviNor
{
	[Serializable]
	public abstract class ColouredGraphics : ISerializable, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable
	{
		[NonSerialized]
		public ViewPanel Vp;
		/// <summary>
		/// Shared by every instance: each Display call overwrites it, so GetCurrentColour reports
		/// whichever object applied a colour most recently.
		/// </summary>
		[NonSerialized]
		public static float[] LastColour;
		float[] colour;
		bool lighting;
		bool blending;
		bool texturing;
				
		protected ColouredGraphics()	// Required by derived classes used by Framework Serialisation
		{
		}
				
		/// <summary>
		/// Resets global lighting, blend and depth state that a previously drawn object may have
		/// changed, then applies the stored colour if one is set.
		/// </summary>
		public virtual void Init() 	
		{
			//switch lights on/off
			if(ViewPanel.libType==GraphicsLibrary.OpenGL)
			{
				if(lighting)
					GL.glEnable(GL.GL_LIGHTING);
				else
					GL.glDisable(GL.GL_LIGHTING);
				
				//	blending required for semi-transparency
				if(blending)
				{
					// Depth testing is switched off whenever blending is on, so translucent
					// surfaces do not hide what is drawn behind them afterwards.
					GL.glEnable(GL.GL_BLEND);
					GL.glDisable(GL.GL_DEPTH_TEST);
				}
				else
				{
					GL.glDisable(GL.GL_BLEND);
					GL.glEnable(GL.GL_DEPTH_TEST);
				}
				
			}
	
			if(ViewPanel.libType==GraphicsLibrary.OpenTK)
			{
				if(lighting)
					OpenTK.Graphics.OpenGL.GL.Enable(EnableCap.Lighting);
				else
					OpenTK.Graphics.OpenGL.GL.Disable(EnableCap.Lighting);
				
				//	blending required for semi-transparency
				if(blending)
				{
					OpenTK.Graphics.OpenGL.GL.Enable(EnableCap.Blend);
					OpenTK.Graphics.OpenGL.GL.Disable(EnableCap.DepthTest);				
				}
				else
				{
					OpenTK.Graphics.OpenGL.GL.Disable(EnableCap.Blend);
					OpenTK.Graphics.OpenGL.GL.Enable(EnableCap.DepthTest);	
				}
				
			}				
			//set default colour	
			if(colour!=null)
				Display(colour);
		}
		
		// Legacy support for v.2 Serialization (versions v.3 Dll and earlier)
		protected ColouredGraphics(SerializationInfo info, StreamingContext context) // NB this Constructor is used by classes derived from it to use legacy support for version 2 deserialization
		{
			// Versions 1 to 3 stored fields flat, each adding one more flag, and any field a
			// version lacks keeps its default of false; version 4 holds the Framework byte payload
			// under cgrdata.
			int version=info.GetInt32("clrgrVersion");
			switch (version)
			{
				case 1:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					break;
				case 2:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					lighting = info.GetBoolean("lights");
					break;
				case 3:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					lighting = info.GetBoolean("lights");
					blending = info.GetBoolean("clrgrBlending");
					break;
				case 4:		//Current DLL uses Framework.Serialization.Serializer which is much faster and storage is selected variable, not fixed type.
					SerializationReader reader = new SerializationReader((byte[])info.GetValue("cgrdata", typeof(byte[])));
					Deserialize(reader,null); 			reader.Close();
					break;
				default:
					throw new Exception("Not supported version for Colouredgraphics class!");					
			}	
		}
		// Legacy support for v.2 Serialization (versions v.3 Dll and earlier)
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Always writes version 4, so the older flat layouts are only ever read.
			info.AddValue("clrgrVersion",4);			
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer,null);
			info.AddValue("cgrdata",writer.ToArray()); 			writer.Close();
		}		
		
		// IOwnedDataSerializable members - Recreatable objects need not write their logical owner.
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			// Owned-data calls go straight to the same private pair used for the byte payload, so
			// both routes share one layout.
			Serialize(writer,context);
		}		
		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader,context);
		}		
		
		// SERIALIZE data in property getter order, not as arranged in base or derived Class!!
		private void Serialize(SerializationWriter writer, object context) // Future compatability for version changes
		{	// Serialize to this:
			// Deserialize reads the short version, colour array, lighting and blending in this
			// exact order, so any change here must be mirrored there.
			short Version = 1;
			writer.WriteOptimized(Version);

			// Colour float[] 4: must do first because is most subject to change
			writer.Write(colour);
			
			// bool lighting;
			writer.Write(lighting);

			// bool blending;
			writer.Write(blending);
		}	

		private void Deserialize(SerializationReader reader, object context)
		{	// Deserialize to this:
			int version = reader.ReadOptimizedInt16(); // Future compatability for version changes
			
			// Colour float[] 4: must do first because is most subject to change
			colour = reader.ReadSingleArray();
			
			// bool lighting;
			lighting = reader.ReadBoolean();
			
			// bool blending;
			blending = reader.ReadBoolean();
		}		

		// END of Framework.Serialization.Serializer - IOwnedDataSerializable code		
		
		public void Display(float[] colour)
		{
			// Recorded before any drawing, even when no back-end branch below runs.
			LastColour=colour;
			if(ViewPanel.libType==GraphicsLibrary.OpenGL || ViewPanel.libType==GraphicsLibrary.OpenTK)
			{
				if(this.Vp!=null) // Has the 3D Graphics been passed a Viewpanel to manage visibility?	
				{
					// With a panel, blended objects take their alpha from the panel, so
					// Translucence 0.3 gives alpha 0.7; unblended ones use the colour's own fourth
					// element, so the array needs four entries.
					if(blending)
					{
						this.Vp.GLDrawingMethods.ApplyColour(colour[0],colour[1],colour[2],1f-this.Vp.Translucence);							
					}
					else
					{
						this.Vp.GLDrawingMethods.ApplyColour(colour[0],colour[1],colour[2],colour[3]);
					}
				}
				else 	// Where no Viewpanel passed, revert to simple colour drawing methods
				{
					// Without a panel, blended colours use a fixed half alpha and unblended ones
					// pass the whole array.
					if(ViewPanel.libType==GraphicsLibrary.OpenGL)
					{
						if(blending)
						{							
							GL.glColor4f(colour[0],colour[1],colour[2],0.5f);
						}
						else
						{
							GL.glColor4fv(colour);
						}
					}
					if(ViewPanel.libType==GraphicsLibrary.OpenTK)
					{
						if(blending)
						{							
							OpenTK.Graphics.OpenGL.GL.Color4(colour[0],colour[1],colour[2],0.5f);
						}
						else
						{
							OpenTK.Graphics.OpenGL.GL.Color4(colour);						
						}
					}						
				}						
			}		
		}
		
		public float[] GetCurrentColour()
		{
			float[] cC=new float[4];
			
			return ColouredGraphics.LastColour;
		}
		
		virtual public float[] Colour
		{
			get{return colour;}
			set{colour=value;}
		}
		
		public bool Blend
		{
			get{return blending;}
			set{blending=value;}
		}
		
		public bool Light
		{
			get{return lighting;}
			set{lighting=value;}
		}
		
		/// <summary>
		/// Held only in memory: Init does not act on it and the serialized stream leaves it out.
		/// </summary>
		public bool Texture
		{
			get{return texturing;}
			set{texturing=value;}
		}			
	}
}
