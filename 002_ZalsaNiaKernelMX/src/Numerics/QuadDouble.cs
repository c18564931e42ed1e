using EA = ZalsaNia.Kernel.MX.Numerics.ExtendedArithmetic;

namespace ZalsaNia.Kernel.MX.Numerics
{
    /// <summary>
    /// A real number with about 64 significant digits, held as the unevaluated sum of 4 doubles
    /// (largest first); see <see cref="HiMath"/> for the functions under their System.Math names.
    /// </summary>
    public readonly struct QuadDouble
    {
        /// <summary>
        /// The parts, largest first.
        /// </summary>
        private readonly double[] parts;

        public QuadDouble(double inX0, double inX1, double inX2, double inX3)
        {
            this.parts = EA.Sum(new double[] { inX0, inX1, inX2, inX3 }, 4);
        }

        private QuadDouble(double[] inParts)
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
                return this.parts ?? new double[4];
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

        public static implicit operator QuadDouble(double inA)
            => new QuadDouble(EA.FromDouble(inA, 4));

        public static explicit operator double(QuadDouble inA)
            => inA.Parts[0];

        public static QuadDouble operator -(QuadDouble inA)
            => new QuadDouble(EA.Negate(inA.Parts));

        public static QuadDouble operator +(QuadDouble inA, QuadDouble inB)
            => new QuadDouble(EA.Add(inA.Parts, inB.Parts, 4));

        public static QuadDouble operator -(QuadDouble inA, QuadDouble inB)
            => new QuadDouble(EA.Subtract(inA.Parts, inB.Parts, 4));

        public static QuadDouble operator *(QuadDouble inA, QuadDouble inB)
            => new QuadDouble(EA.Multiply(inA.Parts, inB.Parts, 4));

        public static QuadDouble operator /(QuadDouble inA, QuadDouble inB)
            => new QuadDouble(EA.Divide(inA.Parts, inB.Parts, 4));

        /// <summary>
        /// inA to the real power inB, as e^(inB log inA).
        /// </summary>
        public static QuadDouble operator ^(QuadDouble inA, QuadDouble inB)
            => (inB * inA.Log()).Exp();

        public static bool operator <(QuadDouble inA, QuadDouble inB)
            => EA.Compare(inA.Parts, inB.Parts) < 0;

        public static bool operator >(QuadDouble inA, QuadDouble inB)
            => EA.Compare(inA.Parts, inB.Parts) > 0;

        #endregion

        #region Functions

        public QuadDouble Abs()
            => new QuadDouble(EA.Abs(this.Parts));

        public QuadDouble Floor()
            => new QuadDouble(EA.Floor(this.Parts, false));

        public QuadDouble Ceiling()
            => new QuadDouble(EA.Floor(this.Parts, true));

        /// <summary>
        /// The nearest whole number, halves rounded up.
        /// </summary>
        public QuadDouble Round()
            => new QuadDouble(EA.RoundToInteger(this.Parts));

        public QuadDouble Sqr()
            => this * this;

        public QuadDouble Sqrt()
            => new QuadDouble(EA.Sqrt(this.Parts));

        public QuadDouble InvSqrt()
            => 1.0 / this.Sqrt();

        /// <summary>
        /// This to the whole power inN (1 for 0).
        /// </summary>
        public QuadDouble NthPower(int inN)
            => new QuadDouble(EA.Power(this.Parts, inN));

        public QuadDouble Exp()
            => new QuadDouble(EA.Exp(this.Parts));

        public QuadDouble Log()
            => new QuadDouble(EA.Log(this.Parts));

        public QuadDouble Log10()
            => this.Log() / new QuadDouble(EA.Round(EA.Log10, 4));

        public QuadDouble Sin()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new QuadDouble(sin);
        }

        public QuadDouble Cos()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new QuadDouble(cos);
        }

        public QuadDouble Tan()
        {
            EA.SinCos(this.Parts, out double[] sin, out double[] cos);
            return new QuadDouble(sin) / new QuadDouble(cos);
        }

        public QuadDouble Atan()
            => Atan2(this, 1.0);

        /// <summary>
        /// NaN outside [-1, 1].
        /// </summary>
        public QuadDouble Asin()
            => Atan2(this, new QuadDouble(EA.Cosine(this.Parts)));

        /// <summary>
        /// NaN outside [-1, 1].
        /// </summary>
        public QuadDouble Acos()
            => Atan2(new QuadDouble(EA.Cosine(this.Parts)), this);

        public QuadDouble Sinh()
            => new QuadDouble(EA.Sinh(this.Parts));

        public QuadDouble Cosh()
            => new QuadDouble(EA.Cosh(this.Parts));

        public QuadDouble Tanh()
            => new QuadDouble(EA.Tanh(this.Parts));

        /// <summary>
        /// The angle of the point (inX, inY), in [-pi, pi].
        /// </summary>
        public static QuadDouble Atan2(QuadDouble inY, QuadDouble inX)
            => new QuadDouble(EA.Atan2(inY.Parts, inX.Parts));

        /// <summary>
        /// The whole number q nearest to inA / inB, with the remainder inA - q inB in outR.
        /// </summary>
        public static QuadDouble DivRem(QuadDouble inA, QuadDouble inB, out QuadDouble outR)
        {
            double[] quotient = EA.DivRem(inA.Parts, inB.Parts, out double[] remainder);
            outR = new QuadDouble(remainder);
            return new QuadDouble(quotient);
        }

        #endregion
    }
}
