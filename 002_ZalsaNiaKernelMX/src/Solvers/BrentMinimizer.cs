using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.MX.Solvers
{
    /// <summary>
    /// Implementation of the Brent's algorithm to search a function minimum.
    /// </summary>
    public sealed class BrentMinimizer
    {
        ZalsaNia.Kernel.SX.Version version;

        double precision = 1e-7;
        int iterationMaxCount = 50;
        System.Func<double, object, double> function;
        /// <summary>
        /// This is (3 - sqrt(5)) / 2, the fraction of the larger part used for a golden-section
        /// step.
        /// </summary>
        private static readonly double golden = 0.381966;

        /// <summary>
        /// Construct a new Brent's minimizer.
        /// </summary>
        /// <param name="inVersion">Solver version.</param>
        /// <param name="inFunction">The function.</param>
        public BrentMinimizer(ZalsaNia.Kernel.SX.Version inVersion, System.Func<double, object, double> inFunction)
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
        /// <param name="outX">The X of the found minimum.</param>
        /// <param name="outF">The Y of the found minimum.</param>
        /// <param name="outXMin">A point on the left of the error range.</param>
        /// <param name="outXMax">A point on the right of the error range.</param>
        public void SearchMinimum(
            double inXMin,
            double inXMax,
            object inUserData,
            out double outX,
            out double outF,
            out double outXMin,
            out double outXMax)
        {
            double xMinimum, toleranceReal, toleranceDouble, gSection, parabola, fVal, xParabola, xGSection;

            double xMin = inXMin;
            double xMax = inXMax;
            int iter = iterationMaxCount;

            double xLow, xUp, xGuess;
            // All three remembered points start at the right end, not the midpoint.
            xUp = xGuess = xLow = xMax; // simple assignment
            xMinimum = xLow; // initial guess

            double fLow, fUp;
            // fLow and fUp start equal to fMin, so the first pass with gSection zero takes a
            // golden step.
            fUp = fLow = function(xMinimum, inUserData); // simple assignment
            double fMin = fLow; // initial value

            parabola = gSection = 0;

            do
            {
                xGSection = 0.5 * (xMin + xMax);
                // The tolerance is relative to |x| plus an absolute floor: with precision 1e-7 and
                // x = 2 it is 2.25e-7.
                toleranceReal = precision * System.Math.Abs(xMinimum) + 0.25 * precision;
                toleranceDouble = 2 * toleranceReal;
                // Stops when the interval, measured around xMinimum, is within twice the
                // tolerance.
                if (System.Math.Abs(xMinimum - xGSection) <= (toleranceDouble - 0.5 * (xMax - xMin)))
                {
                    break;
                }

                if (System.Math.Abs(gSection) > toleranceReal)
                {
                    // Parabola through xMinimum, xUp and xLow; the step is numerator / a2.
                    double a1 = (xMinimum - xUp) * (fMin - fLow);
                    double a2 = (xMinimum - xLow) * (fMin - fUp);

                    double numerator = (xMinimum - xLow) * a2 - (xMinimum - xUp) * a1;
                    a2 = 2 * (a2 - a1);
                    // The sign moves into numerator so that a2 is non-negative from here on.
                    if (a2 > 0) // take the sign
                    {
                        numerator = -numerator;
                    }

                    a2 = System.Math.Abs(a2);

                    // tmp holds the step from two iterations back; a parabolic step must be less
                    // than half of it, or the method falls back to golden section.
                    double tmp = gSection;
                    gSection = parabola;

                    // If the parabolic step is not acceptable, the step is taken by a golden ratio
                    if (System.Math.Abs(numerator) >= System.Math.Abs(0.5 * a2 * tmp) || numerator <= a2 * (xMin - xMinimum) || numerator >= a2 * (xMax - xMinimum))
                    {
                        if (xMinimum >= xGSection)
                        {
                            gSection = xMin - xMinimum;
                        }
                        else
                        {
                            gSection = xMax - xMinimum;
                        }

                        parabola = golden * gSection;
                    }
                    else
                    {
                        parabola = numerator / a2;
                        xParabola = xMinimum + parabola;

                        // If the point is too close to the ends of the interval, step by the tolerance toward the middle
                        if (((xParabola - xMin) < toleranceDouble) || ((xMax - xParabola) < toleranceDouble))
                        {
                            // Near an end, it steps by only the tolerance, toward the midpoint, so
                            // the function is not evaluated almost on the boundary.
                            parabola = ((xGSection - xMinimum) < 0.0) ? -System.Math.Abs(toleranceReal) : System.Math.Abs(toleranceReal);
                        }
                    }
                }
                else  // If the step is too small, the step is taken by a golden ratio
                {
                    // The golden step goes into the larger of the two parts on either side of
                    // xMinimum.
                    if (xMinimum >= xGSection)
                    {
                        gSection = xMin - xMinimum;
                    }
                    else
                    {
                        gSection = xMax - xMinimum;
                    }
                    parabola = golden * gSection;
                }

                // return the greater, when the point step of size tol must not be less
                xGuess = System.Math.Abs(parabola) >= toleranceReal ? xMinimum + parabola :
                    parabola > 0.0 ? xMinimum + System.Math.Abs(toleranceReal) :
                    xMinimum - System.Math.Abs(toleranceReal);
                fVal = function(xGuess, inUserData); // Calculate the new value of y = f(x)

                // On ties the new point becomes the best point, and the side past the old best
                // point is dropped from the interval.
                if (fVal <= fMin)
                {
                    if (xGuess >= xMinimum)
                    {
                        xMin = xMinimum;
                    }
                    else
                    {
                        xMax = xMinimum;
                    }

                    xLow = xUp;
                    xUp = xMinimum;
                    xMinimum = xGuess;

                    fLow = fUp;
                    fUp = fMin;
                    fMin = fVal;
                }
                else
                {
                    // Determines the minimum position !!!
                    if (xGuess < xMinimum)
                    {
                        xMin = xGuess;
                    }
                    else
                    {
                        xMax = xGuess;
                    }

                    // When worse than the best, the new point narrows the interval and may replace
                    // one of the two remembered points used for the parabola.
                    if ((fVal <= fUp) || (xUp == xMinimum))
                    {
                        xLow = xUp;
                        xUp = xGuess;

                        fLow = fUp;
                        fUp = fVal;
                    }
                    else if ((fVal <= fLow) || (xLow == xMinimum) || (xLow == xUp))
                    {
                        xLow = xGuess;

                        fLow = fVal;
                    }
                }
            }
            while (--iter > 0);

            outX = xMinimum;
            outF = fMin;
            outXMin = xMin;
            outXMax = xMax;
        }
    }
}
