using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "LuminanceUnits".
    /// </summary>
    public static class LuminanceUnits
    {
        /// <summary>
        /// Candela per square metre.
        /// </summary>
        public static readonly SimpleUnit CandelaPerSquareMeter = new SimpleUnit(UnitType.Luminance, (byte)0, "$CandelaPerSquareMeter", false,
                                                                           1.0);

        /// <summary>
        /// Foot lambert.
        /// </summary>
        public static readonly SimpleUnit FootLambert = new SimpleUnit(UnitType.Luminance, (byte)1, "$FootLambert", true,
                                                                           3.426259099635390498E+0);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { CandelaPerSquareMeter, FootLambert };
    }
}
