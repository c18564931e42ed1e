/*
 * Finds the roots of polynomials with real coefficients and returns them as Complex values. The
 * quadratic and cubic solvers use closed forms and drop to the next lower degree when the leading
 * coefficient is exactly zero; the int they return is the number of roots written. The quartic
 * solver and SearchRoots build the companion matrix, whose eigenvalues are the roots, balance it
 * by powers of two, and run a shifted QR iteration that strips real roots or 2×2 pairs off the
 * bottom of the matrix.
 */
using System ;
using System.Numerics ;

namespace ZalsaNia.Kernel.MX.ComplexAlgebra
{
	/// <summary>
	/// Polynomial roots searcher.
	/// </summary>
	public
	static
	class PolynomialRootsSearcher
	{
		/// <summary>
		/// IEEE-754 double precision machine epsilon from float.h
		/// </summary>
		private
		const
		double
			DoubleEpsilon =
				2.220446049250313e-016 ;

		/// <summary>
		/// Compute the cubid radical.
		/// </summary>
		/// <param name="inVal">Value.</param>
		/// <returns>Cubic radical.</returns>
		private
		static
		double
		CubicRadical
		(
		double inVal
		)
		{
			// Real cube root that keeps the sign, because Math.Pow returns NaN for a negative base
			// with a fractional exponent; for example -8 gives -2.
			return
				( inVal >= 0 ?
				  Math.Pow( inVal , 1.0 / 3.0 ) :
				  - Math.Pow( - inVal , 1.0 / 3.0 ) ) ;
		}

		/// <summary>
		/// Search the root of ax + b = 0.
		/// </summary>
		/// <param name="inA">a.</param>
		/// <param name="inB">b.</param>
		/// <param name="outRoot">Root.</param>
		/// <returns>Number of roots.</returns>
		private
		static
		int
		SearchLinearRoot
		(
		double inA ,
		double inB ,
		out Complex outRoot
		)
		{
			// A zero slope yields no root, even when b is also zero; outRoot is set only because
			// an out parameter must be assigned.
			if ( inA == 0.0 )
			{
				outRoot =
					Complex.Zero ;

				return 0 ;
			}
			else
			{
				outRoot =
					- inB / inA ;

				return 1 ;
			}
		}

		/// <summary>
		/// Search the roots of ax^2 + bx + c = 0.
		/// </summary>
		/// <param name="inA">a.</param>
		/// <param name="inB">b.</param>
		/// <param name="inC">c.</param>
		/// <param name="outRoot1">First root</param>
		/// <param name="outRoot2">Second root</param>
		/// <returns>Number of roots.</returns>
		public
		static
		int
		SearchQuadraticRoots
		(
		double inA ,
		double inB ,
		double inC ,
		out Complex outRoot1 ,
		out Complex outRoot2
		)
		{
			// Leading coefficient zero: the count from the linear solve (0 or 1) is returned, and
			// outRoot2 stays zero.
			if ( inA == 0.0 )
			{
				outRoot2 =
					Complex.Zero ;

				return SearchLinearRoot( inB ,
				                         inC ,
				                         out outRoot1 ) ;
			}

			double
				d =
					inB * inB -
					4.0 * inA * inC ;

			// An exactly zero discriminant means a double root; both outputs hold it, but the
			// count is 1.
			if ( d == 0.0 )
			{
				outRoot1 =
					outRoot2 =
						- inB / ( 2 * inA ) ;

				return 1 ;
			}

			if ( d > 0.0 )
			{
				double
					sd =
						Math.Sqrt( d ) ;

				// Picks the sign that makes -b and the square root add rather than cancel, and
				// gets the other root from the product of roots c/a. For x² + 3x + 2, d = 1, root1
				// = (-3 - 1)/2 = -2 and root2 = 4/(-4) = -1.
				if ( inB >= 0.0 )
				{
					outRoot1 =
						( - inB - sd ) / ( 2.0 * inA ) ;

					outRoot2 =
						2.0 * inC / ( - inB - sd ) ;
				}
				else
				{
					outRoot1 =
						2.0 * inC / ( - inB + sd ) ;

					outRoot2 =
						( - inB + sd ) / ( 2.0 * inA ) ;
				}
			}
			else
			{
				// A negative discriminant gives a conjugate pair; for x² + 1, d = -4, root1 = -i
				// and root2 = +i.
				outRoot1 =
					new
						Complex( - inB /
						         ( 2.0 * inA ) ,
						         - Math.Sqrt( - d ) /
						         ( 2.0 * inA ) ) ;

				outRoot2 =
					Complex.Conjugate( outRoot1 ) ;
			}

			return 2 ;
		}

