namespace ZalsaNia.Kernel.MX.Algebra
{
	/// <summary>
	/// Using Cholesky's decomposition, we will decompose the A matrix as L*L^T so that we can find the
	/// solution of the actual problem by solving only two triangular systems, rather than using a matrix inversion.
	/// </summary>
	public sealed class CholeskySolver
	{
		private readonly ZalsaNia.Kernel.SX.Version version;

		// Store the matrix holding the decomposition.
		private Matrix preparedA;

		public CholeskySolver(SX.Version inVersion)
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

		public void PrepareSolver(Matrix ioA)
		{
			string errorMessage = PrepareSolverImplementation(ioA);
			if (errorMessage != null)
			{
				throw new System.Exception(errorMessage);
			}
		}

		public bool TryPrepareSolver(Matrix ioA)
		{
			return PrepareSolverImplementation(ioA) == null;
		}

		private unsafe string PrepareSolverImplementation(Matrix ioA)
		{
			// The reference is stored before validation, so a failed preparation still leaves
			// preparedA pointing at a partly overwritten matrix.
			preparedA = ioA;

			int rowCount = ioA.RowCount;
			int columnCount = ioA.ColumnCount;

			if (rowCount != columnCount)
			{
				return "Cholesky decomposition requires a square matrix.";
			}

			int i, j, k;
			double val;

			int columnCapacity = ioA.ColumnCapacity;

			fixed (double* ptrA = ioA.Array)
			{
				// The first two rows are handled explicitly. Each non-positive pivot is rejected,
				// and that is how the method tests positive definiteness.
				val = (*ptrA);
				if (val <= 0.0)
				{
					return "Matrix must be positive definite.";
				}

				double a00 = System.Math.Sqrt(val);
				(*ptrA) = a00;

				if (rowCount > 1)
				{
					double a10 = ptrA[columnCapacity];
					double a11 = ptrA[columnCapacity + 1];
					double a10Tilde = a10 / a00;
					double val2 = a11 - (a10Tilde) * (a10Tilde);
					if (val2 <= 0.0)
					{
						return "Matrix must be positive definite.";
					}
					double a11Tilde = System.Math.Sqrt(val2);
					ptrA[columnCapacity] = a10Tilde;
					ptrA[columnCapacity + 1] = a11Tilde;
				}

				double* ptrAi = ptrA + 2 * columnCapacity;
				i = 2;
				double val3;
				while (i < rowCount)
				{
					// Row i: each entry L[i,j] = (A[i,j] - sum_k L[j,k]*L[i,k]) / L[j,j], using
					// rows j that were already finished.
					double aii = ptrAi[i];

					// Cholesky's coefficient computing
					double* ptrAj = ptrA;
					j = 0;
					double ajj, ajjTilde;
					while (j < i)
					{
						val = 0.0;
						double aij = ptrAi[j];
						ajj = ptrAj[j];
						if (j > 0)
						{
							for (k = 0; k < j; k++)
							{
								val += ptrAj[k] * ptrAi[k];
							}
						}
						aij = (aij - val) / ajj;
						ptrAi[j] = aij;
						j++;
						ptrAj += columnCapacity;
					}

					// Compute the diagonal coefficient.
					val = 0.0;
					for (k = 0; k < i; k++)
					{
						val += SX.Math.Sqr(ptrAi[k]);
					}
					val3 = aii - val;
					if (val3 <= 0.0)
					{
						return "Matrix must be positive definite.";
					}
					ajjTilde = System.Math.Sqrt(val3);
					ptrAi[i] = ajjTilde;
					i++;
					ptrAi += columnCapacity;
				}

				// The upper triangle is made to mirror L, giving L^T. The backward solve reads its
				// coefficients from there.
				j = 1;
				while (j < rowCount)
				{
					// Copy the lower triangle into the upper triangle.
					double* pAii = ptrA + j * columnCapacity;
					double* pvtAjj = ptrA + j;
					for (k = 0; k < j; k++)
					{
						(*pvtAjj) = (*pAii);
						pAii++;
						pvtAjj += columnCapacity;
					}
					j++;
				}
			}
			return null;
		}

		/// <summary>Solves the prepared system on a column solution.</summary>
		/// <param name="ioBX">The vector B as input, and the solution X as output.</param>
		public unsafe void SolvePrepared(Vector ioBX)
		{
			if (preparedA.RowCount != ioBX.Count)
			{
				throw new System.ArgumentException("Matrix size must match vector size.");
			}

			int rowCount = preparedA.RowCount;
			int columnCapacity = preparedA.ColumnCapacity;

			fixed (double* ptrA = preparedA.Array, ptrB = ioBX.Array)
			{
				// solve column vector (or matrix) of B with a column vector solution X.
				*(ptrB) = *(ptrB) / *(ptrA);
				// Forward solve L*y=b, reading each row of L from the lower triangle.
				double* ptrADiagonal = ptrA + columnCapacity;
				int j = 1;

				double sum;
				int k;
				// go down first then up (forward and backward substitution)
				while (j < rowCount)
				{
					sum = ptrB[j];
					for (k = 0; k < j; k++)
					{
						sum -= ptrADiagonal[k] * ptrB[k];
					}
					ptrB[j] = sum / ptrA[j * columnCapacity + j];
					j++;
					ptrADiagonal += columnCapacity;
				}

				// This scales the last entry again after the forward pass, even though the
				// backward loop below does not handle the last row.
				ioBX[rowCount - 1] /= ptrA[(rowCount - 1) * columnCapacity + rowCount - 1];

				// Backward solve L^T*x=y, reading the upper triangle from row rowCount-2 upward.
				ptrADiagonal = ptrA + (rowCount - 2) * columnCapacity;

				j = rowCount - 2;
				while (j >= 0)
				{
					sum = ptrB[j];
					for (k = j + 1; k < rowCount; k++)
					{
						sum -= ptrADiagonal[k] * ptrB[k];
					}
					ptrB[j] = sum / ptrADiagonal[j];
					j--;
					ptrADiagonal -= columnCapacity;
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
			preparedA = null;
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="ioBX">The vector B as input, and the solution X as output.</param>
		/// <returns>True if it was solved, if matrix was not positive definite it will return false.</returns>
		public bool TrySolve(Matrix ioA, Vector ioBX)
		{
			if (!TryPrepareSolver(ioA))
			{
				return false;
			}

			SolvePrepared(ioBX);
			preparedA = null;

			return true;
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="inB">The vector B as input.</param>
		public void Solve(Matrix ioA, Vector inB, Vector outX)
		{
			PrepareSolver(ioA);
			outX.Set(inB, false);
			// Unlike Solve(ioA, ioBX), preparedA stays set, so SolvePrepared can be called again
			// with the same factor.
			SolvePrepared(outX);
		}

		/// <summary>Solves A*X=B.</summary>
		/// <param name="ioA">The matrix A, which will be overwritten with its decomposition.</param>
		/// <param name="inB">The vector B as input.</param>
		public bool TrySolve(Matrix ioA, Vector inB, Vector outX)
		{
			if (!TryPrepareSolver(ioA))
			{
				return false;
			}

			outX.Set(inB, false);
			SolvePrepared(outX);

			return true;
		}
	}
}
