/*
 * Yields doubles in [0, 1) as the fractional part of offset + index·b, with index rising by one
 * per call; Skip moves the same counter ahead.
 */
using System;

using ZalsaNia.Kernel.SX.Random;

namespace ZalsaNia.Kernel.MX.Random
{
    public sealed class FibonacciSequenceGenerator : RandomNumberGeneratorDoubleBase
    {
        private double b;
        private double offset;
        private int    index;

        public FibonacciSequenceGenerator()
            : this(0.5 * (Math.Sqrt(5) - 1))
        {
        }

        public FibonacciSequenceGenerator(double inBase)
        {
            b = inBase;

            index = 0;
        }

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public override double NextDouble()
        {
            index++;

            double r = offset + index * b;

            // With the default b ≈ 0.618 and offset 0, the first two calls give 0.618 and then
            // 0.236 (from 1.236).
            return r - Math.Floor(r);
        }

        public override void Skip(int inCount)
        {
            index += inCount;
        }
    }
}
