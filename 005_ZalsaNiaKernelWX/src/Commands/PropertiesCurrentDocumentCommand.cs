/*
 * Opens the vault properties of a document through the current PDM client, for the document given
 * at construction or else the application's current document. CanInvoke lets it run only for a
 * PDM-managed document with a usable, visible client, and Invoke shows the properties editable
 * only when the document is not read-only.
 */
using System.Reflection;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Shows the properties of a document in the vault.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class PropertiesCurrentDocumentCommand : MenuCommand
	{
		private readonly IDocument document;

		public PropertiesCurrentDocumentCommand()
		{
		}

		/// <param name="inDocument">The document, else the current one.</param>
		public PropertiesCurrentDocumentCommand(IDocument inDocument)
		{
			document = inDocument;
		}

		protected override bool NeedsActiveDocumentWindow => false;

		protected override bool ModifiesCurrentDocument => false;

		protected internal override CommandUndoType UndoType => CommandUndoType.None;

		protected internal override bool SupportsAnalysisOnlyMode => true;

		/// <summary>
		/// Resolved on each access, so without a given document the current one is read when the
		/// command runs, not when it is built.
		/// </summary>
		private IDocument Document
		{
			get { return document ?? Application.CurrentDocument; }
		}

		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				IPdmClient lClient = PdmClientStore.CurrentPdmClient;
				return Document != null && Document.IsManagedByPdm && Application.CanUsePdmServer(lClient) && lClient.IsPdmVisible;
			}
		}

		protected override void Invoke()
		{
			IPdmClient lClient = PdmClientStore.CurrentPdmClient;
			IDocumentItem lItem = lClient.SearchDocumentItem(Document);
			// When the vault has no item for the document, nothing is shown.
			if (lItem != null)
				lClient.ShowProperties(lItem, false, !Document.IsReadOnly);
		}
	}
}
