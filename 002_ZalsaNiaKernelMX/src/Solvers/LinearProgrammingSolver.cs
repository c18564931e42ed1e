/*
 * Solves linear programs with the two-phase simplex method on a dense tableau. Callers set an
 * objective vector and direction, add constraints, then call Solve, which uses Prepare to build
 * one row per constraint plus a final objective row. Its columns hold the original variables, one
 * slack or surplus per inequality, one artificial per Greater or Equal constraint, then the
 * right-hand side. When artificials exist, a first phase removes them before the real objective is
 * optimised. A basis list records which column is basic in which row, results are read through it,
 * and Result records the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalsaNia.Kernel.MX.Solvers
{
	public sealed class LinearProgrammingSolver
	{
		public LinearProgrammingSolver(ZalsaNia.Kernel.SX.Version inVersion)
		{
			this.version = inVersion;
			this.objectiveFunction = null;
			this.maximizes = true;
			this.constraints = new ZalsaNia.Kernel.SX.Collections.Generic.List<Constraint>();
			this.varCount = 0;
		}
		
		/// <summary>
		/// Copies every setting but result; constraints refers to the same list object as the
		/// original until either solver calls Clear or ClearConstraints, which replace it.
		/// </summary>
		public LinearProgrammingSolver(LinearProgrammingSolver inOriginal)
		{
			this.version = inOriginal.version;
			this.objectiveFunction = inOriginal.objectiveFunction;
			this.maximizes = inOriginal.maximizes;
			this.constraints = inOriginal.constraints;
			this.varCount = inOriginal.varCount;
		}
		
		public ZalsaNia.Kernel.SX.Version Version
		{
			get{return this.version;}
		}
		public bool HasSolvingFailed
		{
			// Result becomes Success only at the end of a completed Solve; the exceptions Solve
			// throws leave it unchanged.
			get{return this.result != LinearProgrammingSolverResultType.Success;}
		}
		public LinearProgrammingSolverResultType Result
		{
			get{return this.result;}
		}
		public bool MaximizesObjectiveFunction
		{
			get{return this.maximizes;}
			set{this.maximizes = value;}
		}
		public bool MinimizesObjectiveFunction
		{
			get{return !this.maximizes;}
			set{this.maximizes = !value;}
		}
		public ZalsaNia.Kernel.MX.Algebra.Vector ObjectiveFunction
		{
			get{return this.objectiveFunction;}
			set{this.objectiveFunction = value;}
		}
		public int VariableCount
		{
			get{return this.varCount;}
		}
		
		internal ZalsaNia.Kernel.SX.Collections.Generic.List<Constraint> Constraints
		{
			get{return this.constraints;}
		}
		
		public void Clear()
		{
			this.constraints = new ZalsaNia.Kernel.SX.Collections.Generic.List<Constraint>();
			this.objectiveFunction = null;
			this.varCount = 0;
		}
		
		/// <summary>
		/// Also resets VariableCount, so the objective must match the length of constraints added
		/// afterwards.
		/// </summary>
		public void ClearConstraints()
		{
			this.constraints = new ZalsaNia.Kernel.SX.Collections.Generic.List<Constraint>();
			this.varCount = 0;
		}
		
		/// <summary>
		/// Normalises each constraint to have a positive coefficient: when none is positive, the
		/// coefficients and right-hand side are negated and Greater and Lower swap, so -x1 - x2
		/// &gt;= -4 is stored as x1 + x2 &lt;= 4. VariableCount grows to the longest left-hand side
		/// seen.
		/// </summary>
		public void AddConstraint(LinearProgrammingConstraintType inType, ZalsaNia.Kernel.MX.Algebra.Vector inLeftHandSide, Double inRightHandSide)
		{
			if(inType == LinearProgrammingConstraintType.Equal)
			{
				bool isNonPositive = true;
				foreach(Double coefficient in inLeftHandSide)
				{
					if(coefficient > 0.0)
					{
						isNonPositive = false;
						break;
					}
				}
				if (isNonPositive == true)
				{
					for (int i = 0; i < inLeftHandSide.Count; i++) inLeftHandSide[i] = inLeftHandSide[i] * -1.0;
					inRightHandSide = -inRightHandSide;
				}
				this.constraints.Add( new Constraint(inType, inLeftHandSide, inRightHandSide) );
				if(inLeftHandSide.Count > this.varCount)
				{
					this.varCount = inLeftHandSide.Count;
				}
			}
			else
			{
				bool isNonPositive = true;
				foreach(Double coefficient in inLeftHandSide)
				{
					if(coefficient > 0.0)
					{
						isNonPositive = false;
						break;
					}
				}
				if (isNonPositive == true)
				{
					for (int i = 0; i < inLeftHandSide.Count; i++) inLeftHandSide[i] = inLeftHandSide[i] * -1.0;
					inType = inType == LinearProgrammingConstraintType.Greater ? LinearProgrammingConstraintType.Lower : LinearProgrammingConstraintType.Greater;
					inRightHandSide = -inRightHandSide;
				}
				this.constraints.Add( new Constraint(inType, inLeftHandSide, inRightHandSide) );
				if(inLeftHandSide.Count > this.varCount)
				{
					this.varCount = inLeftHandSide.Count;
				}
			}
		}
		
		internal struct  Constraint
		{
			public Constraint(LinearProgrammingConstraintType inType, ZalsaNia.Kernel.MX.Algebra.Vector inLeftHand, Double inRightHand)
			{
				this.type = inType;
				this.leftHandSide = inLeftHand;
				this.rightHandSide = inRightHand;
			}
			
			public LinearProgrammingConstraintType Type
			{
				get{return this.type;}
				set{this.type = value;}
			}
			public ZalsaNia.Kernel.MX.Algebra.Vector LeftHand
			{
				get{return this.leftHandSide;}
				set{this.leftHandSide = value;}
			}
			public Double RightHand
			{
				get{return this.rightHandSide;}
				set{this.rightHandSide = value;}
			}

			private LinearProgrammingConstraintType type;
			private ZalsaNia.Kernel.MX.Algebra.Vector leftHandSide;
			private Double rightHandSide;
		}
		
		/// <summary>
		/// Shorter vectors leave their trailing columns at zero, so a constraint omitting later
		/// variables gives them coefficient 0.
		/// </summary>
		private void CopyToRow(ZalsaNia.Kernel.MX.Algebra.Vector inVector, ZalsaNia.Kernel.MX.Algebra.Matrix ioMatrix, int inIx)
		{
			for(int i = 0; i < inVector.Count; i++)
			{
				ioMatrix[inIx, i] = inVector[i];
			}
			for(int i = inVector.Count; i < ioMatrix.ColumnCount; i++)
			{
				ioMatrix[inIx, i] = 0.0;
			}
		}
		
		/// <summary>
		/// With two variables and constraints Lower, Greater, Equal: columns = 3 + 1 (slack) + 2
		/// (surplus and artificial) + 1 (artificial) = 7, artificials 2, rows 4.
		/// </summary>
		private void GetSimplexDimensions(out int outRowCount, out int outColCount, out int outArtificialCount)
		{
			outColCount = this.varCount + 1;
			outArtificialCount = 0;
			foreach(Constraint i in this.constraints)
			{
				if(i.Type != LinearProgrammingConstraintType.Equal)
				{
					++outColCount;
				}
				if (i.Type == LinearProgrammingConstraintType.Greater || i.Type == LinearProgrammingConstraintType.Equal)
				{
					++outColCount;
					++outArtificialCount;
				}
			}
			outRowCount = this.constraints.Count + 1;
		}
		
		/// <summary>
		/// For the Lower, Greater, Equal example, columns are variables 0-1, slack/surplus 2-3,
		/// artificials 4-5 and right-hand side 6.
		/// </summary>
		private ZalsaNia.Kernel.MX.Algebra.Matrix Prepare(out int outArtificialCount)
		{
			this.GetSimplexDimensions(out int rowCount, out int colCount, out outArtificialCount);
			ZalsaNia.Kernel.MX.Algebra.Matrix m = new ZalsaNia.Kernel.MX.Algebra.Matrix(rowCount, colCount);
			int logicalAdditionalVarCount = 0;
			int remainingArtificialVarCount = outArtificialCount;
			for(int i = 0; i < this.constraints.Count; ++i)
			{
				Constraint c = this.constraints[i];
				this.CopyToRow(c.LeftHand, m, i);
				if(c.Type != LinearProgrammingConstraintType.Equal)
				{
					int logicalAdditionalVarSign;
					if(c.Type == LinearProgrammingConstraintType.Lower)
					{
						logicalAdditionalVarSign = 1;
					}
					else
					{
						logicalAdditionalVarSign = -1;
						// Artificials fill left to right as remainingArtificialVarCount counts
						// down: 7 - 1 - 2 = 4 for the Greater row, then 5 for the Equal row.
						m[i, colCount - 1 - remainingArtificialVarCount] = 1.0;
						--remainingArtificialVarCount;
					}
					// Slack (+1) or surplus (-1) columns follow the variables in the order their
					// inequalities were added.
					m[i, varCount + logicalAdditionalVarCount] = logicalAdditionalVarSign;
					++logicalAdditionalVarCount;
				}
				else
				{
					m[i, colCount - 1 - remainingArtificialVarCount] = 1.0;
					--remainingArtificialVarCount;
				}
				m[i, colCount - 1] = c.RightHand;
			}
			this.CopyToRow(this.objectiveFunction, m, rowCount - 1);
			if(!this.maximizes)
			{
				m[rowCount - 1, colCount - 1] *= -1.0;
			}
			return m;
		}
		
		/// <summary>
		/// Throws when no objective is set or its length differs from VariableCount; outResults
		/// needs VariableCount entries. Returns false with Result set when the first phase finds no
		/// feasible point or the objective is unbounded.
		/// </summary>
		public bool Solve(double[] outResults)
		{
			if(this.objectiveFunction == null)
			{
				throw new Exception("No objective function has be defined.");
			}
			if(this.objectiveFunction.Count != this.varCount)
			{
				throw new Exception("The objective function's length is not equal to the number of variables.");
			}
			int additionalVarCount;
			ZalsaNia.Kernel.MX.Algebra.Matrix simpex = this.Prepare(out additionalVarCount);
			int rowCount = simpex.RowCount;
			int colCount = simpex.ColumnCount;
			int constraintCount = this.constraints.Count;
			BasisVariableList basis = new BasisVariableList();
			this.InitializeBasis(simpex, basis);
			// With no artificial columns the slack columns already form a feasible starting basis.
			if(additionalVarCount == 0)
			{ // Only lower constraint
				if(!this.SolveSimplexWithBasis(simpex, basis, this.maximizes))
				{
					return false;
				}
			}
			else
			{ // Greater or equal constraints were fonud
				if(!this.SolveFirstPhase(simpex, basis, additionalVarCount))
				{
					return false;
				}
				if(!this.SolveSimplexWithBasis(simpex, basis, this.maximizes))
				{
					return false;
				}
			}
			this.ExtractResults(simpex, basis, outResults);
			this.result = LinearProgrammingSolverResultType.Success;
			return true;
		}
		
		/// <summary>
		/// Same flow as Solve, also returning the final tableau and the objective-row entries of
		/// the constraint-count columns right after the original variables.
		/// </summary>
		internal bool Solve(double[] outResults, double[] outDualValues, out ZalsaNia.Kernel.MX.Algebra.Matrix outSimplex)
		{
			if(this.objectiveFunction == null)
			{
				throw new Exception("No objective function has be defined.");
			}
			if(this.objectiveFunction.Count != this.varCount)
			{
				throw new Exception("The objective function's length is not equal to the number of variables.");
			}
			int additionalVarCount;
			outSimplex = this.Prepare(out additionalVarCount);
			int rowCount = outSimplex.RowCount;
			int colCount = outSimplex.ColumnCount;
			int constraintCount = this.constraints.Count;
			BasisVariableList basis = new BasisVariableList();
			this.InitializeBasis(outSimplex, basis);
			if(additionalVarCount == 0)
			{ // Only lower constraint
				if(!this.SolveSimplexWithBasis(outSimplex, basis, this.maximizes))
				{
					return false;
				}
			}
			else
			{ // Greater or equal constraints were fonud
				if(!this.SolveFirstPhase(outSimplex, basis, additionalVarCount))
				{
					return false;
				}
				if(!this.SolveSimplexWithBasis(outSimplex, basis, this.maximizes))
				{
					return false;
				}
			}
			this.ExtractResults(outSimplex, basis, outResults, outDualValues);
			this.result = LinearProgrammingSolverResultType.Success;
			return true;
		}
		
		/// <summary>
		/// Replaces the objective row by the negated sum of rows whose basic variable is flagged
		/// artificial, minimises it, then restores the real objective and returns false with
		/// IncompatibleConstraints if the artificials cannot reach zero.
		/// </summary>
		private bool SolveFirstPhase(ZalsaNia.Kernel.MX.Algebra.Matrix ioSimplex, BasisVariableList ioBasis, int inArtificialCount)
		{
			int colCount = ioSimplex.ColumnCount;
			int rowCount = ioSimplex.RowCount;
			ZalsaNia.Kernel.MX.Algebra.Vector savedObjectiveFunction = new ZalsaNia.Kernel.MX.Algebra.Vector(colCount);
			ioSimplex.CopyRowTo(rowCount - 1, savedObjectiveFunction);
			for(int i = 0; i < colCount; ++i)
			{
				ioSimplex[rowCount - 1, i] = 0.0;
			}
			for(int i = 0; i < rowCount - 1; ++i)
			{
				BasisVariable artificialVar;
				if(ioBasis.ContainsArtificialVariableInRow(i, out artificialVar))
				{
					for(int j = 0; j < colCount; ++j)
					{
						if(j != artificialVar.Index)
						{
							ioSimplex[rowCount - 1, j] -= ioSimplex[i, j];
						}
					}
				}
			}
			// Minimising here selects the most negative objective-row entries.
			if(!this.SolveSimplexWithBasis(ioSimplex, ioBasis, false))
			{
				return false;
			}
			// A nonzero phase-one value means the artificials cannot all be zero, so the
			// constraints have no common solution.
			if(!ZalsaNia.Kernel.SX.Double.Equals(ioSimplex[rowCount - 1, colCount - 1], 0.0, 1e-12))
			{
				this.result = LinearProgrammingSolverResultType.IncompatibleConstraints;
				return false;
			}
			/*The first phase needed the objective function to be fully negative to
			* find the first basis so we reset the objective function to the orignal values.*/
			this.CopyToRow(savedObjectiveFunction, ioSimplex, rowCount - 1);
			// Subtracts each basic variable's saved objective coefficient times its row,
			// re-expressing the objective in the current basis.
			foreach(BasisVariable current in ioBasis)
			{
				for(int j = 0; j < colCount; ++j)
				{
					ioSimplex[rowCount - 1, j] -= savedObjectiveFunction[current.Index] * ioSimplex[current.Row, j];
				}
			}
			// Zeroing artificial columns gives them zero reduced cost, which the entering-variable
			// search never picks because it needs a margin of 1e-12.
			for(int i = colCount - 1 - inArtificialCount; i < colCount - 1; ++i)
			{
				for(int j = 0; j < rowCount; ++j)
				{
					ioSimplex[j, i] = 0.0;
				}
			}
			return true;
		}
		/// <summary>
		/// Scans every column after the original variables: a +1 entry makes that column basic in
		/// its row, and it is flagged artificial when an earlier column had -1 in the same row, as
		/// a Greater row's surplus does.
		/// </summary>
		private void InitializeBasis(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, BasisVariableList ioBasis)
		{
			ZalsaNia.Kernel.SX.Collections.IntList additionalVarIndexes = new ZalsaNia.Kernel.SX.Collections.IntList();
			for(int i = this.varCount; i < inSimplex.ColumnCount - 1; ++i)
			{
				bool isPositive;
				int rowIx = this.FindAdditionalVariableFactorIndex(inSimplex, i, out isPositive);
				if(isPositive)
				{
					BasisVariable currentBasicVar = new BasisVariable(i, rowIx);
					currentBasicVar.IsArtificial = additionalVarIndexes.Contains(rowIx);
					ioBasis.Add( currentBasicVar );
				}
				else
				{
					additionalVarIndexes.Add(rowIx);
				}
			}
		}
		
		/// <summary>
		/// Returns the first constraint row whose entry exceeds 0.9 in magnitude; Prepare puts only
		/// 0 or ±1 there, and a column with none throws.
		/// </summary>
		private int FindAdditionalVariableFactorIndex(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, int inColIx, out bool outIsPositive)
		{
			for(int i = 0; i < inSimplex.RowCount - 1; ++i)
			{
				double factor = inSimplex[i, inColIx];
				if(Math.Abs(factor)> 0.9)
				{
					outIsPositive = factor > 0.0;
					return i;
				}
			}
			throw new Exception("No factor in the column seems to be equal to 1.0 or -1.0.");
		}
		/// <summary>
		/// Repeats entering-variable choice, ratio test and pivot until no improving column
		/// remains; no valid pivot row means NotBoundedObjective.
		/// </summary>
		private bool SolveSimplexWithBasis(ZalsaNia.Kernel.MX.Algebra.Matrix ioSimplex, BasisVariableList ioBasis, bool inMaximizes)
		{
			for(int i = this.SearchVariableOfExtremeMarginalCost(ioSimplex, inMaximizes, ioBasis); i != -1; i = this.SearchVariableOfExtremeMarginalCost(ioSimplex, inMaximizes, ioBasis))
			{
				int pivotRowIx = this.FindPivotRowIndex(ioSimplex, i);
				if(pivotRowIx == -1)
				{
					this.result = LinearProgrammingSolverResultType.NotBoundedObjective;
					return false;
				}
				ioSimplex.Pivot(pivotRowIx, i);
				// The pivot row's previous basic variable leaves, so each row keeps one basic
				// variable.
				if(ioBasis.Count == this.constraints.Count || ioBasis.ContainsVariableInRow(pivotRowIx))
				{
					ioBasis.RemoveVariableInRow(pivotRowIx);
				}
				ioBasis.Add( new BasisVariable(i, pivotRowIx) );
			}
			return true;
		}
		
		/// <summary>
		/// A basic variable's value is its row's right-hand side divided by its own coefficient
		/// there; nonbasic variables are 0.
		/// </summary>
		private void ExtractResults(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, BasisVariableList inBasis, double[] outResults)
		{
			if(outResults.Length != this.varCount)
			{
				throw new Exception("The result array's length must be equal to the variable count.");
			}
			for(int i = 0; i < this.varCount; ++i)
			{
				outResults[i] = 0.0;
				BasisVariable? topVar = inBasis.SearchVariable(i);
				if(topVar.HasValue)
				{
					int rowIx = topVar.Value.Row;
					outResults[i] = inSimplex[rowIx, inSimplex.ColumnCount - 1] / inSimplex[rowIx, i];
				}
			}
		}
		
		private void ExtractResults(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, BasisVariableList inBasis, double[] outResults, double[] outDualValues)
		{
			if(outResults.Length != this.varCount)
			{
				throw new Exception("The result array's length must be equal to the variable count.");
			}
			for(int i = 0; i < this.varCount; ++i)
			{
				outResults[i] = 0.0;
				BasisVariable? topVar = inBasis.SearchVariable(i);
				if(topVar.HasValue)
				{
					int rowIx = topVar.Value.Row;
					outResults[i] = inSimplex[rowIx, inSimplex.ColumnCount - 1] / inSimplex[rowIx, i];
				}
			}
			// Requires one dual slot per constraint row.
			if(outDualValues.Length != inSimplex.RowCount - 1)
			{
				throw new Exception("The length of the dual values' array must be equal to the number of row of the simple minus one.");
			}
			ZalsaNia.Kernel.MX.Algebra.Vector primalResult = new ZalsaNia.Kernel.MX.Algebra.Vector(inSimplex.ColumnCount);
			inSimplex.CopyRowTo(inSimplex.RowCount - 1, primalResult);
			ZalsaNia.Kernel.MX.Algebra.Vector primalConstraint = new ZalsaNia.Kernel.MX.Algebra.Vector(inSimplex.RowCount);
			inSimplex.CopyColumnTo(inSimplex.ColumnCount - 1, primalConstraint);
			for(int i = this.varCount; i < this.varCount + this.constraints.Count; ++i)
			{
				outDualValues[i - this.varCount] = inSimplex[inSimplex.RowCount - 1, i];
			}
		}
		
		/// <summary>
		/// Collects rows 0 to RowCount - 2, drops every row that holds a basic variable, and
		/// returns the first left.
		/// </summary>
		private int GetARowNotInBasis(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, BasisVariableList inBasis)
		{
			ZalsaNia.Kernel.SX.Collections.IntList reversedBasis = new ZalsaNia.Kernel.SX.Collections.IntList(inSimplex.RowCount - 1);
			for(int i = 0; i < inSimplex.RowCount - 1; ++i)
			{
				reversedBasis.Add(i);
			}
			foreach(BasisVariable current in inBasis)
			{
				reversedBasis.Remove( current.Row );
			}
			return reversedBasis.GetFirst();
		}
		
		/// <summary>
		/// Picks the nonbasic column with the largest positive (maximising) or most negative
		/// (minimising) objective-row entry; ties keep the lowest index, so maximising [0, 3, 5, 5]
		/// gives column 2, and -1 means optimal.
		/// </summary>
		private int SearchVariableOfExtremeMarginalCost(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, bool inMaximizes, BasisVariableList ioBasis)
		{
			int foundVar = -1;
			double foundMarginalCost = 0.0;
			int lastRow = inSimplex.RowCount - 1;
			for(int i = 0; i < inSimplex.ColumnCount - 1; ++i)
			{
				if(!ioBasis.ContainsVariable(i))
				{
					if(inMaximizes ? inSimplex[lastRow, i] > foundMarginalCost + 1e-12 : inSimplex[lastRow, i] < foundMarginalCost - 1e-12)
					{
						foundVar = i;
						foundMarginalCost = inSimplex[lastRow, i];
					}
				}
			}
			return foundVar;
		}
		/// <summary>
		/// Minimum-ratio test over rows with a positive entry; ties keep the first row, so entries
		/// [2, 0, 1] with right-hand sides [8, 5, 6] give ratios 4 and 6 and pick row 0.
		/// </summary>
		private int FindPivotRowIndex(ZalsaNia.Kernel.MX.Algebra.Matrix inSimplex, int inColIx)
		{
			int outRowIx = -1;
			int lastCol = inSimplex.ColumnCount - 1;
			double lowestRatio = Double.PositiveInfinity;
			for(int i = 0; i < inSimplex.RowCount- 1; ++i)
			{
				if(inSimplex[i, inColIx] <= 1e-12)
				{
					continue;
				}
				double curRatio = inSimplex[i, lastCol] / inSimplex[i, inColIx];
				if(curRatio < lowestRatio)
				{
					lowestRatio = curRatio;
					outRowIx = i;
				}
			}
			return outRowIx;
		}
		

		/// <summary>
		/// Index is the tableau column; Row is the constraint row where that column is basic.
		/// </summary>
		struct BasisVariable
		{
			public BasisVariable(int inIndex, int inRow)
			{
				this.index = inIndex;
				this.row = inRow;
				this.isArtificial = false;
			}
			
			public int Index
			{
				get{return this.index;}
				set{this.index = value;}
			}
			public int Row
			{
				get{return this.row;}
				set{this.row = value;}
			}
			public bool IsArtificial
			{
				get{return this.isArtificial;}
				set{this.isArtificial = value;}
			}

			private int index;
			private int row;
			private bool isArtificial;
		}
		
		/// <summary>
		/// Every lookup is a linear scan returning the first match.
		/// </summary>
		private class BasisVariableList : ZalsaNia.Kernel.SX.Collections.Generic.List<BasisVariable>
		{
			public BasisVariableList()
			{
			}
			
			public bool ContainsArtificialVariableInRow(int inRowIx, out BasisVariable outVariable)
			{
				if(this.ContainsVariableInRow(inRowIx, out outVariable))
				{
					return outVariable.IsArtificial;
				}
				return false;
			}
			public bool ContainsVariable(int inVarIx)
			{
				return this.SearchVariable(inVarIx).HasValue;
			}
			public bool ContainsVariableInRow(int inRowIx)
			{
				foreach(BasisVariable current in this)
				{
					if(current.Row == inRowIx)
					{
						return true;
					}
				}
				return false;
			}
			public bool ContainsVariableInRow(int inRowIx, out BasisVariable outVariable)
			{
				foreach(BasisVariable current in this)
				{
					if(current.Row == inRowIx)
					{
						outVariable = current;
						return true;
					}
				}
				outVariable = new BasisVariable();
				return false;
			}
			public BasisVariable? SearchVariable(int inVarIx)
			{
				foreach(BasisVariable current in this)
				{
					if(current.Index == inVarIx)
					{
						return current;
					}
				}
				return null;
			}
			
			public BasisVariable GetVariable(int inVarIx)
			{
				BasisVariable? outVariable = this.SearchVariable(inVarIx);
				if(!outVariable.HasValue)
				{
					throw new Exception("Variable not found.");
				}
				return outVariable.Value;
			}
			
			/// <summary>
			/// Throws when no variable is basic in the row.
			/// </summary>
			public void RemoveVariableInRow(int inRowIx)
			{
				foreach(BasisVariable current in this)
				{
					if(current.Row == inRowIx)
					{
						this.Remove( current );
						return;
					}
				}
				throw new Exception("Variable not found.");
			}
		}

		private readonly ZalsaNia.Kernel.SX.Version version;
		private ZalsaNia.Kernel.MX.Algebra.Vector objectiveFunction;
		private bool maximizes;
		private ZalsaNia.Kernel.SX.Collections.Generic.List<Constraint> constraints;
		private int varCount;
		private LinearProgrammingSolverResultType result;
	}
}