		/// <summary>
		/// Search the roots of ax^3 + bx^2 + cx + d = 0.
		/// </summary>
		/// <param name="inA">a.</param>
		/// <param name="inB">b.</param>
		/// <param name="inC">c.</param>
		/// <param name="inD">d.</param>
		/// <param name="outRoot1">First root.</param>
		/// <param name="outRoot2">Second root.</param>
		/// <param name="outRoot3">Third root.</param>
		/// <returns>Number of roots.</returns>
		public
		static
		int
		SearchCubicRoots
		(
		double inA ,
		double inB ,
		double inC ,
		double inD ,
		out Complex outRoot1 ,
		out Complex outRoot2 ,
		out Complex outRoot3
		)
		{
			// Leading coefficient zero: the quadratic solver decides, so the count may be 0, 1 or
			// 2, and outRoot3 stays zero.
			if ( inA == 0.0 )
			{
				outRoot3 =
					Complex.Zero ;

				return SearchQuadraticRoots( inB ,
				                             inC ,
				                             inD ,
				                             out outRoot1 ,
				                             out outRoot2 ) ;
			}

			double
				p ,
				q ,
				r ;

			double
				a =
					inB / inA ;

			double
				b =
					inC / inA ;

			double
				c =
					inD / inA ;

			// Substituting x = t - a/3 into the monic cubic removes the square term and leaves t³
			// + p t + q.
			p =
				- a * a / 3.0 +
				b ;

			q =
				2.0 *
				a * a * a / 27.0 -
				a * b / 3.0 +
				c ;

			// r expands to (q/2)² + (p/3)³. Its sign picks the case: positive means one real root
			// and a conjugate pair, zero means repeated real roots, and negative means three
			// distinct real roots.
			r =
				c * c / 4.0 -
				a * b * c / 6.0 +
				b * b * b / 27.0 +
				a * a * a * c / 27.0 -
				a * a * b * b / 108.0 ;

			if ( r > 0.0 )
			{
				double
					sr =
						Math.Sqrt( r ) ;

				outRoot1 =
					CubicRadical( - q / 2.0 +
					              sr ) +
					CubicRadical( - q / 2.0 -
					              sr ) ;

				// Dividing by (t - t1) leaves t² + t1 t + (t1² + p), and t1² + p equals -q/t1
				// because t1 is a root. When t1 is zero, q is zero too and the quotient is t² + p.
				if ( outRoot1.Real != 0.0 )
				{
					SearchQuadraticRoots( 1.0 ,
					                      outRoot1.Real ,
					                      - q / outRoot1.Real ,
					                      out outRoot2 ,
					                      out outRoot3 ) ;
				}
				else
				{
					SearchQuadraticRoots( 1.0 ,
					                      0.0 ,
					                      p ,
					                      out outRoot2 ,
					                      out outRoot3 ) ;
				}

				// Adding -a/3 undoes the substitution. For x³ - 1: p = 0, q = -1, r = 0.25, t1 =
				// 1, and t² + t + 1 gives -0.5 ± 0.866i.
				double
					s =
						- a / 3.0 ;

				outRoot1 +=
					s ;

				outRoot2 +=
					s ;

				outRoot3 +=
					s ;
			}
			else if ( r == 0.0 )
			{
				// When r is exactly zero, root1 is taken as sqrt(-p/3), and the other two come
				// from the same deflation and shift as above.
				outRoot1 =
					Math.Sqrt( - p / 3.0 ) ;

				if ( outRoot1.Real != 0.0 )
				{
					SearchQuadraticRoots( 1.0 ,
					                      outRoot1.Real ,
					                      - q / outRoot1.Real ,
					                      out outRoot2 ,
					                      out outRoot3 ) ;
				}
				else
				{
					SearchQuadraticRoots( 1.0 ,
					                      0.0 ,
					                      p ,
					                      out outRoot2 ,
					                      out outRoot3 ) ;
				}

				double
					s =
						- a / 3.0 ;

				outRoot1 +=
					s ;

				outRoot2 +=
					s ;

				outRoot3 +=
					s ;
			}
			else
			{
				// Three real roots in trigonometric form. Here p < 0, so r / (p³/27) is positive
				// and fi lies in [0, π]. For x³ - x: p = -1, q = 0, fi = π/2, and the cosines at
				// π/6, 5π/6 and 3π/2 give 1, -1 and 0.
				double
					fi ;

				double
					sp =
						Math.Sqrt( - p / 3.0 ) ;

				double
					tm =
						- q /
						( 2.0 *
						  Math.Sqrt( - p *
						             p *
						             p /
						             27.0 ) ) ;

				fi =
					Math.Atan2( Math.Sqrt( r /
					                       ( p * p * p /
					                         27.0 ) ) ,
					            tm ) ;

				double
					s =
						- a / 3.0 ;

				outRoot1 =
					2.0 *
					sp *
					Math.Cos( fi / 3.0 ) +
					s ;

				outRoot2 =
					2.0 *
					sp *
					Math.Cos( ( fi + 2.0 * Math.PI ) / 3.0 ) +
					s ;

				outRoot3 =
					2.0 *
					sp *
					Math.Cos( ( fi + 4.0 * Math.PI ) / 3.0 ) +
					s ;
			}

			return 3 ;
		}

