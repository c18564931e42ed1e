namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// The xoshiro256+ generator (Blackman and Vigna): 256 bits of state, period 2^256 - 1. Its upper bits are the
	/// good ones, so doubles take the upper 53 bits and integers the upper 32.
	/// </summary>
	public sealed class Xoshiro256PlusRandomNumberGenerator : RandomNumberGeneratorUIntBase
	{
		#region Fields

		private ulong s0;
		private ulong s1;
		private ulong s2;
		private ulong s3;

		#endregion

		#region Constructors

		/// <summary>
		/// A generator seeded from the clock and a new GUID.
		/// </summary>
		public Xoshiro256PlusRandomNumberGenerator()
			: this(System.DateTime.UtcNow.Ticks ^ System.Guid.NewGuid().GetHashCode())
		{
		}

		/// <summary>
		/// A generator whose sequence is fixed by inSeed.
		/// </summary>
		public Xoshiro256PlusRandomNumberGenerator(int inSeed)
			: this((long)inSeed)
		{
		}

		private Xoshiro256PlusRandomNumberGenerator(long inSeed)
		{
			// The state is filled by splitmix64, as the authors advise, so that it is never all zero.
			ulong lSeed = (ulong)inSeed;
			s0 = SplitMix64(ref lSeed);
			s1 = SplitMix64(ref lSeed);
			s2 = SplitMix64(ref lSeed);
			s3 = SplitMix64(ref lSeed);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the next 64-bit value and advances the state.
		/// </summary>
		private ulong NextULong()
		{
			ulong lResult = s0 + s3;
			ulong lT = s1 << 17;

			s2 ^= s0;
			s3 ^= s1;
			s1 ^= s2;
			s0 ^= s3;
			s2 ^= lT;
			s3 = (s3 << 45) | (s3 >> 19);

			return lResult;
		}

		public override uint NextUInt()
		{
			return (uint)(NextULong() >> 32);
		}

		/// <summary>
		/// Returns a number in [0, 1) made of the upper 53 bits of one 64-bit value.
		/// </summary>
		public override double NextDouble()
		{
			return (NextULong() >> 11) * (1.0 / 9007199254740992.0);
		}

		private static ulong SplitMix64(ref ulong ioState)
		{
			ulong lZ = ioState += 0x9E3779B97F4A7C15UL;
			lZ = (lZ ^ (lZ >> 30)) * 0xBF58476D1CE4E5B9UL;
			lZ = (lZ ^ (lZ >> 27)) * 0x94D049BB133111EBUL;
			return lZ ^ (lZ >> 31);
		}

		#endregion
	}
}
