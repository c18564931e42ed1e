using EA = ZalsaNia.Kernel.MX.Numerics.ExtendedArithmetic;

namespace ZalsaNia.Kernel.MX.Numerics
{
    /// <summary>
    /// A real number with about 32 significant digits, held as the unevaluated sum of 2 doubles
    /// (largest first); see <see cref="HiMath"/> for the functions under their System.Math names.
    /// </summary>
    public readonly struct DoubleDouble
    {
        /// <summary>
        /// The parts, largest first.
        /// </summary>
        private readonly double[] parts;

        public DoubleDouble(double inHi, double inLo)
        {
            this.parts = EA.Sum(new double[] { inHi, inLo }, 2);
        }

        private DoubleDouble(double[] inParts)
        {
            this.parts = inParts;
        }

        /// <summary>
        /// The parts (zeros for the default value).
        /// </summary>
        private double[] Parts
        {
            get
            {
                return this.parts ?? new double[2];
            }
        }

        /// <summary>
        /// -1, 0 or 1.
        /// </summary>
        public int Sign
        {
            get
            {
                return EA.Sign(this.Parts);
            }
        }

        #region Operators

        public static implicit operator DoubleDouble(double inA)
            => new DoubleDouble(EA.FromDouble(inA, 2));

        public static explicit operator double(DoubleDouble inA)
            => inA.Parts[0];

        public static DoubleDouble operator -(DoubleDouble inA)
            => new DoubleDouble(EA.Negate(inA.Parts));

        public static DoubleDouble operator +(DoubleDouble inA, DoubleDouble inB)
            => new DoubleDouble(EA.Add(inA.Parts, inB.Parts, 2));

        public static DoubleDouble operator -(DoubleDouble inA, DoubleDouble inB)
            => new DoubleDouble(EA.Subtract(inA.Parts, inB.Parts, 2));

        public static DoubleDouble operator *(DoubleDouble inA, DoubleDouble inB)
            => new DoubleDouble(EA.Multiply(inA.Parts, inB.Parts, 2));

        public static DoubleDouble operator /(DoubleDouble inA, DoubleDouble inB)
            => new DoubleDouble(EA.Divide(inA.Parts, inB.Parts, 2));

        /// <summary>
        /// inA to the real power inB, as e^(inB log inA).
        /// </summary>
        public static DoubleDouble operator ^(DoubleDouble inA, DoubleDouble inB)
            => (inB * inA.Log()).Exp();

        public static bool operator <(DoubleDouble inA, DoubleDouble inB)
            => EA.Compare(inA.Parts, inB.Parts) < 0;

        public static bool operator >(DoubleDouble inA, DoubleDouble inB)
            => EA.Compare(inA.Parts, inB.Parts) > 0;

        #endregion

        #region Functions

        public DoubleDouble Abs()
            => new DoubleDouble(EA.Abs(this.Parts));

        public DoubleDouble Floor()
            => new DoubleDouble(EA.Floor(this.Parts, false));

        public DoubleDouble Ceiling()
            => new DoubleDouble(EA.Floor(this.Parts, true));

        /// <summary>
        /// The whole part (rounded towards zero).
        /// </summary>
        public DoubleDouble Trunc()
            => new DoubleDouble(EA.Truncate(this.Parts));

        /// <summary>
        /// The nearest whole number, halves rounded up.
        /// </summary>
        public DoubleDouble Round()
            => new DoubleDouble(EA.RoundToInteger(this.Parts));

        public DoubleDouble Sqr()
            => this * this;

        public DoubleDouble Sqrt()
            => new DoubleDouble(EA.Sqrt(this.Parts));

        public DoubleDouble InvSqrt()
            => 1.0 / this.Sqrt();

        /// <summary>
        /// This to the whole power inN (1 for 0).
        /// </summary>
        public DoubleDouble NthPower(int inN)
            => new DoubleDouble(EA.Power(this.Parts, inN));

        public DoubleDouble Exp()
            => new DoubleDouble(EA.Exp(this.Parts));

        public DoubleDouble Log()
            => new DoubleDouble(EA.Log(this.Parts));

        public DoubleDouble Log10()
            => this.Log() / new DoubleDouble(EA.Round(EA.Log10, 2));

        public DoubleDouble Sin()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new DoubleDouble(sin);
        }

        public DoubleDouble Cos()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new DoubleDouble(cos);
        }

        public DoubleDouble Tan()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new DoubleDouble(sin) / new DoubleDouble(cos);
        }

        public DoubleDouble Atan()
            => Atan2(this, 1.0);

        /// <summary>
        /// NaN outside [-1, 1].
        /// </summary>
        public DoubleDouble Asin()
            => Atan2(this, new DoubleDouble(EA.Cosine(this.Parts)));

        /// <summary>
        /// NaN outside [-1, 1].
        /// </summary>
        public DoubleDouble Acos()
            => Atan2(new DoubleDouble(EA.Cosine(this.Parts)), this);

        public DoubleDouble Sinh()
            => new DoubleDouble(EA.Sinh(this.Parts));

        public DoubleDouble Cosh()
            => new DoubleDouble(EA.Cosh(this.Parts));

        public DoubleDouble Tanh()
            => new DoubleDouble(EA.Tanh(this.Parts));

        /// <summary>
        /// The angle of the point (inX, inY), in [-pi, pi].
        /// </summary>
        public static DoubleDouble Atan2(DoubleDouble inY, DoubleDouble inX)
            => new DoubleDouble(EA.Atan2(inY.Parts, inX.Parts));

        /// <summary>
        /// The whole number q nearest to inA / inB, with the remainder inA - q inB in outR.
        /// </summary>
        public static DoubleDouble DivRem(DoubleDouble inA, DoubleDouble inB, out DoubleDouble outR)
        {
            double[] quotient = EA.DivRem(inA.Parts, inB.Parts, out double[] remainder);
            outR = new DoubleDouble(remainder);
            return new DoubleDouble(quotient);
        }

        #endregion
    }
}
