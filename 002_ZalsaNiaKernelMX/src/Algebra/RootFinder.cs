using System;
using ZalsaNia.Kernel.SX;
using Math = System.Math;

namespace ZalsaNia.Kernel.MX.Algebra
{
/// <summary>
/// This class find, numerically, roots of polynomials.
/// </summary>
public static class RootFinder
{
	/// <summary>
	/// Precision used in computations. Absolute value.
	/// </summary>
	private const double TOLERANCE = 1.0e-12;

    //It produce unacurate result with big results (not a critical problem)
    //and overflow with numbers within [+-1e-203, +-1e-307]
    public static int Find2DObsolete(double inA, double inB, double inC, out double outX1, out double outX2)
    {
	    outX1 = 0.0;
	    outX2 = 0.0;

	    // A and B too small compared with C.
	    if (Math.Abs(inA) <= Math.Abs(inB) * 1.0e-12 && Math.Abs(inA) <= Math.Abs(inC) * 1.0e-12)
	    {
		    // B too small compared with C.
		    if (Math.Abs(inB) <= Math.Abs(inC) * 1.0e-12)
			    return 0;
		    // Degenerate linear case bx + c = 0, reported as one double root.
		    outX1 = outX2 = -inC / inB;
		    return 1;
	    }

	    double delta = inB * inB - 4.0 * inA * inC;
	    // Discriminant tolerance is relative to b^2, so values within it count as a double root.
	    double tolerance = inB * inB * 1.0e-12;

	    // No real roots.
	    if (delta < -tolerance)
		    return 0;

	    // One double root.
	    if (delta < tolerance)
	    {
		    outX1 = outX2 = -inB / (2.0 * inA);
		    return 1;
	    }

	    // Two different roots.
	    delta = Math.Sqrt(delta);
	    outX1 = (-inB - delta) / (2.0 * inA);
	    outX2 = (-inB + delta) / (2.0 * inA);

	    // Sort roots.
	    if (outX1 > outX2)
		    SX.Double.Swap(ref outX1, ref outX2);
	    return 2;
    }


	/// <summary>
	/// Finds real roots of a second order polynomial of type aX^2+bX+c.
	/// </summary>
	/// <param name="inA">The "a" coefficient or polynomial.</param>
	/// <param name="inB">The "b" coefficient or polynomial.</param>
	/// <param name="inC">The "c" coefficient or polynomial.</param>
	/// <param name="outX1">The first root.</param>
	/// <param name="outX2">The second root.</param>
	/// <returns>Number of real roots of the polynomial.</returns>
    public static int Find2D(double inA, double inB, double inC, out double outX1, out double outX2)
    {
        outX1 = 0.0;
        outX2 = 0.0;

        // A and B too small compared with C.  detection pretty useless => root accuracy already lost
        if (Math.Abs(inA) <= Math.Abs(inB) * 1.0e-12 && Math.Abs(inA) <= Math.Abs(inC) * 1.0e-12)
        {
            // B too small compared with C.
            if (Math.Abs(inB) <= Math.Abs(inC) * 1.0e-12)
                return 0;
            outX1 = outX2 = -inC / inB;
            return 1;
        }

        // Exact comparisons: no tolerance is applied to the discriminant.
        double delta = inB * inB - 4.0 * inA * inC;

        // No real roots.
        if (delta < 0.0)
            return 0;

        // One double root.
        if (delta == 0.0)
        {
            outX1 = outX2 = -inB / (2.0 * inA);
            return 1;
        }

        // Two different roots.  sqrt is not dangerous...
        delta = Math.Sqrt(delta);

        //after development of delta because if inA o inB are to small we should have numerical problem that we can not handle
        //to prevent overflow in computed delta (ex 1e-208) because of A*C of inA and inC are too small we have to use an alternative formula
        if (inB >= 0.0)
        {
            outX1 = (-inB - delta) / (2.0 * inA);
            outX2 = (2.0 * inC) / (-inB - delta); // alternative formula
        }
        else
        {
            outX1 = (2.0 * inC) / (-inB + delta); // alternative formula
            outX2 = (-inB + delta) / (2.0 * inA);
        }

        // Sort roots.
        SX.Math.Sort(ref outX1, ref outX2);

        return 2;
    }

