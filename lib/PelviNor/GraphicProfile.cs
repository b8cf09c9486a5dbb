/*
 * Pairs a Graphics object with a name and id, stored as passed.
 */
using System;

namespace PelviNor
{
	public class GraphicProfile
	{
		public Graphics graphics;
		public string name;
		public int id;
		
		public GraphicProfile(Graphics g, String s, int n)
		{
			graphics = g;
			name = s;
			id = n;
		}
	}
}
