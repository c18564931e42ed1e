/*
 * Performs element-wise, reduction and product operations on row-major double matrices reached
 * through raw pointers by handing the work to MKL BLAS routines. Each matrix is described by its
 * row count, its column count and its column capacity, which is the distance in elements between
 * the starts of consecutive rows, so rows may carry unused padding. The element-wise methods and
 * the norm reductions pick one of four layouts: a single call over the whole buffer when no
 * padding intervenes, one strided call for a single column, one call per row when rows are no more
 * numerous than columns, or one strided call per column otherwise. Picking the row or column loop
 * this way keeps the number of BLAS calls equal to the smaller dimension. Subtract and
 * SubtractScale reuse AddScale with a negated factor, and the four product methods differ only in
 * the alpha and beta they pass to dgemm.
 */
using System;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// Implementation of the <see cref="IMatrixCalculator"/> interface that relies on Intel MKL.
    /// </summary>
    internal class MKLMatrixCalculator : IMatrixCalculator
    {
        public MKLMatrixCalculator()
        {
        }

        /// <summary>
        /// Adds the second matrix into the first in place (inMat1 += inMat2) with daxpy, using a
        /// factor of 1.
        /// </summary>
        public unsafe void Add(double* inMat1, double* inMat2, int inColumnCount, int inRowCount,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            // A single row has no padding between its elements, so it counts as contiguous even
            // when the capacity exceeds the column count. Otherwise both capacities must equal the
            // column count, or the padding of either matrix would fall inside the run.
            if (inColumnCapacity1 == inColumnCount && inColumnCapacity2 == inColumnCount || inRowCount == 1)
            {
                // matrices are stored contiguously in memory: a single use of 'daxpy' is sufficient
                XK.MKL.BLAS.daxpy(inColumnCount * inRowCount, 1.0, new IntPtr(inMat2), 1, new IntPtr(inMat1), 1);
            }
            else if (inColumnCount == 1)
            {
                // With one column, consecutive elements are one row apart, so the stride of each
                // matrix is its own column capacity.
                XK.MKL.BLAS.daxpy(inRowCount, 1.0, new IntPtr(inMat2), inColumnCapacity2, new IntPtr(inMat1), inColumnCapacity1);
            }
            else if (inRowCount <= inColumnCount)
            {
                // Offsets in elements to the start of the current row in each matrix, advanced by
                // that matrix's own capacity.
                int shift1 = 0;
                int shift2 = 0;

                for (int i = 0; i < inRowCount; i++)
                {
                    XK.MKL.BLAS.daxpy(inColumnCount, 1.0, new IntPtr(inMat2 + shift2), 1, new IntPtr(inMat1 + shift1), 1);
                    shift1 += inColumnCapacity1;
                    shift2 += inColumnCapacity2;
                }
            }
            else
            {
                // Tall case: one strided daxpy per column, starting at offset j and stepping a row
                // at a time. For a 100 x 3 matrix this makes 3 calls instead of 100.
                for (int j = 0; j < inColumnCount; ++j)
                {
                    XK.MKL.BLAS.daxpy(inRowCount, 1.0, new IntPtr(inMat2 + j), inColumnCapacity2,
                        new IntPtr(inMat1 + j), inColumnCapacity1);
                }
            }
        }

        /// <summary>
        /// Same four-way layout choice as Add, but accumulates inScale times the second matrix into
        /// the first.
        /// </summary>
        public unsafe void AddScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            if (inColumnCapacity1 == inColumnCount && inColumnCapacity2 == inColumnCount || inRowCount == 1)
            {
                // matrices are stored contiguously in memory: a single use of 'daxpy' is sufficient
                XK.MKL.BLAS.daxpy(inColumnCount * inRowCount, inScale, new IntPtr(inMat2), 1, new IntPtr(inMat1), 1);
            }
            else if (inColumnCount == 1)
            {
                XK.MKL.BLAS.daxpy(inRowCount, inScale, new IntPtr(inMat2), inColumnCapacity2, new IntPtr(inMat1), inColumnCapacity1);
            }
            else if (inRowCount <= inColumnCount)
            {
                int shift1 = 0;
                int shift2 = 0;

                for (int i = 0; i < inRowCount; i++)
                {
                    XK.MKL.BLAS.daxpy(inColumnCount, inScale, new IntPtr(inMat2 + shift2), 1, new IntPtr(inMat1 + shift1), 1);
                    shift1 += inColumnCapacity1;
                    shift2 += inColumnCapacity2;
                }
            }
            else
            {
                for (int j = 0; j < inColumnCount; ++j)
                {
                    XK.MKL.BLAS.daxpy(inRowCount, inScale, new IntPtr(inMat2 + j), inColumnCapacity2,
                        new IntPtr(inMat1 + j), inColumnCapacity1);
                }
            }
        }

        /// <summary>
        /// Reuses AddScale with a factor of -1, giving inMat1 -= inMat2.
        /// </summary>
        public unsafe void Subtract(double* inMat1, double* inMat2, int inColumnCount, int inRowCount,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            AddScale(inMat1, -1.0, inMat2, inColumnCount, inRowCount, inColumnCapacity1, inColumnCapacity2);
        }

        /// <summary>
        /// Negating the scale turns AddScale into inMat1 -= inScale * inMat2.
        /// </summary>
        public unsafe void SubtractScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            AddScale(inMat1, -inScale, inMat2, inColumnCount, inRowCount, inColumnCapacity1, inColumnCapacity2);
        }

        /// <summary>
        /// Multiplies every element of the matrix by inScale in place with dscal; padding elements
        /// are never touched in the non-contiguous branches.
        /// </summary>
        public unsafe void Scale(double* inMat, double inScale, int inColumnCount, int inRowCount,
            int inColumnCapacity)
        {
            if (inColumnCount == inColumnCapacity || inRowCount == 1)
            {
                // matrices are stored contiguously in memory: a single use of 'dscal' is sufficient
                XK.MKL.BLAS.dscal(inColumnCount * inRowCount, inScale, new IntPtr(inMat), 1);
            }
            else if (inColumnCount == 1)
            {
                // A single column is scaled in one strided call whose stride is the column
                // capacity.
                XK.MKL.BLAS.dscal(inRowCount, inScale, new IntPtr(inMat), inColumnCapacity);
            }
            else if (inRowCount <= inColumnCount)
            {
                int shift = 0;
                for (int i = 0; i < inRowCount; i++)
                {
                    XK.MKL.BLAS.dscal(inColumnCount, inScale, new IntPtr(inMat + shift), 1);
                    shift += inColumnCapacity;
                }
            }
            else
            {
                for (int j = 0; j < inColumnCount; ++j)
                {
                    XK.MKL.BLAS.dscal(inRowCount, inScale, new IntPtr(inMat + j), inColumnCapacity);
                }
            }
        }

        /// <summary>
        /// dgemm computes C = alpha*A*B + beta*C; here alpha and beta are both 1, so the product of
        /// the two matrices is accumulated into inMat. The first matrix has inRowCount1 rows and
        /// inColumnCount1 columns, the second is read as inColumnCount1 rows by inColumnCount2
        /// columns, and the result covers inRowCount1 by inColumnCount2 elements.
        /// </summary>
        public unsafe void AddProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            XK.MKL.BLAS.dgemm(XK.MKL.BLAS.CblasLayout.CblasRowMajor, XK.MKL.BLAS.CblasTranspose.CblasNoTrans,
                XK.MKL.BLAS.CblasTranspose.CblasNoTrans, inRowCount1, inColumnCount2, inColumnCount1, 1.0, new IntPtr(inMat1),
                inColumnCapacity1, new IntPtr(inMat2), inColumnCapacity2, 1.0, new IntPtr(inMat),
                inColumnCapacity);
        }

        /// <summary>
        /// Beta is 0, so dgemm overwrites the result with the product instead of accumulating into
        /// it.
        /// </summary>
        public unsafe void SetProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            XK.MKL.BLAS.dgemm(XK.MKL.BLAS.CblasLayout.CblasRowMajor, XK.MKL.BLAS.CblasTranspose.CblasNoTrans,
                XK.MKL.BLAS.CblasTranspose.CblasNoTrans, inRowCount1, inColumnCount2, inColumnCount1, 1.0, new IntPtr(inMat1),
                inColumnCapacity1, new IntPtr(inMat2), inColumnCapacity2, 0.0, new IntPtr(inMat),
                inColumnCapacity);
        }

        /// <summary>
        /// Passes inScale as alpha with beta 1, so inMat += inScale * inMat1 * inMat2.
        /// </summary>
        public unsafe void AddScaleProduct(double* inMat, double inScale, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            XK.MKL.BLAS.dgemm(XK.MKL.BLAS.CblasLayout.CblasRowMajor, XK.MKL.BLAS.CblasTranspose.CblasNoTrans,
                XK.MKL.BLAS.CblasTranspose.CblasNoTrans, inRowCount1, inColumnCount2, inColumnCount1, inScale,
                new IntPtr(inMat1), inColumnCapacity1, new IntPtr(inMat2), inColumnCapacity2, 1.0,
                new IntPtr(inMat), inColumnCapacity);
        }

        /// <summary>
        /// Alpha -1 with beta 1 subtracts the product from the existing contents of inMat.
        /// </summary>
        public unsafe void SubtractProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity,
            int inColumnCapacity1, int inColumnCapacity2)
        {
            XK.MKL.BLAS.dgemm(XK.MKL.BLAS.CblasLayout.CblasRowMajor, XK.MKL.BLAS.CblasTranspose.CblasNoTrans,
                XK.MKL.BLAS.CblasTranspose.CblasNoTrans, inRowCount1, inColumnCount2, inColumnCount1, -1.0,
                new IntPtr(inMat1), inColumnCapacity1, new IntPtr(inMat2), inColumnCapacity2, 1.0,
                new IntPtr(inMat), inColumnCapacity);
        }

        /// <summary>
        /// Transposes within the same buffer through dimatcopy on row-major data. The source is
        /// read with inColumnCapacity as its row stride, and the result is written with
        /// inColumnCapacityTra, which must suit the transposed shape (inColumnCount rows of
        /// inRowCount values).
        /// </summary>
        public unsafe void TransposeInPlace(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity,
            int inColumnCapacityTra)
        {
            XK.MKL.BLAS.dimatcopy('R', 'T', inRowCount, inColumnCount, 1.0, new IntPtr(inMat), inColumnCapacity, inColumnCapacityTra);
        }

        /// <summary>
        /// Writes the transpose into a separate buffer, so the source keeps its contents.
        /// </summary>
        public unsafe void TransposeOutOfPlace(double* inMat, double* inTraMat, int inColumnCount, int inRowCount,
            int inColumnCapacity, int inColumnCapacityTra)
        {
            XK.MKL.BLAS.domatcopy('R', 'T', inRowCount, inColumnCount, 1.0, new IntPtr(inMat), inColumnCapacity,
                new IntPtr(inTraMat), inColumnCapacityTra);
        }

        /// <summary>
        /// The 'N' option with scale 1 copies without transposing, and each side keeps its own
        /// capacity, so a padded matrix can be copied into a differently padded one.
        /// </summary>
        public unsafe void Copy(double* inSrcMat, double* inDestMat, int inColumnCount, int inRowCount, int inSrcColumnCapacity, int inDestColumnCapacity)
        {
            XK.MKL.BLAS.domatcopy('R', 'N', inRowCount, inColumnCount, 1.0, new IntPtr(inSrcMat), inSrcColumnCapacity, new IntPtr(inDestMat), inDestColumnCapacity);
        }

        /// <summary>
        /// Returns the largest sum of squares over the columns and sets outJ to that column.
        /// </summary>
        public unsafe double FindMaxColumnSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outJ)
        {
            double sqrNormMax = 0.0;

            outJ = 0;

            for (int j = 0; j < inColumnCount; j++)
            {
                // A column's dot product with itself, read with a stride of one row, gives its
                // squared Euclidean norm.
                double sqrNorm = XK.MKL.BLAS.ddot(inRowCount, new IntPtr(inMat + j), inColumnCapacity, new IntPtr(inMat + j), inColumnCapacity);

                // The strict comparison keeps the first column on ties, and an all-zero matrix
                // returns 0 with outJ left at 0.
                if (sqrNorm > sqrNormMax)
                {
                    outJ = j;
                    sqrNormMax = sqrNorm;
                }
            }

            return sqrNormMax;
        }

        /// <summary>
        /// Returns the largest absolute value and its row and column, using idamax, which gives a
        /// zero-based index of the first largest absolute value in the run it scans.
        /// </summary>
        public unsafe double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outI, out int outJ)
        {
            double maxAbs = 0.0;

            if (inColumnCount == inColumnCapacity || inRowCount == 1)
            {
                // matrices are stored contiguously in memory: a single use of 'idamax' is sufficient
                long idmax = XK.MKL.BLAS.idamax(inColumnCount * inRowCount, new IntPtr(inMat), 1);

                maxAbs = Math.Abs(*(inMat + idmax));
                // The flat index is split into a row and a column by the capacity. For example,
                // with 4 columns and capacity 4, an index of 7 gives row 7 / 4 = 1 and column 7 -
                // 4 = 3.
                outI = (int)(idmax / inColumnCapacity);
                outJ = (int)(idmax - outI * inColumnCapacity);
            }
            else if (inColumnCount == 1)
            {
                // The index returned for a strided column counts rows, so it becomes outI directly
                // and is multiplied by the capacity to reach the element.
                long idmax = XK.MKL.BLAS.idamax(inRowCount, new IntPtr(inMat), inColumnCapacity);

                maxAbs = Math.Abs(*(inMat + idmax * inColumnCapacity));
                outI = (int)idmax;
                outJ = 0;
            }
            else if (inRowCount <= inColumnCount)
            {
                int shift = 0;

                // In the loop branches a row or column only wins when its maximum is strictly
                // greater, so an all-zero matrix leaves both indices at -1 and returns 0.
                outI = -1;
                outJ = -1;

                for (int i = 0; i < inRowCount; i++)
                {
                    long jmax = XK.MKL.BLAS.idamax(inColumnCount, new IntPtr(inMat + shift), 1);
                    double max = Math.Abs(*(inMat + shift + jmax));

                    if (max > maxAbs)
                    {
                        outI = i;
                        outJ = (int)jmax;
                        maxAbs = max;
                    }

                    shift += inColumnCapacity;
                }
            }
            else
            {
                outI = -1;
                outJ = -1;

                // Each column is scanned with a stride of one row, so imax is a row index within
                // column j.
                for (int j = 0; j < inColumnCount; ++j)
                {
                    long imax = XK.MKL.BLAS.idamax(inRowCount, new IntPtr(inMat + j), inColumnCapacity);
                    double max = Math.Abs(*(inMat + j + imax * inColumnCapacity));

                    if (max > maxAbs)
                    {
                        outI = (int)imax;
                        outJ = j;
                        maxAbs = max;
                    }
                }
            }

            return maxAbs;
        }

        /// <summary>
        /// Same search as the overload above, but it returns only the largest absolute value
        /// without its position.
        /// </summary>
        public unsafe double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double maxAbs = 0.0;

            if (inColumnCount == inColumnCapacity || inRowCount == 1)
            {
                // matrices are stored contiguously in memory: a single use of 'idamax' is sufficient
                long idmax = XK.MKL.BLAS.idamax(inColumnCount * inRowCount, new IntPtr(inMat), 1);

                maxAbs = Math.Abs(*(inMat + idmax));
            }
            else if (inColumnCount == 1)
            {
                long idmax = XK.MKL.BLAS.idamax(inRowCount, new IntPtr(inMat), inColumnCapacity);

                maxAbs = Math.Abs(*(inMat + idmax * inColumnCapacity));
            }
            else if (inRowCount <= inColumnCount)
            {
                int shift = 0;

                for (int i = 0; i < inRowCount; i++)
                {
                    long jmax = XK.MKL.BLAS.idamax(inColumnCount, new IntPtr(inMat + shift), 1);
                    double max = Math.Abs(*(inMat + shift + jmax));

                    if (max > maxAbs)
                    {
                        maxAbs = max;
                    }

                    shift += inColumnCapacity;
                }
            }
            else
            {
                for (int j = 0; j < inColumnCount; ++j)
                {
                    long imax = XK.MKL.BLAS.idamax(inRowCount, new IntPtr(inMat + j), inColumnCapacity);
                    double max = Math.Abs(*(inMat + j + imax * inColumnCapacity));

                    if (max > maxAbs)
                    {
                        maxAbs = max;
                    }
                }
            }

            return maxAbs;
        }

        /// <summary>
        /// Returns the sum of the squares of all elements, that is the squared Frobenius norm,
        /// built from dot products of each run with itself.
        /// </summary>
        public unsafe double GetSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double sqrNorm = 0.0;

            // Contiguous storage lets one dot product cover all rowCount * columnCount elements.
            if (inColumnCount == inColumnCapacity || inRowCount == 1)
            {
                sqrNorm = XK.MKL.BLAS.ddot(inRowCount * inColumnCount, new IntPtr(inMat), 1, new IntPtr(inMat), 1);
            }
            else if (inColumnCount == 1)
            {
                sqrNorm = XK.MKL.BLAS.ddot(inRowCount, new IntPtr(inMat), inColumnCapacity, new IntPtr(inMat), inColumnCapacity);
            }
            else if (inRowCount <= inColumnCount)
            {
                int shift = 0;

                for (int i = 0; i < inRowCount; i++)
                {
                    sqrNorm += XK.MKL.BLAS.ddot(inColumnCount, new IntPtr(inMat + shift), 1, new IntPtr(inMat + shift), 1);
                    shift += inColumnCapacity;
                }
            }
            else
            {
                for (int j = 0; j < inColumnCount; ++j)
                {
                    sqrNorm +=
                        XK.MKL.BLAS.ddot(inRowCount, new IntPtr(inMat + j), inColumnCapacity, new IntPtr(inMat + j),
                            inColumnCapacity);
                }
            }

            return sqrNorm;
        }

        /// <summary>
        /// Returns the largest sum of absolute values over the rows, which is the matrix infinity
        /// norm. An empty matrix yields 0.
        /// </summary>
        public unsafe double GetInfinityNorm(double* inMat, int inColumnCount, int inRowCount,
            int inColumnCapacity)
        {
            double infNorm = 0.0;
            int shift = 0;

            for (int i = inRowCount; i > 0; i--)
            {
                // dasum adds the absolute values of one row, and shift then advances by the
                // capacity to skip padding.
                double infNormI = XK.MKL.BLAS.dasum(inColumnCount, new IntPtr(inMat + shift), 1);

                if (infNormI > infNorm)
                {
                    infNorm = infNormI;
                }

                shift += inColumnCapacity;
            }

            return infNorm;
        }
    }
}