		/// <summary>
		/// Search the roots of ax^4 + bx^3 + cx^2 + dx + e = 0.
		/// </summary>
		/// <param name="inA">a.</param>
		/// <param name="inB">b.</param>
		/// <param name="inC">c.</param>
		/// <param name="inD">d.</param>
		/// <param name="inE">e.</param>
		/// <param name="outRoot1">First root.</param>
		/// <param name="outRoot2">Second root.</param>
		/// <param name="outRoot3">Third root.</param>
		/// <param name="outRoot4">Fourth root.</param>
		/// <returns>Number of roots.</returns>
		public
		static
		int
		SearchQuarticRoots
		(
		double inA ,
		double inB ,
		double inC ,
		double inD ,
		double inE ,
		out Complex outRoot1 ,
		out Complex outRoot2 ,
		out Complex outRoot3 ,
		out Complex outRoot4
		)
		{
			outRoot1 =
				outRoot2 =
					outRoot3 =
						outRoot4 =
							Complex.Zero ;

			double []
				d ;

			// Zero leading coefficients lower the degree; the reduced cubic goes through the
			// eigenvalue search, not SearchCubicRoots.
			if ( inA == 0.0 )
			{
				if ( inB == 0.0 )
				{
					// Actually quadratic.
					return SearchQuadraticRoots( inC ,
					                             inD ,
					                             inE ,
					                             out outRoot1 ,
					                             out outRoot2 ) ;
				}

				// Actually cubic.
				d =
					new
						double [ ]
						{
							inE ,
							inD ,
							inC ,
							inB
						} ;
			}
			else
			{
				d =
					new
						double [ ]
						{
							inE ,
							inD ,
							inC ,
							inB ,
							inA
						} ;
			}

			Complex [ ]
				z =
					new
						Complex [ d.Length - 1 ] ;

			// If the QR iteration does not converge, the count is 0 and all outputs stay zero.
			if ( ! SearchRoots( d ,
			                    z ) )
			{
				return 0 ;
			}

			outRoot1 =
				z [ 0 ] ;

			outRoot2 =
				z [ 1 ] ;

			outRoot3 =
				z [ 2 ] ;

			// For a reduced cubic, z has three entries and outRoot4 stays zero; the return value
			// is the degree solved.
			if ( z.Length == 4 )
			{
				outRoot4 =
					z [ 3 ] ;
			}

			return
				z.Length ;
		}

