using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Algebra;
using ZalsaNia.Kernel.SX.Collections;
using Collections = ZalsaNia.Kernel.SX.Collections;
using Math = System.Math;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// Permits to be used for such as solving linear equation systems, finding matrix inverse and computing matrix determinant of a matrix.<para/>
    /// It supports decomposition of square matrices of any size.
    /// </summary>
    public sealed class LUDecompositionFinder
    {
        #region Fields

        /// <summary>
        /// The version of ZalsaNia used when an instance of this class is created.
        /// </summary>
        private readonly Version version;
        /// <summary>
        /// Threshold below which a pivot is treated as zero in the managed elimination. Columns
        /// with such a pivot are left uneliminated.
        /// </summary>
        private double precision;
        private Matrix lu;
        /// <summary>
        /// With LAPACK this holds 1-based sequential swap indices ('ipiv'). In the managed path it
        /// holds a 0-based permutation, where entry i is the source row of row i. The two encodings
        /// must not be mixed.
        /// </summary>
        private Collections.IntList internalPermutation;
        private int permutationSign;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LUDecompositionFinder"/> class.
        /// </summary>
        /// <param name="inVersion">The input version.</param>
        public LUDecompositionFinder(Version inVersion)
        {
            version = inVersion;
            precision = 1e-12;
        }

        #endregion Constructors

        #region Properties

        public Version Version
        {
            get { return version; }
        }

        #endregion Properties

        #region PrivateProperties

        /// <summary>
        /// Gets a value indicating whether LAPACK should be used.<para/>
        /// Note that LAPACK should be used only if:<para/>
        ///     a. it is available, which otherwise means the MKL library is only partially linked ;<para/>
        ///     b. the corresponding scripts don't rely on a DLL that includes a previous version of this class, otherwise scripts are modified and must be validated again ;<para/>
        /// </summary>
        private bool UsesLapack
        {
            get
            {
                // The managed and LAPACK paths store the permutation differently, so every method
                // re-reads this property to pick the matching interpretation. It must give the
                // same answer between Decompose and later calls.
                return Session.IsLAPACKAvailable && version.IsEqualOrAfter(7, 18, 43);
            }
        }

        #endregion PrivateProperties

        #region Methods

        /// <summary>
        /// Computes the LU decomposition of a given matrix.
        /// </summary>
        /// <param name="inA">A square matrix.</param>
        /// <exception cref="System.ArgumentException"><paramref name="inA"/> must be a square matrix.</exception>
        public void Decompose(IMatrix inA)
        {
            // The input matrix is copied and never modified. The results replace any earlier
            // decomposition held by this instance.
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("A must be a square matrix.");
            }

            if (UsesLapack)
            {
                FindLapack(inA);
            }
            else
            {
                FindStandard(inA);
            }
        }

        /// <summary>
        /// Gets the permutation of rows.
        /// </summary>
        /// <param name="outP">Vector representing a permutation of rows of matrix A.</param>
        public void GetPermutation(IList<int> outP)
        {
            // Converts the stored pivots into a 0-based row permutation. All methods except the
            // static ones require Decompose to have run first.
            outP.Clear();

            if (UsesLapack)
            {
                int size = lu.RowCount;

                Collections.Generic.ListEditor.EnsureRoomFor(size, outP);

                for (int i = 0; i < size; ++i)
                {
                    // initialise permutation vector
                    outP.Add(i);
                }

                // in lapack, the first element of 'ipiv' is 1 (fortran) so you need to remove 1 to return a permutation vector
                for (int i = 0; i < size; ++i)
                {
                    // Swaps are replayed in order from row 0, the order LAPACK applied them. Each
                    // ipiv entry names a row at or below i. For example, ipiv {2, 2} gives the
                    // permutation {1, 0}.
                    int j = internalPermutation[i] - 1;
                    int value = outP[j];

                    outP[j] = outP[i];
                    outP[i] = value;
                }
            }
            else
            {
                Collections.Generic.ListEditor.AddRange<int>(internalPermutation, outP);
            }
        }

        /// <summary>
        /// Provides the sign corresponding to the permutation of rows.
        /// </summary>
        /// <returns>The sign of the permutation.</returns>
        public int GetPermutationSign()
        {
            return permutationSign;
        }

        /// <summary>
        /// Gets the LU decomposition of matrix A.
        /// </summary>
        /// <returns>Matrix LU.</returns>
        /// <remarks>
        /// Matrix L and U can easily be retrieved from LU by means of the <see cref="ExtractTriangularMatrices"/> static method.
        /// </remarks>
        public Matrix GetLUDecomposition()
        {
            return lu;
        }

        /// <summary>
        /// Computes the LU factorisation in place with dgetrf on a copy of A. L (with its unit
        /// diagonal implied) sits below the diagonal and U sits on and above it. The info code from
        /// dgetrf is not checked, so a singular U is only visible later through a zero on its
        /// diagonal.
        /// </summary>
        private void FindLapack(IMatrix inA)
        {
            int size = inA.ColumnCount;

            lu = new Matrix(inA);
            internalPermutation = new IntList();
            permutationSign = 1;

            // Count is set before the array is pinned, so the buffer already has room for size
            // pivots.
            internalPermutation.Count = size;

            unsafe
            {
                fixed (double* arrayLU = lu.Array)
                fixed (int* array_p = internalPermutation.Array)
                {
                    XK.MKL.LAPACKE.dgetrf(XK.MKL.LAPACKE.MatrixStorage.LAPACK_ROW_MAJOR, inA.RowCount,
                        inA.ColumnCount, new IntPtr(arrayLU), lu.ColumnCapacity, new IntPtr(array_p));
                }
            }

            // Each pivot entry that differs from its own 1-based row is one row exchange, so it
            // flips the determinant sign.
            for (int i = 0; i < size; ++i)
            {
                if (internalPermutation[i] != i + 1)
                {
                    permutationSign = -permutationSign;
                }
            }
        }

        private void FindStandard(IMatrix inA)
        {
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("A must be a square matrix.");
            }

            int size = inA.ColumnCount;

            lu = new Matrix(inA);
            internalPermutation = new IntList(size);

            // Prepare the permutation 
            for (int i = 0; i < size; ++i)
            {
                // initialise permutation vector
                internalPermutation.Add(i);
            }

            permutationSign = 1;

            // This is Doolittle elimination with partial pivoting: each column takes the row with
            // the largest magnitude at or below the diagonal.
            for (int m = 0; m < size; ++m)
            {
                // Find the pivot element
                int pivot = m;

                double maxValue = Math.Abs(lu[m, m]);
                for (int i = m + 1; i < size; ++i)
                {
                    // The comparison is strict, so on ties the topmost candidate stays as the
                    // pivot.
                    if (Math.Abs(lu[i, m]) > maxValue)
                    {
                        maxValue = Math.Abs(lu[i, m]);
                        pivot = i;
                    }
                }

                // Exchange rows
                if (pivot != m)
                {
                    int value = internalPermutation[m];
                    internalPermutation[m] = internalPermutation[pivot];
                    internalPermutation[pivot] = value;

                    // Whole rows are swapped, including multipliers already stored in earlier
                    // columns, so that L stays consistent with the permuted rows.
                    for (int j = 0; j < size; j++)
                    {
                        double temp = lu[m, j];
                        lu[m, j] = lu[pivot, j];
                        lu[pivot, j] = temp;
                    }

                    permutationSign = -permutationSign;
                }

                if (m < size - 1)
                {
                    double luMM = lu[m, m];
                    // When the pivot is at or below precision, elimination for this column is
                    // skipped. The tiny or zero pivot stays on U's diagonal, and
                    // ComputeDeterminant and the solvers will see it.
                    if (Math.Abs(luMM) > precision)
                    {
                        // Elimination rows
                        double quickLUMM = 1.0 / luMM;
                        for (int i = m + 1; i < size; ++i)
                        {
                            // The multiplier is stored in place of the eliminated entry, which
                            // forms the strict lower part of L.
                            double luIM = lu[i, m] * quickLUMM;
                            lu[i, m] = luIM;

                            for (int j = m + 1; j < size; ++j)
                            {
                                lu[i, j] -= luIM * lu[m, j];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts triangular matrices <paramref name="outL"/> and <paramref name="outU"/> from a given matrix <paramref name="inLU"/>.
        /// </summary>
        /// <param name="inLU">Given LU-decomposed matrix.</param>
        /// <param name="outL">Resulting lower triangular matrix.</param>
        /// <param name="outU">Resulting upper triangular matrix.</param>
        /// <exception cref="System.ArgumentException">
        /// Parameter <paramref name="inLU"/> must be a square matrix.<para/>
        /// Dimensions of matrices <paramref name="inLU"/> and <paramref name="outL"/> must be the same.<para/>
        /// Dimensions of matrices <paramref name="inLU"/> and <paramref name="outU"/> must be the same.
        /// </exception>
        public static void ExtractTriangularMatrices(IMatrix inLU, Matrix outL, Matrix outU)
        {
            // Splits a combined LU matrix into explicit L, with an unit diagonal, and U. Each out
            // matrix is fully overwritten.
            int size = inLU.ColumnCount;

            if (inLU.RowCount != size)
            {
                throw new ArgumentException("LU must be a square matrix.");
            }
            if (outL.RowCount != size || outL.ColumnCount != size)
            {
                throw new ArgumentException("Dimensions of matrix L must match dimensions of matrix LU.");
            }
            if (outU.RowCount != size || outU.ColumnCount != size)
            {
                throw new ArgumentException("Dimensions of matrix U must match dimensions of matrix LU.");
            }

            int i = 0, j;

            for (; i < size; i++)
            {
                for (j = 0; j < i; j++)
                {
                    outL[i, j] = inLU[i, j];
                }

                // After the loop, j equals i. This line writes L's unit diagonal and moves j past
                // it.
                outL[i, j++] = 1.0;

                for (; j < size; j++)
                {
                    outL[i, j] = 0.0;
                }

                // This resets j to 0. When the zero-fill ends, j is back at i, so U receives the
                // diagonal and everything to its right.
                for (j = 0; j < i; j++)
                {
                    outU[i, j] = 0.0;
                }

                for (; j < size; j++)
                {
                    outU[i, j] = inLU[i, j];
                }
            }
        }

        /// <summary>
        /// Computes the determinant of a matrix based on its decomposition <paramref name="inLU"/> and a sign <paramref name="inSign"/> obtained by calling <see cref="GetPermutationSign"/> after <see cref="Decompose"/> has been executed.
        /// </summary>
        /// <param name="inLU">Decomposition of a matrix.</param>
        /// <param name="inSign">Sign of a decomposition of a matrix.</param>
        /// <exception cref="System.ArgumentException">Parameter <paramref name="inLU"/> must be a square matrix.</exception>
        /// <returns>Determinant of the matrix.</returns>
        public static double ComputeDeterminant(IMatrix inLU, int inSign)
        {
            // The determinant is sign times the product of U's diagonal, since L's diagonal is all
            // ones. For U with diagonal 2, 3 and sign -1, the result is -6.
            if (inLU.RowCount != inLU.ColumnCount)
            {
                throw new ArgumentException("LU must be a square matrix.");
            }

            int size = inLU.ColumnCount;
            double det = inSign;

            for (int i = 0; i < size; i++)
            {
                det *= inLU[i, i];
            }

            return det;
        }

        /// <summary>
        /// Estimates the minimum and maximum norms of the inverse of matrix A.
        /// </summary>
        /// <param name="outMinInverseNorm">Minimum norm of the inverse of matrix.</param>
        /// <param name="outMaxInverseNorm">Maximum norm of the inverse of matrix.</param>
        public void EstimateInverseNorm(out double outMinInverseNorm, out double outMaxInverseNorm)
        {
            // Computes bounds on the norm of the inverse as products of the bounds for L^-1 and
            // U^-1. It uses the stored decomposition.
            if (lu.RowCount != lu.ColumnCount)
            {
                throw new ArgumentException("LU must be a square matrix.");
            }

            double lmin, lmax, umin, umax;

            EstimateTriangularConditionNumber(lu, true, out lmin, out lmax);
            EstimateTriangularConditionNumber(lu, false, out umin, out umax);

            outMinInverseNorm = lmin * umin;
            outMaxInverseNorm = lmax * umax;
        }

        /// <summary>
        /// Estimates the condition number of a triangular matrix.<para/>
        /// It is the smallest number 'c' which makes the inequality ||A*X|| &lt;= c*||X|| true for any vector 'x'.
        /// </summary>
        /// <param name="inLU">LU matrix.</param>
        /// <param name="inLower">Whether matrix is lower triangular.</param>
        /// <param name="outMinConditionNumber">Min condition number.</param>
        /// <param name="outMaxConditionNumber">Max condition number.</param>
        private static void EstimateTriangularConditionNumber(IMatrix inLU, bool inLower,
            out double outMinConditionNumber, out double outMaxConditionNumber)
        {
            // For U, minValue is the smallest absolute pivot, and its reciprocal is the lower
            // bound. L always gives 1.
            double minValue = double.MaxValue;
            int size = inLU.ColumnCount;

            if (inLower)
            {
                // The lower case reuses the upper-triangular recurrence through GetLUValue. That
                // method flips L about the anti-diagonal so that it reads as upper triangular.
                minValue = 1.0; // matrix L has all diagonal values equal to 1
            }
            else
            {
                for (int k = 0; k < size; k++)
                {
                    double value = Math.Abs(GetLUValue(inLU, k, k, inLower));
                    if (value < minValue)
                    {
                        minValue = value;
                    }
                }
            }

            // the matrix is singular
            if (minValue == 0.0)
            {
                // Both outputs are infinite when any pivot is exactly zero. A pivot that is only
                // tiny still gives finite, large results.
                outMaxConditionNumber = outMinConditionNumber = double.PositiveInfinity;
                return;
            }

            outMinConditionNumber = 1.0 / minValue;

            double maxConditionNumber = 0.0;
            double[] projectedLineNormArray = new double[size];
            double projectedLineNorm;

            // The bound is built from the last row upward. Entry i bounds the absolute row sum of
            // the inverse's row i using entries already computed below it. For a 2 x 2 U [2 4; 0
            // 1]: the last entry is 1, then (1 + 4*1)/2 = 2.5.
            projectedLineNorm = Math.Abs(GetLUValue(inLU, size - 1, size - 1, inLower));
            projectedLineNormArray[size - 1] = projectedLineNorm == 0.0
                ? double.PositiveInfinity
                : 1.0 / projectedLineNorm;

            for (int i = size - 2; i >= 0; i--)
            {
                projectedLineNorm = Math.Abs(GetLUValue(inLU, i, i, inLower));

                if (projectedLineNorm == 0.0)
                {
                    // Matrix is singular
                    projectedLineNormArray[i] = double.PositiveInfinity;
                }
                else
                {
                    double sum = 1.0;

                    for (int k = i + 1; k < size; k++)
                    {
                        sum += Math.Abs(GetLUValue(inLU, i, k, inLower)) * projectedLineNormArray[k];
                    }

                    projectedLineNormArray[i] = sum / projectedLineNorm;
                }
            }

            // The upper bound is the largest per-row bound.
            for (int k = 0; k < size; k++)
            {
                if (maxConditionNumber < projectedLineNormArray[k])
                {
                    maxConditionNumber = projectedLineNormArray[k];
                }
            }

            outMaxConditionNumber = maxConditionNumber;
        }

        /// <summary>
        /// Reads element (row, column) of L or U. For L, the diagonal is forced to 1 and indices
        /// are mirrored through the anti-diagonal, so L's lower triangle is read as an upper one.
        /// </summary>
        private static double GetLUValue(IMatrix inLU, int inRow, int inColumn, bool inLower)
        {
            if (inLower)
            {
                if (inRow == inColumn)
                {
                    return 1.0;
                }
                int size = inLU.ColumnCount;
                return inLU[size - 1 - inRow, size - 1 - inColumn];
            }
            return inLU[inRow, inColumn];
        }

        /// <summary>
        /// Solves a linear equation system by substitution using the LU matrix factorisation: L * U * X = B.
        /// </summary>
        /// <param name="inB">Result vector.</param>
        /// <param name="outX">To be filled solution of linear equations system.</param>
        /// <exception cref="System.ArgumentException">
        /// LU must be a square matrix. <para/>
        /// The size of B must match the number of rows of matrix LU.<para/>
        /// The size of the permutation must match the size of LU.<para/>
        /// The size of X must match the size of B.
        /// </exception>
        public void SolveLinearSystem(Vector inB, Vector outX)
        {
            // Solves A x = b using the stored factorisation. inB is not modified.
            if (lu.RowCount != lu.ColumnCount)
            {
                throw new ArgumentException("LU must be a square matrix.");
            }

            if (lu.RowCount != inB.Count)
            {
                throw new ArgumentException("The size of B must match the number of rows of matrix LU.");
            }

            if (lu.ColumnCount != internalPermutation.Count)
            {
                throw new ArgumentException("The size of the permutation must match the size of LU.");
            }

            if (inB.Count != outX.Count)
            {
                throw new ArgumentException("The size of X must match the size of B.");
            }

            if (UsesLapack)
            {
                SolveLinearSystemLapack(inB, outX);
            }
            else
            {
                SolveLinearSystemStandard(inB, outX);
            }
        }

        private void SolveLinearSystemLapack(Vector inB, Vector outX)
        {
            int size = lu.ColumnCount;
            // dgetrs works in place, so b is copied into x first. The ipiv entries stored by
            // dgetrf are passed through unchanged.
            outX.Set(inB);

            unsafe
            {
                fixed (double* arrayLU = lu.Array, arrayX = outX.Array)
                fixed (int* array_p = internalPermutation.Array)
                {
                    // With a single right-hand side in row-major layout, the leading dimension of
                    // B is 1.
                    XK.MKL.LAPACKE.dgetrs(XK.MKL.LAPACKE.MatrixStorage.LAPACK_ROW_MAJOR, 'N', size, 1,
                        new IntPtr(arrayLU), lu.ColumnCapacity, new IntPtr(array_p), new IntPtr(arrayX), 1);
                }
            }
        }

        private void SolveLinearSystemStandard(Vector inB, Vector outX)
        {
            int size = lu.ColumnCount;

            // We need to work on a permutation of Y.
            for (int i = 0; i < size; i++)
            {
                // Applies the row permutation to b: row i of the permuted system came from
                // original row internalPermutation[i].
                outX[i] = inB[internalPermutation[i]];
            }

            // Forward substitution with unit-diagonal L. Row 0 needs no update, so the loop starts
            // at 1.
            for (int i = 1; i < size; ++i)
            {
                double value = outX[i];
                for (int j = 0; j < i; j++)
                {
                    value -= lu[i, j] * outX[j];
                }
                outX[i] = value;
            }

            for (int i = size - 1; i >= 0; --i)
            {
                double value = outX[i];

                for (int j = i + 1; j < size; j++)
                {
                    value -= lu[i, j] * outX[j];
                }

                // There is no guard against a zero pivot. A singular U gives infinity or NaN in
                // outX.
                outX[i] = value / lu[i, i];
            }
        }

        /// <summary>
        /// Calculates the inverse matrix based on decomposition in LU form.
        /// </summary>
        /// <param name="outInv">Inverse of matrix that was LU-decomposed.</param>
        /// <returns>
        /// True if inverse is calculated successfully, false if 'inv' is singular.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// LU must be a square matrix.<para/>
        /// The size of the inverse matrix must match the size of LU.<para/>
        /// The size of the permutation must match the size of LU.
        /// </exception>
        public bool ComputeInverse(Matrix outInv)
        {
            if (lu.RowCount != lu.ColumnCount)
            {
                throw new ArgumentException("LU must be a square matrix.");
            }

            // The inverse has the transposed shape of LU, which for a square LU is the same size.
            if (outInv.RowCount != lu.ColumnCount || outInv.ColumnCount != lu.RowCount)
            {
                throw new ArgumentException("The size of the inverse matrix must match the size of LU.");
            }

            if (lu.ColumnCount != internalPermutation.Count)
            {
                throw new ArgumentException("The size of the permutation must match the size of LU.");
            }

            if (UsesLapack)
            {
                return ComputeInverseLapack(outInv);
            }

            return ComputeInverseStandard(outInv);
        }

        private bool ComputeInverseLapack(Matrix outInv)
        {
            int size = lu.ColumnCount;

            // Need to copy, as the matrix given to LAPACK is an input/output, and the decomposition must not be modified.
            outInv.CopyFrom(lu);

            int info;

            unsafe
            {
                fixed (double* arrayInv = outInv.Array)
                fixed (int* array_p = internalPermutation.Array)
                {
                    info = XK.MKL.LAPACKE.dgetri(XK.MKL.LAPACKE.MatrixStorage.LAPACK_ROW_MAJOR, size,
                        new IntPtr(arrayInv), outInv.ColumnCapacity, new IntPtr(array_p));
                }
            }

            // A nonzero info means failure, including an exactly zero pivot in U.
            return info == 0;
        }

        private bool ComputeInverseStandard(Matrix outInv)
        {
            // Matrix inversion is another application of LU decomposition. The first step is to solve U * X1 = I.

            // Then we solve L * X2 = X1

            // Note that both X1 and X2 are matrices and Xi is matrix formed by stacking columns Xi1 .. Xin.

            int size = lu.ColumnCount;
            // The inversion works in a scratch copy, so lu is left unchanged.
            Matrix matrix = new Matrix(lu);

            double value;
            int j, k;
            double sum;
            // Set false when U has an exact zero pivot. The computation still continues, and in
            // that case the returned matrix is not a valid inverse.
            bool ILCompatible = true;

            for (j = 0; j < size; j++)
            {
                value = matrix[j, j];

                if (value == 0.0)
                {
                    ILCompatible = false;
                }
                else
                {
                    // The diagonal of U^-1 is stored, and the negated reciprocal is kept as the
                    // factor used to finish column j.
                    value = -1.0 / value;
                }

                matrix[j, j] = -value;

                // Column j of U^-1 above the diagonal uses columns before j that have already been
                // inverted. This is why j must go left to right.
                for (k = 0; k < j; k++)
                {
                    sum = 0.0;

                    for (int i = k; i < j; ++i)
                    {
                        sum += matrix[k, i] * matrix[i, j];
                    }

                    matrix[k, j] = sum * value;
                }
            }

            int i1;
            double a;
            int k1;

            // Next, L^-1 is formed in place below the diagonal, sweeping columns right to left,
            // because each column depends on the columns to its right. Negating the entries at the
            // end turns the accumulated sums into L^-1's entries.
            for (i1 = size - 2; i1 >= 0; --i1)
            {
                for (j = size - 1; j > i1; --j)
                {
                    a = 0.0;

                    for (k = i1 + 1; k < j; k++)
                    {
                        a += matrix[j, k] * matrix[k, i1];
                    }

                    matrix[j, i1] += a;
                }

                for (k1 = i1 + 1; k1 < size; k1++)
                {
                    matrix[k1, i1] = -matrix[k1, i1];
                }
            }

            // Each row i combines U^-1 with L^-1 in place to form U^-1 * L^-1. diagonalElement
            // holds the original diagonal of row i, because the diagonal is updated before the
            // off-diagonal entries that depend on it.
            for (int i = 0; i < size; ++i)
            {
                double diagonalElement = matrix[i, i];

                if (i < size - 1)
                {
                    double a1 = 0.0;

                    for (int j1 = i + 1; j1 < size; ++j1)
                    {
                        a1 += matrix[i, j1] * matrix[j1, i];
                    }

                    matrix[i, i] += a1;

                    for (int j2 = 0; j2 < i; ++j2)
                    {
                        a1 = 0.0;

                        for (int j1 = i + 1; j1 < size; j1++)
                        {
                            a1 += matrix[j1, j2] * matrix[i, j1];
                        }
                        matrix[i, j2] = diagonalElement * matrix[i, j2] + a1;
                    }

                    for (int j2 = 0; j2 < i; ++j2)
                    {
                        a1 = 0.0;
                        for (int j1 = i + 1; j1 < size; ++j1)
                        {
                            a1 += matrix[j2, j1] * matrix[j1, i];
                        }

                        matrix[j2, i] += a1;
                    }
                }
                else
                {
                    for (int j1 = 0; j1 < size - 1; ++j1)
                    {
                        matrix[size - 1, j1] *= diagonalElement;
                    }
                }
            }

            // Undoes the row pivoting: column i1 of U^-1 L^-1 becomes column
            // internalPermutation[i1] of the inverse, since A^-1 = U^-1 L^-1 P.
            for (i1 = 0; i1 < size; ++i1)
            {
                int j1 = internalPermutation[i1];

                for (int j2 = 0; j2 < size; j2++)
                {
                    outInv[j2, j1] = matrix[j2, i1];
                }
            }

            return ILCompatible;
        }

        #endregion Methods
    }
}
