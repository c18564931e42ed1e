/*
 * Dense double matrix kept row-major in the inherited Grid buffer, where each row takes
 * ColumnCapacity slots, so slots past ColumnCount in a row are padding. Each operation pins that
 * buffer with fixed and hands raw pointers plus the row stride (ColumnCapacity) to Session's
 * vector and matrix calculators or to sparse BLAS routines, whose status MKLHelper.CheckStatus
 * converts into exceptions. Sparse-dense, sparse-sparse and symmetric sparse products write into
 * this matrix as the result, and the sparse Set variants reuse the Add variants with beta zero.
 * Operations on two or more matrices check dimensions first and throw on mismatch, while the row
 * and column index arguments must already lie within RowCount and ColumnCount.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

using MKL = ZalsaNia.Kernel.XK.MKL;
using SparseBLAS = ZalsaNia.Kernel.XK.MKL.SparseBLAS;

namespace ZalsaNia.Kernel.MX.Algebra {
  public sealed class Matrix : Grid< double >, IMatrix {
    #region Sparse matrix multiplications

    /// <summary>
    /// Same as AddProduct with beta 0, so the old contents of this are scaled by zero instead of
    /// accumulated.
    /// </summary>
    public void SetProduct( double inAlpha, SparseMatrix inMat1, bool inTransposeMatrix1, Matrix inMat2 ) {
      this.AddProduct( inAlpha, inMat1, inTransposeMatrix1, inMat2, 0.0 );
    }

    /// <summary>
    /// Computes this = alpha * op(inMat1) * inMat2 + beta * this through sparse d_mm. op(inMat1)
    /// has shape rowCount1 x colCount1; for example, a 3x5 sparse matrix with transpose counts as
    /// 5x3, so this must have 5 rows and inMat2 must have 3 rows.
    /// </summary>
    public unsafe void AddProduct( double inAlpha, SparseMatrix inMat1, bool inTransposeMatrix1, Matrix inMat2, double inBeta ) {
      int rowCount1 = inTransposeMatrix1 ? inMat1.ColumnCount : inMat1.RowCount;
      int colCount1 = inTransposeMatrix1 ? inMat1.RowCount : inMat1.ColumnCount;
      if ( rowCount1 != this.RowCount || inMat2.ColumnCount != this.ColumnCount || colCount1 != inMat2.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      SparseBLAS.sparse_operation_t operation1 = inTransposeMatrix1 ? SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      fixed ( double* pValueThis = this.Array ) {
        fixed ( double* pValueMat2 = inMat2.Array ) {
          // Both dense buffers stay pinned for the whole native call; each is described as
          // row-major with its own ColumnCapacity as the leading dimension so row padding is
          // skipped, and inMat2.ColumnCount gives the number of result columns.
          SparseBLAS.sparse_status_t status = SparseBLAS.d_mm(
                operation1,
                inAlpha,
                inMat1.MKLHandle,
                inMat1.MKLDescriptor,
                SparseBLAS.sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
                new IntPtr( pValueMat2 ),
                inMat2.ColumnCount,
                inMat2.ColumnCapacity,
                inBeta,
                new IntPtr( pValueThis ),
                this.ColumnCapacity );
          MKLHelper.CheckStatus( status );
        }
      }
    }

    public void SetProduct( double inAlpha, SparseMatrix inMat1, bool inTransposeMatrix1, SparseMatrix inMat2, bool inTransposeMatrix2 ) {
      this.AddProduct( inAlpha, inMat1, inTransposeMatrix1, inMat2, inTransposeMatrix2, 0.0 );
    }

    /// <summary>
    /// Computes a dense result from two sparse operands, alpha * op(inMat1) * op(inMat2) + beta *
    /// this, after checking that the inner sizes colCount1 and rowCount2 agree and that the outer
    /// sizes match this.
    /// </summary>
    public unsafe void AddProduct( double inAlpha, SparseMatrix inMat1, bool inTransposeMatrix1, SparseMatrix inMat2, bool inTransposeMatrix2, double inBeta ) {
      int rowCount1 = inTransposeMatrix1 ? inMat1.ColumnCount : inMat1.RowCount;
      int colCount1 = inTransposeMatrix1 ? inMat1.RowCount : inMat1.ColumnCount;
      int rowCount2 = inTransposeMatrix2 ? inMat2.ColumnCount : inMat2.RowCount;
      int colCount2 = inTransposeMatrix2 ? inMat2.RowCount : inMat2.ColumnCount;
      if ( rowCount1 != this.RowCount || colCount2 != this.ColumnCount || colCount1 != rowCount2 ) {
        throw new Exception( "Incompatible dimensions." );
      }
      SparseBLAS.sparse_operation_t operation1 = inTransposeMatrix1 ? SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      SparseBLAS.sparse_operation_t operation2 = inTransposeMatrix2 ? SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      fixed ( double* pValues = this.Array ) {
        // Only the dense output needs pinning; the sparse operands travel as their handles and
        // descriptors.
        SparseBLAS.sparse_status_t status = SparseBLAS.d_sp2md(
              operation1,
              inMat1.MKLDescriptor,
              inMat1.MKLHandle,
              operation2,
              inMat2.MKLDescriptor,
              inMat2.MKLHandle,
              inAlpha,
              inBeta,
              new IntPtr( pValues ),
              SparseBLAS.sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
              this.ColumnCapacity );
        MKLHelper.CheckStatus( status );
      }
    }

    #endregion

    #region Sparse symmetric multiplications

    /// <summary>
    /// Symmetric product of op(inMat) with its own transpose, scaled by alpha and added to beta *
    /// this. this must be square with side equal to the row count of op(inMat); for example, a 4x7
    /// sparse matrix with inTransposeFirst true needs a 7x7 result.
    /// </summary>
    public unsafe void AddSymmetricSquare( double inAlpha, SparseMatrix inMat, bool inTransposeFirst, double inBeta ) {
      int order = inTransposeFirst ? inMat.ColumnCount : inMat.RowCount;
      if ( order != this.RowCount || order != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      SparseBLAS.sparse_operation_t transpose = inTransposeFirst ? SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      fixed ( double* pValueThis = this.Array ) {
        SparseBLAS.sparse_status_t status = SparseBLAS.d_syrkd(
              transpose,
              inMat.MKLHandle,
              inAlpha,
              inBeta,
              new IntPtr( pValueThis ),
              SparseBLAS.sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
              this.ColumnCapacity );
        MKLHelper.CheckStatus( status );
      }
    }

    /// <summary>
    /// Symmetric product of the sparse matrix with the dense inMat2 via d_syprd. The checks require
    /// this and inMat2 to be square with the same side as order, the row count of op(inMat1).
    /// </summary>
    public unsafe void AddSymmetricProduct( double inAlpha, SparseMatrix inMat1, bool inTransposeFirst1, Matrix inMat2, double inBeta ) {
      int order = inTransposeFirst1 ? inMat1.ColumnCount : inMat1.RowCount;
      if ( this.RowCount != this.ColumnCount || inMat2.RowCount != inMat2.ColumnCount ) {
        throw new Exception( "Matrix is not square." );
      }
      if ( inMat2.ColumnCount != order || this.RowCount != order ) {
        throw new Exception( "Incompatible dimensions." );
      }
      SparseBLAS.sparse_operation_t transpose = inTransposeFirst1 ? SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;
      fixed ( double* pValuesThis = this.Array ) {
        fixed ( double* pValuesMat2 = inMat2.Array ) {
          // Layout and leading dimension are given separately for inMat2 and for this, both
          // row-major with their own ColumnCapacity.
          SparseBLAS.sparse_status_t status = SparseBLAS.d_syprd(
                transpose,
                inMat1.MKLHandle,
                new IntPtr( pValuesMat2 ),
                SparseBLAS.sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
                inMat2.ColumnCapacity,
                inAlpha,
                inBeta,
                new IntPtr( pValuesThis ),
                SparseBLAS.sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR,
                this.ColumnCapacity );
          MKLHelper.CheckStatus( status );
        }
      }
    }

    #endregion

    public Matrix( int inRowCount, int inColCount ) : base( inRowCount, inColCount ) {
    }

    /// <summary>
    /// Capacities larger than the counts leave room in the buffer; ColumnCapacity is the row stride
    /// every pointer routine below uses.
    /// </summary>
    public Matrix( int inRowCount, int inColCount, int inRowCapacity, int inColCapacity ) : base( inRowCount, inColCount, inRowCapacity, inColCapacity ) {
    }

    public Matrix( Matrix inOriginal ) : base( inOriginal, false ) {
    }

    /// <summary>
    /// Builds from any IMatrix element by element through its indexer. After each row's colCount
    /// values, p skips dif padding slots; with 3 columns and a ColumnCapacity of 4, a row fills
    /// offsets 0..2, skips 3, and the next row starts at 4.
    /// </summary>
    public unsafe Matrix( IMatrix inOriginal ) : base( inOriginal.RowCount, inOriginal.ColumnCount ) {
      int rowCount = this.RowCount;
      int colCount = this.ColumnCount;
      fixed ( double* pVals = this.Array ) {
        double* p = pVals;
        int dif = this.ColumnCapacity - colCount;
        for ( int i = 0; i < rowCount; i++ ) {
          for ( int j = 0; j < colCount; j++ ) {
            *p = inOriginal[ i, j ];
            p++;
          }
          p += dif;
        }
      }
    }

    #region Single row and column sets

    /// <summary>
    /// Gauss-Jordan pivot at (inI, inJ): every other row has a multiple of the pivot row subtracted
    /// so its entry in column inJ becomes zero, and then the pivot row is divided by the pivot.
    /// Example: rows [2,4] and [1,3] pivoted at (0,0) give factor 0.5 for row 1, which becomes
    /// [0,1]; row 0 is then scaled to [1,2]. A zero pivot produces infinities or NaN, not an
    /// exception.
    /// </summary>
    public unsafe void Pivot( int inI, int inJ ) {
      fixed ( double* pValue = this.Array ) {
        int rowCount = this.RowCount;
        int colCount = this.ColumnCount;
        int colCapacity = this.ColumnCapacity;

        double* pRow = pValue;
        double* pPivot = pValue + inI * colCapacity;
        // The pivot is read once, before any row changes; the pivot row itself is skipped in the
        // loop, so it stays the unscaled source for every subtraction.
        double lPivot = pPivot[ inJ ];
        for ( int i = 0; i < rowCount; i++ ) {
          if ( i != inI ) {
            double lFactor = pRow[ inJ ] / lPivot;
            Session.VectorCalculator.Add( pRow, -lFactor, pPivot, colCount ); //pRow[j] -= lFactor * pPivot[j]
          }
          pRow += colCapacity;
        }

        // Scaling has to come after the loop, because each factor above divides by the unscaled
        // pivot and subtracts the unscaled pivot row.
        Session.VectorCalculator.Scale( 1.0 / lPivot, pPivot, colCount );
      }
    }

    /// <summary>
    /// Writes only the ColumnCount live entries of the row; the padding slots keep their values.
    /// </summary>
    public unsafe void SetRow( int inIx, double inValue ) {
      fixed ( double* pVal = this.Array ) {
        double* pVec = pVal + inIx * this.ColumnCapacity;
        for ( int j = this.ColumnCount; j > 0; j-- ) {
          *pVec++ = inValue;
        }
      }
    }

    /// <summary>
    /// Copies ColumnCount entries from the vector, which must hold at least that many.
    /// </summary>
    public unsafe void SetRow( int inIx, Vector inVector ) {
      fixed ( double* pVal = this.Array ) {
        fixed ( double* pVec = inVector.Array ) {
          double* pMat = pVal + inIx * this.ColumnCapacity;
          double* pVector = pVec;
          Session.VectorCalculator.Copy( pMat, pVector, this.ColumnCount ); //pMat[j] = pVector[j]
        }
      }
    }

    /// <summary>
    /// Moves down the column by adding ColumnCapacity each step, one step per row.
    /// </summary>
    public unsafe void SetColumn( int inIx, double inValue ) {
      fixed ( double* pVal = this.Array ) {
        double* pVec = pVal + inIx;
        for ( int i = this.RowCount; i > 0; i-- ) {
          *pVec = inValue;
          pVec += this.ColumnCapacity;
        }
      }
    }

    /// <summary>
    /// The count comes from inVector.Count, not RowCount, and the destination steps by
    /// ColumnCapacity so each value lands in the next row.
    /// </summary>
    public unsafe void SetColumn( int inIx, Vector inVector ) {
      fixed ( double* pVal = this.Array ) {
        fixed ( double* pVec = inVector.Array ) {
          double* pMat = pVal + inIx;
          double* pVector = pVec;
          Session.VectorCalculator.Copy( pMat, this.ColumnCapacity, pVector, 1, inVector.Count ); //pMat[i*ColumnCapacity] = pVector[i]
        }
      }
    }

    #endregion

    #region Matrix set

    /// <summary>
    /// Passing both strides lets operands with different ColumnCapacity values be combined. The
    /// calculator takes the column count before the row count.
    /// </summary>
    public unsafe void Add( Matrix inMat ) {
      if ( inMat.RowCount != this.RowCount || inMat.ColumnCount != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pThis = this.Array ) {
        fixed ( double* pMat = inMat.Array ) {
          Session.MatrixCalculator.Add( pThis, pMat, this.ColumnCount, this.RowCount,
                                this.ColumnCapacity, inMat.ColumnCapacity ); //pThis[j] += pMat[j]
        }
      }
    }

    public unsafe void Add( double inScale, Matrix inMat ) {
      if ( inMat.RowCount != this.RowCount || inMat.ColumnCount != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pThis = this.Array ) {
        fixed ( double* pMat = inMat.Array ) {
          Session.MatrixCalculator.AddScale( pThis, inScale, pMat, this.ColumnCount, this.RowCount,
                                     this.ColumnCapacity, inMat.ColumnCapacity ); //pThis[j] += inScale * pMat[j]
        }
      }
    }

    public unsafe void Subtract( Matrix inMat ) {
      if ( inMat.RowCount != this.RowCount || inMat.ColumnCount != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pThis = this.Array ) {
        fixed ( double* pMat = inMat.Array ) {
          Session.MatrixCalculator.Subtract( pThis, pMat, this.ColumnCount, this.RowCount,
                                     this.ColumnCapacity, inMat.ColumnCapacity ); //pThis[j] -= pMat[j]
        }
      }
    }

    public unsafe void Subtract( double inScale, Matrix inMat ) {
      if ( inMat.RowCount != this.RowCount || inMat.ColumnCount != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pThis = this.Array ) {
        fixed ( double* pMat = inMat.Array ) {
          Session.MatrixCalculator.SubtractScale( pThis, inScale, pMat, this.ColumnCount, this.RowCount,
                                          this.ColumnCapacity, inMat.ColumnCapacity ); //pThis[j] -= inScale * pMat[j]
        }
      }
    }

    /// <summary>
    /// Scales only the live ColumnCount x RowCount region; padding is not touched.
    /// </summary>
    public unsafe void Multiply( double inVal ) {
      fixed ( double* pVals = this.Array ) {
        Session.MatrixCalculator.Scale( pVals, inVal, this.ColumnCount, this.RowCount, this.ColumnCapacity ); //pVals[j] *= inVal
      }
    }

    //Dense matrix multiplication

    public unsafe void AddProduct( Matrix inMat1, Matrix inMat2 ) {
      // Shapes must be this (m x n) = inMat1 (m x k) by inMat2 (k x n). The calculator receives k,
      // m and n as inMat1.ColumnCount, inMat1.RowCount and inMat2.ColumnCount, followed by the
      // three row strides.
      if ( inMat1.RowCount != this.RowCount || inMat2.ColumnCount != this.ColumnCount || inMat1.ColumnCount != inMat2.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValuesThis = this.Array ) {
        fixed ( double* pValuesMat1 = inMat1.Array ) {
          fixed ( double* pValuesMat2 = inMat2.Array ) {
            Session.MatrixCalculator.AddProduct(
              pValuesThis,
              pValuesMat1,
              pValuesMat2,
              inMat1.ColumnCount,
              inMat1.RowCount,
              inMat2.ColumnCount,
              this.ColumnCapacity,
              inMat1.ColumnCapacity,
              inMat2.ColumnCapacity );
          }
        }
      }
    }

    /// <summary>
    /// Same shape rules as AddProduct, but the calculator's SetProduct routine is used instead of
    /// the accumulating one.
    /// </summary>
    public unsafe void SetProduct( Matrix inMat1, Matrix inMat2 ) {
      if ( inMat1.RowCount != this.RowCount || inMat2.ColumnCount != this.ColumnCount || inMat1.ColumnCount != inMat2.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValuesThis = this.Array ) {
        fixed ( double* pValuesMat1 = inMat1.Array ) {
          fixed ( double* pValuesMat2 = inMat2.Array ) {
            Session.MatrixCalculator.SetProduct(
              pValuesThis,
              pValuesMat1,
              pValuesMat2,
              inMat1.ColumnCount,
              inMat1.RowCount,
              inMat2.ColumnCount,
              this.ColumnCapacity,
              inMat1.ColumnCapacity,
              inMat2.ColumnCapacity );
          }
        }
      }
    }

    public unsafe void AddProduct( double inScale, Matrix inMat1, Matrix inMat2 ) {
      if ( inMat1.RowCount != this.RowCount || inMat2.ColumnCount != this.ColumnCount || inMat1.ColumnCount != inMat2.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValuesThis = this.Array ) {
        fixed ( double* pValuesMat1 = inMat1.Array ) {
          fixed ( double* pValuesMat2 = inMat2.Array ) {
            Session.MatrixCalculator.AddScaleProduct(
              pValuesThis,
              inScale,
              pValuesMat1,
              pValuesMat2,
              inMat1.ColumnCount,
              inMat1.RowCount,
              inMat2.ColumnCount,
              this.ColumnCapacity,
              inMat1.ColumnCapacity,
              inMat2.ColumnCapacity );
          }
        }
      }
    }

    /// <summary>
    /// Same shape rules and argument order as the dense AddProduct, with the calculator's
    /// subtracting routine.
    /// </summary>
    public unsafe void SubtractProduct( Matrix inMat1, Matrix inMat2 ) {
      if ( inMat1.RowCount != this.RowCount || inMat2.ColumnCount != this.ColumnCount || inMat1.ColumnCount != inMat2.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValuesThis = this.Array ) {
        fixed ( double* pValuesMat1 = inMat1.Array ) {
          fixed ( double* pValuesMat2 = inMat2.Array ) {
            Session.MatrixCalculator.SubtractProduct(
              pValuesThis,
              pValuesMat1,
              pValuesMat2,
              inMat1.ColumnCount,
              inMat1.RowCount,
              inMat2.ColumnCount,
              this.ColumnCapacity,
              inMat1.ColumnCapacity,
              inMat2.ColumnCapacity );
          }
        }
      }
    }

    /// <summary>
    /// Treats the row as a 1 x ColumnCount matrix starting at inRow * ColumnCapacity. With only one
    /// row, the source stride inVec.Capacity is never used to move to another row.
    /// </summary>
    public unsafe void AddToRow( int inRow, double inScale, Vector inVec ) {
      if ( inVec.Count != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValues = this.Array ) {
        fixed ( double* pVector = inVec.Array ) {
          Session.MatrixCalculator.AddScale( pValues + inRow * this.ColumnCapacity, inScale, pVector, this.ColumnCount, 1,
                                     this.ColumnCapacity, inVec.Capacity ); //pValues[this.ColumnCapacity * inRow + j] += inScale * pVector[j]
        }
      }
    }

    /// <summary>
    /// Treats the column as a RowCount x 1 matrix. The destination stride ColumnCapacity moves down
    /// one row, and the source stride 1 moves to the next vector element.
    /// </summary>
    public unsafe void AddToColumn( int inColumn, double inScale, Vector inVec ) {
      if ( inVec.Count != this.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValues = this.Array ) {
        fixed ( double* pVector = inVec.Array ) {
          Session.MatrixCalculator.AddScale( pValues + inColumn, inScale, pVector, 1, this.RowCount,
                                     this.ColumnCapacity, 1 ); //pValues[this.ColumnCapacity * i + inColumn] += inScale * pVector[i]
        }
      }
    }

    /// <summary>
    /// this must have inMat's shape with rows and columns swapped; a 2x5 inMat needs this to be
    /// 5x2.
    /// </summary>
    public unsafe void SetTranspose( Matrix inMat ) {
      if ( inMat.RowCount != this.ColumnCount || inMat.ColumnCount != this.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pThis = this.Array ) {
        fixed ( double* pMat = inMat.Array ) {
          Session.MatrixCalculator.TransposeOutOfPlace(
            pMat,
            pThis,
            inMat.ColumnCount,
            inMat.RowCount,
            inMat.ColumnCapacity,
            this.ColumnCapacity ); //pThis[i*ColumnCapacity+j] = pMat[j*inMat.ColumnCapacity+i]
        }
      }
    }

    /// <summary>
    /// RowCapacity is passed because the transposed shape has to fit in the same buffer. The data
    /// is moved first, using the counts from before the swap, and TransposeDimensions then swaps
    /// the counts; doing these in the opposite order would give the calculator the wrong shape.
    /// </summary>
    public unsafe void Transpose() {
      fixed ( double* pValues = this.Array ) {
        Session.MatrixCalculator.TransposeInPlace(pValues, this.ColumnCount, this.RowCount, this.ColumnCapacity, this.RowCapacity ); //pValues[i*ColumnCapacity+j] = pValues[j*ColumnCapacity+i]
      }
      this.TransposeDimensions();
    }
    #endregion

    #region Copy out

    /// <summary>
    /// A unit stride allows a plain contiguous Array.Copy; any other stride goes through the
    /// calculator. Taking &amp;outValues[inOutOffset] is bounds-checked, so an offset outside the
    /// array throws before any copying.
    /// </summary>
    public unsafe void CopyRowTo( int inI, int inOutOffset, int inOutStride, double[] outValues ) {
      if ( inOutStride == 1 ) {
        System.Array.Copy( this.Array, inI * this.ColumnCapacity, outValues, inOutOffset, this.ColumnCount ); //outValues[inOffset+j] = this.Array[i * ColumnCapacity + j]
      }
      else {
        fixed ( double* pValues = this.Array ) {
          fixed ( double* pSubvec = &outValues[ inOutOffset ] ) {
            double* pVec = pValues + inI * this.ColumnCapacity;
            double* pOut = pSubvec;
            Session.VectorCalculator.Copy( pOut, inOutStride, pVec, 1, this.ColumnCount ); //pOut[inOutStride*j] = pVec[j]
          }
        }
      }
    }

    /// <summary>
    /// The source steps by ColumnCapacity, one row at a time, and the output steps by inOutStride.
    /// </summary>
    public unsafe void CopyColumnTo( int inJ, int inOutOffset, int inOutStride, double[] outValues ) {
      fixed ( double* pValues = this.Array ) {
        fixed ( double* pSubvec = &outValues[inOutOffset] ) {
          double* pVec = pValues + inJ;
          double* pOut = pSubvec;
          Session.VectorCalculator.Copy( pOut, inOutStride, pVec, this.ColumnCapacity, this.RowCount ); //pOut[inOutStride*i] = pVec[ColumnCapacity*i]
        }
      }
    }
    #endregion

    #region Specialized computations

    /// <summary>
    /// Returns the largest squared column norm and sets outJ to that column's index.
    /// </summary>
    public unsafe double FindMaxColumnSqrNorm( out int outJ ) {
      double lNorm;
      fixed ( double* pVal = this.Array ) {
        lNorm = Session.MatrixCalculator.FindMaxColumnSqrNorm( pVal, this.ColumnCount, this.RowCount, this.ColumnCapacity, out outJ );
      }
      return lNorm;
    }

    /// <summary>
    /// Returns the largest absolute entry and sets outI and outJ to its position.
    /// </summary>
    public unsafe double FindMaxValueAbs( out int outI, out int outJ ) {
      double lNorm;
      fixed ( double* pVal = this.Array ) {
        lNorm = Session.MatrixCalculator.FindMaxValueAbs( pVal, this.ColumnCount, this.RowCount, this.ColumnCapacity, out outI, out outJ );
      }
      return lNorm;
    }
    #endregion

    #region Copy

    /// <summary>
    /// For a Matrix source, its own CopyTo does the work; for any other source each row is written
    /// at i * ColumnCapacity with stride 1, so this matrix's row padding is kept.
    /// </summary>
    public void CopyFrom( IMatrix inSrc ) {
      if ( inSrc.RowCount != this.RowCount || inSrc.ColumnCount != this.ColumnCount ) {
        throw new ArgumentException( "Incompatible dimensions.", "inSrc" );
      }
      Matrix lN = inSrc as Matrix;
      if ( lN != null ) { //Fast copy
        lN.CopyTo( this );
      }
      else {
        for ( int i = 0; i < this.RowCount; i++ ) {
          inSrc.CopyRowTo( i, i * this.ColumnCapacity, 1, this.Array );
        }
      }
    }

    /// <summary>
    /// The destination vector must have exactly RowCount entries; the source advances
    /// ColumnCapacity per entry.
    /// </summary>
    public unsafe void CopyColumnTo( int inIxSrc, Vector ioDesVec ) {
      if ( ioDesVec.Count != this.RowCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pSrc = this.Array ) {
        fixed ( double* pDes = ioDesVec.Array ) {
          double* pSrcColumn = pSrc + inIxSrc;
          double* pDesColumn = pDes;
          Session.VectorCalculator.Copy( pDesColumn, 1, pSrcColumn, this.ColumnCapacity, this.RowCount ); //pDesColumn[i] = pSrcColumn[i*ColumnCapacity]
        }
      }
    }

    /// <summary>
    /// A row is contiguous in the buffer, so one Array.Copy of ColumnCount values is enough.
    /// </summary>
    public void CopyRowTo( int inIxSrc, Vector ioDesVec ) {
      if ( ioDesVec.Count != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      System.Array.Copy( this.Array, inIxSrc * this.ColumnCapacity, ioDesVec.Array, 0, this.ColumnCount ); //ioDesVec[j] = this.Array[inIxSrc * this.ColumnCapacity + j]
    }

    /// <summary>
    /// Copies the inRowCount x inColCount block that starts at (inIxSrc, inJxSrc) into the top-left
    /// corner of ioDesMat, which may be larger. In a 5x5 source, a 3x3 block at (1,2) passes the
    /// check (1+3 &lt;= 5, 2+3 &lt;= 5), but one at (2,3) fails.
    /// </summary>
    public unsafe void CopySubMatrixTo( int inIxSrc, int inJxSrc, int inRowCount, int inColCount, Matrix ioDesMat ) {
      if ( this.RowCount < inIxSrc + inRowCount || this.ColumnCount < inJxSrc + inColCount || ioDesMat.RowCount < inRowCount || ioDesMat.ColumnCount < inColCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      // The source pointer starts at the block's first element, and that index is bounds-checked
      // when the array is pinned.
      fixed ( double* pSrc = &this.Array[ inIxSrc * this.ColumnCapacity + inJxSrc ] ) {
        fixed ( double* pDes = ioDesMat.Array ) {
          Session.MatrixCalculator.Copy( pSrc, pDes, inColCount, inRowCount, this.ColumnCapacity, ioDesMat.ColumnCapacity ); //The corresponding subcomponents
        }
      }
    }
    #endregion

    #region Scalar products
    /// <summary>
    /// Dot product of two rows of this matrix; passing the same index twice gives that row's
    /// squared norm.
    /// </summary>
    public unsafe double FindRowProduct( int inIx1, int inIx2 ) {
      fixed ( double* pValues = this.Array ) {
        double* pVec1 = pValues + inIx1 * this.ColumnCapacity;
        double* pVec2 = pValues + inIx2 * this.ColumnCapacity;
        return Session.VectorCalculator.GetDotProduct( pVec1, pVec2, this.ColumnCount );
      }
    }

    public unsafe double FindRowProduct( int inIx, Vector inVector ) {
      if ( inVector.Count != this.ColumnCount ) {
        throw new Exception( "Incompatible dimensions." );
      }
      fixed ( double* pValues = this.Array ) {
        fixed ( double* pVec2 = inVector.Array ) {
          double* pVec1 = pValues + inIx * this.ColumnCapacity;
          double* pVector = pVec2;
          return Session.VectorCalculator.GetDotProduct( pVec1, pVector, this.ColumnCount );
        }
      }
    }
    #endregion

    #region Norms
    public unsafe double FindMaxValueAbs() {
      double lNorm;
      fixed ( double* pValues = this.Array ) {
        lNorm = Session.MatrixCalculator.FindMaxValueAbs( pValues, this.ColumnCount, this.RowCount, this.ColumnCapacity );
      }
      return lNorm;
    }

    /// <summary>
    /// Sums the squares of the live entries only; padding slots are left out.
    /// </summary>
    public unsafe double GetSqrNorm() {
      double lSqrNorm;
      fixed ( double* pValues = this.Array ) {
        lSqrNorm = Session.MatrixCalculator.GetSqrNorm( pValues, this.ColumnCount, this.RowCount, this.ColumnCapacity );
      }
      return lSqrNorm;
    }

    public unsafe double GetInfinityNorm() {
      double lInfinityNorm;
      fixed ( double* pValues = this.Array ) {
        lInfinityNorm = Session.MatrixCalculator.GetInfinityNorm( pValues, this.ColumnCount, this.RowCount, this.ColumnCapacity );
      }
      return lInfinityNorm;
    }
    #endregion

    /// <summary>
    /// Matrix-vector product, handed to the output vector's SetProduct with this matrix as the
    /// operand.
    /// </summary>
    void IMatrix.ComputeVectorProduct( Vector inVector, bool inTranspose, Vector outProductVector ) {
      outProductVector.SetProduct( this, inTranspose, inVector );
    }

    public void DebugWrite( string inMessage, double inScale, double inPrecision ) {
      for ( int j = 0; j < this.ColumnCount; j++ ) {
      }
      for ( int i = 0; i < this.RowCount; i++ ) {
        for ( int j = 0; j < this.ColumnCount; j++ ) {
          double lScaledVal = this[ i, j ] * inScale;
          if ( Math.Abs( lScaledVal ) < inScale * inPrecision || lScaledVal < -999.99 ) {
          }
          else {
          }
        }
      }
    }

    #region IMatrix members

    /// <summary>
    /// These IMatrix members forward to the Grid counts and indexer.
    /// </summary>
    int IMatrix.RowCount {
      get { return this.RowCount; }
    }

    int IMatrix.ColumnCount {
      get { return this.ColumnCount; }
    }

    double IMatrix.this[ int inI, int inJ ] {
      get { return this[ inI, inJ ]; }
    }
    #endregion
  }
}
