/*
 * Minimizes a caller-supplied function of a fixed number of variables with a quasi-Newton (BFGS)
 * method, calling the caller's gradient callback for derivatives. The constructor captures the
 * dimension and both callbacks, and the settable properties tune stopping tolerance, iteration
 * limits and line-search rules before SearchMinimum runs. SearchMinimum keeps an inverse-Hessian
 * estimate in packed triangular form and steps along its descent direction using a bracketing line
 * search. It then updates the estimate from the change in gradient and finally stores the value,
 * gradient, counts and last improvement read back by the read-only properties.
 */
using System;

namespace ZalsaNia.Kernel.MX.Solvers
{
	public sealed class BFGSMinimizer
	{
		/// <summary>
		/// Allocates ResultGradient at the given dimension; SearchMinimum indexes inX0, outMin and
		/// the callback arrays from 0 to dimension - 1.
		/// </summary>
		public BFGSMinimizer(int inDimension, Func<Double[], Double> inFunction, Action<Double[], Double[]> inGradient)
		{
			this.dimension = inDimension;
			this.function  = inFunction;
			this.gradient  = inGradient;
			this.resultGradient = new Double[inDimension];
		}
		
		public int MaxIterationCount
		{
			get{return this.maxIterationCount;}
			set{ this.maxIterationCount = value;}
		}
		public int MaxLinearSearchIterationCount
		{
			get{return this.maxLinearSearchIterationCount;}
			set{this.maxLinearSearchIterationCount = value;}
		}
		public Double Precision
		{
			get{return this.precision;}
			set{this.precision = value;}
		}
		public Double LinearSearchStartLength
		{
			get{return this.linearSearchStartLength;}
			set{this.linearSearchStartLength = value;}
		}
		public Double ArmijoCoefficient
		{
			get{return this.armijo;}
			// Clamped to [0, 1]; a trial step fails sufficient decrease when f - f0 exceeds armijo
			// * step * initial slope.
			set{this.armijo = Math.Min(1.0, Math.Max(0.0, value));}
		}
		public Double WolfeCoefficient
		{
			get{return this.wolfe;}
			// Clamped to [0, 1]; a step that passes the Armijo test is accepted only once its
			// slope along d is at least wolfe times the initial slope.
			set{this.wolfe = Math.Min(1.0, Math.Max(0.0, value));}
		}
		/// <summary>
		/// When true, each trial's slope is estimated as (f - f0) / step, and the gradient callback
		/// runs only on the chosen point.
		/// </summary>
		public bool UseGoldsteinPrice
		{
			get{return this.useGoldsteinPrice;}
			set{this.useGoldsteinPrice = value;}
		}
		public bool UseCubicInterpolation
		{
			get{return this.useCubicInterpolation;}
			set{this.useCubicInterpolation = value;}
		}
		public Double LinearSearchLengthContactionFactor
		{
			get{return this.linearSearchLengthContactionFactor;}
			// Clamped to [0, 0.9999]; without a usable cubic step the next trial is lower + factor
			// * (upper - lower), so 0.5 with bracket [0, 1] tries 0.5.
			set{this.linearSearchLengthContactionFactor = Math.Min(0.9999, Math.Max(0.0, value));}
		}
		public bool HasConverged
		{
			get{return this.converged;}
		}
		public int IterationCount
		{
			get{return this.iterationCount;}
		}
		public int MaxLinearIterationCount
		{
			get{return this.maxLinearIterationCount;}
		}
		public Double ResultValue
		{
			get{return this.resultValue;}
		}
		public Double[] ResultGradient
		{
			get{return this.resultGradient;}
		}
		public Double LastVariation
		{
			get{return this.lastVariation;}
		}

		/// <summary>
		/// Maps (row, column) of a symmetric matrix to its packed lower-triangle slot, swapping the
		/// two when column exceeds row; (2,1) and (1,2) both give 2*3/2 + 1 = 4.
		/// </summary>
		private static int GetTriangularMatrixIndex(int inLine, int inColumn)
		{
			if(inColumn <= inLine)
			{
				return ( inLine * ( inLine + 1 ) ) / 2 + inColumn;
			}
			return ( inColumn * ( inColumn + 1 ) ) / 2 + inLine;
		}
		
