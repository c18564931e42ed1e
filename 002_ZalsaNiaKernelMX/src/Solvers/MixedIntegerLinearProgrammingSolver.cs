using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Solvers
{
    using Algebra;
    using SX;
    using SX.Collections.Generic;

    // The mixed integer linear programming solver.
    // Solve a linear programming problem, with the difference that
    // some variables may be restricted to integer or binary values.
    //
    // Method and naming conventions are the same as those in the
    // LinearProgramingSolver class.
    //
    // The current algorithm is "Branch and bound":
    //
    // [start from the relaxed problem]
    // 1) Solve the problem.
    /* 2) Is the problem solving failed?
        * - Yes: Drop the problem. Go to 7.
        * - No: Go to 3.
        */
    /* 3) Is the objective value better than the one of bestResult?
        * - Yes: Go to 4.
        * - No: Drop the problem. (Because all problems after this one would not be better.) Go to 7.
        */
    /* 4) Is the problem feasible? (Does the solution satisfy the integer constraints?)
        * - Yes: Save the solution as bestResult. Go to 7.
        * - No: Go to 5.
        */
    // 5) Choose a non-integer value for branching.
    // 6) Branch the problem. Add the following constraints :
    /*    1. FIX <= FloorOf(problemRHS)
     *    2. FIX >= FloorOf(problemRHS) + 1
     */
    // 7) Is there any more problems to solve, and is there time left?
    /* - Yes: Go to 1.
     * - No: Exit while loop.
     */
    // 8) Is bestResult found?
    /* - Yes: Return bestResult.
     * - No: Fail to solve the problem.
     */
    //
    // Constant parameters:
    // MIPSolverPrecision: precision to consider values equal.
    //
    // Structs/Classes:
    // MixedIntegerVariable: store a variable and its type.
    //
    // Comparers:
    // DoubleMaximizeComparer: compare a double by its maximized value.
    // DoubleMinimizeComparer: compare a double by its minimized value.
    //
    // Fields:
    // version: the version of ZalsaNia;
    // maximizes: does the objective function need to be maximized?
    // initialProblem: the relaxation of the problem to solve;
    // variableList: list of variables, their type and their objective value;
    // varCount: number of variables in the problem;
    // objective: the objective value of the problem;
    // result: the result state of the problem.
    //
    // Methods:
    // PrepareInitialProblem: initialize the fields linked to the problem;
    // SearchBranchingVarIndex: return the index of the variable to branch.
    public sealed class MixedIntegerLinearProgrammingSolver
    {
        /// <summary>
        /// Used both as the tolerance for integrality and as the margin an objective must beat the
        /// incumbent by.
        /// </summary>
        public const double MIPSolverPrecision = 0.001;

        private readonly Version version;

        private bool maximizes;

        private LinearProgrammingSolver initialProblem;
        private List<MixedIntegerVariable> variableList;
        private int varCount;

        private double objective;

        private LinearProgrammingSolverResultType result;

        public MixedIntegerLinearProgrammingSolver(Version inVersion)
        {
            version = inVersion;

            maximizes = true;
            initialProblem = new LinearProgrammingSolver(inVersion);
            variableList = new List<MixedIntegerVariable>();
            varCount = 0;
        }

        public Version Version => version;

        public int VariableCount => varCount;

        public double Objective => objective;

        /// <summary>
        /// Reflects the last subproblem solved unless a solution was found, in which case it is set
        /// to Success at the end of Solve.
        /// </summary>
        public bool HasSolvingFailed => result != LinearProgrammingSolverResultType.Success;

        public LinearProgrammingSolverResultType Result => result;

        public void AddConstraint(LinearProgrammingConstraintType inType, Vector inLeftHandSide, double inRightHandSide)
        {
            initialProblem.AddConstraint(inType, inLeftHandSide, inRightHandSide);
        }

        public void AddBinaryVar(double marginalValue)
        {
            variableList.Add(new MixedIntegerVariable(marginalValue, MixedIntegerVariableType.Binary));
            ++varCount;
        }

        public void AddContinuousVar(double marginalValue)
        {
            variableList.Add(new MixedIntegerVariable(marginalValue, MixedIntegerVariableType.Continuous));
            ++varCount;
        }

        public void AddIntegerVar(double marginalValue)
        {
            variableList.Add(new MixedIntegerVariable(marginalValue, MixedIntegerVariableType.Integer));
            ++varCount;
        }

        /// <summary>
        /// The objective direction is kept; only variables and constraints are discarded.
        /// </summary>
        public void Clear()
        {
            initialProblem = new LinearProgrammingSolver(version);
            variableList = new List<MixedIntegerVariable>();
            varCount = 0;
        }

        // constraints dependent on variables are emptied
        public void ClearConstraints()
        {
            initialProblem.ClearConstraints();
        }

        public void Maximize()
        {
            maximizes = true;
        }

        public void Minimize()
        {
            maximizes = false;
        }

        /// <summary>
        /// inMaxComputationTime is in seconds. A passed stopwatch is neither started nor stopped
        /// here, so time already on it counts against the limit.
        /// </summary>
        public bool Solve(out double[] outResults, out double[] outDualValues, double inMaxComputationTime = 300, System.Diagnostics.Stopwatch inStopwatch = null)
        {
            outResults = null;
            outDualValues = null;

            double oldObjective;
            IComparer<double> comparer;

            if (maximizes)
            {
                // The incumbent starts at the worst possible value so the first successful
                // subproblem always counts as better.
                oldObjective = double.MinValue;

                comparer = DoubleMaximizeComparer.Default;
            }
            else
            {
                oldObjective = double.MaxValue;

                comparer = DoubleMinimizeComparer.Default;
            }

            // Must run on every Solve; binary bounds are added to initialProblem each time, so
            // repeated calls accumulate duplicate bound constraints.
            PrepareInitialProblem();

            var problemHeap = new PriorityHeap<double, LinearProgrammingSolver>(comparer);

            // The heap key is the parent's relaxation objective, so the comparer pops the most
            // promising bound first; the root gets the incumbent's start value.
            problemHeap.Push(oldObjective, initialProblem);

            bool watchCreated = false;

            if (inStopwatch == null)
            {
                inStopwatch = new System.Diagnostics.Stopwatch();
                inStopwatch.Start();

                watchCreated = true;
            }

            while (problemHeap.Count > 0 && inStopwatch.ElapsedMilliseconds < inMaxComputationTime * 1000) // less than maxComputationTime seconds
            {
                LinearProgrammingSolver currentProblem = problemHeap.Pop();
                double[] currentResults = new double[currentProblem.VariableCount];
                double[] currentDualValues = new double[currentProblem.Constraints.Count];
                Matrix currentSimplex;

                currentProblem.Solve(currentResults, currentDualValues, out currentSimplex);
                result = currentProblem.Result;

                // The objective is read from the last cell of the final simplex tableau, with the
                // sign flipped.
                double currentObjective = -currentSimplex[currentSimplex.RowCount - 1, currentSimplex.ColumnCount - 1];

                if (result == LinearProgrammingSolverResultType.Success)
                {
                    // A subproblem must beat the incumbent by more than MIPSolverPrecision to be
                    // kept, otherwise its whole subtree is pruned.
                    bool isBetter = maximizes ? !(currentObjective < oldObjective + MIPSolverPrecision) : !(currentObjective > oldObjective - MIPSolverPrecision);
                    if (isBetter)
                    {
                        int branchingVar = SearchBranchingVarIndex(currentResults, currentProblem);

                        // problem is feasible (there isn't any integer variables left that are not whole)
                        if (branchingVar == -1)
                        {
                            oldObjective = currentObjective;

                            outResults = currentResults;
                            outDualValues = currentDualValues;
                        }
                        else if (branchingVar >= 0)
                        {
                            LinearProgrammingSolver lowerProblem = new LinearProgrammingSolver(version);
                            LinearProgrammingSolver upperProblem = new LinearProgrammingSolver(version);

                            lowerProblem.MaximizesObjectiveFunction = currentProblem.MaximizesObjectiveFunction;
                            upperProblem.MaximizesObjectiveFunction = currentProblem.MaximizesObjectiveFunction;
                            lowerProblem.ObjectiveFunction = currentProblem.ObjectiveFunction;
                            upperProblem.ObjectiveFunction = currentProblem.ObjectiveFunction;

                            // Unit row selecting the branching variable: lower child gets x <=
                            // floor(v), upper child x >= floor(v) + 1. Example: v = 2.4 gives x <=
                            // 2 and x >= 3.
                            Vector branchingConstraint = new Vector(varCount) { [branchingVar] = 1 };
                            double minBranchingVar = currentResults[branchingVar];

                            lowerProblem.AddConstraint(LinearProgrammingConstraintType.Lower, branchingConstraint, Math.Floor(minBranchingVar));
                            upperProblem.AddConstraint(LinearProgrammingConstraintType.Greater, branchingConstraint, Math.Floor(minBranchingVar) + 1);

                            // recreate constraints for new problems
                            List<LinearProgrammingSolver.Constraint> constraints = currentProblem.Constraints;
                            for (int i = 0; i < constraints.Count; ++i)
                            {
                                LinearProgrammingSolver.Constraint temp = constraints[i];

                                // Existing bounds on the branching variable are compared with the
                                // same unit row; other constraints are copied to both children.
                                bool branch = temp.LeftHand.Equals(branchingConstraint, MIPSolverPrecision);
                                // A prior bound on this variable is kept only in the child where
                                // it is still binding the same way, and dropped from the other
                                // child.
                                bool lowerSameDir = temp.Type == LinearProgrammingConstraintType.Lower && minBranchingVar <= temp.RightHand;
                                bool upperSameDir = temp.Type == LinearProgrammingConstraintType.Greater && minBranchingVar >= temp.RightHand;
                                if (!branch)
                                {
                                    lowerProblem.AddConstraint(temp.Type, temp.LeftHand, temp.RightHand);
                                    upperProblem.AddConstraint(temp.Type, temp.LeftHand, temp.RightHand);
                                }
                                else if (lowerSameDir)
                                {
                                    upperProblem.AddConstraint(temp.Type, temp.LeftHand, temp.RightHand);
                                }
                                else if (upperSameDir)
                                {
                                    lowerProblem.AddConstraint(temp.Type, temp.LeftHand, temp.RightHand);
                                }
                            }

                            problemHeap.Push(currentObjective, lowerProblem);
                            problemHeap.Push(currentObjective, upperProblem);
                        }
                    }
                }
            }

            // Only a stopwatch created here is stopped; a caller's stopwatch keeps running.
            if (watchCreated)
            {
                inStopwatch.Stop();
            }

            if (outResults == null)
            {
                return false;
            }

            // objective is only updated on success, so a failed Solve leaves the previous value.
            objective = oldObjective;
            result = LinearProgrammingSolverResultType.Success;
            return true;
        }

        // fills the initial problem given to solve with fields defined in the MixedIntegerLinearProgrammingSolver
        private void PrepareInitialProblem()
        {
            initialProblem.MaximizesObjectiveFunction = maximizes; // same as the Mixed problem

            var linearObjectiveFunction = new Vector(varCount);

            for (int i = 0; i < varCount; ++i)
            {
                MixedIntegerVariable temp = variableList[i];

                linearObjectiveFunction[i] = temp.MarginalValue;

                if (temp.Type == MixedIntegerVariableType.Binary)
                {
                    // Binary variables are relaxed to the box 0 <= x <= 1; integrality comes from
                    // branching.
                    var constraint = new Vector(varCount);
                    constraint[i] = 1;

                    initialProblem.AddConstraint(LinearProgrammingConstraintType.Greater, constraint, 0);
                    initialProblem.AddConstraint(LinearProgrammingConstraintType.Lower, constraint, 1);
                }
            }

            initialProblem.ObjectiveFunction = linearObjectiveFunction;
        }

        // chooses the variable to "branch" the problem with
        // in this algorithm, the non-integer variable that is
        //      the closest to having halves for fractional parts
        private int SearchBranchingVarIndex(double[] inResult, LinearProgrammingSolver inProblem)
        {
            int varIndex = -1;
            // Starting at 0.5 means a variable counts only if its fractional distance is not
            // exactly 0.5 from 0.5, i.e. is nonzero.
            double minHalfDistance = 0.5;

            for (int i = 0; i < inResult.Length; ++i)
            {
                if (variableList[i].Type != MixedIntegerVariableType.Continuous)
                {
                    // The fractional part here is distance to the nearest integer, in [0, 0.5], so
                    // 2.7 gives 0.3 and branching favours values closest to 0.5.
                    double fracPart = GetFractionalPart(inResult[i]);
                    if (Double.Equals(fracPart, 0, MIPSolverPrecision))
                    {
                        fracPart = 0;
                        // Near-integer values are snapped in place; the caller's result array is
                        // modified and later returned as the solution.
                        inResult[i] = Math.Round(inResult[i]);
                    }

                    if (Math.Abs(fracPart - 0.5) < minHalfDistance)
                    {
                        minHalfDistance = Math.Abs(fracPart - 0.5);
                        varIndex = i;
                    }
                }
            }

            return varIndex;
        }

        private LinearProgrammingSolver.Constraint GetGomoryCut(Matrix inSimplex, int inRow)
        {
            Vector leftHand = new Vector(inSimplex.ColumnCount - 1);

            for (int i = 0; i < (inSimplex.ColumnCount - 1); ++i)
            {
                leftHand[i] = GetFractionalPart(inSimplex[inRow, i]);
            }

            double rightHand = GetFractionalPart(inSimplex[inRow, inSimplex.ColumnCount - 1]);

            return new LinearProgrammingSolver.Constraint(LinearProgrammingConstraintType.Greater, leftHand, rightHand);
        }

        /// <summary>
        /// Distance to the nearest integer, not x - floor(x): -1.2 and 1.8 both give 0.2.
        /// </summary>
        private double GetFractionalPart(double inVar)
        {
            return Math.Abs(inVar - Math.Round(inVar));
        }

        private struct MixedIntegerVariable
        {
            private double marginalValue;
            private MixedIntegerVariableType type;

            public MixedIntegerVariable(double inMarginalValue, MixedIntegerVariableType inType)
            {
                marginalValue = inMarginalValue;
                type = inType;
            }

            public double MarginalValue
            {
                get { return marginalValue; }
                set { marginalValue = value; }
            }

            public MixedIntegerVariableType Type
            {
                get { return type; }
                set { type = value; }
            }
        }

        private sealed class DoubleMaximizeComparer : IComparer<double>
        {
            public static readonly DoubleMaximizeComparer Default = new DoubleMaximizeComparer();

            public int Compare(double inX, double inY)
            {
                // Reversed order so the heap yields the largest key first when maximizing.
                return inY.CompareTo(inX);
            }
        }

        private sealed class DoubleMinimizeComparer : IComparer<double>
        {
            public static readonly DoubleMinimizeComparer Default = new DoubleMinimizeComparer();

            public int Compare(double inX, double inY)
            {
                return inX.CompareTo(inY);
            }
        }
    }
}
