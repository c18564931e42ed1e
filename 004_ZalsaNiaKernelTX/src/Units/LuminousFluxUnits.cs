using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Contains the units for the quantity "LuminousFluxUnits".
    /// </summary>
    public static class LuminousFluxUnits
    {
        /// <summary>
        /// Lumen.
        /// </summary>
        public static readonly SimpleUnit Lumen = new SimpleUnit(UnitType.LuminousFlux, (byte)0, "$Lumen", false,
                                                                           1.0);

        /// <summary>
        /// Representation of quantity with an array of units.
        /// </summary>
        public static readonly Unit[] Units = new Unit[] { Lumen };
    }
}
