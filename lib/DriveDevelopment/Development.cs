/*
 * Advances a drive along a planned path by moving edges from the planned section's graph list into
 * the completed one. Both lists alternate vertex, edge, vertex, starting and ending on a vertex,
 * and the completed list's last vertex is the planned list's first. Plan seeds the completed list,
 * Excavate moves whole edges or splits the current edge with a temporary vertex, Excavated replays
 * a total advance from the start vertex, and Complete moves everything left. While split, the edge
 * being cut is held in ongoing and stays out of both lists.
 */
using SyvoLia.Baseclasses;
using System;
using System.Linq;

namespace DriveDevelopment
{
	/// <summary>
	/// Enthält die Funktionen zur Durchführung von Auffahrungsschritten an einem Transportsystem.
	/// </summary>
	public class Development
	{
		public double MiningScale;

		private Section planned;
		private Section completed;
		/// <summary>
		/// Edge currently partly cut; while set, its two temporary halves sit at the end of the
		/// completed list and the start of the planned list.
		/// </summary>
		private Edge    ongoing;

		private double blockLength;
		/// <summary>
		/// Length of ongoing still to cut; blockLength holds its full length.
		/// </summary>
		private double remaining;

		private VectorTransforms math;

		public Development( Section planned, Section completed ) {
			this.planned	= planned;
			this.completed	= completed;
			this.math		= VectorSpace.LinearAlgebra();
		}

		/// <summary>
		/// Gibt den geplanten Streckenabschnitt zurück.
		/// </summary>
		/// <returns></returns>
		public Section GetPlanned() {
			return planned;
		}

		/// <summary>
		/// Gibt den bisher aufgefahrenen Streckenabschnitt zurück.
		/// </summary>
		/// <returns></returns>
		public Section GetCompleted() {
			return completed;
		}

		/// <summary>
		/// Gibt den aktuellen Endpunkt des bisher aufgefahren Abschnitts zurück.
		/// </summary>
		/// <returns></returns>
		public Vertex GetFace() {
			return completed.GetLastVertex();
		}

		public void SetScale( double shotModifier ) {
			MiningScale = shotModifier;
		}

