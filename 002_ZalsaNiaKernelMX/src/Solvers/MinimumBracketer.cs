/*
 * Finds three points xa, xb, xc that bracket a local minimum of the function, with f at the middle
 * point xb not above f at either end. Bracket starts from the two caller-set initial points,
 * orders them so the function falls from xa to xb, then keeps stepping past xc by golden-ratio
 * growth or parabolic extrapolation until the function stops falling. The results stay in fields
 * read through the Interval and F properties, so they are meaningful only after Bracket returns
 * true, and each call overwrites them.
 */
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.MX.Solvers
{
    /// <summary>
    /// Class that can calculate initial interval for
    /// golden Section minimum search.
    /// </summary>
    public sealed class MinimumBracketer
    {
        ZalsaNia.Kernel.SX.Version version;
        System.Func<double, object, double> function;
        double initialXA;
        double initialXB = 1.0;

        double xa = 0;
        double xb = 0;
        double xc = 0;
        double fa = 0;
        double fb = 0;
        double fc = 0;

        /// <summary>
        /// Default growth factor. For example, with xa = 0 and xb = 1 after ordering, the first xc
        /// is 1 + 1.618 * (1 - 0) = 2.618.
        /// </summary>
        const double golden_ratio = 1.618034;
        /// <summary>
        /// Stands in for the parabola denominator when the three points are almost collinear, so
        /// the division never hits zero.
        /// </summary>
        const double verysmall_number = 1e-21;

        /// <summary>
        /// Caps parabolic extrapolation at ulim = xb + growLimit * (xc - xb), i.e. 110 times the
        /// last segment by default.
        /// </summary>
        double growLimit = 110.0;
        int iterationMaxCount = 1000;

        /// <summary>
        /// Construct a new minimum bracketer
        /// </summary>
        /// <param name="inVersion">Solver version.</param>
        /// <param name="inFunction">The function.</param>
        public MinimumBracketer(ZalsaNia.Kernel.SX.Version inVersion, System.Func<double, object, double> inFunction)
        {
            version = inVersion;
            function = inFunction;
        }

        /// <summary>
        /// Grow limit
        /// </summary>
        public double GrowLimit
        {
            get { return growLimit; }
            set { growLimit = value; }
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
        /// Xa value
        /// </summary>
        public double InitialIntervalStart
        {
            get { return initialXA; }
            set { initialXA = value; }
        }

        /// <summary>
        /// Xb value
        /// </summary>
        public double InitialIntervalEnd
        {
            get { return initialXB; }
            set { initialXB = value; }
        }

        /// <summary>
        /// Xa value
        /// </summary>
        public double IntervalStart
        {
            get { return xa; }
        }

        /// <summary>
        /// Xc value
        /// </summary>
        public double IntervalEnd
        {
            get { return xc; }
        }

        /// <summary>
        /// Xb value
        /// </summary>
        public double IntervalPoint
        {
            get { return xb; }
        }

        /// <summary>
        /// Fa value
        /// </summary>
        public double FStart
        {
            get { return fa; }
        }

        /// <summary>
        /// Fc value
        /// </summary>
        public double FEnd
        {
            get { return fc; }
        }

        /// <summary>
        /// Fb value
        /// </summary>
        public double FPoint
        {
            get { return fb; }
        }

        /// <summary>
        /// Performs the search.
        /// </summary>
        /// <returns>True if succeded, otherwise false.</returns>
        public bool Bracket(object inUserData)
        {
            // simple assignment
            xa = initialXA;
            xb = initialXB;

            // function value in xa, xb
            fa = function(xa, inUserData);
            fb = function(xb, inUserData);

            // After this swap, moving from xa through xb goes downhill, so the search always
            // extends beyond xb, leftward when the initial start was the higher point.
            if (fa < fb)
            {
                Object.Swap(ref xa, ref xb);
                Object.Swap(ref fa, ref fb);
            }

            // initial interval parmams
            xc = xb + golden_ratio * (xb - xa);
            fc = function(xc, inUserData);

            double temp;

            int iter = 0;
            // While fc < fb the function is still falling at xc, so no minimum is bracketed yet.
            while (fc < fb)
            {
                // r, q and the division give u, the x of the vertex of the parabola through the
                // three current points.
                double r = (xb - xa) * (fb - fc);
                double q = (xb - xc) * (fb - fa);

                double u;
                double denominator;
                temp = q - r;
                if (System.Math.Abs(temp) < verysmall_number)
                    denominator = 2.0 * verysmall_number;
                else
                    denominator = 2.0 * temp;

                u = xb - ((xb - xc) * q - (xb - xa) * r) / denominator;

                double ulim = xb + growLimit * (xc - xb);

                // Checked before any new evaluation; on failure the fields keep the last,
                // unbracketed triple.
                if (iter > iterationMaxCount)
                {
                    return false;
                }

                iter++;

                // Is u between xb and xc with zero
                if ((u - xc) * (xb - u) > 0.0)
                {
                    temp = function(u, inUserData);
                    if (temp < fc)
                    {
                        // f(u) below fc, which is below fb, so (xb, u, xc) brackets a minimum.
                        xa = xb;
                        xb = u;
                        fa = fb;
                        fb = temp;
                        break;
                    }
                    else if (temp > fb)
                    {
                        // f(u) above fb, so (xa, xb, u) brackets a minimum.
                        xc = u;
                        fc = temp;
                        break;
                    }
                    // The parabola gave no bracket, so fall back to a golden-ratio step past xc.
                    u = xc + golden_ratio * (xc - xb);
                    temp = function(u, inUserData);
                }
                else if ((u - ulim) * (ulim - xc) >= 0.0)
                {
                    // Vertex lies at or beyond the growth limit, so clamp it to ulim.
                    u = ulim;
                    temp = function(u, inUserData);
                }
                else if ((u - ulim) * (xc - u) > 0.0)
                {
                    temp = function(u, inUserData);
                    // Still falling between xc and ulim: shift the triple forward once and take a
                    // further golden step from the new xc.
                    if (temp < fc)
                    {
                        xb = xc;
                        xc = u;
                        u = xc + golden_ratio * (xc - xb);
                        fb = fc;
                        fc = temp;
                        temp = function(u, inUserData);
                    }
                }
                else
                {
                    u = xc + golden_ratio * (xc - xb);
                    temp = function(u, inUserData);
                }

                // Drop the oldest point; the loop test then decides whether (xb, xc, u) is a
                // bracket.
                xa = xb;
                xb = xc;
                xc = u;
                fa = fb;
                fb = fc;
                fc = temp;
            }

            // A leftward search ends with xa > xc; swapping ensures IntervalStart <= IntervalEnd,
            // with xb still between them.
            if (xa > xc) // Swap if boundaries are inverted
            {
                Object.Swap(ref xa, ref xc);
                Object.Swap(ref fa, ref fc);
            }

            return true;
        }
    }
}
