/*
 * Computes the involute tan x − x and its inverse. InverseInvolute picks a starting angle from one
 * of three polynomial fits chosen by |inX|, restores the sign of inX, and refines the angle with
 * Newton steps on tan x − x − inX.
 */
using System ;

namespace ZalsaNia.Kernel.MX.SpecialFunctions
{
	/// <summary>
	/// The involute calculator.
	/// </summary>
	public
	static
	class InvoluteCalculator
	{
		/// <summary>
		/// Compute the involute of an angle.
		/// </summary>
		/// <param name="inX">Angle.</param>
		/// <returns>Involute.</returns>
		public
		static
		double
		Involute
		(
		double inX
		)
		{
			return
				Math.Tan( inX ) -
				inX ;
		}

		/// <summary>
		/// Compute the inverse involute of an angle.
		/// </summary>
		/// <param name="inX">Angle.</param>
		/// <returns>Inverse involute.</returns>
		public
		static
		double
		InverseInvolute
		(
		double inX
		)
		{
			double
				xAbs =
					Math.Abs( inX ) ;

			double
				outX ;

			double
				err ;

			// Below 1.8 the fit is a series in the cube root, since tan x − x ≈ x³/3 near zero. Up
			// to 5 it is centred at the involute of 5π/12, where tan(5π/12) = 2 + √3. Beyond 5 it
			// is a series in 1/|inX| approaching π/2.
			if ( xAbs <
			     1.8 )
			{
				double
					t =
						Math.Pow( xAbs ,
						          1.0 / 3.0 ) ;

				double
					t2 =
						t * t ;

				outX =
					t *
					(
					1.44225 +
					t2 *
					(
					- 0.4 +
					t2 *
					(
					0.106976 +
					t2 *
					(
					- 0.0164828 +
					t2 *
					(
					- 0.00213729 +
					t2 *
					(
					0.00216645 +
					- 0.000467749 *
					t2
					)
					)
					)
					)
					)
					) ;
			}
			else if ( xAbs <
			          5.0 )
			{
				double
					t =
						xAbs -
						(
						2.0 +
						Math.Sqrt( 3.0 ) -
						5.0 * Math.PI / 12.0
						) ;

				outX =
					1.308997 +
					t *
					(
					0.0717968 +
					t *
					(
					- 0.0206191 +
					t *
					(
					0.006517008 +
					- 0.001238501 *
					t
					)
					)
					) ;
			}
			else
			{
				double
					t =
						1.0 / xAbs ;

				outX =
					Math.PI * 0.5 +
					t *
					(
					- 1.0 +
					t *
					(
					Math.PI * 0.5 +
					t *
					(
					- 3.134068 +
					t *
					(
					7.017377 +
					- 16.82434 *
					t
					)
					)
					)
					) ;
			}

			outX *=
				Math.Sign( inX ) ;

			err =
				1.0e-10 *
				Math.Max( 1.0 ,
				          xAbs ) ;

			// The derivative of tan x − x is tan² x. The loop runs at most ten steps and stops
			// when the derivative is zero or the residual before the step is below 1e-10 × max(1,
			// |inX|).
			for ( int i = 0 ; i < 10 ; i ++ )
			{
				double
					t =
						Math.Tan( outX ) ;

				double
					f =
						t -
						outX -
						inX ;

				double
					dFDX =
						t * t ;

				if ( dFDX == 0.0 )
				{
					break ;
				}

				outX -=
					f /
					dFDX ;

				if ( Math.Abs( f ) <
				     err )
				{
					break ;
				}
			}

			return
				outX ;
		}
	}
}
