/*
 * Draws a tunnel shape by sweeping a cross-section along graph edges. Each end of an edge gets the
 * profile offset to that point, and DrawIntermediate joins the two. It extends Extrusion with its
 * own serialization version tag and reads an older format that stored the outline as vertices.
 * Display(Edge) draws end caps only where an end point is the one Preceding or Subsequent returns,
 * and only when texture drawing is off. It always passes the lower cross-section by Z first.
 */
using SyvoLia.Baseclasses;

using System;
using System.Runtime.Serialization;

namespace PelviNor
{
	/// <summary>
	/// Summary description for VerticalExtrusion.
	/// </summary>
	[Serializable]
	public class VerticalExtrusion : Extrusion
	{
		/// <param name="crossSection">See <see cref="DisplayGraphics(Coordinate[] profile)"/>.</param>
		public VerticalExtrusion(Coordinate[] crossSection) : base(crossSection)
		{}


		public VerticalExtrusion(double width, double height) : base(width, height)
		{}

		#region constructor - serialization

		protected VerticalExtrusion(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Version 1 stored the outline as a Vertex array under its own key and converts it
			// into enclosure; version 2 needs nothing beyond the base data.
			int version = info.GetInt32("vExtrVersion");
			switch (version)
			{
				case 1:
					Vertex[] vs = (Vertex[])info.GetValue("vExtrEnclosure", typeof(Vertex[]));
					this.enclosure = Coordinate.Convert(vs);
					break;

				case 2:
					break;

				default:
					throw(new Exception("Not supported version for verticalextrusion class!"));
			}
		}

		#endregion constructor

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			
			// Written after the base data; it must stay 2, the version the constructor above reads
			// without extra fields.
			info.AddValue("vExtrVersion", 2);
		}

		#region Display

		/// <summary>
		/// Draws an edge only when its graph reports it visible or it is longer than 1, then caps
		/// its ends if needed and draws the sides.
		/// </summary>
		public override void Display(Edge e)
		{
			//only display visible stopes
			if (((Graph)e).IsVisible() || e.LongerThan(1, true))
			{
				double[] begin = e.Begin.Coord;
				double[] end = e.End.Coord;

				this.math.Sub(end, begin);

				double[][] beginCrossSection = CrossSection(begin);
				double[][] endCrossSection = CrossSection(end);

				if (!Vp.DrawUsingTexture) //draw profile only if no voxel support
				{
					// Whichever way the edge runs, the cap at its lower Z end goes through Invert
					// and the cap at the upper end does not.
					if (begin == Preceding(e))
					{
						if (begin[2]<end[2]) DrawProfile(Invert(beginCrossSection));
						else DrawProfile(beginCrossSection);
					}
					if (end == Subsequent(e))
					{
						if (end[2]<begin[2]) DrawProfile(Invert(endCrossSection));
						else DrawProfile(endCrossSection);
					}
				}

				// Orders the sections lower first; for example begin Z 10 and end Z 4 passes the
				// end section first.
				if (begin[2] < end[2])
					DrawIntermediate(beginCrossSection, endCrossSection);
				else DrawIntermediate(endCrossSection, beginCrossSection);
			}
		}

		public override void Display(Vertex v)
		{
			double[] vertex = v.Coord;

			double[][] vertexCrossSection = CrossSection(vertex);

			DrawProfile(vertexCrossSection);
		}

		#endregion Display

		#region Equals, GetHashCode

		/// <summary>
		/// Needs the same subclass as well as base equality, so a plain Extrusion with an identical
		/// profile does not count as equal.
		/// </summary>
		public override bool Equals(DisplayGraphics profile)
		{
			return ((profile is VerticalExtrusion) && (base.Equals(profile)));            
		}

		#endregion Equals, GetHashCode

        /// <summary>
        /// Gives callers through the ref parameters the same two cross-sections that Display(Edge)
        /// draws for this edge.
        /// </summary>
        public void GetProfileLines(Edge e, ref double[][] cs1, ref double[][] cs2)
        {
            double[] begin = e.Begin.Coord;
            double[] end = e.End.Coord;

            this.math.Sub(end, begin);

            cs1 = CrossSection(begin);
            cs2 = CrossSection(end);
        }

		/// <summary>
		/// Builds one point per profile coordinate, in profile order, by adding it to the given
		/// point; a positive WidthOverride first scales the coordinate through math.Mul, and zero
		/// or less leaves it unchanged.
		/// </summary>
		private double[][] CrossSection(double[] point)
		{
			Coordinate[] profile = GetCrossSection();

			int count = profile.Length;
			double[][] cs = new double[count][];
			for (int i=0; i<count; i++) 
			{
				double[] p = profile[i].ToArray();
																			
				//if override is set apply and it is not the default
				if (this.WidthOverride > 0)
					p = this.math.Mul(p, this.WidthOverride);

				//add the coordinates to our profile
				cs[i] = this.math.AddVectors(point, p);
			}

			return cs;
		}
	}
}
