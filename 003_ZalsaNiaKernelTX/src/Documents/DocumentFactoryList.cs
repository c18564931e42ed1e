using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Represents a list of document factories.
	/// </summary>
	public sealed class DocumentFactoryList : List<IDocumentFactory>
	{
	}
}
