namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// Base of the generators that produce 32-bit unsigned integers; every other value is made from exactly one of them.
	/// </summary>
	public abstract class RandomNumberGeneratorUIntBase : IRandomNumberGenerator
	{
		#region Fields

		private const double TwoPower32 = 4294967296.0;

		#endregion

		#region Methods

		/// <summary>
		/// Returns the next value of the sequence, uniform over all 32-bit values.
		/// </summary>
		public abstract uint NextUInt();

		/// <summary>
		/// Returns an integer in [0, inMaxValue): the high part of NextUInt() * inMaxValue.
		/// </summary>
		public virtual int Next(int inMaxValue)
		{
			return (int)(((ulong)NextUInt() * (ulong)inMaxValue) >> 32);
		}

		/// <summary>
		/// Returns a number in [0, 1).
		/// </summary>
		public virtual double NextDouble()
		{
			return NextUInt() / TwoPower32;
		}

		/// <summary>
		/// Returns a number in (0, 1): zero values of the sequence are skipped.
		/// </summary>
		public virtual double NextPositiveDouble()
		{
			uint lValue;
			do
			{
				lValue = NextUInt();
			}
			while (lValue == 0);
			return lValue / TwoPower32;
		}

		/// <summary>
		/// Skips the next inCount values of the sequence.
		/// </summary>
		public virtual void Skip(int inCount)
		{
			for (int i = 0; i < inCount; i++)
				NextUInt();
		}

		#endregion
	}
}
