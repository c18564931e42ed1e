using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// A list of handles of strings a document localizes dynamically (<see cref="LocalizableStringHandle"/>).
	/// </summary>
	public sealed class LocalizableStringHandleList : List<LocalizableStringHandle>
	{
	}
}
