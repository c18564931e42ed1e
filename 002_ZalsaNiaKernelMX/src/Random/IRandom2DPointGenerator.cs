/*
 * Produces one random point per call through two out coordinates.
 */
namespace ZalsaNia.Kernel.MX.Random
{
	public interface IRandom2DPointGenerator
	{
		void NextPoint(out double outX, out double outY);
	}
}
