/*
 * Turns sparse BLAS status codes into .NET exceptions and binary-searches a sorted run of ints
 * behind a raw pointer. Matrix calls CheckStatus right after each sparse routine it invokes, so a
 * failed native call surfaces as an exception.
 */
using System;
using MKL = ZalsaNia.Kernel.XK.MKL;
using SparseBLAS = ZalsaNia.Kernel.XK.MKL.SparseBLAS;

namespace ZalsaNia.Kernel.MX.Algebra {
  internal static class MKLHelper {
    public static void CheckStatus( ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_status_t inStatus ) {
      // Status values not listed here leave the switch and return without throwing.
      switch ( inStatus ) {
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_SUCCESS:
          break;
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED:
          throw new Exception( "Sparse matrix is empty." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_ALLOC_FAILED:
          throw new OutOfMemoryException( "Unable to allocate memory for sparse operation." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_INVALID_VALUE:
          throw new ArgumentException( "Invalid value for sparse operation." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_EXECUTION_FAILED:
          throw new InvalidOperationException( "Sparse operation cannot be completed." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_INTERNAL_ERROR:
          throw new Exception( "Sparse operation internal error." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_NOT_SUPPORTED:
          throw new Exception( "Sparse operation is not supported for this data." );
        case SparseBLAS.sparse_status_t.SPARSE_STATUS_NOT_SPD:
          throw new Exception( "Sparse operations are not available." );
      }
    }

    /// <summary>
    /// Precondition: inList[inStart] through inList[inStart + inCount - 1] is sorted ascending;
    /// with duplicates any matching index may be returned.
    /// </summary>
    public static unsafe int BinarySearch( int inObject, int* inList, int inStart, int inCount ) {
      int lI0 = inStart;
      int lI1 = inStart + inCount - 1;
      while ( lI0 <= lI1 ) {
        // Computing the midpoint this way keeps lI0 + lI1 from overflowing.
        int lIm = lI0 + ( lI1 - lI0 ) / 2;
        if ( inList[lIm] == inObject ) {
          return lIm;
        }
        if ( inList[lIm] < inObject ) {
          lI0 = lIm + 1;
        }
        else {
          lI1 = lIm - 1;
        }
      }
      // On a miss, lI0 is the insertion point and its complement is negative. Example: {2,5,9},
      // start 0, count 3, search 6: mid 1 (5<6) gives lI0=2, mid 2 (9>6) gives lI1=1, so the
      // result is ~2 = -3. A count of zero returns ~inStart.
      return ~lI0;
    }
  }
}
