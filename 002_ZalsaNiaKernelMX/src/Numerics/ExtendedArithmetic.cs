using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Numerics
{
    /// <summary>
    /// Arithmetic and elementary functions on numbers written as the unevaluated sum of n doubles (n = 2 for
    /// DoubleDouble, 4 for QuadDouble), largest first, each smaller than the last bit of the one before. Sums are
    /// made exact with error-free transformations (two-sum, two-product) before being rounded to n parts.
    /// </summary>
    internal static class ExtendedArithmetic
    {
        /// <summary>
        /// Splits a double into two halves of 26 bits for the exact product.
        /// </summary>
        private const double Splitter = 134217729.0;

        /// <summary>
        /// pi, log(2) and log(10), to 4 parts.
        /// </summary>
        internal static readonly double[] Pi;
        internal static readonly double[] Log2;
        internal static readonly double[] Log10;

        static ExtendedArithmetic()
        {
            // Worked out with a guard part: pi = 16 atan(1/5) - 4 atan(1/239), log(2) = 2 atanh(1/3),
            // log(10) = 3 log(2) + 2 atanh(1/9).
            Pi = Round(Add(MultiplyDouble(AtanSeries(5.0, false, 5), 16.0, 5), MultiplyDouble(AtanSeries(239.0, false, 5), -4.0, 5), 5), 4);
            double[] log2 = MultiplyDouble(AtanSeries(3.0, true, 5), 2.0, 5);
            Log2 = Round(log2, 4);
            Log10 = Round(Add(MultiplyDouble(log2, 3.0, 5), MultiplyDouble(AtanSeries(9.0, true, 5), 2.0, 5), 5), 4);
        }

        #region Error-free transformations and rounding

        private static void TwoSum(double inA, double inB, out double outSum, out double outError)
        {
            outSum = inA + inB;
            double b = outSum - inA;
            outError = (inA - (outSum - b)) + (inB - b);
        }

        private static void TwoProduct(double inA, double inB, out double outProduct, out double outError)
        {
            outProduct = inA * inB;
            double t = Splitter * inA;
            double aHi = t - (t - inA);
            double aLo = inA - aHi;
            t = Splitter * inB;
            double bHi = t - (t - inB);
            double bLo = inB - bHi;
            outError = ((aHi * bHi - outProduct) + aHi * bLo + aLo * bHi) + aLo * bLo;
        }

        /// <summary>
        /// The exact sum of the terms rounded to n parts.
        /// </summary>
        internal static double[] Sum(IEnumerable<double> inTerms, int inN)
        {
            // The expansion (increasing magnitudes, non-overlapping) grows by one term at a time, exactly.
            List<double> expansion = new List<double>();
            List<double> grown = new List<double>();
            double plain = 0.0;
            foreach (double term in inTerms)
            {
                plain += term;
                double q = term;
                grown.Clear();
                foreach (double e in expansion)
                {
                    double error;
                    TwoSum(q, e, out q, out error);
                    if (error != 0.0)
                    {
                        grown.Add(error);
                    }
                }
                if (q != 0.0 || grown.Count == 0)
                {
                    grown.Add(q);
                }
                List<double> swap = expansion;
                expansion = grown;
                grown = swap;
            }
            double[] result = new double[inN];
            if (double.IsNaN(plain) || double.IsInfinity(plain))
            {
                result[0] = plain;
                return result;
            }
            // Compression: from the top down, then from the bottom up, so that each part lies below the last bit of
            // the next larger one; the n largest are kept.
            int count = expansion.Count;
            double[] g = new double[count];
            int bottom = count - 1;
            double sum = expansion[bottom];
            for (int i = count - 2; i >= 0; i--)
            {
                double s = sum + expansion[i];
                double error = expansion[i] - (s - sum);
                if (error != 0.0)
                {
                    g[bottom--] = s;
                    sum = error;
                }
                else
                {
                    sum = s;
                }
            }
            g[bottom] = sum;
            List<double> h = new List<double>();
            for (int i = bottom + 1; i < count; i++)
            {
                double s = g[i] + sum;
                double error = sum - (s - g[i]);
                if (error != 0.0)
                {
                    h.Add(error);
                }
                sum = s;
            }
            h.Add(sum);
            for (int i = 0; i < inN && i < h.Count; i++)
            {
                result[i] = h[h.Count - 1 - i];
            }
            return result;
        }

        internal static double[] Round(double[] inA, int inN)
        {
            return Sum(inA, inN);
        }

        internal static double[] FromDouble(double inA, int inN)
        {
            double[] result = new double[inN];
            result[0] = inA;
            return result;
        }

        #endregion

        #region Arithmetic

        internal static double[] Add(double[] inA, double[] inB, int inN)
        {
            double[] terms = new double[inA.Length + inB.Length];
            inA.CopyTo(terms, 0);
            inB.CopyTo(terms, inA.Length);
            return Sum(terms, inN);
        }

        internal static double[] Negate(double[] inA)
        {
            double[] result = new double[inA.Length];
            for (int i = 0; i < inA.Length; i++)
            {
                result[i] = -inA[i];
            }
            return result;
        }

        internal static double[] Subtract(double[] inA, double[] inB, int inN)
        {
            return Add(inA, Negate(inB), inN);
        }

        internal static double[] MultiplyDouble(double[] inA, double inB, int inN)
        {
            List<double> terms = new List<double>();
            foreach (double a in inA)
            {
                TwoProduct(a, inB, out double p, out double e);
                terms.Add(p);
                terms.Add(e);
            }
            return Sum(terms, inN);
        }

        internal static double[] Multiply(double[] inA, double[] inB, int inN)
        {
            // Products of parts i and j weigh about 2^(-53(i+j)): those beyond n parts are left out.
            List<double> terms = new List<double>();
            for (int i = 0; i < inA.Length; i++)
            {
                for (int j = 0; j < inB.Length && i + j <= inN; j++)
                {
                    TwoProduct(inA[i], inB[j], out double p, out double e);
                    terms.Add(p);
                    terms.Add(e);
                }
            }
            return Sum(terms, inN);
        }

        /// <summary>
        /// Long division: each quotient part is the leading part of the remainder over that of the divisor.
        /// </summary>
        internal static double[] Divide(double[] inA, double[] inB, int inN)
        {
            if (inB[0] == 0.0 || double.IsNaN(inA[0]) || double.IsInfinity(inA[0]) || double.IsInfinity(inB[0]))
            {
                return FromDouble(inA[0] / inB[0], inN);
            }
            double[] quotient = new double[inN + 1];
            double[] remainder = inA;
            for (int k = 0; k <= inN; k++)
            {
                quotient[k] = remainder[0] / inB[0];
                remainder = Subtract(remainder, MultiplyDouble(inB, quotient[k], inN + 1), inN + 1);
            }
            return Sum(quotient, inN);
        }

        internal static int Compare(double[] inA, double[] inB)
        {
            for (int i = 0; i < inA.Length; i++)
            {
                if (inA[i] != inB[i])
                {
                    return inA[i] < inB[i] ? -1 : 1;
                }
            }
            return 0;
        }

        internal static int Sign(double[] inA)
        {
            return Math.Sign(inA[0]);
        }

        internal static double[] Abs(double[] inA)
        {
            return inA[0] < 0.0 ? Negate(inA) : inA;
        }

        /// <summary>
        /// Rounds each part down (inUp false) or up, until a part that was not a whole number.
        /// </summary>
        internal static double[] Floor(double[] inA, bool inUp)
        {
            double[] result = new double[inA.Length];
            for (int i = 0; i < inA.Length; i++)
            {
                result[i] = inUp ? Math.Ceiling(inA[i]) : Math.Floor(inA[i]);
                if (result[i] != inA[i])
                {
                    break;
                }
            }
            return Sum(result, inA.Length);
        }

        internal static double[] Truncate(double[] inA)
        {
            return Floor(inA, inA[0] < 0.0);
        }

        /// <summary>
        /// The nearest whole number, halves rounded up.
        /// </summary>
        internal static double[] RoundToInteger(double[] inA)
        {
            return Floor(Add(inA, FromDouble(0.5, 1), inA.Length), false);
        }

        /// <summary>
        /// Newton's iteration y + (a - y^2) / 2y from the double square root, one step per 53 bits.
        /// </summary>
        internal static double[] Sqrt(double[] inA)
        {
            int n = inA.Length;
            if (inA[0] <= 0.0)
            {
                return FromDouble(inA[0] == 0.0 ? 0.0 : double.NaN, n);
            }
            double[] y = FromDouble(Math.Sqrt(inA[0]), n);
            for (int k = 1; k < n + 1; k *= 2)
            {
                y = Add(y, MultiplyDouble(Divide(Subtract(inA, Multiply(y, y, n), n), y, n), 0.5, n), n);
            }
            return y;
        }

        /// <summary>
        /// a^n by repeated squaring; a negative n gives the inverse.
        /// </summary>
        internal static double[] Power(double[] inA, int inPower)
        {
            int n = inA.Length;
            double[] result = FromDouble(1.0, n);
            double[] square = inA;
            for (long m = Math.Abs((long)inPower); m > 0; m >>= 1)
            {
                if ((m & 1) != 0)
                {
                    result = Multiply(result, square, n);
                }
                if (m > 1)
                {
                    square = Multiply(square, square, n);
                }
            }
            return inPower < 0 ? Divide(FromDouble(1.0, n), result, n) : result;
        }

        /// <summary>
        /// q = nearest whole number to a / b, r = a - q b.
        /// </summary>
        internal static double[] DivRem(double[] inA, double[] inB, out double[] outRemainder)
        {
            int n = inA.Length;
            double[] quotient = RoundToInteger(Divide(inA, inB, n));
            outRemainder = Subtract(inA, Multiply(quotient, inB, n), n);
            return quotient;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Multiplies by 2^k exactly.
        /// </summary>
        private static double[] Scale(double[] inA, int inK)
        {
            double[] result = new double[inA.Length];
            double half = Math.Pow(2.0, inK / 2);
            double rest = Math.Pow(2.0, inK - inK / 2);
            for (int i = 0; i < inA.Length; i++)
            {
                result[i] = inA[i] * half * rest;
            }
            return result;
        }

        /// <summary>
        /// Whether the term is too small to change a sum of n parts whose leading part is inSum.
        /// </summary>
        private static bool IsNegligible(double[] inTerm, double inSum, int inN)
        {
            return Math.Abs(inTerm[0]) <= Math.Abs(inSum) * Math.Pow(2.0, -53 * inN - 2);
        }

        /// <summary>
        /// atan(1/x) (or atanh(1/x)) by its series, for x &gt; 1.
        /// </summary>
        private static double[] AtanSeries(double inX, bool inHyperbolic, int inN)
        {
            double[] power = Divide(FromDouble(1.0, inN), FromDouble(inX, inN), inN);
            double[] sum = power;
            for (int k = 1; ; k++)
            {
                power = Divide(power, FromDouble(inX * inX, inN), inN);
                double[] term = Divide(power, FromDouble(2 * k + 1, inN), inN);
                if (IsNegligible(term, sum[0], inN))
                {
                    return sum;
                }
                sum = (inHyperbolic || k % 2 == 0) ? Add(sum, term, inN) : Subtract(sum, term, inN);
            }
        }

        /// <summary>
        /// e^a: a = k log 2 + r, then e^(r/512) - 1 by its series, squared 9 times as (1 + s)^2 - 1 = 2s + s^2.
        /// </summary>
        internal static double[] Exp(double[] inA)
        {
            int n = inA.Length;
            if (inA[0] > 709.8 || double.IsNaN(inA[0]))
            {
                return FromDouble(inA[0] > 0.0 ? double.PositiveInfinity : double.NaN, n);
            }
            if (inA[0] < -745.2)
            {
                return FromDouble(0.0, n);
            }
            int k = (int)Math.Round(inA[0] / Log2[0]);
            double[] r = Scale(Subtract(inA, MultiplyDouble(Round(Log2, n), k, n), n), -9);
            double[] s = r;
            double[] term = r;
            for (int i = 2; !IsNegligible(term, s[0], n); i++)
            {
                term = Divide(Multiply(term, r, n), FromDouble(i, n), n);
                s = Add(s, term, n);
            }
            for (int i = 0; i < 9; i++)
            {
                s = Add(MultiplyDouble(s, 2.0, n), Multiply(s, s, n), n);
            }
            return Scale(Add(s, FromDouble(1.0, 1), n), k);
        }

        /// <summary>
        /// Newton's iteration y + a e^-y - 1 from the double logarithm, one step per 53 bits.
        /// </summary>
        internal static double[] Log(double[] inA)
        {
            int n = inA.Length;
            if (inA[0] <= 0.0 || double.IsNaN(inA[0]) || double.IsInfinity(inA[0]))
            {
                return FromDouble(Math.Log(inA[0]), n);
            }
            double[] y = FromDouble(Math.Log(inA[0]), n);
            for (int k = 1; k < n + 1; k *= 2)
            {
                y = Subtract(Add(y, Multiply(inA, Exp(Negate(y)), n), n), FromDouble(1.0, 1), n);
            }
            return y;
        }

        /// <summary>
        /// sin and cos: a less a whole number of turns and quarter turns, then both series.
        /// </summary>
        internal static void SinCos(double[] inA, out double[] outSin, out double[] outCos)
        {
            int n = inA.Length;
            if (double.IsNaN(inA[0]) || double.IsInfinity(inA[0]))
            {
                outSin = outCos = FromDouble(double.NaN, n);
                return;
            }
            double[] pi = Round(Pi, n);
            double[] twoPi = MultiplyDouble(pi, 2.0, n);
            double[] t = Subtract(inA, MultiplyDouble(twoPi, Math.Round(inA[0] / twoPi[0]), n), n);
            int quarter = (int)Math.Round(t[0] / (pi[0] / 2.0));
            t = Subtract(t, MultiplyDouble(pi, quarter / 2.0, n), n);
            double[] t2 = Multiply(t, t, n);
            double[] sin = t;
            double[] cos = FromDouble(1.0, n);
            double[] term = t;
            for (int i = 2; !IsNegligible(term, Math.Min(1.0, Math.Abs(t[0])), n); i++)
            {
                // t^i / i!, added or taken away as i / 2 is even or odd.
                term = Divide(Multiply(term, t, n), FromDouble(i, n), n);
                if (i % 2 == 0)
                {
                    cos = ((i / 2) % 2 == 1) ? Subtract(cos, term, n) : Add(cos, term, n);
                }
                else
                {
                    sin = ((i / 2) % 2 == 1) ? Subtract(sin, term, n) : Add(sin, term, n);
                }
            }
            switch (((quarter % 4) + 4) % 4)
            {
                case 0:
                    outSin = sin;
                    outCos = cos;
                    break;
                case 1:
                    outSin = cos;
                    outCos = Negate(sin);
                    break;
                case 2:
                    outSin = Negate(sin);
                    outCos = Negate(cos);
                    break;
                default:
                    outSin = Negate(cos);
                    outCos = sin;
                    break;
            }
        }

        /// <summary>
        /// The angle of (x, y): Newton's iteration on the double angle, with x and y scaled to the unit circle.
        /// </summary>
        internal static double[] Atan2(double[] inY, double[] inX)
        {
            int n = inX.Length;
            if (inX[0] == 0.0 && inY[0] == 0.0)
            {
                return FromDouble(0.0, n);
            }
            double[] r = Sqrt(Add(Multiply(inX, inX, n), Multiply(inY, inY, n), n));
            double[] x = Divide(inX, r, n);
            double[] y = Divide(inY, r, n);
            double[] z = FromDouble(Math.Atan2(inY[0], inX[0]), n);
            for (int k = 1; k < n + 1; k *= 2)
            {
                SinCos(z, out double[] sin, out double[] cos);
                z = Math.Abs(x[0]) > Math.Abs(y[0]) ? Add(z, Divide(Subtract(y, sin, n), cos, n), n) : Subtract(z, Divide(Subtract(x, cos, n), sin, n), n);
            }
            return z;
        }

        /// <summary>
        /// sqrt(1 - a^2), NaN outside [-1, 1].
        /// </summary>
        internal static double[] Cosine(double[] inA)
        {
            int n = inA.Length;
            return Math.Abs(inA[0]) > 1.0 ? FromDouble(double.NaN, n) : Sqrt(Subtract(FromDouble(1.0, n), Multiply(inA, inA, n), n));
        }

        /// <summary>
        /// sinh: its series near 0, (e^a - e^-a) / 2 elsewhere.
        /// </summary>
        internal static double[] Sinh(double[] inA)
        {
            int n = inA.Length;
            if (Math.Abs(inA[0]) > 0.5)
            {
                double[] e = Exp(inA);
                return MultiplyDouble(Subtract(e, Divide(FromDouble(1.0, n), e, n), n), 0.5, n);
            }
            double[] a2 = Multiply(inA, inA, n);
            double[] sum = inA;
            double[] term = inA;
            for (int i = 3; !IsNegligible(term, sum[0], n); i += 2)
            {
                term = Divide(Multiply(term, a2, n), FromDouble((double)i * (i - 1), n), n);
                sum = Add(sum, term, n);
            }
            return sum;
        }

        internal static double[] Cosh(double[] inA)
        {
            int n = inA.Length;
            double[] e = Exp(inA);
            return MultiplyDouble(Add(e, Divide(FromDouble(1.0, n), e, n), n), 0.5, n);
        }

        internal static double[] Tanh(double[] inA)
        {
            int n = inA.Length;
            return Math.Abs(inA[0]) > 350.0 ? FromDouble(Math.Sign(inA[0]), n) : Divide(Sinh(inA), Cosh(inA), n);
        }

        #endregion
    }
}
