/*
 * Chooses whether the whole sparse matrix or only one triangle is stored.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	public enum SparseFillMode
	{
		Full,

		Upper,

		Lower,
	}
}
