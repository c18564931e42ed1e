/*
 * Computes gradient noise in one to three dimensions from a per-instance permutation table that
 * Init fills from a random source. Each Raw method splits its coordinates into cell indices and
 * offsets via Setup, hashes the cell corners through the table to pick gradients from static
 * tables, dots them with the offsets, and blends the results with a smoothed weight. The output
 * depends only on the table and the inputs.
 */
using System;
using System.Runtime.CompilerServices;
using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    public sealed partial class PerlinNoise : NoiseBase
    {
        /// <summary>
        /// B is the table size (256), BM masks a cell index into 0..255, and N (4096) is added to
        /// inputs before flooring.
        /// </summary>
        private const int B = 0x100;
        private const int BM = 0xff;
        private const int N = 0x1000;

        /// <summary>
        /// Holds a permutation of 0..255 in its first 256 slots, repeated in the next 258, so
        /// lookups like p[p[bx] + by] with both parts at most 255 stay in range without a second
        /// mask.
        /// </summary>
        private int[] p = new int[B + B + 2];

        private static readonly double[] g1;
        private static readonly double[][] g2;
        private static readonly double[][] g3;

        public PerlinNoise()
        {
            IRandomNumberGenerator rng = new SystemRandomNumberGenerator();

            Init(rng);
        }

        public PerlinNoise(int inSeed)
        {
            IRandomNumberGenerator rng = new SystemRandomNumberGenerator(inSeed);

            Init(rng);
        }

        public PerlinNoise(IRandomNumberGenerator inRng)
        {
            Init(inRng);
        }

        static PerlinNoise()
        {
            g1 = new double[4];
            {
                g1[0] = -1.0;
                g1[1] =  1.0;
                g1[2] = -0.5;
                g1[3] =  0.5;
            }

            g2 = new double[8][];

            for (int i = 0; i < 8; ++i)
            {
                // Angles are π(i/4 + 1/8), so the eight unit vectors sit 45° apart starting at
                // 22.5°, and none lies on an axis.
                double a = Math.PI * ((0.25 * i) + 0.125);

                g2[i] = new double[2];
                g2[i][0] = Math.Cos(a);
                g2[i][1] = Math.Sin(a);
            }

            g3 = new double[16][];
            g3[ 0] = new double[] {  1.0,  1.0,  0.0 };
            g3[ 1] = new double[] { -1.0,  1.0,  0.0 };
            g3[ 2] = new double[] {  1.0, -1.0,  0.0 };
            g3[ 3] = new double[] { -1.0, -1.0,  0.0 };
            g3[ 4] = new double[] {  1.0,  0.0,  1.0 };
            g3[ 5] = new double[] { -1.0,  0.0,  1.0 };
            g3[ 6] = new double[] {  1.0,  0.0, -1.0 };
            g3[ 7] = new double[] { -1.0,  0.0, -1.0 };
            g3[ 8] = new double[] {  0.0,  1.0,  1.0 };
            g3[ 9] = new double[] {  0.0, -1.0,  1.0 };
            g3[10] = new double[] {  0.0,  1.0, -1.0 };
            g3[11] = new double[] {  0.0, -1.0, -1.0 };
            // Entries 12 to 15 repeat entries 0, 1, 9 and 11, so under a mod-16 pick those four
            // directions come up twice as often.
            g3[12] = new double[] {  1.0,  1.0,  0.0 };
            g3[13] = new double[] { -1.0,  1.0,  0.0 };
            g3[14] = new double[] {  0.0, -1.0,  1.0 };
            g3[15] = new double[] {  0.0, -1.0, -1.0 };

            for (int i = 0; i < 16; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    g3[i][j] *= SX.Double.InvSqrt2;
                }
            }
        }

        private void Init(IRandomNumberGenerator inRng)
        {
            int i = 0;
            for (; i < B; i++)
            {
                p[i] = i;
            }
            // Walks i from 255 down to 1, swapping p[i] with a slot k taken from inRng.Next(B);
            // slot 0 moves only when some k lands on it.
            while (--i != 0)
            {
                int k;

                int swap = p[i];
                k = inRng.Next(B);
                p[i] = p[k];
                p[k] = swap;
            }
            // For i = 256 and 257 this copies slots that were just written, so p[512] and p[513]
            // equal p[0] and p[1].
            for (i = 0; i < B + 2; i++)
            {
                p[B + i] = p[i];
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double Sigmoid(double inT)
        {
            // Evaluates 6t⁵ − 15t⁴ + 10t³, which maps 0 to 0 and 1 to 1 with zero slope at both
            // ends, so blends meet smoothly across cell borders.
            return inT * inT * inT * (10 + (inT * (-15 + (6 * inT))));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double Lerp(double inT, double inA, double inB)
        {
            return inA + (inT * (inB - inA));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Setup(double inX, out int outB0, out int outB1, out double outR0, out double outR1)
        {
            // Adding N keeps t non-negative for inputs down to −4096. For x = −0.25, t = 4095.75;
            // with i = 4095, b0 = 255, b1 wraps to 0, r0 = 0.75 and r1 = −0.25.
            double t = inX + N;
            int i = NoiseBase.FastFloor(t);
            outB0 = i & BM;
            outB1 = (outB0 + 1) & BM;
            outR0 = t - i;
            outR1 = outR0 - 1;
        }

        public override double RawNoise1D(double inX)
        {
            int bx0, bx1;
            double rx0, rx1;
            Setup(inX, out bx0, out bx1, out rx0, out rx1);

            double sy = Sigmoid(rx0);

            // Each end's gradient is a slope from g1 times the signed distance to that end, so the
            // result is 0 whenever x lies on a lattice point.
            double a = rx0 * g1[p[bx0] % 4];
            double b = rx1 * g1[p[bx1] % 4];

            return Lerp(sy, a, b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double At2D(double[] inQ, double inRx, double inRy)
        {
            return (inRx * inQ[0]) + (inRy * inQ[1]);
        }

        public override double RawNoise2D(double inX, double inY)
        {
            int bx0, bx1, by0, by1, b00, b10, b01, b11;
            double rx0, rx1, ry0, ry1;
            Setup(inX, out bx0, out bx1, out rx0, out rx1);
            Setup(inY, out by0, out by1, out ry0, out ry1);

            int i = p[bx0];
            int j = p[bx1];

            b00 = p[i + by0];
            b10 = p[j + by0];
            b01 = p[i + by1];
            b11 = p[j + by1];

            double sx = Sigmoid(rx0);
            double sy = Sigmoid(ry0);

            double a, b, t, u, v;

            // Each corner contributes the dot product of its gradient with the offset from that
            // corner; the two rows are blended along x first, then against each other along y.
            t = At2D(g2[b00 % 8], rx0, ry0);
            v = At2D(g2[b10 % 8], rx1, ry0);
            a = Lerp(sx, t, v);

            t = At2D(g2[b01 % 8], rx0, ry1);
            v = At2D(g2[b11 % 8], rx1, ry1);
            b = Lerp(sx, t, v);

            u = Lerp(sy, a, b);

            return u;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double At3D(double[] inQ, double inRx, double inRy, double inRz)
        {
            return (inRx * inQ[0]) + (inRy * inQ[1]) + (inRz * inQ[2]);
        }

        public override double RawNoise3D(double inX, double inY, double inZ)
        {
            int bx0, bx1, by0, by1, bz0, bz1;
            double rx0, rx1, ry0, ry1, rz0, rz1;
            Setup(inX, out bx0, out bx1, out rx0, out rx1);
            Setup(inY, out by0, out by1, out ry0, out ry1);
            Setup(inZ, out bz0, out bz1, out rz0, out rz1);

            int i = p[bx0];
            int j = p[bx1];

            // Only x and y pass through p; z is added to these hashes before the index is taken
            // mod 16.
            int b0 = p[i + by0];
            int b1 = p[i + by1];
            int b2 = p[j + by0];
            int b3 = p[j + by1];

            double sx = Sigmoid(rx0);
            double sy = Sigmoid(ry0);
            double sz = Sigmoid(rz0);

            double a, b, c, d, t, u, v, w, q;

            // Trilinear blend: four x-blends, then two y-blends on the lower and upper z faces,
            // then one z-blend between those faces.
            q = At3D(g3[(b0 + bz0) % 16], rx0, ry0, rz0);
            w = At3D(g3[(b2 + bz0) % 16], rx1, ry0, rz0);
            a = Lerp(sx, q, w);

            q = At3D(g3[(b1 + bz0) % 16], rx0, ry1, rz0);
            w = At3D(g3[(b3 + bz0) % 16], rx1, ry1, rz0);
            b = Lerp(sx, q, w);

            t = Lerp(sy, a, b);

            q = At3D(g3[(b0 + bz1) % 16], rx0, ry0, rz1);
            w = At3D(g3[(b2 + bz1) % 16], rx1, ry0, rz1);
            c = Lerp(sx, q, w);

            q = At3D(g3[(b1 + bz1) % 16], rx0, ry1, rz1);
            w = At3D(g3[(b3 + bz1) % 16], rx1, ry1, rz1);
            d = Lerp(sx, q, w);

            u = Lerp(sy, c, d);

            v = Lerp(sz, t, u);

            return v;
        }
    }
}
