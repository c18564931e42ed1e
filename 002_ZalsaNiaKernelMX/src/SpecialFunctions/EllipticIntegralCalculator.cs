using System ;

using Version = ZalsaNia.Kernel.SX.Version ;

namespace ZalsaNia.Kernel.MX.SpecialFunctions
{
	/// <summary>
	/// The elliptic integral calculator.
	/// Calculates the f and e integrals and their k and c variations.
	/// </summary>
	public
	sealed
	class EllipticIntegralCalculator
	{
		/// <summary>
		/// The maximum number of series element.
		/// </summary>
		private
		const
		int
			maxSeries =
				20 ;

		/// <summary>
		/// The ZalsaNia version.
		/// </summary>
		private
		readonly
		Version
			version ;

		/// <summary>
		/// The alpha parameter.
		/// </summary>
		private
		readonly
		double
			alpha ;

		/// <summary>
		/// Wether the value of f is wanted.
		/// </summary>
		private
		bool
			wantsF ;

		/// <summary>
		/// Wether the value of e is wanted.
		/// </summary>
		private
		bool
			wantsE ;

		/// <summary>
		/// The k value.
		/// </summary>
		private
		double
			ck ;

		/// <summary>
		/// The c value.
		/// </summary>
		private
		double
			ce ;

		/// <summary>
		/// The f value.
		/// </summary>
		private
		double
			f ;

		/// <summary>
		/// The e value.
		/// </summary>
		private
		double
			e ;

		/// <summary>
		/// The upper results of the arithmetic-geometric mean.
		/// </summary>
		private
		double []
			a ;

		/// <summary>
		/// The lower results of the arithmetic-geometric mean.
		/// </summary>
		private
		double []
			b ;

		/// <summary>
		/// The C results of the arithmetic-geometric mean.
		/// </summary>
		private
		double []
			c ;

		/// <summary>
		/// The last iteration.
		/// </summary>
		private
		int
			n ;

