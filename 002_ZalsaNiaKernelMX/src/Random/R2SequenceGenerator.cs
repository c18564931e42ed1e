/*
 * Yields 2D points in [0, 1)² whose coordinates are index times a per-axis step plus offset,
 * wrapped to their fractional part. With UsesJitter on, each point is pushed by a random offset
 * inside a disc whose radius shrinks as more jittered points are drawn.
 */
using System;

using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    public sealed class R2SequenceGenerator : IRandom2DPointGenerator
    {
        private int index;

        private int jitterIndex = 0;
        private double offset;

        private bool   jitter      = false;
        private int    jitterSeed  = 0;

        private IRandomNumberGenerator jitterRng = null;

        private const double g = 1.324717957244746;
        private const double a1 = 1.0 / g;
        private const double a2 = 1.0 / (g * g);

        public R2SequenceGenerator()
        {
            index = 0;

            jitterSeed = 0;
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
      
        public void NextPoint(out double outX, out double outY)
        {
            index++;
            jitterIndex++;

            double x = index * a1 + offset;
            double y = index * a2 + offset;

            if (jitter)
            {
                // The jitter generator is created on the first jittered call, so a JitterSeed set
                // after that has no effect; a seed of 0 selects the unseeded constructor.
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
                double dx, dy;
                double r;

                // Rejection sampling: pairs outside the unit disc are redrawn, so (dx, dy) ends up
                // uniform inside it.
                do
                {
                    dx = 2 * jitterRng.NextDouble() - 1;
                    dy = 2 * jitterRng.NextDouble() - 1;

                    r = dx * dx + dy * dy;
                }
                while (r > 1);

                // The radius is about 0.347 for the first jittered point and about 0.019 by the
                // hundredth.
                double s = 0.19 / Math.Sqrt(jitterIndex - 0.7);

                x += s * dx;
                y += s * dy;
            }

            outX = x - Math.Floor(x);
            outY = y - Math.Floor(y);
        }

        /// <summary>
        /// Moves only index; the jitter count, and so the jitter radius, is not advanced.
        /// </summary>
        public void Skip(int inCount)
        {
            index += inCount;
        }
    }
}
