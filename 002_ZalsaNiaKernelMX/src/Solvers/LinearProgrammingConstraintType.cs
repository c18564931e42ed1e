/*
 * Byte-backed constraint kinds numbered from 1, so a default zero names none of them.
 */
namespace ZalsaNia.Kernel.MX.Solvers
{
	public enum LinearProgrammingConstraintType : byte
	{
		Lower = 1,

		Greater = 2,

		Equal = 3,
	}
}
