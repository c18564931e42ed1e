/*
 * Measures the weighted diameter of an undirected graph, the largest shortest-path distance
 * between any two vertices. ComputeDiameter runs a shortest-path search from every vertex and
 * keeps the largest distance seen. The two approximate methods reuse the private DoubleSweep: one
 * sweeps from sampled vertices of the graph itself, the other from spanning trees rooted at the
 * highest-degree vertices. Both return 0 for a graph with no edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Linq;
using ZalsaNia.Kernel.SX.Numerics;
using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Graphs
{
	public sealed class DiameterCalculator
	{
		private readonly ZalsaNia.Kernel.SX.Version version;

		public DiameterCalculator( ZalsaNia.Kernel.SX.Version inVersion )
		{
			this.version = inVersion;
		}

		public ZalsaNia.Kernel.SX.Version Version
		{
			get
			{
				return this.version;
			}
		}

		public double ComputeDiameter<VID, V, EID, E>( UndirectedGraph<VID, V, EID, E> inGraph, Func<EID, E, double> inEdgeWeights )
			where VID : IEquatable<VID>
			where EID : IEquatable<EID>
		{
			double computedDiameter = 0.0;

			// Each thread gets its own distances dictionary, reused across the start vertices it
			// handles.
			using( ThreadLocal<Dictionary<VID, double>> threadLocalMinimumDistances = new ThreadLocal<Dictionary<VID, double>>( () =>
			{
				return new Dictionary<VID, double>( inGraph.VertexComparer );
			} ) )
			{
				foreach( VID vertexId in inGraph.VertexIds )
				{
					Dictionary<VID, double> minimumDistances = threadLocalMinimumDistances.Value;
					inGraph.SearchMinimumPaths( vertexId, inEdgeWeights, minimumDistances );
					if( minimumDistances.Count > 0 )
					{
						// The largest distance from this start vertex is its eccentricity; the
						// diameter is the largest of these.
						double maximumFromStart = minimumDistances.Values.Max();
						// A lock-free maximum, so concurrent writers cannot lose a larger value.
						ZalsaNia.Kernel.SX.Threading.Interlocked.Max( ref computedDiameter, maximumFromStart );
					}
				}
			}

			return computedDiameter;
		}

		public double ComputeApproximateDiameterLowerBound<VID, V, EID, E>( UndirectedGraph<VID, V, EID, E> inGraph, Func<EID, E, double> inEdgeWeights, int inIterationCount, IRandomNumberGenerator inRng )
			where VID : IEquatable<VID>
			where EID : IEquatable<EID>
		{
			if( inGraph.EdgeCount == 0 )
			{
				return 0.0;
			}

			System.Collections.Generic.List<int> sampleIndices = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<VID> vertexIds = new System.Collections.Generic.List<VID>( inGraph.VertexCount );
			double computedDiameter = 0.0;

			vertexIds.AddRange( inGraph.VertexIds );

			// Fewer iterations than vertices draws that many distinct indices, e.g. 3 out of 10
			// gives 3 distinct values in [0, 10); otherwise every vertex is used once.
			if( inIterationCount < inGraph.VertexCount )
			{
				RandomListGenerator.GenerateRandomDistinctValues<int>( inIterationCount, inGraph.VertexCount, sampleIndices, inRng );
			}
			else
			{
				for( int vv=0; vv<inGraph.VertexCount; ++vv )
				{
					sampleIndices.Add( vv );
				}
			}

			foreach( int sampleIndex in sampleIndices )
			{
				double diameterLowerBound = this.DoubleSweep<VID, V, EID, E>( inGraph, vertexIds[ sampleIndex ], inEdgeWeights );
				// Every double-sweep result is a real shortest distance, so the largest one is
				// kept.
				if( diameterLowerBound > computedDiameter )
				{
					computedDiameter = diameterLowerBound;
				}
			}

			return computedDiameter;
		}

		public double ComputeApproximateDiameterUpperBound<VID, V, EID, E>( UndirectedGraph<VID, V, EID, E> inGraph, Func<EID, E, double> inEdgeWeights, int inIterationCount )
			where VID : IEquatable<VID>
			where EID : IEquatable<EID>
		{
			if( inGraph.EdgeCount == 0 )
			{
				return 0.0;
			}

			int vertexCount = inGraph.VertexCount;
			ZalsaNia.Kernel.SX.Collections.Generic.List<VID> vertexIds = new ZalsaNia.Kernel.SX.Collections.Generic.List<VID>( vertexCount );
			GraphSpanningSolver spanningSolver = new GraphSpanningSolver( this.version );
			// Starts at double.MaxValue so the first tree result replaces it.
			double computedDiameter = double.MaxValue;

			vertexIds.AddRange( inGraph.VertexIds );

			if( inIterationCount < inGraph.VertexCount )
			{
				ZalsaNia.Kernel.SX.Collections.Generic.List<int> degrees = new ZalsaNia.Kernel.SX.Collections.Generic.List<int>( vertexCount );
				foreach( VID vertexId in inGraph.VertexIds )
				{
					// Degrees are negated so an ascending sort puts the highest degrees first,
					// e.g. degrees 1, 4, 2 become keys -1, -4, -2 and order the vertices 4, 2, 1.
					degrees.Add( -inGraph.GetVertexDegree( vertexId ) );
				}
				vertexIds.Sort( degrees );
				// Truncating the count keeps only the first inIterationCount vertices, the
				// highest-degree ones.
				vertexIds.Count = inIterationCount;
			}

			foreach( VID vertexId in vertexIds )
			{
				UndirectedGraph<VID, V, EID, E> spanningTree = spanningSolver.FindSpanningTree<VID, V, EID, E>( inGraph, vertexId );
				// The sweep runs on the spanning tree, not on the original graph.
				double diameterUpperBound = this.DoubleSweep<VID, V, EID, E>( spanningTree, vertexId, inEdgeWeights );

				// The smallest tree result across the tried roots is kept.
				if( diameterUpperBound < computedDiameter )
				{
					computedDiameter = diameterUpperBound;
				}
			}

			return computedDiameter;
		}

		private double DoubleSweep<VID, V, EID, E>( UndirectedGraph<VID, V, EID, E> inGraph, VID inStartVertex, Func<EID, E, double> inEdgeWeights )
			where VID : IEquatable<VID>
			where EID : IEquatable<EID>
		{
			Dictionary<VID, double> minimumDistances = new Dictionary<VID, double>( inGraph.VertexComparer );
			VID furthestVertexId = default( VID );
			// Starting at double.MinValue lets the first reached vertex become the furthest.
			double furthestVertexDistance = double.MinValue;

			inGraph.SearchMinimumPaths( inStartVertex, inEdgeWeights, minimumDistances );

			foreach( KeyValuePair<VID, double> pair in minimumDistances )
			{
				if( pair.Value > furthestVertexDistance )
				{
					furthestVertexDistance = pair.Value;
					furthestVertexId = pair.Key;
				}
			}

			// Searching again from the furthest vertex refills the same dictionary, so the maximum
			// below is that vertex's eccentricity.
			inGraph.SearchMinimumPaths( furthestVertexId, inEdgeWeights, minimumDistances );

			return minimumDistances.Values.Max();
		}
	}
}
