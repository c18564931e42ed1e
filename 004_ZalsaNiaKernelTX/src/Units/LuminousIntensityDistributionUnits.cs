using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "LuminousIntensityDistributionUnits".
    /// </summary>
    public static class LuminousIntensityDistributionUnits
    {
        /// <summary>
        /// Candela per lumen.
        /// </summary>
        public static readonly SimpleUnit CandelaPerLumen = new SimpleUnit(UnitType.LuminousIntensityDistribution, (byte)0, "$CandelaPerLumen", false,
                                                                           1.0);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { CandelaPerLumen };
    }
}
