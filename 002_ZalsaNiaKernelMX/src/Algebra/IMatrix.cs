/*
 * A read-only matrix contract: sizes, element reads, strided row and column copies, norms,
 * largest-value and largest-column searches, and matrix-vector products. SubMatrix implements it
 * over another IMatrix.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	public interface IMatrix
	{
		int RowCount
		{
			get;
		}

		int ColumnCount
		{
			get;
		}

		double this[int inI, int inJ]
		{
			get;
		}

		void CopyRowTo(int inI, int inOutOffset, int inOutStride, double[] outValues);

		void CopyColumnTo(int inJ, int inOutOffset, int inOutStride, double[] outValues);

		double GetSqrNorm();

		double GetInfinityNorm();

		double FindMaxValueAbs();

		double FindMaxValueAbs(out int outI, out int outJ);

		double FindMaxColumnSqrNorm(out int outJ);

		void ComputeVectorProduct(Vector inVector, bool inTranspose, Vector outProductVector);
	}
}
