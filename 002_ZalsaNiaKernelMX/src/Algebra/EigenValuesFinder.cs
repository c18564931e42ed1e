/*
 * Computes the eigenvalues and eigenvectors of a square matrix. It first scales the input so its
 * largest absolute entry becomes 1, then takes one of three paths: a near-zero matrix gets zero
 * eigenvalues and identity vectors, a 2×2 matrix gets one closed-form rotation, and anything else
 * runs Jacobi rotations that always pick the largest lower-triangle element. The working matrices
 * a and res are kept between calls and resized to n on each call. Eigenvalues are multiplied back
 * by the scale factor on output, and column i of the eigenvector matrix pairs with eigenvalue i.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using Math = System.Math;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// Represents an eigenvalues finder.
    /// </summary>
    public sealed class EigenValuesFinder
    {
        private readonly Version version;

        /// <summary>
        /// a is the scaled working copy, which is rotated toward diagonal form in place; res
        /// accumulates the rotations, and its columns become the eigenvectors.
        /// </summary>
        private Matrix a;
        private Matrix res;
        private double precision = 1e-8;

        /// <summary>
        /// Creates an instance of the EigenValuesFinder class.
        /// </summary>
        /// <param name="inVersion"> The version. </param>
        /// <param name="inCapacity"> The initial capacity. </param>
        public EigenValuesFinder(Version inVersion, int inCapacity)
        {
            version = inVersion;
            precision = 1e-12;
            a = new Matrix(inCapacity, inCapacity);
            res = new Matrix(inCapacity, inCapacity);
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public Version Version
        {
            get
            {
                return version;
            }
        }

        /// <summary>
        /// Gets or sets the precision.
        /// The default is 1e-12.
        /// </summary>
        public double Precision
        {
            get
            {
                return precision;
            }
            set
            {
                precision = value;
            }
        }

        /// <summary>
        /// Finds the eigenvalues and the eigenvectors of a matrix.
        /// </summary>
        /// <param name="inA"> The matrix. </param>
        /// <param name="outEigenValues"> The eigenvalues. </param>
        /// <param name="outEigenVectors"> The eigenvectors. </param>
        public void Find(IMatrix inA, Vector outEigenValues, Matrix outEigenVectors)
        {
            if (inA.ColumnCount != inA.RowCount)
            {
                throw new ArgumentException("The matrix is not square.", "inA");
            }

            int n = inA.ColumnCount;
            int nSq = n * n;

            a.RowCount = n;
            a.ColumnCount = n;
            res.RowCount = n;
            res.ColumnCount = n;

            // scale A to values in [-1, 1]
            double maxValueAbs = inA.FindMaxValueAbs();

            // An input whose largest entry is below precision is treated as all zeros.
            if (maxValueAbs < precision)
            {
                // These are zero matrices
                for (int i = 0; i < n; i++)
                {
                    outEigenValues[i] = 0;

                    for (int j = 0; j < n; j++)
                    {
                        outEigenVectors[i, j] = 0;
                    }

                    outEigenVectors[i, i] = 1;
                }

                return;
            }

            // Example: if the largest entry is 4, every entry is multiplied by 0.25, and the
            // diagonal results are multiplied by 4 again at the end.
            double scale = 1.0 / maxValueAbs;

            double[] buf = new double[n];

            for (int i = 0; i < n; i++)
            {
                // extract i-th row of source matrix
                inA.CopyRowTo(i, 0, 1, buf);

                for (int j = 0; j < n; j++)
                {
                    // res starts as the identity so that multiplying in the rotations yields their
                    // product.
                    res[i, j] = (i == j) ? 1.0 : 0.0;
                    a[i, j] = scale * buf[j];
                }
            }

            // 2D case
            if (n == 2)
            {
                // Only a[0,1] is tested, because the rotation formulas treat the matrix as
                // symmetric.
                if (Math.Abs(a[0, 1]) < precision)
                {
                    // Already diagonal
                    outEigenVectors[0, 0] = outEigenVectors[1, 1] = 1;
                    outEigenVectors[0, 1] = outEigenVectors[1, 0] = 0;

                    outEigenValues[0] = maxValueAbs * a[0, 0];
                    outEigenValues[1] = maxValueAbs * a[1, 1];

                    return;
                }

                // t is the smaller root of t²+2θt−1=0, and the branch on the sign of theta keeps
                // the denominator from cancelling. Example: [[0,1],[1,0]] gives theta 0, t 1 and
                // cs = sn = 1/√2, so the eigenvalues are −1 and +1 and column 0 is (1/√2, −1/√2).
                double theta = (a[1, 1] - a[0, 0]) / (2 * a[0, 1]);

                double t;

                if (theta >= 0)
                {
                    t = 1 / (theta + Math.Sqrt(1 + theta * theta));
                }
                else
                {
                    t = -1 / (-theta + Math.Sqrt(1 + theta * theta));
                }

                double cs = 1 / Math.Sqrt(1 + t * t);
                double sn = t * cs;

                double cs2 = cs * cs;
                double sn2 = sn * sn;
                double csn = 2 * cs * sn;

                outEigenValues[0] = maxValueAbs * (a[0, 0] * cs2 + a[1, 1] * sn2 - a[1, 0] * csn);
                outEigenValues[1] = maxValueAbs * (a[0, 0] * sn2 + a[1, 1] * cs2 + a[1, 0] * csn);

                outEigenVectors[0, 0] = cs;
                outEigenVectors[0, 1] = sn;
                outEigenVectors[1, 0] = -outEigenVectors[0, 1];
                outEigenVectors[1, 1] = outEigenVectors[0, 0];

                return;
            }

            // For n = 1 the lower triangle is empty, so norm is 0, the loop is skipped and the
            // single eigenvalue is the input entry.
            double norm = FindJacobiNorm(a);

            int counter = 0;

            // Jacobi general case
            while (norm > precision * precision * nSq && counter < 100)
            {
                int i, j;

                // The chosen pivot always has i > j.
                FindJacobiAxis(a, out i, out j);

                counter++;

                // see Numerical Recipes for the math
                double b = -a[i, j];

                double d = 0.5 * (a[i, i] - a[j, j]);

                double signum = ((b * d) < 0) ? -1.0 : 1.0;

                double vv = 1.0 / (1.0 + (d * d) / (b * b));
                // cs is the squared sine of the rotation angle, written as vv/(2(1+√(1−vv))),
                // which equals (1−√(1−vv))/2. sn is the signed sine, cs2 the squared cosine and
                // cs1 the cosine.
                double cs = vv / (2 * (1 + Math.Sqrt(1 - vv)));
                double sn = signum * Math.Sqrt(cs);

                double cs2 = 1.0 - cs;
                double cs1 = Math.Sqrt(cs2);

                // Perform rotation A(P,P) -> A  A(P,P)
                for (int k = 0; k < n; k++)
                {
                    // The other rows and columns are updated in mirrored pairs, so a stays
                    // symmetric.
                    if ((k != i) && (k != j))
                    {
                        double u = a[i, k] * cs1 - a[j, k] * sn;
                        double g = a[i, k] * sn + a[j, k] * cs1;

                        a[j, k] = a[k, j] = g;
                        a[k, i] = a[i, k] = u;
                    }

                    // Apply rotation to the global matrix
                    double result = res[k, i] * cs1 - res[k, j] * sn;
                    double dd = res[k, i] * sn + res[k, j] * cs1;

                    res[k, j] = dd;
                    res[k, i] = result;
                }

                // vi keeps the old a[i,i], because the 2×2 block is rebuilt from its values before
                // any of them are overwritten.
                double xi = 2 * a[i, j] * sn * cs1, vi = a[i, i];

                double ai = vi * cs2 + a[j, j] * cs - xi;
                double aii = a[i, j] * (cs2 - cs) + (vi - a[j, j]) * sn * cs1;

                double jj = vi * cs + a[j, j] * cs2 + xi;

                // a[i,j] is set to the computed value, which is near zero, rather than being
                // forced to zero.
                a[j, i] = a[i, j] = aii;
                a[i, i] = ai;
                a[j, j] = jj;

                norm = FindJacobiNorm(a);
            }

            // extract diagonal elements
            for (int i = 0; i < n; i++)
            {
                // The diagonal is scaled back by maxValueAbs.
                outEigenValues[i] = maxValueAbs * a[i, i];

                for (int j = 0; j < n; j++)
                {
                    // Copy result into dst
                    outEigenVectors[j, i] = res[j, i];
                }
            }
        }

        // Sum of squares of off-diagonal terms
        private static double FindJacobiNorm(Matrix inA)
        {
            double norm = 0;

            // Only the strict lower triangle is summed; the symmetric updates keep it matching the
            // upper triangle.
            for (int i = 1; i < inA.ColumnCount; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    double temp = inA[i, j];

                    norm += temp * temp;
                }
            }

            return norm;
        }

        // find off-diagonal item with biggest absolute value
        private static void FindJacobiAxis(Matrix inA, out int outRowIx, out int outColIx)
        {
            // The search starts at (1,0), so it needs n ≥ 2. Because the comparison is strict, the
            // first maximum found wins a tie.
            outRowIx = 1;
            outColIx = 0;

            double maximum = Math.Abs(inA[1, 0]);

            for (int i = 1; i < inA.ColumnCount; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    double temp = Math.Abs(inA[i, j]);

                    if (temp > maximum)
                    {
                        maximum = temp;

                        outRowIx = i;
                        outColIx = j;
                    }
                }
            }
        }
    }
}
