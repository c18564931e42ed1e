/*
 * Computes a maximum matching between start vertices 0..n-1 and end vertices 0..m-1 using the
 * Hopcroft–Karp scheme. The edge list is turned into an adjacency map, and rounds alternate until
 * no augmenting path is left: BFS layers the start vertices by distance from the free ones, then
 * DFS augments along those layers. All working arrays are fields, rebuilt by each
 * ComputeMaximumMatching call, so one instance must not run two matchings at once. The result
 * lists each start vertex's partner or -1.
 */
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Linq;

namespace ZalsaNia.Kernel.MX.Graphs
{
	public sealed class BipartiteGraphMatcher
	{
		private readonly Version version;
		/// <summary>
		/// Start vertex to its end vertices; edge Start values must lie in [0, n) and End values in
		/// [0, m), since they index the pair arrays directly.
		/// </summary>
		private MultiValueDictionary<int, int> uAdjacency;
		/// <summary>
		/// Partner of each start vertex, or nilV when free; the extra last slot belongs to the
		/// sentinel.
		/// </summary>
		private int[] pairU;
		private int[] pairV;
		/// <summary>
		/// BFS layer of each start vertex; slot nilU holds the length of the shortest augmenting
		/// path found, or int.MaxValue if none.
		/// </summary>
		private int[] distance;
		private int nilU;
		private int nilV;

		public BipartiteGraphMatcher( Version inVersion )
		{
			this.version = inVersion;
		}

		public Version Version
		{
			get
			{
				return this.version;
			}
		}

		public int ComputeMaximumMatching( int inStartVertexCount, int inEndVertexCount, IList<OrientedEdge> inEdges, IList<int> outMatchedVertices )
		{
			this.pairU = new int[ inStartVertexCount + 1 ];
			this.pairV = new int[ inEndVertexCount + 1 ];
			this.distance = new int[ inStartVertexCount + 1 ];
			// The sentinels are the counts themselves, e.g. 3 start vertices give nilU = 3, the
			// extra array slot.
			this.nilU = inStartVertexCount;
			this.nilV = inEndVertexCount;
			this.uAdjacency = new MultiValueDictionary<int, int>( inStartVertexCount );

			outMatchedVertices.Clear();

			for( int vu = 0; vu <= inStartVertexCount; vu++ )
			{
				this.pairU[ vu ] = this.nilV;
			}
			for( int vv = 0; vv <= inEndVertexCount; vv++ )
			{
				this.pairV[ vv ] = this.nilU;
			}

			foreach( OrientedEdge edge in inEdges )
			{
				this.uAdjacency.Add( edge.Start, edge.End );
			}

			int matchedCount = 0;

			// Each round augments along a set of shortest augmenting paths; the loop ends once BFS
			// finds no free end vertex reachable.
			while( this.BFS() )
			{
				for( int vu = 0; vu < inStartVertexCount; vu++ )
				{
					if( this.pairU[ vu ] == this.nilV )
					{
						this.DFS( vu );
					}
				}
			}

			for( int vu = 0; vu < inStartVertexCount; vu++ )
			{
				if( this.pairU[ vu ] == this.nilV )
				{
					outMatchedVertices.Add( -1 );
				}
				else
				{
					outMatchedVertices.Add( this.pairU[ vu ] );
					matchedCount++;
				}
			}

			return matchedCount;
		}

		private bool BFS()
		{
			Queue<int> queue = new Queue<int>();

			for( int vu = 0; vu < this.nilU; vu++ )
			{
				if( this.pairU[ vu ] == this.nilV )
				{
					this.distance[ vu ] = 0;
					queue.Enqueue( vu );
				}
				else
				{
					this.distance[ vu ] = int.MaxValue;
				}
			}

			this.distance[ this.nilU ] = int.MaxValue;

			while( queue.Count > 0 )
			{
				int vu = queue.Dequeue();

				// Vertices at or past the layer where a free end vertex was reached are not
				// expanded, which keeps paths shortest.
				if( this.distance[ vu ] < this.distance[ this.nilU ] )
				{
					foreach( int vv in this.uAdjacency.GetValues( vu ) )
					{
						// A free end vertex maps to nilU, so reaching one sets distance[nilU] and
						// marks that an augmenting path exists.
						int vu2 = this.pairV[ vv ];

						if( this.distance[ vu2 ] == int.MaxValue )
						{
							this.distance[ vu2 ] = this.distance[ vu ] + 1;
							queue.Enqueue( vu2 );
						}
					}
				}
			}

			return this.distance[ this.nilU ] != int.MaxValue;
		}

		private bool DFS( int inU )
		{
			if( inU != this.nilU )
			{
				foreach( int v in this.uAdjacency.GetValues( inU ) )
				{
					int u = this.pairV[ v ];

					// Only edges into the next BFS layer are followed, so each augmentation uses a
					// shortest path.
					if( this.distance[ u ] == this.distance[ inU ] + 1 )
					{
						if( this.DFS( u ) )
						{
							// The matching is flipped along the path as the recursion unwinds.
							this.pairV[ v ] = inU;
							this.pairU[ inU ] = v;
							return true;
						}
					}
				}

				// A dead-end vertex is dropped for the rest of this round, so later DFS calls skip
				// it.
				this.distance[ inU ] = int.MaxValue;

				return false;
			}

			// Reaching nilU means the path ended at a free end vertex.
			return true;
		}
	}
}
