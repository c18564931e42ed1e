/*
 * Holds a sparse matrix in compressed sparse row (CSR) form for the MKL sparse BLAS routines
 * reached through XK.MKL.SparseBLAS. The fill methods and the list-based constructors build three
 * aligned lists: column indexes, rowCount + 1 row offsets, and values. CreateMKLMatrix then builds
 * an MKL handle over those lists and caches raw pointers into them. The sum, product and
 * handle-copy paths instead let MKL create the matrix, and SetNativeDataFromHandle caches pointers
 * exported from that handle, leaving the lists null. The indexer, row and column copies, norms and
 * searches all read through those cached pointers, so one of these paths must run first; Clear,
 * run at the start of each fill or computation and by Dispose, drops handle, lists and pointers
 * together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalsaNia.Kernel.MX.Algebra
{
  using ColumnIndex = Int32;
  /// <summary>
  /// Row and column counts, the three descriptor enums and the data are replaced as a unit by each
  /// fill or computation method; the indexer is read-only and there is no per-entry setter.
  /// </summary>
  public class SparseMatrix : IDisposable, SX.IO.IWritable, IMatrix
  {
    #region Classes

    #region CoordinateComparer

    /// <summary>
    /// Orders points by Y first and X second. FillCoefficients keys entries as Point(column, row),
    /// so they sort row by row with ascending columns inside a row, and a range from (0, row) to
    /// (Int32.MaxValue, row) returns exactly that row.
    /// </summary>
    sealed class CoordinateComparer : IComparer<System.Drawing.Point>
    {
      public static readonly CoordinateComparer Default = new CoordinateComparer();

      public CoordinateComparer() { }
      public int Compare(System.Drawing.Point inP1, System.Drawing.Point inP2)
      {
        if (inP1.Y < inP2.Y)
          return -1;
        else if (inP1.Y > inP2.Y)
          return 1;
        else if (inP1.X < inP2.X)
          return -1;
        else if (inP1.X > inP2.X)
          return 1;
        else
          return 0;
      }
    }

    #endregion

    #endregion

    #region Delegates

    /// <summary>
    /// Receives raw pointers to storage already sized by FillCSRDirect: inCoefficientCount column
    /// indexes and values, and inRowCount + 1 row offsets. The callback must write all of them as
    /// zero-based CSR.
    /// </summary>
    public unsafe delegate void SetCSRDirectCallback(ColumnIndex* inColumnIndexes, ColumnIndex* inStartEndValueIndexes, double* inCoefficients);
    /// <summary>
    /// Yields one entry per call through its out values. Returning false ends the loop, but the
    /// entry written on that last call is still stored.
    /// </summary>
    public delegate bool SetCoefficientCallback(out ColumnIndex outColumn, out int outRow, out double outValue);
    /// <summary>
    /// Gets the row number and two lists that are cleared before each call. The callback appends
    /// that row's column indexes and matching coefficients, which must have equal counts.
    /// </summary>
    public delegate void SetRowCallback(int inRow, IList<ColumnIndex> outColumnIndexes, IList<double> outCoefficients);

    #endregion

    /// <summary>
    /// Leaves the matrix with no data and no MKL handle. The native pointers stay null, so the
    /// indexer and row readers must not be used until a fill method runs.
    /// </summary>
    public SparseMatrix()
    {
      rowCount = 0;
      columnCount = 0;
      columnIndexes = null;
      rowStartEnds = null;
      coefficients = null;
      matrixHandle = IntPtr.Zero;
    }

    /// <summary>
    /// Copies the aligned lists when the original has them, but not the QR flag. An original with
    /// no handle yields a copy that has lists only and no native pointers. If the copy has
    /// coefficients, a new handle is built over the copied lists. Otherwise the original's data
    /// lives only inside MKL, so its handle is copied with SparseBLAS.copy and pointers are
    /// exported from the new handle.
    /// </summary>
    public SparseMatrix(SparseMatrix inOriginal)
    {
      rowCount = inOriginal.rowCount;
      columnCount = inOriginal.columnCount;
      sparseType = inOriginal.sparseType;
      fillMode = inOriginal.fillMode;
      diagonalMode = inOriginal.diagonalMode;
      if (inOriginal.columnIndexes != null)
        columnIndexes = new XK.OpenCL.AlignedList<int>(inOriginal.columnIndexes);
      if (inOriginal.rowStartEnds != null)
        rowStartEnds = new XK.OpenCL.AlignedList<int>(inOriginal.rowStartEnds);
      if (inOriginal.coefficients != null)
        coefficients = new XK.OpenCL.AlignedList<double>(inOriginal.coefficients);
      if (inOriginal.matrixHandle == IntPtr.Zero)
        return;
      if (coefficients != null)
      {
        CreateMKLMatrix();
        return;
      }
      XK.MKL.SparseBLAS.copy(inOriginal.matrixHandle, inOriginal.MKLDescriptor, out matrixHandle);
      SetNativeDataFromHandle();
    }

    /// <summary>
    /// Reads the layout Write produces: rows, columns, the three enum values as ints, the stored
    /// entry count, then the column indexes, rowCount + 1 row offsets and the values.
    /// </summary>
    public SparseMatrix(SX.IO.IReader inReader, object inParent)
    {
      rowCount = inReader.ReadInt32();
      columnCount = inReader.ReadInt32();
      sparseType = (SparseType)inReader.ReadInt32();
      fillMode = (SparseFillMode)inReader.ReadInt32();
      diagonalMode = (SparseDiagonalMode)inReader.ReadInt32();
      int aColumnIndexCount = inReader.ReadInt32();
      // rowCount == Int32.MaxValue is rejected because rowCount + 1 offsets are allocated below
      // and that sum would overflow.
      if (rowCount < 0 || rowCount == Int32.MaxValue || columnCount < 0 || aColumnIndexCount < 0)
        throw new System.IO.InvalidDataException("Invalid sparse matrix dimensions.");
      // A count of zero leaves lists, handle and pointers null, matching what Write emits for a
      // matrix with no data.
      if (aColumnIndexCount == 0)
        return;
      columnIndexes = new XK.OpenCL.AlignedList<int>(aColumnIndexCount);
      rowStartEnds = new XK.OpenCL.AlignedList<int>(rowCount + 1);
      coefficients = new XK.OpenCL.AlignedList<double>(aColumnIndexCount);
      for (int sci = 0; sci < aColumnIndexCount; ++sci)
      {
        int aColumnIndex = inReader.ReadInt32();
        if (aColumnIndex < 0 || aColumnIndex >= columnCount)
          throw new System.IO.InvalidDataException("Invalid sparse matrix column index.");
        columnIndexes.Add(aColumnIndex);
      }
      // Offsets must not decrease and must not pass the entry count. For example, with 5 entries
      // the offsets 0, 2, 2, 5 are accepted, while 0, 3, 2 or 0, 6 throw.
      int aPreviousRowStartEnd = 0;
      for (int rowIndex = 0; rowIndex <= rowCount; ++rowIndex)
      {
        int aRowStartEnd = inReader.ReadInt32();
        if (aRowStartEnd < aPreviousRowStartEnd || aRowStartEnd > aColumnIndexCount)
          throw new System.IO.InvalidDataException("Invalid sparse matrix row offset.");
        rowStartEnds.Add(aRowStartEnd);
        aPreviousRowStartEnd = aRowStartEnd;
      }
      for (int ci = 0; ci < aColumnIndexCount; ++ci)
        coefficients.Add(inReader.ReadDouble());
      // The handle and native pointers are set up only when the sparse library initializes.
      // Otherwise the matrix holds list data, but the pointer-based readers cannot be used.
      if (XK.MKL.SparseBLAS.Initialize())
        CreateMKLMatrix();
    }

    ~SparseMatrix()
    {
      Dispose(false);
    }

    public int RowCount { get { return rowCount; } }
    public int ColumnCount { get { return columnCount; } }
    public SparseType SparseType { get { return sparseType; } }
    public SparseFillMode FillMode { get { return fillMode; } }
    public SparseDiagonalMode DiagonalMode { get { return diagonalMode; } }

    /// <summary>
    /// Tests only the column count, so a matrix with columns but no stored entries is not reported
    /// as empty.
    /// </summary>
    public bool IsEmpty
    {
      get { return columnCount == 0; }
    }

    /// <summary>
    /// Searches the row's slice of the column index array with MKLHelper.BinarySearch, which needs
    /// ascending columns (CreateMKLMatrix calls order for that); a negative result means the entry
    /// is not stored and reads as 0.0. For example, a row whose slice spans positions 3 to 6 with
    /// columns 1, 4, 7 returns the value at position 4 for column 4 and 0.0 for column 5.
    /// </summary>
    public unsafe double this[int inRow, int inColumn]
    {
      get
      {
        int startIndex = this.nativeRowStarts[inRow];
        int endIndex = this.nativeRowEnds[inRow];
        ColumnIndex index = MKLHelper.BinarySearch(inColumn, this.nativeColumnIndexes, startIndex, endIndex - startIndex);
        return index >= 0 ? this.nativeValues[index] : 0.0;
      }
    }

    internal IntPtr MKLHandle { get { return this.matrixHandle; } }

    /// <summary>
    /// Builds a fresh MKL descriptor from the three enums on every read. Any value outside the
    /// listed cases falls back to general type, full fill and a non-unit diagonal.
    /// </summary>
    internal XK.MKL.SparseBLAS.matrix_descr MKLDescriptor
    {
      get
      {
        XK.MKL.SparseBLAS.matrix_descr aDescriptor = new XK.MKL.SparseBLAS.matrix_descr();
        switch (this.sparseType)
        {
          case SparseType.General:
            aDescriptor.type = XK.MKL.SparseBLAS.sparse_matrix_type_t.SPARSE_MATRIX_TYPE_GENERAL;
            break;
          case SparseType.Symmetric:
            aDescriptor.type = XK.MKL.SparseBLAS.sparse_matrix_type_t.SPARSE_MATRIX_TYPE_SYMMETRIC;
            break;
          case SparseType.Triangular:
            aDescriptor.type = XK.MKL.SparseBLAS.sparse_matrix_type_t.SPARSE_MATRIX_TYPE_TRIANGULAR;
            break;
          case SparseType.Diagonal:
            aDescriptor.type = XK.MKL.SparseBLAS.sparse_matrix_type_t.SPARSE_MATRIX_TYPE_DIAGONAL;
            break;
          default:
            aDescriptor.type = XK.MKL.SparseBLAS.sparse_matrix_type_t.SPARSE_MATRIX_TYPE_GENERAL;
            break;
        }
        switch (this.fillMode)
        {
          case SparseFillMode.Full:
            aDescriptor.mode = XK.MKL.SparseBLAS.sparse_fill_mode_t.SPARSE_FILL_MODE_FULL;
            break;
          case SparseFillMode.Upper:
            aDescriptor.mode = XK.MKL.SparseBLAS.sparse_fill_mode_t.SPARSE_FILL_MODE_UPPER;
            break;
          case SparseFillMode.Lower:
            aDescriptor.mode = XK.MKL.SparseBLAS.sparse_fill_mode_t.SPARSE_FILL_MODE_LOWER;
            break;
          default:
            aDescriptor.mode = XK.MKL.SparseBLAS.sparse_fill_mode_t.SPARSE_FILL_MODE_FULL;
            break;
        }
        switch (this.diagonalMode)
        {
          case SparseDiagonalMode.NonUnit:
            aDescriptor.diag = XK.MKL.SparseBLAS.sparse_diag_type_t.SPARSE_DIAG_NON_UNIT;
            break;
          case SparseDiagonalMode.Unit:
            aDescriptor.diag = XK.MKL.SparseBLAS.sparse_diag_type_t.SPARSE_DIAG_UNIT;
            break;
          default:
            aDescriptor.diag = XK.MKL.SparseBLAS.sparse_diag_type_t.SPARSE_DIAG_NON_UNIT;
            break;
        }
        return aDescriptor;
      }
    }

    /// <summary>
    /// Clears with disposing set to true, so the aligned lists are released as well as the MKL
    /// handle.
    /// </summary>
    public void Clear()
    {
      Clear(true);
    }

    /// <summary>
    /// The handle is destroyed before the lists it was built over are released. When inDisposing is
    /// false, as on the finalizer path, the lists are dropped without being released. Counts,
    /// pointers and the QR flag are reset so every fill starts from a blank state.
    /// </summary>
    protected unsafe void Clear(bool inDisposing)
    {
      if (this.matrixHandle != IntPtr.Zero)
      {
        XK.MKL.SparseBLAS.destroy(this.matrixHandle);
        this.matrixHandle = IntPtr.Zero;
      }
      if (inDisposing)
      {
        columnIndexes?.Release();
        rowStartEnds?.Release();
        coefficients?.Release();
      }
      this.columnIndexes = null;
      this.rowStartEnds = null;
      this.coefficients = null;
      this.nativeColumnIndexes = null;
      this.nativeRowStarts = null;
      this.nativeRowEnds = null;
      this.nativeValues = null;
      this.columnCount = 0;
      this.rowCount = 0;
      this.isQRprepared = false;
    }

    /// <summary>
    /// Copies caller-supplied zero-based CSR arrays; inStartEndValueIndexes holds inRowCount + 1
    /// offsets, and row i spans [offset i, offset i+1) of the other two lists. Only the list
    /// lengths are checked here, not the column ranges or the order of the offsets.
    /// </summary>
    public void FillCSR(
      int inColumnCount,
      int inRowCount,
      SparseType inSparseType,
      SparseFillMode inFillMode,
      SparseDiagonalMode inDiagonalMode,
      IList<ColumnIndex> inColumnIndexes,
      IList<int> inStartEndValueIndexes,
      IList<double> inCoefficients)
    {
      if (inColumnIndexes.Count != inCoefficients.Count)
        throw new ArgumentException("There must be the same number of values in inColumnIndexes and inCoefficients.");
      if (inStartEndValueIndexes.Count != inRowCount + 1)
        throw new ArgumentException("There must be (inRowCount + 1) values in inStartEndValueIndexes.", "inStartEndValueIndexes");

      // Clear runs only after both checks pass, so a rejected call leaves the current matrix
      // intact.
      Clear();

      this.columnCount = inColumnCount;
      this.rowCount = inRowCount;
      this.sparseType = inSparseType;
      this.fillMode = inFillMode;
      this.diagonalMode = inDiagonalMode;
      this.columnIndexes = new XK.OpenCL.AlignedList<int>();
      this.rowStartEnds = new XK.OpenCL.AlignedList<int>();
      this.coefficients = new XK.OpenCL.AlignedList<double>();

      this.columnIndexes.AddRange(inColumnIndexes);
      this.rowStartEnds.AddRange(inStartEndValueIndexes);
      this.coefficients.AddRange(inCoefficients);

      CreateMKLMatrix();
    }

    /// <summary>
    /// Gives the same result as FillCSR, but the callback writes straight into the aligned buffers
    /// instead of supplying lists to copy.
    /// </summary>
    public unsafe void FillCSRDirect(
      int inColumnCount,
      int inRowCount,
      SparseType inSparseType,
      SparseFillMode inFillMode,
      SparseDiagonalMode inDiagonalMode,
      int inCoefficientCount,
      SetCSRDirectCallback inSetCSRDirectCallback)
    {
      Clear();

      this.columnCount = inColumnCount;
      this.rowCount = inRowCount;
      this.sparseType = inSparseType;
      this.fillMode = inFillMode;
      this.diagonalMode = inDiagonalMode;
      this.columnIndexes = new XK.OpenCL.AlignedList<int>();
      this.rowStartEnds = new XK.OpenCL.AlignedList<int>();
      this.coefficients = new XK.OpenCL.AlignedList<double>();

      // Setting Count sizes the buffers before their pointers are handed to the callback.
      columnIndexes.Count = inCoefficientCount;
      rowStartEnds.Count = inRowCount + 1;
      coefficients.Count = inCoefficientCount;

      inSetCSRDirectCallback((ColumnIndex*)this.columnIndexes.Ptr.ToPointer(),
                             (ColumnIndex*)this.rowStartEnds.Ptr.ToPointer(),
                             (double*)this.coefficients.Ptr.ToPointer());

      CreateMKLMatrix();
    }

    /// <summary>
    /// Builds CSR one row at a time from the callback. For example, if row 0 gives columns 0 and 2,
    /// row 1 gives nothing and row 2 gives column 1, the offsets become 0, 2, 3, 4 and the column
    /// indexes 0, 2, 1, 1, where the second 1 is row 1's placeholder.
    /// </summary>
    public void FillRows(
      int inColumnCount,
      int inRowCount,
      SparseType inSparseType,
      SparseFillMode inFillMode,
      SparseDiagonalMode inDiagonalMode,
      SetRowCallback inSetRowCallback)
    {
      Clear();

      this.columnCount = inColumnCount;
      this.rowCount = inRowCount;
      this.sparseType = inSparseType;
      this.fillMode = inFillMode;
      this.diagonalMode = inDiagonalMode;
      this.columnIndexes = new XK.OpenCL.AlignedList<int>();
      this.rowStartEnds = new XK.OpenCL.AlignedList<int>(inRowCount + 1);
      this.coefficients = new XK.OpenCL.AlignedList<double>();

      List<ColumnIndex> aRowColumnIndexes = new List<ColumnIndex>();
      List<double> aRowCoefficients = new List<double>();
      for (int rowIndex = 0; rowIndex < inRowCount; ++rowIndex)
      {
        aRowColumnIndexes.Clear();
        aRowCoefficients.Clear();
        inSetRowCallback(rowIndex, aRowColumnIndexes, aRowCoefficients);
        if (aRowColumnIndexes.Count != aRowCoefficients.Count)
          throw new ArgumentException("The number of column indexes must be the same as the number of coefficients");
        // An empty row gets one explicit 0.0 at the column equal to its row index, so every row
        // keeps at least one stored entry.
        if (aRowColumnIndexes.Count == 0)
        {
          aRowColumnIndexes.Add(rowIndex);
          aRowCoefficients.Add(0.0);
        }
        // The offset pushed before appending is this row's start; the final push after the loop
        // closes the last row.
        this.rowStartEnds.Add(this.coefficients.Count);
        this.columnIndexes.AddRange(aRowColumnIndexes);
        this.coefficients.AddRange(aRowCoefficients);
      }
      this.rowStartEnds.Add(this.coefficients.Count);
      CreateMKLMatrix();
    }


    /// <summary>
    /// Collects entries from the callback in any order into a dictionary keyed by (column, row),
    /// then emits them row by row in column order. A coordinate given twice keeps the last value.
    /// </summary>
    public void FillCoefficients(
      int inColumnCount,
      int inRowCount,
      SparseType inSparseType,
      SparseFillMode inFillMode,
      SparseDiagonalMode inDiagonalMode,
      SetCoefficientCallback inSetCoefficientCallback)
    {
      Clear();

      this.columnCount = inColumnCount;
      this.rowCount = inRowCount;
      this.sparseType = inSparseType;
      this.fillMode = inFillMode;
      this.diagonalMode = inDiagonalMode;

      SX.Collections.Generic.SortedDictionary<System.Drawing.Point, double> aCoefficients = new SX.Collections.Generic.SortedDictionary<System.Drawing.Point, double>(CoordinateComparer.Default);

      double aValue;
      int aRowIndex;
      ColumnIndex aColumnIndex;
      bool aContinue;
      // A do-while loop, so the callback is called at least once.
      do
      {
        aContinue = inSetCoefficientCallback(out aColumnIndex, out aRowIndex, out aValue);
        aCoefficients[new Point(aColumnIndex, aRowIndex)] = aValue;
      } while (aContinue);

      this.columnIndexes = new XK.OpenCL.AlignedList<int>();
      this.rowStartEnds = new XK.OpenCL.AlignedList<int>(inRowCount + 1);
      this.coefficients = new XK.OpenCL.AlignedList<double>();

      for (aRowIndex = 0; aRowIndex < inRowCount; ++aRowIndex)
      {
        int aOffsetCount = 0;
        rowStartEnds.Add(this.coefficients.Count);
        // Only columns from 0 upward are fetched, and only for rows 0 to inRowCount - 1. Entries
        // outside those bounds stay in the dictionary and are not copied.
        foreach (KeyValuePair<System.Drawing.Point, double> aColumnAndCoefficient in aCoefficients.GetInInterval(new Point(0, aRowIndex), new Point(Int32.MaxValue, aRowIndex)))
        {
          this.columnIndexes.Add(aColumnAndCoefficient.Key.X);
          this.coefficients.Add(aColumnAndCoefficient.Value);
          ++aOffsetCount;
        }
        // Uses the same empty-row placeholder as FillRows: one 0.0 at the column equal to the row
        // index.
        if (aOffsetCount == 0)
        {
          columnIndexes.Add(aRowIndex);
          coefficients.Add(0.0);
        }
      }
      this.rowStartEnds.Add(this.coefficients.Count);
      CreateMKLMatrix();
    }

    /// <summary>
    /// Builds a zero-based CSR handle over the aligned lists. Row ends are the row offsets shifted
    /// by 4 bytes (one Int32), so row i ends where row i+1 starts.
    /// </summary>
    private unsafe void CreateMKLMatrix()
    {
      MKLHelper.CheckStatus(
        XK.MKL.SparseBLAS.d_create_csr(
          out this.matrixHandle,
          XK.MKL.SparseBLAS.sparse_index_base_t.SPARSE_INDEX_BASE_ZERO,
          rowCount, columnCount,
          this.rowStartEnds.Ptr,
          this.rowStartEnds.Ptr + 4,
          this.columnIndexes.Ptr,
          this.coefficients.Ptr));

      // Sorts column indexes within each row; the indexer's binary search and CopyRowTo's merge
      // walk depend on that order.
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.order(this.matrixHandle));

      // These pointers point into the aligned lists, so row ends are the row starts plus one
      // element, the same shift used for the handle.
      this.nativeColumnIndexes = (ColumnIndex*)this.columnIndexes.Ptr.ToPointer();
      this.nativeRowStarts = (ColumnIndex*)this.rowStartEnds.Ptr.ToPointer();
      this.nativeRowEnds = this.nativeRowStarts + 1;
      this.nativeValues = (double*)this.coefficients.Ptr.ToPointer();
    }

    /// <summary>
    /// Copies one row's stored entries, including any placeholder zero, in stored order. Both
    /// output lists are cleared first.
    /// </summary>
    public unsafe void GetCompressedRow(int inRow, IList<ColumnIndex> outColumnIndexes, IList<double> outCoefficients)
    {
      outColumnIndexes.Clear();
      outCoefficients.Clear();

      ColumnIndex aEndIndex = this.nativeRowEnds[inRow];
      for (ColumnIndex aI = this.nativeRowStarts[inRow]; aI < aEndIndex; ++aI)
      {
        outColumnIndexes.Add(this.nativeColumnIndexes[aI]);
        outCoefficients.Add(this.nativeValues[aI]);
      }
    }

    /// <summary>
    /// Expands one row into a dense vector of columnCount values. The vector is zeroed, then the
    /// stored entries are scattered to their columns.
    /// </summary>
    public unsafe void GetRow(int inRow, Vector outRow)
    {
      if (outRow.Count != columnCount)
        throw new Exception("Incompatible dimensions.");

      fixed (double* aOutRowPtr = outRow.Array)
      {
        SX.Memory.ZeroMemory(new IntPtr(aOutRowPtr), (long)(columnCount * sizeof(double)));
        ColumnIndex anEndIndex = this.nativeRowEnds[inRow];
        for (ColumnIndex anI = this.nativeRowStarts[inRow]; anI < anEndIndex; ++anI)
          aOutRowPtr[this.nativeColumnIndexes[anI]] = this.nativeValues[anI];
      }
    }

    /// <summary>
    /// Reads each row through the indexer, so the cost is one binary search per row.
    /// </summary>
    public void GetColumn(ColumnIndex inColumn, Vector outColumn)
    {
      if (outColumn.Count != rowCount)
        throw new Exception("Incompatible dimensions.");

      for (int aRowIndex = 0; aRowIndex < rowCount; ++aRowIndex)
        outColumn[aRowIndex] = this[aRowIndex, inColumn];
    }

    /// <summary>
    /// Writes into a dense matrix whose rows are ColumnCapacity doubles apart, zeroing the whole
    /// padded block first. For example, with 3 columns and a capacity of 4, row 1 starts at element
    /// 4.
    /// </summary>
    public unsafe void CopyTo(Matrix outMat)
    {
      if (outMat.ColumnCount != columnCount || outMat.RowCount != rowCount)
        throw new Exception("Incompatible dimensions.");

      fixed (double* aOutMatrixPtr = outMat.Array)
      {
        SX.Memory.ZeroMemory(new IntPtr((void*)aOutMatrixPtr), outMat.ColumnCapacity * rowCount * sizeof(double));

        double* aRowOutPtr = aOutMatrixPtr;

        for (ColumnIndex aRowIndex = 0; aRowIndex < rowCount; ++aRowIndex)
        {
          ColumnIndex anEndIndex = this.nativeRowEnds[aRowIndex];
          for (ColumnIndex anI = this.nativeRowStarts[aRowIndex]; anI < anEndIndex; ++anI)
            aRowOutPtr[this.nativeColumnIndexes[anI]] = this.nativeValues[anI];
          aRowOutPtr += outMat.ColumnCapacity;
        }
      }
    }

    /// <summary>
    /// Converts a dense matrix, read with a row stride of ColumnCapacity, into a general full CSR
    /// matrix that keeps only nonzero values. A row's start offset is pushed at its first nonzero.
    /// An all-zero row instead gets its start together with the same placeholder 0.0 at the column
    /// equal to the row index.
    /// </summary>
    public unsafe void FillDense(Matrix inMat)
    {
      Clear();

      this.columnCount = inMat.ColumnCount;
      this.rowCount = inMat.RowCount;
      this.sparseType = SparseType.General;
      this.fillMode = SparseFillMode.Full;
      this.diagonalMode = SparseDiagonalMode.NonUnit;
      this.columnIndexes = new XK.OpenCL.AlignedList<int>();
      this.rowStartEnds = new XK.OpenCL.AlignedList<int>(rowCount + 1);
      this.coefficients = new XK.OpenCL.AlignedList<double>();

      fixed (double* aMatrixPtr = inMat.Array)
      {
        double* aRowPtr = aMatrixPtr;

        for (int aRowIndex = 0; aRowIndex < rowCount; ++aRowIndex)
        {
          bool aEmptyRow = true;
          for (int aColumnIndex = 0; aColumnIndex < columnCount; ++aColumnIndex)
          {
            if (aRowPtr[aColumnIndex] != 0.0)
            {
              if (aEmptyRow)
                rowStartEnds.Add(coefficients.Count);
              columnIndexes.Add(aColumnIndex);
              coefficients.Add(aRowPtr[aColumnIndex]);
              aEmptyRow = false;
            }
          }
          if (aEmptyRow)
          {
            rowStartEnds.Add(coefficients.Count);
            columnIndexes.Add(aRowIndex);
            coefficients.Add(0.0);
          }
          aRowPtr += inMat.ColumnCapacity;
        }
        rowStartEnds.Add(coefficients.Count);
      }
      CreateMKLMatrix();
    }

    /// <summary>
    /// Sets this matrix to inScale1 * op(inMat1) + inMat2, with op chosen by inTransposeMatrix1.
    /// Dimensions are checked before Clear, so a mismatch leaves this matrix untouched. The result
    /// lives only inside the new MKL handle: the aligned lists stay null, the pointers come from
    /// SetNativeDataFromHandle, and the descriptor values are whatever the caller passes.
    /// </summary>
    public void SetSum(double inScale1, SparseMatrix inMat1, bool inTransposeMatrix1, SparseMatrix inMat2, SparseType inSumSparseType, SparseFillMode inSumFillMode, SparseDiagonalMode inSumDiagonalMode)
    {
      int aColCount1 = inTransposeMatrix1 ? inMat1.RowCount : inMat1.ColumnCount;
      int aRowCount1 = inTransposeMatrix1 ? inMat1.ColumnCount : inMat1.RowCount;
      if (aColCount1 != inMat2.columnCount || aRowCount1 != inMat2.rowCount)
        throw new Exception("Incompatible dimensions.");

      XK.MKL.SparseBLAS.sparse_operation_t anOperation = inTransposeMatrix1 ? XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

      Clear();
      IntPtr aSumHandle;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.d_add(anOperation, inMat1.MKLHandle, inScale1, inMat2.MKLHandle, out aSumHandle));
      this.matrixHandle = aSumHandle;

      this.sparseType = inSumSparseType;
      this.fillMode = inSumFillMode;
      this.diagonalMode = inSumDiagonalMode;

      SetNativeDataFromHandle();
    }

    /// <summary>
    /// Sets this matrix to op1(inMat1) * op2(inMat2) through MKL sp2m in one full-multiplication
    /// stage, comparing only the inner dimensions. The result is recorded as general, full and
    /// non-unit, and like SetSum it lives only inside the handle.
    /// </summary>
    public void SetProduct(SparseMatrix inMat1, bool inTransposeMatrix1, SparseMatrix inMat2, bool inTransposeMatrix2)
    {
      int aColCount1 = inTransposeMatrix1 ? inMat1.RowCount : inMat1.ColumnCount;
      int aRowCount1 = inTransposeMatrix1 ? inMat1.ColumnCount : inMat1.RowCount;
      int aColCount2 = inTransposeMatrix2 ? inMat2.RowCount : inMat2.ColumnCount;
      int aRowCount2 = inTransposeMatrix2 ? inMat2.ColumnCount : inMat2.RowCount;
      if (aColCount1 != aRowCount2)
        throw new Exception("Incompatible dimensions.");

      XK.MKL.SparseBLAS.sparse_operation_t anOperation1 = inTransposeMatrix1 ? XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      XK.MKL.SparseBLAS.sparse_operation_t anOperation2 = inTransposeMatrix2 ? XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

      Clear();
      XK.MKL.SparseBLAS.sparse_request_t anAnalyzeRequest = XK.MKL.SparseBLAS.sparse_request_t.SPARSE_STAGE_FULL_MULT;
      IntPtr aProductHandle;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.sp2m(anOperation1, inMat1.MKLDescriptor, inMat1.MKLHandle, anOperation2, inMat2.MKLDescriptor, inMat2.MKLHandle, anAnalyzeRequest, out aProductHandle));
      this.matrixHandle = aProductHandle;
      this.sparseType = SparseType.General;
      this.fillMode = SparseFillMode.Full;
      this.diagonalMode = SparseDiagonalMode.NonUnit;

      SetNativeDataFromHandle();
    }

    /// <summary>
    /// Calls MKL syrk on inMat, with the flag selecting op. The result is marked symmetric with
    /// full fill and a non-unit diagonal, and its data lives only in the handle.
    /// </summary>
    public void SetSymmetricSquare(SparseMatrix inMat, bool inTransposeFirst)
    {
      XK.MKL.SparseBLAS.sparse_operation_t anOperation = inTransposeFirst ? XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

      Clear();
      IntPtr aSquareHandle;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.syrk(anOperation, inMat.MKLHandle, out aSquareHandle));
      this.matrixHandle = aSquareHandle;
      this.sparseType = SparseType.Symmetric;
      this.fillMode = SparseFillMode.Full;
      this.diagonalMode = SparseDiagonalMode.NonUnit;

      SetNativeDataFromHandle();
    }

    /// <summary>
    /// Exports CSR arrays from the current handle and caches pointers to them, overwriting rowCount
    /// and columnCount with the handle's dimensions. These arrays belong to the handle, and the
    /// exported index base is read but not used.
    /// </summary>
    unsafe private void SetNativeDataFromHandle()
    {
      IntPtr aRowStartsPtr;
      IntPtr aRowEndsPtr;
      IntPtr aColumnIndexesPtr;
      IntPtr aValuesPtr;
      XK.MKL.SparseBLAS.sparse_index_base_t anInexBase;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.d_export_csr(this.matrixHandle, out anInexBase, out this.rowCount, out this.columnCount, out aRowStartsPtr, out aRowEndsPtr, out aColumnIndexesPtr, out aValuesPtr));
      this.nativeColumnIndexes = (ColumnIndex*)aColumnIndexesPtr.ToPointer();
      this.nativeRowStarts = (ColumnIndex*)aRowStartsPtr.ToPointer();
      this.nativeRowEnds = (ColumnIndex*)aRowEndsPtr.ToPointer();
      this.nativeValues = (double*)aValuesPtr.ToPointer();
    }

    /// <summary>
    /// Calls MKL sypr with op on inMat1 chosen by the flag and with inMat2's descriptor, in one
    /// full-multiplication stage. The result is marked symmetric and held only in the handle.
    /// </summary>
    public void SetSymmetricProduct(SparseMatrix inMat1, bool inTransposeFirst1, SparseMatrix inMat2)
    {
      XK.MKL.SparseBLAS.sparse_operation_t anOperation = inTransposeFirst1 ? XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      Clear();
      IntPtr aProductHandle;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.sypr(anOperation, inMat1.MKLHandle, inMat2.MKLHandle, inMat2.MKLDescriptor, out aProductHandle, XK.MKL.SparseBLAS.sparse_request_t.SPARSE_STAGE_FULL_MULT));
      this.matrixHandle = aProductHandle;
      this.sparseType = SparseType.Symmetric;
      this.fillMode = SparseFillMode.Full;
      this.diagonalMode = SparseDiagonalMode.NonUnit;

      SetNativeDataFromHandle();
    }

    /// <summary>
    /// Runs QR reordering and then factorization on the current handle, at most once until Clear
    /// resets the flag. The flag is set before the MKL calls.
    /// </summary>
    internal void PrepareQR()
    {
      if (isQRprepared)
        return;
      isQRprepared = true;
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.qr_reorder(this.matrixHandle, this.MKLDescriptor));
      MKLHelper.CheckStatus(XK.MKL.SparseBLAS.d_qr_factorize(this.matrixHandle, IntPtr.Zero));
    }

    /// <summary>
    /// Writes all columnCount values of row inI into outValues at inOutOffset, inOutOffset +
    /// inOutStride and so on, stepping through the ascending stored columns alongside the dense
    /// index and writing 0.0 where nothing is stored. For example, with stored columns 1 and 3,
    /// columnCount 4, offset 2 and stride 3, outValues[5] and [11] get the stored values and [2]
    /// and [8] get 0.0. Nothing is written when there are no native values.
    /// </summary>
    public unsafe void CopyRowTo(int inI, int inOutOffset, int inOutStride, double[] outValues)
    {
      if (this.nativeValues == null)
        return;
      int aStart = this.nativeRowStarts[inI];
      int anEnd = this.nativeRowEnds[inI];
      int anIndex = 0;
      ColumnIndex* aColumnPtr = this.nativeColumnIndexes + aStart;
      int aResultIndex = inOutOffset;
      while (anIndex < columnCount)
      {
        if (aStart < anEnd && anIndex == *aColumnPtr)
        {
          outValues[aResultIndex] = this.nativeValues[aStart];
          ++aStart;
          ++aColumnPtr;
        }
        else
          outValues[aResultIndex] = 0.0;

        ++anIndex;
        aResultIndex += inOutStride;
      }
    }

    /// <summary>
    /// Writes rowCount values of column inJ starting at inOutOffset with step inOutStride, each
    /// read through the indexer.
    /// </summary>
    public void CopyColumnTo(int inJ, int inOutOffset, int inOutStride, double[] outValues)
    {
      int aI = 0;
      int aRowOffset = inOutOffset;

      for (; aI < this.rowCount; aI++)
      {
        outValues[aRowOffset] = this[aI, inJ];
        aRowOffset += inOutStride;
      }
    }

    /// <summary>
    /// Takes the BLAS dot product of the stored value array with itself, which is the sum of the
    /// squared stored values. Returns 0.0 with no native data.
    /// </summary>
    public unsafe double GetSqrNorm()
    {
      if (this.nativeValues == null)
        return 0.0;
      return XK.MKL.BLAS.ddot(this.nativeRowEnds[rowCount], new IntPtr((void*)this.nativeValues), 1, new IntPtr((void*)this.nativeValues), 1);
    }

    /// <summary>
    /// Sums the absolute values of the stored value array with BLAS dasum. Returns 0.0 with no
    /// native data.
    /// </summary>
    public unsafe double GetInfinityNorm()
    {
      if (this.nativeValues == null)
        return 0.0;
      return XK.MKL.BLAS.dasum(this.nativeRowEnds[rowCount], new IntPtr((void*)this.nativeValues), 1);
    }

    /// <summary>
    /// Finds the stored value of largest magnitude with BLAS idamax, using the returned index
    /// directly as a zero-based offset into the values.
    /// </summary>
    public unsafe double FindMaxValueAbs()
    {
      if (this.nativeValues == null)
        return 0.0;
      long anIndex = XK.MKL.BLAS.idamax(this.nativeRowEnds[rowCount], new IntPtr((void*)this.nativeValues), 1);
      return Math.Abs(*(this.nativeValues + anIndex));
    }

    /// <summary>
    /// Also reports the entry's position: the column comes from the column index array, and the row
    /// from a binary search of the value offset among the row starts. On a miss, the complement
    /// gives the insertion point, and one less is the row that contains it; with row starts 0, 2,
    /// 5, 7 and offset 3, the insertion point is 2, so the row is 1. Both outputs are -1 with no
    /// native data.
    /// </summary>
    public unsafe double FindMaxValueAbs(out int outI, out int outJ)
    {
      if (this.nativeValues == null)
      {
        outI = -1;
        outJ = -1;
        return 0.0;
      }
      int anIndex = (int)XK.MKL.BLAS.idamax(this.nativeRowEnds[rowCount], new IntPtr((void*)this.nativeValues), 1);
      outJ = this.nativeColumnIndexes[anIndex];
      outI = MKLHelper.BinarySearch(anIndex, this.nativeRowStarts, 0, rowCount);
      if (outI < 0)
        outI = ~outI - 1;
      return Math.Abs(this.nativeValues[anIndex]);
    }

    /// <summary>
    /// Accumulates the squared stored values per column into a dense array of columnCount sums and
    /// returns the largest, with its column in outJ. With no native data, outJ is 0 and the result
    /// is 0.0.
    /// </summary>
    public unsafe double FindMaxColumnSqrNorm(out int outJ)
    {
      outJ = 0;
      double colSqrNorm = 0.0;
      if (this.nativeValues != null)
      {
        int aCount = this.nativeRowEnds[rowCount];
        double[] aSqrNorms = new double[columnCount];
        for (int aI = 0; aI < aCount; ++aI)
          aSqrNorms[nativeColumnIndexes[aI]] += SX.Math.Sqr(nativeValues[aI]);
        outJ = SX.Collections.Generic.ListEditor.ArgMax(aSqrNorms);
        colSqrNorm = aSqrNorms[outJ];
      }
      return colSqrNorm;
    }

    /// <summary>
    /// Forwards to Vector.SetProduct with a scale of 1.0, applying the transpose flag to this
    /// matrix.
    /// </summary>
    void IMatrix.ComputeVectorProduct(Vector inVector, bool inTranspose, Vector outProductVector)
    {
      outProductVector.SetProduct(1.0, this, inTranspose, inVector);
    }

    /// <summary>
    /// Passes the expected call counts from inHints to MKL for non-transposed matrix-vector,
    /// matrix-vector-with-dot and triangular-solve use, skipping zero counts. It then runs MKL
    /// optimize on the handle.
    /// </summary>
    public void Optimize(SparseOperationHint inHints)
    {
      XK.MKL.SparseBLAS.matrix_descr aDescriptor = MKLDescriptor;
      if (inHints.MatrixVectorMultiplicationCount > 0)
        XK.MKL.SparseBLAS.set_mv_hint(this.matrixHandle, XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, aDescriptor, inHints.MatrixVectorMultiplicationCount);
      if (inHints.MatrixVectorMultiplicationAndDotCount > 0)
        XK.MKL.SparseBLAS.set_dotmv_hint(this.matrixHandle, XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, aDescriptor, inHints.MatrixVectorMultiplicationAndDotCount);
      if (inHints.MatrixTriangularSolveCount > 0)
        XK.MKL.SparseBLAS.set_sv_hint(this.matrixHandle, XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, aDescriptor, inHints.MatrixTriangularSolveCount);
      XK.MKL.SparseBLAS.optimize(this.matrixHandle);
    }

    #region MÉTHODES IDisposable 

    /// <summary>
    /// Runs Clear only once. The finalizer passes false, which leaves the aligned lists unreleased
    /// while the MKL handle is still destroyed.
    /// </summary>
    protected virtual void Dispose(bool inDisposing)
    {
      if (!this.disposedValue)
      {
        Clear(inDisposing);
        disposedValue = true;
      }
    }

    // Ce code est ajouté pour implémenter correctement le modèle supprimable.
    public void Dispose()
    {
      // Finalization is suppressed because Clear has already run.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// Writes the layout the IReader constructor reads, with list-backed data written as stored.
    /// Data held only by an MKL handle is written as the first row start followed by each row's
    /// end, giving the rowCount + 1 offsets the reader expects. With neither, a count of 0 is
    /// written and the reader stops after the header.
    /// </summary>
    public virtual unsafe void Write(SX.IO.IWriter inWriter)
    {
      inWriter.Write(rowCount);
      inWriter.Write(columnCount);
      inWriter.Write((int)sparseType);
      inWriter.Write((int)fillMode);
      inWriter.Write((int)diagonalMode);
      if (this.coefficients != null)
      {
        inWriter.Write(columnIndexes.Count);
        foreach (int aColumnIndex in columnIndexes)
          inWriter.Write(aColumnIndex);
        foreach (int aRowStartEnd in rowStartEnds)
          inWriter.Write(aRowStartEnd);
        foreach (double aCoefficient in coefficients)
          inWriter.Write(aCoefficient);
      }
      else if (this.nativeValues != null)
      {
        int aValueCount = this.nativeRowEnds[rowCount];
        inWriter.Write(aValueCount);
        for (int i = 0; i < aValueCount; ++i)
          inWriter.Write(this.nativeColumnIndexes[i]);
        inWriter.Write(*(this.nativeRowStarts));
        for (int i = 0; i < rowCount; ++i)
          inWriter.Write(this.nativeRowEnds[i]);
        for (int i = 0; i < aValueCount; ++i)
          inWriter.Write(this.nativeValues[i]);
      }
      else
        inWriter.Write(0);
    }

    private int rowCount;
    private int columnCount;
    private SparseType sparseType;
    private SparseFillMode fillMode;
    private SparseDiagonalMode diagonalMode;
    private XK.OpenCL.AlignedList<int> columnIndexes = null;
    /// <summary>
    /// Holds rowCount + 1 offsets when filled from lists; row i spans [offset i, offset i+1).
    /// </summary>
    private XK.OpenCL.AlignedList<int> rowStartEnds = null;
    private XK.OpenCL.AlignedList<double> coefficients = null;
    /// <summary>
    /// The MKL handle, IntPtr.Zero when there is no data. CreateMKLMatrix builds it over the
    /// aligned lists, or MKL creates it in the copy, sum and product paths.
    /// </summary>
    private IntPtr matrixHandle;
    /// <summary>
    /// Cached pointers read by every accessor. They point into the aligned lists after
    /// CreateMKLMatrix, or into the handle's exported arrays after SetNativeDataFromHandle, and are
    /// null after Clear.
    /// </summary>
    unsafe ColumnIndex* nativeColumnIndexes;
    unsafe ColumnIndex* nativeRowStarts;
    unsafe ColumnIndex* nativeRowEnds;
    unsafe double* nativeValues;
    /// <summary>
    /// Set by PrepareQR so reordering and factorization run once per matrix contents; reset by
    /// Clear.
    /// </summary>
    bool isQRprepared;
    #region PROPRIÉTÉS IDisposable Support
    private bool disposedValue = false; // Pour détecter les appels redondants
    #endregion
  }
}
