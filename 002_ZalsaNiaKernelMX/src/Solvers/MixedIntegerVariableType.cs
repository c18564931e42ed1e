/*
 * Byte-backed variable kinds numbered from 1, so a default zero names none of them.
 */
namespace ZalsaNia.Kernel.MX.Solvers
{
	public enum MixedIntegerVariableType : byte
	{
		Continuous = 1,

		Integer = 2,

		Binary = 3,
	}
}
