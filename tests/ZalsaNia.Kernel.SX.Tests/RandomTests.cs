/*
 * Checks the random number generators. Seeded xoshiro256+ repeats itself, matches reference values
 * and stays in range. The uint-based base class's derived methods each draw one value. Distinct
 * random lists have no repeats and cover every value when the count equals the maximum.
 */
using System.Collections.Generic;
using Xunit;
using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class RandomTests
	{
		[Fact]
		public void SeededXoshiroRepeatsTheReferenceSequenceAndStaysInRange()
		{
			Xoshiro256PlusRandomNumberGenerator lFirst = new Xoshiro256PlusRandomNumberGenerator(42);
			Xoshiro256PlusRandomNumberGenerator lSecond = new Xoshiro256PlusRandomNumberGenerator(42);

			// xoshiro256+ seeded by splitmix64(42): the upper 53 bits, then the upper 32, then one draw of Next.
			Assert.Equal(0.08575559529546095, lFirst.NextDouble());
			Assert.Equal(1333206792u, lFirst.NextUInt());
			Assert.Equal(0, lFirst.Next(10));
			// Skip(3) moves the second generator past the three draws the first one made, so the
			// two then run in step.
			lSecond.Skip(3);
			for (int i = 0; i < 10000; i++)
			{
				double lValue = lFirst.NextDouble();
				Assert.Equal(lValue, lSecond.NextDouble());
				// The upper bound is the largest double below 1, so NextDouble never reaches 1.
				Assert.InRange(lValue, 0.0, 0.9999999999999999);
				Assert.InRange(lFirst.Next(7), 0, 6);
				lSecond.Next(7);
			}
			Assert.NotEqual(new Xoshiro256PlusRandomNumberGenerator(43).NextDouble(), new Xoshiro256PlusRandomNumberGenerator(42).NextDouble());
		}

		[Fact]
		public void UIntGeneratorsDrawOnceAValueAndSkipZerosForPositiveDoubles()
		{
			// NextPositiveDouble skips both zeros and reads 2^31 as 0.5 (2^31 / 2^32). Next(10)
			// then maps uint.MaxValue to 9, and Index 4 shows one draw per value.
			FixedSequence lGenerator = new FixedSequence(0u, 0u, 1u << 31, uint.MaxValue);

			Assert.Equal(0.5, lGenerator.NextPositiveDouble());
			Assert.Equal(9, lGenerator.Next(10));
			Assert.Equal(4, lGenerator.Index);
		}

		[Fact]
		public void RandomDistinctValuesAreDistinctAndBelowTheMaximum()
		{
			List<int> lValues = new List<int>();
			RandomListGenerator.GenerateRandomDistinctValues<int>(50, 60, lValues, new Xoshiro256PlusRandomNumberGenerator(7));
			Assert.Equal(50, lValues.Count);
			Assert.Equal(50, new HashSet<int>(lValues).Count);
			Assert.All(lValues, (lValue) => Assert.InRange(lValue, 0, 59));

			List<int> lAll = new List<int>();
			// Because the count equals the maximum, the sorted list must be exactly 0 to 4.
			RandomListGenerator.GenerateRandomDistinctValues<int>(5, 5, lAll, new SystemRandomNumberGenerator(1));
			lAll.Sort();
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, lAll);
		}

		private sealed class FixedSequence : RandomNumberGeneratorUIntBase
		{
			private readonly uint[] values;

			public FixedSequence(params uint[] inValues)
			{
				values = inValues;
			}

			public int Index { get; private set; }

			public override uint NextUInt()
			{
				// Returns the given values in order; a read past the end throws
				// IndexOutOfRangeException.
				return values[Index++];
			}
		}
	}
}
