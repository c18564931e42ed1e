/*
 * Holds an x, y, z offset, each part stored as a pointer-sized IntPtr. The two-argument
 * constructors set z to zero so the offset can be used in two dimensions.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("({Positions},{pos1},{pos2})")]
    public struct RectOrigin
    {
        internal IntPtr Positions;
        private IntPtr pos1;
        private IntPtr pos2;

        public RectOrigin(int inX, int inY, int inZ)
        {
            IntPtr x = new IntPtr(inX);
            this.Positions = x;
            IntPtr y = new IntPtr(inY);
            this.pos1 = y;
            IntPtr z = new IntPtr(inZ);
            this.pos2 = z;
        }

        public RectOrigin(int inX, int inY)
        {
            IntPtr x = new IntPtr(inX);
            this.Positions = x;
            IntPtr y = new IntPtr(inY);
            this.pos1 = y;
            // A two-dimensional origin starts at layer 0, so z is zero rather than one.
            this.pos2 = IntPtr.Zero;
        }

        public RectOrigin(IntPtr inX, IntPtr inY, IntPtr inZ)
        {
            this.Positions = inX;
            this.pos1 = inY;
            this.pos2 = inZ;
        }

        public RectOrigin(IntPtr inX, IntPtr inY)
        {
            this.Positions = inX;
            this.pos1 = inY;
            this.pos2 = IntPtr.Zero;
        }
    }
}
