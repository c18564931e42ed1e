/*
 * Sparse matrix structure kinds with explicit values from 0 to 3.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	public enum SparseType
	{
		General = 0,

		Symmetric = 1,

		Triangular = 2,

		Diagonal = 3,
	}
}
