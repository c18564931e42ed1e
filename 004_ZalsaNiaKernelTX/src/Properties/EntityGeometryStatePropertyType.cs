/*
 * Describes a property type for EntityGeometryStateProperty values. It supplies the shared empty
 * state as its default, accepts only EntityGeometryStateProperty instances, and treats every
 * instance of itself as equal.
 */
using System;
using System.Runtime.InteropServices;



namespace ZalsaNia.Kernel.TX.Properties
{
	[Guid("2bc6c362-4542-4ada-9e25-dd373c69f819")]
	public class EntityGeometryStatePropertyType: PropertyType
	{
		public static EntityGeometryStatePropertyType Default = new EntityGeometryStatePropertyType();

		public EntityGeometryStatePropertyType() : base(PropertyTypeId.Unknown)
		{
		}

		public override Property MakeDefault()
		{
			// All callers receive the same Empty object rather than a fresh one.
			return EntityGeometryStateProperty.Empty;
		}

		public override bool AcceptsProperty(Property inProperty)
		{
			return inProperty is EntityGeometryStateProperty;
		}

		public override bool Equals(Object o)
		{
			if (!(o is EntityGeometryStatePropertyType))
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
			// Gives the full name of the runtime type, including a subclass if one is used.
			return this.GetType().ToString();
		}
	}
}
