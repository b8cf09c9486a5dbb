using System;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;
using Framework.Serialization;

namespace PelviNor
{
	/// <summary>
	/// An Line profile is a line that is drawn between each pair of adjacent
	/// nodes in the graph.  It demonstrates the use of polymorphism instead of
	/// the method of determining what to draw based on the edge boolean value.
	/// </summary>
	[Serializable]
	public class Line : DisplayGraphics, global::System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Initialises a new instance of the <see cref="Line"/> class.
		/// </summary>
		public Line()
		{
            Light = false;		
        }

		/// <summary>
		/// Serialization constructor calls supersede instead of base.
		/// </summary>
		/// <param name="info">Deserialization information.</param>
		/// <param name="context">Context information.</param>
		/// <exception cref="System.Exception">Not supported version for Line class!</exception>
		protected Line(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			int version = info.GetInt32("lineVersion");
			if (version == 2) 
			{
				SerializationReader rtnInfo =
					new SerializationReader((byte[]) info.GetValue("lindata", typeof(byte[])));
				Deserialize(rtnInfo, null);
			    rtnInfo.Close();
			}
			else 
			{
			    if (version != 1)
			        throw new Exception("Not supported version for Line class!");
			}
		}
		
		/// <summary>
		/// Gets the data that is needed to serialize the target object.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Serialization context.</param>
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("lineVersion", 2);
			SerializationWriter output = new SerializationWriter();
			Serialize(output, null);			
			info.AddValue("lindata", output.ToArray());
			output.Close();
		}

		/// <summary>
		/// Serializes the owned data.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="context">The context.</param>
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			Serialize(writer, context);
		}
		
		/// <summary>
		/// Deserializes the owned data.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="context">The context.</param>
		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			Deserialize(reader, context);
		}
		
		/// <summary>
		/// Serializes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="context">The context.</param>
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1);		   
		}

		/// <summary>
		/// Deserializes the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="context">The context.</param>
		private void Deserialize(SerializationReader reader, object context)
		{			
			reader.ReadOptimizedInt16();
		}
		
		/// <summary>
		/// Draws an edge which is a line in this case.
		/// </summary>
		/// <param name="edge">The edge.
		/// </param>
		public override void Display(Edge edge)
		{	
			DrawLine(edge.Begin.Coord, edge.End.Coord);
		}
		
		/// <summary>
		/// Draws a vertex which is a point in this case.
		/// </summary>
		/// <param name="vertex">The vertex.
		/// </param>
		public override void Display(Vertex vertex)
		{		
			DrawLine(vertex.Coord, vertex.Coord);
		}
	
		/// <summary>
		/// Determines if two display profiles are the same.
		/// </summary>
		/// <param name="profile">The other display profile.</param>
		/// <returns>True if the two are identical.</returns>
		public override bool Equals(DisplayGraphics profile)
		{
			return profile is Line;
		}
		
		/// <summary>
		/// Generates the list.
		/// </summary>
		/// <param name="edges">The edges.</param>
		/// <returns>GraphList.</returns>
		public override GraphList GenerateList(GraphList edges)
		{
			GraphList list = new GraphList();
			int nedge = edges.Count;
			for (int ie = 0; ie < nedge; ++ie)
			{
				if (edges[ie] is Edge)
				{
					list.Add(edges[ie]);
				}
			}
			return list;
		}
    }
}
