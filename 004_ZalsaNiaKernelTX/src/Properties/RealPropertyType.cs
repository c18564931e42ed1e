using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Description of <see cref="RealPropertyType"/>.
	/// </summary>
	[Serializable]
	public class RealPropertyType : PropertyType
	{
		private readonly UnitType unitType;
		/// <summary>
		/// One shared instance per unit type. The Dictionary has no locking, so concurrent
		/// FindRealType calls need outside synchronization.
		/// </summary>
		private static readonly Dictionary<UnitType, RealPropertyType> realTypes = new Dictionary<UnitType, RealPropertyType>();

		/// <summary>
		/// Constructor of <see cref="RealPropertyType"/> with unit type.
		/// </summary>
		/// <param name="inUnitType">
		/// Unit type for is the type.
		/// </param>
		public RealPropertyType(UnitType inUnitType) : base(PropertyTypeId.Real)
		{
			this.unitType = inUnitType;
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
		public static RealPropertyType FindRealType(UnitType inUnitType)
		{
			RealPropertyType realType;

			// The first request for a unit type creates and stores the type. Later requests return
			// that same instance.
			if (!realTypes.TryGetValue(inUnitType, out realType))
			{
				realType = new RealPropertyType(inUnitType);
				realTypes.Add(inUnitType, realType);
			}
			return realType;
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
			// Null is accepted, so an unset value fits any real type.
			if (inProperty == null)
				return true;
			RealProperty realProperty = inProperty as RealProperty;
			if (realProperty == null)
				return false;
			// The unit type must match exactly. A real of another unit type is refused even though
			// it is a RealProperty.
			return realProperty.UnitType == this.unitType;
		}

		/// <summary>
		/// Makes a new default property of this type.
		/// </summary>
		/// <returns>
		/// Returns the newly created property.
		/// </returns>
		public override Property MakeDefault()
		{
			// The default is 0.0 in this unit type. An empty unit type gives a value with
			// UnitFormat.Empty.
			return new RealProperty(this.unitType);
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
			return inObject is RealPropertyType && this.UnitType == ((RealPropertyType)inObject).UnitType;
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
