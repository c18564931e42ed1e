using ZalsaNia.Kernel.MX.Algebra ;
using ZalsaNia.Kernel.XK.MKL ;

namespace ZalsaNia.Kernel.MX
{
	/// <summary>
	/// The session.
	/// </summary>
	public
	static
	class Session
	{
		/// <summary>
		/// The vector calculator.
		/// </summary>
		private
		static
		IVectorCalculator
			vectorCalculator ;

		/// <summary>
		/// The matrix calculator.
		/// </summary>
		private
		static
		IMatrixCalculator
			matrixCalculator ;

		/// <summary>
		/// Wether the BLAS library is available.
		/// </summary>
		private
		static
		bool
			isBLASAvailable ;

		/// <summary>
		/// Wether the sparse BLAS library is available.
		/// </summary>
		private
		static
		bool
			isSparseBLASAvailable ;

		/// <summary>
		/// Wether the LAPACK library is available.
		/// </summary>
		private
		static
		bool
			isLAPACKAvailable ;

		/// <summary>
		/// Get the vector calculator.
		/// </summary>
		internal
		static
		IVectorCalculator
		VectorCalculator
		{
			get
			{
				// Stays null until Start has run.
				return vectorCalculator ;
			}
		}

		/// <summary>
		/// Get the matrix calculator.
		/// </summary>
		internal
		static
		IMatrixCalculator
		MatrixCalculator
		{
			get
			{
				return matrixCalculator ;
			}
		}

		/// <summary>
		/// Get wether the BLAS library is available.
		/// </summary>
		internal
		static
		bool
		IsBLASAvailable
		{
			get
			{
				return isBLASAvailable ;
			}
		}

		/// <summary>
		/// Get wether the sparse BLAS library is available.
		/// </summary>
		internal
		static
		bool
		IsSparseBLASAvailable
		{
			get
			{
				return isSparseBLASAvailable ;
			}
		}

		/// <summary>
		/// Get wether the LAPACK library is available.
		/// </summary>
		internal
		static
		bool
		IsLAPACKAvailable
		{
			get
			{
				return isLAPACKAvailable ;
			}
		}

		/// <summary>
		/// Start.
		/// </summary>
		public
		static
		void
		Start
		(
		)
		{
			// Any exception while loading a native library counts as "not available", so Start
			// never throws because a library is missing.
			try
			{
				isBLASAvailable =
					BLAS.Initialize() ;
			}
			catch
			{
				isBLASAvailable =
					false ;
			}

			// Only BLAS availability chooses the calculators. The sparse BLAS and LAPACK checks
			// below only set their flags and never change the calculators picked here.
			if ( isBLASAvailable )
			{
				vectorCalculator =
					new
						MKLVectorCalculator() ;

				matrixCalculator =
					new
						MKLMatrixCalculator() ;
			}
			else
			{
				vectorCalculator =
					new
						SimpleVectorCalculator
						(
						) ;

				matrixCalculator =
					new
						SimpleMatrixCalculator
						(
						) ;
			}

			// Runs even when BLAS failed, so each flag reflects its own library only.
			try
			{
				isSparseBLASAvailable =
					SparseBLAS.Initialize() ;
			}
			catch
			{
				isSparseBLASAvailable =
					false ;
			}

			try
			{
				isLAPACKAvailable =
					LAPACKE.Initialize() ;
			}
			catch
			{
				isLAPACKAvailable =
					false ;
			}
		}

		/// <summary>
		/// End.
		/// </summary>
		public
		static
		void
		End
		(
		)
		{
		}
	}
}
