namespace ZalsaNia.Kernel.TX.Units
{
    using System;

    using Kernel.SX;
    using Kernel.SX.Collections;

    /// <summary>
    /// The values are implicit from 0. Append new unit types after Luminance.
    /// </summary>
    public enum UnitType : byte
    {
        None,
        Factor,
        Angle,
        Length,
        Area,
        Volume,
        Mass,
        Time,
        Velocity,
        AngularVelocity,
        Acceleration,
        AngularAcceleration,
        Force,
        Torque,
        LinearDensity,
        SurfaceDensity,
        Density,
        Pressure,
        InertiaMoment,
        ForceMoment,
        AngularFeedRate,
        Frequency,
        Stiffness,
        AngularStiffness,
        Energy,
        DampingCoefficient,
        AngularDampingCoefficient,
        Temperature,
        Power,
        ToothFeedRate,
        FactorVelocity,
        AreaInertiaMoment,
        LuminousIntensity,
        LuminousFlux,
        Illuminance,
        AbsorbedDose,
        DoseEquivalent,
        Radioactivity,
        ElectricResistance,
        ElectricConductance,
        ElectricCapacitance,
        ElectricInductance,
        ElectricCharge,
        ElectricCurrentIntensity,
        ElectricPotential,
        ElectricFieldStrength,
        MagneticFluxDensity,
        MagneticFlux,
        MassFlowRate,
        VolumeFlowRate,
        AmountOfSubstance,
        MolarConcentration,
        SolidAngle,
        TemperatureGradient,
        TemperatureChangeRate,
        ThermalFactor,
        ThermalResistance,
        ThermalConductance,
        KinematicViscosity,
        DynamicViscosity,
        IndexOfAcidity,
        Curvature,
        LinearForce,
        ThermalAdmittance,
        ThermalImpedance,
        ThermalConductivity,
        ThermalResistivity,
        HeatFluxDensity,
        HeatingValue,
        SpecificHeatCapacity,
        LuminousIntensityDistribution,
        SpecificVolume,
        VaporPermeability,
        MolecularWeight,
        Luminance,

        /// <summary>
        /// Names other code uses for a value without unit.
        /// </summary>
        Null = None,
        Integer = None
    }

    //! \brief The UnitFormatFlags struct enumerates unit formatting options.
    [Flags]
    internal enum UnitFormatFlags : ushort
    {
        /// <summary>
        /// Each option is one bit, so the options combine with |.
        /// </summary>
        RemovesTrailingZeros = 1,           //! Removes zeros after the decimal point.
        RemovesLeadingZero = 2,             //! Removes the leading zero.
        UsesFraction = 4,                   //! Use fraction instead of decimal expression.
        RoundsToFraction = 8,               //! Rounded to negareast fraction.
        SimplifiesFraction = 16,            //! Reduced the fraction portion.
        UsesFractionCharacters = 32,        //! Use the fraction characters (¼½¿) instead of / (use only if integral constraint is under 5).
        OmitsEndSymbol = 64,                //! Omits the end symbol.
        UsesAlternateSymbol = 128,          //! Uses the alternate symbol.
        UsesExponentCharactersInSymbol = 256,//! Uses superscript characters for exponents in symbol.
        UsesFractionWithoutIntegralPart = 512,//! Uses fraction without integral part (0.25 -> /4).
        /// <summary>
        /// Zero means no separator bit is set, so it cannot be tested with HasFlag.
        /// </summary>
        EmptySeparator = 0,                 //! Separator between integral part and fractional part or sign and integral part.
        SpaceSeparator = 1024,              //! Space as separator.
        HyphenSeparator = 2048,             //! Hyphen-minus as separator.
        /// <summary>
        /// This is 1024 | 2048. Mask with it before comparing against a separator value, since the
        /// two bits select one separator.
        /// </summary>
        SeparatorMask = 3072,               //! Mask for separator.
        UsesScientificNotation = 4096,      //! Uses scientific notation.
        RoundsToSignificantDigits = 8192    //! Rounds to significant digits rather than decimal digits.
    }
}
