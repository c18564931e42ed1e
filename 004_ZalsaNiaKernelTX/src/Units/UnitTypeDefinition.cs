/*
 * Gives each unit type a default metric and a default imperial unit, and derives from the metric
 * one a tolerance for comparing values in SI. The static Definitions table is the only source of
 * instances, since the constructor is private; its entries sit at the byte value of their type,
 * with null at index zero, the same layout UnitStore.Units uses, so Definitions[(byte)type] finds
 * the right entry only while the list follows the order of UnitType. Each instance keeps the three
 * values it was built with, and DefaultPrecision recomputes its result on every read.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Describes the defaults of a unit type.
	/// </summary>
	public sealed class UnitTypeDefinition
	{
		/// <summary>
		/// Definitions of each type, indexed by the byte value of the type (None has none).
		/// </summary>
		public static readonly UnitTypeDefinition[] Definitions = {
			null,
			new UnitTypeDefinition(UnitType.Factor, FactorUnits.Unit, FactorUnits.Unit),
			new UnitTypeDefinition(UnitType.Angle, AngleUnits.Degree, AngleUnits.Degree),
			new UnitTypeDefinition(UnitType.Length, LengthUnits.Millimeter, LengthUnits.Inch),
			new UnitTypeDefinition(UnitType.Area, AreaUnits.SquareMillimeter, AreaUnits.SquareInch),
			new UnitTypeDefinition(UnitType.Volume, VolumeUnits.CubicMillimeter, VolumeUnits.CubicInch),
			new UnitTypeDefinition(UnitType.Mass, MassUnits.Kilogram, MassUnits.Pound),
			new UnitTypeDefinition(UnitType.Time, TimeUnits.Second, TimeUnits.Second),
			new UnitTypeDefinition(UnitType.Velocity, VelocityUnits.MillimeterPerSecond, VelocityUnits.InchPerSecond),
			new UnitTypeDefinition(UnitType.AngularVelocity, AngularVelocityUnits.RevolutionPerMinute, AngularVelocityUnits.RevolutionPerMinute),
			new UnitTypeDefinition(UnitType.Acceleration, AccelerationUnits.MeterPerSquareSecond, AccelerationUnits.FootPerSquareSecond),
			new UnitTypeDefinition(UnitType.AngularAcceleration, AngularAccelerationUnits.RadianPerSquareSecond, AngularAccelerationUnits.RadianPerSquareSecond),
			new UnitTypeDefinition(UnitType.Force, ForceUnits.Newton, ForceUnits.PoundForce),
			new UnitTypeDefinition(UnitType.Torque, TorqueUnits.NewtonMeter, TorqueUnits.PoundForceFoot),
			new UnitTypeDefinition(UnitType.LinearDensity, LinearDensityUnits.KilogramPerMeter, LinearDensityUnits.PoundPerFoot),
			new UnitTypeDefinition(UnitType.SurfaceDensity, SurfaceDensityUnits.KilogramPerSquareMeter, SurfaceDensityUnits.PoundPerSquareFoot),
			new UnitTypeDefinition(UnitType.Density, DensityUnits.KilogramPerCubicMeter, DensityUnits.PoundPerCubicInch),
			new UnitTypeDefinition(UnitType.Pressure, PressureUnits.Megapascal, PressureUnits.PoundPerSquareInch),
			new UnitTypeDefinition(UnitType.InertiaMoment, InertiaMomentUnits.KilogramSquareMeter, InertiaMomentUnits.PoundSquareInch),
			new UnitTypeDefinition(UnitType.ForceMoment, ForceMomentUnits.NewtonMeter, ForceMomentUnits.PoundForceFoot),
			new UnitTypeDefinition(UnitType.AngularFeedRate, AngularFeedRateUnits.DegreePerMinute, AngularFeedRateUnits.DegreePerMinute),
			new UnitTypeDefinition(UnitType.Frequency, FrequencyUnits.Hertz, FrequencyUnits.Hertz),
			new UnitTypeDefinition(UnitType.Stiffness, StiffnessUnits.NewtonPerMillimeter, StiffnessUnits.NewtonPerInch),
			new UnitTypeDefinition(UnitType.AngularStiffness, AngularStiffnessUnits.NewtonMeterPerRadian, AngularStiffnessUnits.PoundForceInchPerDegree),
			new UnitTypeDefinition(UnitType.Energy, EnergyUnits.Joule, EnergyUnits.FootPoundForce),
			new UnitTypeDefinition(UnitType.DampingCoefficient, DampingCoefficientUnits.NewtonSecondPerMeter, DampingCoefficientUnits.PoundForceSecondPerInch),
			new UnitTypeDefinition(UnitType.AngularDampingCoefficient, AngularDampingCoefficientUnits.NewtonMeterSecondPerRadian, AngularDampingCoefficientUnits.NewtonMeterSecondPerRadian),
			new UnitTypeDefinition(UnitType.Temperature, TemperatureUnits.CelsiusDegree, TemperatureUnits.FahrenheitDegree),
			new UnitTypeDefinition(UnitType.Power, PowerUnits.Kilowatt, PowerUnits.Horsepower),
			new UnitTypeDefinition(UnitType.ToothFeedRate, ToothFeedRateUnits.MillimeterPerTooth, ToothFeedRateUnits.InchPerTooth),
			new UnitTypeDefinition(UnitType.FactorVelocity, FactorVelocityUnits.PerSecond, FactorVelocityUnits.PerSecond),
			new UnitTypeDefinition(UnitType.AreaInertiaMoment, AreaInertiaMomentUnits.MillimeterToTheFourth, AreaInertiaMomentUnits.InchToTheFourth),
			new UnitTypeDefinition(UnitType.LuminousIntensity, LuminousIntensityUnits.Candela, LuminousIntensityUnits.Candela),
			new UnitTypeDefinition(UnitType.LuminousFlux, LuminousFluxUnits.Lumen, LuminousFluxUnits.Lumen),
			new UnitTypeDefinition(UnitType.Illuminance, IlluminanceUnits.Lux, IlluminanceUnits.FootCandle),
			new UnitTypeDefinition(UnitType.AbsorbedDose, AbsorbedDoseUnits.Gray, AbsorbedDoseUnits.Gray),
			new UnitTypeDefinition(UnitType.DoseEquivalent, DoseEquivalentUnits.Sievert, DoseEquivalentUnits.Sievert),
			new UnitTypeDefinition(UnitType.Radioactivity, RadioactivityUnits.Becquerel, RadioactivityUnits.Becquerel),
			new UnitTypeDefinition(UnitType.ElectricResistance, ElectricResistanceUnits.Ohm, ElectricResistanceUnits.Ohm),
			new UnitTypeDefinition(UnitType.ElectricConductance, ElectricConductanceUnits.Siemens, ElectricConductanceUnits.Siemens),
			new UnitTypeDefinition(UnitType.ElectricCapacitance, ElectricCapacitanceUnits.Farad, ElectricCapacitanceUnits.Farad),
			new UnitTypeDefinition(UnitType.ElectricInductance, ElectricInductanceUnits.Henry, ElectricInductanceUnits.Henry),
			new UnitTypeDefinition(UnitType.ElectricCharge, ElectricChargeUnits.Coulomb, ElectricChargeUnits.Coulomb),
			new UnitTypeDefinition(UnitType.ElectricCurrentIntensity, ElectricCurrentIntensityUnits.Ampere, ElectricCurrentIntensityUnits.Ampere),
			new UnitTypeDefinition(UnitType.ElectricPotential, ElectricPotentialUnits.Volt, ElectricPotentialUnits.Volt),
			new UnitTypeDefinition(UnitType.ElectricFieldStrength, ElectricFieldStrengthUnits.VoltPerMeter, ElectricFieldStrengthUnits.VoltPerMeter),
			new UnitTypeDefinition(UnitType.MagneticFluxDensity, MagneticFluxDensityUnits.Tesla, MagneticFluxDensityUnits.Tesla),
			new UnitTypeDefinition(UnitType.MagneticFlux, MagneticFluxUnits.Weber, MagneticFluxUnits.Weber),
			new UnitTypeDefinition(UnitType.MassFlowRate, MassFlowRateUnits.KilogramPerSecond, MassFlowRateUnits.PoundPerSecond),
			new UnitTypeDefinition(UnitType.VolumeFlowRate, VolumeFlowRateUnits.LiterPerSecond, VolumeFlowRateUnits.CubicFootPerSecond),
			new UnitTypeDefinition(UnitType.AmountOfSubstance, AmountOfSubstanceUnits.Mole, AmountOfSubstanceUnits.Mole),
			new UnitTypeDefinition(UnitType.MolarConcentration, MolarConcentrationUnits.MolePerCubicMeter, MolarConcentrationUnits.MolePerCubicMeter),
			new UnitTypeDefinition(UnitType.SolidAngle, SolidAngleUnits.Steradian, SolidAngleUnits.Steradian),
			new UnitTypeDefinition(UnitType.TemperatureGradient, TemperatureGradientUnits.KelvinPerMeter, TemperatureGradientUnits.KelvinPerMeter),
			new UnitTypeDefinition(UnitType.TemperatureChangeRate, TemperatureChangeRateUnits.KelvinPerSecond, TemperatureChangeRateUnits.KelvinPerSecond),
			new UnitTypeDefinition(UnitType.ThermalFactor, ThermalFactorUnits.PerKelvin, ThermalFactorUnits.PerKelvin),
			new UnitTypeDefinition(UnitType.ThermalResistance, ThermalResistanceUnits.KelvinPerWatt, ThermalResistanceUnits.KelvinPerWatt),
			new UnitTypeDefinition(UnitType.ThermalConductance, ThermalConductanceUnits.WattPerKelvin, ThermalConductanceUnits.WattPerKelvin),
			new UnitTypeDefinition(UnitType.KinematicViscosity, KinematicViscosityUnits.SquareMeterPerSecond, KinematicViscosityUnits.SquareMeterPerSecond),
			new UnitTypeDefinition(UnitType.DynamicViscosity, DynamicViscosityUnits.PascalSecond, DynamicViscosityUnits.PascalSecond),
			new UnitTypeDefinition(UnitType.IndexOfAcidity, IndexOfAcidityUnits.PotentialOfHydrogen, IndexOfAcidityUnits.PotentialOfHydrogen),
			new UnitTypeDefinition(UnitType.Curvature, CurvatureUnits.PerMillimeter, CurvatureUnits.PerMillimeter),
			new UnitTypeDefinition(UnitType.LinearForce, LinearForceUnits.NewtonPerMillimeter, LinearForceUnits.PoundForcePerInch),
			new UnitTypeDefinition(UnitType.ThermalAdmittance, ThermalAdmittanceUnits.WattPerSquareMeterKelvin, ThermalAdmittanceUnits.WattPerSquareMeterKelvin),
			new UnitTypeDefinition(UnitType.ThermalImpedance, ThermalImpedanceUnits.SquareMeterKelvinPerWatt, ThermalImpedanceUnits.SquareMeterKelvinPerWatt),
			new UnitTypeDefinition(UnitType.ThermalConductivity, ThermalConductivityUnits.WattPerMeterKelvin, ThermalConductivityUnits.WattPerMeterKelvin),
			new UnitTypeDefinition(UnitType.ThermalResistivity, ThermalResistivityUnits.MeterKelvinPerWatt, ThermalResistivityUnits.MeterKelvinPerWatt),
			new UnitTypeDefinition(UnitType.HeatFluxDensity, HeatFluxDensityUnits.WattPerSquareMeter, HeatFluxDensityUnits.WattPerSquareMeter),
			new UnitTypeDefinition(UnitType.HeatingValue, HeatingValueUnits.KilojoulePerKilogram, HeatingValueUnits.KilojoulePerKilogram),
			new UnitTypeDefinition(UnitType.SpecificHeatCapacity, SpecificHeatCapacityUnits.JoulePerKilogramKelvin, SpecificHeatCapacityUnits.JoulePerKilogramKelvin),
			new UnitTypeDefinition(UnitType.LuminousIntensityDistribution, LuminousIntensityDistributionUnits.CandelaPerLumen, LuminousIntensityDistributionUnits.CandelaPerLumen),
			new UnitTypeDefinition(UnitType.SpecificVolume, SpecificVolumeUnits.CubicMeterPerKilogram, SpecificVolumeUnits.CubicFootPerPound),
			new UnitTypeDefinition(UnitType.VaporPermeability, VaporPermeabilityUnits.KilogramPerMeterSecondPascal, VaporPermeabilityUnits.KilogramPerMeterSecondPascal),
			new UnitTypeDefinition(UnitType.MolecularWeight, MolecularWeightUnits.GramPerMole, MolecularWeightUnits.GramPerMole),
			new UnitTypeDefinition(UnitType.Luminance, LuminanceUnits.CandelaPerSquareMeter, LuminanceUnits.FootLambert),
		};

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <param name="inDefaultMetricUnit"> default metric unit</param>
		/// <param name="inDefaultImperialUnit"> default imperial unit</param>
		private UnitTypeDefinition(UnitType inType, Unit inDefaultMetricUnit, Unit inDefaultImperialUnit)
		{
			// The units are kept as given, with no check that they belong to inType or differ from
			// each other; many entries pass the same unit twice, as Angle with Degree, so both
			// defaults then refer to one object.
			type = inType;
			// DefaultPrecision reads this field's BaseUnit, so a null metric unit would not fail
			// here but would throw a NullReferenceException the first time that property is read.
			defaultMetricUnit = inDefaultMetricUnit;
			// The order of these assignments does not matter: none reads another field, and
			// nothing is derived at construction.
			defaultImperialUnit = inDefaultImperialUnit;
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		public UnitType Type
		{
			// The value comes from the table entry itself, not from its position, so comparing it
			// with the index of the entry shows whether the Definitions list is still in UnitType
			// order.
			get { return type; }
		}
		/// <summary>
		/// Gets the default metric unit.
		/// </summary>
		public Unit DefaultMetricUnit
		{
			// For types with one shared unit, such as Time with Second, this and
			// DefaultImperialUnit return the same object.
			get { return defaultMetricUnit; }
		}
		/// <summary>
		/// Gets the default imperial unit.
		/// </summary>
		public Unit DefaultImperialUnit
		{
			// Several types keep a metric unit here too, for example Frequency with Hertz, so a
			// caller choosing by measurement system gets the same unit either way.
			get { return defaultImperialUnit; }
		}
		/// <summary>
		/// Gets the precision in SI under which two values are equal: a millionth of the default
		/// metric unit (of the SI unit when that one converts by a formula).
		/// </summary>
		public double DefaultPrecision
		{
			// A base unit scale of 0 marks a unit converted by a formula rather than a factor, and
			// the code falls back to a factor of 1 so the tolerance never becomes 0. For example,
			// a default whose base unit has a scale of 0.001 gives 0.001 * 1e-6 = 1e-9, while a
			// zero scale gives 1 * 1e-6 = 1e-6. The result is not cached, so each read multiplies
			// again.
			get { return (defaultMetricUnit.BaseUnit.Scale != 0 ? defaultMetricUnit.BaseUnit.Scale : 1) * 1e-6; }
		}

		#region Private

		/// <summary>
		/// Written only by the constructor; no member of this class assigns these fields
		/// afterwards, so each definition stays as the table built it.
		/// </summary>
		private UnitType type;
		/// <summary>
		/// Holds the unit whose BaseUnit.Scale sets DefaultPrecision; replacing it with a unit of
		/// another size changes the tolerance by the ratio of the two scales, for example from a
		/// scale of 0.001 to 1 makes it 1000 times larger.
		/// </summary>
		private Unit defaultMetricUnit;
		/// <summary>
		/// Kept only to be returned by DefaultImperialUnit; it takes no part in the precision, so
		/// changing it alters which unit imperial callers receive and nothing else in this class.
		/// </summary>
		private Unit defaultImperialUnit;

		#endregion
	}//UnitTypeDefinition
}//ZalsaNia.Kernel.TX.Units
