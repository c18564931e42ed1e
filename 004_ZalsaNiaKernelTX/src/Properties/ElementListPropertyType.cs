/*
 * Describes a property type for ElementListProperty values: the shared empty list property is its
 * default, and only ElementListProperty instances are accepted.
 */
using System;
using System.Runtime.InteropServices;



namespace ZalsaNia.Kernel.TX.Properties
{
	[Guid("7e63bb95-d424-4c66-953b-505fde7fda90")]
	public class ElementListPropertyType: PropertyType
	{
		/// <summary>
		/// Shared instance; since Equals ignores identity, it compares equal to any
		/// ElementListPropertyType made elsewhere.
		/// </summary>
		public static ElementListPropertyType Default = new ElementListPropertyType();

		public ElementListPropertyType() : base(PropertyTypeId.Unknown)
		{
		}

		public override Property MakeDefault()
		{
			return ElementListProperty.Empty;
		}

		public override bool AcceptsProperty(Property inProperty)
		{
			// A null or differently typed property gives false.
			return inProperty is ElementListProperty;
		}

		public override bool Equals(Object o)
		{
			if (!(o is ElementListPropertyType))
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
