using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "LuminousIntensityUnits".
    /// </summary>
    public static class LuminousIntensityUnits
    {
        /// <summary>
        /// Candela.
        /// </summary>
        public static readonly SimpleUnit Candela = new SimpleUnit(UnitType.LuminousIntensity, (byte)0, "$Candela", false,
                                                                           1.0);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { Candela };
    }
}
