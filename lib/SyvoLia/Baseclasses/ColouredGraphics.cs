using System;

using System.Runtime.Serialization;

using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	#region ColouredGraphicsTemp
	/// <summary>
	/// ColouredGraphicsTemp provides colors and lighting
	/// </summary>
	[ Serializable ]
	public abstract class ColouredGraphicsTemp : ISerializable,
		IOwnedDataSerializableAndRecreatable
	{
		#region Data
		private float[]	colour;
		private bool		lighting;
		private bool		blending;
		#endregion

		protected ColouredGraphicsTemp()
		{
		}
		protected ColouredGraphicsTemp( SerializationInfo info, StreamingContext context )
		{
			int i = info.GetInt32( "clrgrVersion" );

			switch ( i )
			{
				case 1:
					colour = ( float[] )info.GetValue( "colors", typeof( float[] ) );
					break;

				case 2:
					colour = ( float[] )info.GetValue( "colors", typeof( float[] ) );
					lighting = info.GetBoolean( "lights" );
					break;

				case 3:
					colour = ( float[] )info.GetValue( "colors", typeof( float[] ) );
					lighting = info.GetBoolean( "lights" );
					blending = info.GetBoolean( "clrgrBlending" );
					break;

				case 4:
				{
					byte[] data = ( byte[] )info.GetValue( "cgrdata", typeof( byte[] ) );
					SerializationReader reader = new SerializationReader( data );
					Deserialize( reader, null );
					reader.Close();
					break;
				}

				default:
					throw new Exception( "Not supported version for Colouredgraphics class!" );
			}
		}
		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// 2003 Version

			info.AddValue( "clrgrVersion", 4 );

			SerializationWriter writer = new SerializationWriter();

			Serialize( writer, null );

			info.AddValue( "cgrdata", writer.ToArray() );
			writer.Close();
		}
		public virtual void SerializeOwnedData( SerializationWriter writer, object context )
		{
			Serialize( writer, context );
		}

		public virtual void DeserializeOwnedData( SerializationReader reader, object context )
		{
			Deserialize( reader, context );
		}

		private void Serialize( SerializationWriter writer, object context )
		{
			// version
			writer.WriteOptimized( ( short ) 1 );

			writer.Write( colour );
			writer.Write( lighting );
			writer.Write( blending );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			reader.ReadOptimizedInt16();

			colour = reader.ReadSingleArray();
			lighting = reader.ReadBoolean();
			blending = reader.ReadBoolean();
		}
	}
	#endregion

	#region DrawingGraphicsTemp
	/// <summary>
	/// DrawingGraphicsTemp provides coordinate systems, vector transformations and normal visualizations
	/// </summary>
	[ Serializable ]
	public abstract class DrawingGraphicsTemp : ColouredGraphicsTemp
	{
		#region Data

		private bool visible_normals;

		/// <summary>
		/// Used for vector-matrix calculations (Linearalgebra class provides common methods)
		/// </summary>
		protected VectorTransforms math = VectorSpace.LinearAlgebra();

		#endregion

		public DrawingGraphicsTemp()
		{
		}
		protected DrawingGraphicsTemp( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			int version = 0;
			try
			{
				version = info.GetInt32( "dgrVersion" );
			}
			catch {}

			switch ( version )
			{
				// cruft code version 0
				case 0:
				{
					visible_normals = false;
					break;
				}

				// 2003 Version 1
				case 1:
				{
					visible_normals = info.GetBoolean( "normals" );
					break;
				}

				// 2003 Version 2
				case 2:
				{
					byte[] data = ( byte[] )info.GetValue( "dobdata", typeof( byte[] ) );
					SerializationReader reader = new SerializationReader( data );
					Deserialize( reader, null );
					reader.Close();
					break;
				}

				default:
					throw new Exception( "Not supported version for DrawingGraphics class!" );
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// This function should always be the first call made in a parent class
			// Any children classes should be responsible for their own need to create a data 
			// buffer
			base.GetObjectData( info, context );

			// 2003 Version
			info.AddValue( "dgrVersion", ( int ) 2 );

			SerializationWriter writer = new SerializationWriter();

			Serialize( writer, null );

			info.AddValue( "dobdata", writer.ToArray() );
			writer.Close();
		}
		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );

			Serialize( writer, context );
		}

		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );

			Deserialize( reader, context );
		}

		private void Serialize( SerializationWriter writer, object context )
		{
			// version
			writer.WriteOptimized( ( short ) 1 );

			writer.Write( visible_normals );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			reader.ReadOptimizedInt16();

			visible_normals = reader.ReadBoolean();
		}
	}
	#endregion

	#region DisplayGraphicsTemp
	/// <summary>
	/// DisplayGraphicsTemp coordinate variables and graph curve buffer
	/// </summary>
	[ Serializable ]
	public abstract class DisplayGraphicsTemp : DrawingGraphicsTemp
	{
		#region Data
		protected int X = 0, Y = 1, Z = 2;

		// Zaxis
		protected double[] upvector = VectorSpace.ZAxis;
		private GraphIterator iter = new GraphIterator();
		#endregion

		protected DisplayGraphicsTemp()
		{
		}
		protected DisplayGraphicsTemp( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			int version = 0;
			try
			{
				version = info.GetInt32( "dplgrVersion" );
			}
			catch {}

			switch ( version )
			{
				case 0: // CRUFT version 0
				case 1: // CRUFT version 1
					break;
				case 2:
				{
					byte[] data = ( byte[] )info.GetValue( "digrdata", typeof( byte[] ) );
					SerializationReader reader = new SerializationReader( data );
					Deserialize( reader, null );
					reader.Close();
					break;
				}
				default:
					throw new Exception( "Not supported version for DisplayGraphics class!" );
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// This function should always be the first call made in a parent class
			// Any children classes should be responsible for their own need to create a data 
			// buffer
			base.GetObjectData( info, context );

			info.AddValue( "dplgrVersion", ( int ) 2 );

			SerializationWriter writer = new SerializationWriter();

			Serialize( writer, null );

			info.AddValue( "digrdata", writer.ToArray() );
			writer.Close();
		}
		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );

			Serialize( writer, context );
		}

		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );

			Deserialize( reader, context );
		}

		private void Serialize( SerializationWriter writer, object context )
		{
			// version
			writer.WriteOptimized( ( short ) 1 );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			reader.ReadOptimizedInt16();
		}
	}
	#endregion

	#region ExtrusionTemp
	/// <summary>
	/// ExtrusionTemp provides extrusion coordinates and enclosing polygon
	/// </summary>
	[ Serializable ]
	public class ExtrusionTemp : DisplayGraphicsTemp
	{
		#region Data
		protected Vertex[] enclosure;
		private bool polygon;
		#endregion

		#region constructor
		protected ExtrusionTemp( Vertex[] cross_section )
		{
			enclosure = cross_section;
		}

		protected ExtrusionTemp( double width, double height )
		{
			double w = width / 2;

			if ( height > 0 )
			{
				enclosure = new Vertex[] {
					new Vertex( w, 0, 0 ),
					new Vertex( w, height, 0 ),
					new Vertex( -w, height, 0 ),
					new Vertex( -w, 0, 0 )
				};
			}
			else
			{
				enclosure = new Vertex[] {
					new Vertex( w, height, 0 ),
					new Vertex( w, 0, 0 ),
					new Vertex( -w, 0, 0 ),
					new Vertex( -w, height, 0 )
				};
			}
		}

		#endregion

		protected ExtrusionTemp( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			try
			{
				int i = info.GetInt32( "extrVersion" );

				switch ( i )
				{
					case 1:
						enclosure = ( Vertex[] )info.GetValue( "enclosure", typeof( Vertex[] ) );
						break;

					case 2:
						enclosure = ( Vertex[] )info.GetValue( "enclosure", typeof( Vertex[] ) );
						polygon = info.GetBoolean( "extrPolygon" );
						break;

					default:
						throw new Exception( "Not supported version for extrusion class!" );
				}
			}
			catch ( SerializationException )
			{
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// This function should always be the first call made in a parent class
			// Any children classes should be responsible for their own need to create a data 
			// buffer
			base.GetObjectData( info, context );

			info.AddValue( "extrVersion", ( int ) 2 );
			info.AddValue( "enclosure", enclosure );
			// 2003
			info.AddValue( "extrPolygon", polygon );
		}
	}
	#endregion

	/// <summary>
	/// HorisontalExtrusionTemp provides transformation from horisontal to vertical axis and vice versa
	/// </summary>
	[ Serializable ]
	public class HorisontalExtrusionTemp : ExtrusionTemp
	{
		/// <summary>
		/// Horisontal extension used by several components of mining system and plants
		/// </summary>
		/// <param name="cross_section">two-dimentional array of right-hand coordinates</param>
		public HorisontalExtrusionTemp( Vertex[] cross_section ) : base( cross_section )
		{
		}
		/// <summary>
		/// Horisontal extension used by several components of mining system and plants
		/// </summary>
		/// <param name="width">Horisontal dimentions of the extrusion</param>
		/// <param name="height">Vertical dimentions of the extrusion, if less than 0, y-axis will be mirrored.</param>
		public HorisontalExtrusionTemp( double width, double height ) : base( width, height )
		{
		}
		protected HorisontalExtrusionTemp( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			int i = info.GetInt32( "hExtrVersion" );

			switch ( i )
			{
				case 1:
					break;

				default:
					throw new Exception( "Not supported version for horisontalextrusion class!" );
			}
		}
		/// <summary>
		/// Serializing method
		/// </summary>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// This function should always be the first call made in a parent class
			// Any children classes should be responsible for their own need to create a data 
			// buffer
			base.GetObjectData( info, context );

			info.AddValue( "hExtrVersion", ( int ) 1 );
		}
	}

	#region ObjectGraphicsTemp
	/// <summary>
	/// ObjectGraphics initialized by referenced initialization type
	/// </summary>
	[ Serializable ]
	public class ObjectGraphicsTemp : GraphicsTemp, ISerializable, IOwnedDataSerializable
	{
		private GraphicsTemp graphics;

		protected ObjectGraphicsTemp( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			int i;

			i = info.GetInt32( "objgVersion" );

			switch ( i )
			{
				case 1:
					graphics = ( GraphicsTemp )info.GetValue( "graphics", typeof( GraphicsTemp ) );
					break;

				default:
					throw new Exception( "Not supported version for ObjectGraphics class!" );
			}
		}
		/// <summary>
		/// Serializing method
		/// </summary>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// This function should always be the first call made in a parent class
			// Any children classes should be responsible for their own need to create a data 
			// buffer
			base.GetObjectData( info, context );

			info.AddValue( "objgVersion", ( int ) 1 );
			info.AddValue( "graphics", graphics );
		}
		public virtual GraphicsTemp getGraphics()
		{
			return graphics;
		}
		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );

			writer.WriteOptimized( ( short )1 );

			writer.WriteObject(graphics );
		}

		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );

			reader.ReadOptimizedInt16();
			graphics = ( GraphicsTemp ) reader.ReadObject();
		}
	}
	#endregion
	
	#region LineTemp
	/// <summary>
	/// Calculates transformations between local and global coordinate systems
	/// </summary>
	[ Serializable ]
	public class LineTemp : ISerializable
	{
		protected LineTemp( SerializationInfo info, StreamingContext context )
		{
		}
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
	}
	#endregion
}
