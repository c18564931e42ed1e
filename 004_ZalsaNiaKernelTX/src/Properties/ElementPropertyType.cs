/*
 * Describes a property type for ElementProperty values. It returns the shared empty
 * ElementProperty as its default and accepts a property only when it is an ElementProperty.
 */
using System;
using System.Runtime.InteropServices;



namespace ZalsaNia.Kernel.TX.Properties
{
	[Guid("ee61f05e-06c7-492d-b9ff-d5fc4717a1dc")]
	public class ElementPropertyType: PropertyType
	{
		public static ElementPropertyType Default = new ElementPropertyType();

		public ElementPropertyType() : base(PropertyTypeId.Unknown)
		{
		}

		public override Property MakeDefault()
		{
			return ElementProperty.Empty;
		}

		public override bool AcceptsProperty(Property inProperty)
		{
			return inProperty is ElementProperty;
		}

		public override bool Equals(Object o)
		{
			// Equality depends only on the runtime type, so every ElementPropertyType instance
			// equals every other.
			if (!(o is ElementPropertyType))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return TypeId.GetHashCode();
		}

		public override string ToString()
		{
			return this.GetType().ToString();
		}
	}
}