		/// <summary>
		/// Search the roots of the polynomial.
		/// </summary>
		/// <param name="inCoeffs">Coefficients of the polynomial.</param>
		/// <param name="outRoots">Complex solutions.</param>
		/// <returns>True if the procedure is successful, False otherwise.</returns>
		public
		static
		bool
		SearchRoots
		(
		double [ ] inCoeffs ,
		Complex [ ] outRoots
		)
		{
			// The degree is one less than the coefficient count. The last coefficient divides
			// every companion entry, so it must be non-zero, and outRoots needs n - 1 slots.
			int
				n =
					inCoeffs.Length ;

			double [ , ]
				tP =
					new
						double [ n - 1 , n - 1 ] ;

			// The QR step consumes and overwrites the balanced matrix.
			SetCompanionMatrix( inCoeffs ,
			                    n - 1 ,
			                    tP ) ;

			BalanceCompanionMatrix( tP ,
			                        n - 1 ) ;

			return
				QRcompanion( tP ,
				             n - 1 ,
				             outRoots ) ;
		}

		/// <summary>
		/// Set the companion matrix.
		/// </summary>
		/// <param name="inCoeffs">Coefficients of the polynomial.</param>
		/// <param name="inDegree">Degree of the polynomial.</param>
		/// <param name="ioMatrix">Output matrix.</param>
		private
		static
		void
		SetCompanionMatrix
		(
		double [ ] inCoeffs ,
		int inDegree ,
		double [ , ] ioMatrix
		)
		{
			for
			( int k = 0 ;
			  k < inDegree ;
			  k ++ )
			{
				for
				( int l = 0 ;
				  l < inDegree ;
				  l ++ )
				{
					ioMatrix [ k , l ] =
						0.0 ;
				}
			}

			// Ones on the subdiagonal and -c_k/c_n in the last column give a matrix whose
			// characteristic polynomial is the monic input. For 2 - 3x + x² the matrix is [[0,
			// -2], [1, 3]], with eigenvalues 1 and 2.
			for
			( int k = 1 ;
			  k < inDegree ;
			  k ++ )
			{
				ioMatrix [ k , k - 1 ] =
					1.0 ;
			}

			for
			( int k = 0 ;
			  k < inDegree ;
			  k ++ )
			{
				ioMatrix [ k , inDegree - 1 ] =
					- inCoeffs [ k ] /
					inCoeffs [ inDegree ] ;
			}
		}

