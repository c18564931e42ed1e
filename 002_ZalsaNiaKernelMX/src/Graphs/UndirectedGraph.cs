using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// An undirected graph whose vertices (ids VID, values V) are joined by edges (ids EID, values E); two vertices may
	/// be joined by several edges.
	/// </summary>
	public class UndirectedGraph<VID, V, EID, E> : GraphBase<VID, V, EID, E>
	{
		private readonly Dictionary<VID, List<EID>> vertexEdges = new Dictionary<VID, List<EID>>();

		public int EdgeCount
		{
			get
			{
				return this.edges.Count;
			}
		}

		public IEnumerable<EID> EdgeIds
		{
			get
			{
				return this.edges.Keys;
			}
		}

		protected override void AddVertexEdges( VID inVertexId )
		{
			this.vertexEdges.Add( inVertexId, new List<EID>() );
		}

		protected override void AddEdgeToVertices( EID inEdgeId, VID inStartVertexId, VID inEndVertexId )
		{
			this.vertexEdges[ inStartVertexId ].Add( inEdgeId );
			if( !this.VertexComparer.Equals( inStartVertexId, inEndVertexId ) )
			{
				this.vertexEdges[ inEndVertexId ].Add( inEdgeId );
			}
		}

		internal V GetVertexValue( VID inVertexId )
		{
			return this.vertexValues[ inVertexId ];
		}

		internal E GetEdgeValue( EID inEdgeId )
		{
			return this.edges[ inEdgeId ].Value;
		}

		/// <summary>
		/// The number of edges at the vertex.
		/// </summary>
		public int GetVertexDegree( VID inVertexId )
		{
			return this.vertexEdges[ inVertexId ].Count;
		}

		/// <summary>
		/// The vertex at the other end of each edge of the vertex.
		/// </summary>
		public IEnumerable<VID> GetAdjacentVertices( VID inVertexId )
		{
			foreach( EID edgeId in this.vertexEdges[ inVertexId ] )
			{
				yield return this.GetOtherVertex( edgeId, inVertexId );
			}
		}

		public void GetEdgeVertices( EID inEdgeId, out VID outStartVertexId, out VID outEndVertexId )
		{
			EdgeEntry edge = this.edges[ inEdgeId ];
			outStartVertexId = edge.Start;
			outEndVertexId = edge.End;
		}

		/// <summary>
		/// Searches an edge joining the two vertices (in either direction).
		/// </summary>
		public bool SearchEdge( VID inVertexId1, VID inVertexId2, out EID outEdgeId )
		{
			foreach( EID edgeId in this.vertexEdges[ inVertexId1 ] )
			{
				if( this.VertexComparer.Equals( this.GetOtherVertex( edgeId, inVertexId1 ), inVertexId2 ) )
				{
					outEdgeId = edgeId;
					return true;
				}
			}
			outEdgeId = default( EID );
			return false;
		}

		/// <summary>
		/// Dijkstra search: gives the length of the shortest path from the start vertex to every other vertex it reaches,
		/// with the (non-negative) edge lengths given by inEdgeWeights. The start vertex is not listed.
		/// </summary>
		public void SearchMinimumPaths( VID inStartVertexId, Func<EID, E, double> inEdgeWeights, Dictionary<VID, double> outMinimumDistances )
		{
			outMinimumDistances.Clear();
			Dictionary<VID, SearchVertexState> states = new Dictionary<VID, SearchVertexState>( this.VertexComparer );
			Dictionary<VID, double> tentativeDistances = new Dictionary<VID, double>( this.VertexComparer );
			SortedSet<Tuple<double, long, VID>> frontier = new SortedSet<Tuple<double, long, VID>>( Comparer<Tuple<double, long, VID>>.Create( ( a, b ) =>
				a.Item1 != b.Item1 ? a.Item1.CompareTo( b.Item1 ) : a.Item2.CompareTo( b.Item2 ) ) );
			long serial = 0;

			states[ inStartVertexId ] = SearchVertexState.InitialVertex;
			frontier.Add( Tuple.Create( 0.0, serial++, inStartVertexId ) );
			while( frontier.Count > 0 )
			{
				Tuple<double, long, VID> nearest = frontier.Min;
				frontier.Remove( nearest );
				VID vertexId = nearest.Item3;
				if( states[ vertexId ] == SearchVertexState.VisitedVertex )
				{
					continue;
				}
				if( states[ vertexId ] != SearchVertexState.InitialVertex )
				{
					states[ vertexId ] = SearchVertexState.VisitedVertex;
					outMinimumDistances[ vertexId ] = nearest.Item1;
				}
				foreach( EID edgeId in this.vertexEdges[ vertexId ] )
				{
					VID otherId = this.GetOtherVertex( edgeId, vertexId );
					double distance = nearest.Item1 + inEdgeWeights( edgeId, this.edges[ edgeId ].Value );
					if( !states.TryGetValue( otherId, out SearchVertexState state ) || ( state == SearchVertexState.UnvisitedVertex && distance < tentativeDistances[ otherId ] ) )
					{
						states[ otherId ] = SearchVertexState.UnvisitedVertex;
						tentativeDistances[ otherId ] = distance;
						frontier.Add( Tuple.Create( distance, serial++, otherId ) );
					}
				}
				if( states[ vertexId ] == SearchVertexState.InitialVertex )
				{
					states[ vertexId ] = SearchVertexState.VisitedVertex;
				}
			}
		}

		/// <summary>
		/// The end of the edge that is not the given vertex.
		/// </summary>
		private VID GetOtherVertex( EID inEdgeId, VID inVertexId )
		{
			EdgeEntry edge = this.edges[ inEdgeId ];
			return this.VertexComparer.Equals( edge.Start, inVertexId ) ? edge.End : edge.Start;
		}
	}
}
