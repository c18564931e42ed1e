using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Holds the unit tables, indexed by unit type.
	/// </summary>
	public static class UnitStore
	{
		/// <summary>
		/// Units of each type, indexed by the byte value of the type (None has none).
		/// </summary>
		public static readonly Unit[][] Units = {
			null,
			FactorUnits.Units,
			AngleUnits.Units,
			LengthUnits.Units,
			AreaUnits.Units,
			VolumeUnits.Units,
			MassUnits.Units,
			TimeUnits.Units,
			VelocityUnits.Units,
			AngularVelocityUnits.Units,
			AccelerationUnits.Units,
			AngularAccelerationUnits.Units,
			ForceUnits.Units,
			TorqueUnits.Units,
			LinearDensityUnits.Units,
			SurfaceDensityUnits.Units,
			DensityUnits.Units,
			PressureUnits.Units,
			InertiaMomentUnits.Units,
			ForceMomentUnits.Units,
			AngularFeedRateUnits.Units,
			FrequencyUnits.Units,
			StiffnessUnits.Units,
			AngularStiffnessUnits.Units,
			EnergyUnits.Units,
			DampingCoefficientUnits.Units,
			AngularDampingCoefficientUnits.Units,
			TemperatureUnits.Units,
			PowerUnits.Units,
			ToothFeedRateUnits.Units,
			FactorVelocityUnits.Units,
			AreaInertiaMomentUnits.Units,
			LuminousIntensityUnits.Units,
			LuminousFluxUnits.Units,
			IlluminanceUnits.Units,
			AbsorbedDoseUnits.Units,
			DoseEquivalentUnits.Units,
			RadioactivityUnits.Units,
			ElectricResistanceUnits.Units,
			ElectricConductanceUnits.Units,
			ElectricCapacitanceUnits.Units,
			ElectricInductanceUnits.Units,
			ElectricChargeUnits.Units,
			ElectricCurrentIntensityUnits.Units,
			ElectricPotentialUnits.Units,
			ElectricFieldStrengthUnits.Units,
			MagneticFluxDensityUnits.Units,
			MagneticFluxUnits.Units,
			MassFlowRateUnits.Units,
			VolumeFlowRateUnits.Units,
			AmountOfSubstanceUnits.Units,
			MolarConcentrationUnits.Units,
			SolidAngleUnits.Units,
			TemperatureGradientUnits.Units,
			TemperatureChangeRateUnits.Units,
			ThermalFactorUnits.Units,
			ThermalResistanceUnits.Units,
			ThermalConductanceUnits.Units,
			KinematicViscosityUnits.Units,
			DynamicViscosityUnits.Units,
			IndexOfAcidityUnits.Units,
			CurvatureUnits.Units,
			LinearForceUnits.Units,
			ThermalAdmittanceUnits.Units,
			ThermalImpedanceUnits.Units,
			ThermalConductivityUnits.Units,
			ThermalResistivityUnits.Units,
			HeatFluxDensityUnits.Units,
			HeatingValueUnits.Units,
			SpecificHeatCapacityUnits.Units,
			LuminousIntensityDistributionUnits.Units,
			SpecificVolumeUnits.Units,
			VaporPermeabilityUnits.Units,
			MolecularWeightUnits.Units,
			LuminanceUnits.Units,
		};

		/// <summary>
		/// Gets the units of a type ordered by the size of their base unit, the smallest first.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <returns>units</returns>
		public static IEnumerable<Unit> GetValueOrderedUnits(UnitType inType)
		{
			// Units with a formula (no scale, as Celsius) keep their place after the scaled ones.
			return (Units[(byte)inType] ?? new Unit[0]).OrderBy(lUnit => lUnit.BaseUnit.Scale == 0 ? double.MaxValue : lUnit.BaseUnit.Scale);
		}

		/// <summary>
		/// Finds the simple unit whose symbol or alternate symbol is the longest start of a string.
		/// </summary>
		/// <param name="inCulture"> culture of the symbols</param>
		/// <param name="inType"> type of the unit; None looks in every type</param>
		/// <param name="inString"> string starting with a symbol</param>
		/// <param name="outUsesAlternateSymbol"> whether the alternate symbol matched</param>
		/// <param name="outLength"> length of the symbol matched</param>
		/// <returns>unit, or null when no symbol starts the string</returns>
		public static SimpleUnit ParseUnit(CultureInfo inCulture, UnitType inType, string inString, out bool outUsesAlternateSymbol, out int outLength)
		{
			SimpleUnit outUnit = null;
			outUsesAlternateSymbol = false;
			outLength = 0;
			foreach (Unit[] lUnits in Units)
			{
				if (lUnits == null || (inType != UnitType.None && lUnits[0].Type != inType))
				{
					continue;
				}
				foreach (Unit lUnit in lUnits)
				{
					SimpleUnit lSimple = lUnit as SimpleUnit;
					if (lSimple == null)
					{
						continue;
					}
					string lSymbol = lSimple.GetSymbol(inCulture);
					string lAlternate = lSimple.GetAlternateSymbol(inCulture);
					if (lSymbol.Length > outLength && inString.StartsWith(lSymbol, System.StringComparison.Ordinal))
					{
						outUnit = lSimple;
						outLength = lSymbol.Length;
						outUsesAlternateSymbol = false;
					}
					if (lAlternate.Length > outLength && inString.StartsWith(lAlternate, System.StringComparison.Ordinal))
					{
						outUnit = lSimple;
						outLength = lAlternate.Length;
						outUsesAlternateSymbol = true;
					}
				}
			}
			return outUnit;
		}
	}//UnitStore
}//ZalsaNia.Kernel.TX.Units
