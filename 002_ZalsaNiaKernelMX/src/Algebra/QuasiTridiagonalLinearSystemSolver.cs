using System;
using ZalsaNia.Kernel.SX;
using Math = System.Math;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Algebra
{
/// <summary>
/// This class solves a quasi-tridiagonal linear systems. A <I>quasi-tridiagonal</I> matrix may have non zero values
/// on first row last column.
/// </summary>
public sealed class QuasiTridiagonalLinearSystemSolver
{
	/// <summary>
	/// Solves the tridiagonal part; the corner term is handled by a rank-one correction through q,
	/// vn and denominator.
	/// </summary>
	private TridiagonalLinearSystemSolver triSolver;
	private int rowCount;
	private double vn, denominator;
	private Vector q;

	/// <summary>
	/// Create a QuasiTridiagonalLinearSystemSolver instance.
	/// </summary>
	/// <param name="inVersion">Indicates kernel version.</param>
	/// <param name="inCapacity">The capacity of this instance.</param>
	public QuasiTridiagonalLinearSystemSolver(Version inVersion, int inCapacity)
	{
		this.triSolver = new TridiagonalLinearSystemSolver(inVersion, inCapacity);
	}

	/// <summary>
	/// Version indicates which Tolerent is used for calculations.
	/// </summary>
	public Version Version
	{
		get
		{
			return this.triSolver.Version;
		}
	}

	/// <summary>
	/// This method takes a quasi-tridiagonal matrix A and factorizes it. This method has to be called
	/// before calling SolvePrepared method.
	/// </summary>
	/// <remarks>This method takes an NxN matrix. The first row of the matrix might have non-zero values
	/// on last column.</remarks>
	/// <param name="inA">The quasi-tridiagonal matrix.</param>
	public void PrepareSolver(Matrix inA)
	{
		// Matrix is stored as N rows of 3 bands; column 1 is the diagonal, [0,0] holds the
		// top-right corner and [n-1,2] the bottom-left corner.
		int n = inA.RowCount;
		this.rowCount = n;
		if (inA.ColumnCount != 3)
			throw new ArgumentException("The matrix should have 3 columns.", "inA");
		if (inA.RowCount < 3) // Quasi-Tri maxtrix should have at least 3 dimensions (to have a [0, n-1] value)
			throw new ArgumentException("The matrix should have at least 3 lines.", "inA");

		double mainDiag = inA[0, 0];
		double topRight = inA[n - 1, 2];
		q = new Vector(n);

		// Without corner terms the system is plain tridiagonal; vn and denominator are set so the
		// correction in SolvePrepared only subtracts a multiple of q, which is the zero vector
		// here.
		if (mainDiag == 0 && topRight == 0)
		{
			this.triSolver.PrepareSolver(inA); // Only solve a tri. system.
			vn = 1.0;
			denominator = 1.0;
			return;
		}

		// Solve quasi-tri system.
		Matrix outA = new Matrix(inA);

		// Sign is chosen opposite to the diagonal entry so that subtracting alpha adds magnitude
		// and avoids cancellation on the first diagonal.
		double sign = inA[0, 1] <= 0.0 ? 1.0 : -1.0;

		double alpha = sign * Math.Abs(mainDiag);
		// When mainDiag is zero, vn still takes a nonzero value so the rank-one vector stays
		// defined.
		vn = alpha == 0 ? sign : sign * Math.Sign(mainDiag);
		outA[0, 1] -= alpha; // 1st col, 1st diagonal.
		outA[n - 1, 1] -= topRight * vn; // 2nd col, last diagonal.
		q[0] = alpha;
		q[n - 1] = topRight;
		this.triSolver.PrepareSolver(outA);
		this.triSolver.SolvePrepared(q);
		// Sherman-Morrison denominator 1 + v.q with v = (1, 0, ..., vn); a value near zero makes
		// the corrected system singular.
		denominator = 1 + q[0] + q[n - 1] * vn;
		}

	/// <summary>
	/// This method solves the linear system in place. The matrix A of the linear system must be prepared by
	/// the PrepareSolver method before calling this one.
	/// </summary>
	/// <param name="ioBX">The vector b of the linear system Ax = b. It is also used to store the solution as vector x.</param>
	public void SolvePrepared(Vector ioBX)
	{
		int rowCount = this.rowCount;
		if (ioBX.Count != rowCount)
			throw new ArgumentException("The vector dimension is invalid.", "ioBX");
		this.triSolver.SolvePrepared(ioBX);

		// Rank-one update x = y - (v.y / (1 + v.q)) q, where y is the tridiagonal solution.
		double temp = (ioBX[0] + ioBX[rowCount - 1]*vn) / denominator;
		ioBX.Subtract(temp, q);
	}

	/// <summary>
	/// This method solves the linear system in place. The matrix A of the linear system must be prepared by
	/// the PrepareSolver method before calling this one.
	/// </summary>
	/// <param name="ioBX">The different vectors b of the linear system Ax = b. It is also used to store the matrix of solutions X.</param>
	public void SolvePrepared(Matrix ioBX)
	{
		int rowCount = this.rowCount;
		int colCount = ioBX.ColumnCount;
		if (ioBX.RowCount != rowCount)
			throw new ArgumentException("The solution dimension is invalid.", "ioBX");
		this.triSolver.SolvePrepared(ioBX);

		for (int col = 0; col < colCount; ++col)
		{
			double temp = (ioBX[0, col] + ioBX[rowCount - 1, col] * vn) / denominator;
			ioBX.AddToColumn(col, -temp, q);
		}
	}

	/// <summary>
	/// This method takes a quasi-tridiagonal matrix A and solves one linear system. This method takes an N x N matrix with the
	/// last row being able to have at most two values.
	/// </summary>
	/// <param name="ioA">The quasi-tridiagonal matrix A of the linear system Ax = b.</param>
	/// <param name="ioBX">The vector b of the linear system. It is also used to store the solution vector x.</param>
	public void Solve(Matrix ioA, Vector ioBX)
	{
		this.PrepareSolver(ioA);
		this.SolvePrepared(ioBX);
	}

	/// <summary>
	/// This method takes a quasi-tridiagonal matrix A and solves N linear systems. This method takes an N x N matrix with the
	/// last row being able to have at most two values.
	/// </summary>
	/// <param name="ioA">The quasi-tridiagonal matrix A of the linear system Ax = b.</param>
	/// <param name="ioBX">The N vectors b of the linear systems. It is also used to store the matrix solution X.</param>
	public void Solve(Matrix ioA, Matrix ioBX)
	{
		this.PrepareSolver(ioA);
		this.SolvePrepared(ioBX);
	}

	/// <summary>
	/// This method takes a quasi-tridiagonal matrix A and solves one linear system. This method takes an N x N matrix with the
	/// last row being able to have at most two values.
	/// </summary>
	/// <param name="ioA">The quasi-tridiagonal matrix A of the linear system Ax = b.</param>
	/// <param name="inB">The vector b of the linear system.</param>
	/// <param name="outX">The vector x for the solution of the linear system.</param>
	public void Solve(Matrix ioA, Vector inB, Vector outX)
	{
		this.PrepareSolver(ioA);
		outX.Set(inB, false);
		this.SolvePrepared(outX);
	}

	/// <summary>
	/// This method takes a quasi-tridiagonal matrix A and solves N linear systems. This method takes an N x N matrix with the
	/// last row being able to have at most two values.
	/// </summary>
	/// <param name="ioA">The quasi-tridiagonal matrix A of the linear system Ax = b.</param>
	/// <param name="inB">The N vectors b of the linear systems.</param>
	/// <param name="outX">The matrix outX for the solutions of the linear systems.</param>
	public void Solve(Matrix ioA, Matrix inB, Matrix outX)
	{
		this.PrepareSolver(ioA);
		outX.CopyFrom(inB);
		this.SolvePrepared(outX);
	}
}
}
