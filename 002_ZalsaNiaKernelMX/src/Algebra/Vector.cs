/*
 * Vector is a growable list of doubles with linear-algebra operations. Most operations check that
 * the counts agree, pin the backing Array with fixed, and hand raw pointers to
 * Session.VectorCalculator; the sparse products go to MKL sparse BLAS instead. Array can be longer
 * than Count, so every native call is given Count as the length. The Set, SetProduct(Matrix…) and
 * SetAddition/SetSubtraction methods resize this to the result length. Add, Subtract, AddProduct,
 * SubtractProduct and the sparse SetProduct overloads never resize, so this must already have the
 * right length.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	/// <summary>Double vector.</summary>
	public sealed class Vector : ZalsaNia.Kernel.SX.Collections.DoubleList
	{
		/// <summary>
		/// Uses AddProduct with beta 0, so the old contents do not take part in the result. This
		/// vector is not resized, so it must already hold inMat.RowCount entries or the dimension
		/// check throws.
		/// </summary>
		public void SetProduct(ZalsaNia.Kernel.MX.Algebra.SparseMatrix inMat, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			AddProduct(1.0, inMat, false, inVec, 0.0);
		}

		public void SetProduct(double inAlpha, ZalsaNia.Kernel.MX.Algebra.SparseMatrix inMat, bool inTransposeMatrix, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			AddProduct(inAlpha, inMat, inTransposeMatrix, inVec, 0.0);
		}

		/// <summary>Computes this = inAlpha*inMat*inVec + inBeta*this.</summary>
		public unsafe void AddProduct(double inAlpha, ZalsaNia.Kernel.MX.Algebra.SparseMatrix inMat, bool inTransposeMatrix, ZalsaNia.Kernel.MX.Algebra.Vector inVec, double inBeta)
		{
			// A transposed product takes an input of RowCount entries and gives ColumnCount
			// entries. For a 3x5 matrix, transposed needs inVec of 3 and this of 5; non-transposed
			// needs inVec of 5 and this of 3.
			if (inTransposeMatrix)
			{
				if ((this.Count != inMat.ColumnCount) || (inVec.Count != inMat.RowCount))
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}
			else
			{
				if ((this.Count != inMat.RowCount) || (inVec.Count != inMat.ColumnCount))
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}

			var operation = inTransposeMatrix ? ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

			ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_status_t status;
			// Pinning stops the garbage collector from moving either array while the native
			// routine writes through the raw pointers.
			fixed (double* ptrThis = this.Array, ptrB = inVec.Array)
			{
				status = ZalsaNia.Kernel.XK.MKL.SparseBLAS.d_mv(
					operation, inAlpha, inMat.MKLHandle, inMat.MKLDescriptor, new System.IntPtr(ptrB), inBeta, new System.IntPtr(ptrThis));
			}
			MKLHelper.CheckStatus(status);
		}

		/// <summary>Computes this = inAlpha*inMat*inVec + inBeta*this and outDotProduct = inVec*this.</summary>
		public unsafe void AddProduct(double inAlpha, ZalsaNia.Kernel.MX.Algebra.SparseMatrix inMat, bool inTransposeMatrix, ZalsaNia.Kernel.MX.Algebra.Vector inVec, double inBeta, out double outDotProduct)
		{
			if (inTransposeMatrix)
			{
				if ((this.Count != inMat.ColumnCount) || (inVec.Count != inMat.RowCount))
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}
			else
			{
				if ((this.Count != inMat.RowCount) || (inVec.Count != inMat.ColumnCount))
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}

			var operation = inTransposeMatrix ? ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_TRANSPOSE : ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE;

			ZalsaNia.Kernel.XK.MKL.SparseBLAS.sparse_status_t status;
			fixed (double* ptrThis = this.Array, ptrB = inVec.Array)
			{
				// One native call gives both the matrix-vector result in this and the dot product
				// of inVec with that result.
				status = ZalsaNia.Kernel.XK.MKL.SparseBLAS.d_dotmv(
					operation, inAlpha, inMat.MKLHandle, inMat.MKLDescriptor, new System.IntPtr(ptrB), inBeta, new System.IntPtr(ptrThis), out outDotProduct);
			}
			MKLHelper.CheckStatus(status);
		}

		/// <summary>
		/// The base argument acts as capacity, as the two-argument constructor shows. AddRange then
		/// fills in inCount zeros, so a new vector is the zero vector of that length.
		/// </summary>
		public Vector(int inCount)
			: base(inCount)
		{
			base.AddRange(0.0, inCount);
		}

		/// <summary>
		/// Giving an inCapacity at least inCount leaves room for later growth of Count without
		/// reallocating.
		/// </summary>
		public Vector(int inCount, int inCapacity)
			: base(inCapacity)
		{
			base.AddRange(0.0, inCount);
		}

		public Vector(ZalsaNia.Kernel.MX.Algebra.Vector inOriginal)
			: base(inOriginal)
		{
		}

		/// <summary>Computes the dot product.</summary>
		public static unsafe double operator *(ZalsaNia.Kernel.MX.Algebra.Vector inV1, ZalsaNia.Kernel.MX.Algebra.Vector inV2)
		{
			// Both vectors must have the same Count. BasisFinder.Find uses this operator to get
			// the projection coefficient of one vector onto a unit basis vector.
			if (inV1.Count != inV2.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrV1 = inV1.Array, ptrV2 = inV2.Array)
			{
				return Session.VectorCalculator.GetDotProduct(ptrV1, ptrV2, inV1.Count);
			}
		}

		/// <summary>
		/// Gives the sum of squares with no square root. BasisFinder compares it directly against
		/// squared thresholds.
		/// </summary>
		public unsafe double SqrNorm
		{
			get
			{
				fixed (double* ptrThis = this.Array)
				{
					return Session.VectorCalculator.GetSqrNorm(ptrThis, this.Count);
				}
			}
		}

		public unsafe double Norm
		{
			get
			{
				fixed (double* ptrThis = this.Array)
				{
					return Session.VectorCalculator.GetNorm(ptrThis, this.Count);
				}
			}
		}

		public unsafe double AbsoluteNorm
		{
			get
			{
				fixed (double* ptrThis = this.Array)
				{
					return Session.VectorCalculator.GetAbsoluteNorm(ptrThis, this.Count);
				}
			}
		}

		public unsafe void Add(ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if (inVec.Count != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.Add(ptrThis, ptrVec, this.Count);
			}
		}

		public unsafe void Add(double inScale, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if (inVec.Count != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.Add(ptrThis, inScale, ptrVec, this.Count);
			}
		}

		public unsafe void Subtract(ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if (inVec.Count != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.Subtract(ptrThis, ptrVec, this.Count);
			}
		}

		/// <summary>
		/// Implemented as Add with the scale negated. For example, this=(3,4), inVec=(1,0) and
		/// inScale=3 give (0,4), which is the Gram-Schmidt step BasisFinder uses to remove a
		/// component along a unit vector.
		/// </summary>
		public unsafe void Subtract(double inScale, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if (inVec.Count != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.Add(ptrThis, -inScale, ptrVec, this.Count);
			}
		}

		/// <summary>
		/// Scales in place. BasisFinder normalizes with it: (3,4) has SqrNorm 25, so it multiplies
		/// by 1/5 and gets (0.6,0.8).
		/// </summary>
		public unsafe void Multiply(double inVal)
		{
			fixed (double* ptrThis = this.Array)
			{
				Session.VectorCalculator.Scale(inVal, ptrThis, this.Count);
			}
		}

		public unsafe double GetProduct(ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if (inVec.Count != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				return Session.VectorCalculator.GetDotProduct(ptrThis, ptrVec, this.Count);
			}
		}

		public unsafe void Set(ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			// Count is set before pinning, because growing the list may replace Array and the
			// pointer must refer to the current one.
			Count = inVec.Count;
			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.Copy(ptrThis, ptrVec, Count);
			}
		}

		public unsafe void Set(double inScale, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			Count = inVec.Count;
			fixed (double* ptrThis = this.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.CopyScaled(ptrThis, inScale, ptrVec, Count);
			}
		}

		/// <summary>
		/// Accumulates into the current contents. The matrix stores rows with stride
		/// ColumnCapacity, so row i starts at i*ColumnCapacity even when fewer columns are in use.
		/// </summary>
		public unsafe void AddProduct(Matrix inMat, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if ((this.Count != inMat.RowCount) || (inVec.Count != inMat.ColumnCount))
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrM = inMat.Array, ptrV = inVec.Array)
			{
				Session.VectorCalculator.AddProduct(ptrThis, ptrM, ptrV, this.Count, inVec.Count, inMat.ColumnCapacity);
			}
		}

		public unsafe void SubtractProduct(Matrix inMat, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			if ((this.Count != inMat.RowCount) || (inVec.Count != inMat.ColumnCount))
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrM = inMat.Array, ptrV = inVec.Array)
			{
				Session.VectorCalculator.SubtractProduct(ptrThis, ptrM, ptrV, this.Count, inVec.Count, inMat.ColumnCapacity);
			}
		}

		/// <summary>Sets the instance with the product of the X row of the matrix 'inMat' by the vector 'inVec'.</summary>
		/// <remarks>Array 'inVec' must have length equal to the number of columns of the matrix 'inMat' if 'inTransposeMatrix' is false, else same to the number of rows.</remarks>
		public void SetProduct(Matrix inMat, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			SetProduct(inMat, false, inVec);
		}

		/// <summary>Sets the instance with the product of the X row of the matrix 'inMat' by the vector 'inVec'.</summary>
		public unsafe void SetProduct(Matrix inMat, bool inTransposeMatrix, ZalsaNia.Kernel.MX.Algebra.Vector inVec)
		{
			// With the transpose, inVec must match RowCount and the result gets ColumnCount
			// entries. For a 2x3 matrix, non-transposed needs 3 inputs and gives 2 outputs, and
			// transposed needs 2 inputs and gives 3.
			if (inTransposeMatrix)
			{
				if (inVec.Count != inMat.RowCount)
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}
			else
			{
				if (inVec.Count != inMat.ColumnCount)
				{
					throw new System.Exception("Incompatible dimensions.");
				}
			}

			// Set array size with matrix dimension.
			this.Count = inTransposeMatrix ? inMat.ColumnCount : inMat.RowCount;
			// The stride is passed separately because ColumnCapacity may exceed ColumnCount, and
			// the padding entries must be skipped.
			int columnCapacityMatrix = inMat.ColumnCapacity;

			fixed (double* ptrThis = this.Array, ptrMat = inMat.Array, ptrVec = inVec.Array)
			{
				Session.VectorCalculator.SetProduct(ptrThis, ptrMat, ptrVec, this.Count, inVec.Count, columnCapacityMatrix, inTransposeMatrix);
			}
		}

		public unsafe void SetAddition(ZalsaNia.Kernel.MX.Algebra.Vector inVec1, ZalsaNia.Kernel.MX.Algebra.Vector inVec2)
		{
			if (inVec1.Count != inVec2.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			// Set array size with the one of vectors.
			Count = inVec1.Count;

			fixed (double* ptrThis = this.Array, ptrV1 = inVec1.Array, ptrV2 = inVec2.Array)
			{
				double* pThis = ptrThis, p1 = ptrV1, p2 = ptrV2;
				// The pointers move forward together, counting down from Count. Each element is
				// read before the same index is written, so this may also be one of the inputs.
				for (int i = inVec1.Count; i > 0; i--)
				{
					*pThis++ = *p1++ + *p2++;
				}
			}
		}

		public unsafe void SetAddition(double inFactor1, ZalsaNia.Kernel.MX.Algebra.Vector inVec1, double inFactor2, ZalsaNia.Kernel.MX.Algebra.Vector inVec2)
		{
			if (inVec1.Count != inVec2.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			// Set array size with the one of vectors.
			Count = inVec1.Count;

			fixed (double* ptrThis = this.Array, ptrV1 = inVec1.Array, ptrV2 = inVec2.Array)
			{
				double* pThis = ptrThis, p1 = ptrV1, p2 = ptrV2;
				// Each result is a weighted sum. Factors 2 and -1 with (1,2) and (3,5) give (2-3,
				// 4-5) = (-1,-1).
				for (int i = inVec1.Count; i > 0; i--)
				{
					*pThis++ = inFactor1 * *p1++ + inFactor2 * *p2++;
				}
			}
		}

		public unsafe void SetSubtraction(ZalsaNia.Kernel.MX.Algebra.Vector inVec1, ZalsaNia.Kernel.MX.Algebra.Vector inVec2)
		{
			if (inVec1.Count != inVec2.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			// Set array size with the one of vectors.
			Count = inVec1.Count;

			fixed (double* ptrThis = this.Array, ptrV1 = inVec1.Array, ptrV2 = inVec2.Array)
			{
				double* pThis = ptrThis, p1 = ptrV1, p2 = ptrV2;
				for (int i = inVec1.Count; i > 0; i--)
				{
					*pThis++ = *p1++ - *p2++;
				}
			}
		}

		/// <summary>Copy this vector to a row of a matrix (matrix is given as input and it is an output being modified).</summary>
		/// <param name="inIxDes">Index of the row of the matrix in which to copy the vector.</param>
		/// <param name="ioDesMat">[in/out] Matrix containing the destination row.</param>
		public unsafe void CopyToRow(int inIxDes, Matrix ioDesMat)
		{
			// Only the column count is checked against Count.
			if (ioDesMat.ColumnCount != this.Count)
			{
				throw new System.Exception("Incompatible dimensions.");
			}

			fixed (double* ptrThis = this.Array, ptrDesMat = ioDesMat.Array)
			{
				// The destination row starts at inIxDes*ColumnCapacity. With capacity 8, row 2
				// begins at offset 16, and only Count entries are written, so any padding stays as
				// it was.
				double* pDest = ptrDesMat + inIxDes * ioDesMat.ColumnCapacity;
				Session.VectorCalculator.Copy(pDest, ptrThis, Count);
			}
		}

		/// <summary>Returns false if the components squared sum is different from zero.</summary>
		public bool IsNull()
		{
			// Tests the squared norm instead of each component. No threshold is applied here
			// beyond what SX.Double.Equals does.
			return SX.Double.Equals(SqrNorm, 0.0);
		}

		/// <summary>
		/// Returns the largest absolute component and puts its position in outI, with the search
		/// done in VectorCalculator over the first Count entries.
		/// </summary>
		public unsafe double FindMaxValueAbs(out int outI)
		{
			double result;
			fixed (double* ptrThis = this.Array)
			{
				result = Session.VectorCalculator.FindMaxValueAbs(ptrThis, this.Count, out outI);
			}
			return result;
		}

		public unsafe double FindMaxValueAbs()
		{
			double result;
			fixed (double* ptrThis = this.Array)
			{
				result = Session.VectorCalculator.FindMaxValueAbs(ptrThis, this.Count);
			}
			return result;
		}
	}
}
