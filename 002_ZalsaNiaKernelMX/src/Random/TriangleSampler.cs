/*
 * Turns random numbers into barycentric weights (u, v, w) that always sum to 1.
 */
using System;

using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    public static class TriangleSampler
    {
        public static void SampleUniform(IRandomNumberGenerator inRng, out double outU, out double outV, out double outW)
        {
            // The square root spreads points evenly by area rather than bunching them near the w =
            // 1 corner.
            double s = Math.Sqrt(inRng.NextDouble());
            double t = inRng.NextDouble();

            outU = s * (1 - t);
            outV = s * t;
            outW = 1 - s;
        }

        public static void SampleQuasiRandom(IRandom2DPointGenerator inRng, out double outU, out double outV, out double outW)
        {
            double p, q;
            inRng.NextPoint(out p, out q);

            // Points above the diagonal are mirrored into the lower half: (0.7, 0.6) becomes (0.3,
            // 0.4), giving weights (0.3, 0.4, 0.3).
            if (p + q > 1)
            {
                p = 1 - p;
                q = 1 - q;
            }

            outU = 1 - p - q;
            outV = q;
            outW = p;
        }
    }
}
