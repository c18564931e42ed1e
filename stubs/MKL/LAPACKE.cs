// Stand-in for the Intel MKL LAPACKE binding: the LAPACK routines hand on to Debian's LAPACKE (liblapacke.so.3,
// 32-bit lapack_int); the MKL-only tridiagonal routines without pivoting (?dttrfb/?dttrsb) are managed.
using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.MKL
{
	/// <summary>
	/// LAPACK routines, C interface.
	/// </summary>
	public static class LAPACKE
	{
		/// <summary>
		/// The native library.
		/// </summary>
		private const string Library = "liblapacke.so.3";

		/// <summary>
		/// The matrix layouts, as LAPACKE constants.
		/// </summary>
		public static class MatrixStorage
		{
			public const int LAPACK_ROW_MAJOR = 101;
		}

		/// <summary>
		/// The matrix layouts, as CBLAS order.
		/// </summary>
		public enum CBLAS_ORDER
		{
			CblasRowMajor = 101
		}

		/// <summary>
		/// Tell wether the native library can be called.
		/// </summary>
		public static bool Initialize()
		{
			try
			{
				return dgetrf(MatrixStorage.LAPACK_ROW_MAJOR, 0, 0, IntPtr.Zero, 1, IntPtr.Zero) == 0;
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

		/// <summary>LU factorization with partial pivoting (1-based pivots).</summary>
		[DllImport(Library, EntryPoint = "LAPACKE_dgetrf")]
		public static extern int dgetrf(int inLayout, int inM, int inN, IntPtr ioA, int inLda, IntPtr outIpiv);

		/// <summary>Solves with the factors of dgetrf.</summary>
		public static int dgetrs(int inLayout, char inTrans, int inN, int inNrhs, IntPtr inA, int inLda, IntPtr inIpiv, IntPtr ioB, int inLdb)
		{
			return LAPACKE_dgetrs(inLayout, (byte)inTrans, inN, inNrhs, inA, inLda, inIpiv, ioB, inLdb);
		}

		/// <summary>The inverse from the factors of dgetrf.</summary>
		[DllImport(Library, EntryPoint = "LAPACKE_dgetri")]
		public static extern int dgetri(int inLayout, int inN, IntPtr ioA, int inLda, IntPtr inIpiv);

		/// <summary>LU factorization of a tridiagonal matrix with partial pivoting.</summary>
		[DllImport(Library, EntryPoint = "LAPACKE_dgttrf")]
		public static extern int dgttrf(int inN, IntPtr ioDl, IntPtr ioD, IntPtr ioDu, IntPtr outDu2, IntPtr outIpiv);

		/// <summary>Solves with the factors of dgttrf.</summary>
		public static int dgttrs(int inLayout, char inTrans, int inN, int inNrhs, IntPtr inDl, IntPtr inD, IntPtr inDu, IntPtr inDu2,
			IntPtr inIpiv, IntPtr ioB, int inLdb)
		{
			return LAPACKE_dgttrs(inLayout, (byte)inTrans, inN, inNrhs, inDl, inD, inDu, inDu2, inIpiv, ioB, inLdb);
		}

		/// <summary>
		/// LU factorization without pivoting of a diagonally dominant tridiagonal matrix: dl receives the multipliers,
		/// d the diagonal of U, du is kept. Returns i when the i-th (1-based) pivot is zero.
		/// </summary>
		public static unsafe int ddttrfb(int inN, IntPtr ioDl, IntPtr ioD, IntPtr inDu)
		{
			double* lDl = (double*)ioDl;
			double* lD = (double*)ioD;
			double* lDu = (double*)inDu;
			for (int i = 1; i < inN; i++)
			{
				if (lD[i - 1] == 0.0)
				{
					return i;
				}
				lDl[i - 1] /= lD[i - 1];
				lD[i] -= lDl[i - 1] * lDu[i - 1];
			}
			return (inN > 0 && lD[inN - 1] == 0.0) ? inN : 0;
		}

		/// <summary>
		/// Solves with the factors of ddttrfb; each right-hand side is a column of the column-major b (leading dimension ldb).
		/// </summary>
		public static unsafe int ddttrsb(char inTrans, int inN, int inNrhs, IntPtr inDl, IntPtr inD, IntPtr inDu, IntPtr ioB, int inLdb)
		{
			double* lDl = (double*)inDl;
			double* lD = (double*)inD;
			double* lDu = (double*)inDu;
			bool lTransposed = inTrans == 'T' || inTrans == 't' || inTrans == 'C' || inTrans == 'c';
			for (int j = 0; j < inNrhs; j++)
			{
				double* lB = (double*)ioB + (long)j * inLdb;
				if (!lTransposed)
				{
					// L y = b, then U x = y.
					for (int i = 1; i < inN; i++)
					{
						lB[i] -= lDl[i - 1] * lB[i - 1];
					}
					lB[inN - 1] /= lD[inN - 1];
					for (int i = inN - 2; i >= 0; i--)
					{
						lB[i] = (lB[i] - lDu[i] * lB[i + 1]) / lD[i];
					}
				}
				else
				{
					// U^T y = b, then L^T x = y.
					lB[0] /= lD[0];
					for (int i = 1; i < inN; i++)
					{
						lB[i] = (lB[i] - lDu[i - 1] * lB[i - 1]) / lD[i];
					}
					for (int i = inN - 2; i >= 0; i--)
					{
						lB[i] -= lDl[i] * lB[i + 1];
					}
				}
			}
			return 0;
		}

		#region Native

		[DllImport(Library)] private static extern int LAPACKE_dgetrs(int layout, byte trans, int n, int nrhs, IntPtr a, int lda, IntPtr ipiv, IntPtr b, int ldb);
		[DllImport(Library)] private static extern int LAPACKE_dgttrs(int layout, byte trans, int n, int nrhs, IntPtr dl, IntPtr d, IntPtr du, IntPtr du2, IntPtr ipiv, IntPtr b, int ldb);

		#endregion
	}
}
