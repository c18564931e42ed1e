using System;

namespace ZalsaNia.Kernel.MX.Solvers
{
    using Algebra;
    using SX;

    // Levenberg-Marquardt least squares minimizer: fits the parameters of a function to samples.
    // It uses the approximation of the Hessian given by the Jacobian of the function.
    public sealed class LevenbergMarquardtMinimizer
    {
        private readonly int variableDimension;
        private readonly int parameterDimension;
        private readonly Func<double[], object> preprocess;
        private readonly Func<double[], double[], object, double> function;
        private readonly Action<double[], double[], object, double[]> gradient;

        private int maxIterationCount = 200;
        private double precision = 0.000001;
        private double searchStartLength = 1, dampingFactor = 10;

        private bool converged = false;
        private int iterationCount;
        private double resultValue;
        private double lastVariation;

        public LevenbergMarquardtMinimizer(int inVariableDimension, int inParameterDimension, Func<double[], object> inPreprocessCallback, Func<double[], double[], object, double> inFunction,
                                           Action<double[], double[], object, double[]> inGradient)
        {
            variableDimension = inVariableDimension;
            parameterDimension = inParameterDimension;
            preprocess = inPreprocessCallback;
            function = inFunction;
            gradient = inGradient;
        }

        public int MaxIterationCount
        {
            get { return maxIterationCount; }
            set { maxIterationCount = value; }
        }

        public double Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public double SearchStartLength
        {
            get { return searchStartLength; }
            set { searchStartLength = value; }
        }

        public double DampingFactor
        {
            get { return dampingFactor; }
            set { dampingFactor = Math.Max(1.1, value); }
        }

        public bool HasConverged
        {
            get { return converged; }
        }
        public int IterationCount
        {
            get { return iterationCount; }
        }
        public double ResultValue
        {
            get { return resultValue; }
        }
        public double LastVariation
        {
            get { return lastVariation; }
        }

