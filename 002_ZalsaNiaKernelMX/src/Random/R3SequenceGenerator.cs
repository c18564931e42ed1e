/*
 * Yields 3D points in [0, 1)³ in the same way as the 2D generator: each coordinate is index times
 * a per-axis step (inverse powers of g) plus one shared offset, wrapped to its fractional part.
 * UsesJitter adds a random displacement inside a ball whose radius falls as jittered draws
 * accumulate.
 */
using System;

using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    public sealed class R3SequenceGenerator : IRandom3DPointGenerator
    {
        private int index;
        private double offset;

        private int    jitterIndex = 0;
        private bool   jitter      = false;
        private int    jitterSeed  = 0;

        private IRandomNumberGenerator jitterRng = null;

        private const double g = 1.2207440846057596;
        private const double a1 = 1.0 / g;
        private const double a2 = 1.0 / (g * g);
        private const double a3 = 1.0 / (g * g * g);

        public R3SequenceGenerator()
        {
            index = 0;
        }

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public bool UsesJitter
        {
            get { return jitter; }
            set { jitter = value; }
        }

        public int JitterSeed
        {
            get { return jitterSeed; }
            set { jitterSeed = value; }
        }

        public void NextPoint(out double outX, out double outY, out double outZ)
        {
            index++;
            jitterIndex++;

            double x = index * a1 + offset;
            double y = index * a2 + offset;
            double z = index * a3 + offset;

            if (jitter)
            {
                // Built lazily on the first jittered call; a zero JitterSeed selects the unseeded
                // constructor, and seed changes made afterwards are ignored.
                if (jitterRng == null)
                {
                    if (jitterSeed == 0)
                    {
                        jitterRng = new Xoshiro256PlusRandomNumberGenerator();
                    }
                    else
                    {
                        jitterRng = new Xoshiro256PlusRandomNumberGenerator(JitterSeed);
                    }
                }
                double dx, dy, dz;
                double r;

                // Triples outside the unit ball are redrawn, so the displacement is uniform within
                // the ball.
                do
                {
                    dx = 2 * jitterRng.NextDouble() - 1;
                    dy = 2 * jitterRng.NextDouble() - 1;
                    dz = 2 * jitterRng.NextDouble() - 1;

                    r = dx * dx + dy * dy + dz * dz;
                }
                while (r > 1);

                // The radius falls with the cube root of the draw count: about 0.37 for the first
                // draw and about 0.025 by the thousandth.
                double s = 0.25 * Math.Pow(jitterIndex - 0.7, -1.0 / 3.0);

                x += s * dx;
                y += s * dy;
                z += s * dz;
            }

            // Taking fractional parts also wraps any values that jitter pushed below zero or past
            // one.
            outX = x - Math.Floor(x);
            outY = y - Math.Floor(y);
            outZ = z - Math.Floor(z);
        }

        public void Skip(int inCount)
        {
            index += inCount;
        }
    }
}
