/*
 * Byte-backed solver outcomes; Success is 0, so a default value reads as Success.
 */
namespace ZalsaNia.Kernel.MX.Solvers
{
	public enum LinearProgrammingSolverResultType : byte
	{
		Success = 0,
		IncompatibleConstraints = 1,
		NotBoundedObjective = 2,
		ComputationTimeExceeded = 3,
	}
}
