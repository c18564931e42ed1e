using System;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.MX.Solvers
{
    /// <summary>
    /// ITP (Interpolate, Truncate, Project) root finding algorithm
    /// </summary>
    public sealed class ITPSolver
    {
        ZalsaNia.Kernel.SX.Version version;
        double precision = 1e-8;
        FunctionCallback function;
        bool isSmooth;

        /// <summary>
        /// Construct a new ITP solver
        /// </summary>
        /// <param name="inVersion">Solver version.</param>
        /// <param name="inFunction">The function.</param>
        public ITPSolver(
            ZalsaNia.Kernel.SX.Version inVersion,
            FunctionCallback inFunction,
            bool inIsSmooth
        )
        {
            version = inVersion;
            function = inFunction;
            // A smooth function adds one to the step budget hmax, giving more room for
            // interpolation steps.
            isSmooth = inIsSmooth;
        }

        /// <summary>
        /// Delegate for calculate f(x)
        /// </summary>
        /// <param name="inX">x parameter where f(x) is calculated</param>
        /// <param name="inUserData">User data set by the caller.</param>
        /// <returns></returns>
        public delegate double FunctionCallback(double inX, object inUserData);

        /// <summary>
        /// Error Range
        /// </summary>
        public double Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        /// <summary>
        /// Tries to find a single root of the function
        /// </summary>
        /// <param name="inXMin">A point on the left of the error range.</param>
        /// <param name="inXMax">A point on the right of the error range.</param>
        /// <param name="inUserData">User data that will be passed on function calls, could be null.</param>
        /// <param name="outXMin">The left of the final range.</param>
        /// <param name="outXMax">The right of the final range.</param>
        /// <param name="outFXMin">The function's value at outXMin.</param>
        /// <param name="outFXMax">The function's value at outXMax.</param>
        public bool Solve(
                double inXMin,
                double inXMax,
                object inUserData,
                out double outXMin,
                out double outXMax,
                out double outFXMin,
                out double outFXMax
        )
        {
            double a = inXMin, b = inXMax; // Initialization of the end of the segment

            ZalsaNia.Kernel.SX.Math.Sort(ref a, ref b); // swaps if xa > xb

            double diff = b - a; // current approximation error

            double fa = function(a, inUserData);
            double fb = function(b, inUserData);

            // An exact zero at an end returns a zero-width range before the sign check.
            if (fa == 0) // If it turns out that the left boundary of the segments is a solution of the equation
            {
                outXMin = outXMax = a;
                outFXMin = outFXMax = 0;
                return true; // Return root
            }
            else if (fb == 0) // Does the same for the right boundary of interval
            {
                outXMin = outXMax = b;
                outFXMin = outFXMax = 0;
                return true;
            }
            else if (fa * fb > 0) // If the f(a) and f(b) have the same sign, the function root on the interval are not
            {
                outXMin = a;
                outXMax = b;
                outFXMin = fa;
                outFXMax = fb;
                return false;
            }

            if (diff <= precision) // If a and b are approaching each other to the value of the error, they return the resulting value of z
            {
                outXMin = a;
                outXMax = b;
                outFXMin = fa;
                outFXMax = fb;
                return true;
            }

            // flip makes fa negative and fb positive, so the update rule below works for both
            // directions of sign change.
            double flip = fa < 0 ? 1 : -1;
            fa *= flip;
            fb *= flip;

            // k1 = 0.2 / (b - a) sets the truncation size Rk = k1 * diff^2.
            double k1 = 0.2 / (b - a);
            int isSmoothR = isSmooth ? 1 : 0;
            // hmax is the number of bisections needed to reach 2 * precision, plus the smoothness
            // slack: width 1 and precision 1e-8 give ceil(log2 5e7) = 26.
            int hmax = (int)System.Math.Ceiling(System.Math.Log((b - a) / (2.0 * precision)) / System.Math.Log(2.0)) + isSmoothR;
            double ndiv = System.Math.Pow(2, hmax);

            while (diff > 2.0 * precision)
            {
                double xh = 0.5 * (a + b); // Half of the segment
                // xt is the projection radius around the midpoint; it halves each step with ndiv,
                // so the worst case stays within hmax bisection-sized steps.
                double xt = precision * ndiv - 0.5 * diff;

                double Rk = k1 * diff * diff;
                // Regula falsi point, the root of the chord through (a, fa) and (b, fb).
                double xf = (fb * a - fa * b) / (fb - fa);
                double sign = System.Math.Sign(xh - xf);
                double xt1;

                // Truncation moves the interpolated point toward the midpoint by Rk, or to the
                // midpoint when it is closer than that.
                if (Rk < System.Math.Abs(xh - xf))
                {
                    xt1 = xf + sign * Rk;
                }
                else
                {
                    xt1 = xh;
                }

                double xi;

                if (System.Math.Abs(xt1 - xh) < xt)
                {
                    xi = xt1;
                }
                else
                {
                    // Projection pulls a point that is too far from the midpoint back to the edge
                    // of the radius xt.
                    xi = xh - sign * xt;
                }

                double yi = flip * function(xi, inUserData);
                if (yi > 0)
                {
                    b = xi;
                    fb = yi;
                }
                else if (yi < 0)
                {
                    a = xi;
                    fa = yi;
                }
                else
                {
                    // An exact root collapses the range, so the loop ends.
                    a = b = xi;
                    fa = fb = 0;
                }

                diff = b - a; // Calculate the new length of the segment
                ndiv *= 0.5;
            }

            outXMin = a;
            outXMax = b;
            // The flip is undone, so callers get the function's own values at the ends.
            outFXMin = flip * fa;
            outFXMax = flip * fb;

            return true;
        }
    }
}
