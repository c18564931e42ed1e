/*
 * Checks unit formats against values held in metres and kelvins. Millimetre, inch, fraction and
 * feet-and-inches texts are formatted and parsed back. Celsius and Fahrenheit convert through
 * kelvin. TryParse reports a bad entry through its message instead of an exception. Finally, every
 * unit table must have symbols and localized names.
 */
using System.Globalization;
using Xunit;
using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.TX.Tests
{
	public class UnitsTests
	{
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public UnitsTests()
		{
			Kernel.Start();
		}

		[Fact]
		public void LengthFormatsAndParsesBackInMillimetersAndInches()
		{
			UnitFormat lMillimeters = new UnitFormat(LengthUnits.Millimeter.Id);
			// 0.0254 m is 25.4 mm. Parsing starts at index 0, and the result is compared to 12
			// decimal places.
			Assert.Equal("25.4mm", lMillimeters.Format(Invariant, 0.0254));
			int lIx = 0;
			Assert.Equal(0.0254, lMillimeters.Parse(Invariant, UnitType.Length, LengthUnits.Millimeter.Index, "25.4mm", ref lIx), 12);

			UnitFormat lInches = new UnitFormat(LengthUnits.Inch.Id);
			// 0.0381 m divided by 0.0254 gives 1.5 in.
			Assert.Equal("1.5in", lInches.Format(Invariant, 0.0381));
			lIx = 0;
			Assert.Equal(0.0381, lInches.Parse(Invariant, UnitType.Length, LengthUnits.Inch.Index, "1.5in", ref lIx), 12);

			// The fraction form.
			lInches.UsesFraction = true;
			lInches.UsesFractionWithIntegralPart = true;
			lInches.SimplifiesFraction = true;
			// 2.375 in is 2 + 3/8. With an integral part and simplification turned on, the format
			// writes "2 3/8in".
			Assert.Equal("2 3/8in", lInches.Format(Invariant, 2.375 * 0.0254));
			lIx = 0;
			Assert.Equal(2.375 * 0.0254, lInches.Parse(Invariant, UnitType.Length, LengthUnits.Inch.Index, "2 3/8in", ref lIx), 12);
		}

		[Fact]
		public void FeetAndInchesParseAsOneLength()
		{
			int lIx = 0;
			double lValue = new UnitFormat(LengthUnits.Foot.Id).Parse(Invariant, UnitType.Length, LengthUnits.Foot.Index, "5ft 3in", ref lIx);
			// 5 ft 3 in is 5 × 12 + 3 = 63 in, at 0.0254 m each.
			Assert.Equal(63 * 0.0254, lValue, 12);
		}

		[Fact]
		public void TemperatureConvertsThroughKelvin()
		{
			Assert.Equal(373.15, TemperatureUnits.CelsiusDegree.ToSI(100), 9);
			// 373.15 K converted to Fahrenheit gives 212.
			Assert.Equal(212, TemperatureUnits.FahrenheitDegree.FromSI(TemperatureUnits.CelsiusDegree.ToSI(100)), 9);
			Assert.Equal("100°C", new UnitFormat(TemperatureUnits.CelsiusDegree.Id).Format(Invariant, 373.15));
		}

		[Fact]
		public void ParseErrorIsReportedWithoutException()
		{
			int lIx = 0;
			double lValue;
			string lMessage;
			bool lParsed = new UnitFormat(LengthUnits.Millimeter.Id).TryParse(Invariant, UnitType.Length, LengthUnits.Millimeter.Index, "abc", ref lIx, out lValue, out lMessage);
			Assert.False(lParsed);
			Assert.False(string.IsNullOrEmpty(lMessage));
		}

		[Fact]
		public void EveryUnitOfEveryTableHasItsSymbols()
		{
			foreach (Unit[] lUnits in UnitStore.Units)
			{
				// A table entry may be null, and it is then treated as an empty table.
				foreach (Unit lUnit in lUnits ?? new Unit[0])
				{
					Assert.NotNull(lUnit.BaseUnit.Symbol);
					// A name different from its key shows the key was resolved to a localized
					// text.
					Assert.NotEqual(lUnit.NameKey, lUnit.Name);
				}
			}
			// Every type but None has a default format.
			Assert.Equal(UnitStore.Units.Length - 1, UnitFormatArray.Length);
			Assert.Equal(UnitType.Luminance, new UnitFormatArray()[UnitType.Luminance].UnitType);
		}
	}
}
