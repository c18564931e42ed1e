namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System;

	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.SX.Collections.Generic;


	// the role of the class is to store PdmCommands
	// the InvokablePdmCommands are PdmCommands which depend on current
	// selected PdmObject and if the PdmObject can be handled by the command

	// for a document, a context menu is build like that:

	// 1) get selected document

	// 2) call GetInvokableCommands of PdmDocumentCommandStore
	// to get a list of valid PdmCommands

	internal static class PdmDocumentCommandStore
	{
		private static List<PdmDocumentCommand> storeCommands = new List<PdmDocumentCommand>();

		public static List<PdmDocumentCommand> Commands
		{
			get { return storeCommands; }
		}


		/// <summary>
		/// Objects that are not PdmDocumentCommand are ignored; the list is kept sorted by the
		/// command's own comparer.
		/// </summary>
		public static void AddCommand(Object inCommand)
		{
			PdmDocumentCommand aDocumentCommand = inCommand as PdmDocumentCommand;
			if (aDocumentCommand == null)
			{
				return;
			}

			storeCommands.InsertSorted(aDocumentCommand, aDocumentCommand);
		}


		/// <summary>
		/// Returns fresh clones bound to the revision, leaving the stored prototypes unchanged; the
		/// list keeps the stored sort order.
		/// </summary>
		public static List<PdmDocumentCommand> GetInvokableCommands(IDocumentMajorRevision inDocumentMajorRevision)
		{
			// Get all commands that are invokable and that are in accordance with filter.
			List<PdmDocumentCommand> aList = new List<PdmDocumentCommand>();

			foreach (PdmDocumentCommand aCommand in storeCommands)
			{
				if (aCommand.CanInvokeOnMajorRevision(inDocumentMajorRevision))
				{
					PdmDocumentCommand aClonedCommand = aCommand.Clone() as PdmDocumentCommand;
					aClonedCommand.DocumentMajorRevision = inDocumentMajorRevision;
					aList.Add(aClonedCommand);
				}
			}

			return aList;
		}
	}
}
