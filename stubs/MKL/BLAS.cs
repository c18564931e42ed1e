// Stand-in for the Intel MKL dense BLAS binding: every routine hands on to Debian's OpenBLAS (libopenblas.so.0),
// whose cblas_* interface (with the domatcopy/dimatcopy extensions) matches the calls of ZalsaNia.Kernel.MX.
using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.MKL
{
	/// <summary>
	/// Dense BLAS routines (CBLAS conventions, 32-bit integers).
	/// </summary>
	public static class BLAS
	{
		/// <summary>
		/// The native library.
		/// </summary>
		private const string Library = "libopenblas.so.0";

		/// <summary>
		/// The matrix layouts.
		/// </summary>
		public enum CblasLayout
		{
			CblasRowMajor = 101,
			CblasColMajor = 102
		}

		/// <summary>
		/// The transpositions.
		/// </summary>
		public enum CblasTranspose
		{
			CblasNoTrans = 111,
			CblasTrans = 112
		}

		/// <summary>
		/// Tell wether the native library can be called.
		/// </summary>
		public static bool Initialize()
		{
			try
			{
				dnrm2(0, IntPtr.Zero, 1);
				return true;
			}
			catch (DllNotFoundException)
			{
				return false;
			}
			catch (EntryPointNotFoundException)
			{
				return false;
			}
		}

		/// <summary>y = a*x + y.</summary>
		[DllImport(Library, EntryPoint = "cblas_daxpy")]
		public static extern void daxpy(int inN, double inA, IntPtr inX, int inIncX, IntPtr ioY, int inIncY);

		/// <summary>x = a*x.</summary>
		[DllImport(Library, EntryPoint = "cblas_dscal")]
		public static extern void dscal(int inN, double inA, IntPtr ioX, int inIncX);

		/// <summary>y = x.</summary>
		[DllImport(Library, EntryPoint = "cblas_dcopy")]
		public static extern void dcopy(int inN, IntPtr inX, int inIncX, IntPtr outY, int inIncY);

		/// <summary>The dot product of x and y.</summary>
		[DllImport(Library, EntryPoint = "cblas_ddot")]
		public static extern double ddot(int inN, IntPtr inX, int inIncX, IntPtr inY, int inIncY);

		/// <summary>The euclidean norm of x.</summary>
		[DllImport(Library, EntryPoint = "cblas_dnrm2")]
		public static extern double dnrm2(int inN, IntPtr inX, int inIncX);

		/// <summary>The sum of the absolute values of x.</summary>
		[DllImport(Library, EntryPoint = "cblas_dasum")]
		public static extern double dasum(int inN, IntPtr inX, int inIncX);

		/// <summary>The 0-based index of the first element of x with the largest absolute value (a size_t).</summary>
		[DllImport(Library, EntryPoint = "cblas_idamax")]
		public static extern long idamax(int inN, IntPtr inX, int inIncX);

		/// <summary>C = alpha*op(A)*op(B) + beta*C.</summary>
		[DllImport(Library, EntryPoint = "cblas_dgemm")]
		public static extern void dgemm(CblasLayout inLayout, CblasTranspose inTransA, CblasTranspose inTransB, int inM, int inN, int inK,
			double inAlpha, IntPtr inA, int inLda, IntPtr inB, int inLdb, double inBeta, IntPtr ioC, int inLdc);

		/// <summary>y = alpha*op(A)*x + beta*y.</summary>
		[DllImport(Library, EntryPoint = "cblas_dgemv")]
		public static extern void dgemv(int inLayout, int inTrans, int inM, int inN, double inAlpha, IntPtr inA, int inLda,
			IntPtr inX, int inIncX, double inBeta, IntPtr ioY, int inIncY);

		/// <summary>Solves op(A)*X = alpha*B (or X*op(A)) with A triangular; X overwrites B.</summary>
		[DllImport(Library, EntryPoint = "cblas_dtrsm")]
		public static extern void dtrsm(int inLayout, int inSide, int inUplo, int inTransA, int inDiag, int inM, int inN, double inAlpha,
			IntPtr inA, int inLda, IntPtr ioB, int inLdb);

		/// <summary>B = alpha*op(A), out of place; inOrdering 'R' or 'C', inTrans 'N' or 'T'.</summary>
		public static void domatcopy(char inOrdering, char inTrans, int inRows, int inCols, double inAlpha, IntPtr inA, int inLda, IntPtr outB, int inLdb)
		{
			cblas_domatcopy(GetLayout(inOrdering), GetTranspose(inTrans), inRows, inCols, inAlpha, inA, inLda, outB, inLdb);
		}

		/// <summary>AB = alpha*op(AB), in place; inOrdering 'R' or 'C', inTrans 'N' or 'T'.</summary>
		public static void dimatcopy(char inOrdering, char inTrans, int inRows, int inCols, double inAlpha, IntPtr ioAB, int inLda, int inLdb)
		{
			cblas_dimatcopy(GetLayout(inOrdering), GetTranspose(inTrans), inRows, inCols, inAlpha, ioAB, inLda, inLdb);
		}

		/// <summary>The CBLAS layout of an MKL ordering letter.</summary>
		private static int GetLayout(char inOrdering)
		{
			return (inOrdering == 'C' || inOrdering == 'c') ? (int)CblasLayout.CblasColMajor : (int)CblasLayout.CblasRowMajor;
		}

		/// <summary>The CBLAS transposition of an MKL transposition letter.</summary>
		private static int GetTranspose(char inTrans)
		{
			return (inTrans == 'T' || inTrans == 't' || inTrans == 'C' || inTrans == 'c') ? (int)CblasTranspose.CblasTrans : (int)CblasTranspose.CblasNoTrans;
		}

		#region Native

		[DllImport(Library)] private static extern void cblas_domatcopy(int order, int trans, int rows, int cols, double alpha, IntPtr a, int lda, IntPtr b, int ldb);
		[DllImport(Library)] private static extern void cblas_dimatcopy(int order, int trans, int rows, int cols, double alpha, IntPtr a, int lda, int ldb);

		#endregion
	}
}
