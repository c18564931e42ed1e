/*
 * Printing options with no data of their own; Clone builds a copy through the copy constructor,
 * which only forwards to the base copy constructor.
 */
namespace ZalsaNia.Kernel.WX.Printing
{
    public sealed class FitPrintingOptions : PrintingOptions
    {
        public FitPrintingOptions()
        {
        }

        public FitPrintingOptions(FitPrintingOptions inOriginal) : base(inOriginal)
        {
        }

        public override PrintingOptions Clone()
        {
            return new FitPrintingOptions(this);
        }

        internal override void SealedInternal()
        {
        }
    }
}