		/// <summary>
		/// Returns true only if every gradient component came within Precision; otherwise stops
		/// after MaxIterationCount iterations or a line search with no improvement, still writing
		/// the last accepted point to outMin.
		/// </summary>
		public bool SearchMinimum(Double[] inX0, Double[] outMin)
		{
			Double[] x = new Double[this.dimension];
			Double[] x0 = new Double[this.dimension];
			Double[] g = new Double[this.dimension];
			Double[] g0 = new Double[this.dimension];
			Double[] p = new Double[this.dimension];
			Double[] d = new Double[this.dimension];
			Double[] y = new Double[this.dimension];
			Double[] Hy = new Double[this.dimension];
			
			// Packed lower triangle of n(n+1)/2 entries, starting as the identity.
			Double[] H = new Double[this.dimension *(this.dimension +1) / 2];
			
			// Local step carried across outer iterations, so each line search starts from the step
			// the previous one accepted.
			Double linearSearchStartLength = this.linearSearchStartLength;
			Double f0;
			Double f = 0.0;
			Double g0_d;
			Double g0_g0;
			Double xm_g0 = 0.0;
			Double alpha_xm;
			Double d_y;
			Double yHy;
			this.converged = false;
			this.maxLinearIterationCount = 0;
			int hessianMatrixIndex = 0;
			
			for(int i = 0; i < this.dimension; ++i)
			{
				x[i] = inX0[i];
				for(int j = 0; j < i; ++j)
				{
					H[hessianMatrixIndex] = 0.0;
					++hessianMatrixIndex;
				}
				H[hessianMatrixIndex++] = 1.0;
			}
			
			f0 = this.function(x);
			this.gradient(x, g);

			this.iterationCount = 1;
			while(iterationCount <= this.maxIterationCount)
			{
				this.converged = true;
				for(int i = 0; i < dimension; ++i)
				{
					if(Math.Abs(g[i]) > this.precision)
					{
						this.converged = false;
						break;
					}
				}
				if(this.converged)
				{
					break;
				}
				
				g0_g0 = 0.0;
				
				// d = -H g, then scaled to unit length; g0_g0 temporarily holds its squared norm.
				for(int i = 0; i < dimension; ++i)
				{
					d[i] = 0.0;
					for(int j = 0; j < dimension; ++j)
					{
						d[i] -= H[BFGSMinimizer.GetTriangularMatrixIndex(i, j)] * g[j];
					}
					g0_g0 += d[i] * d[i];
				}

				g0_g0 = 1.0 / Math.Sqrt(g0_g0);
				for(int i = 0; i < dimension; ++i)
				{
					d[i] *= g0_g0;
				}
				
				g0_d = 0.0;
				g0_g0 = 0;
				for(int i = 0; i < dimension; ++i)
				{
					g0_d += g[i] * d[i];
					g0_g0 += g[i] * g[i];
				}
				g0_g0 = 1.0 / Math.Sqrt(g0_g0);

				// Cosine between g and d; above -0.05 the direction is nearly orthogonal or
				// uphill, so H is reset and d becomes the unit steepest-descent direction.
				if(g0_g0 * g0_d > -0.05)
				{
					hessianMatrixIndex = 0;
					for(int i = 0; i < dimension; ++i)
					{
						d[i] = g0_g0 * -g[i];
						for(int j = 0; j < i; ++j)
						{
							H[hessianMatrixIndex] = 0.0;
							++hessianMatrixIndex;
						}
						H[hessianMatrixIndex++] = 1.0;
					}
				}
				
				// xm_g0 is the lower bracket (slope still too steep), alpha_xm the upper bracket
				// (Armijo failed, unset while MaxValue), and xm_f0/xm_d track the best value and
				// step seen.
				xm_g0 = 0.0;
				alpha_xm = Double.MaxValue;
				Double xm_f0 = f0;
				Double xm_d = linearSearchStartLength;
				bool xmIsP = false;
				int k2;
				for(k2 = 1; k2 <= this.maxLinearSearchIterationCount; ++k2)
				{
					for(int i = 0; i < dimension; ++i)
					{
						x0[i] = x[i] + linearSearchStartLength * d[i];
					}
					f = this.function(x0);
					Double u;
					if(this.useGoldsteinPrice)
					{
						u = (f - f0) / linearSearchStartLength;
					}
					else
					{
						this.gradient(x0, g0);
						u = 0.0;
						for(int i = 0; i < dimension; ++i)
						{
							u += g0[i] * d[i];
						}
					}
					// p keeps g0 as it stood at the best trial, reused if the search runs out.
					if(f < xm_f0)
					{
						xm_f0 = f;
						xm_d = linearSearchStartLength;
						for(int i = 0; i < dimension; ++i)
						{
							p[i] = g0[i];
						}
					}
					bool interpolate = false;
					if(f - f0 > this.armijo * linearSearchStartLength * g0_d)
					{
						alpha_xm = linearSearchStartLength;
						interpolate = true;
					}
					else
					{
						// Decrease is sufficient but the slope is still too steep: raise the lower
						// bound, and with no upper bound yet grow the step tenfold, e.g. 1, 10,
						// 100.
						if(u < this.wolfe * g0_d)
						{
							xm_g0 = linearSearchStartLength;
							if(alpha_xm != Double.MaxValue)
							{
								interpolate = true;
							}
							else
							{
								linearSearchStartLength *= 10.0;
							}
						}
						else
						{
							// Both conditions hold, so the trial point is accepted as is.
							xmIsP = true;
							break;
						}
					}
					if(interpolate)
					{
						bool useLinear = true;
						if(this.useCubicInterpolation)
						{
							// Cubic through the bracket from f0, f, g0_d and u; its root delta
							// sets the step only if it lies in [0, 1].
							Double pp = (alpha_xm - xm_g0) * (g0_d + u) + 2.0 * (f0 - f);
							Double qq = 3.0 * (f - f0) - (alpha_xm - xm_g0) * (2.0 * g0_d + u);
							Double acc = (alpha_xm - xm_g0) * g0_d;
							Double qq2 = qq * qq - 3.0 * pp * acc;
							if(qq2 >= 0.0)
							{
								Double delta = (-qq + Math.Sqrt(qq2)) / (3.0 * pp);
								if(delta >= 0.0 && delta <= 1.0)
								{
									linearSearchStartLength = xm_g0 + delta * (alpha_xm - xm_g0);
									useLinear = false;
								}
							}
						}
						if(useLinear)
						{
							linearSearchStartLength = xm_g0 + this.linearSearchLengthContactionFactor * (alpha_xm - xm_g0);
						}
					}
				}
				if(xmIsP)
				{
					if(this.useGoldsteinPrice)
					{
						this.gradient(x0, g0);
					}
				}
				else
				{
					// Trials ran out: stop the outer loop if nothing beat f0, otherwise fall back
					// to the best trial point.
					if(!(xm_f0 < f0))
					{
						break;
					}
					linearSearchStartLength = xm_d;
					f = xm_f0;
					
					for(int i = 0; i < dimension; ++i)
					{
						x0[i] = x[i] + linearSearchStartLength * d[i];
					}
					if(useGoldsteinPrice)
					{
						this.gradient(x0, g0);
					}
					else
					{
						for(int i = 0; i < dimension; ++i)
						{
							g0[i] = p[i];
						}
					}
					xmIsP = true;
				}
				// A search that ran out leaves k2 at MaxLinearSearchIterationCount + 1.
				if(k2 > maxLinearIterationCount)
				{
					maxLinearIterationCount = k2;
				}

				d_y = 0.0;
				for(int i = 0; i < dimension; ++i)
				{
					y[i] = g0[i] - g[i];
					d_y += y[i] * d[i];
				}
				yHy = 0.0;
				for(int i = 0; i < dimension; ++i)
				{
					Hy[i] = 0.0;
					for(int j = 0; j < dimension; ++j)
					{
						int index = BFGSMinimizer.GetTriangularMatrixIndex(i, j);
						yHy += y[i] * y[j] * H[index];
						Hy[i] += H[index] * y[j];
					}
				}

				// Update H += ((1 + yHy/dy) d d^T - d (Hy)^T - (Hy) d^T) / dy with y the gradient
				// change, written to the lower triangle only since the update is symmetric.
				Double compute_fd = 1.0 + yHy / d_y;
				hessianMatrixIndex = 0;

				for(int i = 0; i < dimension; ++i)
				{
					for(int j = 0; j <= i; ++j)
					{
						H[hessianMatrixIndex] += (compute_fd * d[i] * d[j] - d[i] * Hy[j] - d[j] * Hy[i]) / d_y;
						++hessianMatrixIndex;
					}
				}

				for(int i = 0; i < dimension; ++i)
				{
					x[i] = x0[i];
					g[i] = g0[i];
				}
				// Improvement of this iteration, exposed as LastVariation.
				this.lastVariation = f0 - f;
				f0 = f;
				++this.iterationCount;
			}
			for(int i = 0; i < dimension; ++i)
			{
				outMin[i] = x[i];
				this.resultGradient[i] = g[i];
			}
			this.resultValue = f0;
			return this.converged;
		}
		
		
		private int dimension;
		private Func<Double[], Double> function;
		private Action<Double[], Double[]> gradient;
		
		private int maxIterationCount = 200;
		private int maxLinearSearchIterationCount = 40;

		private Double precision = 1e-6;
		private Double linearSearchStartLength = 1.0;
		private Double armijo = 0.0001;
		private Double wolfe = 0.9;
		private bool useGoldsteinPrice;
		private bool useCubicInterpolation = true;
		private Double linearSearchLengthContactionFactor = 0.5;
		
		private bool converged;
		private int iterationCount;
		private int maxLinearIterationCount;
		private Double resultValue;
		private Double[] resultGradient;
		private Double lastVariation;
	}
}
