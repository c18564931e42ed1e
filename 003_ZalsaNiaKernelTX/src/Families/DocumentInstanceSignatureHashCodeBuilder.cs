using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// Builds the hash code of an instance signature from its decomposition.
	/// </summary>
	public static class DocumentInstanceSignatureHashCodeBuilder
	{
		/// <summary>
		/// Gets a hash code from the names and values of the drivers, so equal decompositions give equal codes.
		/// </summary>
		/// <param name="inNames"> names, sorted</param>
		/// <param name="inValues"> values, at the index of their name</param>
		/// <returns>hash code</returns>
		public static int GetHashCodeFromDecomposition(StringList inNames, StringList inValues)
		{
			int outHashCode = 17;
			for (int i = 0; i < inNames.Count; i++)
			{
				outHashCode = unchecked(outHashCode * 31 + inNames[i].GetHashCode());
				outHashCode = unchecked(outHashCode * 31 + (inValues[i] ?? string.Empty).GetHashCode());
			}
			return outHashCode;
		}
	}
}
