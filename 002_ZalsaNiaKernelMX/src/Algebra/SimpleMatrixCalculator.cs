/*
 * Provides pointer-level routines on dense double matrices stored row by row, where each row
 * occupies a column capacity that may exceed the number of used columns. Every routine walks only
 * the used block of rows and columns. After each row it either jumps the capacity - count padding
 * or advances a row-start pointer by the full capacity. The routines cover in-place addition,
 * subtraction and scaling, matrix products that overwrite or accumulate, transposition, copying,
 * and searches for largest columns, entries and norms. None of them checks bounds or lengths, so
 * callers must pass buffers that hold the whole block at the stated capacities.
 */
using System;

using ZalsaNia.Kernel.SX;
using Math = ZalsaNia.Kernel.SX.Math;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// Low level-double* matrix calculations.
    /// </summary>
    /// <remarks>
    /// Matrices are stored in row-major order,
    /// meaning that the underlying array is scanned row by row.
    /// <br/><br/>
    /// inColumnCapacity (added on each iterated rows)
    /// is equivalent to the number of columns of the underlying array,
    /// because it has to jump the extra-columns.
    /// </remarks>
    internal class SimpleMatrixCalculator : IMatrixCalculator
    {
        /// <summary>
        /// Holds no state; every method works only on its arguments.
        /// </summary>
        public SimpleMatrixCalculator()
        {
        }

        #region IMatrixCalculator Members

        /// <summary>
        /// In place mat1 += mat2, element by element. Both pointers advance through a row, then
        /// each skips its own padding; for example, capacity 5 with 3 used columns skips 2 values
        /// per row.
        /// </summary>
        public unsafe void Add(double* inMat1, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2)
        {
            double* pdd1 = inMat1;
            double* pdd2 = inMat2;
            int skip1 = inColumnCapacity1 - inColumnCount;
            int skip2 = inColumnCapacity2 - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                    (*pdd1++) += *pdd2++;

                pdd1 += skip1;
                pdd2 += skip2;
            }
        }

        /// <summary>
        /// Same walk as Add, adding mat2 times inScale.
        /// </summary>
        public unsafe void AddScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2)
        {
            double* pdd1 = inMat1;
            double* pdd2 = inMat2;
            int skip1 = inColumnCapacity1 - inColumnCount;
            int skip2 = inColumnCapacity2 - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                    (*pdd1++) += (*pdd2++) * inScale;

                pdd1 += skip1;
                pdd2 += skip2;
            }
        }

        /// <summary>
        /// mat1 -= mat2 with the same padded walk.
        /// </summary>
        public unsafe void Subtract(double* inMat1, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2)
        {
            double* pdd1 = inMat1;
            double* pdd2 = inMat2;
            int skip1 = inColumnCapacity1 - inColumnCount;
            int skip2 = inColumnCapacity2 - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                    (*pdd1++) -= *pdd2++;

                pdd1 += skip1;
                pdd2 += skip2;
            }
        }

        /// <summary>
        /// mat1 -= inScale times mat2.
        /// </summary>
        public unsafe void SubtractScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2)
        {
            double* pdd1 = inMat1;
            double* pdd2 = inMat2;
            int skip1 = inColumnCapacity1 - inColumnCount;
            int skip2 = inColumnCapacity2 - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                    (*pdd1++) -= (*pdd2++) * inScale;

                pdd1 += skip1;
                pdd2 += skip2;
            }
        }

        /// <summary>
        /// Multiplies every used entry in place; padding entries are left unchanged.
        /// </summary>
        public unsafe void Scale(double* inMat, double inScale, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double* pdd = inMat;
            int skip = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                    (*pdd++) *= inScale;

                pdd += skip;
            }
        }

        /// <summary>
        /// Adds inMat1·inMat2 into inMat, where inMat1 is inRowCount1 by inColumnCount1 and inMat2
        /// is inColumnCount1 by inColumnCount2. For each result entry, pdf1 walks along a row of
        /// inMat1 while pdf2 walks down a column of inMat2.
        /// </summary>
        public unsafe void AddProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2)
        {
            double val;
            double* pdfMat = inMat;
            double* pdf1 = inMat1;
            double* pdf2 = inMat2;
            double* init1 = inMat1;
            double* init2 = inMat2;
            // The result pointer advances per entry, so it skips only the padding. init1 jumps a
            // whole row of inMat1 and pdf2 a whole row of inMat2, so those use the full capacity.
            int skip = inColumnCapacity - inColumnCount2;
            int skip1 = inColumnCapacity1;
            int skip2 = inColumnCapacity2;

            for (int i = inRowCount1; i > 0; i--)
            {
                for (int j = inColumnCount2; j > 0; j--)
                {
                    pdf1 = init1;
                    pdf2 = init2;
                    // Starting from the stored value makes the product accumulate. Example: a
                    // stored 1 plus row (1, 2) times column (3, 4) gives 1 + 3 + 8 = 12.
                    val = *pdfMat;
                    for (int k = inColumnCount1; k > 0; k--)
                    {
                        val += (*pdf1++) * (*pdf2);
                        pdf2 += skip2;
                    }
                    // Moves to the next column of inMat2 for the next result entry.
                    init2++;
                    (*pdfMat) = val;
                    pdfMat++;
                }

                pdfMat += skip;
                init1 += skip1;
                // Returns to the first column of inMat2 for the next result row.
                init2 = inMat2;
            }
        }

        /// <summary>
        /// Same walk as AddProduct, but each entry starts from zero and overwrites the destination.
        /// Results are stored while operand entries are still being read, so the destination must
        /// not share memory with either operand.
        /// </summary>
        public unsafe void SetProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2)
        {
            double val;
            double* pdfMat = inMat;
            double* pdf1 = inMat1;
            double* pdf2 = inMat2;
            double* init1 = inMat1;
            double* init2 = inMat2;
            int skip = inColumnCapacity - inColumnCount2;
            int skip1 = inColumnCapacity1;
            int skip2 = inColumnCapacity2;

            for (int i = inRowCount1; i > 0; i--)
            {
                for (int j = inColumnCount2; j > 0; j--)
                {
                    pdf1 = init1;
                    pdf2 = init2;
                    val = 0.0;
                    for (int k = inColumnCount1; k > 0; k--)
                    {
                        val += (*pdf1++) * (*pdf2);
                        pdf2 += skip2;
                    }
                    (*pdfMat) = val;
                    init2++;
                    pdfMat++;
                }

                pdfMat += skip;
                init1 += skip1;
                init2 = inMat2;
            }
        }

        /// <summary>
        /// Computes each dot product from zero, then adds it times inScale to the destination, so
        /// the scale is applied once per entry.
        /// </summary>
        public unsafe void AddScaleProduct(double* inMat, double inScale, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2)
        {
            double val;
            double* pdfMat = inMat;
            double* pdf1 = inMat1;
            double* pdf2 = inMat2;
            double* temp1 = inMat1;
            double* temp2 = inMat2;
            int skip = inColumnCapacity - inColumnCount2;
            int skip1 = inColumnCapacity1;
            int skip2 = inColumnCapacity2;

            for (int i = inRowCount1; i > 0; i--)
            {
                for (int j = inColumnCount2; j > 0; j--)
                {
                    val = 0.0;
                    pdf1 = temp1;
                    pdf2 = temp2;

                    for (int k = inColumnCount1; k > 0; k--)
                    {
                        val += (*pdf1++) * (*pdf2);
                        pdf2 += skip2;
                    }
                    (*pdfMat) += val * inScale;
                    temp2++;
                    pdfMat++;
                }

                pdfMat += skip;
                temp1 += skip1;
                temp2 = inMat2;
            }
        }

        /// <summary>
        /// Subtracts inMat1·inMat2 from inMat, starting each entry from its stored value.
        /// </summary>
        public unsafe void SubtractProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2)
        {
            double val;
            double* pdfMat = inMat;
            double* pdf1 = inMat1;
            double* pdf2 = inMat2;
            double* init1 = inMat1;
            double* init2 = inMat2;
            int skip = inColumnCapacity - inColumnCount2;
            int skip1 = inColumnCapacity1;
            int skip2 = inColumnCapacity2;

            for (int i = inRowCount1; i > 0; i--)
            {
                for (int j = inColumnCount2; j > 0; j--)
                {
                    pdf1 = init1;
                    pdf2 = init2;
                    val = *pdfMat;
                    for (int k = inColumnCount1; k > 0; k--)
                    {
                        val -= (*pdf1++) * (*pdf2);
                        pdf2 += skip2;
                    }
                    init2++;
                    (*pdfMat) = val;
                    pdfMat++;
                }

                pdfMat += skip;
                init1 += skip1;
                init2 = inMat2;
            }
        }

        /// <summary>
        /// Transpose the specified inplace matrix (the transpose top row is stored / mixed  with the columns of the source matrix).
        /// </summary>
        /// <param name="inMat">The source matrix (matrix).</param>
        /// <param name="inColumnCount">The matrix column count.</param>
        /// <param name="inRowCount">The matrix row count.</param>
        /// <param name="inColumnCapacity">The source column capacity.</param>
        /// <param name="inColumnCapacityTra">The transpose column capacity.</param>
        public unsafe void TransposeInPlace(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, int inColumnCapacityTra)
        {
            double* pdfMat0 = inMat;
            double* pdfMat1;
            double* init = inMat;
            double val;
            int skip0 = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                pdfMat1 = init;
                init++;

                for (int j = inColumnCount; j > 0; j--)
                {
                    val = *pdfMat0;
                    *pdfMat0 = *pdfMat1;
                    *pdfMat1 = val;

                    pdfMat0++;
                    pdfMat1 += inColumnCapacityTra;
                }

                pdfMat0 += skip0;
            }
        }

        /// <summary>
        /// Transpose the specified outplace matrix.
        /// </summary>
        /// <param name="inMat">The source matrix.</param>
        /// <param name="inTraMat">The transpose matrix storage.</param>
        /// <param name="inColumnCount">The matrix column count.</param>
        /// <param name="inRowCount">The matrix row count.</param>
        /// <param name="inColumnCapacity">The source column capacity.</param>
        /// <param name="inColumnCapacityTra">The transpose column capacity.</param>
        public unsafe void TransposeOutOfPlace(double* inMat, double* inTraMat, int inColumnCount, int inRowCount, int inColumnCapacity, int inColumnCapacityTra)
        {
            double* traIter = inTraMat;
            double* matIter = inMat;
            double* init = inTraMat;
            int matSkip = inColumnCapacityTra;
            int matTraSkip = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                traIter = init;

                for (int j = inColumnCount; j > 0; j--)
                {
                    *traIter = *matIter;
                    matIter++;
                    traIter += matSkip;
                }

                matIter += matTraSkip;
                init++;
            }
        }

        /// <summary>
        /// Copy a matrix than can have different column capacities.
        /// </summary>
        /// <param name="inSrcMat">The source matrix.</param>
        /// <param name="inDestMat">The destination matrix.</param>
        /// <param name="inColumnCount">The matrix column count.</param>
        /// <param name="inRowCount">The matrix row count.</param>
        /// <param name="inSrcColumnCapacity">The source column capacity.</param>
        /// <param name="inDestColumnCapacity">The destination column capacity.</param>
        public unsafe void Copy(double* inSrcMat, double* inDestMat, int inColumnCount, int inRowCount, int inSrcColumnCapacity, int inDestColumnCapacity)
        {
            // Bytes in one used row, 8 per double, computed as a long via BigMul. For example, 3
            // columns give 24 bytes, and 4 packed rows give one 96-byte copy.
            long matByteSize = System.Math.BigMul(inColumnCount, 8);
            double* src = inSrcMat;
            double* dst = inDestMat;

            if ((inColumnCount == inSrcColumnCapacity)
                && (inColumnCount == inDestColumnCapacity))
            {
                Memory.Copy(new IntPtr(src), new IntPtr(dst), matByteSize * inRowCount);
            }
            else
            {
                // Each row copies only inColumnCount values, so padding in the destination keeps
                // its old contents.
                for (int i = 0; i < inRowCount; i++)
                {
                    Memory.Copy(new IntPtr(src), new IntPtr(dst), matByteSize);
                    src += inSrcColumnCapacity;
                    dst += inDestColumnCapacity;
                }
            }
        }

        /// <summary>
        /// Sums the squares down each column with stride inColumnCapacity and returns the largest
        /// sum, with its column index in outJ. The strict comparison keeps the first column among
        /// equals, and an all-zero or empty matrix returns 0 with outJ 0. Example: columns (3, 4)
        /// and (0, 5) both give 25, so outJ is 0.
        /// </summary>
        public unsafe double FindMaxColumnSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outJ)
        {
            outJ = 0;
            double maxSqrNorm = 0.0;
            double* miter = inMat;
            double* init = inMat;

            for (int j = 0; j < inColumnCount; j++)
            {
                miter = init;
                double r = 0.0;

                for (int i = 0; i < inRowCount; i++)
                {
                    r += Math.Sqr(*miter);
                    miter += inColumnCapacity;
                }

                if (r > maxSqrNorm)
                {
                    outJ = j;
                    maxSqrNorm = r;
                }

                init++;
            }

            return maxSqrNorm;
        }

        /// <summary>
        /// Scans in row-major order for the largest absolute entry. The strict comparison keeps the
        /// first occurrence, and an all-zero or empty matrix returns 0 at (0, 0). NaN entries never
        /// compare greater, so they are passed over.
        /// </summary>
        public unsafe double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outI, out int outJ)
        {
            int k = 0;
            int l = 0;
            double maxVal = 0.0;
            double val;
            double* miter = inMat;
            int skip = inColumnCapacity - inColumnCount;

            for (int i = 0; i < inRowCount; i++)
            {
                for (int j = 0; j < inColumnCount; j++)
                {
                    val = System.Math.Abs(*miter);

                    if (val > maxVal)
                    {
                        k = i;
                        l = j;
                        maxVal = val;
                    }
                    miter++;
                }

                miter += skip;
            }

            outI = k;
            outJ = l;

            return maxVal;
        }

        /// <summary>
        /// Same scan, returning only the value.
        /// </summary>
        public unsafe double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double maxVal = 0.0;
            double val;
            double* miter = inMat;
            int skip = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                {
                    val = System.Math.Abs(*miter);

                    if (val > maxVal)
                    {
                        maxVal = val;
                    }
                    miter++;
                }
                miter += skip;
            }

            return maxVal;
        }

        /// <summary>
        /// Returns the sum of the squares of all used entries, the squared Frobenius norm; padding
        /// is skipped.
        /// </summary>
        public unsafe double GetSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double squareNorm = 0.0;
            double* miter = inMat;
            int skip = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                for (int j = inColumnCount; j > 0; j--)
                {
                    squareNorm += Math.Sqr(*miter);
                    miter++;
                }
                miter += skip;
            }
            return squareNorm;
        }

        /// <summary>
        /// Returns the largest sum of absolute values over the rows. Example: rows (1, -4) and (3,
        /// 0) give 5 and 3, so the result is 5; an empty matrix gives 0.
        /// </summary>
        public unsafe double GetInfinityNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity)
        {
            double norm = 0.0;
            double* matPtr = inMat;
            int skip = inColumnCapacity - inColumnCount;

            for (int i = inRowCount; i > 0; i--)
            {
                double r = 0.0;

                for (int j = inColumnCount; j > 0; j--)
                {
                    r += System.Math.Abs(*matPtr);
                    matPtr++;
                }

                if (r > norm)
                {
                    norm = r;
                }

                matPtr += skip;
            }

            return norm;
        }
        #endregion
    }
}
