using System;
using System.Collections.Generic;
using Xunit;
using ZalsaNia.Kernel.MX;
using ZalsaNia.Kernel.MX.Algebra;
using ZalsaNia.Kernel.MX.ComplexAlgebra;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Tests
{
	/// <summary>
	/// Dense and sparse algebra, after Session.Start as a host calls it (OpenBLAS/LAPACKE through the MKL stand-in).
	/// </summary>
	public class AlgebraTests
	{
		private static readonly Version Lapack = new Version(7, 18, 43, 0);

		public AlgebraTests()
		{
			Session.Start();
		}

		/// <summary>
		/// Values are read row-major, and the row count is inValues.Length / inColumnCount. For
		/// example, with 3 columns, value k = 4 goes to [4 / 3, 4 % 3] = [1, 1].
		/// </summary>
		internal static Matrix NewMatrix(int inColumnCount, params double[] inValues)
		{
			Matrix matrix = new Matrix(inValues.Length / inColumnCount, inColumnCount);
			for (int k = 0; k < inValues.Length; k++)
			{
				matrix[k / inColumnCount, k % inColumnCount] = inValues[k];
			}
			return matrix;
		}

		internal static Vector NewVector(params double[] inValues)
		{
			Vector vector = new Vector(inValues.Length);
			for (int k = 0; k < inValues.Length; k++)
			{
				vector[k] = inValues[k];
			}
			return vector;
		}

		[Fact]
		public void SolvesAThreeByThreeSystemWithAndWithoutLapack()
		{
			// 2x + y - z = 8, -3x - y + 2z = -11, -2x + y + 2z = -3: x = (2, 3, -1).
			foreach (Version version in new[] { Lapack, new Version(7, 0, 0, 0) })
			{
				Vector bx = NewVector(8, -11, -3);
				// Solve writes the solution into bx, which held the right-hand side, so the
				// assertion reads bx.
				new LinearSystemSolver(version, 3).Solve(NewMatrix(3, 2, 1, -1, -3, -1, 2, -2, 1, 2), bx);

				Assert.Equal(new[] { 2.0, 3.0, -1.0 }, new[] { bx[0], bx[1], bx[2] }, new Tolerance(1e-12));
			}
		}

		[Fact]
		public void SingularMatrixIsRejectedWithAndWithoutLapack()
		{
			foreach (Version version in new[] { Lapack, new Version(7, 0, 0, 0) })
			{
				LinearSystemSolver solver = new LinearSystemSolver(version, 3);

				// Row 2 is twice row 1, so the matrix is singular and must be rejected with that
				// message. The second matrix has 3 rows and 2 columns, and a non-square matrix
				// must throw ArgumentException.
				Assert.Equal("The matrix is not invertible.", Assert.Throws<Exception>(() => solver.Solve(NewMatrix(3, 1, 2, 3, 2, 4, 6, 1, 0, 1), NewVector(1, 2, 3))).Message);
				Assert.Throws<ArgumentException>(() => solver.Solve(NewMatrix(2, 1, 2, 3, 4, 5, 6), NewVector(1, 2, 3)));
			}
		}

		[Fact]
		public void LUDecompositionGivesDeterminantAndInverse()
		{
			// det [[2, 1, -1], [-3, -1, 2], [-2, 1, 2]] = -1.
			Matrix a = NewMatrix(3, 2, 1, -1, -3, -1, 2, -2, 1, 2);
			LUDecompositionFinder finder = new LUDecompositionFinder(Lapack);
			finder.Decompose(a);
			Matrix inverse = new Matrix(3, 3);
			Matrix identity = new Matrix(3, 3);

			// The determinant comes from the LU factors and the permutation sign, compared to 12
			// decimal places.
			Assert.Equal(-1.0, LUDecompositionFinder.ComputeDeterminant(finder.GetLUDecomposition(), finder.GetPermutationSign()), 12);
			Assert.True(finder.ComputeInverse(inverse));
			// Multiplying a by its computed inverse must give the identity within 1e-12.
			identity.SetProduct(a, inverse);
			Assert.Equal(new[] { 1.0, 0, 0, 0, 1, 0, 0, 0, 1 }, new[] { identity[0, 0], identity[0, 1], identity[0, 2], identity[1, 0], identity[1, 1], identity[1, 2], identity[2, 0], identity[2, 1], identity[2, 2] }, new Tolerance(1e-12));
		}

		[Fact]
		public void CholeskySolvesAPositiveDefiniteSystemOnly()
		{
			// 4x + 2y = 8, 2x + 3y = 7: x = (1.25, 1.5).
			Vector x = new Vector(2);
			CholeskySolver solver = new CholeskySolver(Lapack);

			// [[4, 2], [2, 3]] is symmetric with positive pivots (4, then 3 - 2*2/4 = 2), so it is
			// positive definite. Check: 4*1.25 + 2*1.5 = 8 and 2*1.25 + 3*1.5 = 7.
			Assert.True(solver.TrySolve(NewMatrix(2, 4, 2, 2, 3), NewVector(8, 7), x));
			Assert.Equal(new[] { 1.25, 1.5 }, new[] { x[0], x[1] }, new Tolerance(1e-12));
			// [[1, 2], [2, 1]] has eigenvalues 3 and -1, so it is not positive definite and
			// TrySolve must return false.
			Assert.False(solver.TrySolve(NewMatrix(2, 1, 2, 2, 1), NewVector(8, 7), x));
		}

		[Fact]
		public void TridiagonalSystemsWithAndWithoutPivoting()
		{
			// Rows (sub, diagonal, super), x = (1, 2, 3, 4): tridiag(1, 4, 1) is diagonally dominant (LU without
			// pivoting), tridiag(2, 1, 2) is not (LAPACK's pivoting dgttrf); the managed path solves the first.
			Vector dominant = NewVector(6, 12, 18, 19);
			// Each row is (sub, diagonal, super), with the first sub and last super set to 0.
			// Check: 4*1 + 1*2 = 6 and 3*1 + 4*4 = 19 for the first system; 1*1 + 2*2 = 5 and 2*3
			// + 1*4 = 10 for the second.
			new TridiagonalLinearSystemSolver(Lapack, 4).Solve(NewMatrix(3, 0, 4, 1, 1, 4, 1, 1, 4, 1, 1, 4, 0), dominant);
			Vector pivoted = NewVector(5, 10, 15, 10);
			new TridiagonalLinearSystemSolver(Lapack, 4).Solve(NewMatrix(3, 0, 1, 2, 2, 1, 2, 2, 1, 2, 2, 1, 0), pivoted);
			Vector managed = NewVector(6, 12, 18, 19);
			new TridiagonalLinearSystemSolver(new Version(7, 0, 0, 0), 4).Solve(NewMatrix(3, 0, 4, 1, 1, 4, 1, 1, 4, 1, 1, 4, 0), managed);

			foreach (Vector x in new[] { dominant, pivoted, managed })
			{
				Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, new[] { x[0], x[1], x[2], x[3] }, new Tolerance(1e-12));
			}
		}

		[Fact]
		public void DenseProductsGoThroughTheCalculator()
		{
			Matrix product = new Matrix(2, 2);
			// A 2x3 times 3x2 product: row 1 gives 1*7 + 2*9 + 3*11 = 58. The image of (1, -1) is
			// 58 - 64 = -6 and 139 - 154 = -15.
			product.SetProduct(NewMatrix(3, 1, 2, 3, 4, 5, 6), NewMatrix(2, 7, 8, 9, 10, 11, 12));
			Vector image = new Vector(2);
			image.SetProduct(product, NewVector(1, -1));

			Assert.Equal(new[] { 58.0, 64.0, 139.0, 154.0 }, new[] { product[0, 0], product[0, 1], product[1, 0], product[1, 1] });
			Assert.Equal(-6.0, image[0]);
			Assert.Equal(-15.0, image[1]);
			// For (1, 2, -3) the largest absolute value is 3, not the signed maximum 2.
			Assert.Equal(3.0, NewVector(1, 2, -3).FindMaxValueAbs());
		}

		[Fact]
		public void EigenValuesOfASymmetricMatrix()
		{
			Vector values = new Vector(2);
			// [[2, 1], [1, 2]] has eigenvalues 1 and 3. Their order is not assumed, so they are
			// compared as min and max.
			new EigenValuesFinder(Lapack, 2).Find(NewMatrix(2, 2, 1, 1, 2), values, new Matrix(2, 2));

			Assert.Equal(new[] { 1.0, 3.0 }, new[] { Math.Min(values[0], values[1]), Math.Max(values[0], values[1]) }, new Tolerance(1e-9));
		}

		[Fact]
		public void SingularValuesAndPseudoInverse()
		{
			// The rows (3, 0), (0, 4), (0, 0) have orthogonal columns of lengths 3 and 4, so these
			// are the singular values.
			Matrix a = NewMatrix(2, 3, 0, 0, 4, 0, 0);
			Matrix u = new Matrix(3, 2);
			Vector s = new Vector(2);
			new SingleValueDecompositionFinder(Lapack).Find(a, u, s, new Matrix(2, 2));
			Matrix inverse = new Matrix(2, 3);
			// The matrix [[1, 1], [1, -1], [0, 1]] has full column rank, so its 2x3 pseudo-inverse
			// times it must give the 2x2 identity.
			new PseudoInverseFinder(Lapack, 3, 3).Find(NewMatrix(2, 1, 1, 1, -1, 0, 1), inverse);
			Matrix identity = new Matrix(2, 2);
			identity.SetProduct(inverse, NewMatrix(2, 1, 1, 1, -1, 0, 1));

			Assert.Equal(new[] { 3.0, 4.0 }, new[] { Math.Min(s[0], s[1]), Math.Max(s[0], s[1]) }, new Tolerance(1e-9));
			Assert.Equal(new[] { 1.0, 0.0, 0.0, 1.0 }, new[] { identity[0, 0], identity[0, 1], identity[1, 0], identity[1, 1] }, new Tolerance(1e-9));
		}

		[Fact]
		public void BasisOfDependentVectors()
		{
			// The third vector is twice the first, so the vectors span a plane. The finder must
			// leave two vectors that are unit length and orthogonal to each other, as the products
			// show.
			VectorList vectors = new VectorList { NewVector(1, 1, 0), NewVector(3, 0, 0), NewVector(2, 2, 0) };
			new BasisFinder(Lapack).Find(vectors);

			Assert.Equal(2, vectors.Count);
			Assert.Equal(1.0, vectors[0] * vectors[0], 12);
			Assert.Equal(1.0, vectors[1] * vectors[1], 12);
			Assert.Equal(0.0, vectors[0] * vectors[1], 12);
		}

		[Fact]
		public void PolynomialDerivativeAndCommonFactor()
		{
			// (x - 1)(x - 2) = x^2 - 3x + 2 and (x - 1)(x + 3) = x^2 + 2x - 3 share x - 1.
			Polynomial gcd = Polynomial.GCD(new Polynomial(2, -3, 1), new Polynomial(-3, 2, 1));

			// The common factor x - 1 has degree 1 and vanishes at 1. The derivative of x^2 - 3x +
			// 2 is 2x - 3, which gives 3 at x = 3.
			Assert.Equal(1, gcd.Degree);
			Assert.Equal(0.0, gcd.GetValue(1), 12);
			Assert.Equal(3.0, new Polynomial(2, -3, 1).GetDerivative().GetValue(3), 12);
		}

		[Fact]
		public void PolynomialRoots()
		{
			double[] roots = new double[2];
			// The coefficients (1, 0, 1) read the same in either order, so both orders give x^2 +
			// 1. Its roots are ±i, so the real parts sum to 0 and each imaginary part has
			// magnitude 1.
			int count = RootFinder.Find(new Polynomial(2, -3, 1), 12, roots);
			PolynomialRootsSearcher.SearchQuadraticRoots(1, 0, 1, out System.Numerics.Complex root1, out System.Numerics.Complex root2);

			Assert.Equal(2, count);
			Assert.Equal(new[] { 1.0, 2.0 }, new[] { Math.Min(roots[0], roots[1]), Math.Max(roots[0], roots[1]) }, new Tolerance(1e-9));
			Assert.Equal(0.0, root1.Real + root2.Real, 12);
			Assert.Equal(1.0, Math.Abs(root1.Imaginary), 12);
		}

		[Fact]
		public void SparseProductAndLeastSquares()
		{
			// A = [[1, 0], [1, 1], [0, 2]]: A x for x = (1, 2), then the least squares solution of A x = (1, 3, 4) is (1, 2).
			SparseMatrix a = new SparseMatrix();
			// In CSR form, the row starts {0, 1, 3, 4} split the column indexes {0 | 0, 1 | 1} and
			// values {1 | 1, 1 | 2} into the three rows of A. Since (1, 3, 4) = A (1, 2) exactly,
			// the least squares answer is (1, 2).
			a.FillCSR(2, 3, SparseType.General, SparseFillMode.Full, SparseDiagonalMode.NonUnit,
				new[] { 0, 1, 0, 1 }, new[] { 0, 1, 3, 4 }, new[] { 1.0, 1.0, 1.0, 2.0 });
			Vector image = new Vector(3);
			image.SetProduct(a, NewVector(1, 2));
			Vector x = new Vector(3);
			LinearSystemSolver.SolveSparse(a, NewVector(1, 3, 4), x);

			Assert.Equal(new[] { 1.0, 3.0, 4.0 }, new[] { image[0], image[1], image[2] });
			Assert.Equal(new[] { 1.0, 2.0 }, new[] { x[0], x[1] }, new Tolerance(1e-12));
			// A 3-vector cannot multiply a matrix with 2 columns, so this must throw with that
			// message.
			Assert.Equal("Incompatible dimensions.", Assert.Throws<Exception>(() => image.SetProduct(a, NewVector(1, 2, 3))).Message);
		}
	}

	/// <summary>
	/// Compares doubles within a tolerance.
	/// </summary>
	internal sealed class Tolerance : IEqualityComparer<double>
	{
		private readonly double tolerance;

		public Tolerance(double inTolerance)
		{
			this.tolerance = inTolerance;
		}

		/// <summary>
		/// The difference is absolute, so the bound does not scale with the size of the values.
		/// </summary>
		public bool Equals(double inX, double inY)
		{
			return Math.Abs(inX - inY) <= this.tolerance;
		}

		public int GetHashCode(double inX)
		{
			// A constant hash means any two values that Equals accepts also share a hash code.
			return 0;
		}
	}
}
