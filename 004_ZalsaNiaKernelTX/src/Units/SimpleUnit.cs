using System.Collections.Generic;
using System.Globalization;

using System;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Represents a unit that is not inherited.
	/// </summary>
	public sealed class SimpleUnit : Unit
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <param name="inIndex"> index</param>
		/// <param name="inNameKey"> name key</param>
		/// <param name="inIsImperial"> is imperial?</param>
		/// <param name="inScale"> scale used for conversions</param>
		internal SimpleUnit(UnitType inType, byte inIndex, string inNameKey, bool inIsImperial, double inScale)
			: base(inType, inIndex, inNameKey, inIsImperial)
		{
			// Symbols are read once for the culture current at construction; Symbol and
			// AlternateSymbol keep these values even if the culture changes later.
			symbol = GetSymbol(CultureInfo.CurrentCulture);
			alternateSymbol = GetAlternateSymbol(CultureInfo.CurrentCulture);
			// A resource entry is required for both symbols; an empty alternate symbol is allowed
			// and is simply omitted by ToString.
			if ((symbol == null) || (alternateSymbol == null))
			{
				throw new Exception("Symbols of unit " + inNameKey + " not found in resource " + inType.ToString() + "Units");
			}
			scale = inScale;
		}
		/// <summary>
		/// Gets the SI base unit.
		/// </summary>
		public override SimpleUnit BaseUnit
		{
			get { return this; }
		}
		/// <summary>
		/// Gets symbol for current culture.
		/// </summary>
		public string Symbol
		{
			get { return symbol; }
		}
		/// <summary>
		/// Gets alternate symbol for current culture.
		/// </summary>
		public string AlternateSymbol
		{
			get { return alternateSymbol; }
		}
		/// <summary>
		/// Gets scale.
		/// </summary>
		public double Scale
		{
			get { return scale; }
		}

		#region Sealing

		/// <summary>
		/// Seals the instance for good.
		/// </summary>
		internal override void SealedInternal()
		{
		}

		#endregion
		#region Symbol Handling

		/// <summary>
		/// Gets symbol for specified culture.
		/// </summary>
		/// <param name="inCulture"> culture for which to get the symbol</param>
		/// <returns>symbol for specifed culture</returns>
		public string GetSymbol(CultureInfo inCulture)
		{
			string outSymbol;
			// Results are cached per culture, including null, so a missing entry is looked up only
			// once per culture. The dictionaries have no locking.
			if (!symbols.TryGetValue(inCulture, out outSymbol))
			{
				outSymbol = Resource.GetString(NameKey + " (symbol)", inCulture);
				symbols[inCulture] = outSymbol;
			}
			return outSymbol;
		}
		/// <summary>
		/// Gets alternate symbol for specified culture.
		/// </summary>
		/// <param name="inCulture"> culture for which to get the alternate symbol</param>
		/// <returns>alternate symbol for specifed culture</returns>
		public string GetAlternateSymbol(CultureInfo inCulture)
		{
			string outSymbol;
			if (!alternateSymbols.TryGetValue(inCulture, out outSymbol))
			{
				outSymbol = Resource.GetString(NameKey + " (alternate symbol)", inCulture);
				alternateSymbols[inCulture] = outSymbol;
			}
			return outSymbol;
		}

		#endregion
		#region Conversion

		/// <summary>
		/// Converts value specified in this unit to the SI unit of same quantity.
		/// </summary>
		/// <param name="inValue"> value to be converted</param>
		/// <param name="outConvertedValue"> converted value</param>
		/// <returns>whether conversion succeeded</returns>
		public bool TryToSI(double inValue, out double outConvertedValue)
		{
			// A non-zero scale means a linear conversion, SI value = value * scale; e.g. 2 N/mm *
			// 1e+3 = 2000 N/m. Zero scale marks a unit that needs a formula.
			if (scale != 0)
			{
				outConvertedValue = inValue * scale;
				return true;
			}
			else
			{
				switch (Type)
				{
					case UnitType.Angle:
						if (Index == AngleUnits.Percent.Index)
						{
							// Percent slope is rise over run times 100, so 100 % gives atan(1),
							// about 0.785 rad.
							outConvertedValue = Math.Atan(inValue / 100);
							return true;
						}
						break;
					case UnitType.Temperature:
						if (Index == TemperatureUnits.CelsiusDegree.Index)
						{
							outConvertedValue = inValue + 273.15;
							return true;
						}
						if (Index == TemperatureUnits.FahrenheitDegree.Index)
						{
							// Fahrenheit is shifted to the Rankine zero, then scaled; e.g. 32 °F
							// gives 5/9 * 491.67 = 273.15 K.
							outConvertedValue = 5.0 / 9 * (inValue + 459.67);
							return true;
						}
						break;
				}
				// Zero-scale units of any other type or index have no formula and report failure.
				outConvertedValue = 0;
				return false;
			}
		}
		/// <summary>
		/// Converts value specified in this unit to the SI unit of same quantity.
		/// </summary>
		/// <param name="inValue"> value to be converted</param>
		/// <returns>converted value</returns>
		public double ToSI(double inValue)
		{
			double outConvertedValue;
			if (!TryToSI(inValue, out outConvertedValue))
			{
				throw new Exception("Unable to convert to SI unit.");
			}
			return outConvertedValue;
		}
		/// <summary>
		/// Converts value specified in SI unit to this unit.
		/// </summary>
		/// <param name="inValue"> value to be converted</param>
		/// <param name="outConvertedValue"> converted value</param>
		/// <returns>whether conversion succeeded</returns>
		public bool TryFromSI(double inValue, out double outConvertedValue)
		{
			// Division is the inverse of the multiplication in TryToSI, so a round trip returns
			// the input up to rounding.
			if (scale != 0)
			{
				outConvertedValue = inValue / scale;
				return true;
			}
			else
			{
				switch (Type)
				{
					case UnitType.Angle:
						if (Index == AngleUnits.Percent.Index)
						{
							// Near pi/2 rad the tangent grows without bound, so very steep angles
							// give huge percent values.
							outConvertedValue = Math.Tan(inValue) * 100;
							return true;
						}
						break;
					case UnitType.Temperature:
						if (Index == TemperatureUnits.CelsiusDegree.Index)
						{
							outConvertedValue = inValue - 273.15;
							return true;
						}
						if (Index == TemperatureUnits.FahrenheitDegree.Index)
						{
							// Inverse of the Fahrenheit formula in TryToSI; e.g. 273.15 K gives
							// 1.8 * 273.15 - 459.67 = 32 °F.
							outConvertedValue = 9.0 / 5 * inValue - 459.67;
							return true;
						}
						break;
				}
				outConvertedValue = 0;
				return false;
			}
		}
		/// <summary>
		/// Converts value specified in SI unit to this unit.
		/// </summary>
		/// <param name="inValue"> value to be converted</param>
		/// <returns>converted value</returns>
		public double FromSI(double inValue)
		{
			double outConvertedValue;
			if (!TryFromSI(inValue, out outConvertedValue))
			{
				throw new Exception("Unable to convert from SI unit.");
			}
			return outConvertedValue;
		}

		#endregion

		/// <summary>
		/// Gets a string that represents the unit.
		/// </summary>
		/// <returns>string that represents the unit</returns>
		public override string ToString()
		{
			// The name is looked up with the current culture at each call, while the symbols are
			// the ones captured at construction.
			return Resource.GetString(NameKey) + " (" + symbol + (alternateSymbol != "" ? "," + alternateSymbol : "") + ")";
		}

		#region Private

		private string symbol;
		private string alternateSymbol;
		private double scale;
		private Dictionary<CultureInfo, string> symbols
			= new Dictionary<CultureInfo, string>();
		private Dictionary<CultureInfo, string> alternateSymbols
			= new Dictionary<CultureInfo, string>();

		#endregion
	}//SimpleUnit
}//ZalsaNia.Kernel.TX.Units
