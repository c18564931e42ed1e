using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "MagneticFluxDensityUnits".
    /// </summary>
    public static class MagneticFluxDensityUnits
    {
        /// <summary>
        /// Tesla.
        /// </summary>
        public static readonly SimpleUnit Tesla = new SimpleUnit(UnitType.MagneticFluxDensity, (byte)0, "$Tesla", false,
                                                                           1.0);

        /// <summary>
        /// Gauss.
        /// </summary>
        public static readonly SimpleUnit Gauss = new SimpleUnit(UnitType.MagneticFluxDensity, (byte)1, "$Gauss", false,
                                                                           0.0001);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { Tesla, Gauss };
    }
}
