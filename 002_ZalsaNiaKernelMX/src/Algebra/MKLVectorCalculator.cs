/*
 * Vector and matrix-vector arithmetic on raw double pointers, each method passing straight to one
 * or two BLAS routines from the MKL wrapper. Pointers are wrapped in IntPtr and, except in the
 * strided Copy, walked with stride 1. Matrix-vector methods use dgemv with a row-major layout.
 * Results are written in place into the first or destination vector; reductions return a value.
 */
using ZalsaNia.Kernel.XK.MKL;

using System;

namespace ZalsaNia.Kernel.MX.Algebra
{
internal class MKLVectorCalculator : IVectorCalculator
{
	public MKLVectorCalculator()
	{
		// nop.
	}

	/// <summary>
	/// Beta of 1.0 keeps vec1 and adds mat*vec2; mat has inVec1Count rows and inVec2Count columns,
	/// with rows spaced inMatColumnCapacity apart.
	/// </summary>
	public unsafe void AddProduct(double *inVec1, double *inMat, double *inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity)
	{
		// vec1 += mat*vec2
		BLAS.dgemv(101, 111, inVec1Count, inVec2Count, 1.0, new IntPtr(inMat), inMatColumnCapacity, new IntPtr(inVec2), 1, 1.0, new IntPtr(inVec1), 1);
	}

	/// <summary>
	/// Same call as AddProduct with alpha -1.0, so the product is subtracted from vec1.
	/// </summary>
	public unsafe void SubtractProduct(double *inVec1, double *inMat, double *inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity)
	{
		// vec1 -= mat*vec2
		BLAS.dgemv(101, 111, inVec1Count, inVec2Count, -1.0, new IntPtr(inMat), inMatColumnCapacity, new IntPtr(inVec2), 1, 1.0, new IntPtr(inVec1), 1);
	}

	public unsafe void SetProduct(double *inVec1, double *inMat, double *inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity, bool inTranspose)
	{
		// vec1 = mat*vec2
		var trans = inTranspose ? 112 : 111;
		// Beta 0.0 overwrites vec1. When transposed, the stored matrix is inVec2Count rows by
		// inVec1Count columns, so the counts swap: with 3 and 5 it is read as 5x3.
		BLAS.dgemv(101, trans, inTranspose ? inVec2Count : inVec1Count, inTranspose ? inVec1Count : inVec2Count, 1.0, new IntPtr(inMat), inMatColumnCapacity, new IntPtr(inVec2), 1, 0.0, new IntPtr(inVec1), 1);
	}

	public unsafe double GetSqrNorm(double *inVec, int inVecCount)
	{
		// Dot product of the vector with itself, giving the squared length without the square root
		// taken by GetNorm.
		return BLAS.ddot(inVecCount, new IntPtr(inVec), 1, new IntPtr(inVec), 1);
	}

	public unsafe double GetNorm(double *inVec, int inVecCount)
	{
		return BLAS.dnrm2(inVecCount, new IntPtr(inVec), 1);
	}

	public unsafe double GetAbsoluteNorm(double *inVec, int inVecCount)
	{
		return BLAS.dasum(inVecCount, new IntPtr(inVec), 1);
	}

	public unsafe double FindMaxValueAbs(double *inVec, int inVecCount, out int outI)
	{
		// The index from idamax is used directly to read inVec, so it is zero-based.
		outI = (int) BLAS.idamax(inVecCount, new IntPtr(inVec), 1);
		return Math.Abs(inVec[outI]);
	}

	public unsafe double FindMaxValueAbs(double *inVec, int inVecCount)
	{
		var i = (int) BLAS.idamax(inVecCount, new IntPtr(inVec), 1);
		return Math.Abs(inVec[i]);
	}

	public unsafe void Add(double *inVec1, double *inVec2, int inVecCount)
	{
		BLAS.daxpy(inVecCount, 1.0, new IntPtr(inVec2), 1, new IntPtr(inVec1), 1);
	}

	public unsafe void Add(double *inVec1, double inScale, double *inVec2, int inVecCount)
	{
		BLAS.daxpy(inVecCount, inScale, new IntPtr(inVec2), 1, new IntPtr(inVec1), 1);
	}

	public unsafe void Subtract(double *inVec1, double *inVec2, int inVecCount)
	{
		BLAS.daxpy(inVecCount, -1.0, new IntPtr(inVec2), 1, new IntPtr(inVec1), 1);
	}

	public unsafe void Scale(double inVal, double *inVec, int inVecCount)
	{
		BLAS.dscal(inVecCount, inVal, new IntPtr(inVec), 1);
	}

	public unsafe double GetDotProduct(double *inVec1, double *inVec2, int inVecCount)
	{
		return BLAS.ddot(inVecCount, new IntPtr(inVec1), 1, new IntPtr(inVec2), 1);
	}

	public unsafe void Copy(double *inDestVec, double *inSrcVec, int inVecCount)
	{
		BLAS.dcopy(inVecCount, new IntPtr(inSrcVec), 1, new IntPtr(inDestVec), 1);
	}

	public unsafe void Copy(double *inDestVec, int inDestStride, double *inSrcVec, int inSrcStride, int inVecCount)
	{
		// Independent strides let a row-major matrix column be read by passing the column capacity
		// as a stride.
		BLAS.dcopy(inVecCount, new IntPtr(inSrcVec), inSrcStride, new IntPtr(inDestVec), inDestStride);
	}

	public unsafe void CopyScaled(double *inDestVec, double inScale, double *inSrcVec, int inVecCount)
	{
		// Copies first and then scales the destination in place.
		BLAS.dcopy(inVecCount, new IntPtr(inSrcVec), 1, new IntPtr(inDestVec), 1);
		BLAS.dscal(inVecCount, inScale, new IntPtr(inDestVec), 1);
	}

	public unsafe void SetSum(double *inDestVec, double *inVec1, double *inVec2, int inVecCount)
	{
		// Destination takes vec1 first, and daxpy then accumulates vec2 onto it.
		BLAS.dcopy(inVecCount, new IntPtr(inVec1), 1, new IntPtr(inDestVec), 1);
		BLAS.daxpy(inVecCount, 1.0, new IntPtr(inVec2), 1, new IntPtr(inDestVec), 1);
	}
}
}
