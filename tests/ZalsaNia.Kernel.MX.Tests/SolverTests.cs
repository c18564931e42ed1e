/*
 * Runs the MX minimizers and solvers on problems whose answers are known in closed form, and
 * checks each result to a few decimals. Most solvers are built with the version in Current. Powell
 * and the one-dimensional methods take their function with a data argument, which the tests set to
 * null.
 */
using Xunit;
using ZalsaNia.Kernel.MX.Algebra;
using ZalsaNia.Kernel.MX.Solvers;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Tests
{
	/// <summary>
	/// Minimizers, root finding and linear programming.
	/// </summary>
	public class SolverTests
	{
		private static readonly Version Current = new Version(7, 18, 43, 0);

		public SolverTests()
		{
			// Runs before every test, since xUnit builds a new instance of the class for each one.
			Session.Start();
		}

		[Fact]
		public void BFGSFindsTheMinimumOfRosenbrocksFunction()
		{
			double[] minimum = new double[2];
			// Rosenbrock's function has its only minimum at (1, 1), at the bottom of a narrow
			// curved valley; the second lambda writes the analytic gradient into g in place.
			BFGSMinimizer minimizer = new BFGSMinimizer(2,
				x => (1 - x[0]) * (1 - x[0]) + 100 * (x[1] - x[0] * x[0]) * (x[1] - x[0] * x[0]),
				(x, g) =>
				{
					// The derivative of (1 - x)² + 100(y - x²)² in x is -2(1 - x) - 400x(y - x²),
					// and in y it is 200(y - x²); both vanish at (1, 1).
					g[0] = -2 * (1 - x[0]) - 400 * x[0] * (x[1] - x[0] * x[0]);
					g[1] = 200 * (x[1] - x[0] * x[0]);
				});

			Assert.True(minimizer.SearchMinimum(new[] { -1.2, 1.0 }, minimum));
			Assert.Equal(1.0, minimum[0], 3);
			Assert.Equal(1.0, minimum[1], 3);
		}

		[Fact]
		public void PowellFindsTheMinimumOfAQuadratic()
		{
			double[] minimum = new double[2];
			PowellMinimizer minimizer = new PowellMinimizer(Current, (x, data) => (x[0] - 1) * (x[0] - 1) + 2 * (x[1] + 2) * (x[1] + 2) + x[0] * x[1]);

			// The gradient (2(x - 1) + y, 4(y + 2) + x) vanishes at (16/7, -18/7).
			Assert.True(minimizer.SearchMinimum(new[] { 0.0, 0.0 }, null, minimum));
			Assert.Equal(16.0 / 7, minimum[0], 4);
			Assert.Equal(-18.0 / 7, minimum[1], 4);
		}

		[Fact]
		public void OneDimensionalMinimizersFindTheMinimumOfAParabola()
		{
			// The parabola has its minimum value 1 at x = 2, inside the search interval [0, 5].
			System.Func<double, object, double> parabola = (x, data) => (x - 2) * (x - 2) + 1;
			new BrentMinimizer(Current, parabola).SearchMinimum(0, 5, null, out double brentX, out double brentF, out _, out _);
			// The golden-section search returns a final interval rather than a point, so its
			// midpoint is compared with 2.
			new GoldenSectionMinimizer(Current, parabola).SearchMinimum(0, 5, null, out double xMin, out double xMax, out _, out _);
			// The first bracket [-10, -9] lies left of the minimum, on the falling side, so
			// Bracket must extend it towards larger x until it encloses x = 2.
			MinimumBracketer bracketer = new MinimumBracketer(Current, parabola) { InitialIntervalStart = -10, InitialIntervalEnd = -9 };

			Assert.Equal(2.0, brentX, 5);
			Assert.Equal(1.0, brentF, 9);
			Assert.Equal(2.0, (xMin + xMax) / 2, 5);
			Assert.True(bracketer.Bracket(null));
			// The interval ends may come out in either order, hence Min and Max.
			Assert.InRange(2.0, System.Math.Min(bracketer.IntervalStart, bracketer.IntervalEnd), System.Math.Max(bracketer.IntervalStart, bracketer.IntervalEnd));
		}

		[Fact]
		public void ITPFindsTheSquareRootOfTwo()
		{
			// x² - 2 is -2 at 0 and 2 at 2, so [0, 2] holds a sign change around the only positive
			// root √2.
			ITPSolver solver = new ITPSolver(Current, (x, data) => x * x - 2, true);

			Assert.True(solver.Solve(0, 2, null, out double xMin, out double xMax, out _, out _));
			Assert.Equal(System.Math.Sqrt(2), (xMin + xMax) / 2, 6);
		}

		[Fact]
		public void LinearProgrammingMaximizesAndReportsInfeasibility()
		{
			// max 3x + 2y with x + y <= 4 and x + 3y <= 6: x = 4, y = 0.
			LinearProgrammingSolver solver = new LinearProgrammingSolver(Current) { ObjectiveFunction = AlgebraTests.NewVector(3, 2) };
			solver.AddConstraint(LinearProgrammingConstraintType.Lower, AlgebraTests.NewVector(1, 1), 4);
			solver.AddConstraint(LinearProgrammingConstraintType.Lower, AlgebraTests.NewVector(1, 3), 6);
			double[] results = new double[2];
			// x >= 5 and x <= 3 cannot both hold, so Solve fails and Result names the
			// contradiction.
			LinearProgrammingSolver infeasible = new LinearProgrammingSolver(Current) { ObjectiveFunction = AlgebraTests.NewVector(1, 1) };
			infeasible.AddConstraint(LinearProgrammingConstraintType.Greater, AlgebraTests.NewVector(1, 0), 5);
			infeasible.AddConstraint(LinearProgrammingConstraintType.Lower, AlgebraTests.NewVector(1, 0), 3);

			Assert.True(solver.Solve(results));
			Assert.Equal(new[] { 4.0, 0.0 }, results, new Tolerance(1e-9));
			Assert.False(infeasible.Solve(new double[2]));
			Assert.Equal(LinearProgrammingSolverResultType.IncompatibleConstraints, infeasible.Result);
		}

		[Fact]
		public void LevenbergMarquardtFitsAnExponential()
		{
			// y = 2 e^(0.5 x) sampled at x = 0..4: the parameters (2, 0.5) are found from (1, 1).
			double[,] x = new double[5, 1];
			double[] y = new double[5];
			for (int i = 0; i < 5; i++)
			{
				x[i, 0] = i;
				y[i] = 2 * System.Math.Exp(0.5 * i);
			}
			double[] parameters = new double[2];
			// The derivative lambda fills g with the partial derivatives of p0·e^(p1·v) in the
			// parameters: e^(p1·v) and p0·v·e^(p1·v). The sizes 1 and 2 match the one column of x
			// and the two parameters.
			LevenbergMarquardtMinimizer minimizer = new LevenbergMarquardtMinimizer(1, 2, null,
				(v, p, data) => p[0] * System.Math.Exp(p[1] * v[0]),
				(v, p, data, g) =>
				{
					g[0] = System.Math.Exp(p[1] * v[0]);
					g[1] = p[0] * v[0] * System.Math.Exp(p[1] * v[0]);
				});

			// The five samples carry no noise, so the fit can reach the generating parameters
			// almost exactly.
			minimizer.SearchMinimum(5, x, y, new[] { 1.0, 1.0 }, parameters);
			Assert.Equal(new[] { 2.0, 0.5 }, parameters, new Tolerance(1e-5));
		}

		[Fact]
		public void MixedIntegerProgrammingBranchesToAnIntegerOptimum()
		{
			// max 5x + 4y with 6x + 4y <= 24, x + 2y <= 6, x and y whole: (4, 0), where the relaxation gives (3, 1.5).
			MixedIntegerLinearProgrammingSolver solver = new MixedIntegerLinearProgrammingSolver(Current);
			// The arguments 5 and 4 are the objective coefficients of x and y, as the expected
			// objective 20 at (4, 0) confirms.
			solver.AddIntegerVar(5);
			solver.AddIntegerVar(4);
			solver.AddConstraint(LinearProgrammingConstraintType.Lower, AlgebraTests.NewVector(6, 4), 24);
			solver.AddConstraint(LinearProgrammingConstraintType.Lower, AlgebraTests.NewVector(1, 2), 6);
			solver.Maximize();

			Assert.True(solver.Solve(out double[] results, out _));
			Assert.Equal(new[] { 4.0, 0.0 }, new[] { results[0], results[1] }, new Tolerance(1e-9));
			// At (4, 0) the objective is 5·4 + 4·0 = 20, while the nearby whole points (3, 1) and
			// (2, 2) give only 19 and 18.
			Assert.Equal(20.0, solver.Objective, 9);
		}
	}
}
