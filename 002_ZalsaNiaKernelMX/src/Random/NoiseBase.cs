using System.Runtime.CompilerServices;

namespace ZalsaNia.Kernel.MX.Random
{
    // Base class of most 2D or 3D noise generators.
    //
    // Static functions:
    // FastFloor: floor of a double value, returned as an int.
    //
    // Fields:
    // harmonicCount: number of combined noises used by "Noiseu" functions;
    // harmonicAmplitudeFactor: ratio of "Noiseu" function harmonics amplitude;
    // harmonicScaleFactor: ratio of "Noiseu" function harmonics frequency.
    //
    // Abstract methods to be implemented by child classes:
    // RawNoise_uD: raw noise value in u dimension.

    public abstract class NoiseBase
    {
        // region Fields
        private int harmonicCount = 6;
        private double harmonicAmplitudeFactor = 0.5;
        private double harmonicScaleFactor = 2;

        //region Properties
        public int HarmonicCount { get { return harmonicCount; } set { harmonicCount = value; } }

        public double HarmonicAmplitudeFactor { get { return harmonicAmplitudeFactor; } set { harmonicAmplitudeFactor = value; } }

        public double HarmonicScaleFactor { get { return harmonicScaleFactor; } set { harmonicScaleFactor = value; } }

        // ========================================================================
        //                            Raw noise methods

        public abstract double RawNoise1D(double inX);

        public abstract double RawNoise2D(double inX, double inY);

        public abstract double RawNoise3D(double inX, double inY, double inZ);

        public abstract double RawNoise4D(double inX, double inY, double inZ, double inW);

        //endregion Raw Noise methods

        //region Noise methods

        public double Noise1D(double inX)
        {
            double res = 0;
            double w = 1;
            double x = inX;
            for (int i = 0; i < harmonicCount; ++i)
            {
                res += w * this.RawNoise1D(x);
                x *= harmonicScaleFactor;
                w *= harmonicAmplitudeFactor;
            }

            return res;
        }

        // Noise1D made periodic with period inPeriodX:
        // x1 is inX brought back into [0, inPeriodX) and x2 = x1 - inPeriodX,
        // the result blends Noise1D(x1) and Noise1D(x2) with linear weights -x2 and x1,
        // normalized by their sum inPeriodX, so that both ends of a period give the same value.
        public double PeriodicNoise1D(double inX, double inPeriodX)
        {
            // C# % keeps the sign of the dividend, so negative inputs need the added period to
            // land in [0, inPeriodX). Example: -1 % 4 = -1, becoming 3.
            double x1 = inX % inPeriodX;
            if (x1 < 0)
                x1 += inPeriodX;

            double x2 = x1 - inPeriodX;

            // Weights -x2 and x1 are both non-negative and sum to inPeriodX. At x1 = 0 the result
            // is Noise1D(0) and as x1 approaches the period it tends to Noise1D(0) too.
            return (-x2 * Noise1D(x1) + x1 * Noise1D(x2)) / inPeriodX;
        }

        public double Noise2D(double inX, double inY)
        {
            double res = 0;
            double w = 1;
            double x = inX;
            double y = inY;
            for (int i = 0; i < harmonicCount; ++i)
            {
                res += w * this.RawNoise2D(x, y);
                x *= harmonicScaleFactor;
                y *= harmonicScaleFactor;
                w *= harmonicAmplitudeFactor;
            }
            return res;
        }

        // and we use "partitions of unity" in both X and Y direction to make this function periodic in two dimensions.
        // The price is 4 noise evaluations instead of 1, each weighted like f(x2) * x1 - f(x1) * x2 in each direction, and normalizing (dividing) by inPeriodX * inPeriodY
        // NOTE: these partitions of unity do not normalize the derivatives.
        public double PeriodicNoise2D(double inX, double inPeriodX, double inY, double inPeriodY)
        {
            double x1 = inX % inPeriodX;
            if (x1 < 0)
                x1 += inPeriodX;
            double x2 = x1 - inPeriodX;

            double y1 = inY % inPeriodY;
            if (y1 < 0)
                y1 += inPeriodY;
            double y2 = y1 - inPeriodY;

            // Bilinear blend of the four corner evaluations; every weight product such as x2*y2 is
            // non-negative, so the signs keep each term positive.
            return (/*00*/(Noise2D(x1, y1) * x2 - Noise2D(x2, y1) * x1) * y2
                      + /*10*/(Noise2D(x2, y2) * x1 - Noise2D(x1, y2) * x2) * y1
            ) / (inPeriodX * inPeriodY);
        }

        // Y-periodic noise
        public double SemiPeriodicNoise2D(double inX, double inY, double inPeriodY)
        {
            double y1 = inY % inPeriodY;
            if (y1 < 0)
                y1 += inPeriodY;
            double y2 = y1 - inPeriodY;

            // Only Y is wrapped; X is passed through unchanged, so the result is not periodic in
            // X.
            return (-y2 * Noise2D(inX, y1) + y1 * Noise2D(inX, y2)) / inPeriodY;
        }

        public double Noise3D(double inX, double inY, double inZ)
        {
            double res = 0;
            double w = 1;
            double x = inX;
            double y = inY;
            double z = inZ;
            for (int i = 0; i < harmonicCount; ++i)
            {
                res += w * this.RawNoise3D(x, y, z);
                x *= harmonicScaleFactor;
                y *= harmonicScaleFactor;
                z *= harmonicScaleFactor;
                w *= harmonicAmplitudeFactor;
            }
            return res;
        }

        // (periodic in all X, Y and Z)
        public double PeriodicNoise3D(double inX, double inPeriodX, double inY, double inPeriodY, double inZ, double inPeriodZ)
        {
            double x1 = inX % inPeriodX;
            if (x1 < 0)
                x1 += inPeriodX;
            double x2 = x1 - inPeriodX;

            double y1 = inY % inPeriodY;
            if (y1 < 0)
                y1 += inPeriodY;
            double y2 = y1 - inPeriodY;

            double z1 = inZ % inPeriodZ;
            if (z1 < 0)
                z1 += inPeriodZ;
            double z2 = z1 - inPeriodZ;

            // Trilinear version of the same blend over eight evaluations; the sign pattern makes
            // each weight non-negative.
            return ((/*000*/ (-Noise3D(x1, y1, z1) * z2 + Noise3D(x1, y1, z2) * z1) * y2 +
                     /*010*/ (Noise3D(x1, y2, z1) * z2 - Noise3D(x1, y2, z2) * z1) * y1) * x2 +
                     (/*100*/ (Noise3D(x2, y1, z1) * z2 - Noise3D(x2, y1, z2) * z1) * y2 +
                      /*110*/ (-Noise3D(x2, y2, z1) * z2 + Noise3D(x2, y2, z2) * z1) * y1) * x1
                    ) / (inPeriodX * inPeriodY * inPeriodZ);
        }

        //endregion Noise methods

        // ------------------------------------------------------------------------
        //                         Noise utility methods
        //
        // floor of inX: truncation, corrected by one for negative non-integer values
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int FastFloor(double inX)
        {
            int einx = (int)inX;
            // The cast truncates toward zero, so negative non-integers need the minus one: -1.5
            // casts to -1 and returns -2. Values outside the int range are not handled.
            return (inX < einx) ? einx - 1 : einx;
        }
    }
}