        /// <summary>
        /// Returns true only if the drop in the squared residual between two accepted steps fell
        /// below precision squared before maxIterationCount was reached; outMin and ResultValue are
        /// filled in either case.
        /// </summary>
        public bool SearchMinimum(int inSampleCount, double[,] inX0, double[] inY0, double[] inStartParameters, double[] outMin)
        {
            double[] x = new double[variableDimension];
            double[] gradientRow = new double[parameterDimension];
            double[] parameters = new double[parameterDimension];
            double[] newParameters = new double[parameterDimension];
            double[] dampedParameters = new double[parameterDimension];

            // fmil holds the sum of squared residuals for the current parameters; t is the damping
            // added to the diagonal of J'J.
            double fmil = 0.0, t = searchStartLength; // lambda, in the context of Wikipedia article
            object data = null;
            object newData, dampedData;
            // When false, the previous Jacobian, J'J, residual sum and d are reused, because the
            // parameters did not change on a rejected step.
            bool iterCall = true;

            Matrix A = new Matrix(inSampleCount, parameterDimension);
            Matrix h = new Matrix(parameterDimension, parameterDimension);
            Matrix Hp = new Matrix(parameterDimension, parameterDimension);
            Vector vect = new Vector(inSampleCount); // vector to multiply with
            Vector d = new Vector(parameterDimension); // the difference between the parameters, and the times the vector is multiplied with
            Vector scaledDiff = new Vector(parameterDimension); // an auxiliary vector of variables
            CholeskySolver solver = new CholeskySolver(Version.Current);

            for (iterationCount = 1; iterationCount <= maxIterationCount; ++iterationCount)
            {
                if (iterationCount != 1)
                {
                    // lastVariation is the decrease of the squared residual sum; with precision
                    // 1e-6 the loop stops once that decrease is below 1e-12.
                    if (lastVariation < precision * precision)
                    {
                        converged = true;
                    }

                    if (converged)
                    {
                        break;
                    }
                }
                if (iterationCount == 1)
                {
                    Array.Copy(inStartParameters, parameters, parameterDimension);
                }
                if (iterationCount == 1)
                {
                    // initial data
                    // calculate the preprocessed data that corresponds to current parameters
                    data = null;
                    if (preprocess != null)
                        data = preprocess(parameters);
                }
                if (iterCall)
                {
                    // gradient for all input vectors
                    for (int iInput = 0; iInput < inSampleCount; ++iInput)
                    {
                        // fill x with iInput-th row of inX0
                        for (int i = 0; i < variableDimension; ++i)
                        {
                            x[i] = inX0[iInput, i];
                        }

                        // calculate all gradient entries in reference of input vector x
                        gradient(x, parameters, data, gradientRow);

                        for (int j = 0; j < parameterDimension; ++j)
                        {
                            A[iInput, j] = gradientRow[j];
                        }
                    }

                    // calculate A'*A (stolen from http://en.wikipedia.org/wiki/Levenberg%E2%80%93Marquardt_algorithm)
                    for (int i = 0; i < parameterDimension; ++i) // this and next loop iterate through columns of matrix 'A'
                    {
                        for (int j = 0; j < parameterDimension; ++j)
                        {
                            double accum = 0.0;
                            for (int k = 0; k < inSampleCount; ++k) // iterating throw rows of matrix 'A'
                            {
                                accum += A[k, i] * A[k, j];
                            }

                            h[i, j] = accum;
                        }
                    }

                    // for all input vectors calculate the difference between actual results and surface function result
                    fmil = 0;
                    for (int iInput = 0; iInput < inSampleCount; ++iInput)
                    {
                        // fill x with iInput-th row of x0
                        for (int i = 0; i < variableDimension; ++i)
                        {
                            x[i] = inX0[iInput, i];
                        }

                        // difference
                        vect[iInput] = inY0[iInput] - function(x, parameters, data);

                        // square of the difference
                        fmil += vect[iInput] * vect[iInput];
                    }

                    // calculate actual d
                    d.SetProduct(A, true, vect);
                }

                // the following code lines calculate parameters - the parameters of the function
                scaledDiff.Set(d);
                h.CopyTo(Hp);
                for (int i = 0; i < parameterDimension; ++i)
                {
                    // Scaling the diagonal by (1 + t) mixes Gauss-Newton (t near 0) with a step
                    // along the scaled gradient (large t).
                    Hp[i, i] *= (1 + t); // scale by t
                }

                // Solve overwrites scaledDiff with the step; Hp is a fresh copy of h so h stays
                // valid for the second, less damped solve.
                solver.Solve(Hp, scaledDiff); // solution depends on original hessian

                // calculate the new array with changing the parameters by the scaled diff
                double fmilnew = 0; // check existence of minimum in the same direction
                for (int i = 0; i < parameterDimension; ++i)
                {
                    newParameters[i] = parameters[i] + scaledDiff[i];
                }

                // calculate preprocessed values for new parameters
                newData = null;
                if (preprocess != null)
                    newData = preprocess(newParameters);

                // for all input vectors calculate the difference between actual results and surface function result
                for (int iInput = 0; iInput < inSampleCount; ++iInput)
                {
                    // fill x with iInput-th row of inX0
                    for (int i = 0; i < variableDimension; ++i)
                    {
                        x[i] = inX0[iInput, i];
                    }

                    // difference
                    vect[iInput] = inY0[iInput] - function(x, newParameters, newData);

                    // square of the difference
                    fmilnew += vect[iInput] * vect[iInput];
                }

                // now the "lambda check"
                // calculate parameters - parameters of the function + dampingFactor, because very small lambda values
                // could cause cycling between two points or so small step length that algorithm thinks it reached the convergence
                scaledDiff.Set(d);
                h.CopyTo(Hp);
                for (int i = 0; i < parameterDimension; ++i)
                {
                    // Second trial with damping t / dampingFactor; dampingFactor is kept at least
                    // 1.1 so this trial always differs from the first.
                    Hp[i, i] *= (1 + t / dampingFactor);
                }

                solver.Solve(Hp, scaledDiff);

                // calculate the new array with changing the parameters by the scaled diff
                double fmilold = 0.0;
                for (int i = 0; i < parameterDimension; ++i)
                {
                    dampedParameters[i] = parameters[i] + scaledDiff[i];
                }

                // calculate preprocessed values for new parameters
                dampedData = null;
                if (preprocess != null)
                    dampedData = preprocess(dampedParameters);

                // for all input vectors calculate the difference between actual results and surface function result
                // the operation is similar the upper one
                for (int iInput = 0; iInput < inSampleCount; ++iInput)
                {
                    // fill x with iInput-th row of x0
                    for (int i = 0; i < variableDimension; ++i)
                    {
                        x[i] = inX0[iInput, i];
                    }

                    vect[iInput] = inY0[iInput] - function(x, dampedParameters, dampedData); // difference
                    fmilold += vect[iInput] * vect[iInput]; // square of the difference
                }

                // Both trials increased the residual: parameters stay as they are and damping
                // grows, so the next pass only re-solves with a larger t.
                if (fmilnew > fmil && fmilold > fmil)
                {
                    t *= dampingFactor;
                    iterCall = false; // keep the current jacobian for the next iteration
                }
                else if (fmilold < fmil)
                {
                    // the step with the smaller lambda was better
                    t /= dampingFactor; // next time, try to be without damping more efective

                    Array.Copy(dampedParameters, parameters, parameterDimension); // save newly calculated parameters

                    data = dampedData;

                    lastVariation = fmil - fmilold; // diference of the fs between previous results and actual

                    fmil = fmilold;
                    iterCall = true; // repeat with standard call
                }
                else
                {
                    // standard iteration, without either extension or compression
                    Array.Copy(newParameters, parameters, parameterDimension); // save newly calculated parameters

                    data = newData;

                    lastVariation = fmil - fmilnew; // diference of the fs between previous results and actual

                    fmil = fmilnew;
                    iterCall = true; // repeat with standard call
                }
            }

            for (int i = 0; i < parameterDimension; ++i)
            {
                outMin[i] = parameters[i];
            }

            resultValue = fmil;

            return converged;
        }
    }
}