    /// <summary>
    /// This method computes the roots of a polynomial with Sturm algorithm and bisection algorithm.
    /// </summary>
    /// <remarks>
    /// It uses square-free decomposition. Polynomial must be normalized, so that we have P(x)=b_n*x^n+...+b_0,
    /// with b_n=1
    /// </remarks>
    /// <param name="inPolynomial">The input polynomial.</param>
    /// <param name="inDigits">The precision of the roots in decimal digits.</param>
    /// <param name="outRoots">The roots of the polynomial. The array must be at least [<see cref="Polynomial.Degree"/>] in size.</param>
    /// <returns>The number of roots.</returns>
    public static int Find(Polynomial inPolynomial, int inDigits, double[] outRoots)
    {
	    // Cauchy-type bound 1 + max|a_i/a_n|; e.g. x^2-3x+2 gives 4, and every real root lies in
	    // [-4, 4].
	    double inBound = GetBound(inPolynomial);
	    return Find(inPolynomial, -inBound, inBound, inDigits, outRoots);
    }

    /// <summary>
    /// Computes an absolute bound of the roots of the polynomial.
    /// </summary>
    /// <param name="inPolynomial">Input polynomial.</param>
    /// <returns>The absolute bound.</returns>
    private static double GetBound(Polynomial inPolynomial)
    {
	    int degree = inPolynomial.Degree;
	    if (degree < 1)
		    return -1.0;     // no much info
	    double invDom_coef = 1.0 / inPolynomial[degree];
	    double bound = 0.0;
	    for (int i = 0; i < degree; ++i)
	    {
		    double c = Math.Abs(inPolynomial[i]) * invDom_coef;    // normalize c_coef add the x^n coef too
		    if (c > bound)
			    bound = c;

	    }
	    return 1.0 + bound;
    }

    /// <summary>
    /// This method algorithm could be improved.
    /// </summary>
    private static int Find(Polynomial inPolynomial, double inMin, double inMax, int inDigits, double[] outRoots)
    {

	    if (inPolynomial.Degree == 1) // the algo should be improved
	    {
		    if (inPolynomial[1] != 0.0)
		    {
			    outRoots[0] = -inPolynomial[0] / inPolynomial[1]; // write the outRoot
			    return (outRoots[0] >= inMin && outRoots[0] <= inMax) ? 1 : 0;//OutRoots in bound
		    }
		    else
			    return 0; // 0 root = no min no max

	    }
	    // get the derivative
	    Polynomial deriv = new Polynomial(inPolynomial.Degree);
	    for (int i = inPolynomial.Degree; i >= 1; i--)
		    deriv[i - 1] = i * inPolynomial[i];
	    // get monotone intervals (by finding its roots)
	    int nMin = Find(deriv, inMin, inMax, inDigits, outRoots);
	    double outRoot; // result
	    // test all extremum as new bound(max or min?)
	    int n = 0; // number of real 'roots' in bound
	    //compute on interval where function is monotone (either increasing or decreasing) so only 1 'root' (as extremum are included)
	    //calling bissection seems strange because it is based on a 'bissection'... but only with monotone function.
	    //anyway existing code did that...
	    double[] roots = new double[nMin + 1]; // added inmin and inmax, so we need 2 more bucket (extrema start and end are not included)
	    if (nMin > 0)
	    {
		    if (Bisection(inPolynomial, inMin, outRoots[0], inDigits, out outRoot))
			    roots[n++] = outRoot; // adding the bound roots.mak :)
        	     
		    for (int i = 0; i <= nMin - 2; i++)
		    {
			    if (Bisection(inPolynomial, outRoots[i], outRoots[i + 1], inDigits, out outRoot)) // i, i+1, robust...
				    roots[n++] = outRoot;
		    }

		    if (Bisection(inPolynomial, outRoots[nMin - 1], inMax, inDigits, out outRoot))
			    roots[n++] = outRoot;
	    }
	    else if (Bisection(inPolynomial, inMin, inMax, inDigits, out outRoot))
		    roots[n++] = outRoot;

	    if (n > 0)
	    {
		    nMin = 1; // n =count =>RK no there is is a covering double root problem
		    outRoots[0] = roots[0];
		    for (int i = 1; i < n; i++)
		    {
			    // Roots found at a shared interval end are reported twice; close neighbours are
			    // merged.
			    if (Math.Abs(roots[i] - roots[i - 1]) > 1.0e-12) // not already in or not a double root.
				    outRoots[nMin++] = roots[i];
		    }
		    return nMin; // Number of different roots
	    }
	    return 0; // No roots.
    }

