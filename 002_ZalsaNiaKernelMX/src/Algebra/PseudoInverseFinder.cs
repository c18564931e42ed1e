/*
 * Builds an approximate pseudo inverse of a matrix one input column at a time, appending one
 * result row per column and correcting the rows already built. For each new column it projects the
 * column onto the rows built so far and measures the remainder left after subtracting the part
 * explained by earlier columns. A remainder that is large enough relative to DynamicRange becomes
 * a new independent direction and is counted in Rank; otherwise the column is handled as a
 * combination of earlier ones. FindColumnPivoting picks the next column greedily by largest
 * remainder and at the end scatters the rows back to the input's column order, while Find takes
 * columns in their natural order. Both methods share the instance's scratch vectors and the rank
 * field, so concurrent calls on one instance would share them.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.MX.Algebra
{
    /// <summary>
    /// This class is a finder of the approximate pseudo inverse of a matrix.
    /// It uses a QR factorization algorithm with column pivoting.
    /// </summary>
    public sealed class PseudoInverseFinder
    {
        private readonly Version version;

        /// <summary>
        /// Threshold ratio; both methods square it before comparing it with squared norms, so the
        /// default 1e-6 gives a cut-off of 1e-12.
        /// </summary>
        private double dynamicRange;
        /// <summary>
        /// Count of columns treated as independent in the most recent call; it is reset to zero at
        /// the start of each call.
        /// </summary>
        private int rank;

        /// <summary>
        /// Next row to append to the result. For an independent column it is the scaled remainder.
        /// For a dependent column it is the transposed result applied to the column's projection,
        /// divided by one plus the projection's squared norm.
        /// </summary>
        private Vector bk;
        /// <summary>
        /// Remainder of the current column after subtracting its part explained by the columns
        /// already taken; ckMax keeps the remainder of the best pivot candidate seen so far.
        /// </summary>
        private Vector ck;
        private Vector ckMax;
        /// <summary>
        /// Projection of the current column onto the result rows built so far; its Count is set to
        /// the step index before each product, so only those rows are used. dkMax keeps the
        /// projection of the best pivot candidate.
        /// </summary>
        private Vector dk;
        private Vector dkMax;
        /// <summary>
        /// Copy of the current input column.
        /// </summary>
        private Vector wk;
        /// <summary>
        /// Receives the squared remainder norm chosen at each step, one entry per input column.
        /// </summary>
        private Vector nk;

        private double[] dummyArray;
        /// <summary>
        /// Input column indices in the order FindColumnPivoting took them; entry i names the input
        /// column that produced result row i.
        /// </summary>
        private IntList ik;

        /// <param name="inRowCapacity">The expected maximum row count of the computed matrices.</param>
        /// <param name="inColumnCapacity">The expected maximum column count of the computed matrices.</param>
        public PseudoInverseFinder(Version inVersion, int inRowCapacity, int inColumnCapacity)
        {
            version = inVersion;
            // The vectors are created with the given capacities and only resized per call, so the
            // capacities are meant to cover the largest matrix passed in.
            dynamicRange = 1e-6;

            bk = new Vector(0, inRowCapacity);
            ck = new Vector(0, inRowCapacity);
            ckMax = new Vector(0, inRowCapacity);
            dk = new Vector(0, inColumnCapacity);
            dkMax = new Vector(0, inColumnCapacity);
            wk = new Vector(0, inRowCapacity);
            nk = new Vector(0, inRowCapacity);

            ik = new IntList();

            dummyArray = new double[1];
        }

        public Version Version
        {
            get
            {
                return version;
            }
        }

        /// <summary>
        /// The required dynamic range between along and accross components of the vectors at the pivoting operation.
        /// </summary>
        public double DynamicRange
        {
            get
            {
                return dynamicRange;
            }
            // Read on each call; the methods compare squared norms against the square of this
            // value.
            set
            {
                dynamicRange = value;
            }
        }

        /// <value>The number of columns used for pivoting on the last invocation to <see cref="FindPseudoInverse(IMatrix,Matrix)">FindPseudoInverse</see>.</value>
        public int Rank
        {
            // Set by both FindColumnPivoting and Find. It stays zero when the largest input column
            // is below the squared threshold. It never exceeds the row count, because once rank
            // equals rowCount every further column takes the dependent branch.
            get
            {
                return rank;
            }
        }

        /// <summary>
        /// Finds the approximate pseudo inverse of the specified matrix.
        /// Uses QR factorization algorithm with column pivoting in order to measure the rank deficiency of the source matrix.
        /// </summary>
        /// <param name="inMat">The matrix for which to find the inverse.</param>
        /// <param name="outMat">The matrix resulting of the pseudo inverse.</param>
        public unsafe void FindColumnPivoting(IMatrix inMat, Matrix outMat)
        {
            int i;
            int j;
            int ikIndex = 0;
            // Position of the chosen column inside jkArray, used to remove it; this local hides
            // the ik field, which is reached as this.ik.
            int ik = 0;
            int n;
            int m;
            double temp;
            double maxSqrNorm = 0;
            // Full squared norm of the chosen column, kept alongside maxSqrNorm (its remainder)
            // for the dependence test.
            double tempMaxSqrNorm = 0;
            bool breakColumnLoop = false;

            double epsilonCross = 1e-12;

            // Indices of input columns not yet taken as pivots; each step removes the chosen one.
            IntList jkArray = new IntList(0, inMat.ColumnCount - 1);
            // Holds the input columns in pivot order. Column n is the n-th chosen column, so a
            // candidate's remainder can be computed against the first n columns.
            Matrix HH = new Matrix(inMat.RowCount, inMat.ColumnCount);
            // Result rows in pivot order, one row per input column and one column per input row;
            // it starts with zero rows and gains one per step.
            Matrix QQ = new Matrix(inMat.ColumnCount, inMat.RowCount);

            int rowCount = inMat.RowCount;
            int columnCount = inMat.ColumnCount;
            HH.ColumnCount = columnCount;
            HH.RowCount = rowCount;
            QQ.RowCount = 0;
            QQ.ColumnCount = rowCount;
            rank = 0;
            this.ik.Clear();

            epsilonCross = Math.Sqr(dynamicRange);
            // Only the norm is used; i is reused as a loop counter below.
            double maxColSqrNorm = inMat.FindMaxColumnSqrNorm(out i);

            // If even the largest column is within the threshold, every column is treated as zero
            // and the result is the zero matrix of transposed shape. Example: with the default
            // range, a largest squared column norm of 1e-13 lands here.
            if (maxColSqrNorm < epsilonCross)
            {
                rank = 0;
                outMat.RowCount = columnCount;
                outMat.ColumnCount = rowCount;
                for (i = 0; i < columnCount; i++)
                {
                    for (j = 0; j < rowCount; j++)
                    {
                        outMat[i, j] = 0.0;
                    }
                }
                return;
            }

            // QR factorization adapted to use column pivoting...
            bk.Count = rowCount;
            ck.Count = rowCount;
            ckMax.Count = rowCount;
            dk.Count = columnCount;
            dkMax.Count = columnCount;
            wk.Count = rowCount;
            nk.Count = columnCount;

            // Pins the arrays so the raw pointers below stay valid for the whole factorization.
            fixed (double* ints = HH.Array)
            fixed (double* intsQQ = QQ.Array)
            fixed (double* intsbk = bk.Array)
            fixed (double* intsck = ck.Array)
            fixed (double* intsckMax = ckMax.Array)
            fixed (double* intsdk = dk.Array)
            fixed (double* intsdkMax = dkMax.Array)
            fixed (double* intswk = wk.Array)
            fixed (double* intsnk = nk.Array)
            {
                epsilonCross = Math.Sqr(dynamicRange);
                // Write cursor into nk, advanced once per step.
                double* intsnkTemp = intsnk;
                for (n = 0; n < columnCount; n++)
                {
                    // Limits dk and dkMax to n entries so the product below uses only the n rows
                    // QQ has so far.
                    dk.Count = n;
                    dkMax.Count = n;
                    // Starts below any real squared norm, so the first candidate is always
                    // recorded.
                    maxSqrNorm = -1.0;
                    breakColumnLoop = false;
                    // Scans the remaining columns for the largest remainder, stopping early at the
                    // first one that passes the independence test.
                    for (m = 0; m < jkArray.Count; m++)
                    {
                        // pivoting colum loop...
                        inMat.CopyColumnTo(jkArray[m], 0, 1, wk.Array);
                        if (n > 0)
                        {
                            // dk = QQ·w gives the coefficients of the current column against the
                            // result rows built so far; it is skipped at n = 0 because QQ has no
                            // rows yet.
                            dk.SetProduct(QQ, wk);
                        }

                        double* intsHH = ints;
                        // The walk treats HH rows as columnCount wide but reads only the first n
                        // entries, so after each row it jumps the remaining columnCount - n.
                        int skipHH = columnCount - n;
                        double* intsCk = intsck;

                        double* intsTemp = intswk;
                        double* getsTemp;
                        // Computes ck = w - HH·dk row by row: the part of the column not explained
                        // by the columns already taken.
                        for (i = 0; i < rowCount; i++)
                        {
                            temp = *intsTemp;
                            double* intsTemp2 = intsdk;
                            for (j = 0; j < n; ++j)
                            {
                                temp -= (*intsHH) * (*intsTemp2);
                                ++intsHH;
                                ++intsTemp2;
                            }
                            intsHH += skipHH;
                            ++intsTemp;

                            *intsCk = temp;
                            ++intsCk;
                        }

                        double newColSqrNorm = wk.SqrNorm;
                        double compColSqrNorm = ck.SqrNorm;
                        // A column counts as independent when it is not negligible and its
                        // remainder keeps more than epsilonCross of its squared norm. Example:
                        // |w|² = 4 and |c|² = 1e-13 give a ratio of 2.5e-14, below 1e-12, so the
                        // scan goes on.
                        breakColumnLoop = (newColSqrNorm > epsilonCross) && ((compColSqrNorm / newColSqrNorm) > epsilonCross);

                        // Because of >=, ties go to the later candidate. The winner's projection
                        // and remainder are copied out so later candidates can overwrite dk and
                        // ck.
                        if (compColSqrNorm >= maxSqrNorm)
                        {
                            maxSqrNorm = compColSqrNorm;
                            tempMaxSqrNorm = newColSqrNorm;
                            ikIndex = jkArray[m];
                            ik = m;
                            intsCk = intsck;
                            intsTemp = intsdk;
                            getsTemp = intsdkMax;
                            for (j = 0; j < n; ++j)
                            {
                                (*getsTemp) = (*intsTemp);
                                ++intsTemp;
                                ++getsTemp;
                            }
                            getsTemp = intsckMax;
                            for (i = 0; i < rowCount; i++)
                            {
                                (*getsTemp) = (*intsCk);
                                ++intsCk;
                                ++getsTemp;
                            }
                        }

                        // The break runs after the comparison, so the column used is the one with
                        // the largest remainder seen up to and including this candidate.
                        if (breakColumnLoop)
                        {
                            break;
                        }
                    }

                    // Records which input column produced row n and drops it from the candidates.
                    this.ik.Add(ikIndex);
                    jkArray.RemoveAt(ik);

                    // Normal matrix...
                    (*intsnkTemp) = maxSqrNorm;
                    ++intsnkTemp;
                    // Copies the chosen column into column n of HH (offset n, stride the row
                    // capacity), so later steps subtract its contribution.
                    inMat.CopyColumnTo(ikIndex, n, HH.ColumnCapacity, HH.Array);

                    // Pseudo inverse of the matrix...
                    if (tempMaxSqrNorm < epsilonCross || (maxSqrNorm / tempMaxSqrNorm) < epsilonCross || rank >= rowCount)
                    {
                        // Dependent branch, taken when the column is negligible, its remainder is
                        // too small relative to it, or rank already equals rowCount. maxSqrNorm is
                        // reused here for |d|²; its remainder value was already stored in nk.
                        maxSqrNorm = dkMax.SqrNorm;
                        int skip = QQ.ColumnCapacity;
                        double* intsTemp = intsQQ;

                        double* intsBk = intsbk;
                        // Computes bk = QQᵀ·dkMax: each entry walks down one column of QQ over its
                        // first n rows, with stride ColumnCapacity.
                        for (i = 0; i < rowCount; i++)
                        {
                            temp = 0.0;
                            double* intsDkMax = intsdkMax;
                            double* intsQQVal = intsTemp;
                            intsTemp++;
                            for (j = 0; j < n; ++j)
                            {
                                temp += *intsDkMax * (*intsQQVal);
                                ++intsDkMax;
                                intsQQVal += skip;
                            }
                            *intsBk = temp;
                            ++intsBk;
                        }
                        // Divides by 1 + |d|²; for example, d = (1, 2) gives a factor of 1/6.
                        bk.Multiply(1.0 / (1.0 + maxSqrNorm));
                    }
                    else
                    { // keep current coordinate...
                        // Independent branch: the new row is the remainder divided by its squared
                        // norm. Example: remainder (3, 4) has squared norm 25, giving (0.12,
                        // 0.16).
                        ckMax.Multiply(1.0 / maxSqrNorm);
                        ckMax.CopyTo(bk.Array, 0);
                        rank += 1;
                    }

                    // Corrects each existing row k by subtracting dkMax[k] times the new row. This
                    // runs before the new row is appended, so the new row itself is not touched.
                    // The pointer moves through n·rowCount values without gaps.
                    double* intsQQTemp = intsQQ;
                    double* intsDkMaxTemp = intsdkMax;
                    for (i = 0; i < n; ++i)
                    {
                        double* intsBkTemp = intsbk;
                        double dkMaxVal = (*intsDkMaxTemp);
                        for (j = 0; j < rowCount; ++j)
                        {
                            double qqVal = (*intsQQTemp);
                            (*intsQQTemp) = qqVal - dkMaxVal * (*intsBkTemp);
                            ++intsQQTemp;
                            ++intsBkTemp;
                        }
                        ++intsDkMaxTemp;
                    }
                    // Grows QQ by one row and stores bk as row n.
                    QQ.RowCount += 1;
                    bk.CopyToRow(n, QQ);
                }
                // Row i of QQ belongs to input column ik[i], so it is written to that row of
                // outMat. For example, pivot order 2, 0, 1 sends QQ row 0 to outMat row 2.
                for (i = 0; i < columnCount; i++)
                {
                    for (j = 0; j < rowCount; j++)
                    {
                        outMat[this.ik[i], j] = QQ[i, j];
                    }
                }
            }
        }

        /// <summary>
        /// Finds the approximate pseudo inverse of the specified matrix.
        /// </summary>
        /// <param name="inMat">The matrix for which to find the inverse.</param>
        /// <param name="outMat">The matrix resulting of the pseudo inverse.</param>
        public unsafe void Find(Matrix inMat, Matrix outMat)
        {
            int i, j, n;
            double val, temp;
            int rowCount = inMat.RowCount;
            int columnCount = inMat.ColumnCount;
            // The result starts with no rows and rowCount columns; one row is added per input
            // column.
            outMat.RowCount = 0;
            outMat.ColumnCount = rowCount;

            // Row stride of inMat, used when walking its first n columns.
            int iCount = inMat.ColumnCapacity;
            int nCount = inMat.ColumnCount;
            // Gap between the end of a used row of outMat and the start of the next; it is taken
            // after ColumnCount has been set to rowCount.
            int tCount = outMat.ColumnCapacity - outMat.ColumnCount;

            rank = 0;
            double maxColSqrNorm = inMat.FindMaxColumnSqrNorm(out i);

            // Same zero-matrix shortcut as FindColumnPivoting: columnCount rows of zeros.
            if (maxColSqrNorm < Math.Sqr(dynamicRange))
            {
                rank = 0;
                outMat.RowCount = columnCount;
                for (i = 0; i < columnCount; i++)
                {
                    for (j = 0; j < rowCount; j++)
                    {
                        outMat[i, j] = 0.0;
                    }
                }
                return;
            }
            bk.Count = rowCount;
            ck.Count = rowCount;
            dk.Count = columnCount;
            wk.Count = rowCount;
            nk.Count = columnCount;
            // Columns are taken in their natural order, so the first n columns of inMat are
            // already the columns taken so far and are read directly.
            fixed (double* ints = inMat.Array)
            fixed (double* intsoutMat = outMat.Array)
            fixed (double* intsbk = bk.Array)
            fixed (double* intsck = ck.Array)
            fixed (double* intsdk = dk.Array)
            fixed (double* intswk = wk.Array)
            fixed (double* intsnk = nk.Array)
            {
                // For the first column only, the threshold is scaled by the largest squared column
                // norm, making it relative; later columns use the fixed constants below.
                double epsilonCross = Math.Sqr(dynamicRange) * maxColSqrNorm;
                inMat.CopyColumnTo(0, wk);
                temp = wk.SqrNorm;
                double* intstemp = intsnk;
                *intstemp = temp;
                ++intstemp;
                outMat.RowCount = 1;
                // A negligible first column gets a zero row. Otherwise its row is wᵀ/|w|²; for
                // example, column (3, 4) gives (0.12, 0.16).
                if (temp < epsilonCross)
                {
                    outMat.SetRow(0, 0.0);
                }
                else
                {
                    wk.Multiply(1.0 / temp);
                    wk.CopyToRow(0, outMat);
                    rank += 1;
                }

                // Each later column follows the same update as a FindColumnPivoting step, without
                // the candidate scan.
                for (n = 1; n < columnCount; n++)
                {
                    inMat.CopyColumnTo(n, wk);
                    dk.Count = n;
                    // dk = outMat·w over the n rows built so far.
                    dk.SetProduct(outMat, wk);

                    double* intsMat = ints;
                    // Reads only the first n entries of each inMat row, then skips to the next
                    // row.
                    int iskip = iCount - n;
                    double* intsCk = intsck;
                    double* intsWk = intswk;
                    double* intsBk;
                    for (i = 0; i < rowCount; i++)
                    {
                        val = *intsWk;
                        ++intsWk;
                        double* intsDk = intsdk;
                        for (j = 0; j < n; j++)
                        {
                            val -= *intsMat * *intsDk;
                            ++intsMat;
                            ++intsDk;
                        }
                        intsMat += iskip;
                        *intsCk = val;
                        ++intsCk;
                    }
                    temp = wk.SqrNorm;
                    double intsnkval = ck.SqrNorm;
                    (*intstemp) = intsnkval;
                    ++intstemp;
                    // The column is dependent when |w|² < 1e-12, its remainder keeps less than
                    // 1e-6 of that, or rank already equals rowCount. The remainder norm is stored
                    // in nk before intsnkval is reused for |d|².
                    if (temp < 1e-12 || (intsnkval / temp) < 1e-6 || rank >= rowCount)
                    {
                        intsnkval = dk.SqrNorm;
                        int skip = outMat.ColumnCapacity;
                        intsCk = intsoutMat;
                        intsBk = intsbk;
                        // Computes bk = outMatᵀ·dk over the first n rows.
                        for (i = 0; i < rowCount; i++)
                        {
                            val = 0.0;
                            double* intsDk = intsdk;
                            double* intsCol = intsCk;
                            intsCk++;
                            for (j = 0; j < n; j++)
                            {
                                val += *intsDk * *intsCol;
                                intsCol += skip;
                                ++intsDk;
                            }
                            *intsBk = val;
                            ++intsBk;
                        }
                        bk.Multiply(1.0 / (1.0 + intsnkval));
                    }
                    else
                    {
                        // Independent case: the new row is the remainder divided by its squared
                        // norm.
                        ck.Multiply(1.0 / intsnkval);
                        ck.CopyTo(bk.Array, 0);
                        rank += 1;
                    }

                    // Subtracts dk[k]·bk from each existing row k, using tCount to jump over row
                    // padding.
                    intsCk = intsoutMat;
                    double* intsDk2 = intsdk;
                    for (i = 0; i < n; i++)
                    {
                        intsBk = intsbk;
                        double intsDkVal = *intsDk2;
                        ++intsDk2;
                        for (j = 0; j < rowCount; j++)
                        {
                            double* temptemp = intsCk;
                            ++intsCk;
                            (*temptemp) -= intsDkVal * (*intsBk);
                            ++intsBk;
                        }
                        intsCk += tCount;
                    }
                    // Appends bk as the new last row.
                    outMat.RowCount += 1;
                    bk.CopyToRow(outMat.RowCount - 1, outMat);
                }
            }
        }
    }
}
