using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Represents the strings of a key at its minor revisions, the oldest first.
	/// </summary>
	public sealed class PdmDictionaryRevisionStringList : List<PdmDictionaryRevisionString>
	{
		/// <summary>
		/// Gets the string of the last revision, or null when there is none.
		/// </summary>
		/// <returns>string</returns>
		public string GetLastString()
		{
			return IsEmpty ? null : GetLast().String;
		}
	}
}
