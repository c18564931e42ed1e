using System.ComponentModel;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace WXHost
{
	/// <summary>
	/// The PDM client of a host without a vault: documents stay in memory, nothing is asked when windows close.
	/// </summary>
	internal sealed class HostPdmClient : PdmDummyClient
	{
		public override void OnDocumentWindowsClosing(DocumentList inDocuments, DocumentClosingEventArgs e, DocumentList ioDocsToSave)
		{
		}

		public override void OnDocumentWindowsClosed(DocumentList inDocuments)
		{
		}

		public override bool IsDocumentPurgeableFromStore(IDocument inDocument)
		{
			return true;
		}

		public override void OnApplicationClosing(CancelEventArgs ioCancelEventArgs)
		{
		}
	}
}
