// Stand-in for the Intel MKL sparse BLAS (Inspector-Executor API) binding: managed code doing the same work on
// CSR matrices. A handle made by d_create_csr reads the caller's arrays in place (as MKL does); a handle made by
// an operation (add, products, copy) owns unmanaged storage, whose exported pointers stay valid until destroy.
// The sparse QR is a dense Householder factorization kept with the handle.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.MKL
{
	/// <summary>
	/// Sparse BLAS routines on CSR matrices (0-based indexes, row-major dense operands).
	/// </summary>
	public static unsafe class SparseBLAS
	{
		#region Types

		public enum sparse_status_t
		{
			SPARSE_STATUS_SUCCESS = 0,
			SPARSE_STATUS_NOT_INITIALIZED = 1,
			SPARSE_STATUS_ALLOC_FAILED = 2,
			SPARSE_STATUS_INVALID_VALUE = 3,
			SPARSE_STATUS_EXECUTION_FAILED = 4,
			SPARSE_STATUS_INTERNAL_ERROR = 5,
			SPARSE_STATUS_NOT_SUPPORTED = 6,
			SPARSE_STATUS_NOT_SPD = 7
		}

		public enum sparse_operation_t
		{
			SPARSE_OPERATION_NON_TRANSPOSE = 10,
			SPARSE_OPERATION_TRANSPOSE = 11
		}

		public enum sparse_matrix_type_t
		{
			SPARSE_MATRIX_TYPE_GENERAL = 20,
			SPARSE_MATRIX_TYPE_SYMMETRIC = 21,
			SPARSE_MATRIX_TYPE_TRIANGULAR = 23,
			SPARSE_MATRIX_TYPE_DIAGONAL = 24
		}

		public enum sparse_fill_mode_t
		{
			SPARSE_FILL_MODE_LOWER = 40,
			SPARSE_FILL_MODE_UPPER = 41,
			SPARSE_FILL_MODE_FULL = 42
		}

		public enum sparse_diag_type_t
		{
			SPARSE_DIAG_NON_UNIT = 50,
			SPARSE_DIAG_UNIT = 51
		}

		public enum sparse_layout_t
		{
			SPARSE_LAYOUT_ROW_MAJOR = 101
		}

		public enum sparse_index_base_t
		{
			SPARSE_INDEX_BASE_ZERO = 0
		}

		public enum sparse_request_t
		{
			SPARSE_STAGE_FULL_MULT = 90
		}

		/// <summary>
		/// How the stored entries are read: all, one triangle mirrored (symmetric), one triangle, or the diagonal.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct matrix_descr
		{
			public sparse_matrix_type_t type;
			public sparse_fill_mode_t mode;
			public sparse_diag_type_t diag;
		}

		/// <summary>
		/// A CSR matrix behind a handle.
		/// </summary>
		private sealed class Csr
		{
			public int Rows;
			public int Columns;
			public int* RowStarts;
			public int* RowEnds;
			public int* ColumnIndexes;
			public double* Values;
			/// <summary>The unmanaged block owned by the handle, or zero when the caller's arrays are read.</summary>
			public IntPtr Storage;
			/// <summary>How the QR factorization reads the matrix (set by qr_reorder).</summary>
			public matrix_descr QRDescriptor;
			/// <summary>The Householder vectors (below the diagonal) and R (above), row-major Rows x Columns.</summary>
			public double[] QR;
			/// <summary>The diagonal of R.</summary>
			public double[] RDiagonal;
			/// <summary>The scale 2/(v.v) of each Householder vector.</summary>
			public double[] Tau;
		}

		/// <summary>
		/// The general descriptor.
		/// </summary>
		private static readonly matrix_descr General = new matrix_descr
		{
			type = sparse_matrix_type_t.SPARSE_MATRIX_TYPE_GENERAL,
			mode = sparse_fill_mode_t.SPARSE_FILL_MODE_FULL,
			diag = sparse_diag_type_t.SPARSE_DIAG_NON_UNIT
		};

		#endregion

		#region Handles

		/// <summary>
		/// The sparse BLAS is managed: always available.
		/// </summary>
		public static bool Initialize()
		{
			return true;
		}

		/// <summary>
		/// Creates a handle reading the caller's CSR arrays in place.
		/// </summary>
		public static sparse_status_t d_create_csr(out IntPtr outA, sparse_index_base_t inIndexing, int inRows, int inCols,
			IntPtr inRowsStart, IntPtr inRowsEnd, IntPtr inColIndx, IntPtr inValues)
		{
			outA = IntPtr.Zero;
			if (inRows < 0 || inCols < 0 || inRowsStart == IntPtr.Zero || inRowsEnd == IntPtr.Zero)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			Csr lCsr = new Csr
			{
				Rows = inRows,
				Columns = inCols,
				RowStarts = (int*)inRowsStart,
				RowEnds = (int*)inRowsEnd,
				ColumnIndexes = (int*)inColIndx,
				Values = (double*)inValues
			};
			outA = GCHandle.ToIntPtr(GCHandle.Alloc(lCsr));
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Sorts the column indexes (with their values) inside each row.
		/// </summary>
		public static sparse_status_t order(IntPtr inA)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			for (int i = 0; i < lA.Rows; i++)
			{
				int lStart = lA.RowStarts[i];
				int lCount = lA.RowEnds[i] - lStart;
				int[] lColumns = new int[lCount];
				double[] lValues = new double[lCount];
				Marshal.Copy(new IntPtr(lA.ColumnIndexes + lStart), lColumns, 0, lCount);
				Marshal.Copy(new IntPtr(lA.Values + lStart), lValues, 0, lCount);
				Array.Sort(lColumns, lValues);
				Marshal.Copy(lColumns, 0, new IntPtr(lA.ColumnIndexes + lStart), lCount);
				Marshal.Copy(lValues, 0, new IntPtr(lA.Values + lStart), lCount);
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Copies the stored entries into a new handle owning its storage.
		/// </summary>
		public static sparse_status_t copy(IntPtr inA, matrix_descr inDescr, out IntPtr outB)
		{
			outB = IntPtr.Zero;
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			outB = Create(GetRows(lA, General, sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, null), lA.Columns, false);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Frees a handle (and the storage it owns).
		/// </summary>
		public static sparse_status_t destroy(IntPtr inA)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			if (lA.Storage != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(lA.Storage);
			}
			GCHandle.FromIntPtr(inA).Free();
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Gives the CSR arrays of a handle.
		/// </summary>
		public static sparse_status_t d_export_csr(IntPtr inA, out sparse_index_base_t outIndexing, out int outRows, out int outCols,
			out IntPtr outRowsStart, out IntPtr outRowsEnd, out IntPtr outColIndx, out IntPtr outValues)
		{
			Csr lA = Get(inA);
			outIndexing = sparse_index_base_t.SPARSE_INDEX_BASE_ZERO;
			outRows = lA == null ? 0 : lA.Rows;
			outCols = lA == null ? 0 : lA.Columns;
			outRowsStart = lA == null ? IntPtr.Zero : new IntPtr(lA.RowStarts);
			outRowsEnd = lA == null ? IntPtr.Zero : new IntPtr(lA.RowEnds);
			outColIndx = lA == null ? IntPtr.Zero : new IntPtr(lA.ColumnIndexes);
			outValues = lA == null ? IntPtr.Zero : new IntPtr(lA.Values);
			return lA == null ? sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED : sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Hints only tune MKL's own storage: nothing to do here.
		/// </summary>
		public static sparse_status_t set_mv_hint(IntPtr inA, sparse_operation_t inOperation, matrix_descr inDescr, int inExpectedCalls)
		{
			return Get(inA) == null ? sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED : sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// See set_mv_hint.
		/// </summary>
		public static sparse_status_t set_dotmv_hint(IntPtr inA, sparse_operation_t inOperation, matrix_descr inDescr, int inExpectedCalls)
		{
			return set_mv_hint(inA, inOperation, inDescr, inExpectedCalls);
		}

		/// <summary>
		/// See set_mv_hint.
		/// </summary>
		public static sparse_status_t set_sv_hint(IntPtr inA, sparse_operation_t inOperation, matrix_descr inDescr, int inExpectedCalls)
		{
			return set_mv_hint(inA, inOperation, inDescr, inExpectedCalls);
		}

		/// <summary>
		/// See set_mv_hint.
		/// </summary>
		public static sparse_status_t optimize(IntPtr inA)
		{
			return Get(inA) == null ? sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED : sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		#endregion

		#region Sparse results

		/// <summary>
		/// C = alpha*op(A) + B.
		/// </summary>
		public static sparse_status_t d_add(sparse_operation_t inOperation, IntPtr inA, double inAlpha, IntPtr inB, out IntPtr outC)
		{
			outC = IntPtr.Zero;
			Csr lA = Get(inA);
			Csr lB = Get(inB);
			if (lA == null || lB == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRowsA = GetRows(lA, General, inOperation, null);
			if (lRowsA.Length != lB.Rows || GetColumns(lA, inOperation) != lB.Columns)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			Dictionary<int, double>[] lRows = GetRows(lB, General, sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, null);
			for (int i = 0; i < lRows.Length; i++)
			{
				foreach (KeyValuePair<int, double> lEntry in lRowsA[i])
				{
					AddEntry(lRows, i, lEntry.Key, inAlpha * lEntry.Value);
				}
			}
			outC = Create(lRows, lB.Columns, false);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = op(A)*op(B).
		/// </summary>
		public static sparse_status_t sp2m(sparse_operation_t inOperationA, matrix_descr inDescrA, IntPtr inA, sparse_operation_t inOperationB,
			matrix_descr inDescrB, IntPtr inB, sparse_request_t inRequest, out IntPtr outC)
		{
			outC = IntPtr.Zero;
			Csr lA = Get(inA);
			Csr lB = Get(inB);
			if (lA == null || lB == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRowsB = GetRows(lB, inDescrB, inOperationB, null);
			if (GetColumns(lA, inOperationA) != lRowsB.Length)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			outC = Create(Multiply(GetRows(lA, inDescrA, inOperationA, null), lRowsB), GetColumns(lB, inOperationB), false);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = A*A^T (non-transpose) or A^T*A (transpose); only the upper triangle is stored.
		/// </summary>
		public static sparse_status_t syrk(sparse_operation_t inOperation, IntPtr inA, out IntPtr outC)
		{
			outC = IntPtr.Zero;
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, General, inOperation, null);
			outC = Create(Multiply(lRows, GetRows(lA, General, Flip(inOperation), null)), lRows.Length, true);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = A*B*A^T (non-transpose) or A^T*B*A (transpose), B symmetric; only the upper triangle is stored.
		/// </summary>
		public static sparse_status_t sypr(sparse_operation_t inOperation, IntPtr inA, IntPtr inB, matrix_descr inDescrB, out IntPtr outC,
			sparse_request_t inRequest)
		{
			outC = IntPtr.Zero;
			Csr lA = Get(inA);
			Csr lB = Get(inB);
			if (lA == null || lB == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, General, inOperation, null);
			Dictionary<int, double>[] lRowsB = GetRows(lB, inDescrB, sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, null);
			if (GetColumns(lA, inOperation) != lRowsB.Length || lB.Rows != lB.Columns)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			outC = Create(Multiply(Multiply(lRows, lRowsB), GetRows(lA, General, Flip(inOperation), null)), lRows.Length, true);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		#endregion

		#region Dense results

		/// <summary>
		/// y = alpha*op(A)*x + beta*y.
		/// </summary>
		public static sparse_status_t d_mv(sparse_operation_t inOperation, double inAlpha, IntPtr inA, matrix_descr inDescr, IntPtr inX,
			double inBeta, IntPtr ioY)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, inDescr, inOperation, null);
			double* lX = (double*)inX;
			double* lY = (double*)ioY;
			for (int i = 0; i < lRows.Length; i++)
			{
				Accumulate(lY + i, inAlpha * Dot(lRows[i], lX, 1), inBeta);
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// y = alpha*op(A)*x + beta*y and d = x.y.
		/// </summary>
		public static sparse_status_t d_dotmv(sparse_operation_t inOperation, double inAlpha, IntPtr inA, matrix_descr inDescr, IntPtr inX,
			double inBeta, IntPtr ioY, out double outD)
		{
			outD = 0.0;
			sparse_status_t lStatus = d_mv(inOperation, inAlpha, inA, inDescr, inX, inBeta, ioY);
			if (lStatus != sparse_status_t.SPARSE_STATUS_SUCCESS)
			{
				return lStatus;
			}
			Csr lA = Get(inA);
			int lCount = Math.Min(lA.Rows, lA.Columns);
			for (int i = 0; i < lCount; i++)
			{
				outD += ((double*)inX)[i] * ((double*)ioY)[i];
			}
			return lStatus;
		}

		/// <summary>
		/// C = alpha*op(A)*B + beta*C, B and C dense with inColumns columns.
		/// </summary>
		public static sparse_status_t d_mm(sparse_operation_t inOperation, double inAlpha, IntPtr inA, matrix_descr inDescr, sparse_layout_t inLayout,
			IntPtr inB, int inColumns, int inLdb, double inBeta, IntPtr ioC, int inLdc)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, inDescr, inOperation, null);
			double* lB = (double*)inB;
			double* lC = (double*)ioC;
			for (int i = 0; i < lRows.Length; i++)
			{
				for (int j = 0; j < inColumns; j++)
				{
					Accumulate(lC + (long)i * inLdc + j, inAlpha * Dot(lRows[i], lB + j, inLdb), inBeta);
				}
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = alpha*op(A)*op(B) + beta*C, C dense.
		/// </summary>
		public static sparse_status_t d_sp2md(sparse_operation_t inOperationA, matrix_descr inDescrA, IntPtr inA, sparse_operation_t inOperationB,
			matrix_descr inDescrB, IntPtr inB, double inAlpha, double inBeta, IntPtr ioC, sparse_layout_t inLayout, int inLdc)
		{
			Csr lA = Get(inA);
			Csr lB = Get(inB);
			if (lA == null || lB == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRowsB = GetRows(lB, inDescrB, inOperationB, null);
			if (GetColumns(lA, inOperationA) != lRowsB.Length)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			StoreDense(Multiply(GetRows(lA, inDescrA, inOperationA, null), lRowsB), GetColumns(lB, inOperationB), false, inAlpha, inBeta, (double*)ioC, inLdc);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = alpha*A*A^T + beta*C (non-transpose) or alpha*A^T*A + beta*C (transpose), upper triangle of the dense C.
		/// </summary>
		public static sparse_status_t d_syrkd(sparse_operation_t inOperation, IntPtr inA, double inAlpha, double inBeta, IntPtr ioC,
			sparse_layout_t inLayout, int inLdc)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, General, inOperation, null);
			StoreDense(Multiply(lRows, GetRows(lA, General, Flip(inOperation), null)), lRows.Length, true, inAlpha, inBeta, (double*)ioC, inLdc);
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// C = alpha*A*B*A^T + beta*C (non-transpose) or alpha*A^T*B*A + beta*C (transpose), B and C dense.
		/// </summary>
		public static sparse_status_t d_syprd(sparse_operation_t inOperation, IntPtr inA, IntPtr inB, sparse_layout_t inLayoutB, int inLdb,
			double inAlpha, double inBeta, IntPtr ioC, sparse_layout_t inLayoutC, int inLdc)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, General, inOperation, null);
			int lOrder = GetColumns(lA, inOperation);
			double* lB = (double*)inB;
			double[] lT = new double[lOrder];
			fixed (double* lTRow = lT)
			{
				for (int i = 0; i < lRows.Length; i++)
				{
					// Row i of op(A)*B, then its products with the rows of op(A).
					for (int c = 0; c < lOrder; c++)
					{
						lT[c] = Dot(lRows[i], lB + c, inLdb);
					}
					for (int l = 0; l < lRows.Length; l++)
					{
						Accumulate((double*)ioC + (long)i * inLdc + l, inAlpha * Dot(lRows[l], lTRow, 1), inBeta);
					}
				}
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		#endregion

		#region Solvers

		/// <summary>
		/// Solves op(A)*y = alpha*x, A triangular or diagonal.
		/// </summary>
		public static sparse_status_t d_trsv(sparse_operation_t inOperation, double inAlpha, IntPtr inA, matrix_descr inDescr, IntPtr inX, IntPtr outY)
		{
			return d_trsm(inOperation, inAlpha, inA, inDescr, sparse_layout_t.SPARSE_LAYOUT_ROW_MAJOR, inX, 1, 1, outY, 1);
		}

		/// <summary>
		/// Solves op(A)*Y = alpha*X, A triangular or diagonal, X and Y dense with inColumns columns.
		/// </summary>
		public static sparse_status_t d_trsm(sparse_operation_t inOperation, double inAlpha, IntPtr inA, matrix_descr inDescr, sparse_layout_t inLayout,
			IntPtr inX, int inColumns, int inLdx, IntPtr outY, int inLdy)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			if (lA.Rows != lA.Columns || (inDescr.type != sparse_matrix_type_t.SPARSE_MATRIX_TYPE_TRIANGULAR && inDescr.type != sparse_matrix_type_t.SPARSE_MATRIX_TYPE_DIAGONAL))
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, inDescr, inOperation, null);
			bool lLower = (inDescr.mode == sparse_fill_mode_t.SPARSE_FILL_MODE_LOWER) != (inOperation == sparse_operation_t.SPARSE_OPERATION_TRANSPOSE);
			int n = lRows.Length;
			double* lX = (double*)inX;
			double* lY = (double*)outY;
			for (int j = 0; j < inColumns; j++)
			{
				for (int k = 0; k < n; k++)
				{
					int i = lLower ? k : n - 1 - k;
					if (!SolveRow(lRows[i], i, inAlpha * lX[(long)i * inLdx + j], lY + j, inLdy))
					{
						return sparse_status_t.SPARSE_STATUS_EXECUTION_FAILED;
					}
				}
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// One symmetric Gauss-Seidel step: x0 = alpha*x, (L+D)*x1 = b - U*x0, (U+D)*x = b - L*x1.
		/// </summary>
		public static sparse_status_t d_symgs(sparse_operation_t inOperation, IntPtr inA, matrix_descr inDescr, double inAlpha, IntPtr inB, IntPtr ioX)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			if (lA.Rows != lA.Columns)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			Dictionary<int, double>[] lRows = GetRows(lA, inDescr, inOperation, null);
			int n = lRows.Length;
			double* lB = (double*)inB;
			double* lX = (double*)ioX;
			for (int i = 0; i < n; i++)
			{
				lX[i] *= inAlpha;
			}
			// A forward then a backward sweep, each using the newest values.
			for (int k = 0; k < 2 * n; k++)
			{
				int i = k < n ? k : 2 * n - 1 - k;
				if (!SolveRow(lRows[i], i, lB[i], lX, 1))
				{
					return sparse_status_t.SPARSE_STATUS_EXECUTION_FAILED;
				}
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// d_symgs, then y = A*x.
		/// </summary>
		public static sparse_status_t d_symgs_mv(sparse_operation_t inOperation, IntPtr inA, matrix_descr inDescr, double inAlpha, IntPtr inB,
			IntPtr ioX, IntPtr outY)
		{
			sparse_status_t lStatus = d_symgs(inOperation, inA, inDescr, inAlpha, inB, ioX);
			return lStatus != sparse_status_t.SPARSE_STATUS_SUCCESS ? lStatus : d_mv(inOperation, 1.0, inA, inDescr, ioX, 0.0, outY);
		}

		/// <summary>
		/// Keeps the descriptor the QR factorization reads the matrix with (no reordering is needed by a dense factorization).
		/// </summary>
		public static sparse_status_t qr_reorder(IntPtr inA, matrix_descr inDescr)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			lA.QRDescriptor = inDescr;
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// Householder QR factorization of A (rows &gt;= columns), with the stored values or inAltValues.
		/// </summary>
		public static sparse_status_t d_qr_factorize(IntPtr inA, IntPtr inAltValues)
		{
			Csr lA = Get(inA);
			if (lA == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			int m = lA.Rows;
			int n = lA.Columns;
			if (m < n)
			{
				return sparse_status_t.SPARSE_STATUS_INVALID_VALUE;
			}
			if (lA.QRDescriptor.type == 0)
			{
				lA.QRDescriptor = General;
			}
			double[] lQR = new double[m * n];
			Dictionary<int, double>[] lRows = GetRows(lA, lA.QRDescriptor, sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE, (double*)inAltValues);
			for (int i = 0; i < m; i++)
			{
				foreach (KeyValuePair<int, double> lEntry in lRows[i])
				{
					lQR[i * n + lEntry.Key] = lEntry.Value;
				}
			}
			double[] lRDiagonal = new double[n];
			double[] lTau = new double[n];
			for (int k = 0; k < n; k++)
			{
				double lNorm = 0.0;
				for (int i = k; i < m; i++)
				{
					lNorm += lQR[i * n + k] * lQR[i * n + k];
				}
				lNorm = Math.Sqrt(lNorm);
				if (lNorm == 0.0)
				{
					continue;
				}
				// v = a - alpha*e1 with alpha of the sign opposite to a[k], kept in place of column k.
				double lAlpha = lQR[k * n + k] > 0.0 ? -lNorm : lNorm;
				lQR[k * n + k] -= lAlpha;
				lRDiagonal[k] = lAlpha;
				double lVV = 0.0;
				for (int i = k; i < m; i++)
				{
					lVV += lQR[i * n + k] * lQR[i * n + k];
				}
				lTau[k] = 2.0 / lVV;
				for (int j = k + 1; j < n; j++)
				{
					double lDot = 0.0;
					for (int i = k; i < m; i++)
					{
						lDot += lQR[i * n + k] * lQR[i * n + j];
					}
					lDot *= lTau[k];
					for (int i = k; i < m; i++)
					{
						lQR[i * n + j] -= lDot * lQR[i * n + k];
					}
				}
			}
			lA.QR = lQR;
			lA.RDiagonal = lRDiagonal;
			lA.Tau = lTau;
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		/// <summary>
		/// The least-squares solution x of A*x = b for each of the inColumns columns, from the QR factorization.
		/// </summary>
		public static sparse_status_t d_qr_solve(sparse_operation_t inOperation, IntPtr inA, IntPtr inAltValues, sparse_layout_t inLayout, int inColumns,
			IntPtr outX, int inLdx, IntPtr inB, int inLdb)
		{
			return QRApply(inA, true, true, inColumns, (double*)outX, inLdx, (double*)inB, inLdb);
		}

		/// <summary>
		/// x = Q^T*b for each of the inColumns columns.
		/// </summary>
		public static sparse_status_t d_qr_qmult(sparse_operation_t inOperation, IntPtr inA, sparse_layout_t inLayout, int inColumns,
			IntPtr outX, int inLdx, IntPtr inB, int inLdb)
		{
			return QRApply(inA, true, false, inColumns, (double*)outX, inLdx, (double*)inB, inLdb);
		}

		/// <summary>
		/// x = R^-1*b for each of the inColumns columns.
		/// </summary>
		public static sparse_status_t d_qr_rsolve(sparse_operation_t inOperation, IntPtr inA, sparse_layout_t inLayout, int inColumns,
			IntPtr outX, int inLdx, IntPtr inB, int inLdb)
		{
			return QRApply(inA, false, true, inColumns, (double*)outX, inLdx, (double*)inB, inLdb);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The matrix behind a handle, or null.
		/// </summary>
		private static Csr Get(IntPtr inHandle)
		{
			return inHandle == IntPtr.Zero ? null : (Csr)GCHandle.FromIntPtr(inHandle).Target;
		}

		/// <summary>
		/// The other operation.
		/// </summary>
		private static sparse_operation_t Flip(sparse_operation_t inOperation)
		{
			return inOperation == sparse_operation_t.SPARSE_OPERATION_TRANSPOSE ? sparse_operation_t.SPARSE_OPERATION_NON_TRANSPOSE : sparse_operation_t.SPARSE_OPERATION_TRANSPOSE;
		}

		/// <summary>
		/// The column count of op(A).
		/// </summary>
		private static int GetColumns(Csr inA, sparse_operation_t inOperation)
		{
			return inOperation == sparse_operation_t.SPARSE_OPERATION_TRANSPOSE ? inA.Rows : inA.Columns;
		}

		/// <summary>
		/// The rows of op(A) as A is read through the descriptor: a symmetric matrix mirrors its upper (or lower) triangle,
		/// a triangular one keeps its triangle, a diagonal one its diagonal; a unit diagonal reads as ones.
		/// </summary>
		private static Dictionary<int, double>[] GetRows(Csr inA, matrix_descr inDescr, sparse_operation_t inOperation, double* inValues)
		{
			bool lTransposed = inOperation == sparse_operation_t.SPARSE_OPERATION_TRANSPOSE;
			bool lLower = inDescr.mode == sparse_fill_mode_t.SPARSE_FILL_MODE_LOWER;
			bool lGeneral = inDescr.type != sparse_matrix_type_t.SPARSE_MATRIX_TYPE_SYMMETRIC && inDescr.type != sparse_matrix_type_t.SPARSE_MATRIX_TYPE_TRIANGULAR
				&& inDescr.type != sparse_matrix_type_t.SPARSE_MATRIX_TYPE_DIAGONAL;
			bool lUnit = !lGeneral && inDescr.diag == sparse_diag_type_t.SPARSE_DIAG_UNIT;
			double* lValues = inValues != null ? inValues : inA.Values;
			Dictionary<int, double>[] lRows = new Dictionary<int, double>[lTransposed ? inA.Columns : inA.Rows];
			for (int i = 0; i < lRows.Length; i++)
			{
				lRows[i] = new Dictionary<int, double>();
			}
			for (int i = 0; i < inA.Rows; i++)
			{
				for (int k = inA.RowStarts[i]; k < inA.RowEnds[i]; k++)
				{
					int j = inA.ColumnIndexes[k];
					if (!lGeneral && ((lLower ? j > i : j < i) || (i == j && lUnit)
						|| (inDescr.type == sparse_matrix_type_t.SPARSE_MATRIX_TYPE_DIAGONAL && i != j)))
					{
						continue;
					}
					AddEntry(lRows, lTransposed ? j : i, lTransposed ? i : j, lValues[k]);
					if (inDescr.type == sparse_matrix_type_t.SPARSE_MATRIX_TYPE_SYMMETRIC && i != j)
					{
						AddEntry(lRows, lTransposed ? i : j, lTransposed ? j : i, lValues[k]);
					}
				}
			}
			for (int i = 0; lUnit && i < Math.Min(inA.Rows, inA.Columns); i++)
			{
				lRows[i][i] = 1.0;
			}
			return lRows;
		}

		/// <summary>
		/// Adds a value to an entry.
		/// </summary>
		private static void AddEntry(Dictionary<int, double>[] ioRows, int inRow, int inColumn, double inValue)
		{
			ioRows[inRow].TryGetValue(inColumn, out double lValue);
			ioRows[inRow][inColumn] = lValue + inValue;
		}

		/// <summary>
		/// The product of two matrices given by rows.
		/// </summary>
		private static Dictionary<int, double>[] Multiply(Dictionary<int, double>[] inA, Dictionary<int, double>[] inB)
		{
			Dictionary<int, double>[] lRows = new Dictionary<int, double>[inA.Length];
			for (int i = 0; i < inA.Length; i++)
			{
				lRows[i] = new Dictionary<int, double>();
				foreach (KeyValuePair<int, double> lEntryA in inA[i])
				{
					foreach (KeyValuePair<int, double> lEntryB in inB[lEntryA.Key])
					{
						AddEntry(lRows, i, lEntryB.Key, lEntryA.Value * lEntryB.Value);
					}
				}
			}
			return lRows;
		}

		/// <summary>
		/// The sum of the row's entries times x[column*inStride].
		/// </summary>
		private static double Dot(Dictionary<int, double> inRow, double* inX, int inStride)
		{
			double lSum = 0.0;
			foreach (KeyValuePair<int, double> lEntry in inRow)
			{
				lSum += lEntry.Value * inX[(long)lEntry.Key * inStride];
			}
			return lSum;
		}

		/// <summary>
		/// y[i] = (inSum - the row's entries off the diagonal times y) / the row's diagonal, y read at [column*inStride];
		/// false (y[i] left) when the diagonal is zero.
		/// </summary>
		private static bool SolveRow(Dictionary<int, double> inRow, int inI, double inSum, double* ioY, int inStride)
		{
			double lDiagonal = 0.0;
			foreach (KeyValuePair<int, double> lEntry in inRow)
			{
				if (lEntry.Key == inI)
				{
					lDiagonal = lEntry.Value;
				}
				else
				{
					inSum -= lEntry.Value * ioY[(long)lEntry.Key * inStride];
				}
			}
			if (lDiagonal == 0.0)
			{
				return false;
			}
			ioY[(long)inI * inStride] = inSum / lDiagonal;
			return true;
		}

		/// <summary>
		/// *ioC = inValue + beta*(*ioC); with beta 0 the old value is not read.
		/// </summary>
		private static void Accumulate(double* ioC, double inValue, double inBeta)
		{
			*ioC = inBeta == 0.0 ? inValue : inValue + inBeta * *ioC;
		}

		/// <summary>
		/// C = alpha*P + beta*C over the dense row-major C (its upper triangle only when asked).
		/// </summary>
		private static void StoreDense(Dictionary<int, double>[] inP, int inColumns, bool inUpperOnly, double inAlpha, double inBeta, double* ioC, int inLdc)
		{
			for (int i = 0; i < inP.Length; i++)
			{
				for (int j = inUpperOnly ? i : 0; j < inColumns; j++)
				{
					inP[i].TryGetValue(j, out double lValue);
					Accumulate(ioC + (long)i * inLdc + j, inAlpha * lValue, inBeta);
				}
			}
		}

		/// <summary>
		/// A new handle owning one unmanaged block with the values, the row offsets and the sorted column indexes.
		/// </summary>
		private static IntPtr Create(Dictionary<int, double>[] inRows, int inColumns, bool inUpperOnly)
		{
			int lCount = 0;
			foreach (Dictionary<int, double> lRow in inRows)
			{
				lCount += lRow.Count;
			}
			IntPtr lStorage = Marshal.AllocHGlobal(lCount * 12 + (inRows.Length + 1) * 4 + 8);
			Csr lCsr = new Csr
			{
				Rows = inRows.Length,
				Columns = inColumns,
				Storage = lStorage,
				Values = (double*)lStorage,
				RowStarts = (int*)((double*)lStorage + lCount)
			};
			lCsr.RowEnds = lCsr.RowStarts + 1;
			lCsr.ColumnIndexes = lCsr.RowStarts + inRows.Length + 1;
			int lIndex = 0;
			for (int i = 0; i < inRows.Length; i++)
			{
				lCsr.RowStarts[i] = lIndex;
				List<int> lColumns = new List<int>(inRows[i].Keys);
				lColumns.Sort();
				foreach (int j in lColumns)
				{
					if (!inUpperOnly || j >= i)
					{
						lCsr.ColumnIndexes[lIndex] = j;
						lCsr.Values[lIndex++] = inRows[i][j];
					}
				}
			}
			lCsr.RowStarts[inRows.Length] = lIndex;
			return GCHandle.ToIntPtr(GCHandle.Alloc(lCsr));
		}

		/// <summary>
		/// Applies Q^T and/or R^-1 of the QR factorization of A to each column of b, into x.
		/// </summary>
		private static sparse_status_t QRApply(IntPtr inA, bool inApplyQ, bool inApplyR, int inColumns, double* outX, int inLdx, double* inB, int inLdb)
		{
			Csr lA = Get(inA);
			if (lA == null || lA.QR == null)
			{
				return sparse_status_t.SPARSE_STATUS_NOT_INITIALIZED;
			}
			int m = lA.Rows;
			int n = lA.Columns;
			double[] lQR = lA.QR;
			double[] lV = new double[m];
			for (int c = 0; c < inColumns; c++)
			{
				for (int i = 0; i < (inApplyQ ? m : n); i++)
				{
					lV[i] = inB[(long)i * inLdb + c];
				}
				for (int k = 0; inApplyQ && k < n; k++)
				{
					double lDot = 0.0;
					for (int i = k; i < m; i++)
					{
						lDot += lQR[i * n + k] * lV[i];
					}
					lDot *= lA.Tau[k];
					for (int i = k; i < m; i++)
					{
						lV[i] -= lDot * lQR[i * n + k];
					}
				}
				for (int i = n - 1; inApplyR && i >= 0; i--)
				{
					if (lA.RDiagonal[i] == 0.0)
					{
						return sparse_status_t.SPARSE_STATUS_EXECUTION_FAILED;
					}
					for (int j = i + 1; j < n; j++)
					{
						lV[i] -= lQR[i * n + j] * lV[j];
					}
					lV[i] /= lA.RDiagonal[i];
				}
				for (int i = 0; i < (inApplyR ? n : m); i++)
				{
					outX[(long)i * inLdx + c] = lV[i];
				}
			}
			return sparse_status_t.SPARSE_STATUS_SUCCESS;
		}

		#endregion
	}
}
