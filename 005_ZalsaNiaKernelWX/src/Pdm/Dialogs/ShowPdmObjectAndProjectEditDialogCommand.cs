/*
 * Lets the user pick a document item in the Pdm client's current project. Invoke opens
 * PdmObjectAndProjectEditDialog on that project with no default container. It stores the chosen
 * object in SelectedObject only when the dialog returns OK, so after a cancel the property keeps
 * its previous value, which starts as null.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Dialogs
{
	using System.Reflection;
	using System.Windows.Forms;

	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Commands;

	[Obfuscation(Exclude = true)]
	class ShowPdmObjectAndProjectEditDialogCommand : MenuCommand
	{
		public ShowPdmObjectAndProjectEditDialogCommand()
			: base()
		{
		}
		#region Overrides

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		#endregion

		private IPdmObject selectedObject;

		public IPdmObject SelectedObject
		{
			get { return this.selectedObject; }
		}


		protected override void Invoke()
		{
			PdmObjectAndProjectEditDialog aDialog = new PdmObjectAndProjectEditDialog(this,
				PdmClientStore.CurrentPdmClient.GetCurrentProject(), null,
				ProjectExplorerOption.DocumentItem);

			if(aDialog.ShowDialog() == DialogResult.OK)
			{
				this.selectedObject = aDialog.SelectedObject;
			}
		}
	}
}
