/*
 * Produces one random point per call through three out coordinates.
 */
namespace ZalsaNia.Kernel.MX.Random
{
	public interface IRandom3DPointGenerator
	{
		void NextPoint(out double outX, out double outY, out double outZ);
	}
}
