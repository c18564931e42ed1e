/*
 * Copies a vault document under a name the user enters, into the same parent node as its item, and
 * activates the copy. The document comes from the constructor or else the application's current
 * document. CanInvoke refuses documents that are only analyzed or not managed by PDM. Invoke looks
 * up the item, asks the name, saves, activates and writes statistics.
 */
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Statistics;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Saves a copy of a document of the vault under a new name, beside it; the copy becomes the document shown.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class SaveAsCommand : MenuCommand
	{
		private readonly IDocument document;

		public SaveAsCommand()
		{
		}

		/// <param name="inDocument">The document, else the current one.</param>
		public SaveAsCommand(IDocument inDocument)
		{
			document = inDocument;
		}

		protected override bool NeedsActiveDocumentWindow => false;

		protected override bool ModifiesCurrentDocument => false;

		protected internal override CommandUndoType UndoType => CommandUndoType.None;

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

				IDocument lDocument = Document;
				return lDocument != null && !lDocument.IsAnalyzedOnly && lDocument.IsManagedByPdm
					&& Application.CanUsePdmServer(PdmClientStore.CurrentPdmClient);
			}
		}

		protected override void Invoke()
		{
			IPdmClient lClient = PdmClientStore.CurrentPdmClient;
			IDocumentItem lItem = lClient.SearchDocumentItem(Document);
			// Without a vault item the dialog never opens and no statistics are written.
			if (lItem == null)
				return;

			SaveAsDialog lDialog = new SaveAsDialog(this, Document.Name.ToString());
			if (lDialog.ShowDialog(FormStartPosition.CenterParent) != DialogResult.OK)
				return;

			// The dialog has already trimmed the name and refused an empty one, so the copy always
			// gets a non-empty name.
			IDocument lCopy = lClient.SaveDocumentAs(Document, lItem.ParentNode, lDialog.DocumentName);
			if (lCopy != null)
				Application.ActivateDocument(lCopy);

			// Runs whenever the dialog was accepted, even if the save returned no copy.
			StatisticsManager.Write();
		}
	}
}
