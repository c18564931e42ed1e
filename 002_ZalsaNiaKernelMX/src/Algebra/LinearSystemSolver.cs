using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.XK.MKL;
using static ZalsaNia.Kernel.XK.MKL.SparseBLAS;
using Math = System.Math;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// Represents a linear system solver.
    /// </summary>
    public sealed class LinearSystemSolver
    {
        private readonly Version version;

        private Vector scs;
        private IntList pis;
        private Matrix preparedA;
        private bool usesLapack;

        /// <summary>
        /// Creates an instance of the LinearSystemSolver class.
        /// </summary>
        /// <param name="inVersion"> The version. </param>
        /// <param name="inCapacity"> The initial capacity. </param>
        public LinearSystemSolver(Version inVersion, int inCapacity)
        {
            version = inVersion;

            scs = new Vector(inCapacity);
            pis = new IntList(inCapacity);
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
        /// Prepares the solver.
        /// </summary>
        /// <param name="ioA"> The matrix. </param>
        unsafe public void PrepareSolver(Matrix ioA)
        {
            if (ioA.RowCount != ioA.ColumnCount)
            {
                throw new ArgumentException("The matrix is not square.", "ioA");
            }

            int n = ioA.RowCount;

            // The LAPACK path is used only when the library is available and the version is
            // 7.18.43 or later. Otherwise the in-place elimination below is used. SolvePrepared
            // follows whichever path was chosen here.
            usesLapack = Session.IsLAPACKAvailable && version.IsEqualOrAfter(7, 18, 43);

            // Only a reference is kept, and ioA is overwritten with its factors. Changing ioA
            // between PrepareSolver and SolvePrepared changes the solve.
            preparedA = ioA;

            if (!usesLapack)
            {
                scs.Count = n;
                // The fallback records a pivot for each of the first n - 1 steps only. The last
                // diagonal element is checked separately after the loop.
                pis.Count = n - 1;

                fixed (double* ptrA0 = ioA.Array)
                {
                    for (int i = 0; i < n; i++)
                    {
                        // Rows are ColumnCapacity apart in the backing array, so any padding
                        // columns are skipped.
                        double* ptrA = ptrA0 + i * ioA.ColumnCapacity;

                        double sc = 0;

                        for (int k = 0; k < n; k++)
                        {
                            sc = Math.Max(sc, Math.Abs(*ptrA++));
                        }

                        // A row whose entries are all below 1e-12 makes the matrix singular, and
                        // it would also make the scaled pivot search divide by almost zero.
                        if (sc < 1e-12)
                        {
                            throw new Exception("The matrix is not invertible.");
                        }

                        scs[i] = sc;
                    }

                    for (int k = 0; k < n - 1; k++)
                    {
                        int pi = k;

                        double big = 0;

                        double* ptrA = ptrA0 + k * ioA.ColumnCapacity + k;

                        for (int i = k; i < n; i++)
                        {
                            // Pivots are chosen by size relative to their row's largest entry
                            // (implicit scaling), so a row is not preferred merely because it has
                            // large values.
                            double temp = Math.Abs(*ptrA) / scs[i];

                            if (temp > big)
                            {
                                big = temp;
                                pi = i;
                            }

                            ptrA += ioA.ColumnCapacity;
                        }

                        pis[k] = pi;

                        if (Math.Abs(big) < 1e-12)
                        {
                            throw new Exception("The matrix is not invertible.");
                        }

                        // Interchange rows when appropriate.
                        if (pi != k)
                        {
                            double* ptrApk = ptrA0 + k * ioA.ColumnCapacity + k;
                            double* ptrApi = ptrA0 + pi * ioA.ColumnCapacity + k;

                            // Only columns k to n-1 are swapped. The multipliers already stored to
                            // the left stay where they were. This matches SolvePrepared, which
                            // applies each swap to b before eliminating with column k.
                            for (int j = k; j < n; j++)
                            {
                                double dum = *ptrApk;

                                *ptrApk++ = *ptrApi;
                                *ptrApi++ = dum;
                            }
                        }

                        double akk = ioA[k, k];

                        for (int i = k + 1; i < n; i++)
                        {
                            ptrA = ptrA0 + i * ioA.ColumnCapacity + k;

                            // After this step the multipliers of L (unit diagonal, not stored) sit
                            // below the diagonal and U sits on and above it, all within ioA.
                            double dum = *ptrA / akk;

                            *ptrA++ = dum;

                            double* ptrAk1k = ptrA0 + k * ioA.ColumnCapacity + k + 1;

                            for (int j = k + 1; j < n; j++)
                            {
                                *ptrA++ -= dum * *ptrAk1k++;
                            }
                        }
                    }

                    // The last pivot is never searched, so it gets its own scaled singularity
                    // test.
                    if (Math.Abs(ioA[n - 1, n - 1] / scs[n - 1]) < 1e-12)
                    {
                        throw new Exception("The matrix is not invertible.");
                    }
                }
            }
            else
            {
                // LAPACK records one pivot per row, using 1-based row indices.
                pis.Count = n;

                int info;

                fixed (double* ptrA = ioA.Array)
                fixed (int* ptrPis = pis.Array)
                {
                    // 101 is LAPACKE's row-major layout. The leading dimension is ColumnCapacity
                    // so that padding is respected.
                    info = LAPACKE.dgetrf(101, n, n, new IntPtr(ptrA), ioA.ColumnCapacity, new IntPtr(ptrPis));
                }

                // A positive info means an exactly zero diagonal element in U. Near-singular
                // matrices are not rejected on this path.
                if (info > 0)
                {
                    throw new Exception("The matrix is not invertible.");
                }
            }
        }

        /// <summary>
        /// Solves the prepared system.
        /// </summary>
        /// <param name="ioBX"> On input, the right-hand vector (b), on
        /// output, the solution vector (x).</param>
        unsafe public void SolvePrepared(Vector ioBX)
        {
            if (ioBX.Count != preparedA.RowCount)
            {
                throw new ArgumentException("The vector dimension is invalid.", "ioBX");
            }

            int n = ioBX.Count;

            if (!usesLapack)
            {
                fixed (double* ptrA0 = preparedA.Array)
                fixed (double* ptrBX0 = ioBX.Array)
                {
                    // LU solving
                    double* ptrA = ptrA0;
                    int ldA = preparedA.ColumnCapacity;

                    double* ptrBX = ptrBX0;

                    // Forward substitution interleaves the row swaps recorded in pis with
                    // elimination by the unit-lower factor.
                    for (int k = 0; k < n - 1; k++)
                    {
                        int pi = pis[k];

                        if (pi != k)
                        {
                            double dum = ptrBX[pi];

                            ptrBX[pi] = ptrBX[k];
                            ptrBX[k] = dum;
                        }

                        for (int i = k + 1; i < n; i++)
                        {
                            ptrBX[i] -= ptrBX[k] * (ptrA + ldA * i)[k];
                        }
                    }

                    // Back substitution with U, from the last row upward.
                    ptrBX[n - 1] /= (ptrA + ldA * (n - 1))[n - 1];

                    for (int i = n - 2; i >= 0; i--)
                    {
                        double sum = 0.0;

                        for (int k = i + 1; k < n; k++)
                        {
                            sum += (ptrA + ldA * i)[k] * ptrBX[k];
                        }

                        ptrBX[i] = (ptrBX[i] - sum) / (ptrA + ldA * i)[i];
                    }
                }
            }
            else
            {
                fixed (double* ptrA = preparedA.Array, ptrBX = ioBX.Array)
                fixed (int* ptrPis = pis.Array)
                {
                    // With one right-hand side stored contiguously in row-major layout, the
                    // leading dimension of b is 1.
                    LAPACKE.dgetrs(101, 'N', n, 1, new IntPtr(ptrA), preparedA.ColumnCapacity, new IntPtr(ptrPis), new IntPtr(ptrBX), 1);
                }
            }
        }

        /// <summary>
        /// Solves the prepared system.
        /// </summary>
        /// <param name="ioBX"> On input, the right-hand matrix (b), on
        /// output, the solution matrix (x).</param>
        unsafe public void SolvePrepared(Matrix ioBX)
        {
            if (ioBX.RowCount != preparedA.RowCount)
            {
                throw new ArgumentException("The matrix dimension is invalid.", "ioBX");
            }

            int qk = ioBX.ColumnCount;
            int n = ioBX.RowCount;

            if (!usesLapack)
            {
                fixed (double* ptrA0 = preparedA.Array)
                fixed (double* ptrBX0 = ioBX.Array)
                {
                    // LU solving
                    double* ptrA = ptrA0;
                    int ldA = preparedA.ColumnCapacity;
                    int ldBX = ioBX.ColumnCapacity;

                    for (int j = 0; j < qk; j++)
                    {
                        // Each column of ioBX is solved independently. Its elements are ldBX
                        // apart.
                        double* ptrBX = ptrBX0 + j;

                        for (int k = 0; k < n - 1; k++)
                        {
                            int pi = pis[k];

                            if (pi != k)
                            {
                                double dum = ptrBX[pi * ldBX];

                                ptrBX[pi * ldBX] = ptrBX[k * ldBX];
                                ptrBX[k * ldBX] = dum;
                            }

                            for (int i = k + 1; i < n; i++)
                            {
                                ptrBX[i * ldBX] -= ptrBX[k * ldBX] * (ptrA + ldA * i)[k];
                            }
                        }

                        ptrBX[(n - 1) * ldBX] /= (ptrA + ldA * (n - 1))[n - 1];

                        for (int i = n - 2; i >= 0; i--)
                        {
                            double sum = 0.0;

                            for (int k = i + 1; k < n; k++)
                            {
                                sum += (ptrA + ldA * i)[k] * ptrBX[k * ldBX];
                            }

                            ptrBX[i * ldBX] = (ptrBX[i * ldBX] - sum) / (ptrA + ldA * i)[i];
                        }
                    }
                }
            }
            else
            {
                fixed (double* ptrA = preparedA.Array, ptrBX = ioBX.Array)
                fixed (int* ptrPis = pis.Array)
                {
                    LAPACKE.dgetrs(101, 'N', n, qk, new IntPtr(ptrA), preparedA.ColumnCapacity, new IntPtr(ptrPis), new IntPtr(ptrBX), ioBX.ColumnCapacity);
                }
            }
        }

        /// <summary>
        /// Solves a system.
        /// </summary>
        /// <param name="ioA"> On input, the matrix of coefficients (A);
        /// on output, the prepared system. </param>
        /// <param name="ioBX"> On input, the right-hand-side vector (b);
        /// on output, the solution vector (x). </param>
        public void Solve(Matrix ioA, Vector ioBX)
        {
            PrepareSolver(ioA);

            SolvePrepared(ioBX);

            // The prepared matrix is dropped here, so any further SolvePrepared call needs a new
            // PrepareSolver. The three-argument overloads keep it, so more right-hand sides can be
            // solved with the same factors.
            preparedA = null;
        }

        /// <summary>
        /// Solves a system.
        /// </summary>
        /// <param name="ioA"> On input, the matrix of coefficients (A);
        /// on output, the prepared system. </param>
        /// <param name="ioBX"> On input, the right-hand-side matrix (b);
        /// on output, the solution matrix (x). </param>
        public void Solve(Matrix ioA, Matrix ioBX)
        {
            PrepareSolver(ioA);

            SolvePrepared(ioBX);

            preparedA = null;
        }

        /// <summary>
        /// Solves a system.
        /// </summary>
        /// <param name="ioA"> On input, the matrix of coefficients (A);
        /// on output, the prepared system. </param>
        /// <param name="inB"> The right-hand-side vector (b). </param>
        /// <param name="outX"> The solution vector (x). </param>
        public void Solve(Matrix ioA, Vector inB, Vector outX)
        {
            PrepareSolver(ioA);

            // b is copied into outX first because the solve runs in place, which leaves inB
            // unchanged.
            outX.Set(inB, false);

            SolvePrepared(outX);
        }

        /// <summary>
        /// Solves a system.
        /// </summary>
        /// <param name="ioA"> On input, the matrix of coefficients (A);
        /// on output, the prepared system. </param>
        /// <param name="inB"> The right-hand-side matrix (b). </param>
        /// <param name="outX"> The solution matrix (x). </param>
        public void Solve(Matrix ioA, Matrix inB, Matrix outX)
        {
            PrepareSolver(ioA);

            outX.CopyFrom(inB);

            SolvePrepared(outX);
        }

        /// <summary>
        /// Solves a system in R^1.
        /// </summary>
        /// <param name="inA00"> A(0,0). </param>
        /// <param name="inB0"> B(0). </param>
        /// <param name="outX0"> The result. </param>
        public static void Solve1D(double inA00, double inB0, out double outX0)
        {
            // There is no check for a zero coefficient; it yields an infinity or NaN.
            outX0 = inB0 / inA00;
        }

        /// <summary>
        /// Solves a system in R^2.
        /// </summary>
        /// <param name="inA00"> A(0,0). </param>
        /// <param name="inA01"> A(0,1). </param>
        /// <param name="inA10"> A(1,0). </param>
        /// <param name="inA11"> A(1,1). </param>
        /// <param name="inB0"> B(0). </param>
        /// <param name="inB1"> B(1). </param>
        /// <param name="outX0"> The result. </param>
        /// <param name="outX1"> The result. </param>
        public static void Solve2D(
            double inA00,
            double inA01,
            double inA10,
            double inA11,
            double inB0,
            double inB1,
            out double outX0,
            out double outX1
            )
        {
            // Cramer's rule, with no check for a zero determinant. For example, A = [[2, 0], [0,
            // 4]] and b = (2, 8) give det = 8, x0 = 8 / 8 = 1 and x1 = 16 / 8 = 2.
            double det = inA00 * inA11 - inA10 * inA01;

            outX0 = (inA11 * inB0 - inA01 * inB1) / det;
            outX1 = (inA00 * inB1 - inA10 * inB0) / det;
        }

        /// <summary>
        /// Solves a system in R^3.
        /// </summary>
        /// <param name="inA00"> A(0,0). </param>
        /// <param name="inA01"> A(0,1). </param>
        /// <param name="inA02"> A(0,2). </param>
        /// <param name="inA10"> A(1,0). </param>
        /// <param name="inA11"> A(1,1). </param>
        /// <param name="inA12"> A(1,2). </param>
        /// <param name="inA20"> A(2,0). </param>
        /// <param name="inA21"> A(2,1). </param>
        /// <param name="inA22"> A(2,2). </param>
        /// <param name="inB0"> B(0). </param>
        /// <param name="inB1"> B(1). </param>
        /// <param name="inB2"> B(2). </param>
        /// <param name="outX0"> The result. </param>
        /// <param name="outX1"> The result. </param>
        /// <param name="outX2"> The result. </param>
        public static void Solve3D(
            double inA00,
            double inA01,
            double inA02,
            double inA10,
            double inA11,
            double inA12,
            double inA20,
            double inA21,
            double inA22,
            double inB0,
            double inB1,
            double inB2,
            out double outX0,
            out double outX1,
            out double outX2
            )
        {
            // see Mathematics for 3D Game programming and Computer Graphics
            double m11 = inA11 * inA22 - inA21 * inA12;
            double m12 = inA10 * inA22 - inA20 * inA12;
            double m13 = inA10 * inA21 - inA20 * inA11;

            // Cofactor expansion along the first row. A zero determinant is not checked and gives
            // infinities or NaN.
            double det = inA00 * m11 - inA01 * m12 + inA02 * m13;

            double m21 = inB2 * inA12 - inB1 * inA22;
            double m22 = inB2 * inA11 - inB1 * inA21;
            double m23 = inA20 * inB1 - inA10 * inB2;

            outX0 = (inA01 * m21 + inB0 * m11 - inA02 * m22) / det;
            outX1 = (-inB0 * m12 - inA00 * m21 - inA02 * m23) / det;
            outX2 = (inA01 * m23 + inA00 * m22 + inB0 * m13) / det;
        }

        /// <summary>
        /// Solves a system of linear equations using QR factorization.
        /// </summary>
        /// <param name="inA"> The matrix of coefficients (A). </param>
        /// <param name="inB"> The vector of the known terms (b). </param>
        /// <param name="outX"> The vector of unknowns (x). </param>
        unsafe public static void SolveSparse(SparseMatrix inA, Vector inB, Vector outX)
        {
            if (inA.RowCount < inA.ColumnCount)
            {
                throw new ArgumentException("The matrix is underdetermined.", "inA");
            }

            if (inB.Count != outX.Count || inA.RowCount != inB.Count)
            {
                throw new Exception("Incompatible dimensions.");
            }

            // The QR factors must exist in the handle before calling the solve and Q routines.
            inA.PrepareQR();

            sparse_status_t status;

            fixed (double* ptrB = inB.Array)
            fixed (double* ptrX = outX.Array)
            {
                status = SparseBLAS.d_qr_solve(sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, inA.MKLHandle, System.IntPtr.Zero,
                    sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR, 1, new IntPtr(ptrX), 1, new IntPtr(ptrB), 1);
            }

            MKLHelper.CheckStatus(status);
        }

        /// <summary>
        /// Solves a triangular system.
        /// </summary>
        /// <param name="inA"> The matrix of coefficients (A). </param>
        /// <param name="inTransposeMatrix"> Specifies whether to transpose the matrix of coefficients. </param>
        /// <param name="inB"> The vector of the known terms (b). </param>
        /// <param name="inScale"> A multiplier. </param>
        /// <param name="outX"> The vector of unknowns (x). </param>
        unsafe public static void SolveSparseTriangular(SparseMatrix inA, bool inTransposeMatrix,
            Vector inB, double inScale, Vector outX)
        {
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("The matrix is not square.", "inA");
            }

            if (inB.Count != outX.Count || inA.RowCount != inB.Count)
            {
                throw new Exception("Incompatible dimensions.");
            }

            // MKL solves op(A) x = inScale * b. The descriptor in inA must declare the triangular
            // shape used.
            sparse_operation_t op = inTransposeMatrix ? sparse_operation_t.SPARSE_OPERATION_TRANSPOSE :
                    sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

            sparse_status_t status;

            fixed (double* ptrB = inB.Array)
            fixed (double* ptrX = outX.Array)
            {
                status = SparseBLAS.d_trsv(
                    op, inScale, inA.MKLHandle, inA.MKLDescriptor, new IntPtr(ptrB), new IntPtr(ptrX)
                    );
            }

            MKLHelper.CheckStatus(status);
        }

        /// <summary>
        /// Solves a triangular system with multiple right-hand sides.
        /// </summary>
        /// <param name="inA"> The matrix of coefficients (A). </param>
        /// <param name="inTransposeMatrix"> Specifies whether to transpose the matrix of coefficients. </param>
        /// <param name="inB"> The vectors of the known terms (b). </param>
        /// <param name="inScale"> A multiplier. </param>
        /// <param name="outX"> The vectors of unknowns (x). </param>
        unsafe public static void SolveSparseTriangular(SparseMatrix inA, bool inTransposeMatrix,
            Matrix inB, double inScale, Matrix outX)
        {
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("The matrix is not square.", "inA");
            }

            if (inB.RowCount != outX.RowCount || inB.ColumnCount != outX.ColumnCount || inA.RowCount != inB.RowCount)
            {
                throw new Exception("Incompatible dimensions.");
            }

            sparse_operation_t op = inTransposeMatrix ? sparse_operation_t.SPARSE_OPERATION_TRANSPOSE :
                    sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

            sparse_status_t status;

            fixed (double* ptrB = inB.Array)
            fixed (double* ptrX = outX.Array)
            {
                // In row-major layout the number of right-hand sides is the column count. Both
                // leading dimensions are ColumnCapacity.
                status = SparseBLAS.d_trsm(
                    op, inScale, inA.MKLHandle, inA.MKLDescriptor, sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
                    new IntPtr(ptrB), inB.ColumnCount, inB.ColumnCapacity, new IntPtr(ptrX), outX.ColumnCapacity
                    );
            }

            MKLHelper.CheckStatus(status);
        }

        /// <summary>
        /// Iterates the system using symmetric Gauss-Seidel preconditionning.
        /// </summary>
        /// <param name="inA"> The matrix of coefficients (A). </param>
        /// <param name="inB"> The vector of the known terms (b). </param>
        /// <param name="inScale"> A multiplier. </param>
        /// <param name="ioX"> The vector of unknowns (x). </param>
        unsafe public static void IterateSparseSymmetricGaussSeidel(SparseMatrix inA,
            Vector inB, double inScale, Vector ioX)
        {
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("The matrix is not square.", "inA");
            }

            if (inB.Count != ioX.Count || inA.RowCount != inB.Count)
            {
                throw new Exception("Incompatible dimensions.");
            }

            sparse_status_t status;

            fixed (double* ptrB = inB.Array)
            fixed (double* ptrX = ioX.Array)
            {
                // This performs one symmetric Gauss-Seidel sweep, updating ioX in place. The
                // matrix descriptor must be valid for the routine.
                status = SparseBLAS.d_symgs(
                    sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE,
                    inA.MKLHandle, inA.MKLDescriptor, inScale, new IntPtr(ptrB), new IntPtr(ptrX)
                    );
            }

            MKLHelper.CheckStatus(status);
        }

        /// <summary>
        /// Iterates the system using symmetric Gauss-Seidel preconditionning.
        /// </summary>
        /// <param name="inA"> The matrix of coefficients (A). </param>
        /// <param name="inB"> The vector of the known terms (b). </param>
        /// <param name="inScale"> A multiplier. </param>
        /// <param name="ioX"> The vector of unknowns (x). </param>
        /// <param name="outY"> The y vector (y = b - A x). </param>
        unsafe public static void IterateSparseSymmetricGaussSeidel(SparseMatrix inA,
            Vector inB, double inScale, Vector ioX, Vector outY)
        {
            if (inA.RowCount != inA.ColumnCount)
            {
                throw new ArgumentException("The matrix is not square.", "inA");
            }

            if (inB.Count != ioX.Count || inB.Count != outY.Count || inA.RowCount != inB.Count)
            {
                throw new Exception("Incompatible dimensions.");
            }

            sparse_status_t status;

            fixed (double* ptrB = inB.Array)
            fixed (double* ptrX = ioX.Array)
            fixed (double* ptrY = outY.Array)
            {
                status = SparseBLAS.d_symgs_mv(
                    sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE,
                    inA.MKLHandle, inA.MKLDescriptor, inScale, new IntPtr(ptrB), new IntPtr(ptrX), new IntPtr(ptrY)
                    );
            }

            MKLHelper.CheckStatus(status);
        }

        unsafe internal static void ComputeSparseQRDecomposition(SparseMatrix inA, Matrix outQ, Matrix outR)
        {
            int n = inA.ColumnCount;
            int m = inA.RowCount;

            if (m < n)
            {
                throw new Exception("A is underdetermined.");
            }

            if (outQ.ColumnCount != outQ.RowCount)
            {
                throw new Exception("Q must be a square matrix.");
            }

            if (inA.RowCount != outQ.RowCount || inA.RowCount != outR.RowCount || inA.ColumnCount != outR.ColumnCount)
            {
                throw new Exception("Incompatible dimensions.");
            }

            inA.PrepareQR();

            Matrix e = new Matrix(n, n);

            fixed (double* ptrE = e.Array)
            fixed (double* ptrQ = outQ.Array)
            fixed (double* ptrR = outR.Array)
            {
                double* ptrEE = ptrE;

                // identity
                Memory.ZeroMemory(new IntPtr(ptrE), n * e.ColumnCapacity * 8);

                for (int i = 0; i < n; i++)
                {
                    *ptrEE = 1;

                    ptrEE += e.ColumnCapacity + 1;
                }

                // Row i of outQ receives the Q factor applied to row i of E, one vector at a time.
                for (int i = 0; i < n; i++)
                {
                    MKLHelper.CheckStatus(SparseBLAS.d_qr_qmult(sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE,
                        inA.MKLHandle, sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR, 1, new IntPtr(ptrQ + i * outQ.ColumnCapacity), 1,
                        new IntPtr(ptrE + i * e.ColumnCapacity), 1));
                }

                // Row i of outR receives the R-solve of row i of E.
                for (int i = 0; i < n; i++)
                {
                    MKLHelper.CheckStatus(SparseBLAS.d_qr_rsolve(sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE,
                        inA.MKLHandle, sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR, 1, new IntPtr(ptrR + i * outR.ColumnCapacity), 1,
                        new IntPtr(ptrE + i * e.ColumnCapacity), 1));
                }

                // The CBLAS constants are row-major, left side, upper, no transpose and non-unit
                // diagonal. This overwrites E with the solution of outR X = E for the upper
                // triangle of outR.
                BLAS.dtrsm(101, 141, 121, 111, 131, n, n, 1, new IntPtr(ptrR), outR.ColumnCapacity, new IntPtr(ptrE), e.ColumnCapacity);

                ptrEE = ptrE;
                double* ptrRR = ptrR;

                for (int i = 0; i < n; i++)
                {
                    // The result is copied into the first n rows of outR, n doubles per row.
                    Memory.Copy(new IntPtr(ptrEE), new IntPtr(ptrRR), n * 8);

                    ptrEE += e.ColumnCapacity;
                    ptrRR += outR.ColumnCapacity;
                }

                // The remaining m - n rows of R are zero for a tall matrix.
                Memory.ZeroMemory(new IntPtr(ptrR + n * outR.ColumnCapacity), (m - n) * outR.ColumnCapacity * 8);
            }
        }
    }
}
