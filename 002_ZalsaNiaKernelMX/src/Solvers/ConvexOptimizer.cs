/*
 * Minimizes a user function under constraints with a barrier scheme. SearchMinimum picks a
 * starting weight t, then repeatedly hands t*f + Phi and its gradient to a BFGSMinimizer and
 * restarts from the point that comes back. It multiplies t by mu each round until dimension/t
 * drops below precision. Phi and GradPhi build a logarithmic penalty and its gradient from the
 * constraint callbacks, reading the userData field that SearchMinimum sets first. The objective
 * callbacks always receive -1 as their index; constraint callbacks receive the constraint's index.
 */
using System;

namespace ZalsaNia.Kernel.MX.Solvers
{
    using SX;

    // A convex optimizer based on barrier method.
    // See "Convex Optimization" Boyd and Vandenberghe for details.
    // Functions:
    // - "function": the function to optimize;
    // - "gradient": the gradient of the above function to optimize;
    // - "constraints": the constraints Phi(x) >= 0;
    // - "constraintGradients": the gradient of the constraints represented as a flatten matrix.
    internal sealed class ConvexOptimizer
    {
        private readonly Version version;
        private readonly int dimension;
        private readonly int constraintCount;
        private readonly Func<int, double[], object, double> function;
        private readonly Action<int, double[], double[], object> gradient;
        private readonly Func<int, double[], object, double> constraints;
        private readonly Action<int, double[], double[], object> constraintGradients;

        private double stepSize = 0.001;
        private double mu = 10;
        private double precision = 0.000001;

        private object userData;

        public ConvexOptimizer(Version inVersion, int inDimension, Func<int, double[], object, double> inFunction, Action<int, double[], double[], object> inGradient, int inConstraintCount,
                               Func<int, double[], object, double> inConstraints, Action<int, double[], double[], object> inConstraintGradients)
        {
            version = inVersion;

            dimension = inDimension;

            function = inFunction;
            gradient = inGradient;
            constraintCount = inConstraintCount;
            constraints = inConstraints;
            constraintGradients = inConstraintGradients;
        }

        public double StepSize
        {
            get { return stepSize; }
            set { stepSize = value; }
        }

        public double SearchMinimum(double[] inX0, object inUserData, double[] outMin)
        {
            double[] x = new double[dimension];
            double[] grad = new double[dimension];
            double[] gradh = new double[dimension];

            // Stored in the field before any Phi or GradPhi call, because both read it from here
            // rather than from a parameter.
            userData = inUserData;

            Array.Copy(inX0, x, dimension);
            function(-1, inX0, inUserData);

            double prec = 1;
            gradient(-1, inX0, gradh, inUserData);
            GradPhi(inX0, grad);

            double a = 0;
            double b = 0;
            double c = 0;
            for (int i = 0; i < dimension; ++i)
            {
                a += gradh[i] * gradh[i];
                b += grad[i] * grad[i];
                c += gradh[i] * grad[i];
            }

            // With objective gradient gradh and barrier gradient grad at the start point, t =
            // -(gradh·grad)/(gradh·gradh) is the weight that minimizes the length of t*gradh +
            // grad. A non-positive t returns 0 and leaves outMin unwritten.
            double t = -c / a;
            if (t <= 0.0)
            {
                return 0;
            }

            for (; ; ) // until precision is reached
            {
                // A new minimizer is built each round because t changes. Its gradient lambda
                // writes t times f's gradient plus GradPhi into vgr, allocating vgrp on every
                // call.
                var optimizer = new BFGSMinimizer(dimension, vx => t * function(-1, vx, userData) + Phi(vx),
                    (vx, vgr) =>
                    {
                        double[] vgrp = new double[dimension];

                        gradient(-1, vx, vgr, userData);
                        GradPhi(vx, vgrp);

                        for (int j = 0; j < dimension; ++j)
                        {
                            vgr[j] = t * vgr[j] + vgrp[j];
                        }
                    });

                // A failed inner search returns 0 and leaves outMin untouched.
                if (!optimizer.SearchMinimum(x, gradh))
                {
                    return 0;
                }

                // gradh is reused as the buffer the inner search fills. Its contents become the
                // next starting x.
                Array.Copy(gradh, x, dimension);

                // Example with dimension 2 and a start of t = 0.5: prec runs 4, 0.4, 0.04 and so
                // on. At t = 5e6, prec is 4e-7, which is below 1e-6, so the loop stops.
                prec = dimension / t;
                if (prec < precision)
                {
                    Array.Copy(x, outMin, dimension);

                    return function(-1, x, userData);
                }

                t *= mu;
            }
        }

        private double Phi(double[] inX)
        {
            double result = 0.0;

            for (int i = 0; i < dimension; ++i)
            {
                double p = constraints(i, inX, userData);

                // Only negative constraint values contribute. Each adds -log(-p), which grows
                // without bound as p approaches 0 from below.
                if (p < 0)
                {
                    result -= Math.Log(-p);
                }
            }

            return result;
        }

        private void GradPhi(double[] inX, double[] outGrad)
        {
            double[] gradTemp = new double[dimension];

            for (int i = 0; i < dimension; ++i)
            {
                // outGrad is accumulated below, so it is zeroed first to drop any values the
                // caller left in it.
                outGrad[i] = 0.0;
            }

            for (int i = 0; i < dimension; ++i)
            {
                double p = constraints(i, inX, userData);
                if (p < 0)
                {
                    // Each negative constraint adds its gradient, from constraintGradients, scaled
                    // by 1/p.
                    double minus_inverse = 1 / p;
                    constraintGradients(i, inX, gradTemp, userData);
                    for (int j = 0; j < dimension; ++j)
                    {
                        outGrad[j] += gradTemp[j] * minus_inverse;
                    }
                }
            }
        }
    }
}
