namespace ZalsaNia.Kernel.TX.Units
{
	public static class TemperatureUnits
	{
		public readonly static SimpleUnit Kelvin
			= new SimpleUnit(UnitType.Temperature, 0, "$Kelvin", false, 1.0);
		/// <summary>
		/// Celsius and Fahrenheit have no scale: SimpleUnit converts them with their offsets.
		/// </summary>
		public readonly static SimpleUnit CelsiusDegree
			= new SimpleUnit(UnitType.Temperature, 1, "$CelsiusDegree", false, 0.0);
		public readonly static SimpleUnit FahrenheitDegree
			= new SimpleUnit(UnitType.Temperature, 2, "$FahrenheitDegree", true, 0.0);

		public readonly static Unit[] Units = {
			Kelvin,
			CelsiusDegree,
			FahrenheitDegree
		};
	}//TemperatureUnits
}//ZalsaNia.Kernel.TX.Units
