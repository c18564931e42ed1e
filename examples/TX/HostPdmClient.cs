using System.ComponentModel;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Example
{
	/// <summary>
	/// The host's PDM client. This host has no PDM server, so it is the smallest subclass of
	/// PdmDummyClient: every document is its own, and may be purged from the store.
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
