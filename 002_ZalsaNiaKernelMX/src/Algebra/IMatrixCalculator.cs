/*
 * Declares unsafe matrix operations on raw double pointers. Each matrix is described by its column
 * count, its row count and a column capacity, so the matrix in use can sit inside a larger buffer.
 * Pointers into managed arrays have to stay fixed for the whole call. Operand order differs
 * between methods: Copy here takes the source first, while the vector calculator's Copy takes the
 * destination first.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	internal unsafe interface IMatrixCalculator
	{
		/// <summary>
		/// Operations on two matrices take one capacity per matrix, so the operands may live in
		/// buffers of different sizes.
		/// </summary>
		void Add(double* inMat1, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2);

		void AddScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2);

		void Subtract(double* inMat1, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2);

		void SubtractScale(double* inMat1, double inScale, double* inMat2, int inColumnCount, int inRowCount, int inColumnCapacity1, int inColumnCapacity2);

		void Scale(double* inMat, double inScale, int inColumnCount, int inRowCount, int inColumnCapacity);

		/// <summary>
		/// Product methods take a result matrix and two factors. Sizes are given only for the
		/// factors, but each of the three matrices has its own capacity.
		/// </summary>
		void AddProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2);

		void SetProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2);

		void AddScaleProduct(double* inMat, double inScale, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2);

		void SubtractProduct(double* inMat, double* inMat1, double* inMat2, int inColumnCount1, int inRowCount1, int inColumnCount2, int inColumnCapacity, int inColumnCapacity1, int inColumnCapacity2);

		/// <summary>
		/// The in-place transpose still takes two capacities, one for the original shape and one
		/// for the transposed shape.
		/// </summary>
		void TransposeInPlace(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, int inColumnCapacityTra);

		void TransposeOutOfPlace(double* inMat, double* inTraMat, int inColumnCount, int inRowCount, int inColumnCapacity, int inColumnCapacityTra);

		void Copy(double* inSrcMat, double* inDestMat, int inColumnCount, int inRowCount, int inSrcColumnCapacity, int inDestColumnCapacity);

		/// <summary>
		/// These searches report their position through out parameters, and the overloads without
		/// them return only the value.
		/// </summary>
		double FindMaxColumnSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outJ);

		double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity, out int outI, out int outJ);

		double FindMaxValueAbs(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity);

		double GetSqrNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity);

		double GetInfinityNorm(double* inMat, int inColumnCount, int inRowCount, int inColumnCapacity);
	}
}
