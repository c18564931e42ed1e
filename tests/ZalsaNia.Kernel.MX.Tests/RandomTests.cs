/*
 * Checks the quasi-random generators and Perlin noise against values that follow from their
 * definitions. These are exact Van der Corput terms, barycentric weights that sum to one, and
 * noise that is zero on integer points and repeats for a repeated seed.
 */
using Xunit;
using ZalsaNia.Kernel.MX.Random;
using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Tests
{
	/// <summary>
	/// Quasi-random sequences and Perlin noise.
	/// </summary>
	public class RandomTests
	{
		[Fact]
		public void VanDerCorputSequenceMirrorsTheDigits()
		{
			VanDerCorputSequenceGenerator base2 = new VanDerCorputSequenceGenerator();
			VanDerCorputSequenceGenerator base3 = new VanDerCorputSequenceGenerator(3);

			// Base 2 writes the index in binary and mirrors it behind the point: 3 is 11, giving
			// 0.11 or 0.75, and 4 is 100, giving 0.001 or 0.125.
			Assert.Equal(new[] { 0.5, 0.25, 0.75, 0.125 }, new[] { base2.GetValue(1), base2.GetValue(2), base2.GetValue(3), base2.GetValue(4) });
			// In base 3 the index 3 is 10, which mirrors to 0.01 in base 3, or 1/9; the tolerance
			// absorbs the rounding of the thirds.
			Assert.Equal(new[] { 1.0 / 3, 2.0 / 3, 1.0 / 9 }, new[] { base3.GetValue(1), base3.GetValue(2), base3.GetValue(3) }, new Tolerance(1e-15));
		}

		[Fact]
		public void TriangleSamplesAreBarycentric()
		{
			R2SequenceGenerator points = new R2SequenceGenerator();
			for (int i = 0; i < 100; i++)
			{
				TriangleSampler.SampleQuasiRandom(points, out double u, out double v, out double w);

				Assert.Equal(1.0, u + v + w, 12);
				Assert.True(u >= 0 && v >= 0 && w >= 0);
			}
		}

		[Fact]
		public void PerlinNoiseVanishesOnTheLatticeOnly()
		{
			PerlinNoise noise = new PerlinNoise(new Xoshiro256PlusRandomNumberGenerator(7));
			PerlinNoise same = new PerlinNoise(new Xoshiro256PlusRandomNumberGenerator(7));

			Assert.Equal(0.0, noise.RawNoise3D(1, 2, 3));
			Assert.Equal(0.0, noise.RawNoise4D(1, 2, 3, 4));
			Assert.NotEqual(0.0, noise.RawNoise4D(1.5, 2.5, 3.5, 4.5));
			Assert.InRange(noise.RawNoise4D(1.3, 2.7, 3.1, 4.9), -1.0, 1.0);
			Assert.Equal(noise.RawNoise4D(0.3, 0.4, 0.5, 0.6), same.RawNoise4D(0.3, 0.4, 0.5, 0.6));
		}
	}
}
