using System;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.MX.Solvers
{
    /// <summary>
    /// Implementation of the Powell's algorithm to search a minimum.
    /// </summary>
    public sealed class PowellMinimizer
    {
        /// <summary>
        /// The version is passed on to every bracketer and Brent minimizer that LineSearch creates.
        /// </summary>
        ZalsaNia.Kernel.SX.Version version;

        int dimension;
        double precision = 1e-7;
        int iterationMaxCount = 1000;
        /// <summary>
        /// Called once per trial point with the point's coordinates and the caller's user data.
        /// </summary>
        Func<double[], object, double> function;
        /// <summary>
        /// When null, line searches use 100 times Precision, so 1e-7 gives 1e-5.
        /// </summary>
        double? linePrecision = null;
        double resultValue;

        /// <summary>
        /// Construct a new Powell's minimizer.
        /// </summary>
        /// <param name="inVersion">Solver version.</param>
        /// <param name="inFunction">The projected function.</param>
        public PowellMinimizer(ZalsaNia.Kernel.SX.Version inVersion, Func<double[], object, double> inFunction)
        {
            version = inVersion;
            function = inFunction;
        }

        /// <summary>
        /// Precision
        /// </summary>
        public double Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        /// <summary>
        /// Line precision
        /// </summary>
        public double? LinePrecision
        {
            get { return linePrecision; }
            set { linePrecision = value; }
        }

        /// <summary>
        /// Iteration max count
        /// </summary>
        public int IterationMaxCount
        {
            get { return iterationMaxCount; }
            set { iterationMaxCount = value; }
        }

        /// <summary>
        /// The local min value for the current point (X0).
        /// </summary>
        public double ResultValue
        {
            get { return resultValue; }
        }

        /// <summary>
        /// Tries to find the minimum of the projected function.
        /// </summary>
        /// <param name="inX0">Starting point (array have to be allocated before call this function)
        ///                    On output it contains the optimized values</param>
        /// <param name="inUserData">User data wich will be pass on function call, could be null.</param>
        /// <param name="outMin">Found min value</param>
        /// <returns>True if succed, otherwise false</returns>
        public bool SearchMinimum(
            double[] inX0,
            object inUserData,
            /* out */ double[] outMin
        )
        {
            // get pointer count
            dimension = inX0.Length;

            int msgCode = 0;

            // temp: current point
            ZalsaNia.Kernel.MX.Algebra.Vector u = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);
            ZalsaNia.Kernel.MX.Algebra.Vector pp = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);
            ZalsaNia.Kernel.MX.Algebra.Vector p0 = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);
            ZalsaNia.Kernel.MX.Algebra.Matrix uu = new ZalsaNia.Kernel.MX.Algebra.Matrix(dimension, dimension);

            ZalsaNia.Kernel.MX.Algebra.Vector dir = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);
            ZalsaNia.Kernel.MX.Algebra.Vector dir1 = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);
            ZalsaNia.Kernel.MX.Algebra.Vector tmp = new ZalsaNia.Kernel.MX.Algebra.Vector(dimension);

            // init parameters
            u.Set(inX0);
            // p0 keeps the point at the start of each sweep, so the move made by a sweep can be
            // measured.
            p0.Set(u);
            // The direction set starts as the unit axes, stored one per column of uu.
            for (int i = 0; i < dimension; i++)
                uu[i, i] = 1.0;

            // start value
            double fval = function(u.Array, inUserData);
            double fp0;
            double fptt;
            double del;
            double t;

            int iter = 0;
            // Each pass does one line search along every stored direction, then may swap one
            // direction for the overall move of the pass.
            while (true)
            {
                fp0 = fval;
                int bigind = 0;
                del = 0.0;
                for (int i = 0; i < dimension; i++)
                {
                    uu.CopyColumnTo(i, dir);
                    fptt = fval;
                    LineSearch(u, dir, ref fval, inUserData, tmp);
                    // Records the direction that gave the largest single drop, since it is the one
                    // replaced if a new direction is adopted.
                    if (fptt - fval > del)
                    {
                        del = fptt - fval;
                        bigind = i;
                    }
                }

                iter++;
                // Relative stop test on the drop over a whole sweep; the 1e-20 keeps the threshold
                // positive when both values are zero.
                t = precision * (System.Math.Abs(fp0) + System.Math.Abs(fval)) + 1e-20;

                // This test runs before the iteration limit, so a sweep that converges on the last
                // allowed pass still reports success.
                if (2.0 * (fp0 - fval) <= t)
                {
                    break;
                }

                if (iter >= iterationMaxCount)
                {
                    msgCode = 2;
                    break;
                }

                // Comparisons with NaN are false, so a NaN objective would never pass the
                // convergence test; this ends the loop instead.
                if (double.IsNaN(fp0) && double.IsNaN(fval))
                {
                    msgCode = 3;
                    break;
                }

                // compute the pushing direction
                dir.Set(u);
                dir.Subtract(p0);

                p0.Set(u);
                // pp extrapolates the sweep's move once more, to 2u - p0, to probe whether going
                // further in that direction still lowers the function.
                pp.SetAddition(u, dir);

                // compute the functions value in PP
                fptt = function(pp.Array, inUserData);

                // compute eithwer we update the directions set or not?
                if (fp0 > fptt)
                {
                    // Powell's test: the new direction is kept only when the extrapolated point is
                    // lower and this quantity is negative, which keeps the direction set from
                    // becoming linearly dependent.
                    double tmp1 = 2.0 * (fp0 + fptt - 2.0 * fval);
                    double tmp2 = fp0 - fval - del;
                    tmp1 = tmp1 * (tmp2 * tmp2);
                    tmp2 = fp0 - fptt;
                    if ((tmp1 - del * tmp2 * tmp2) < 0.0)
                    {
                        // min is along the direction DIR.
                        if (LineSearch(u, dir, ref fval, inUserData, tmp))
                        {
                            // The direction with the largest drop is overwritten by the last
                            // column, and the new direction goes into the last column.
                            uu.CopyColumnTo(dimension - 1, dir1);
                            uu.SetColumn(bigind, dir1);
                            uu.SetColumn(dimension - 1, dir);
                        }
                    }
                }
            }

            // copy to min pointer
            u.CopyTo(outMin, 0);

            resultValue = fval;

            // Hitting the iteration limit or NaN still writes the last point to outMin and sets
            // ResultValue, but returns false.
            return msgCode == 0;
        }

        bool LineSearch(
            ZalsaNia.Kernel.MX.Algebra.Vector ioP,
            ZalsaNia.Kernel.MX.Algebra.Vector ioDir,
            ref double ioFVal,
            object inUserData,
            ZalsaNia.Kernel.MX.Algebra.Vector ioTmp
        )
        {
            // Restricts the objective to the line P + alpha * Dir, so the one-variable solvers can
            // work on it.
            Func<double, object, double> lineFunction =
                    (double alpha, object obj) =>
                    {
                        ioTmp.Set(ioP);
                        ioTmp.Add(alpha, ioDir);

                        return function(ioTmp.Array, obj);
                    };

            MinimumBracketer bracketer = new MinimumBracketer(version, lineFunction);
            BrentMinimizer brentMinimizer = new BrentMinimizer(version, lineFunction);

            // An explicit LinePrecision overrides the 100 * Precision default.
            brentMinimizer.Precision = linePrecision != null ? (double)linePrecision : 100 * precision;

            // First bracket the position of the minimum of the function in the given direction
            if (bracketer.Bracket(inUserData))
            {
                double xMin;
                double fxMin;
                
                double xMax; // out params not used
                double fxMax; //

                // Then use the Brent's method to achieve the accurate position of the minimum
                brentMinimizer.SearchMinimum(bracketer.IntervalStart, bracketer.IntervalEnd, inUserData, out xMin, out fxMin, out xMax, out fxMax);

                // The point moves only when Brent finds a strictly lower value, so fval never
                // increases.
                if (fxMin < ioFVal)
                {
                    // Dir is scaled in place by the step, so the caller's direction becomes the
                    // actual displacement.
                    ioDir.Multiply(xMin);
                    ioP.Add(ioDir);

                    ioFVal = fxMin;
                }

                return true;
            }

            // Returns false when bracketing gives up; the point and value stay unchanged.
            return false;
        }
    }
}
