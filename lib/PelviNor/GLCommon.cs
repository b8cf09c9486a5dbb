/*
 * Vertex layouts pairing a SlimDX Vector4 position with an int colour; one layout also carries a
 * normal.
 */
using SlimDX;

namespace PelviNor
{	
	internal struct GLVertex {
		
		public Vector4 Position;
		public int Color;
		
	}
	
	internal struct GLNormalVertex {
		
		public Vector4 Position;
		public Vector4 Normal;
		public int Color;
		
		public GLNormalVertex(int color, Vector4 pos, Vector4 norm)
		{
			Color = color;
			Position = pos;
			Normal = norm;
		}
		
	}
}
