using System.Globalization;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Represents a unit written as several simple units, as 5 ft 3 in.
	/// </summary>
	public sealed class CompositeUnit : Unit
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <param name="inIndex"> index</param>
		/// <param name="inNameKey"> name key</param>
		/// <param name="inIsImperial"> is imperial?</param>
		/// <param name="inUnits"> simple units, the largest first</param>
		internal CompositeUnit(UnitType inType, byte inIndex, string inNameKey, bool inIsImperial, params SimpleUnit[] inUnits)
			: base(inType, inIndex, inNameKey, inIsImperial)
		{
			units = inUnits;
		}
		/// <summary>
		/// Gets the last simple unit: the decimals and fractions of a value go to it.
		/// </summary>
		public override SimpleUnit BaseUnit
		{
			get { return units[units.Length - 1]; }
		}
		/// <summary>
		/// Indicates whether the unit is composite.
		/// </summary>
		public override bool IsComposite
		{
			get { return true; }
		}
		/// <summary>
		/// Gets the number of simple units.
		/// </summary>
		public int Count
		{
			get { return units.Length; }
		}
		/// <summary>
		/// Gets the simple unit at the specified index.
		/// </summary>
		public SimpleUnit this[int inIndex]
		{
			get { return units[inIndex]; }
		}
		/// <summary>
		/// Gets the separator between the simple units for the current culture.
		/// </summary>
		public string Separator
		{
			get { return GetSeparator(CultureInfo.CurrentCulture); }
		}

		/// <summary>
		/// Gets the separator between the simple units for the specified culture.
		/// </summary>
		/// <param name="inCulture"> culture</param>
		/// <returns>separator</returns>
		public string GetSeparator(CultureInfo inCulture)
		{
			return Resource.GetString(NameKey + " (separator)", inCulture);
		}

		/// <summary>
		/// Seals the instance for good.
		/// </summary>
		internal override void SealedInternal()
		{
		}

		/// <summary>
		/// Gets a string that represents the unit.
		/// </summary>
		/// <returns>string that represents the unit</returns>
		public override string ToString()
		{
			return Name;
		}

		#region Private

		private SimpleUnit[] units;

		#endregion
	}//CompositeUnit
}//ZalsaNia.Kernel.TX.Units
