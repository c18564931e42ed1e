using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using Math = System.Math;

namespace ZalsaNia.Kernel.MX.Algebra {
  public class PolynomialList : ZalsaNia.Kernel.SX.Collections.Generic.List<Polynomial> {
    public PolynomialList() {
    }
    public PolynomialList(int inCapacity)
        : base(inCapacity) {
    }
  }

  /// <summary>
  /// This class contains an algebraic polynomial.
  /// </summary>
  public sealed class Polynomial : DoubleList {
    /// <summary>
    /// Relative precisio when computing with polynomials coefficients.
    /// </summary>
    private const double Precision = 1.0e-12;

    /// <summary>
    /// Creates a null polynomial: P(x)=0.
    /// </summary>
    public Polynomial() {
    }

    /// <summary>
    /// Creates a polynomial with inCount null coefficients.
    /// </summary>
    /// <param name="inCount">The total number of coefficient of the polynomial.</param>
    public Polynomial(int inCount)
        : base(inCount) {
      // Coefficient i is stored at index i, lowest degree first.
      this.AddRange(0.0, inCount);
    }

    /// <summary>
    /// Create an instance from an array of coefficients.
    /// </summary>
    /// <param name="inCoeffs">You can specify any number of coefficients in constructor arguments, for instance
    /// the constructor with P(x)=1, 0.2, 0.3, 0.4, will produce P(x)=0.4x^3+0.3x^2+0.2x+1.</param>
    public Polynomial(params double[] inCoeffs)
        : base(inCoeffs.Length) {
      this.AddRange(inCoeffs);
    }

    /// <summary>
    /// Copies a polynomial.
    /// </summary>
    /// <param name="inOriginal">The original polynomial.</param>
    public Polynomial(Polynomial inOriginal)
        : base(inOriginal) {
    }

    /// <summary>
    /// The degree of polynomial.
    /// </summary>
    public int Degree {
      get {
        // All coef after [Degree] are nuls.
        for (int i = this.Count - 1; i >= 0; --i)
          if (this[i] != 0)
            return i;

        // -1 denotes the zero polynomial, including an empty list.
        return -1;
      }
    }

    /// <summary>
    /// Computes the value of the polynomial at the abscissa x.
    /// </summary>
    /// <param name="inX">The x abscissa.</param>
    /// <returns>The value of the polynomial at x.</returns>
    public double GetValue(double inX) {
      int degree = this.Degree;

      if (degree == -1)
        return 0;

      // Use Horner scheme.
      double value = this[degree];
      for (int i = degree - 1; i >= 0; --i)
        value = value * inX + this[i];

      return value;
    }

    /// <summary>
    /// Computes the derivative of the polynomial at the abscissa x.
    /// </summary>
    /// <param name="inX">The x abscissa.</param>
    /// <returns>The derivative of the polynomial at x.</returns>
    public double GetDerivative(double inX) {
      int degree = this.Degree;

      if (degree <= 0)
        return 0;

      // Use Horner scheme.
      double value = degree * this[degree];
      // Horner on the derivative coefficients i*a[i]; for 3x^2+2x+1 at x=2 it gives 6*2+2 = 14.
      for (int i = degree - 1; i >= 1; --i)
        value = value * inX + i * this[i];

      return value;
    }

    /// <summary>
    /// Computes the derivative of the polynomial.
    /// </summary>
    /// <returns>The derivative polynomial.</returns>
    public Polynomial GetDerivative() {
      int degree = this.Degree;

      if (degree <= 0)
        return new Polynomial(1);

      Polynomial derivativePolynomial = new Polynomial(degree);

      for (int i = degree; i >= 1; --i)
        derivativePolynomial[i - 1] = i * this[i];
      return derivativePolynomial;
    }

    /// <summary>
    /// Sets the value and derivative at both ends to construct cubic polynomial.
    /// </summary>
    public void SetHermite(double inY0, double inD0, double inY1, double inD1) {
      this.Count = 4;
      this[0] = inY0;
      this[1] = inD0;
      // Cubic on [0,1] with p(0)=Y0, p'(0)=D0, p(1)=Y1, p'(1)=D1; e.g. Y0=0, D0=0, Y1=1, D1=0
      // gives 3x^2-2x^3.
      this[2] = -inD1 - 2 * inD0 + 3 * (inY1 - inY0);
      this[3] = (inD0 + inD1) + 2 * (inY0 - inY1);
    }

