/*
 * Implemented by values that can report their driver value as a string.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
    using Kernel.SX;

    public interface IDriverValue
    {
        // Properties
        string DriverValueAsString { get; }
    }
}