		/// <summary>
		/// Constructor.
		/// </summary>
		public
		EllipticIntegralCalculator
		(
		Version inVersion ,
		double inAlpha
		)
		{
			version =
				inVersion ;

			alpha =
				inAlpha ;

			wantsE =
				true ;

			wantsF =
				true ;

			ck =
				0.0 ;

			ce =
				0.0 ;

			f =
				0.0 ;

			e =
				0.0 ;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public
		EllipticIntegralCalculator
		(
		Version inVersion ,
		double inAlpha ,
		bool inWantsF ,
		bool inWantsE
		)
		{
			version =
				inVersion ;

			alpha =
				inAlpha ;

			wantsE =
				inWantsE ;

			wantsF =
				inWantsF ;

			ck =
				0.0 ;

			ce =
				0.0 ;

			f =
				0.0 ;

			e =
				0.0 ;
		}

		/// <summary>
		/// Get the ZalsaNia version.
		/// </summary>
		public
		Version
		Version
		{
			get
			{
				return version ;
			}
		}

		/// <summary>
		/// Wether the f integral is wanted.
		/// </summary>
		public
		bool
		WantsF
		{
			get
			{
				return wantsF ;
			}

			set
			{
				wantsF =
					value ;
			}
		}

		/// <summary>
		/// Wether the e integral is wanted.
		/// </summary>
		public
		bool
		WantsE
		{
			get
			{
				return wantsE ;
			}

			set
			{
				wantsE =
					value ;
			}
		}

		/// <summary>
		/// Get the computed k value.
		/// </summary>
		public
		double
		Ck
		{
			get
			{
				return ck ;
			}
		}

		/// <summary>
		/// Get the computed c value.
		/// </summary>
		public
		double
		Ce
		{
			get
			{
				return ce ;
			}
		}

		/// <summary>
		/// Get the computed f value.
		/// </summary>
		public
		double
		F
		{
			get
			{
				return f ;
			}
		}

		/// <summary>
		/// Get the computed e value.
		/// </summary>
		public
		double
		E
		{
			get
			{
				return e ;
			}
		}

		/// <summary>
		/// Compute.
		/// </summary>
		/// <param name="inPhi">Phi angle.</param>
		public
		unsafe
		void
		Compute
		(
		double inPhi
		)
		{
			// The complete integrals depend only on alpha, which is readonly. They are computed on
			// the first call and then reused. They are updated even when neither F nor E is
			// wanted.
			UpdateCompleteIntegrals() ;

			if ( ! wantsF &&
			     ! wantsE )
			{
				return ;
			}

			// With alpha zero the integrand is 1, so both F and E equal phi.
			if ( Math.Abs( alpha ) <
			     1e-12 )
			{
				if ( wantsF )
				{
					f =
						inPhi ;
				}

				if ( wantsE )
				{
					e =
						inPhi ;
				}

				return ;
			}

			// With alpha at pi/2 the closed forms are F = ln tan(pi/4 + phi/2) and E = sin phi.
			if ( Math.Abs( alpha - Math.PI / 2.0 ) <
			     1.0e-12 )
			{
				if ( wantsF )
				{
					f =
						Math.Log( Math.Tan( Math.PI / 4.0 + inPhi / 2.0 ) ) ;
				}

				if ( wantsE )
				{
					e =
						Math.Sin( inPhi ) ;
				}

				return ;
			}

			// Reduces phi into [0, pi/2] by periodicity and reflection. Example: inPhi = 2.0 gives
			// n1 = 0 and phi = 2.0, which is above pi/2. So n1 becomes 1, phi becomes pi - 2.0 =
			// 1.1416, and the result is 2K - F(1.1416).
			int
				n1 =
					(int)
						Math.Floor( inPhi / Math.PI ) ;

			double
				phi =
					inPhi -
					n1 * Math.PI ;

			bool
				isNegative =
					( phi >
					  ( Math.PI / 2 ) ) ;

			if ( isNegative )
			{
				n1 += 1 ;

				phi =
					Math.PI -
					phi ;
			}

			double
				kEllipticF ;

			// Near pi/2 the complete values are used directly, which keeps tan away from its pole.
			if ( phi >
			     ( Math.PI / 2.0 -
			       1.0e-12 ) )
			{
				kEllipticF =
					ck ;

				if ( wantsE )
				{
					e =
						ce ;
				}
			}
			else
			{
				// this.n is at most maxSeries - 1, so writing phis[this.n] stays inside the
				// buffer.
				double *
					phis = stackalloc double [ maxSeries ] ;

				*
					phis =
						phi ;

				// Descending Landen steps roughly double the angle each time. F is then phis[n] /
				// (2^n * a[n]).
				for
				( int n = 0 ;
				  n < this.n ;
				  n ++ )
				{
					double
						arcTan =
							Math.Atan( b [ n ] * Math.Tan( phis [ n ] ) / a [ n ] ) ;

					// Atan returns a value in (-pi/2, pi/2). Adding pi keeps the angle increment
					// non-negative, so the angles keep growing monotonically.
					if ( arcTan <
					     0.0 )
					{
						arcTan +=
							Math.PI ;
					}

					phis [ n + 1 ] =
						phis [ n ] +
						Math.PI * Math.Floor( phis [ n ] / Math.PI ) +
						arcTan ;
				}

				kEllipticF =
					phis [ this.n ] /
					( Math.Pow( 2.0 , this.n ) * a [ this.n ] ) ;

				if ( wantsE )
				{
					double
						sm =
							0.0 ;

					// E is the sum of c[n] * sin(phis[n]) plus (E/K) * F.
					for
					( int n = this.n ;
					  n >= 1 ;
					  n -- )
					{
						sm +=
							c [ n ] *
							Math.Sin( phis [ n ] ) ;
					}

					e =
						sm +
						ce * kEllipticF / ck ;
				}
			}

			if ( isNegative )
			{
				kEllipticF =
					- kEllipticF ;

				if ( wantsE )
				{
					e =
						- e ;
				}
			}

			if ( n1 != 0 )
			{
				kEllipticF +=
					2.0 * n1 * ck ;

				if ( wantsE )
				{
					e +=
						2.0 * n1 * ce ;
				}
			}

			if ( wantsF )
			{
				f =
					kEllipticF ;
			}
		}

		/// <summary>
		/// Update the compelte integrals.
		/// </summary>
		private
		void
		UpdateCompleteIntegrals
		(
		)
		{
			// A non-null a means the cache is filled. a, b, c, n, ck and ce are all set together
			// below.
			if ( a != null )
			{
				return ;
			}

			a =
				new
					double [ maxSeries ] ;

			b =
				new
					double [ maxSeries ] ;

			c =
				new
					double [ maxSeries ] ;

			// The AGM starts from 1 and cos alpha, and c[0] = sin alpha is the modulus.
			a [ 0 ] =
				1.0 ;

			b [ 0 ] =
				Math.Cos( alpha ) ;

			c [ 0 ] =
				Math.Sin( alpha ) ;

			ArithmeticGeometric( maxSeries ,
			                     a ,
			                     b ,
			                     c ,
			                     out n ) ;

			// K = pi / (2 * a[n]) at the final AGM index.
			ck =
				Math.PI /
				( 2.0 * a [ n ] ) ;

			double
				sum =
					0.0 ;

			// Nested accumulation of 2^i * c[i]^2, giving E = K * (1 - sum / 2).
			for ( int i = n ; i >= 0 ; i -- )
			{
				sum =
					2.0 * sum +
					c [ i ] * c [ i ] ;
			}

			ce =
				ck * ( 1.0 - 0.5 * sum ) ;
		}

		/// <summary>
		/// Compute the arithmetico-geometric mean.
		/// </summary>
		/// <param name="inNMax">Maximum number of iterations.</param>
		/// <param name="ioA">A coefficients.</param>
		/// <param name="ioB">B coefficients.</param>
		/// <param name="ioC">C coefficients.</param>
		/// <param name="outN">Number of iterations performed.</param>
		private
		static
		void
		ArithmeticGeometric
		(
		int inNMax ,
		double [ ] ioA ,
		double [ ] ioB ,
		double [ ] ioC ,
		out int outN
		)
		{
			// Stops once c[n-1] drops below 1e-12, or after inNMax - 1 steps. outN is the index of
			// the last valid a and b. Example: alpha = 0 gives b[0] = 1 and c[0] = 0, so the loop
			// breaks at n = 1, outN = 0, and K = pi/2.
			int
				n = 1 ;

			for ( ; n < inNMax ; n ++ )
			{
				// c[n] is written before the test, so the entry one past outN may also hold a
				// value.
				ioC [ n ] =
					( ioA [ n - 1 ] - ioB [ n - 1 ] ) / 2.0 ;

				if ( ioC [ n - 1 ] <
				     1.0e-12 )
				{
					break ;
				}

				ioA [ n ] =
					0.5 *
					( ioA [ n - 1 ] + ioB [ n - 1 ] ) ;

				ioB [ n ] =
					Math.Sqrt( ioA [ n - 1 ] * ioB [ n - 1 ] ) ;
			}

			outN =
				n - 1 ;
		}

		/// <summary>
		/// Compute the inverse of the incomplete elliptic integral E.
		/// </summary>
		/// <param name="inE">Incomplete elliptic integral E.</param>
		/// <returns>Inverse of the incomplete elliptic integral E.</returns>
		public
		double
		ComputeInverseIncompleteE
		(
		double inE
		)
		{
			UpdateCompleteIntegrals() ;

			double
				m1 ;

			double
				m2 ;

			// Below roughly pi/4, sin^2 is the smaller of the two parameters. The smaller one is
			// computed directly and the other is taken as its complement.
			if ( alpha <
			     0.785 )
			{
				m1 =
					ZalsaNia.Kernel.SX.Math.Sqr( Math.Sin( alpha ) ) ;

				m2 =
					1.0 -
					m1 ;
			}
			else
			{
				m2 =
					ZalsaNia.Kernel.SX.Math.Sqr( Math.Cos( alpha ) ) ;

				m1 =
					1.0 -
					m2 ;
			}

			double
				ee =
					1.0 -
					inE / Ce ;

			double
				rad =
					Math.Sqrt( ee * ee + m2 * m2 ) ;

			double
				phi =
					Math.Atan2( m2 ,
					            inE + 1.0e-12 ) ;

			double
				x =
					Math.PI / 2.0 +
					Math.Sqrt( rad ) *
					( phi - Math.PI / 2.0 ) ;

			// Leaves WantsE set to true after this method returns.
			wantsE =
				true ;

			// Newton steps on E(x) - inE. The derivative of E is sqrt(1 - m1 sin^2 x). The method
			// returns the last x even if 100 steps do not reach 1e-12.
			for ( int i = 0 ; i < 100 ; i ++ )
			{
				Compute( x ) ;

				x -=
					( E - inE ) /
					Math.Sqrt( 1.0 - m1 * ZalsaNia.Kernel.SX.Math.Sqr( Math.Sin( x ) ) ) ;

				if ( Math.Abs( E - inE ) <
				     1.0e-12 )
				{
					break ;
				}
			}

			return
				x ;
		}
	}
}
