using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// A directed graph whose vertices (ids VID, values V) are joined by edges (ids EID, values E) going from a start
	/// vertex to an end vertex.
	/// </summary>
	public class DirectedGraph<VID, V, EID, E>
	{
		/// <summary>
		/// The two ends and the value of an edge.
		/// </summary>
		private struct EdgeEntry
		{
			public VID Start;
			public VID End;
			public E Value;
		}

		private readonly Dictionary<VID, V> vertexValues = new Dictionary<VID, V>();
		private readonly Dictionary<VID, List<EID>> outEdges = new Dictionary<VID, List<EID>>();
		private readonly Dictionary<VID, List<EID>> inEdges = new Dictionary<VID, List<EID>>();
		private readonly Dictionary<EID, EdgeEntry> edges = new Dictionary<EID, EdgeEntry>();

		public int VertexCount
		{
			get
			{
				return this.vertexValues.Count;
			}
		}

		/// <summary>
		/// The vertex ids, in the order they were added.
		/// </summary>
		public IEnumerable<VID> VertexIds
		{
			get
			{
				return this.vertexValues.Keys;
			}
		}

		public IEqualityComparer<VID> VertexComparer
		{
			get
			{
				return this.vertexValues.Comparer;
			}
		}

		/// <summary>
		/// Adds a vertex; a vertex already there is left as it is.
		/// </summary>
		public void AddVertex( VID inVertexId, V inValue = default( V ) )
		{
			if( !this.vertexValues.ContainsKey( inVertexId ) )
			{
				this.vertexValues.Add( inVertexId, inValue );
				this.outEdges.Add( inVertexId, new List<EID>() );
				this.inEdges.Add( inVertexId, new List<EID>() );
			}
		}

		/// <summary>
		/// Adds an edge from the start vertex to the end vertex, both in the graph.
		/// </summary>
		public void AddEdge( EID inEdgeId, VID inStartVertexId, VID inEndVertexId, E inValue = default( E ) )
		{
			if( !this.vertexValues.ContainsKey( inStartVertexId ) || !this.vertexValues.ContainsKey( inEndVertexId ) )
			{
				throw new ArgumentException( "The edge vertices must be in the graph." );
			}
			this.edges.Add( inEdgeId, new EdgeEntry { Start = inStartVertexId, End = inEndVertexId, Value = inValue } );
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
