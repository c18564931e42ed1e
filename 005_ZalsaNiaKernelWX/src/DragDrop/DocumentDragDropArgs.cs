/*
 * Extends the drag arguments with the minor revision ids and file extensions of the dragged and
 * target documents, and opens either document through the current PDM client when asked.
 */
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.DragDrop
{
	public sealed class DocumentDragDropArgs : DragDropArgs
	{
		public DocumentDragDropArgs()
		{
		}

		public DocumentDragDropArgs(DragDropArgs inEventArgs)
			:base(inEventArgs)
		{
		}

		public MinorRevisionId SourceDocumentMinorRevisionId;

		public string SourceDocumentFileExtension;

		public MinorRevisionId TargetDocumentMinorRevisionId;

		public string TargetDocumentFileExtension;

		public IDocument GetSourceDocument()
		{
			// The client is looked up again on each call, and the document is opened on each call
			// rather than kept.
			IDocument doc = PdmClientStore.CurrentPdmClient.OpenDocument(this.SourceDocumentMinorRevisionId);
			return doc;
		}

		public IDocument GetTargetDocument()
		{
			IDocument doc = PdmClientStore.CurrentPdmClient.OpenDocument(this.TargetDocumentMinorRevisionId);
			return doc;
		}
	}
}
