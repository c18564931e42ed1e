using System.ComponentModel;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Tests
{
	/// <summary>
	/// The host's PDM client of the tests: no server, so the smallest subclass of PdmDummyClient.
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
