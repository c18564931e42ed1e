using System;
using ZalsaNia.Kernel.SX;
using Math = System.Math;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Algebra
{
/// <summary>
/// This class finds the single value decomposition of a matrix A, computing the ortogonal matrices U and V, and the
/// singular values contained in vector S.
/// </summary>
/// <remarks>The method implemented uses a method described by Forsythe et all: "Computer Methods for Mathematical Computations",
/// Prentice-Hall, 1976. ISBN 0-13-165332-6.</remarks>
public sealed class SingleValueDecompositionFinder
{
	private readonly Version version;
	/// <summary>
	/// Overwritten to 1e-12 by the constructor.
	/// </summary>
	private double precision = 1.0e-8;

	/// <summary>
	/// Create a SingleValueDecomposition instance.
	/// </summary>
	/// <param name="inVersion">Indicates kernel version.</param>
	public SingleValueDecompositionFinder(Version inVersion)
	{
		this.version = inVersion;
		precision = 1e-12;
	}

	/// <summary>
	/// Version indicates which Tolerent is used for calculations.
	/// </summary>
	public Version Version
	{
		get
		{
			return this.version;
		}
	}

	/// <summary>
	/// This method decomposes matrix A in matrix's U, S and V.
	/// </summary>
	/// <param name="inA">The entry matrix A.</param>
	/// <param name="outU">The resulting matrix U. Must have same dimensions as A.</param>
	/// <param name="outS">The resulting singular values S. Must have as many rows as inA has.</param>
	/// <param name="outV">The resulting matrix V. Must be square, with M equal to number columns of inA.</param>
	public void Find(IMatrix inA, Matrix outU, Vector outS, Matrix outV)
	{
		// Not implemented yet.
		if (inA.RowCount < inA.ColumnCount)
			throw new NotImplementedException("SVD of MxN matrix, M<N, is not implemented.");

		// Check matrix sizes
		if (inA.RowCount != outU.RowCount || inA.ColumnCount != outU.ColumnCount)
			throw new ArgumentException("Dimensions of matrix U must match dimensions of matrix A.");
		if (outV.RowCount != inA.ColumnCount)
			throw new ArgumentException("Dimension of matrix V must match the number of columns of matrix A.");
		if (outV.RowCount != outV.ColumnCount)
			throw new ArgumentException("The matrix V must be square.");
		if (outS.Count != inA.ColumnCount)
			throw new ArgumentException("Dimension of vector S must match the number of columns of matrix A.");

		int ROW_COUNT = inA.RowCount;
		int COL_COUNT = inA.ColumnCount;

		// Some constants
		int notFinishedCount = 1;
		int iterationCount = 0;
		int iterationMax = 5 * COL_COUNT;
		// Relative orthogonality threshold; for 100 rows it is 10*100*1e-12 = 1e-9.
		double tolerance = 10 * ROW_COUNT * this.precision;

		// At least 12 sweeps, even for small matrices.
		iterationMax = Math.Max(iterationMax, 12);

		// Step 1 initialization: V = I, and S = eps * ||U||
		for (int i = 0; i < COL_COUNT; ++i)
			for (int j = 0; j < COL_COUNT; ++j)
				outV[i, j] = i == j ? 1.0 : 0.0;

		outU.CopyFrom(inA); // Better but... not up to date

		Vector tempU = new Vector(ROW_COUNT);
		for (int j = 0; j < COL_COUNT; ++j)
		{
			outU.CopyColumnTo(j, tempU);
			double length = tempU.Norm;
			// S first holds a per-column noise floor: columns shorter than this are treated as
			// zero.
			outS[j] = precision * length;
		}

		Vector tempUJ = new Vector(ROW_COUNT);

		// Iteration step.
		while (notFinishedCount > 0 && iterationCount <= iterationMax)
		{
			// Reset to the number of column pairs; each pair found converged decrements it, so
			// zero means a full sweep without rotation.
			notFinishedCount = COL_COUNT * (COL_COUNT - 1) / 2;

			for (int j = 0; j < COL_COUNT - 1; ++j)
				for (int k = j + 1; k < COL_COUNT; ++k)
				{
					// inU[j,k] is equal to 2.U[j].U[k].
					// Length of vectors are saved in inS[j] and inS[k] instead of inS^2 like Forsythe.
					double lenJ = 0.0;
					double lenK = 0.0;
					double inUJK = 0.0;
					double deltaSK = 0.0;

					outU.CopyColumnTo(j, tempUJ);
					outU.CopyColumnTo(k, tempU);

					inUJK = 2 * (tempUJ * tempU);
					lenJ = tempUJ.Norm;
					lenK = tempU.Norm;
					deltaSK = lenJ * lenJ - lenK * lenK;

					double inT = Math.Sqrt(inUJK * inUJK + deltaSK * deltaSK);
					double s_j_jj = outS[j];
					double s_k_kk = outS[k];

					bool isLenJGreaterThanLenK = lenJ >= lenK;
					bool isInUJKNearlyZero = Math.Abs(inUJK) <= tolerance * lenJ * lenK;
					bool isVectorJSmall = lenJ < s_j_jj;
					bool isVectorKSmall = lenK < s_k_kk;

					// A pair counts as done only when columns are already ordered by decreasing
					// length; this keeps singular values sorted in descending order.
					if (isLenJGreaterThanLenK && (isInUJKNearlyZero || isVectorJSmall || isVectorKSmall))
						// Vectors U[j] and U[k] are already orthogonal
						// or S[j] or S[k] can be zero.
						--notFinishedCount;
					else
					{
						double c, s;
						// Swapping rotation (c=0, s=1) exchanges the columns when the later one is
						// longer or both are zero.
						if (inT == 0.0 || !isLenJGreaterThanLenK)
						{
							// Needed only at first iteration when lenJ < lenK
							// Inversed like Forsythe, for ending fast solution
							// when lenJ = 0 or lenK = 0 or lenJ < eps*lenK.
							c = 0.0;
							s = 1.0;
						}
						else
						{
							// One-sided Jacobi rotation angle that makes columns j and k
							// orthogonal; deltaSK >= 0 here so c lies in [sqrt(0.5), 1].
							c = Math.Sqrt((inT + deltaSK) / (2 * inT));
							s = inUJK / (2 * inT * c);
						}

						// U = U x W
						for (int i = 0; i < ROW_COUNT; ++i)
						{
							double temp = outU[i, j];
							double temp2 = outU[i, k];
							outU[i, j] = temp * c + temp2 * s;
							outU[i, k] = -temp * s + temp2 * c;
						}

						// Precaution S = U x S (eq 5.4.3, hence fabs)
						outS[j] = Math.Abs(c) * s_j_jj + Math.Abs(s) * s_k_kk;
						outS[k] = Math.Abs(s) * s_j_jj + Math.Abs(c) * s_k_kk;

						// V = V x W
						for (int i = 0; i < COL_COUNT; ++i)
						{
							double temp = outV[i, j];
							double temp2 = outV[i, k];
							outV[i, j] = temp * c + temp2 * s;
							outV[i, k] = -temp * s + temp2 * c;
						}
					}
				}

			++iterationCount;
		}

		// Last step: S and U normalization.
		double lastNorm = -1.0;
		for (int j = 0; j < COL_COUNT; ++j)
		{
			outU.CopyColumnTo(j, tempU);
			double length = tempU.Norm;

			// Once one column is judged zero, all later ones are zeroed as well, relying on the
			// descending order.
			if (length == 0.0 || lastNorm == 0.0 || (j > 0 && length <= tolerance * lastNorm))
			{
				outS[j] = 0.0;
				for (int i = 0; i < ROW_COUNT; ++i)
					outU[i, j] = 0.0;
				lastNorm = 0.0;
			}
			else
			{
				outS[j] = length;
				for (int i = 0; i < ROW_COUNT; ++i)
					outU[i, j] /= length;

				lastNorm = length;
			}
		}

		// Throw exception if number of iteration performed is greater than iterationMax,
		// meaning that the method did not succeed in providing the desired result.
		if (notFinishedCount > 0)
			throw new Exception("Jacobi iterations did not reach desired tolerance.");
	}

	/// <summary>
	/// This method uses SVS to solve linear system Ax=b.
	/// </summary>
	/// <param name="inU">The U matrix obtained from SVD.</param>
	/// <param name="inS">The vector S of singular values.</param>
	/// <param name="inV">The V matrix obtained from SVD.</param>
	/// <param name="inB">The vector b of the linear system Ax=b.</param>
	/// <param name="outX">The solution vector.</param>
	public static void SolveLinearSystem(Matrix inU, Vector inS, Matrix inV, Vector inB, Vector outX)
	{
		// Check Inputs
		if (inU.RowCount != inB.Count)
			throw new Exception("The size of B must match the number of rows of matrix U.");
		if (inU.ColumnCount != inS.Count)
			throw new Exception("The number of singular values must match the number of column of U.");
		if (inV.RowCount != inV.ColumnCount)
			throw new Exception("The matrix V must be square.");
		if (inS.Count != inV.RowCount)
			throw new Exception("The number of singular values must match the size of V.");
		if (inV.ColumnCount != outX.Count)
			throw new Exception("The size of X must match the size of matrix V.");

		int COL_COUNT = inU.ColumnCount;
		Vector bis = new Vector(COL_COUNT);
		bis.SetProduct(inU, true, inB); // b' = Ut.b

		for (int i = 0; i < COL_COUNT; ++i)
		{
			double sValue = inS[i];
			// Zero singular values are dropped rather than inverted, giving the pseudo-inverse
			// (minimum-norm) solution.
			if (sValue == 0.0)
				bis[i] = 0.0;
			else
				bis[i] /= sValue; // b''[i]=b'[i]/S[i]
		}

		outX.SetProduct(inV, false, bis); // x = V.b''
	}
}
}
