/*
 * Marks the diagonal of a sparse matrix as non-unit or unit.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	public enum SparseDiagonalMode
	{
		NonUnit,

		Unit,
	}
}
