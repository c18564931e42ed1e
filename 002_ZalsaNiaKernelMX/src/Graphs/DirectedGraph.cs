using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// A directed graph whose vertices (ids VID, values V) are joined by edges (ids EID, values E) going from a start
	/// vertex to an end vertex.
	/// </summary>
	public class DirectedGraph<VID, V, EID, E> : GraphBase<VID, V, EID, E>
	{
		private readonly Dictionary<VID, List<EID>> outEdges = new Dictionary<VID, List<EID>>();
		private readonly Dictionary<VID, List<EID>> inEdges = new Dictionary<VID, List<EID>>();

		protected override void AddVertexEdges( VID inVertexId )
		{
			this.outEdges.Add( inVertexId, new List<EID>() );
			this.inEdges.Add( inVertexId, new List<EID>() );
		}

		protected override void AddEdgeToVertices( EID inEdgeId, VID inStartVertexId, VID inEndVertexId )
		{
			this.outEdges[ inStartVertexId ].Add( inEdgeId );
			this.inEdges[ inEndVertexId ].Add( inEdgeId );
		}

		/// <summary>
		/// Removes an edge; an edge not in the graph is ignored.
		/// </summary>
		public void RemoveEdge( EID inEdgeId )
		{
			EdgeEntry edge;
			if( this.edges.TryGetValue( inEdgeId, out edge ) )
			{
				this.edges.Remove( inEdgeId );
				this.outEdges[ edge.Start ].Remove( inEdgeId );
				this.inEdges[ edge.End ].Remove( inEdgeId );
			}
		}

		/// <summary>
		/// Removes a vertex with its edges; a vertex not in the graph is ignored.
		/// </summary>
		public void RemoveVertex( VID inVertexId )
		{
			if( !this.vertexValues.ContainsKey( inVertexId ) )
			{
				return;
			}
			foreach( EID edgeId in this.outEdges[ inVertexId ].ToArray() )
			{
				this.RemoveEdge( edgeId );
			}
			foreach( EID edgeId in this.inEdges[ inVertexId ].ToArray() )
			{
				this.RemoveEdge( edgeId );
			}
			this.vertexValues.Remove( inVertexId );
			this.outEdges.Remove( inVertexId );
			this.inEdges.Remove( inVertexId );
		}

		public void Clear()
		{
			this.vertexValues.Clear();
			this.outEdges.Clear();
			this.inEdges.Clear();
			this.edges.Clear();
		}

		/// <summary>
		/// The number of edges leaving the vertex.
		/// </summary>
		public int GetVertexOutDegree( VID inVertexId )
		{
			return this.outEdges[ inVertexId ].Count;
		}

		/// <summary>
		/// The end vertex of each edge leaving the vertex.
		/// </summary>
		public IEnumerable<VID> GetAdjacentOutVertices( VID inVertexId )
		{
			foreach( EID edgeId in this.outEdges[ inVertexId ] )
			{
				yield return this.edges[ edgeId ].End;
			}
		}

		/// <summary>
		/// Replaces the content of the list with every vertex, each one after the start vertices of its incoming edges.
		/// </summary>
		public void TopologicalSort( IList<VID> outSortedVertexIds )
		{
			outSortedVertexIds.Clear();
			Dictionary<VID, int> remainingInDegrees = new Dictionary<VID, int>( this.VertexComparer );
			Queue<VID> ready = new Queue<VID>();
			foreach( KeyValuePair<VID, List<EID>> pair in this.inEdges )
			{
				remainingInDegrees[ pair.Key ] = pair.Value.Count;
				if( pair.Value.Count == 0 )
				{
					ready.Enqueue( pair.Key );
				}
			}
			while( ready.Count > 0 )
			{
				VID vertexId = ready.Dequeue();
				outSortedVertexIds.Add( vertexId );
				foreach( VID endId in this.GetAdjacentOutVertices( vertexId ) )
				{
					if( --remainingInDegrees[ endId ] == 0 )
					{
						ready.Enqueue( endId );
					}
				}
			}
			if( outSortedVertexIds.Count != this.VertexCount )
			{
				throw new InvalidOperationException( "The graph has a cycle." );
			}
		}

		/// <summary>
		/// The graph of the vertices reached from the vertex along the edges (the vertex included), with the edges
		/// between them.
		/// </summary>
		public DirectedGraph<VID, V, EID, E> GetStronglyConnectedSubGraphFromVertex( VID inVertexId )
		{
			DirectedGraph<VID, V, EID, E> subGraph = new DirectedGraph<VID, V, EID, E>();
			Stack<VID> toVisit = new Stack<VID>();
			subGraph.AddVertex( inVertexId, this.vertexValues[ inVertexId ] );
			toVisit.Push( inVertexId );
			while( toVisit.Count > 0 )
			{
				VID vertexId = toVisit.Pop();
				foreach( VID endId in this.GetAdjacentOutVertices( vertexId ) )
				{
					if( !subGraph.vertexValues.ContainsKey( endId ) )
					{
						subGraph.AddVertex( endId, this.vertexValues[ endId ] );
						toVisit.Push( endId );
					}
				}
			}
			foreach( KeyValuePair<EID, EdgeEntry> pair in this.edges )
			{
				if( subGraph.vertexValues.ContainsKey( pair.Value.Start ) && subGraph.vertexValues.ContainsKey( pair.Value.End ) )
				{
					subGraph.AddEdge( pair.Key, pair.Value.Start, pair.Value.End, pair.Value.Value );
				}
			}
			return subGraph;
		}
	}
}
