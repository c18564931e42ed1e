// Stands here until SX has it: belongs to 000_ZalsaNiaKernelSX/src/Globalization/LocalizableStringHandleList.cs
// (namespace ZalsaNia.Kernel.SX.Globalization); move it there and delete this file.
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
