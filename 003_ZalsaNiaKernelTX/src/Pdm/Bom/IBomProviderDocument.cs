/*
 * Lets a document supply its own bill-of-materials line and its deeper sub-lines.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm.Bom
{
	public interface IBomProviderDocument : IDocument
	{
		BomLine GetBomLine();

		List<BomLine> GetDeepBomSubLines();
	}
}
