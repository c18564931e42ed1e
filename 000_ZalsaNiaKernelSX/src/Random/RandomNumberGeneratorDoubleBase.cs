namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// Base of the generators that produce doubles in [0, 1); integers are drawn from them.
	/// </summary>
	public abstract class RandomNumberGeneratorDoubleBase : IRandomNumberGenerator
	{
		#region Methods

		public abstract double NextDouble();

		/// <summary>
		/// Returns an integer in [0, inMaxValue), from one draw of <see cref="NextDouble"/>.
		/// </summary>
		public virtual int Next(int inMaxValue)
		{
			return (int)(NextDouble() * inMaxValue);
		}

		/// <summary>
		/// Skips the next inCount values of the sequence.
		/// </summary>
		public virtual void Skip(int inCount)
		{
			for (int i = 0; i < inCount; i++)
				NextDouble();
		}

		#endregion
	}
}
