/*
 * A mutable struct of four integer counts, one for each kind of sparse operation expected.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	public struct SparseOperationHint
	{
		public int MatrixVectorMultiplicationCount;

		public int MatrixVectorMultiplicationAndDotCount;

		public int MatrixMatrixMultiplicationCount;

		public int MatrixTriangularSolveCount;
	}
}
