/*
 * Checks whether a part number is used by other Pdm document items. The command carries the object
 * id and part number passed to its constructor. It asks the current Pdm client for document minor
 * revisions with that part number, passing a null project list, and collects their distinct
 * document items except the one being checked. It then lists those items in CheckPartNumberDialog,
 * or reports that the part number is unique.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System;
	using System.ComponentModel;
	using System.Reflection;

	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.SX.UI;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Cursors;
	using ZalsaNia.Kernel.WX.Commands;
	using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;

	[Obfuscation(Exclude = true)]
	class CheckPartNumberCommand : MenuCommand
	{
		/// <summary>
		/// Id of the item whose part number is checked; revisions of this item are left out, so the
		/// item never counts as its own duplicate.
		/// </summary>
		PdmObjectId objectKey;
		String partNumber;

		public CheckPartNumberCommand()
			: base()
		{
			this.DevelopmentState = CommandDevelopmentState.Release;
		}

		public CheckPartNumberCommand(PdmObjectId inObjectId, string inPartNumber)
			: this()
		{
			this.objectKey = inObjectId;
			this.partNumber = inPartNumber;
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
			Set<IPdmObject> aPdmObjects = new Set<IPdmObject>();

			using (new WaitCursor())
			{
				List<IDocumentMinorRevision> aPdmFoundedMinorRevisions = PdmClientStore.CurrentPdmClient.GetDocumentMinorRevisionsWithPartNumber((List<IProject>)null, this.partNumber);
				foreach (IDocumentMinorRevision aDocumentMinorRevision in aPdmFoundedMinorRevisions)
				{
					// Several found minor revisions can belong to one document item; the Contains
					// check adds each item once.
					if (!aDocumentMinorRevision.DocumentItem.ObjectId.Equals(this.objectKey) &&
						!aPdmObjects.Contains(aDocumentMinorRevision.DocumentItem))
						aPdmObjects.Add(aDocumentMinorRevision.DocumentItem);
				}
			}

			// When no other item matches, an information message is shown instead of an empty
			// dialog. Its text is looked up in this type's resources under the key shown.
			if (!aPdmObjects.IsEmpty)
			{
				CheckPartNumberDialog aResultDialog = new CheckPartNumberDialog(this, aPdmObjects);
				aResultDialog.ShowDialog();
			}
			else
			{
				System.ComponentModel.ComponentResourceManager aResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(CheckPartNumberCommand));
				Reporting.ReportInformation(aResourceManager.GetString("Part number is unique."));
			}
		}
	}
}
