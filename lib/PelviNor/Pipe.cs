/*
 * Builds simple 3D wireframe meshes of vertices, edges and faces with colours, plus generators for
 * an icosahedron and for a pipe of stacked polygon rings. Vertex, edge and face equality compares
 * coordinates, not references, so copies still match, and edges also match in either direction.
 * Each edge and face holds its own copies of its vertices. MyGraph turns a flat coordinate array
 * into vertices, links each vertex to its nearest neighbours in InitEdges, and then InitFaces
 * finds triangles and quads among those edges. SetGraph must hand a ViewPanel down the hierarchy
 * before edges or faces are drawn.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace PelviNor
{
	public class GLColor
	{
		public double a;
		public double r;
		public double g;
		public double b;

		public GLColor(double R, double G, double B)
		{
			a = 1.0;
			r = R;
			g = G;
			b = B;
		}
		/// <summary>
		/// Copies the RGB parts of c but sets alpha to 1 whatever c.a holds.
		/// </summary>
		public GLColor(GLColor c)
		{
			a = 1.0;
			r = c.r;
			g = c.g;
			b = c.b;
		}
		/// <summary>
		/// Scales each component by 255 and truncates, so 0.5 becomes 127; a component outside 0..1
		/// falls outside 0..255, and FromArgb then throws ArgumentException.
		/// </summary>
		public int GetColor()
		{
			return System.Drawing.Color.FromArgb((int)(a * 255), (int)(r * 255), (int)(g * 255), (int)(b * 255)).ToArgb();
		}
	}

	public class GraphObject
	{
		public ViewPanel graphCtl;
		public VertexBuffer vertices;
		public VertexDeclaration vertexDecl;

		public virtual void SetGraph(ViewPanel g)
		{
		}
		/// <summary>
		/// Each resource is released and nulled, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (vertices != null)
			{
				vertices.Dispose();
				vertices = null;
			}
			if (vertexDecl != null)
			{
				vertexDecl.Dispose();
				vertexDecl = null;
			}
		}
	}

	public class MyVertex : GraphObject
	{
		public double x, y, z;
		public GLColor color;
		public int ID;

		/// <summary>
		/// Reads only the first three elements; a shorter array throws IndexOutOfRangeException,
		/// and ID stays 0.
		/// </summary>
		public MyVertex(double[] vert)
		{
			x = vert[0]; 
			y = vert[1]; 
			z = vert[2];
			color = new GLColor (1.0, 1.0, 1.0);
		}
		public MyVertex (double X, double Y, double Z)
		{
			x = X; 
			y = Y; 
			z = Z;
			color = new GLColor (1.0, 1.0, 1.0);
		}
		public MyVertex (double X, double Y, double Z, int id)
		{
			x = X; 
			y = Y; 
			z = Z;
			ID = id;
			color = new GLColor (1.0, 1.0, 1.0);
		}
		/// <summary>
		/// Copies the coordinates and ID but shares the same GLColor object with v.
		/// </summary>
		public MyVertex(MyVertex v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
			ID = v.ID;
			color = v.color;
		}

		/// <summary>
		/// Two nulls are equal and a null never equals a non-null; otherwise only exact coordinate
		/// equality counts, with no tolerance and ignoring ID and colour. Every edge, face and
		/// graph search relies on this.
		/// </summary>
		public static bool operator ==(MyVertex v1, MyVertex v2)
		{
			if (ReferenceEquals(v1, null) && ReferenceEquals(v2, null)) return true;
			if (ReferenceEquals(v1, null) && !ReferenceEquals(v2, null)) return false;
			if (!ReferenceEquals(v1, null) && ReferenceEquals(v2, null)) return false;
			if (v1.x == v2.x && v1.y == v2.y && v1.z == v2.z)
				return true;
			else
				return false;
		}
		public static bool operator !=(MyVertex v1, MyVertex v2)
		{
			if (ReferenceEquals(v1, null) && ReferenceEquals(v2, null)) return false;
			if (ReferenceEquals(v1, null) && !ReferenceEquals(v2, null)) return true;
			if (!ReferenceEquals(v1, null) && ReferenceEquals(v2, null)) return true;
			if (v1.x != v2.x || v1.y != v2.y || v1.z != v2.z)
				return true;
			else
				return false;
		}

		public double Distance(MyVertex v)
		{
			return Math.Sqrt((x-v.x)*(x-v.x)+(y-v.y)*(y-v.y)+(z-v.z)*(z-v.z));
		}

		public void Draw(bool bSelected)
		{
		}
		public void SetColor(double R, double G, double B)
		{
			color = new GLColor(R, G, B);
		}
		public override void SetGraph(ViewPanel g)
		{
			graphCtl = g;
		}
	}

	public class MyEdge : GraphObject
	{
		public MyVertex vertex1, vertex2;
		public GLColor color;

		public MyEdge(double[][] vert)
		{
			vertex1 = new MyVertex(vert[0]);
			vertex2 = new MyVertex(vert[1]);
		}
		public MyEdge(double[] v1, double[] v2)
		{
			vertex1 = new MyVertex(v1);
			vertex2 = new MyVertex(v2);
		}
		/// <summary>
		/// Stores copies of v1 and v2, so later changes to the originals do not reach this edge.
		/// </summary>
		public MyEdge(MyVertex v1, MyVertex v2)
		{
			vertex1 = new MyVertex(v1);
			vertex2 = new MyVertex(v2);
		}
		public MyEdge(MyEdge e)
		{
			vertex1 = new MyVertex(e.vertex1);
			vertex2 = new MyVertex(e.vertex2);
		}

		/// <summary>
		/// Undirected: endpoints may match in either order, so (A,B) equals (B,A).
		/// </summary>
		public static bool operator ==(MyEdge e1, MyEdge e2)
		{
			if (ReferenceEquals(e1, null) && ReferenceEquals(e2, null)) return true;
			if (ReferenceEquals(e1, null) && !ReferenceEquals(e2, null)) return false;
			if (!ReferenceEquals(e1, null) && ReferenceEquals(e2, null)) return false;
			if
			(
				(e1.vertex1 == e2.vertex1 && e1.vertex2 == e2.vertex2)
				||
				(e1.vertex2 == e2.vertex1 && e1.vertex1 == e2.vertex2)
			)
				return true;
			else
				return false;
		}
		public static bool operator !=(MyEdge e1, MyEdge e2)
		{
			if (ReferenceEquals(e1, null) && ReferenceEquals(e2, null)) return false;
			if (ReferenceEquals(e1, null) && !ReferenceEquals(e2, null)) return true;
			if (!ReferenceEquals(e1, null) && ReferenceEquals(e2, null)) return true;
			if
			(
				(e1.vertex1 != e2.vertex1 || e1.vertex2 != e2.vertex2)
				&&
				(e1.vertex2 != e2.vertex1 || e1.vertex1 != e2.vertex2)
			)
				return true;
			else
				return false;
		}

		public double Distance
		{
			get
			{
				return vertex1.Distance(vertex2);
			}
			set
			{
			}
		}

		public bool Connected(MyVertex v)
		{
			if (vertex1 == v || vertex2 == v)
				return true;
			else
				return false;
		}
		/// <summary>
		/// On a match, bFirst reports whether v is vertex1; on no match, bFirst keeps its value.
		/// </summary>
		public bool Connected(MyVertex v, ref bool bFirst)
		{
			if (vertex1 == v || vertex2 == v)
			{
				bFirst = (vertex1 == v);
				return true;
			}
			else
				return false;
		}
		public bool Connected(MyEdge e)
		{
			if (vertex1 == e.vertex1 || vertex1 == e.vertex2 || vertex2 == e.vertex1 || vertex2 == e.vertex2)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns the far endpoint, or null when v is neither endpoint.
		/// </summary>
		public MyVertex OppositeLimit(MyVertex v)
		{
			if (v == vertex1)
				return vertex2;
			else if (v == vertex2)
				return vertex1;
			else
				return null;
		}

		/// <summary>
		/// Delegates to the panel passed to SetGraph, which must be called first.
		/// </summary>
		public void Draw(bool bSelected)
		{
			graphCtl.Draw(this, bSelected);
		}
		public void SetColor(double R, double G, double B)
		{
			color = new GLColor (R, G, B);
			vertex1.SetColor (R, G, B);
			vertex2.SetColor (R, G, B);
		}
		public void SetColor(System.Drawing.Color c)
		{
			SetColor(c.R / 255.0, c.G / 255.0, c.B / 255.0);
		}
		public override void SetGraph(ViewPanel g)
		{
			graphCtl = g;
			vertex1.SetGraph (g);
			vertex2.SetGraph (g);
		}
	}

	public class MyFace : GraphObject
	{
		public MyEdge[] edge;
		public int edgeCnt;
		public GLColor color;

		/// <summary>
		/// Edge i runs from vert[i] to vert[i+1], and the last edge wraps to vert[0], so points P0,
		/// P1, P2 give edges P0P1, P1P2 and P2P0.
		/// </summary>
		public MyFace(double[][] vert)
		{
			edge = new MyEdge[vert.Length];
			for (int i = 0; i < vert.Length; i++)
			{
				if (i < vert.Length - 1)
					edge[i] = new MyEdge(vert[i], vert[i + 1]);
				else
					edge[i] = new MyEdge(vert[i], vert[0]);
			}
			edgeCnt = vert.Length;
		}
		public MyFace(MyVertex v1, MyVertex v2, MyVertex v3)
		{
			edge = new MyEdge[3];
			edge[0] = new MyEdge(v1, v2);
			edge[1] = new MyEdge(v2, v3);
			edge[2] = new MyEdge(v3, v1);
			edgeCnt = 3;
		}
		public MyFace(MyVertex v1, MyVertex v2, MyVertex v3, MyVertex v4)
		{
			edge = new MyEdge[4];
			edge[0] = new MyEdge(v1, v2);
			edge[1] = new MyEdge(v2, v3);
			edge[2] = new MyEdge(v3, v4);
			edge[3] = new MyEdge(v4, v1);
			edgeCnt = 4;
		}

		/// <summary>
		/// Orients each copy so that its vertex2 is the end shared with the next edge, reversing it
		/// when the next edge touches its vertex1. For e1=(A,B), e2=(A,C), e3=(C,B): e2 touches A,
		/// so edge[0] becomes (B,A), and the others stay as given, giving the loop B, A, C, B.
		/// </summary>
		public MyFace(MyEdge e1, MyEdge e2, MyEdge e3)
		{
			edge = new MyEdge[3];
			if (e2.Connected(e1.vertex1))
				edge[0] = new MyEdge(e1.vertex2, e1.vertex1);
			else
				edge[0] = new MyEdge(e1);
			if (e3.Connected(e2.vertex1))
				edge[1] = new MyEdge(e2.vertex2, e2.vertex1);
			else
				edge[1] = new MyEdge(e2);
			if (e1.Connected(e3.vertex1))
				edge[2] = new MyEdge(e3.vertex2, e3.vertex1);
			else
				edge[2] = new MyEdge(e3);
			edgeCnt = 3;
		}
		/// <summary>
		/// Applies the same orientation rule as the triangle constructor, with e4 wrapping back to
		/// e1.
		/// </summary>
		public MyFace(MyEdge e1, MyEdge e2, MyEdge e3, MyEdge e4)
		{
			edge = new MyEdge[4];
			if (e2.Connected(e1.vertex1))
				edge[0] = new MyEdge(e1.vertex2, e1.vertex1);
			else
				edge[0] = new MyEdge(e1);
			if (e3.Connected(e2.vertex1))
				edge[1] = new MyEdge(e2.vertex2, e2.vertex1);
			else
				edge[1] = new MyEdge(e2);
			if (e4.Connected(e3.vertex1))
				edge[2] = new MyEdge(e3.vertex2, e3.vertex1);
			else
				edge[2] = new MyEdge(e3);
			if (e1.Connected(e4.vertex1))
				edge[3] = new MyEdge(e4.vertex2, e4.vertex1);
			else
				edge[3] = new MyEdge(e4);
			edgeCnt = 4;
		}

		/// <summary>
		/// Only f1's edges are checked against f2, so a face whose edges all appear in a larger
		/// face counts as equal to it.
		/// </summary>
		public static bool operator ==(MyFace f1, MyFace f2)
		{
			if (ReferenceEquals(f1, null) && ReferenceEquals(f2, null)) return true;
			if (ReferenceEquals(f1, null) && !ReferenceEquals(f2, null)) return false;
			if (!ReferenceEquals(f1, null) && ReferenceEquals(f2, null)) return false;
			bool contained = true;
			for (int i = 0; i < f1.edgeCnt; i++)
			{
				bool ok = false;
				for (int j = 0; j < f2.edgeCnt; j++)
					ok = ok || (f1.edge[i] == f2.edge[j]);
				contained &= ok;
			}
			return contained;
		}

		public static bool operator !=(MyFace f1, MyFace f2)
		{
			if (ReferenceEquals(f1, null) && ReferenceEquals(f2, null)) return false;
			if (ReferenceEquals(f1, null) && !ReferenceEquals(f2, null)) return true;
			if (!ReferenceEquals(f1, null) && ReferenceEquals(f2, null)) return true;
			bool contained = false;
			for (int i = 0; i < f1.edgeCnt; i++)
			{
				bool ok = true;
				for (int j = 0; j < f2.edgeCnt; j++)
					ok = ok && (f1.edge[i] != f2.edge[j]);
				contained |= ok;
			}
			return contained;
		}

		public void Draw(bool bSelected)
		{
			graphCtl.Draw(this, bSelected);
		}
		/// <summary>
		/// Recolours the face's own edge copies and their vertices, not the graph's edges.
		/// </summary>
		public void SetColor(double R, double G, double B)
		{
			color = new GLColor(R, G, B);
			for (int i = 0; i < edgeCnt; i++)
				edge[i].SetColor(R, G, B);
		}
		public override void SetGraph(ViewPanel g)
		{
			graphCtl = g;
			for (int i = 0; i < edgeCnt; i++)
				edge[i].SetGraph(g);
		}
	}

	/// <summary>
	/// A path of edges tracked by its two open ends, start and stop.
	/// </summary>
	public class EdgeChain
	{
		public System.Collections.Generic.List<MyEdge> chain;
		public MyVertex start;
		public MyVertex stop;

		public EdgeChain()
		{
			chain = new System.Collections.Generic.List<MyEdge>();
		}

		public bool Connected(MyEdge e)
		{
			if (chain.Count == 0 || start == e.vertex1 || start == e.vertex2 || stop == e.vertex1 || stop == e.vertex2)
				return true;
			else
				return false;
		}
		/// <summary>
		/// The chain is closed when both ends coincide by coordinates; an empty chain has both ends
		/// null and also reports true.
		/// </summary>
		public bool Looped()
		{
			if (start == stop)
				return true;
			else
				return false;
		}

		/// <summary>
		/// The first edge sets both ends. Each later edge replaces the end it touches with its far
		/// vertex, checking start before stop, so a chain A..C gains (C,D) by moving stop to D. An
		/// edge touching neither end is stored but leaves the ends unchanged.
		/// </summary>
		public void Add(MyEdge e)
		{
			chain.Add(e);
			if (chain.Count == 1)
			{
				start = e.vertex1;
				stop = e.vertex2;
			}
			else
			{
				if (e.vertex1 == start) start = e.vertex2;
				else if (e.vertex2 == start) start = e.vertex1;
				else if (e.vertex1 == stop) stop = e.vertex2;
				else if (e.vertex2 == stop) stop = e.vertex1;
			}
		}

		public int Count
		{
			get
			{
				return chain.Count;
			}
			set
			{
			}
		}
	}

	public class MyGraph : GraphObject
	{
		/// <summary>
		/// Number of nearest neighbours each vertex is linked to in InitEdges.
		/// </summary>
		public int ConnectionCount = 3; // for generating edges
		public double[] origin = new double[3];
		public double[] angle = new double[3];

		public System.Collections.Generic.List<MyVertex> vertices;
		public System.Collections.Generic.List<MyEdge> edges;
		public System.Collections.Generic.List<MyFace> faces;

		public Vector3 axe_x;
		public Vector3 axe_y;
		public Vector3 axe_z;
		public Matrix axes;

		private int type; // 0 - edges, 1 - faces
		private bool selected;
		public GLColor color;

		public MyGraph()
		{
			vertices = new System.Collections.Generic.List<MyVertex>();
			edges = new System.Collections.Generic.List<MyEdge>();
			faces = new System.Collections.Generic.List<MyFace>();
			axe_x = new Vector3 (1.0f, 0.0f, 0.0f);
			axe_y = new Vector3 (0.0f, 1.0f, 0.0f);
			axe_z = new Vector3 (0.0f, 0.0f, 1.0f);
			axes = Matrix.Identity;
		}
		/// <summary>
		/// Takes x, y, z triplets from a flat array, ignoring leftover values past a multiple of
		/// three; IDs count from 1.
		/// </summary>
		public MyGraph(double[] points)
		{
			vertices = new System.Collections.Generic.List<MyVertex>();
			edges = new System.Collections.Generic.List<MyEdge>();
			faces = new System.Collections.Generic.List<MyFace>();

			for (int i = 0; i < points.Length / 3; i++)
			{
				MyVertex v = new MyVertex(points[i * 3], points[i * 3 + 1], points[i * 3 + 2], i + 1);
				double r = 1.5 * i / points.Length;
				double g = 2.0 * i / points.Length;
				double b = 3.0 * i / points.Length;
				v.SetColor(r, g, b);

				vertices.Add(v);
			}

			axe_x = new Vector3(1.0f, 0.0f, 0.0f);
			axe_y = new Vector3(0.0f, 1.0f, 0.0f);
			axe_z = new Vector3(0.0f, 0.0f, 1.0f);
			axes = Matrix.Identity;
		}
		/// <summary>
		/// Appends without clearing the list. Colours are i times 1.5, 2 and 3 over the array
		/// length, which is three times the vertex count, so every component stays below 1: with 12
		/// vertices (36 values), vertex 11 gets about 0.458, 0.611 and 0.917.
		/// </summary>
		public virtual void SetVertices(double[] points)
		{
			for (int i = 0; i < points.Length / 3; i++)
			{
				MyVertex v = new MyVertex(points[i * 3], points[i * 3 + 1], points[i * 3 + 2], i + 1);
				double r = 1.5 * i / points.Length;
				double g = 2.0 * i / points.Length;
				double b = 3.0 * i / points.Length;
				v.SetColor(r, g, b);

				vertices.Add(v);
			}
		}

		public bool EdgeExists(MyVertex v1, MyVertex v2)
		{
			foreach (MyEdge e in edges)
			{
				if (e.Connected(v1) && e.Connected(v2))
					return true;
			}
			return false;
		}
		public bool EdgeExists(MyEdge e0)
		{
			foreach (MyEdge e in edges)
				if (e == e0)
					return true; 
			return false;
		}
		public bool FaceExists(MyFace face)
		{
			foreach (MyFace f in faces)
				if (face == f)
					return true; 
			return false;
		}

		/// <summary>
		/// Each vertex gets candidate edges to every other vertex, kept in ascending length, with
		/// ties placed after equal entries because the comparison is strict. The shortest
		/// min(ConnectionCount, candidates) are added unless an equal edge already exists, so a
		/// vertex can end up with more edges when neighbours link back to it.
		/// </summary>
		public void InitEdges()
		{
			System.Collections.Generic.List<MyEdge> edgeList = new System.Collections.Generic.List<MyEdge>(); // sorted by distance

			foreach (MyVertex v in vertices)
			{
				edgeList.Clear();
				foreach (MyVertex v0 in vertices)
					if (v != v0)
					{
						bool inserted = false;
						MyEdge e = new MyEdge(v, v0);
						for (int i = 0; i < edgeList.Count; i++)
							if (e.Distance < edgeList[i].Distance)
							{
								edgeList.Insert(i, e); // sorted insert, in ascending order
								inserted = true;
								break;
							}
						if (!inserted)
							edgeList.Add(e);
					} // foreach v0

				int cnt = edgeList.Count > ConnectionCount ? ConnectionCount : edgeList.Count;
				for (int i = 0; i < cnt; i++)
				{
					if (!EdgeExists(edgeList[i]))
						edges.Add(edgeList[i]);
				}
			} // foreach v
		}

		/// <summary>
		/// An edge touching ec is appended, returning 1 when the chain closes, -1 past four edges,
		/// or recursing on the next index. Any other edge starts a fresh local chain and recursion
		/// continues on it, leaving the caller's ec unchanged. Every branch returns, so the loop
		/// only tests pos against edges.Count, giving 0 at the end.
		/// </summary>
		public int BuildChain(ref EdgeChain ec, int pos)
		{
			int i = pos;
			EdgeChain ec0;

			while (i < edges.Count)
			{
				MyEdge e = edges[i];
				if (ec.Connected(e))
				{
					ec.Add(e);
					if (ec.Looped())
						return 1; // ok
					if (ec.Count > 4)  // max. 4 edges per face
						return -1; // not ok
					return BuildChain(ref ec, pos + 1);
				}
				else
				{ 
					ec0 = new EdgeChain();
					ec0.Add(e);
					return BuildChain(ref ec0, pos + 1);
				}
			}

			return 0;
		}

		public System.Collections.Generic.List<MyEdge> ConnectedEdgeList(MyVertex v)
		{
			System.Collections.Generic.List<MyEdge> tmp = new System.Collections.Generic.List<MyEdge>();
			foreach(MyEdge e in edges)
				if (e.Connected(v))
					tmp.Add(e);
			return tmp;
		}
		public System.Collections.Generic.List<MyEdge> ConnectedEdgeList(MyVertex v, MyEdge e0)
		{
			System.Collections.Generic.List<MyEdge> tmp = new System.Collections.Generic.List<MyEdge>();
			foreach(MyEdge e in edges)
				if (e != e0 && e.Connected(v))
					tmp.Add(e);
			return tmp;
		}

		/// <summary>
		/// Returns the first edge joining v1 and v2, or null; InitFaces uses it to close triangles
		/// and quads.
		/// </summary>
		public MyEdge CommonEdge(MyVertex v1, MyVertex v2)
		{
			foreach (MyEdge e in edges)
				if (e.Connected(v1) && e.Connected(v2))
					return e;

			return null;
		}

		/// <summary>
		/// For each vertex v and each pair of its edges v-v1 and v-v2, an edge v1-v2 closes a
		/// triangle. Only when none exists is every other edge v1-v11 tried against an edge v11-v2
		/// that closes a quad. FaceExists keeps a face found again from another corner from being
		/// stored twice.
		/// </summary>
		public void InitFaces()
		{
			foreach (MyVertex v in vertices)
			{
				System.Collections.Generic.List<MyEdge> eList = ConnectedEdgeList(v);
				for (int i = 0; i < eList.Count - 1; i++)
				{
					for (int j = i + 1; j < eList.Count; j++)
					{
						MyVertex v1 = eList[i].OppositeLimit(v);
						MyVertex v2 = eList[j].OppositeLimit(v);
						MyEdge e = CommonEdge(v1, v2);
						if (e != null)
						{
							MyFace f = new MyFace(eList[j], eList[i], e); // tri edge
							if (!FaceExists(f))
								faces.Add(f);
						}
						else
						{
							System.Collections.Generic.List<MyEdge> eList1 = ConnectedEdgeList(v1, eList[i]);
							for (int k = 0; k < eList1.Count; k++)
							{
								MyVertex v11 = eList1[k].OppositeLimit(v1);
								MyEdge e1 = CommonEdge(v11, v2); // quad edge
								if (e1 != null)
								{
									MyFace f = new MyFace(eList[j], eList[i], eList1[k], e1);
									if (!FaceExists(f))
										faces.Add(f);
								}
							}// k
						}
					}// j
				}// i
			}// v
		}

		public void Draw()
		{
		}

		/// <summary>
		/// Scales x and y by 125 and z by 150, so (1, 2, 0.5) gives (125, 250, 75).
		/// </summary>
		public void SetOrigin(double x, double y, double z)
		{
			origin[0] = 125 * x;
			origin[1] = 125 * y;
			origin[2] = 150 * z;
		}
		/// <summary>
		/// Faces recolour their own edge copies; entries of the vertices list keep their colours.
		/// </summary>
		public void SetColor (double r, double g, double b)
		{
			color = new GLColor(r, g, b);
			foreach (MyEdge e in edges)
				e.SetColor(r, g, b);
			foreach (MyFace f in faces)
				f.SetColor(r, g, b);
		}
		public void SetColor(System.Drawing.Color c)
		{
			SetColor(c.R / 255.0, c.G / 255.0, c.B / 255.0);
		}
		/// <summary>
		/// Entries of the vertices list are not given the panel; only edges, faces and their vertex
		/// copies are.
		/// </summary>
		public override void SetGraph(ViewPanel g)
		{
			graphCtl = g;
			foreach (MyEdge e in edges)
				e.SetGraph(g);
			foreach (MyFace f in faces)
				f.SetGraph(g);
		}
		/// <summary>
		/// Cycles through six RGB triples, so the seventh item gets the first triple again. Type 0
		/// colours edges, 1 colours faces, and any other value changes nothing.
		/// </summary>
		public void MakeColors()
		{
			double[] color = new double[18] { 1, 0, 0, 0, 1, 0, 0, 0, 1, 1, 1, 0, 1, 0, 1, 0.5, 0.5, 0.5 };
			int ndx = 0;

			if (type == 0)
			{ // edges
				foreach (MyEdge e in edges)
				{
					e.SetColor(color[ndx], color[ndx + 1], color[ndx + 2]);
					ndx += 3;
					if (ndx >= color.Length) ndx = 0;
				}
			}
			if (type == 1)
			{ // faces
				foreach (MyFace f in faces)
				{
					f.SetColor(color[ndx], color[ndx + 1], color[ndx + 2]);
					ndx += 3;
					if (ndx >= color.Length) ndx = 0;
				}
			}

		}

		/// <summary>
		/// Each axis is the unit vector transformed as a point, so a translation in m also shifts
		/// the axes.
		/// </summary>
		public void Rotate(Matrix m)
		{
			axes = m;

			angle[0] = 0.0;
			angle[1] = 0.0;
			angle[2] = 0.0;

			axe_x = Vector3.TransformCoordinate(new Vector3(1.0f, 0.0f, 0.0f), axes);
			axe_y = Vector3.TransformCoordinate(new Vector3(0.0f, 1.0f, 0.0f), axes);
			axe_z = Vector3.TransformCoordinate(new Vector3(0.0f, 0.0f, 1.0f), axes);
		}

		public int Type
		{
			set
			{
				type = value;
			}
			get
			{
				return type;
			}
		}

		public bool Selected
		{
			set
			{
				selected = value;
			}
			get
			{
				return selected;
			}
		}
	}

	public class Icosahedron : MyGraph
	{
		public Icosahedron()
			: base()
		{
			// s is the golden ratio. Each vertex's five nearest neighbours lie at distance 2, the
			// solid's edge length, so ConnectionCount 5 links exactly the icosahedron's edges.
			double s = (1.0 + Math.Sqrt(5)) / 2.0;
			double[] vert = new double[]
				{
					0.0,  s,  1.0,
					   1.0,  0.0,  s,
					   s,  1.0,  0.0,
					   0.0, -s,  1.0,
					   1.0,  0.0, -s,
					  -s,  1.0,  0.0,
					  
					   0.0,  s, -1.0,
					  -1.0,  0.0,  s,
					   s, -1.0,  0.0,
					   0.0, -s, -1.0,
					  -1.0,  0.0, -s,
					  -s, -1.0,  0.0	
				};
			SetVertices(vert);
			Type = 0; // edges

			ConnectionCount = 5;
			InitEdges();
			InitFaces();
		}
	}

	public class Pipe : MyGraph
	{
		public int length;
		public int corners;

		public Pipe(int len, int cor)
			: base()
		{
			// vert is a square, vert6 a hexagon of radius 1 with s1 = sin 60°, and vert8 a regular
			// octagon with s2 = tan 22.5°, all at z = 1.
			double s1 = Math.Sqrt(3.0) / 2.0;
			double s2 = 1.0 / (1.0 + Math.Sqrt(2.0));
			double[] vert =
				{
					1.0, 1.0, 1.0,
					   1.0, -1.0, 1.0,
					   -1.0, -1.0, 1.0,
					   -1.0, 1.0, 1.0,
				};
			double[] vert6 =
				{
					1.0, 0.0, 1.0,
					   0.5, -s1, 1.0,
					   -0.5, -s1, 1.0,
					   -1.0, 0.0, 1.0,
					   -0.5, s1, 1.0,
					   0.5, s1, 1.0,
				};
			double[] vert8 =
				{
					1.0, s2, 1.0,
					   1.0, -s2, 1.0,
					   s2, -1.0, 1.0,
					   -s2, -1.0, 1.0,
					   -1.0, -s2, 1.0,
					   -1.0, s2, 1.0,
					   -s2, 1.0, 1.0,
					   s2, 1.0, 1.0,
				};

			// length and corners must be set before SetVertices, whose override loops over length.
			// Any corner count other than 4, 6 or 8 adds no vertices, so InitEdges then throws
			// ArgumentOutOfRangeException for positive length.
			length = len;
			corners = cor;

			if(corners == 4)
				SetVertices(vert);
			if (corners == 6)
				SetVertices(vert6);
			if (corners == 8)
				SetVertices(vert8);
			
			Type = 0; // edges
			ConnectionCount = 4;
			InitEdges();
			InitFaces();
		}
		/// <summary>
		/// Ring k is shifted k units down z, so with vert the first ring sits at z 1 and the third
		/// at -1; IDs and colours restart with each ring.
		/// </summary>
		public override void SetVertices(double[] points)
		{
			for (int k = 0; k < length; k++)
				for (int i = 0; i < points.Length / 3; i++)
				{
					MyVertex v = new MyVertex(points[i * 3], points[i * 3 + 1], points[i * 3 + 2] - k, i + 1);
					double r = 1.5 * i / points.Length;
					double g = 2.0 * i / points.Length;
					double b = 3.0 * i / points.Length;
					v.SetColor(r, g, b);

					vertices.Add(v);
				}
		}
		/// <summary>
		/// Hides MyGraph.InitEdges without overriding it, so a call through a MyGraph reference
		/// runs the nearest-neighbour version. Vertex i of ring k sits at index corners*k + i. Each
		/// ring gets a closed loop, and every ring except the last is joined corner to corner to
		/// the next one. Four corners and length 3 give 12 ring edges plus 8 links.
		/// </summary>
		public void InitEdges()
		{
			int cnt = corners;

			for (int k = 0; k < length; k++)
			{
				for (int i = 0; i < corners; i++)
				{
					int j = i + 1;
					if (j >= corners) j = 0;
					MyEdge e = new MyEdge(vertices[cnt * k + i], vertices[cnt * k + j]);
					edges.Add(e);
				}
				if (k < length - 1)
				{
					for (int i = 0; i < corners; i++)
					{
						MyEdge e = new MyEdge(vertices[cnt * k + i], vertices[cnt * (k + 1) + i]);
						edges.Add(e);
					}
				}
			}
		}
	}
}