    /// <summary>
    /// Performs the Euclidean division of two polynomials.
    /// </summary>
    /// <param name="inNumerator">The dividend polynomial.</param>
    /// <param name="inDenominator">The divisor polynomial.</param>
    /// <param name="outQuotient">The resulting quotient of the Euclidean division.</param>
    /// <param name="outRemainder">The resulting remainder of the Euclidean division.</param>
    public static void EuclideanDivision(Polynomial inNumerator, Polynomial inDenominator, out Polynomial outQuotient, out Polynomial outRemainder) {
      int reste_deg = inNumerator.Degree;
      int pol_deg = inDenominator.Degree;
      if (pol_deg < 0)
        throw new DivideByZeroException();
      else if (reste_deg < pol_deg) {
        outQuotient = new Polynomial(1);
        outRemainder = new Polynomial(inNumerator);
        return;
      }
      else {
        outQuotient = new Polynomial(reste_deg - pol_deg + 1);
        outRemainder = new Polynomial(inNumerator);

        double dominantCoeff = inDenominator[pol_deg];

        int i;
        // Leading remainder term is forced to zero each pass, so the degree strictly drops and the
        // loop ends.
        while ((i = outRemainder.Degree) >= pol_deg) {
          double coef = outRemainder[i] / dominantCoeff;

          outQuotient[i - pol_deg] += coef; // Accumulate
          for (int k = 0; k < pol_deg; k++)
            outRemainder[i - pol_deg + k] -= coef * inDenominator[k];

          // Degree of remainder is redued by 1, or more.
          outRemainder[i] = 0.0;
        }
        return;
      }
    }

    /// <summary>
    /// Returns the norm, max absolute value of all coefficients.
    /// </summary>
    /// <returns>The norm of the polynomial.</returns>
    private double GetNorm() {
      int polDeg = this.Degree;
      double norm = 0.0;
      for (int i = 0; i <= polDeg; ++i)
        if (Math.Abs(this[i]) > norm)
          norm = Math.Abs(this[i]);
      return norm;
    }

    /// <summary>
    /// This method computes the geatest common divisor (GCD) of two polynomials.
    /// </summary>
    /// <param name="inP1">The first polynomial.</param>
    /// <param name="inP2">The second polynomial.</param>
    /// <returns>The resulting GCD.</returns>
    public static Polynomial GCD(Polynomial inP1, Polynomial inP2) {
      // Copy polynomials.
      Polynomial p1 = new Polynomial(inP1);
      Polynomial p2 = new Polynomial(inP2);
      Polynomial remainder = null;

      // Check if inP1 has higher degree than inP2.
      if (p1.Degree < p2.Degree)
        SX.Object.Swap(ref p1, ref p2);

      // Normalize polynomials, with precision based on the original max norm
      // This avoids computations on null higher degree polynomials like (1,0,1e-16) at step i+1 for
      // a polynomial of full coefficients (1,-3,4e-14,-12364e-8,1) at step 0
      p1.Normalize(0.0);
      double norm1 = p1.GetNorm();
      p2.Normalize(0.0);
      double norm2 = p2.GetNorm();

      while (p2.Degree >= 0) {
        Polynomial quotient;
        EuclideanDivision(p1, p2, out quotient, out remainder);
        // Remainder coefficients tiny relative to the input norms are treated as zero, otherwise
        // rounding residue would keep the Euclidean loop going.
        remainder.Normalize(Math.Max(norm1, norm2));
        p1 = p2;
        norm1 = norm2;
        p2 = remainder;
        norm2 = remainder.GetNorm();
      }

      // Result is monic, or the normalized form of p1 when p2 is zero at the start.
      return p1;
    }

    /// <summary>
    /// Puts the polynomial in the form x^n+...+a0, for instance:
    ///   4x^5+2x^4+8x^3+4x^2+2x+6 will be normalized into:
    ///   x^5+0.5x^4+2x^3+x^2+0.5x+1.5
    /// </summary>
    private void Normalize(double inNorm) {
      // Degree of polynomial.
      int degree = this.Degree;
      if (degree < 0)
        return;

      // Normalize with same precision as polynomial
      if (inNorm > 0.0) {
        // This avoids computation on polynomials whose highest absolute coefficient (in x^n) is not significant
        // compared to the other absolute coefficients (in x^i).
        double absNorm = this.GetNorm();
        double tol = inNorm * Precision;
        // Whole polynomial is below the relative tolerance: collapse to the zero polynomial.
        if (absNorm < tol) {
          this.Clear();
          this.Add(0.0);
          return;
        }
        // Only negligible leading coefficients are dropped; the scan stops at the first
        // significant one.
        for (int i = degree; i >= 0; --i)
          if (SX.Double.EqualsMixed(this[i], 0.0, tol * absNorm))
            this.RemoveAt(i);
          else
            break;

        degree = this.Degree;
        if (degree < 0)
          return;
      }

      double inverse = 1.0 / this[degree];

      // Let coefficient of highest degree at exactly one.
      for (int i = 0; i < degree; ++i)
        this[i] *= inverse;

      this[degree] = 1.0;
    }

