using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Description of <see cref="TolerancePropertyType"/>.
	/// </summary>
	[Serializable]
	public class TolerancePropertyType : PropertyType
	{
		private readonly UnitType unitType;
		/// <summary>
		/// One shared instance per unit type. The Dictionary has no locking, so concurrent
		/// FindToleranceType calls need outside synchronization.
		/// </summary>
		private static readonly Dictionary<UnitType, TolerancePropertyType> toleranceTypes = new Dictionary<UnitType, TolerancePropertyType>();

		/// <summary>
		/// Constructor of <see cref="TolerancePropertyType"/> with unit type.
		/// </summary>
		/// <param name="inUnitType">
		/// Unit type of the type.
		/// </param>
		public TolerancePropertyType(UnitType inUnitType) : base(PropertyTypeId.Tolerance)
		{
			this.unitType = inUnitType;
			// The check follows the assignment, but the throw still prevents the type from being
			// created. FindToleranceType therefore never caches a type for UnitType.None.
			if (inUnitType == UnitType.None)
				throw new Exception("Invalid tolerance property unit type.");
		}

		/// <summary>
		/// Unit type.
		/// </summary>
		public UnitType UnitType => this.unitType;

		#region Methods
		/// <summary>
		/// Finds a type for a unit type.
		/// </summary>
		/// <param name="inUnitType">Unit type to find type for.</param>
		/// <returns>The found type.</returns>
		public static TolerancePropertyType FindToleranceType(UnitType inUnitType)
		{
			TolerancePropertyType tolerancePropertyType;

			// The first request creates and stores the type. Later requests return that same
			// instance.
			if (!toleranceTypes.TryGetValue(inUnitType, out tolerancePropertyType))
			{
				tolerancePropertyType = new TolerancePropertyType(inUnitType);
				toleranceTypes.Add(inUnitType, tolerancePropertyType);
			}
			return tolerancePropertyType;
		}

		/// <summary>
		/// Determines whether this typed property accepts to store a property of given type.
		/// </summary>
		/// <param name="inProperty">
		/// The property to evaluate, can be null.
		/// </param>
		/// <returns>
		/// Returns true if this typed property can store the property.
		/// </returns>
		public override bool AcceptsProperty(Property inProperty)
		{
			// Null is accepted, so an unset value fits any tolerance type.
			if (inProperty == null)
				return true;
			ToleranceProperty toleranceProperty = inProperty as ToleranceProperty;
			if (toleranceProperty == null)
				return false;
			// The unit type must match exactly.
			return toleranceProperty.UnitType == UnitType;
		}

		/// <summary>
		/// Makes a new default property of this type.
		/// </summary>
		/// <returns>
		/// Returns the newly created property.
		/// </returns>
		public override Property MakeDefault()
		{
			// The default is an empty tolerance in this unit type: no class and empty deviations.
			return new ToleranceProperty(this.unitType);
		}

		/// <summary>
		/// Checks whether this property type is equal to another object.
		/// </summary>
		/// <param name="inObject">Object to test for equality.</param>
		/// <returns>True if the property type is equal to the one represented by <paramref name="inObject"/>.</returns>
		public override bool Equals(object inObject)
		{
			if (!base.Equals(inObject))
				return false;
			return inObject is TolerancePropertyType && this.UnitType == ((TolerancePropertyType)inObject).UnitType;
		}

		/// <summary>
		/// Gets a hash code for this object.
		/// </summary>
		/// <returns>The hash code of this object.</returns>
		public override int GetHashCode()
		{
			// Combines type id and unit type, the two things Equals checks, so equal types hash
			// alike.
			return base.TypeId.GetHashCode() ^ this.UnitType.GetHashCode();
		}
		#endregion
	}
}
