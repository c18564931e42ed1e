using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.MX.Solvers
{
    /// <summary>
    /// Implementation of the Golden Section algorithm to search a minimum.
    /// </summary>
    public sealed class GoldenSectionMinimizer
    {
        ZalsaNia.Kernel.SX.Version version;

        double precision = 1e-7;
        System.Func<double, object, double> function;

        /// <summary>
        /// invphi is about 0.618 and invphi2 about 0.382; invphi2 = 1 - invphi, so one interior
        /// point carries over to the next step.
        /// </summary>
        static readonly double invphi = 0.5 * (System.Math.Sqrt(5.0) - 1.0); // Inverse Golden Ratio
        static readonly double invphi2 = 0.5 * (3 - System.Math.Sqrt(5.0)); // Square of the Inverse Golden Ratio

        /// <summary>
        /// Construct a new Golden Section minimizer.
        /// </summary>
        /// <param name="inVersion">Solver version.</param>
        /// <param name="inFunction">The function.</param>
        public GoldenSectionMinimizer(ZalsaNia.Kernel.SX.Version inVersion, System.Func<double, object, double> inFunction)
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
        /// Tries to find the minimum of the function.
        /// </summary>
        /// <param name="inXMin">The left of the function's range.</param>
        /// <param name="inXMax">The right of the function's range.</param>
        /// <param name="inUserData">User data that will be passed on function calls, could be null.</param>
        /// <param name="outXMin">The left of the final range.</param>
        /// <param name="outXMax">The right of the final range.</param>
        /// <param name="outFXMin">The function's value at outXMin.</param>
        /// <param name="outFXMax">The function's value at outXMax.</param>
        public void SearchMinimum(
                double inXMin,
                double inXMax,
                object inUserData,
                out double outXMin,
                out double outXMax,
                out double outFXMin,
                out double outFXMax
        )
        {
            double xa = inXMin, xb = inXMax;
            ZalsaNia.Kernel.SX.Math.Sort(ref xa, ref xb); // swaps if xa > xb
            double Guaranteederror = xb - xa;

            // An interval already within precision is returned as it is, with both ends evaluated.
            if (Guaranteederror <= precision)
            {
                outXMin = xa;
                outXMax = xb;
                outFXMin = function(xa, inUserData);
                outFXMax = function(xb, inUserData);
                return;
            }

            // The count is fixed in advance: each step shrinks the interval by invphi, so 1 to
            // 1e-7 takes ceil(ln 1e-7 / ln 0.618) = 34 steps.
            int iterationsNumber = (int)System.Math.Ceiling(System.Math.Log(precision / Guaranteederror) / System.Math.Log(invphi));

            double xc = xa + invphi2 * Guaranteederror;
            double xd = xa + invphi * Guaranteederror;

            // NaN means no end value was kept yet; the end is evaluated after the loop only if it
            // is still NaN.
            double fXCMax = double.NaN;
            double fXDMin = double.NaN;

            double fc = function(xc, inUserData);
            double fd = function(xd, inUserData);

            for (int index = 0; index < iterationsNumber; ++index)
            {
                if (fc < fd)
                {
                    xb = xd;
                    fXDMin = fd;

                    // The old xc becomes the new xd, so each step costs a single new evaluation.
                    xd = xc;
                    fd = fc;

                    Guaranteederror = invphi * Guaranteederror;

                    xc = xa + invphi2 * Guaranteederror;
                    fc = function(xc, inUserData);
                }
                else
                {
                    xa = xc;
                    fXCMax = fc;

                    xc = xd;
                    fc = fd;

                    Guaranteederror = invphi * Guaranteederror;

                    xd = xa + invphi * Guaranteederror;
                    fd = function(xd, inUserData);
                }
            }

             // The final range is the sub-interval holding the lower interior point, with an end
             // value reused from the loop when one is known.
             if (fc < fd)
            {
                if (double.IsNaN(fXCMax))
                {
                    fXCMax = function(xa, inUserData);
                }

                outXMin = xa;
                outXMax = xd;
                outFXMin = fXCMax;
                outFXMax = fd;
            }
            else
            {
                if (double.IsNaN(fXDMin))
                {
                    fXDMin = function(xb, inUserData);
                }

                outXMin = xc;
                outXMax = xb;
                outFXMin = fc;
                outFXMax = fXDMin;
            }
        }
    }
}
