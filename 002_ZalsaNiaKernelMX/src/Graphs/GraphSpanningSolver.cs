using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// Finds spanning trees of undirected graphs.
	/// </summary>
	public sealed class GraphSpanningSolver
	{
		/// <summary>
		/// Takes the version as the other solvers of MX do; the spanning tree does not depend on it.
		/// </summary>
		public GraphSpanningSolver( ZalsaNia.Kernel.SX.Version inVersion )
		{
		}

		/// <summary>
		/// The breadth-first spanning tree of the part of the graph reached from the root: its vertices, and for each
		/// one but the root the edge (same id and value) it was first reached by.
		/// </summary>
		public UndirectedGraph<VID, V, EID, E> FindSpanningTree<VID, V, EID, E>( UndirectedGraph<VID, V, EID, E> inGraph, VID inRootVertexId )
		{
			UndirectedGraph<VID, V, EID, E> tree = new UndirectedGraph<VID, V, EID, E>();
			Queue<VID> toVisit = new Queue<VID>();
			HashSet<VID> reached = new HashSet<VID>( inGraph.VertexComparer ) { inRootVertexId };
			tree.AddVertex( inRootVertexId, inGraph.GetVertexValue( inRootVertexId ) );
			toVisit.Enqueue( inRootVertexId );
			while( toVisit.Count > 0 )
			{
				VID vertexId = toVisit.Dequeue();
				foreach( VID otherId in inGraph.GetAdjacentVertices( vertexId ) )
				{
					if( reached.Add( otherId ) )
					{
						EID edgeId;
						inGraph.SearchEdge( vertexId, otherId, out edgeId );
						tree.AddVertex( otherId, inGraph.GetVertexValue( otherId ) );
						tree.AddEdge( edgeId, vertexId, otherId, inGraph.GetEdgeValue( edgeId ) );
						toVisit.Enqueue( otherId );
					}
				}
			}
			return tree;
		}
	}
}
