using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Framework.Serialization;
using log4net;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses 
{
	/// <summary>
	/// Edge on a graph object.
	/// </summary>
	[Serializable()]
	public class Edge : Graph, ICloneable
	{
		/// <summary>
		/// Logging
		/// </summary>
		static ILog logger = LogManager.GetLogger(typeof(Edge));
		
		#region Attributes and Properties
		/// <summary>
		/// Edge ID fetched from Verteces
		/// </summary>
		public Guid StartID;
		
		/// <summary>
		/// Edge ID fetched from Verteces
		/// </summary>
		public Guid EndID;
		
		/// <summary>
		/// Beginning vertex
		/// </summary>
		public Vertex Begin;
		
		/// <summary>
		/// Ending vertex
		/// </summary>
		public Vertex End;

		/// <summary>
		/// How many searches have claimed this edge for a new vertex (the layout validation
		/// counts it up with Interlocked); not saved.
		/// </summary>
		public int DividentCount;
		
		/// <summary>
		/// The calibrated length of the edge.
		/// </summary>
		public double Length 
		{
			get
			{
				return (IsVisible() ? math.Diff(Begin.Coord, End.Coord) : 0);
			}
		}
		
		/// <summary>
		/// The length of the edge not calibrated.
		/// </summary>
		public double AbsoluteLength 
		{
			get
			{
				return math.Diff(Begin.Coord, End.Coord);
			}
		}
		
		/// <summary>
		/// Checks if the edge is valid
		/// </summary>
		public bool IsValid 
		{
			get
			{
				bool ret = true;
				if (Begin == null || End == null)
				{
					System.Console.WriteLine("Edge \"" + Handle + "\", ID=" + ID + ", missing an endpoint.");
					ret = false;
				}
				else if (this.Begin == this.End)
				{
					System.Console.WriteLine("Edge \"" + Handle + "\", ID=" + ID + ", begins and ends at the " +
						"same point.");
					ret = false;
				}
				else if (!IsVisible() && (Begin.IsEndpoint() || End.IsEndpoint()))
				{
					System.Console.WriteLine("Edge \"" + Handle + "\", ID=" + ID + ", binds illegally to a local " +
						"endpoint.");
					ret = false;
				}
				else if (this.Section == null)
				{
					System.Console.WriteLine("Edge \"" + Handle + "\", ID=" + ID + ", missing link to Section.");
					ret = false;
				}
				return ret;
			}
		}
		#endregion

		#region Constructors/Destructors
		/// <summary>
		/// Constructs an edge assigned between two vertices.
		/// </summary>
		/// <param name="source">Starting position.</param>
		/// <param name="destination">Desired ending position.</param>
		public Edge(Vertex source, Vertex destination)
		{
			Begin = source;
			End = destination;
		}
		
		/// <summary>
		/// Constructs an empty edge.
		/// </summary>
		public Edge()
		{
		}

		/// <summary>
		/// Constructs a free edge between two new vertices at copies of the given coordinates; the
		/// vertices are not connected to it or to anything else.
		/// </summary>
		public static Edge CreateEdge(double[] begin, double[] end)
		{
			return new Edge(new Vertex((double[])begin.Clone()), new Vertex((double[])end.Clone()));
		}
		#endregion
		#region Serialization methods
		/// <summary>
		/// The serialized object of the edge.
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		protected Edge(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int version = info.GetInt32("edgeVersion");
			switch (version)
			{
				case 1:
				{
					DataSaved = info.GetBoolean("saved");
					if (DataSaved)
					{
						Begin = (Vertex)info.GetValue("start", typeof(Vertex));
						End = (Vertex)info.GetValue("end", typeof(Vertex));
					}
					else
					{
						StartID = Helper.CreateGuidFromID(info.GetInt32("startID"));
						EndID = Helper.CreateGuidFromID(info.GetInt32("endID"));
					}
					DataSaved = false;
					break;
				}
				case 2:
				{
					byte[] data = (byte[])info.GetValue("eddata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
					break;
				}
				default:
					throw new Exception("Not supported version for edge class!");
			}
		}
		
		/// <summary>
		/// Serializes the data in an edge.
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			info.AddValue("edgeVersion", 2);
			
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("eddata", writer.ToArray());
			writer.Close();
		}
		
		/// <summary>
		/// Setting references
		/// </summary>
		/// <param name="sections">Sections</param>
		/// <param name="graphObjects">Graph objects</param>
		public override void SetReferences(Dictionary<Guid, Section> sections, ElementList graphObjects)
		{
			if (Begin == null)
			{
				Begin = (Vertex) graphObjects.FindElement(StartID);
				End = (Vertex) graphObjects.FindElement(EndID);
				if (Begin == null) 
				{ 
					System.Console.WriteLine("Unable to find endpoint with ID " + StartID + " at line \"" + Handle +
						"\" (" + ID + ")."); 
				}
				if (End == null) 
				{ 
					System.Console.WriteLine("Unable to find endpoint with ID " + EndID + " at line \"" + Handle +
						"\" (" + ID + ")."); 
				}
			}
			base.SetReferences(sections, graphObjects);
		}

		/// <summary>
		/// Serializing owned data
		/// </summary>
		/// <param name="writer"> Writer object</param>
		/// <param name="context">Context of owned data</param>
		public override void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			Serialize(writer, context);
		}
		
		/// <summary>
		/// Deserializing owned data
		/// </summary>
		/// <param name="reader">Reader objet.</param>
		/// <param name="context">Context of owned data.</param>
		public override void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			Deserialize(reader, context);
		}
		
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short) 2);
			writer.Write(!DataSaved);
			if (!DataSaved)
			{
				writer.Write(Begin, null);
				writer.Write(End, null);
				DataSaved = true;
			}
			else
			{
				writer.Write(Begin.ID);
				writer.Write(End.ID);
			}
		}
		
		private void Deserialize(SerializationReader reader, object context)
		{
			try
			{
				short version = reader.ReadOptimizedInt16();
				DataSaved = reader.ReadBoolean();
				if (DataSaved)
				{
					Begin = new Vertex();
					reader.ReadOwnedData(Begin, null);
					End = new Vertex();
					reader.ReadOwnedData(End, null);
					DataSaved = false;
				}
				else
				{
					// Version 1 stored integer IDs.
					StartID = version == 1 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
					EndID = version == 1 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
				}
			}
			catch (Exception ex)
			{
				logger.Error("Unable to deserialize edge data.", ex);
				throw;
			}
		}
		#endregion
		/// <summary>
		/// Checks if a vertex is connected to an edge.
		/// </summary>
		/// <param name="e">Edge to check connected to vertex.</param>
		/// <returns>True if connected.</returns>
		public bool ConnectsTo(Edge e)
		{
			return this.Begin.ConnectsTo(e) || this.End.ConnectsTo(e);
		}
		
		/// <summary>
		/// Checks for the endpoint Position provided.
		/// </summary>
		/// <returns>True if the endpoint is found.</returns>
		/// <param name="position">Endpoint Position.</param>
		public bool EndsWith(Vertex position)
		{
			return position == this.Begin || position == this.End;
		}
		
		/// <summary>
		/// Compares if two edges are equal.
		/// <param name="element">The edge compared to.</param>
		/// </summary>
		/// <returns>True if the edges are equal.</returns>
		public override bool Equals(Graph element)
		{
			if (element is Edge)
			{
				Edge e = (Edge)element;
				if (base.Equals(element))
				{
					if (e.Begin == this.Begin && e.End == this.End ||
						e.Begin == this.End && e.End == this.Begin)
				{
					return true;
				}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Checks if the edge is parallel to another edge
		/// </summary>
		/// <param name="edge">Edge to check.</param>
		/// <returns>True if parallel.</returns>
		public bool IsParallelTo(Edge edge)
		{
			double[] v = math.Sub(End.Coord, Begin.Coord);
			double[] u = math.Sub(edge.End.Coord, edge.Begin.Coord);
			double ang = math.Angle(v, u);
			return ang < 0.01;
		}
		
		/// <summary>
		/// Checks if the length of an edge is longer than the value provided.
		/// </summary>
		/// <param name="length">Length variable to check against.</param>
		/// <param name="approx">True if approximation is enabled.</param>
		/// <returns>True if the length is longer than the provided length.</returns>
		public bool LongerThan(double length, bool approx)
		{
			return !Begin.CloserThan(length, End, approx);
		}
		
		/// <summary>
		/// Checks the opposite of this endpoint. 
		/// </summary>
		/// <param name="position">Endpoint of the Edge.</param>
		/// <returns>The opposite endpoint.</returns>
		public Vertex Opposite(Vertex position)
		{
			if (position == this.Begin)
			{
 				return this.End;
			}
			else if (position == this.End)
			{
 				return this.Begin;
			}
			return null;
		}
		
		/// <summary>
		/// Checks the opposite endpoint of the edge.
		/// </summary>
		/// <param name="position">endpoint.</param>
		/// <returns>Opposite endpoint.</returns>
		public Vertex Opposite(Edge position)
		{
			if (Begin.Connections.Contains(position))
			{
 				return this.End;
			}
			else if (End.Connections.Contains(position))
			{
 				return this.Begin;
			}
			return null;
		}
		
		/// <summary>
		/// Replaces the endpoint of an edge.
		/// </summary>
		/// <param name="currentEndpoint">Endpoint to replace.</param>
		/// <param name="newEndpoint">New endpoint.</param>
		/// <returns>True if the replacemnent was successful.</returns>
		public bool Replace(Vertex currentEndpoint, Vertex newEndpoint)
		{
			bool success = true;
			if (currentEndpoint == this.Begin)
			{
				if (newEndpoint == this.End)
				{
 					success = false;
				}
				else if (newEndpoint.ConnectsTo(this.End))
				{
 					success = false;
				}
				Begin.Connections.Remove(this);
				Begin = newEndpoint;
				Begin.Connections.Add(this);
			}
			else if (currentEndpoint == this.End)
			{
				if (newEndpoint == this.Begin)
				{
 					success = false;
				}
				else if (newEndpoint.ConnectsTo(this.Begin))
				{
 					success = false;
				}
				End.Connections.Remove(this);
				End = newEndpoint;
				End.Connections.Add(this);
			}
			else
			{
				success = false;
			}
			return success;
		}
		
		/// <summary>
		/// Splits at a vertex
		/// </summary>
		/// <param name="v">Vertex to check at.</param>
		/// <returns>Edge,</returns>
		public Edge SplitAt(Vertex v)
		{
			Edge e1 = this;
			Edge e2 = (Edge)this.Clone();
			e1.End = v;
			if (!e1.End.Connections.Contains(e1))
			{
				e1.End.Connections.Add(e1);
			}
			e2.Begin = v;
			e2.Begin.Connections.Add(e2);
			e2.End.Replace(e1, e2);
			return e2;	// e2 returned to avoid casting to Edge
		}
		
		/// <summary>
		/// Converts the is normalised into a vector.
		/// </summary>
		/// <param name="normalised">If the conversion is normalised.</param>
		/// <returns>The vector from the beginning to the end (double[]).</returns>
		public double[] ToVector(bool normalised)
		{
			double[] v = math.Sub(End.Coord, Begin.Coord);
			return (normalised ? math.Normalise(v) : v); 
		}
		
		/// <summary>
		/// Creates a copy of an Edge.
		/// </summary>
		/// <returns>Edge.</returns>
		public object Clone()
        {
            return new Edge(Begin, End)
            {
                Handle = this.Handle,
                LayerID = this.LayerID,
                Layer = this.Layer
            };
        }

	}
}
