/*
 * A list of attributes with lookup by exact runtime type. Subclasses do not match, so
 * Contains(typeof(Attribute)) is false even when the list holds a DescriptionAttribute.
 */
using System;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Attributes
{
	public class AttributeList : List<Attribute>
	{
		#region Constructors

		public AttributeList()
		{
		}

		public AttributeList(int inCapacity)
			: base(inCapacity)
		{
		}

		public int IndexOf(Type inType)
		{
			for (int i = 0; i < Count; ++i)
			{
				if (this[i].GetType() == inType)
					return i;
			}
			return -1;
		}

		public bool Contains(Type inType)
		{
			for (int i = 0; i < Count; ++i)
			{
				if (this[i].GetType() == inType)
					return true;
			}
			return false;
		}

		#endregion // Constructors
	}
}