		/// <summary>
		/// Legt den Startpunkt des geplanten Abschnitts fest.
		/// </summary>
		/// <param name="entry"></param>
		/// <returns>Gibt false zurück wenn der Abschnitt schon einen Startpunkt hat.</returns>
		public bool Plan( Vertex entry ) {
			GraphList mine = completed.GetGraph();
			if( mine.Count == 0 ) {
				// A failed Align is only logged, and the entry vertex is still added.
				if( !planned.Align( entry ) )
					Console.WriteLine( "Development.plan( " + entry.Handle + " ): Section is unaligned." );
				mine.Add( entry );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Führt einen Auffahrungsschritt durch.
		/// </summary>
		/// <param name="advance"></param>
		/// <returns></returns>
		public bool Excavate( double advance ) {
			GraphList mine	= completed.GetGraph();
			GraphList plan	= planned.GetGraph();
			if( ongoing == null ) {
				// A count above one means at least vertex, edge, vertex, so an edge remains to
				// take.
				if( plan.Count > 1 ) {
					ongoing		= PopFirst( plan );
					blockLength	= ongoing.Length;
					remaining	= blockLength;
				} else
					return false;
			} else
				RemoveVirtual();

			// Example: blockLength 10 and advance 4 give remaining 6 and ratio 0.4, so the new
			// vertex lies 40% along from the end touching the completed list. A later advance of 7
			// exceeds 6, moves the whole edge and recurses with 1; an advance equal to remaining
			// finishes the edge without recursing.
			if( advance < remaining ) {
				remaining -= advance;
				double ratio = ( blockLength - remaining ) / blockLength;
				double[] point;
				if( mine[ mine.Count - 1 ] == ongoing.Begin )
					point = math.CentrePoint( ongoing.Begin.Coord, ongoing.End.Coord, ratio );
				else
					point = math.CentrePoint( ongoing.End.Coord, ongoing.Begin.Coord, ratio );
				InsertVirtual( new Vertex( point ) );
			} else {
				PushLast( mine, ongoing );
				ongoing = null;
				if( advance > remaining )
					return Excavate( advance - remaining );
			}
			return true;
		}

		/// <summary>
		/// Aktualisiert die Geometrie beider Abschnitte für den vollendeten Fortschritt.
		/// </summary>
		/// <param name="advanced"></param>
		/// <returns></returns>
		public bool Excavated( double advanced ) {
			GraphList mine = completed.GetGraph();
			GraphList plan = planned.GetGraph();

			if( mine.Count == 0 )
				return false;
			if( plan.Count == 0 )
				return false;

			// Puts the split edge back whole at the head of the plan.
			if( ongoing != null ) {
				RemoveVirtual();
				PushFirst( plan, ongoing );
				ongoing = null;
			}

			// Keeps only the first vertex in mine and prepends the rest to plan, dropping mine's
			// last vertex because it already heads plan. Excavate then replays the full advance
			// from the start.
			int count = mine.Count;
			if( count > 1 ) {
				mine.RemoveAt( count - 1 );
				plan.InsertRange( 0, mine );
				mine.RemoveRange( 1, count - 2 );
			}
			return Excavate( advanced );
		}

		/// <summary>
		/// Überträgt alle Elemente des geplanten Abschnitts in den Aufgefahrenen.
		/// </summary>
		/// <returns></returns>
		public bool Complete() {
			GraphList mine = completed.GetGraph();
			GraphList plan = planned.GetGraph();

			if( ongoing != null ) {
				RemoveVirtual();
				PushLast( mine, ongoing );
				ongoing = null;
			}

			int count = plan.Count;
			if( count > 0 ) {
				// plan[0] is added only when mine is empty, since otherwise it is already mine's
				// last vertex.
				if( mine.Count <= 0 )
					mine.Add( plan[ 0 ] );
				for( int i = 1; i < count; i++ )
					mine.Add( plan[ i ] );
				plan.Clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces ongoing in both endpoints' connection lists with two edges through v; the half
		/// touching mine's last vertex goes to mine, the other to plan.
		/// </summary>
		private void InsertVirtual( Vertex v ) {
			GraphList mine		= completed.GetGraph();
			GraphList plan		= planned.GetGraph();
			Edge	  edgeMine	= new Edge( ongoing.Begin, v );
			Edge	  edgePlan	= new Edge( v, ongoing.End );
			v.Connections.Add( edgeMine );
			v.Connections.Add( edgePlan );
			ongoing.Begin.Connections.Remove( ongoing );
			ongoing.Begin.Connections.Add( edgeMine );
			ongoing.End.Connections.Remove( ongoing );
			ongoing.End.Connections.Add( edgePlan );

			edgeMine.Layer	= ongoing.Layer;
			edgePlan.Layer	= ongoing.Layer;
			edgeMine.Section	= ongoing.Section;
			v.Section			= ongoing.Section;
			edgePlan.Section	= ongoing.Section;

			if( mine[ mine.Count - 1 ] == ongoing.Begin ) {
				PushLast( mine, edgeMine );
				PushFirst( plan, edgePlan );
			} else {
				PushLast( mine, edgePlan );
				PushFirst( plan, edgeMine );
			}
		}
		private void RemoveVirtual() {
			GraphList mine = completed.GetGraph();
			GraphList plan = planned.GetGraph();

			Edge edgeMine = PopLast( mine );
			Edge edgePlan = PopFirst( plan );
			// Undoes the swap InsertVirtual makes when the edge runs against the cutting
			// direction.
			if( mine[ mine.Count - 1 ] != ongoing.Begin ) {
				Edge edge  = edgeMine;
					 edgeMine = edgePlan;
					 edgePlan = edge;
			}

			ongoing.Begin.Connections.Remove( edgeMine );
			ongoing.Begin.Connections.Add( ongoing );
			ongoing.End.Connections.Remove( edgePlan );
			ongoing.End.Connections.Add( ongoing );
		}

		/// <summary>
		/// Prepends e and whichever of its vertices is not the current first vertex, keeping the
		/// list vertex-first.
		/// </summary>
		private void PushFirst( GraphList mine, Edge e ) {
			Vertex v = (Vertex)mine[ 0 ];
			mine.Insert( 0, e );
			if( v == e.Begin )
				 mine.Insert( 0, e.End );
			else mine.Insert( 0, e.Begin );
		}
		/// <summary>
		/// Drops the leading vertex and returns the edge after it, leaving the next vertex at the
		/// head.
		/// </summary>
		private Edge PopFirst( GraphList mine ) {
			mine.RemoveAt( 0 );
			Edge e = (Edge)mine[ 0 ];
			mine.RemoveAt( 0 );
			return e;
		}
		private void PushLast( GraphList mine, Edge e ) {
			Vertex v = (Vertex)mine[ mine.Count - 1 ];
			mine.Add( e );
			if( v == e.Begin )
				 mine.Add( e.End );
			else mine.Add( e.Begin );
		}
		/// <summary>
		/// Drops the last vertex and returns the edge before it, leaving the previous vertex at the
		/// end.
		/// </summary>
		private Edge PopLast( GraphList mine ) {
			int count = mine.Count - 1;
			mine.RemoveAt( count );
			Edge e = (Edge)mine[ count - 1 ];
			mine.RemoveAt( count - 1 );
			return e;
		}
	}
}
