/*
 * Checks FastFourierTransform, elliptic integrals, the involute, and the DoubleDouble and
 * QuadDouble types against hand-worked values. Each FFT test reuses one instance, preparing it
 * before each Compute. It expects the inverse to return the input without extra scaling. Complex
 * signals are float lists of interleaved real and imaginary parts.
 */
using System.Collections.Generic;
using Xunit;
using ZalsaNia.Kernel.MX.Numerics;
using ZalsaNia.Kernel.MX.SpecialFunctions;
using ZalsaNia.Kernel.MX.Transforms;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Tests
{
	/// <summary>
	/// FFT (through the ffts stand-in on FFTW3), special functions and extended precision.
	/// </summary>
	public class NumericsTests
	{
		private static readonly Version Current = new Version(7, 18, 43, 0);

		public NumericsTests()
		{
			Session.Start();
		}

		[Fact]
		public void FourierTransformOfAStepAndBack()
		{
			// x = (1, 1, 0, 0): X = (2, 1 - i, 0, 1 + i).
			List<float> signal = new List<float> { 1, 0, 1, 0, 0, 0, 0, 0 };
			List<float> spectrum = new List<float>();
			List<float> back = new List<float>();
			using (FastFourierTransform fft = new FastFourierTransform(Current))
			{
				fft.PrepareComplex1D(4, FastFourierTransform.Direction.Forward);
				fft.Compute(signal, spectrum);
				fft.PrepareComplex1D(4, FastFourierTransform.Direction.Inverse);
				fft.Compute(spectrum, back);
			}

			// X1 = 1 + e^(-i pi/2) = 1 - i, and X3 is its conjugate 1 + i.
			Assert.Equal(new double[] { 2, 0, 1, -1, 0, 0, 1, 1 }, spectrum.ConvertAll(v => (double)v), new Tolerance(1e-6));
			Assert.Equal(signal.ConvertAll(v => (double)v), back.ConvertAll(v => (double)v), new Tolerance(1e-6));
		}

		[Fact]
		public void RealFourierTransformAndBack()
		{
			// x = (1, 2, 3, 4, 0, 0, 0, 0): X0 = 10, X4 = -2 (real), X2 = -2 + 2i.
			List<float> signal = new List<float> { 1, 2, 3, 4, 0, 0, 0, 0 };
			List<float> spectrum = new List<float>();
			List<float> back = new List<float>();
			using (FastFourierTransform fft = new FastFourierTransform(Current))
			{
				// An 8-point real transform yields bins 0 to 4 only, or 10 floats. So bin 2 sits
				// at indexes 4 and 5, and bin 4 at indexes 8 and 9.
				fft.PrepareReal1D(8, FastFourierTransform.Direction.Forward);
				fft.Compute(signal, spectrum);
				fft.PrepareReal1D(8, FastFourierTransform.Direction.Inverse);
				fft.Compute(spectrum, back);
			}

			Assert.Equal(10, spectrum.Count);
			// X2 = 1 - 2i - 3 + 4i = -2 + 2i, and X4 = 1 - 2 + 3 - 4 = -2.
			Assert.Equal(new double[] { 10, 0, -2, 2, -2, 0 }, new double[] { spectrum[0], spectrum[1], spectrum[4], spectrum[5], spectrum[8], spectrum[9] }, new Tolerance(1e-5));
			Assert.Equal(signal.ConvertAll(v => (double)v), back.ConvertAll(v => (double)v), new Tolerance(1e-5));
		}

		[Fact]
		public void EllipticIntegralsAndInvolute()
		{
			// Modulus sin(pi/6) = 0.5: K = 1.685750354812596, E = 1.467462209339427.
			EllipticIntegralCalculator calculator = new EllipticIntegralCalculator(Current, System.Math.PI / 6);
			// Computing at pi/2 gives the complete integrals, so F holds K here.
			calculator.Compute(System.Math.PI / 2);

			Assert.Equal(1.685750354812596, calculator.F, 9);
			Assert.Equal(1.467462209339427, calculator.E, 9);
			// The involute is tan(a) - a, and the inverse must recover 0.5 to 9 places.
			Assert.Equal(System.Math.Tan(0.5) - 0.5, InvoluteCalculator.Involute(0.5), 12);
			Assert.Equal(0.5, InvoluteCalculator.InverseInvolute(InvoluteCalculator.Involute(0.5)), 9);
		}

		[Fact]
		public void ExtendedPrecisionBeyondDouble()
		{
			DoubleDouble root = HiMath.Sqrt((DoubleDouble)2.0);
			QuadDouble pi = HiMath.Atan((QuadDouble)1.0) * 4.0;

			// 1e-30 and 1e-60 lie far beyond double precision, so meeting them shows the extra
			// precision was kept.
			Assert.True(System.Math.Abs((double)(root * root - 2.0)) < 1e-30);
			Assert.True(System.Math.Abs((double)(HiMath.Acos((QuadDouble)(-1.0)) - pi)) < 1e-60);
			Assert.True(System.Math.Abs((double)(HiMath.Exp(HiMath.Log((QuadDouble)3.0)) - 3.0)) < 1e-60);
			// Floor rounds toward negative infinity, so -2.5 gives -3 rather than -2.
			Assert.Equal(-3.0, (double)HiMath.Floor((DoubleDouble)(-2.5)));
		}
	}
}
