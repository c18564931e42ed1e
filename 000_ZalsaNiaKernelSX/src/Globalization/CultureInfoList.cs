using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using SystemCultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// A list of cultures, e.g. the languages the application is installed in.
	/// </summary>
	public sealed class CultureInfoList : List<SystemCultureInfo>, IWritable
	{
		public CultureInfoList()
		{
		}

		/// <summary>
		/// Reads the list <see cref="Write"/> wrote: the count, then the name of each culture.
		/// </summary>
		public CultureInfoList(IReader inReader)
		{
			int lCount = inReader.ReadInt32();
			for (int i = 0; i < lCount; ++i)
				Add(new SystemCultureInfo(inReader.ReadString()));
		}

		public bool IsEmpty => Count == 0;

		/// <summary>
		/// Index of the culture the application uses for <paramref name="inCulture"/>: the culture itself, else the one of
		/// the same language; -1 when there is none.
		/// </summary>
		public int IndexOfApplicationCulture(SystemCultureInfo inCulture)
		{
			int lIndex = IndexOf(inCulture);
			return lIndex >= 0 ? lIndex : FindIndex(inOther => inOther.TwoLetterISOLanguageName == inCulture.TwoLetterISOLanguageName);
		}

		/// <summary>
		/// The culture the application uses for <paramref name="inCulture"/>; the first of the list when it has none of that language.
		/// </summary>
		public SystemCultureInfo SearchApplicationCulture(SystemCultureInfo inCulture)
		{
			int lIndex = IndexOfApplicationCulture(inCulture);
			return lIndex >= 0 ? this[lIndex] : this[0];
		}

		public void Write(IWriter inWriter)
		{
			inWriter.Write(Count);
			foreach (SystemCultureInfo lCulture in this)
				inWriter.Write(lCulture.Name);
		}
	}
}
