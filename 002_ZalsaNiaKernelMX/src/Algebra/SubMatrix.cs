/*
 * Presents chosen rows and columns of another IMatrix as a matrix of its own, without copying
 * values. Each read maps the local index (i, j) through rowsIndexes[i] and columnsIndexes[j] into
 * the main matrix, so changes to the main matrix show through. The dimensions are the lengths of
 * the index lists, and nothing here checks that the lists are ordered, distinct or in range.
 * Norms, searches and products are plain loops over the mapped elements.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	using System;

	using ZalsaNia.Kernel.SX;
	using ZalsaNia.Kernel.SX.Collections;

	public sealed class SubMatrix : IMatrix, ICloneable
	{
		/// <summary>
		/// Keeps the given lists and main matrix by reference, so later changes to either list
		/// change the view's shape and mapping.
		/// </summary>
		public SubMatrix(IMatrix inMainMatrix, IntList inRowsIndexes, IntList inColumnsIndexes)
		{
			mainMatrix = inMainMatrix;
			rowsIndexes = inRowsIndexes;
			columnsIndexes = inColumnsIndexes;
		}

		/// <summary>
		/// Builds new IntList objects from the original's lists, while the main matrix itself stays
		/// shared.
		/// </summary>
		public SubMatrix(SubMatrix inOriginal)
		{
			mainMatrix = inOriginal.mainMatrix;
			rowsIndexes = new IntList(inOriginal.rowsIndexes);
			columnsIndexes = new IntList(inOriginal.columnsIndexes);
		}

		public IMatrix MainMatrix
		{
			get
			{
				return this.mainMatrix;
			}

			set
			{
				this.mainMatrix = value;
			}
		}

		public IntList RowsIndexes
		{
			get
			{
				return this.rowsIndexes;
			}

			set
			{
				this.rowsIndexes = value;
			}
		}

		public IntList ColumnsIndexes
		{
			get
			{
				return this.columnsIndexes;
			}

			set
			{
				this.columnsIndexes = value;
			}
		}

		public int RowCount
		{
			get
			{
				return this.rowsIndexes.Count;
			}
		}

		public int ColumnCount
		{
			get
			{
				return this.columnsIndexes.Count;
			}
		}

		public double this[int inI, int inJ]
		{
			get
			{
				return this.mainMatrix[this.rowsIndexes[inI], this.columnsIndexes[inJ]];
			}
		}

		/// <summary>
		/// Maps the row once, then writes local element j to inOutOffset + j * inOutStride. For
		/// example, offset 2 and stride 3 over three columns fill positions 2, 5 and 8.
		/// </summary>
		public void CopyRowTo(int inI, int inOutOffset, int inOutStride, double[] outValues)
		{
			int columnCount = this.ColumnCount;
			int realI = this.rowsIndexes[inI];
			for (int j = 0; j < columnCount; j++)
				outValues[inOutOffset + j * inOutStride] = this.mainMatrix[realI, this.columnsIndexes[j]];
		}

		public void CopyColumnTo(int inJ, int inOutOffset, int inOutStride, double[] outValues)
		{
			int rowCount = this.RowCount;
			int realJ = this.columnsIndexes[inJ];
			for (int i = 0; i < rowCount; i++)
				outValues[inOutOffset + i * inOutStride] = this.mainMatrix[this.rowsIndexes[i], realJ];
		}

		/// <summary>
		/// Adds SX.Math.Sqr of every mapped element, so an empty view gives 0.
		/// </summary>
		public double GetSqrNorm()
		{
			double sqrNorm = 0.0;
			for (int i = 0; i < this.rowsIndexes.Count; i++)
			{
				int realI = this.rowsIndexes[i];
				for (int j = 0; j < this.columnsIndexes.Count; j++)
					sqrNorm += SX.Math.Sqr(this.mainMatrix[realI, this.columnsIndexes[j]]);
			}

			return sqrNorm;
		}

		/// <summary>
		/// Returns the largest row sum of absolute values. Rows (1, -2) and (3, 0) both sum to 3,
		/// giving 3, and a view with no rows returns 0.
		/// </summary>
		public double GetInfinityNorm()
		{
			double infNorm = 0.0;
			for (int i = 0; i < this.rowsIndexes.Count; i++)
			{
				int realI = this.rowsIndexes[i];
				double rowAbsSum = 0.0;
				for (int j = 0; j < this.columnsIndexes.Count; j++)
					rowAbsSum += System.Math.Abs(this.mainMatrix[realI, this.columnsIndexes[j]]);

				if (rowAbsSum > infNorm)
					infNorm = rowAbsSum;
			}

			return infNorm;
		}

		/// <summary>
		/// Starting from 0 means an empty or all-zero view returns 0.
		/// </summary>
		public double FindMaxValueAbs()
		{
			double maxVal = 0.0;
			for (int i = 0; i < this.rowsIndexes.Count; i++)
			{
				for (int j = 0; j < this.columnsIndexes.Count; j++)
				{
					double absVal = System.Math.Abs(this.mainMatrix[this.rowsIndexes[i], this.columnsIndexes[j]]);
					if (absVal > maxVal)
						maxVal = absVal;
				}
			}

			return maxVal;
		}

		/// <summary>
		/// The reported indexes are local to the view. The strict comparison keeps the first
		/// maximum in row order, and an empty or all-zero view reports (0, 0).
		/// </summary>
		public double FindMaxValueAbs(out int outI, out int outJ)
		{
			int i0 = 0;
			int j0 = 0;
			double maxVal = 0.0;
			for (int i = 0; i < this.rowsIndexes.Count; i++)
			{
				for (int j = 0; j < this.columnsIndexes.Count; j++)
				{
					double absVal = System.Math.Abs(this.mainMatrix[this.rowsIndexes[i], this.columnsIndexes[j]]);
					if (absVal > maxVal)
					{
						i0 = i;
						j0 = j;
						maxVal = absVal;
					}
				}
			}

			outI = i0;
			outJ = j0;
			return maxVal;
		}

		/// <summary>
		/// Column sums use local indexes through the indexer. Ties keep the earliest column, and
		/// all-zero columns give column 0 with a norm of 0.
		/// </summary>
		public double FindMaxColumnSqrNorm(out int outJ)
		{
			outJ = 0;
			double maxColumnSqrNorm = 0.0;

			int rowCount = this.RowCount;
			int columnCount = this.ColumnCount;

			for (int j = 0; j < columnCount; j++)
			{
				double columnSqrNorm = 0.0;
				for (int i = 0; i < rowCount; i++)
					columnSqrNorm += SX.Math.Sqr(this[i, j]);

				if (columnSqrNorm > maxColumnSqrNorm)
				{
					outJ = j;
					maxColumnSqrNorm = columnSqrNorm;
				}
			}

			return maxColumnSqrNorm;
		}

		/// <summary>
		/// With inTranspose, a 2 by 3 view needs an input of length 2 and an output of length 3;
		/// without it, the lengths are 3 and 2. Output entries are overwritten, not added to.
		/// </summary>
		public void ComputeVectorProduct(Vector inVector, bool inTranspose, Vector outProductVector)
		{
			int rowCount = this.RowCount;
			int columnCount = this.ColumnCount;

			if (inTranspose)
			{
				if (inVector.Count != rowCount || outProductVector.Count != columnCount)
					throw new Exception("Incompatible dimensions.");

				for (int i = 0; i < columnCount; i++)
				{
					double pval = 0.0;
					for (int j = 0; j < rowCount; j++)
						pval += this[j, i] * inVector[j];

					outProductVector[i] = pval;
				}
			}
			else
			{
				if (inVector.Count != columnCount || outProductVector.Count != rowCount)
					throw new Exception("Incompatible dimensions.");

				for (int i = 0; i < rowCount; i++)
				{
					double pval = 0.0;
					for (int j = 0; j < columnCount; j++)
						pval += this[i, j] * inVector[j];

					outProductVector[i] = pval;
				}
			}
		}

		/// <summary>
		/// Goes through the copy constructor, so the clone shares the main matrix.
		/// </summary>
		public object Clone()
		{
			return new SubMatrix(this);
		}

		private IMatrix mainMatrix;
		private IntList rowsIndexes;
		private IntList columnsIndexes;
	}
}
