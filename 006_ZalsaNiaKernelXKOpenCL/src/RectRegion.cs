/*
 * Holds a width, height and depth as pointer-sized IntPtr values. The two-argument constructors
 * set the depth to 1, so a flat region covers exactly one layer.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("({Sizes},{size1},{size2})")]
    public struct RectRegion
    {
        internal IntPtr Sizes;
        private IntPtr size1;
        private IntPtr size2;

        public RectRegion(int inWidth, int inHeight, int inDepth)
        {
            IntPtr width = new IntPtr(inWidth);
            this.Sizes = width;
            IntPtr height = new IntPtr(inHeight);
            this.size1 = height;
            IntPtr depth = new IntPtr(inDepth);
            this.size2 = depth;
        }

        public RectRegion(int inWidth, int inHeight)
        {
            IntPtr width = new IntPtr(inWidth);
            this.Sizes = width;
            IntPtr height = new IntPtr(inHeight);
            this.size1 = height;
            // The depth is 1, not 0, because OpenCL treats region values as counts and requires
            // the third one to be 1 for a two-dimensional operation. An origin's z, by contrast,
            // stays 0.
            IntPtr depth = new IntPtr(1);
            this.size2 = depth;
        }

        public RectRegion(IntPtr inWidth, IntPtr inHeight, IntPtr inDepth)
        {
            this.Sizes = inWidth;
            this.size1 = inHeight;
            this.size2 = inDepth;
        }

        public RectRegion(IntPtr inWidth, IntPtr inHeight)
        {
            this.Sizes = inWidth;
            this.size1 = inHeight;
            IntPtr depth = new IntPtr(1);
            this.size2 = depth;
        }
    }
}
