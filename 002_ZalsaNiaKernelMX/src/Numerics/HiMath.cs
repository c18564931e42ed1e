/*
 * Provides System.Math-style static entry points for the extended-precision types DoubleDouble and
 * QuadDouble. Each operation has one overload per type, so the compiler chooses the precision from
 * the static type of the argument. Almost every method forwards to a method, property or static
 * helper on that type. Max and Min are the exceptions: they are decided here with the type's
 * comparison operators. The class keeps no state, so calls need no setup and can come in any
 * order.
 */
using System.Runtime.CompilerServices;

namespace ZalsaNia.Kernel.MX.Numerics
{
    /// <summary>
    /// Stateless and static, so callers can write HiMath.Sin(x) the same way for either precision;
    /// mixing a DoubleDouble and a QuadDouble in one two-argument call matches no overload here.
    /// </summary>
    public static class HiMath
    {
        /// <summary>
        /// AggressiveInlining asks the JIT to inline these one-line forwards, so calling through
        /// HiMath should cost the same as calling the method on the value itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Abs(DoubleDouble inX)
            => inX.Abs();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Abs(QuadDouble inX)
            => inX.Abs();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Acos(DoubleDouble inX)
            => inX.Acos();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Acos(QuadDouble inX)
            => inX.Acos();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Asin(DoubleDouble inX)
            => inX.Asin();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Asin(QuadDouble inX)
            => inX.Asin();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Atan(DoubleDouble inX)
            => inX.Atan();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Atan(QuadDouble inX)
            => inX.Atan();

        /// <summary>
        /// Arguments are y then x, as in System.Math.Atan2, and are passed in that order to the
        /// type's static Atan2; swapping them changes the angle returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Atan2(DoubleDouble inY, DoubleDouble inX)
            => DoubleDouble.Atan2(inY, inX);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Atan2(QuadDouble inY, QuadDouble inX)
            => QuadDouble.Atan2(inY, inX);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Ceiling(DoubleDouble inX)
            => inX.Ceiling();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Ceiling(QuadDouble inX)
            => inX.Ceiling();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Cos(DoubleDouble inX)
            => inX.Cos();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Cos(QuadDouble inX)
            => inX.Cos();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Cosh(DoubleDouble inX)
            => inX.Cosh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Cosh(QuadDouble inX)
            => inX.Cosh();

        /// <summary>
        /// Returns the quotient computed by DoubleDouble.DivRem and passes outR straight through,
        /// so the remainder is whatever that method writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble DivRem(DoubleDouble inA, DoubleDouble inB, out DoubleDouble outR)
            => DoubleDouble.DivRem(inA, inB, out outR);

        /// <summary>
        /// Same pass-through as the DoubleDouble overload: both the quotient and the out remainder
        /// come from QuadDouble.DivRem.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble DivRem(QuadDouble inA, QuadDouble inB, out QuadDouble outR)
            => QuadDouble.DivRem(inA, inB, out outR);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Exp(DoubleDouble inX)
            => inX.Exp();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Exp(QuadDouble inX)
            => inX.Exp();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Floor(DoubleDouble inX)
            => inX.Floor();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Floor(QuadDouble inX)
            => inX.Floor();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble InvSqrt(DoubleDouble inX)
            => inX.InvSqrt();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble InvSqrt(QuadDouble inX)
            => inX.InvSqrt();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Log(DoubleDouble inX)
            => inX.Log();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Log(QuadDouble inX)
            => inX.Log();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Log10(DoubleDouble inX)
            => inX.Log10();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Log10(QuadDouble inX)
            => inX.Log10();

        /// <summary>
        /// Picks inA only when inA &gt; inB is true; otherwise inB is returned, including when the
        /// two are equal. For example, Max(2, 2) returns the inB instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Max(DoubleDouble inA, DoubleDouble inB)
            => (inA > inB) ? inA : inB;

        /// <summary>
        /// Same rule at quad precision: any case where the &gt; comparison is false yields inB.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Max(QuadDouble inA, QuadDouble inB)
            => (inA > inB) ? inA : inB;

        /// <summary>
        /// Picks inA only when inA &lt; inB is true, so ties return inB. For example, Min(5, 5)
        /// gives inB and Min(3, 5) gives inA.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Min(DoubleDouble inA, DoubleDouble inB)
            => (inA < inB) ? inA : inB;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Min(QuadDouble inA, QuadDouble inB)
            => (inA < inB) ? inA : inB;

        /// <summary>
        /// Chosen when the exponent is statically an int, as in Pow(x, 3); it uses NthPower rather
        /// than the general operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Pow(DoubleDouble inX, int inN)
            => inX.NthPower(inN);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Pow(QuadDouble inX, int inN)
            => inX.NthPower(inN);

        /// <summary>
        /// Chosen when the exponent has the wide type, as in Pow(x, (DoubleDouble)3). It evaluates
        /// the type's user-defined ^ operator, not integer XOR. It has no inlining hint, unlike
        /// most of the class.
        /// </summary>
        public static DoubleDouble Pow(DoubleDouble inX, DoubleDouble inN)
            => inX ^ inN;

        /// <summary>
        /// Quad counterpart of the overload above; it relies on QuadDouble's own ^ operator.
        /// </summary>
        public static QuadDouble Pow(QuadDouble inX, QuadDouble inN)
            => inX ^ inN;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Round(DoubleDouble inX)
            => inX.Round();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Round(QuadDouble inX)
            => inX.Round();

        /// <summary>
        /// Returns an int from the type's Sign property, not a DoubleDouble, so the result can be
        /// compared against whole numbers directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Sign(DoubleDouble inX)
            => inX.Sign;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Sign(QuadDouble inX)
            => inX.Sign;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Sin(DoubleDouble inX)
            => inX.Sin();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Sin(QuadDouble inX)
            => inX.Sin();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Sinh(DoubleDouble inX)
            => inX.Sinh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Sinh(QuadDouble inX)
            => inX.Sinh();

        /// <summary>
        /// Sqr squares the value and is a separate method from Sqrt just below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Sqr(DoubleDouble inX)
            => inX.Sqr();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Sqr(QuadDouble inX)
            => inX.Sqr();

        /// <summary>
        /// Forwards to the type's own Sqrt; the result for negative input is whatever that method
        /// returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Sqrt(DoubleDouble inX)
            => inX.Sqrt();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Sqrt(QuadDouble inX)
            => inX.Sqrt();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Tan(DoubleDouble inX)
            => inX.Tan();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Tan(QuadDouble inX)
            => inX.Tan();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Tanh(DoubleDouble inX)
            => inX.Tanh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static QuadDouble Tanh(QuadDouble inX)
            => inX.Tanh();

        /// <summary>
        /// Forwards to the instance method Trunc, whose name differs from this wrapper's.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DoubleDouble Truncate(DoubleDouble inX)
            => inX.Trunc();
    }
}
