/*
 * Checks the MX graph algorithms on four-vertex graphs with hand-worked answers, each solver built
 * with version 7.18.43. Vertices and edges are ints added in order. Where an algorithm does not
 * fix an order or an exact value, results are sorted, bounded or compared within a tolerance.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalsaNia.Kernel.MX.Graphs;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Tests
{
	/// <summary>
	/// Graph ranking and searches.
	/// </summary>
	public class GraphTests
	{
		private static readonly Version Current = new Version(7, 18, 43, 0);

		public GraphTests()
		{
			Session.Start();
		}

		[Fact]
		public void PageRankOfAFourVertexGraph()
		{
			// 0 -> 1, 0 -> 2, 1 -> 2, 2 -> 0, 3 -> 2; the values come from 1000 power iterations done apart.
			DirectedGraph<int, int, int, int> graph = new DirectedGraph<int, int, int, int>();
			for (int v = 0; v < 4; v++)
			{
				graph.AddVertex(v);
			}
			int[,] edges = { { 0, 1 }, { 0, 2 }, { 1, 2 }, { 2, 0 }, { 3, 2 } };
			for (int e = 0; e < 5; e++)
			{
				graph.AddEdge(e, edges[e, 0], edges[e, 1]);
			}
			Dictionary<int, double> rankings = new Dictionary<int, double>();
			new PageRankSolver(Current).ComputePageRank(graph, rankings);

			// Ranks must sum to 1. Vertex 3 has no incoming edge, and its 0.0375 matches (1 -
			// 0.85) / 4, the share every vertex gets for a damping of 0.85.
			Assert.Equal(1.0, rankings.Values.Sum(), 9);
			Assert.Equal(new[] { 0.3725, 0.1958, 0.3941, 0.0375 }, Enumerable.Range(0, 4).Select(v => rankings[v]), new Tolerance(1e-3));
		}

		[Fact]
		public void TravellingSalesmanToursOfASquare()
		{
			// A unit square 0-1-2-3 with diagonals of 1.5: both heuristics find the tour of length 4.
			UndirectedGraph<int, int, int, int> graph = new UndirectedGraph<int, int, int, int>();
			Dictionary<int, double> weights = new Dictionary<int, double>();
			int[,] edges = { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 0 }, { 0, 2 }, { 1, 3 } };
			for (int v = 0; v < 4; v++)
			{
				graph.AddVertex(v);
			}
			for (int e = 0; e < 6; e++)
			{
				graph.AddEdge(e, edges[e, 0], edges[e, 1]);
				// Edges 0 to 3 are the sides, with weight 1, and edges 4 and 5 are the diagonals,
				// with weight 1.5.
				weights[e] = e < 4 ? 1.0 : 1.5;
			}

			foreach (TravellingSalesmanSolver.Type type in new[] { TravellingSalesmanSolver.Type.NearestNeighbor, TravellingSalesmanSolver.Type.NearestInsertion })
			{
				SX.Collections.Generic.List<int> path = new TravellingSalesmanSolver(Current).Solve(type, graph, weights, 0);
				double length = 0;
				// The sum wraps from the last vertex back to the first, closing the tour. Any tour
				// using diagonals costs 1 + 1.5 + 1 + 1.5 = 5, so a length of 4 proves the square
				// was taken.
				for (int k = 0; k < path.Count; k++)
				{
					graph.SearchEdge(path[k], path[(k + 1) % path.Count], out int edge);
					length += weights[edge];
				}

				Assert.Equal(0, path[0]);
				// Sorting checks that the tour visits each vertex exactly once, whatever the
				// direction.
				Assert.Equal(new[] { 0, 1, 2, 3 }, path.OrderBy(v => v));
				Assert.Equal(4.0, length);
			}
		}

		[Fact]
		public void DiameterOfAWeightedGraph()
		{
			// A path 0-1-2-3 of unit edges plus a chord 0-3 of length 2.5: the diameter is 2.5 (between 0 and 3).
			UndirectedGraph<int, int, int, double> graph = new UndirectedGraph<int, int, int, double>();
			for (int v = 0; v < 4; v++)
			{
				graph.AddVertex(v);
			}
			graph.AddEdge(0, 0, 1, 1.0);
			graph.AddEdge(1, 1, 2, 1.0);
			graph.AddEdge(2, 2, 3, 1.0);
			graph.AddEdge(3, 0, 3, 2.5);
			DiameterCalculator calculator = new DiameterCalculator(Current);
			// The edge value is used directly as the edge length. From 0 to 3 the chord (2.5)
			// beats the path (3), and every other pair is at most 2 apart.
			System.Func<int, double, double> length = (edge, value) => value;

			Assert.Equal(2.5, calculator.ComputeDiameter(graph, length));
			// The approximate lower bound may not exceed the true 2.5, and the upper bound may not
			// fall below it. The upper bound is also capped at 3 here.
			Assert.InRange(calculator.ComputeApproximateDiameterLowerBound(graph, length, 4, new SX.Random.Xoshiro256PlusRandomNumberGenerator(1)), 0.0, 2.5);
			Assert.InRange(calculator.ComputeApproximateDiameterUpperBound(graph, length, 4), 2.5, 3.0);
		}

		[Fact]
		public void BipartiteMaximumMatching()
		{
			// Start 0 takes end 0 or 1, start 1 only end 0, start 2 ends 1 or 2: all three can be matched.
			List<int> matched = new List<int>();
			OrientedEdge[] edges = { new OrientedEdge(0, 0), new OrientedEdge(0, 1), new OrientedEdge(1, 0), new OrientedEdge(2, 1), new OrientedEdge(2, 2) };

			// Start 1 can only take end 0, which forces start 0 to end 1 and start 2 to end 2.
			// matched lists each start's end.
			Assert.Equal(3, new BipartiteGraphMatcher(Current).ComputeMaximumMatching(3, 3, edges, matched));
			Assert.Equal(new[] { 1, 0, 2 }, matched);
		}

		[Fact]
		public void SimRankOfAStar()
		{
			// Leaves of a star share their only neighbour: similarity C = 0.85; the centre and a leaf have none.
			UndirectedGraph<int, int, int, int> graph = new UndirectedGraph<int, int, int, int>();
			for (int v = 0; v < 4; v++)
			{
				graph.AddVertex(v);
			}
			for (int leaf = 1; leaf < 4; leaf++)
			{
				graph.AddEdge(leaf, 0, leaf);
			}
			Dictionary<int, int> indexes = new Dictionary<int, int>();
			// indexes maps each vertex to its row in the score matrix.
			Algebra.Matrix scores = new PageRankSolver(Current).ComputeSimRank(graph, indexes, out int[] vertices);

			Assert.Equal(0.85, scores[indexes[1], indexes[2]], 9);
			// The centre's neighbours are leaves and a leaf's only neighbour is the centre, so
			// their score is checked only to 3 places. The score of a vertex with itself is
			// exactly 1.
			Assert.Equal(0.0, scores[indexes[0], indexes[1]], 3);
			Assert.Equal(1.0, scores[indexes[3], indexes[3]]);
		}
	}
}