		/// <summary>
		/// Balance the companion matrix.
		/// </summary>
		/// <param name="ioMatrix">Matrix.</param>
		/// <param name="inDegree">Degree of the polynomial.</param>
		private
		static
		void
		BalanceCompanionMatrix
		(
		double [ , ] ioMatrix ,
		int inDegree
		)
		{
			// Powers of two change only exponents, so scaling adds no rounding error.
			double
				cRadix =
					2.0 ;

			bool
				flag =
					true ;

			double
				colNorm =
					0.0 ;

			double
				rowNorm =
					0.0 ;

			while ( flag )
			{
				flag =
					false ;

				for
				( int k = 0 ;
				  k < inDegree ;
				  k ++ )
				{
					int k2 ;

					// Only the subdiagonal and the last column are non-zero, so rowNorm sums the
					// off-diagonal entries of column k and colNorm sums those of row k.
					if ( k !=
					     inDegree - 1 )
					{
						rowNorm =
							Math.Abs( ioMatrix [ k + 1 , k ] ) ;
					}
					else
					{
						rowNorm =
							0.0 ;

						for
						( k2 = 0 ;
						  k2 < inDegree - 1 ;
						  k2 ++ )
						{
							rowNorm +=
								Math.Abs( ioMatrix [ k2 , inDegree - 1 ] ) ;
						}
					}

					if ( k == 0 )
					{
						colNorm =
							Math.Abs( ioMatrix [ 0 , inDegree - 1 ] ) ;
					}
					else if ( k == inDegree - 1 )
					{
						colNorm =
							Math.Abs( ioMatrix [ k , k - 1 ] ) ;
					}
					else
					{
						colNorm =
							Math.Abs( ioMatrix [ k , k - 1 ] ) +
							Math.Abs( ioMatrix [ k , inDegree - 1 ] ) ;
					}

					if ( ( rowNorm != 0.0 )  &&
					     ( colNorm != 0.0 ) )
					{
						double
							g =
								colNorm /
								cRadix ;

						double
							f =
								1.0 ;

						double
							s =
								rowNorm +
								colNorm ;

						// f becomes the power of two that brings the two norms within a factor of
						// the radix of each other.
						while ( rowNorm <
						        g )
						{
							f *=
								cRadix ;

							rowNorm *=
								cRadix ;
						}

						g =
							colNorm *
							cRadix ;

						while ( rowNorm >
						        g )
						{
							f /=
								cRadix ;

							rowNorm /=
								cRadix ;
						}

						// Scaling is applied only when it cuts the combined norm by more than 5
						// percent, which is what lets the sweeps stop. Dividing row k by f and
						// multiplying column k by f is a similarity transform, so the eigenvalues
						// do not change.
						if ( ( colNorm +
						       rowNorm ) <
						     ( 0.95 * s * f ) )
						{
							flag =
								true ;

							g =
								1.0 / f ;

							if ( k == 0 )
							{
								ioMatrix [ 0 , inDegree - 1 ] *=
									g ;
							}
							else
							{
								ioMatrix [ k , k - 1 ] *=
									g ;

								ioMatrix [ k , inDegree - 1 ] *=
									g ;
							}

							if ( k == inDegree - 1 )
							{
								for
								( k2 = 0 ;
								  k2 < inDegree ;
								  k2 ++ )
								{
									ioMatrix [ k2 , k ] *=
										f ;
								}
							}
							else
							{
								ioMatrix [ k + 1 , k ] *=
									f ;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Search the eigenvalues of a Hessenberg reduced matrix by using
		/// the QR algorithm with shift origin.
		/// </summary>
		/// <param name="inMatrix">Matrix.</param>
		/// <param name="inDegree">Degree of the polynomial.</param>
		/// <param name="outRoots">Roots.</param>
		/// <returns>True if the procedure is successful, False otherwise.</returns>
		private
		static
		bool
		QRcompanion
		(
		double [ , ] inMatrix ,
		int inDegree ,
		Complex [ ] outRoots
		)
		{
			// A subdiagonal entry counts as zero when it is below epsilon times the sum of its two
			// diagonal neighbours.
			double
				epsillon =
					DoubleEpsilon ;

			// shift accumulates the exceptional shifts subtracted from the diagonal and is added
			// back to every stored eigenvalue.
			double
				shift =
					0.0 ;

			int
				k ,
				k2 ,
				k3 ,
				k4 ,
				k5 ,
				itt ;

			double
				a ,
				b ,
				c ,
				r ,
				p =
					0.0 ,
				q =
					0.0 ,
				s ,
				x =
					0.0 ,
				y ,
				t ,
				w ,
				z ;

			double
				p1 =
					0.0 ,
				p2 =
					0.0 ;

			bool
				notlast ;

			int
				n =
					inDegree ;

			// n is the size of the active leading block. Each deflation stores eigenvalues at its
			// end and shrinks it; the search succeeds when n reaches zero.
			while ( true )
			{
				if ( n == 0 )
				{
					return true ;
				}

				itt =
					0 ;

				while ( true )
				{
					// Scanning upward, k stops just below a negligible subdiagonal entry, or at 1
					// if there is none, and so marks the top (1-based) of the unreduced block.
					for
					( k = n ;
					  k >= 2 ;
					  k -- )
					{
						x =
							Math.Abs( inMatrix [ k - 1 , k - 2 ] ) ;

						z =
							Math.Abs( inMatrix [ k - 2 , k - 2 ] ) ;

						y =
							Math.Abs( inMatrix [ k - 1 , k - 1 ] ) ;

						if ( x <=
						     ( epsillon * ( z + y ) ) )
						{
							break ;
						}
					}

					t =
						inMatrix [ n - 1 , n - 1 ] ;

					// A split right above the last row isolates a 1×1 block whose diagonal plus
					// shift is a real eigenvalue.
					if ( k == n )
					{
						outRoots [ n - 1 ] =
							new
								Complex( t +
								         shift ,
								         0.0 ) ;

						n =
							n - 1 ;

						break ;
					}

					w =
						inMatrix [ n - 2 , n - 2 ] ;

					r =
						inMatrix [ n - 2 , n - 1 ] * inMatrix [ n - 1 , n - 2 ] ;

					// A bottom 2×2 block has eigenvalues t + p1 ± sqrt(p2), where r is the product
					// of its off-diagonals. In the real case w takes the sign of p1 to avoid
					// cancellation, and the second root t - r/w comes from the product of the
					// pair.
					if ( k == n - 1 )
					{
						p1 =
							( w - t ) / 2.0 ;

						p2 =
							p1 * p1 + r ;

						w =
							Math.Sqrt( Math.Abs( p2 ) ) ;

						t +=
							shift ;

						if ( p2 >
						     0.0 )
						{
							if ( p1 <
							     0.0 )
							{
								w =
									- w ;
							}

							w +=
								p1 ;

							outRoots [ n - 1 ] =
								new
									Complex( t - r / w ,
									         0.0 ) ;

							outRoots [ n - 2 ] =
								new
									Complex( t + w ,
									         0.0 ) ;
						}
						else
						{
							outRoots [ n - 1 ] =
								new
									Complex( t + p1 ,
									         - w ) ;

							outRoots [ n - 2 ] =
								new
									Complex( t + p1 ,
									         w ) ;
						}

						n =
							n - 2 ;

						break ;
					}

					// Sixty iterations without a split counts as failure; eigenvalues already
					// stored stay in outRoots.
					if ( itt ==
					     60 )
					{
						// No convergence after 60 itterations.
						return false ;
					}

					// On iterations 10, 20, 30 and so on, the bottom diagonal t is subtracted from
					// the active diagonal and recorded in shift, and w, t and r are rebuilt from
					// the last two subdiagonals to break a stall. The block is at least 3×3 here,
					// so n - 3 is a valid index.
					if
					( ( itt %
					    10 ) ==
					  0 )
					{
						if ( itt >
						     0 )
						{
							shift +=
								t ;

							for
							( k2 = 1 ;
							  k2 <= n ;
							  k2 ++ )
							{
								inMatrix [ k2 - 1 , k2 - 1 ] -=
									t ;
							}

							s =
								Math.Abs( inMatrix [ n - 1 , n - 2 ] ) +
								Math.Abs( inMatrix [ n - 2 , n - 3 ] ) ;

							w =
								0.75 * s ;

							t =
								w ;

							r =
								- 0.4375 * s * s ;
						}
					}

					itt ++ ;

					// Searches upward for the start row k2 of the double-shift sweep. p, q and r
					// are the scaled first column of the shifted product, and the loop stops at k
					// or where the subdiagonal above is negligible against them.
					for
					( k2 = n - 2 ;
					  k2 >= k ;
					  k2 -- )
					{
						z =
							inMatrix [ k2 - 1 , k2 - 1 ] ;

						y =
							t -
							z ;

						s =
							w -
							z ;

						p =
							inMatrix [ k2 - 1 , k2 ] +
							( y * s -
							  r ) /
							inMatrix [ k2 , k2 - 1 ] ;

						q =
							inMatrix [ k2 , k2 ] -
							z -
							y -
							s ;

						r =
							inMatrix [ k2 + 1 , k2 ] ;

						s =
							Math.Abs( p ) +
							Math.Abs( q ) +
							Math.Abs( r ) ;

						p /=
							s ;

						q /=
							s ;

						r /=
							s ;

						if ( k2 == k )
						{
							break ;
						}

						a =
							Math.Abs( inMatrix [ k2 - 1 , k2 - 2 ] ) ;

						b =
							Math.Abs( inMatrix [ k2 - 2 , k2 - 2 ] ) ;

						c =
							Math.Abs( inMatrix [ k2 , k2 ] ) ;

						if ( ( a *
						       ( Math.Abs( q ) +
						         Math.Abs( r ) ) ) <=
						     ( epsillon *
						       Math.Abs( p ) *
						       ( b +
						         c ) ) )
						{
							break ;
						}
					}

					// Clears the entries two and three below the diagonal from k2 on, so bulge
					// fill from the previous sweep is not carried into this one.
					for
					( k3 = k2 + 2 ;
					  k3 <= n ;
					  k3 ++ )
					{
						inMatrix [ k3 - 1 , k3 - 3 ] =
							0.0 ;
					}

					for
					( k3 = k2 + 3 ;
					  k3 <= n ;
					  k3 ++ )
					{
						inMatrix [ k3 - 1 , k3 - 4 ] =
							0.0 ;
					}

					// Chases the bulge down with Householder reflections on three rows, or on two
					// rows at the last step, where notlast is false.
					for
					( k3 = k2 ;
					  k3 <= n - 1 ;
					  k3 ++ )
					{
						notlast =
							( k3 !=
							  n - 1 ) ;

						if ( k3 !=
						     k2 )
						{
							p =
								inMatrix [ k3 - 1 , k3 - 2 ] ;

							q =
								inMatrix [ k3 , k3 - 2 ] ;

							r =
								( notlast ?
								  inMatrix [ k3 + 1 , k3 - 2 ] :
								  0.0 ) ;

							x =
								Math.Abs( p ) +
								Math.Abs( q ) +
								Math.Abs( r ) ;

							if ( x ==
							     0.0 )
							{
								continue ;
							}

							p /=
								x ;

							q /=
								x ;

							r /=
								x ;
						}

						s =
							Math.Sqrt( p * p +
							           q * q +
							           r * r ) ;

						if ( p <
						     0.0 )
						{
							s =
								- s ;
						}

						// The reflection leaves -s·x on the subdiagonal. On the first step of a
						// sweep that starts below k, the existing entry is negated instead.
						if ( k3 !=
						     k2 )
						{
							inMatrix [ k3 - 1 , k3 - 2 ] =
								- s * x ;
						}
						else if ( k != k2 )
						{
							inMatrix [ k3 - 1 , k3 - 2 ] =
								- inMatrix [ k3 - 1 , k3 - 2 ] ;
						}

						p +=
							s ;

						x =
							p / s ;

						y =
							q / s ;

						z =
							r / s ;

						q /=
							p ;

						r /=
							p ;

						for
						( k4 = k3 ;
						  k4 <= n ;
						  k4 ++ )
						{
							p =
								inMatrix [ k3 - 1 , k4 - 1 ] +
								q * inMatrix [ k3 , k4 - 1 ] ;

							if ( notlast )
							{
								p +=
									r * inMatrix [ k3 + 1 , k4 - 1 ] ;

								inMatrix [ k3 + 1 , k4 - 1 ] -=
									p * z ;
							}

							inMatrix [ k3 , k4 - 1 ] -=
								p * y ;

							inMatrix [ k3 - 1 , k4 - 1 ] -=
								p * x ;
						}

						// From the right, only rows k through min(k3 + 3, n) can be non-zero in
						// these columns of the Hessenberg matrix.
						if ( ( k3 + 3 ) <
						     n )
						{
							k4 =
								k3 + 3 ;
						}
						else
						{
							k4 =
								n ;
						}

						for
						( k5 = k ;
						  k5 <= k4 ;
						  k5 ++ )
						{
							p =
								x * inMatrix [ k5 - 1 , k3 - 1 ] +
								y * inMatrix [ k5 - 1 , k3 ] ;

							if ( notlast )
							{
								p +=
									z * inMatrix [ k5 - 1 , k3 + 1 ] ;

								inMatrix [ k5 - 1 , k3 + 1 ] -=
									p * r ;
							}

							inMatrix [ k5 - 1 , k3 ] -=
								p * q ;

							inMatrix [ k5 - 1 , k3 - 1 ] -=
								p ;
						}
					}
				}
			}
		}
	}
}
