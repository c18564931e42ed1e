namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// A source of uniformly distributed random (or quasi-random) numbers.
	/// </summary>
	public interface IRandomNumberGenerator
	{
		/// <summary>
		/// Returns a number in [0, 1).
		/// </summary>
		double NextDouble();

		/// <summary>
		/// Returns an integer in [0, inMaxValue).
		/// </summary>
		int Next(int inMaxValue);
	}
}