    /// <summary>
    /// Adds two polynomials.
    /// </summary>
    /// <param name="inP1">The first polynomial.</param>
    /// <param name="inP2">The second polynomial.</param>
    /// <returns>The resulting polynomial.</returns>
    public static Polynomial Add(Polynomial inP1, Polynomial inP2) {
      // Sort polynomials by degrees...
      Polynomial p1, p2;
      int deg1 = inP1.Degree;
      int deg2 = inP2.Degree;
      if (deg1 >= deg2) {
        p1 = inP1;
        p2 = inP2;
      }
      else {
        p1 = inP2;
        p2 = inP1;
        SX.Object.Swap(ref deg1, ref deg2);
      }

      // Add polynomials.
      int degree;
      Polynomial result = new Polynomial(p1);
      for (degree = 0; degree <= deg2; ++degree)
        result[degree] += p2[degree];

      return result;
    }

    /// <summary>
    /// Subtract two polynomials.
    /// </summary>
    /// <param name="inP1">The first polynomial.</param>
    /// <param name="inP2">The second polynomial.</param>
    /// <returns>The resulting polynomial.</returns>
    public static Polynomial Subtract(Polynomial inP1, Polynomial inP2) {
      // Sort polynomials by degrees...
      Polynomial plus, minus;
      int deg1 = inP1.Degree;
      int deg2 = inP2.Degree;
      int degree;
      double coef;
      if (deg1 >= deg2) {
        plus = inP1;
        minus = inP2;
        coef = 1;
      }
      else {
        plus = inP2;
        minus = inP1;
        SX.Object.Swap(ref deg1, ref deg2);
        coef = -1;
      }

      // Subtract polynomials.
      Polynomial result = new Polynomial(deg1 + 1);
      for (degree = 0; degree <= deg1; ++degree)
        result[degree] = coef * plus[degree];
      for (degree = 0; degree <= deg2; ++degree)
        result[degree] -= coef * minus[degree];

      return result;
    }

    /// <summary>
    /// Performs square free decomposition, P(x) = C1(x)*C2^2(x)*C3^3(x)*..., on a global tolerance basis, not
    /// tolerance for each term.
    /// </summary>
    /// <param name="outDecomposition">The resulting decomposition.</param>
    public void SquareFreeDecompose(IList<Polynomial> outDecomposition) {
      outDecomposition.Clear();

      // If polynomial is low (P(x)=1) or not higher (P(x)=x), square free decomposition is trivial.
      if (this.Degree <= 1) {
        // The decomposition holds this instance itself, not a copy.
        outDecomposition.Add(this);
        return;
      }

      // C0*C1^2*C2^3 = P0,    C(i+1) = GCD(Ci, C'i - Ci)
      // C0*C1*C2 = P1
      // C1*C2 = P2
      // C2 = P3
      Polynomial C0 = this.GetDerivative();
      // Yun's algorithm: C1 = gcd(P, P'), C2 = P/C1, P2 = P'/C1; each pass peels one factor of
      // increasing multiplicity.
      Polynomial C1 = GCD(this, C0);
      Polynomial C2, P2, Temp;
      EuclideanDivision(this, C1, out C2, out Temp);
      EuclideanDivision(C0, C1, out P2, out Temp);

      Polynomial C1prim = Polynomial.Subtract(P2, C2.GetDerivative());
      do {
        C1 = GCD(C2, C1prim);
        outDecomposition.Add(C1);
        EuclideanDivision(C2, C1, out C2, out Temp);
        EuclideanDivision(C1prim, C1, out P2, out Temp);
        C1prim = Polynomial.Subtract(P2, C2.GetDerivative());
      }
      while (C2.Degree > 0 || C2[0] != 1);
    }
  }
}
