using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a list of universal properties.
	/// </summary>
	public class UniversalPropertyList : List<UniversalProperty>
	{
		/// <summary>
		/// Gets the index of the property of a definition.
		/// </summary>
		/// <param name="inId"> identifier of the definition</param>
		/// <returns>index, or -1</returns>
		public int IndexOf(Gun inId)
		{
			return FindIndex(lProperty => lProperty.Id == inId);
		}
	}
}
