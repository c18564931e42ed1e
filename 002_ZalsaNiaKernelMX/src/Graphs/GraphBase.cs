using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// What directed and undirected graphs both keep: the vertices (ids VID, values V) and the edges (ids EID, values E)
	/// with their two ends; the derived graph keeps the edges of each vertex as its kind wants.
	/// </summary>
	public abstract class GraphBase<VID, V, EID, E>
	{
		/// <summary>
		/// The two ends and the value of an edge.
		/// </summary>
		protected struct EdgeEntry
		{
			public VID Start;
			public VID End;
			public E Value;
		}

		protected readonly Dictionary<VID, V> vertexValues = new Dictionary<VID, V>();
		protected readonly Dictionary<EID, EdgeEntry> edges = new Dictionary<EID, EdgeEntry>();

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
				this.AddVertexEdges( inVertexId );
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
			this.AddEdgeToVertices( inEdgeId, inStartVertexId, inEndVertexId );
		}

		/// <summary>
		/// Starts the (empty) edge lists of a vertex just added.
		/// </summary>
		protected abstract void AddVertexEdges( VID inVertexId );

		/// <summary>
		/// Lists an edge just added at its vertices.
		/// </summary>
		protected abstract void AddEdgeToVertices( EID inEdgeId, VID inStartVertexId, VID inEndVertexId );
	}
}
