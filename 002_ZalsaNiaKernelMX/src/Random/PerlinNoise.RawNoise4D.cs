using System;

namespace ZalsaNia.Kernel.MX.Random
{
    public sealed partial class PerlinNoise
    {
        /// <summary>
        /// The 32 gradients of the 4D noise: the edge directions of the hypercube (one zero and three ±1
        /// coordinates), scaled to unit length.
        /// </summary>
        private static readonly double[][] g4 = CreateGradients4D();

        private static double[][] CreateGradients4D()
        {
            double[][] g = new double[32][];
            for (int i = 0; i < 32; ++i)
            {
                // i / 8 is the axis left at zero; the three low bits give the signs of the others.
                g[i] = new double[4];
                int signBit = 0;
                for (int j = 0; j < 4; ++j)
                {
                    if (j != i / 8)
                    {
                        g[i][j] = (((i >> signBit++) & 1) == 0 ? 1.0 : -1.0) / Math.Sqrt(3.0);
                    }
                }
            }
            return g;
        }

        public override double RawNoise4D(double inX, double inY, double inZ, double inW)
        {
            int[] b0 = new int[4], b1 = new int[4];
            double[] r0 = new double[4], r1 = new double[4];
            Setup(inX, out b0[0], out b1[0], out r0[0], out r1[0]);
            Setup(inY, out b0[1], out b1[1], out r0[1], out r1[1]);
            Setup(inZ, out b0[2], out b1[2], out r0[2], out r1[2]);
            Setup(inW, out b0[3], out b1[3], out r0[3], out r1[3]);

            // Bit d of a corner index picks the upper lattice point along axis d. As in 3D, the last coordinate
            // is added outside the table and "% 32" brings the sum back into the gradient table.
            double[] corners = new double[16];
            for (int c = 0; c < 16; ++c)
            {
                int h = p[p[p[(c & 1) != 0 ? b1[0] : b0[0]] + ((c & 2) != 0 ? b1[1] : b0[1])] + ((c & 4) != 0 ? b1[2] : b0[2])];
                double[] q = g4[(h + ((c & 8) != 0 ? b1[3] : b0[3])) % 32];
                for (int d = 0; d < 4; ++d)
                {
                    corners[c] += q[d] * (((c >> d) & 1) != 0 ? r1[d] : r0[d]);
                }
            }

            // Blends the corners along x, then y, z and w.
            for (int d = 0; d < 4; ++d)
            {
                double s = Sigmoid(r0[d]);
                for (int c = 0; c < 16; c += 2 << d)
                {
                    corners[c] = Lerp(s, corners[c], corners[c + (1 << d)]);
                }
            }
            return corners[0];
        }
    }
}
