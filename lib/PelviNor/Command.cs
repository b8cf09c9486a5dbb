/*
 * Gathers the side branches that leave a route and sorts graph lists by vertex x coordinate.
 * GetBypath opens every element of the route's path, then runs a depth-first walk from each opened
 * connection of an interior vertex that has more than two connections, collecting one list per
 * walk. It closes the path and all collected elements before returning. Quicksort and Partition
 * reorder a GraphList in place, sorting vertices ascending by Coord[0] and pushing edges toward
 * the end.
 */
using SyvoLia.Graphics;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace PelviNor
{
	public partial class CommandHandler
	{
		/// <summary>
		/// toSelect must be a valid index into previousSelection; the old selection is cleared
		/// first, so it ends up holding only that stored graph.
		/// </summary>
		private void SetSelection(int toSelect)
		{
			this.sceneGraph.GetSelection().Clear();
			this.sceneGraph.GetSelection().AddGraph(this.previousSelection[toSelect]);
			this.selectionIndex = toSelect;
		}
		private List<GraphList> GetBypath(Route route) {
			var result = new List<GraphList> ();
			var path = route.Path;
			int length;

			length = path.Length;
			for (int i = 0; i < length; i++) {
				path [i].Open ();
			}

			// The first and last path elements are skipped, so only interior vertices can start a
			// branch.
			for (int i = 1; i < length - 1; i++) {
				var part = path [i];
				if (part is Vertex) {
					var v = (Vertex)part;
					int pathLength = v.Connections.Count;
					if (pathLength > 2) {
						for (int j = 0; j < pathLength; j++) {
							var e = v.Connections [j];
							// Only connections whose Open call returns true start a walk.
							if (e.Open ()) {
								var list = new GraphList ();
								var iter = GraphIterator.DepthFirstSearch ();

								iter.Open (e);
								while (iter.HasNext ()) {
									list.Add (iter.Next ());
								}
								result.Add (list);
							}
						}
					}
				}
			}

			length = path.Length;
			for (int i = 0; i < length; i++) {
				path [i].Close ();
			}

			// Every collected element is closed again, so nothing is left open when the lists are
			// returned.
			length = result.Count;
			for (int i = 0; i < length; i++) {
				var gl = result [i];
				for (int j = 0; j < gl.Count; j++) {
					gl [j].Close ();
				}
			}




			return result;
		}

		private ArrayList FloodSelect(Graph[] route, Edge offshoot)
		{
			return new ArrayList();
		}
		private void Clear()
		{
		}

		public enum SectionListContentTypeEnum
		{
			Segments,
			ConstructedSections
		}

		private static ReaderWriterLock rwl = new ReaderWriterLock();

		class ThreadInfo
		{
			public GraphList List;
			public bool Attach;

			public ThreadInfo (GraphList list, bool attach)
			{
				List = list;
				Attach = attach;
			}
		}

		/// <summary>
		/// The pivot starts at the midpoint, e.g. left 0 and right 4 give 2. When Partition returns
		/// -1, only the range below the original pivot index is sorted.
		/// </summary>
		private static void Quicksort(GraphList array, int left, int right)
		{
			if (right > left)
			{
				int pivotIndex = left + (right - left) / 2; // compute pivot
				int pivotNewIndex = Partition(array, left, right, pivotIndex); // partition over pivot

				if (pivotNewIndex != -1) {
					Quicksort(array, pivotNewIndex + 1, right);
				}
				else {
					pivotNewIndex = pivotIndex;
				}

				Quicksort(array, left, pivotNewIndex - 1); 

			}
		}

		/// <summary>
		/// Example: [V(3), E, V(1)] with left 0, right 2, pivot 1 skips the edge to pivot V(1),
		/// moves E to the end and returns 0, giving [V(1), V(3), E].
		/// </summary>
		private static int Partition(GraphList array, int left, int right, int pivotIndex)
		{
			int endIndex = right;
			Vertex pivotValue = null;

			while (pivotIndex <= right && pivotIndex < array.Count && array[pivotIndex] is Edge) {
				pivotIndex++;
			}
			if (pivotIndex > right || pivotIndex >= array.Count){
				return -1;
			}

			pivotValue = (Vertex) array[pivotIndex];
			array.RemoveAt (pivotIndex);
			int storeIndex = left; // put all values <= pivot left of store index
			Graph temp;
			for (int i = left; i < right && i < endIndex; i++)
			{
				// An edge is appended to the end and endIndex shrinks; i-- revisits the element
				// that slid into slot i.
				if (array[i] is Edge) {
					temp = array [i];
					array.RemoveAt (i);
					array.Add (temp);
					endIndex--;
					i--;
				}
				else if (((Vertex) array[i]).Coord[0] <= pivotValue.Coord[0])
				{
					temp = array [i];
					array.RemoveAt (i);
					array.Insert (storeIndex, temp);
					storeIndex++;
				}
			}

			array.Insert (storeIndex, pivotValue);
			return storeIndex;
		}
	}
	public class SearchGapsInfo
	{
		public AttachMode AttachMode;
		public List<Vertex> VertexesToCompareAgainst;
		public List<Edge> EdgesToCompareAgainst;
		public double Distance;

		public SearchGapsInfo (List<Vertex> vertexesToCompareAgainst, List<Edge> edgesToCompareAgainst, AttachMode mode, double distance)
		{
			VertexesToCompareAgainst = vertexesToCompareAgainst;
			EdgesToCompareAgainst = edgesToCompareAgainst;
			Distance = distance;
			AttachMode = mode;
		}
	}
}
