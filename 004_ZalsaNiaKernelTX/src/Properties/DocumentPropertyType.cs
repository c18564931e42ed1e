/*
 * Describes a property type whose values are DocumentProperty objects: it gives the shared empty
 * value as its default and accepts only DocumentProperty values.
 */
using System;
using System.Runtime.InteropServices;



namespace ZalsaNia.Kernel.TX.Properties
{
	[Guid("3e265164-9cff-4586-a5c3-73769c3b3671")]
	public class DocumentPropertyType: PropertyType
	{
		public static DocumentPropertyType Default = new DocumentPropertyType();

		public DocumentPropertyType() : base(PropertyTypeId.Unknown)
		{
		}

		public override Property MakeDefault()
		{
			return DocumentProperty.Empty;
		}

		public override bool AcceptsProperty(Property inProperty)
		{
			// A null argument gives false, because the is test fails on null.
			return inProperty is DocumentProperty;
		}

		public override bool Equals(Object o)
		{
			// Any instance of this class or a subclass counts as equal, so Default and new
			// instances are interchangeable.
			if (!(o is DocumentPropertyType))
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
