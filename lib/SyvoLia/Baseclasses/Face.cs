using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Framework.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Face on a graph object.
	/// </summary>
	[Serializable()]
	public class Face : Graph, ISerializable, IOwnedDataSerializableAndRecreatable
	{
		#region Attributes and properties
		/// <summary>
		/// Normal vector of the face.
		/// </summary>
		public double[] Normal;
		
		/// <summary>
		/// Array of points on top of the face.
		/// </summary>
		Coordinate[] mesh;
		
		/// <summary>
		/// The number of sides [the points] on top of the face.
		/// </summary>
		public int CornerCount { get { return mesh.Length; }}
		
		/// <summary>
		/// Width of the face.
		/// </summary>
		public double Width 
		{
			get
			{
				int c = mesh.Length;
				double max = mesh[0].X;
				double min = max;
				for (int i = 1; i < c; i++)
				{
					if (mesh[i].X > max) 
					{ 
						max = mesh[i].X; 
					}
					else if (mesh[i].X < min)
					{
						min = mesh[i].X; 
					}
				}
				return (max - min);
			} 
		}
		
		/// <summary>
		/// Height of the face.
		/// </summary>
		public double Height 
		{
			get
			{
				int c = mesh.Length;
				double max = mesh[0].Y;
				double min = max;
				for (int i = 1; i < c; i++)
				{
					if (mesh[i].Y > max) 
					{ 
						max = mesh[i].Y; 
					}
					else if (mesh[i].Y < min)
					{
						min = mesh[i].Y; 
					}
				}
				return (max - min);
			}
		}
		
		/// <summary>
		/// Colour of the face is split into three parts. Ordered as (r, g, b).
		/// </summary>
		public long LongColour 
		{
			get
            {
                float[] c = Colour;
                if (c == null)
                {
                    return -1;
                }
                return (long)(c[0] * 255f * 65536f) + (long)(c[1] * 255f * 256f) + (long)(c[2] * 255f);
            }
			set
            {
                float[] c = new float[4];
                c[0] = value / 65536L / 255f;
                c[1] = value / 256L % 256L / 255f;
                c[2] = value % 256L / 255f;
                c[3] = 1f;
                Colour = c;
            }
		}
		#endregion
		
		#region Constructor/Destructor
		/// <summary>
		/// Constructs a face from an array of Coordinates
		/// </summary>
		/// <param name="points">array of Coordinates</param>
		public Face(Coordinate[] points)
		{
			mesh = points;
		}
		
		/// <summary>
		/// Constructs a face from an array of Verteces
		/// </summary>
		/// <param name="vertices">array of Vertices</param>
		public Face(Vertex[] vertices)
		{
			mesh = new Coordinate[vertices.Length];
			for (int i = 0; i < vertices.Length; i++) 
			{ 
				mesh[i] = new Coordinate(vertices[i].Coord); 
			}
		}
		#endregion
		
		#region Serialization methods
		/// <summary>
		/// Constructs a face from a serialized object
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		protected Face(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int version = info.GetInt32("faceVersion");
			switch (version)
			{
				case 1:
				{
					try
					{
						Vertex[] vertices = (Vertex[])info.GetValue("faceMesh", typeof(Vertex[]));
						mesh = new Coordinate[vertices.Length];
						for (int i = 0; i < vertices.Length; i++) 
						{ 
							mesh[i] = new Coordinate(vertices[i].Coord); 
						}
					}
					catch 
					{
					}
					break;
				}
				case 2:
				{
					byte[] data = (byte[])info.GetValue("fcdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
					break;
				}
				default:
					throw new Exception("Not supported version for face class!");
			}
		}
		
		/// <summary>
		/// Serializes the face object.
		/// </summary>
		/// <param name="info">Info.</param>
		/// <param name="context">Context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			info.AddValue("faceVersion", 2);
			
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("fcdata", writer.ToArray());
			writer.Close();
		}
		
		/// <summary>
		/// Setting references
		/// </summary>
		/// <param name="sections">Sections</param>
		/// <param name="graphObjects">Graph objects</param>
		public override void SetReferences(Dictionary<Guid, Section> sections, ElementList graphObjects)
		{
			base.SetReferences (sections, graphObjects);
		}

		/// <summary>
		/// Serializing owned data
		/// </summary>
		/// <param name="writer">Writer.</param>
		/// <param name="context">Context.</param>
		public override void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			Serialize(writer, context);
		}
		
		/// <summary>
		/// Deserializing owned data
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <param name="context">Context.</param>
		public override void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			Deserialize(reader, context);
		}
		
		private void Serialize(SerializationWriter writer, object context)
		{
			int vers = 1;
			long c = LongColour;
			if (c >= 0)
			{
				vers = 2;
			}
			
            writer.WriteOptimized((short) vers);
            if (vers > 1)
            {
                writer.WriteOptimized(c);
            }
			writer.WriteOptimized((int) (mesh.Length));
			for (int i = 0; i < mesh.Length; i++) 
			{ 
				writer.Write(new Vertex(mesh[i].ToArray()), null);
			}
		}
		
		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
            if (version > 1)
			{
                LongColour = (long) reader.ReadOptimizedInt64();
			}
			int length = (int) reader.ReadOptimizedInt32();
			mesh = new Coordinate[length];
			for (int i = 0; i < length; i++) 
			{ 
				Vertex v = new Vertex();
				reader.ReadOwnedData(v, null); 
				mesh[i] = new Coordinate(v.Coord);
			}
		}
		#endregion
		
		#region Methods (public functions)
		/// <summary>
		/// Gets a corner on the face.
		/// </summary>
		/// <param name="index">The Index number of the corner.</param>
		/// <returns>A Coordinate.</returns>
		public Coordinate GetCorner(int index)
		{
			return mesh[index];
		}
		
		/// <summary>
		/// Sets the corner of a face.
		/// </summary>
		/// <param name="index">provided index in the face.</param>
		/// <param name="v">vertex information.</param>
		public void SetCorner(int index, Vertex v)
		{
			mesh[index] = new Coordinate(v.Coord);
			Normal = null;
		}
		
		/// <summary>
		/// Compares a face graph object to see if they are equal.
		/// </summary>
		/// <returns>True if the Face objects are equal.</returns>
		public override bool Equals(Graph element)
		{
			if (element is Face && base.Equals(element))
			{
				Face f = (Face)element;
				if (f.mesh.Length == mesh.Length)
				{
					for (int i = 0; i < mesh.Length; i++)
					{
						if (f.mesh[i] != mesh[i])
						{
							return false;
						}
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the coordinates of the face.
		/// </summary>
		/// <returns>Coordinates.</returns>
		public double[][] GetCoordinates()
		{
			int n = mesh.Length;
			double[][] res = new double[n][];
			for (int i = 0; i < n; i++)
			{
				res[i] = mesh[i].ToArray();
			}
			return res;
		}
		
		/// <summary>
		/// Creates a Face from a set of Coordinates.
		/// </summary>
		/// <param name="coord">Provided set of Coordinates.</param>
		public static Face CreateFromCoordinates(double[][] coord)
		{
			int n = coord.Length;
			Coordinate[] c = new Coordinate[n];
			for (int i = 0; i < n; i++)
			{
				c[i] = new Coordinate(coord[i]);
			}
			return new Face(c);
		}
		#endregion
	}
}
