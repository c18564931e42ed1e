/*
 * Maps a counter to values in [0, 1) by mirroring its base-b digits about the radix point, with a
 * seed XORed in. Base 2 takes a bit-reversal path on 32-bit integers, while other bases build a
 * double digit by digit. Every Next call and Skip works on the one shared index.
 */
using System;

using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    /// <summary>
    /// Implements a Van-der-Corput low-discrepancy sequence. Note that the sequence is scrambled by XOR with a seed.
    /// </summary>
    public sealed class VanDerCorputSequenceGenerator : RandomNumberGeneratorUIntBase
    {
        private int   b;
        private double oob;
        private uint   seed;

        /// <summary>
        /// Starts at −1 so that the first draw uses index 0.
        /// </summary>
        private int   index;

        public VanDerCorputSequenceGenerator()
            : this(2)
        {
        }

        public VanDerCorputSequenceGenerator(int inBase)
        {
            b   = inBase;
            oob = 1.0 / inBase;
            seed = 0;

            index = -1;
        }

        public int ScramblingSeed
        {
            get { return (int) seed; }
            set { seed = (uint) value; }
        }

        public double GetValue(int inIndex)
        {
            if (b == 2)
            {
                return GetBase2UIntValue(inIndex) / 4294967296.0;
            }

            int n = inIndex;

            double r = 0;
            double d = oob;

            // Each step takes (n XOR seed) mod b as the next digit, weighted by successive powers
            // of 1/b. For base 3, seed 0 and index 5, the digits 2 then 1 give 2/3 + 1/9 ≈ 0.778.
            while (n > 0)
            {
                r += ((n ^ seed) % b) * d;
                n /= b;
                d *= oob;
            }

            return r;
        }

        private uint GetBase2UIntValue(int inIndex)
        {
            uint n = (uint) inIndex;

            // Five swap stages reverse all 32 bits: index 1 becomes 0x80000000 (0.5 after division
            // by 2³²), and index 3 becomes 0xC0000000 (0.75).
            n = (n    << 16) | (n    >> 16);
            n = ((n &  0x00ff00ff) << 8) | ((n &  0xff00ff00) >> 8);
            n = ((n &  0x0f0f0f0f) << 4) | ((n &  0xf0f0f0f0) >> 4);
            n = ((n &  0x33333333) << 2) | ((n &  0xcccccccc) >> 2);
            n = ((n &  0x55555555) << 1) | ((n &  0xaaaaaaaa) >> 1);

            n = n ^ seed;

            return n;
        }

        public override uint NextUInt()
        {
            index++;

            if (b == 2)
            {
                return GetBase2UIntValue(index);
            }

            // Other bases scale the double result by 2³² to fill the integer range.
            return (uint) (GetValue(index) * 4294967296.0);
        }

        public override int Next(int inMaxValue)
        {
            if (b == 2)
            {
                return base.Next(inMaxValue);
            }

            index++;

            return (int) (GetValue(index) * inMaxValue);
        }

        public override double NextDouble()
        {
            if (b == 2)
            {
                return base.NextDouble();
            }

            index++;

            return GetValue(index);
        }
        
        public override double NextPositiveDouble()
        {
            if (b == 2)
            {
                return base.NextPositiveDouble();
            }

            double r;

            // Draws until a non-zero value appears, so index 0, which always yields 0 on this
            // path, is passed over.
            do
            {
                index++;

                r = GetValue(index);
            } while (r == 0);

            return r;
        }

        public override void Skip(int inCount)
        {
            index += inCount;
        }
    }
}