    /// <summary>
    /// This method finds the zero of the polynomial between Min and Max using Bisection method.
    /// Only works if P(Min).P(Max) is negative.
    /// </summary>
    /// <param name="inPolynomial">The polynomial whose real root is to find.</param>
    /// <param name="inMin">The minimum value to search roots for. Must be less than <paramref name="inMax"/>.</param>
    /// <param name="inMax">The maximum value to search roots for. Must be greater than <paramref name="inMin"/>.</param>
    /// <param name="inDigits">Decimal digits of precision of result.</param>
    /// <param name="outRoot">The root found.</param>
    private static bool Bisection(Polynomial inPolynomial, double inMin, double inMax, int inDigits, out double outRoot)
    {
	    double minValue = inPolynomial.GetValue(inMin);
	    // A near-zero endpoint is returned directly, which also catches roots of even multiplicity
	    // where there is no sign change.
	    if (Math.Abs(minValue) <= RootFinder.TOLERANCE)
	    {
		    outRoot = inMin;
		    return true;
	    }

	    double maxValue = inPolynomial.GetValue(inMax);
	    if (Math.Abs(maxValue) <= RootFinder.TOLERANCE)
	    {
		    outRoot = inMax;
		    return true;
	    }

	    outRoot = double.MaxValue;

	    if (minValue * maxValue > 0.0) // there is no root between [inMin, inMax]
		    return false;

	    double diff = Math.Log(inMax - inMin);
	    //in fact pow(2, iterationCount) is needed... to get a result with precision = inDigits
	    //in fact if f(outRoot) == 0.0 previously then we have a better result that can be issued BUT we are losing performance when checking it
	    //we could have defined a performance version without a paranoiac test (very rare case in which we end with an error of 1.0e-xx of the result...)
	    //anyway if something could be improved does what the report says, don't expect performance improvment and too numerical optimization: it is based on a bissection!
	    //it would be better to use Brent algorithm instead!!!! (check SIAH version 1 or 2)
	    double log10 = (double) inDigits * Math.Log(10.0);
	    // Halvings needed to shrink the width below 10^-inDigits: log2(width) + inDigits*log2(10),
	    // rounded; width 8 with 12 digits gives 43.
	    int iterations = (int) ((diff + log10) / Math.Log(2.0) + 0.5);

	    for (int i = 0; i < iterations; ++i)
	    {
		    outRoot = 0.5 * (inMin + inMax);

		    double value = inPolynomial.GetValue(outRoot);
		    double sign = value * minValue;

		    if (sign < 0.0)
		    {
			    inMax = outRoot;
			    maxValue = value;
		    }
		    else if (sign > 0.0)
		    {
			    inMin = outRoot;
			    minValue = value;
		    }
		    else
			    break;
	    }

	    return true;
    }
}
}
