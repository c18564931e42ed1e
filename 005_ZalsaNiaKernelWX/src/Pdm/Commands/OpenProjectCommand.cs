/*
 * Opens the project that a minor revision id resolves to. The command is invokable only while a
 * Pdm client is current. Invoke searches that client for the document item with the id and calls
 * Open when it is a project.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System.Reflection;

	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Cursors;

	[Obfuscation(Exclude = true)]
	class OpenProjectCommand : PdmCommandBase
	{
		MinorRevisionId minorRevisionId;

		public OpenProjectCommand(MinorRevisionId inMinorRevisionId)
			: base()
		{
			this.minorRevisionId = inMinorRevisionId;
		}

		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				return PdmClientStore.CurrentPdmClient != null;
			}
		}

		protected override bool SupportsPdmExplorerMode
		{
			get
			{
				return true;
			}
		}

		protected override bool NeedsCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override bool ModifiesCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override void Invoke()
		{
			using (new WaitCursor())
			{
				IPdmClient aPdmClient = PdmClientStore.CurrentPdmClient;
				// CanInvoke already requires a client, yet Invoke checks again and returns
				// silently, as it does when the id resolves to no project.
				if (aPdmClient == null)
					return;

				IProject aProject = aPdmClient.SearchDocumentItem(this.minorRevisionId) as IProject;
				if (aProject == null)
					return;

				aProject.Open();
			}
		}
	}
}
