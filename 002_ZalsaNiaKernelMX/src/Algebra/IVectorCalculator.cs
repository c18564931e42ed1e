/*
 * Declares unsafe vector operations on raw double pointers, each with an explicit element count.
 * It also declares matrix-vector products that take the matrix's column capacity.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	internal unsafe interface IVectorCalculator
	{
		void AddProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity);

		void SubtractProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity);

		/// <summary>
		/// Only SetProduct has a transpose flag; AddProduct and SubtractProduct take none.
		/// </summary>
		void SetProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity, bool inTranspose);

		double GetSqrNorm(double* inVec, int inVecCount);

		double GetNorm(double* inVec, int inVecCount);

		double GetAbsoluteNorm(double* inVec, int inVecCount);

		double FindMaxValueAbs(double* inVec, int inVecCount, out int outI);

		double FindMaxValueAbs(double* inVec, int inVecCount);

		void Add(double* inVec1, double* inVec2, int inVecCount);

		void Add(double* inVec1, double inScale, double* inVec2, int inVecCount);

		void Subtract(double* inVec1, double* inVec2, int inVecCount);

		void Scale(double inVal, double* inVec, int inVecCount);

		double GetDotProduct(double* inVec1, double* inVec2, int inVecCount);

		void Copy(double* inDestVec, double* inSrcVec, int inVecCount);

		/// <summary>
		/// In this strided overload the source and the destination each have their own step, and
		/// inVecCount elements are moved.
		/// </summary>
		void Copy(double* inDestVec, int inDestStride, double* inSrcVec, int inSrcStride, int inVecCount);

		void CopyScaled(double* inDestVec, double inScale, double* inSrcVec, int inVecCount);

		void SetSum(double* inDestVec, double* inVec1, double* inVec2, int inVecCount);
	}
}
