/*
 * Carries a view, a rectangle of that view to print and an optional exact scale as printing
 * options. The two-argument constructor leaves the scale null, and the three-argument one sets it.
 */
namespace ZalsaNia.Kernel.WX.Printing
{
    using ZalsaNia.Kernel.WX.Views;
    using System.Drawing;

    public sealed class ExtentPrintingOptions : PrintingOptions
    {
        public ExtentPrintingOptions(View inView, RectangleF inExtent)
        {
            this.view = inView;
            this.extent = inExtent;
            this.scale = null;
        }

        public ExtentPrintingOptions(View inView, RectangleF inExtent, double inScale)
        {
            this.view = inView;
            this.extent = inExtent;
            this.scale = inScale;
        }

        /// <summary>
        /// The copy refers to the same View object as the original, while the RectangleF extent and
        /// the nullable scale are value types and are copied.
        /// </summary>
        public ExtentPrintingOptions(ExtentPrintingOptions inOriginal) : base(inOriginal)
        {
            this.view = inOriginal.view;
            this.extent = inOriginal.extent;
            this.scale = inOriginal.scale;
        }

        public override PrintingOptions Clone()
        {
            return new ExtentPrintingOptions(this);
        }

        internal override void SealedInternal()
        {
        }

        public View View
        {
            get
            {
                return this.view;
            }
        }

        public RectangleF Extent
        {
            get
            {
                return this.extent;
            }
        }

        /// <summary>
        /// Null when the options were built without a scale; otherwise the value given to the
        /// three-argument constructor.
        /// </summary>
        public double? ExactScale
        {
            get
            {
                return this.scale;
            }
        }

        private View view;

        private RectangleF extent;

        private double? scale;
    }
}
