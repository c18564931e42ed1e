namespace ZalsaNia.Kernel.MX.Algebra
{
	/// <summary>
	/// Modified Gram-Schmidt with pivoting on the largest remaining norm. The list is reduced in
	/// place to an orthonormal basis.
	/// </summary>
	public class BasisFinder
	{
		// Variables
		private readonly ZalsaNia.Kernel.SX.Version version;
		private double absoluteNormPrecision = 1e-10;
		private double relativeNormPrecision = 1e-6;

		public BasisFinder(ZalsaNia.Kernel.SX.Version inVersion)
		{
			version = inVersion;
		}

		internal SX.Version Version
		{
			get
			{
				return version;
			}
		}

		public double AbsoluteNormPrecision
		{
			get
			{
				return absoluteNormPrecision;
			}
			set
			{
				absoluteNormPrecision = value;
			}
		}

		public double RelativeNormPrecision
		{
			get
			{
				return relativeNormPrecision;
			}
			set
			{
				relativeNormPrecision = value;
			}
		}

		public void Find(ZalsaNia.Kernel.MX.Algebra.VectorList ioVectors)
		{
			if (ioVectors.IsEmpty)
			{
				return;
			}

			double threshold = 0.0;

			// The norms are recomputed on each pass because earlier projections changed the
			// remaining vectors.
			ZalsaNia.Kernel.SX.Collections.DoubleList sqrNorms = new ZalsaNia.Kernel.SX.Collections.DoubleList(ioVectors.Count, ioVectors.Count, 0.0); // Square of the norm of the vectors

			for (int iouterVector = 0; iouterVector < ioVectors.Count; iouterVector++)
			{
				// compute the initial norms (updated values)
				for (int k = iouterVector; k < ioVectors.Count; k++)
				{
					sqrNorms[k] = ioVectors[k].SqrNorm;
				}

				if (iouterVector == 0)
				{
					// Compute the elimination threshold (we will not keep vectors of square norm less than this)
					double absoluteThreshold = ZalsaNia.Kernel.SX.Math.Sqr(absoluteNormPrecision);
					double relativeThreshold = ZalsaNia.Kernel.SX.Math.Sqr(relativeNormPrecision) * sqrNorms.FindMaxValueAbs();

					threshold = System.Math.Max(absoluteThreshold, relativeThreshold);
				}

				// Discard little vectors
				for (int i = ioVectors.Count - 1; i >= iouterVector; i--)
				{
					if (sqrNorms[i] < threshold)
					{
						ioVectors.RemoveAt(i);
						sqrNorms.RemoveAt(i);
					}
				}

				// All the vectors are discarded case
				if (ioVectors.Count == iouterVector)
				{
					return;
				}

				// look for the vector of maximum norm
				int imaxSqrNorm = iouterVector;
				double maxSqrNorm = sqrNorms[iouterVector];
				for (int i = iouterVector + 1; i < ioVectors.Count; i++)
				{
					if (sqrNorms[i] > maxSqrNorm)
					{
						imaxSqrNorm = i;
						maxSqrNorm = sqrNorms[i];
					}
				}

				// swap it with the current vector
				if (imaxSqrNorm != iouterVector)
				{
					ioVectors.Swap(iouterVector, imaxSqrNorm);
					sqrNorms.Swap(iouterVector, imaxSqrNorm);
				}

				// normalize the vector
				ioVectors[iouterVector].Multiply(1.0 / System.Math.Sqrt(sqrNorms[iouterVector]));

				// Subtract the current vector from all the other vectors
				for (int iva = iouterVector + 1; iva < ioVectors.Count; iva++)
				{
					// Removes the component along the newly normalised vector, leaving each
					// remaining vector orthogonal to it.
					ioVectors[iva].Subtract(ioVectors[iouterVector] * ioVectors[iva], ioVectors[iouterVector]);
				}
			}
		}
	}
}
