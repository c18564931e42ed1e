using System;
using System.Globalization;
using System.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Globalization;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using LocalizableString = ZalsaNia.Kernel.SX.Globalization.LocalizableString;

namespace ZalsaNia.Kernel.TX.Example
{
	/// <summary>
	/// Usage: TXExample.exe entry... (for example: TXExample.exe Bracket Hinge Bolt)
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] inArguments)
		{
			if (inArguments.Length == 0)
			{
				Console.WriteLine("Usage: TXExample.exe entry... (the invariant texts of the dictionary)");
				return 1;
			}

			// The host starts the kernels, then hands in its PDM client.
			SX.Session.Start();
			TX.Session.Start();
			HostPdmClient lClient = new HostPdmClient();
			PdmClientStore.CurrentPdmClient = lClient;

			// A dictionary of the project's terms: one invariant entry for each argument, no translation yet.
			PdmObjectId lProjectId = new PdmObjectId(PdmClassId.Project, Guid.NewGuid().ToString(), "1");
			MinorRevisionId lRevisionId = new MinorRevisionId(lProjectId, 0, 0);
			PdmDictionaryDocument lDocument = new PdmDictionaryDocument();
			lDocument.ProjectId = lProjectId;
			lDocument.InvariantDictionary = new PdmDictionary(CultureInfo.InvariantCulture);
			lDocument.TranslatedDictionary = new PdmDictionary(new CultureInfo("fr-FR"));
			for (int i = 0; i < inArguments.Length; i++)
			{
				PdmObjectId lEntryId = new PdmObjectId(PdmClassId.LocalizableText, "Description", "Term" + i);
				lDocument.InvariantDictionary.AddRecord(new PdmDictionaryRecord(lRevisionId, lEntryId, false, false, false, string.Empty, false, MinorRevisionId.Empty, inArguments[i], null));
			}

			string lPath = Path.Combine(Path.GetTempPath(), "TXExample", "Terms" + PdmDictionaryDocument.FileExtension);
			lDocument.SaveAs(lPath);
			Console.WriteLine("Saved " + lPath);

			// Reopened through the factory of its extension, as the host opens any document.
			PdmDictionaryDocument lReopened = (PdmDictionaryDocument)DocumentFactoryStore.LoadDocument(lPath, false, lClient);
			Console.WriteLine("Reopened " + lReopened.LocalizedName + ": " + lReopened.InvariantDictionary.Records.Count + " entries");
			foreach (PdmDictionaryRecord lRecord in lReopened.InvariantDictionary.Records)
			{
				Console.WriteLine("  " + lRecord.LocalizationId.Name + " = " + lRecord.LocalizedString);
			}

			// In the store the document gets its undo manager; a rename is recorded in an undo sequence.
			lReopened.ManagingPdm = lClient;
			lReopened.PdmDocumentId = lRevisionId.GetIdentifyingString();
			DocumentStore.AddDocument(lReopened);
			LocalizableString lOldName = lReopened.Name;
			LocalizableString lNewName = new LocalizableString("Terms of " + inArguments[0]);
			UndoSequence.Start("Rename", false);
			lReopened.UndoManager.AddAction(new SetFieldAction<LocalizableString>(lOldName, lNewName, lName => lReopened.Name = lName));
			lReopened.Name = lNewName;
			UndoSequence.End();
			Console.WriteLine("Renamed: " + lReopened.Name);
			lReopened.UndoManager.Undo(false);
			Console.WriteLine("Undone:  " + lReopened.Name);
			lReopened.UndoManager.Redo(false);
			Console.WriteLine("Redone:  " + lReopened.Name);

			TX.Session.End();
			return 0;
		}
	}
}
