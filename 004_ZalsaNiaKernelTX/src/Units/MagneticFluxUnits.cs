using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "MagneticFluxUnits".
    /// </summary>
    public static class MagneticFluxUnits
    {
        /// <summary>
        /// Weber.
        /// </summary>
        public static readonly SimpleUnit Weber = new SimpleUnit(UnitType.MagneticFlux, (byte)0, "$Weber", false,
                                                                           1.0);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { Weber };
    }
}
