using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a list of properties, any of which may be null; each is written with its type.
	/// </summary>
	public class PropertyList : List<Property>
	{
		/// <summary>
		/// Creates an empty list.
		/// </summary>
		public PropertyList()
		{
		}
		/// <summary>
		/// Creates an empty list with room for a number of properties.
		/// </summary>
		/// <param name="inCapacity"> capacity</param>
		public PropertyList(int inCapacity)
			: base(inCapacity)
		{
		}
		/// <summary>
		/// Reads a list.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public PropertyList(IReader inReader)
			: base(inReader, null)
		{
		}
		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		/// <param name="inCopyMode"> whether the properties are cloned too</param>
		public PropertyList(PropertyList inOriginal, bool inCopyMode)
			: base(inOriginal, inCopyMode)
		{
		}

		/// <summary>
		/// Compares with another list, property by property (null first), then by count.
		/// </summary>
		/// <param name="inOther"> other list</param>
		/// <returns>comparison</returns>
		public int CompareTo(PropertyList inOther)
		{
			for (int i = 0; i < Count && i < inOther.Count; i++)
			{
				int lResult = this[i] == null ? (inOther[i] == null ? 0 : -1) : (inOther[i] == null ? 1 : this[i].CompareTo(inOther[i]));
				if (lResult != 0)
				{
					return lResult;
				}
			}
			return Count.CompareTo(inOther.Count);
		}

		/// <inheritdoc />
		protected override Property ReadNewObject(IReader inReader, object inParent)
		{
			return Property.ReadNew(inReader);
		}
		/// <inheritdoc />
		protected override void WriteObject(Property inObject, IWriter inWriter)
		{
			Property.WriteNew(inWriter, inObject);
		}
	}
}
