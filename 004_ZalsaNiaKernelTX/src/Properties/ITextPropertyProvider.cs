/*
 * Exposes a TextProperty and a HasTextProperty flag telling whether one is available.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
    using Kernel.SX;
    public interface ITextPropertyProvider
    {
        // Properties
        bool HasTextProperty { get; }
        TextProperty TextProperty { get; }

    }
}
