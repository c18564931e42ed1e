/*
 * Reads a stream of numbers and feeds four computations in a fixed order: a dense n×n linear
 * system, a BFGS minimization of Rosenbrock's function, PageRank on a directed graph and a forward
 * complex FFT of a real signal. All numbers go into one queue and each stage dequeues just what it
 * needs, so the input must list them in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ZalsaNia.Kernel.MX;
using ZalsaNia.Kernel.MX.Algebra;
using ZalsaNia.Kernel.MX.Graphs;
using ZalsaNia.Kernel.MX.Solvers;
using ZalsaNia.Kernel.MX.Transforms;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Examples.MX
{
	/// <summary>
	/// Reads numbers (from the file given as argument, or the numbers given as arguments, or input.txt), then solves
	/// a linear system, minimizes Rosenbrock's function, ranks the vertices of a graph and transforms a signal.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] inArguments)
		{
			// With one argument naming an existing file, that file is read; any other arguments
			// are joined and parsed themselves; with none, input.txt beside the executable is
			// read.
			string text = inArguments.Length == 1 && File.Exists(inArguments[0]) ? File.ReadAllText(inArguments[0])
				: inArguments.Length > 0 ? string.Join(" ", inArguments)
				: File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "input.txt"));
			// Text after '#' on a line is dropped; tokens parse with the invariant culture, so
			// decimals use a dot; a bad token throws FormatException, and too few numbers make a
			// later Dequeue throw.
			Queue<double> numbers = new Queue<double>(text.Split('\n')
				.SelectMany(line => line.Split('#')[0].Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
				.Select(token => double.Parse(token, CultureInfo.InvariantCulture)));
			Version version = new Version(7, 18, 43, 0);

			// The library's caller starts the session: it picks the BLAS (OpenBLAS) or the managed calculators.
			Session.Start();

			// A x = b.
			int n = (int)numbers.Dequeue();
			Matrix a = new Matrix(n, n);
			Vector b = new Vector(n);
			// Each row gives n coefficients, then its b value: for n = 2 the input "2 1 1 3 1 -1
			// 1" means x + y = 3 and x - y = 1, so x = 2, 1.
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					a[i, j] = numbers.Dequeue();
				}
				b[i] = numbers.Dequeue();
			}
			new LinearSystemSolver(version, n).Solve(a, b);
			// b is printed as the solution, so the result is read back from b after Solve.
			Console.WriteLine("Linear system: x = " + Format(b));

			// The minimum of Rosenbrock's function, with its gradient.
			double[] start = { numbers.Dequeue(), numbers.Dequeue() };
			double[] minimum = new double[2];
			BFGSMinimizer minimizer = new BFGSMinimizer(2,
				x => (1 - x[0]) * (1 - x[0]) + 100 * (x[1] - x[0] * x[0]) * (x[1] - x[0] * x[0]),
				(x, g) =>
				{
					// Partial derivatives of the function above; both are zero at the minimum (1,
					// 1).
					g[0] = -2 * (1 - x[0]) - 400 * x[0] * (x[1] - x[0] * x[0]);
					g[1] = 200 * (x[1] - x[0] * x[0]);
				});
			bool found = minimizer.SearchMinimum(start, minimum);
			Console.WriteLine("Minimum of Rosenbrock's function" + (found ? "" : " (not reached)") + ": (" + Format(minimum) + ")");

			// PageRank of a directed graph.
			int vertexCount = (int)numbers.Dequeue();
			int edgeCount = (int)numbers.Dequeue();
			DirectedGraph<int, int, int, int> graph = new DirectedGraph<int, int, int, int>();
			for (int v = 0; v < vertexCount; v++)
			{
				graph.AddVertex(v);
			}
			for (int e = 0; e < edgeCount; e++)
			{
				// C# evaluates arguments left to right, so the first value dequeued is the second
				// argument.
				graph.AddEdge(e, (int)numbers.Dequeue(), (int)numbers.Dequeue());
			}
			Dictionary<int, double> rankings = new Dictionary<int, double>();
			new PageRankSolver(version).ComputePageRank(graph, rankings);
			Console.WriteLine("PageRank: " + string.Join(", ", rankings.OrderBy(p => p.Key).Select(p => p.Key + ": " + Format(p.Value))));

			// The spectrum of the signal.
			int length = (int)numbers.Dequeue();
			List<float> signal = new List<float>();
			for (int k = 0; k < length; k++)
			{
				// Each real sample is followed by a zero imaginary part, so the list holds
				// 2*length floats.
				signal.Add((float)numbers.Dequeue());
				signal.Add(0.0f);
			}
			List<float> spectrum = new List<float>();
			using (FastFourierTransform fft = new FastFourierTransform(version))
			{
				fft.PrepareComplex1D(length, FastFourierTransform.Direction.Forward);
				fft.Compute(signal, spectrum);
			}
			// The output is read as the same (real, imaginary) pairs, with the sign written apart:
			// (3, -1) prints "3 - 1i".
			Console.WriteLine("FFT: " + string.Join(", ", Enumerable.Range(0, length).Select(k => Format(spectrum[2 * k]) + (spectrum[2 * k + 1] < 0 ? " - " : " + ") + Format(Math.Abs(spectrum[2 * k + 1])) + "i")));

			Session.End();
			return 0;
		}

		private static string Format(double inValue)
		{
			// Rounds to four decimals and drops trailing zeros: 1.23456 gives "1.2346", 2.5 gives
			// "2.5".
			return Math.Round(inValue, 4).ToString("0.####", CultureInfo.InvariantCulture);
		}

		private static string Format(IEnumerable<double> inValues)
		{
			return string.Join(", ", inValues.Select(Format));
		}
	}
}
