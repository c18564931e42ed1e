namespace ZalsaNia.Kernel.MX.Algebra
{
	/// <summary>
	/// Solves linear systems with a tridiagonal matrix (with denominations like in the Figure C.1 of the LAPACK Users' Guide).
	///
	/// 3-columns tridiagonal matrices differ from classical notations to limit memory consumption.
	///    -> the first column has the sub-diagonal, its first element is discarded.
	///    -> the second column has the diagonal.
	///    -> the last column has the super-diagonal, its last element is discarded.
	/// </summary>
	public sealed class TridiagonalLinearSystemSolver
	{
		private readonly ZalsaNia.Kernel.SX.Version version;

		// Store the matrix decomposed by the custom decomposition.
		private Matrix preparedA;

		// store the decomposition computed by DDTTRFB.
		private int rowCount;
		private SX.Collections.DoubleList coefficients;
		private SX.Collections.IntList ipiv;
		private bool isDiagonallyDominant;

		public TridiagonalLinearSystemSolver(SX.Version inVersion, int inCapacity)
		{
			version = inVersion;
		}

		public ZalsaNia.Kernel.SX.Version Version
		{
			get
			{
				return version;
			}
		}

		public unsafe void PrepareSolver(Matrix ioA)
		{
			// Row count is cached here because the solve methods check right-hand sides against
			// it, not against the matrix.
			int count = rowCount = ioA.RowCount;

			if (ioA.ColumnCount != 3)
			{
				throw new System.ArgumentException("The matrix should have 3 columns.", "ioA");
			}

			if (ioA.RowCount < 3)
			{
				throw new System.ArgumentException("The matrix should have at least 3 lines.", "ioA");
			}

			// Check if the matrix is diagonally dominant.
			isDiagonallyDominant = (System.Math.Abs(ioA[0, 1]) > System.Math.Abs(ioA[0, 2]))
			                   && (System.Math.Abs(ioA[count - 1, 1]) > System.Math.Abs(ioA[count - 1, 0]));
			if (isDiagonallyDominant)
			{
				for (int i = 1; i < count - 1; i++)
				{
					if (System.Math.Abs(ioA[i, 1]) <= System.Math.Abs(ioA[i, 0]) + System.Math.Abs(ioA[i, 2]))
					{
						isDiagonallyDominant = false;
						break;
					}
				}
			}

			int errorCode;
			double diagonal;

			// Custom decomposition if MKL/LAPACK/OpenBLAS is not available.
			if ((!Session.IsLAPACKAvailable) || (version.IsBefore(7, 18, 43)))
			{
				diagonal = ioA[0, 1];
				if (System.Math.Abs(diagonal) < 1e-12)
				{
					throw new System.Exception("The matrix is not invertible.");
				}

				ioA[0, 2] /= diagonal;
				for (int i = 1; i < count - 1; i++)
				{
					ioA[i, 1] -= ioA[i, 0] * ioA[i - 1, 2];

					diagonal = ioA[i, 1];
					if (System.Math.Abs(diagonal) < 1e-12)
					{
						throw new System.Exception("The matrix is not invertible.");
					}

					ioA[i, 2] /= diagonal;
				}

				// The last pivot is not checked against 1e-12, so a near-singular last row only
				// shows up as a division in SolvePrepared.
				ioA[count - 1, 1] -= ioA[count - 1, 0] * ioA[count - 2, 2];

				// The caller's matrix is kept by reference, so it must not be changed between
				// PrepareSolver and SolvePrepared.
				preparedA = ioA;

				coefficients = null;
				ipiv = null;
				return;
			}

			// The buffers are reused across calls, so repeated preparations of equal size do not
			// reallocate.
			if (coefficients == null)
			{
				coefficients = new SX.Collections.DoubleList();
				ipiv = new ZalsaNia.Kernel.SX.Collections.IntList();
			}
			else
			{
				coefficients.Clear();
				ipiv.Clear();
			}

			// Set the coefficients array size
			if (isDiagonallyDominant)
			{
				coefficients.Count = 3 * count;
			}
			else
			{
				coefficients.Count = 4 * count;
				ipiv.Count = count;
			}

			// Retrieve the coefficients for LAPACK
			for (int i = 0; i < count; i++)
			{
				coefficients[i] = ioA[i, 0];
				coefficients[i + count] = ioA[i, 1];
				coefficients[i + count * 2] = ioA[i, 2];
			}
			// These two entries fall outside the matrix and are zeroed. The sub-diagonal pointer
			// starts at offset 1, so it skips the first one.
			coefficients[0] = 0.0;
			coefficients[3 * count - 1] = 0.0;

			fixed (double* ptrCoe = coefficients.Array)
			{
				if (isDiagonallyDominant)
				{
					errorCode = XK.MKL.LAPACKE.ddttrfb(
						count, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]));
				}
				else
				{
					fixed (int* ptrIpiv = ipiv.Array)
					{
						errorCode = XK.MKL.LAPACKE.dgttrf(
							count, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]), new System.IntPtr(&ptrCoe[3 * count + 0]), new System.IntPtr(ptrIpiv));
					}
				}
			}

			// A null preparedA tells SolvePrepared to use the library factorisation.
			preparedA = null;

			// A positive code means a zero pivot. Negative codes (bad arguments) are not turned
			// into an exception here.
			if (errorCode > 0)
			{
				throw new System.Exception("The matrix is not invertible.");
			}
		}

		/// <summary>Solves the prepared system on a column solution.</summary>
		/// <param name="ioBX">The vector B as input, and the solution X as output.</param>
		public unsafe void SolvePrepared(Vector ioBX)
		{
			int count = rowCount;

			if (ioBX.Count != count)
			{
				throw new System.ArgumentException("The vector dimension is invalid.", "ioBX");
			}

			// Custom decomposition if MKL/LAPACK/OpenBLAS is not available.
			if (preparedA != null)
			{
				ioBX[0] /= preparedA[0, 1];
				for (int i = 1; i < count; i++)
				{
					ioBX[i] = (ioBX[i] - preparedA[i, 0] * ioBX[i - 1]) / preparedA[i, 1];
				}
				for (int i = count - 2; i >= 0; i--)
				{
					ioBX[i] -= preparedA[i, 2] * ioBX[i + 1];
				}
				return;
			}

			// Various checks have already been done by PrepareSolver()
			fixed (double* ptrCoe = coefficients.Array, ptrB = ioBX.Array)
			{
				if (isDiagonallyDominant)
				{
					XK.MKL.LAPACKE.ddttrsb(
						'N', count, 1, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]),
						new System.IntPtr(ptrB), count);
				}
				else
				{
					fixed (int* ptrIpiv = ipiv.Array)
					{
						XK.MKL.LAPACKE.dgttrs(
							(int)XK.MKL.LAPACKE.CBLAS_ORDER.CblasRowMajor, 'N', count, 1, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]),
							new System.IntPtr(&ptrCoe[3 * count + 0]), new System.IntPtr(ptrIpiv), new System.IntPtr(ptrB), 1);
					}
				}
			}
		}

		/// <summary>Solves the prepared system on multiple solutions (each one is a column).</summary>
		/// <param name="ioBX">The matrix with column B as inputs, and the column solution X as output.</param>
		public unsafe void SolvePrepared(Matrix ioBX)
		{
			int count = rowCount;
			int columnCount = ioBX.ColumnCount;

			if (ioBX.RowCount != count)
			{
				throw new System.ArgumentException("The solution dimension is invalid.", "ioBX");
			}

			// Custom decomposition if MKL/LAPACK/OpenBLAS is not available.
			if (preparedA != null)
			{
				for (int j = 0; j < columnCount; j++)
				{
					ioBX[0, j] /= preparedA[0, 1];
					for (int i = 1; i < count; i++)
					{
						ioBX[i, j] = (ioBX[i, j] - preparedA[i, 0] * ioBX[i - 1, j]) / preparedA[i, 1];
					}
					for (int i = count - 2; i >= 0; i--)
					{
						ioBX[i, j] -= preparedA[i, 2] * ioBX[i + 1, j];
					}
				}
				return;
			}

			fixed (double* ptrCoe = coefficients.Array, ptrB = ioBX.Array)
			{
				if (isDiagonallyDominant)
				{
					// ddttrsb is called without a layout argument, so the right-hand sides are
					// transposed to match its expected layout and transposed back afterwards. ptrB
					// was pinned before the transpose, so this assumes Transpose keeps the same
					// backing array.
					ioBX.Transpose();

					XK.MKL.LAPACKE.ddttrsb(
						'N', count, columnCount, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]),
						new System.IntPtr(ptrB), ioBX.ColumnCapacity);

					ioBX.Transpose();
				}
				else
				{
					fixed (int* ptrIpiv = ipiv.Array)
					{
						XK.MKL.LAPACKE.dgttrs(
							(int)XK.MKL.LAPACKE.CBLAS_ORDER.CblasRowMajor, 'N', count, columnCount, new System.IntPtr(&ptrCoe[0 * count + 1]), new System.IntPtr(&ptrCoe[1 * count + 0]), new System.IntPtr(&ptrCoe[2 * count + 0]),
							new System.IntPtr(&ptrCoe[3 * count + 0]), new System.IntPtr(ptrIpiv), new System.IntPtr(ptrB), ioBX.ColumnCapacity);
					}
				}
			}
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="ioBX">The vector B as input, and the solution X as output.</param>
		public void Solve(Matrix ioA, Vector ioBX)
		{
			PrepareSolver(ioA);
			SolvePrepared(ioBX);
			// Clears the reference to the caller's matrix so a later SolvePrepared cannot reuse a
			// factor that was overwritten.
			preparedA = null;
		}

		/// <summary>Solves A*X=B, where B and X have multiple lines.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="ioBX">The matrix with column B as inputs, and the column solution X as output.</param>
		public void Solve(Matrix ioA, Matrix ioBX)
		{
			PrepareSolver(ioA);
			SolvePrepared(ioBX);
			preparedA = null;
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="inB">The vector B as input.</param>
		public void Solve(Matrix ioA, Vector inB, Vector outX)
		{
			PrepareSolver(ioA);
			outX.Set(inB, false);
			SolvePrepared(outX);
			preparedA = null;
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="inB">The matrix B as input with rows as non interesting values and columns as right member (the system is solved for each column).</param>
		public void Solve(Matrix ioA, Matrix inB, Matrix outX)
		{
			PrepareSolver(ioA);
			// B is copied so inB stays unchanged, because the solve overwrites its right-hand side
			// in place.
			outX.CopyFrom(inB);
			SolvePrepared(outX);
			preparedA = null;
		}
	}
}
