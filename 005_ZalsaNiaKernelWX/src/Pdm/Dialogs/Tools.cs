/*
 * Asks the user to choose a container for a document. The document is resolved to its Pdm item,
 * whose project and valid parent become the defaults of PdmObjectAndProjectEditDialog. The result
 * is null on cancel, or when the chosen object is not an INodeObject.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Dialogs
{
	using System.Windows.Forms;

	using ZalsaNia.Kernel.TX.Documents;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Commands;

	public static class Tools
	{
		public static INodeObject GetContainer(Command inCommand, IDocument inDocument)
		{
			IDocumentItem aDocumentItem =
				PdmClientStore.CurrentPdmClient.SearchDocumentItem(inDocument);

			IProject aProject = aDocumentItem.Project;

			INodeObject aSelectedContainer =
				PdmClientStore.CurrentPdmClient.FindValidParent(aDocumentItem);
			PdmObjectAndProjectEditDialog aPdmObjectAndProjectEditDialog =
				new PdmObjectAndProjectEditDialog(inCommand, aProject, aSelectedContainer,
					ProjectExplorerOption.DocumentItem);

			if (aPdmObjectAndProjectEditDialog.ShowDialog() != DialogResult.OK)
				return null;

			return aPdmObjectAndProjectEditDialog.SelectedObject as INodeObject;
		}
	}
}
