namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// The framework's <see cref="System.Random"/> as an <see cref="IRandomNumberGenerator"/>.
	/// </summary>
	public sealed class SystemRandomNumberGenerator : IRandomNumberGenerator
	{
		#region Fields

		private readonly System.Random random;

		#endregion

		#region Constructors

		/// <summary>
		/// A generator seeded from the clock.
		/// </summary>
		public SystemRandomNumberGenerator()
		{
			random = new System.Random();
		}

		/// <summary>
		/// A generator whose sequence is fixed by inSeed.
		/// </summary>
		public SystemRandomNumberGenerator(int inSeed)
		{
			random = new System.Random(inSeed);
		}

		#endregion

		#region Methods

		public double NextDouble()
		{
			return random.NextDouble();
		}

		public int Next(int inMaxValue)
		{
			return random.Next(inMaxValue);
		}

		#endregion
	}
}
