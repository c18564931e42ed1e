/*
 * Keeps the registered import-options commands in a static list and routes an importer to the
 * single command whose CanSetOptions accepts it, invoking a clone of that command. The file path
 * is passed by ref all the way through, so the caller sees any path the command substitutes.
 */
using System.Collections.Generic;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.WX.Commands;
using System;

namespace ZalsaNia.Kernel.WX.Documents
{
	public static class DocumentImporterOptionsCommandStore
	{
		private static List <DocumentImporterOptionsCommand> storeCommands = new List <DocumentImporterOptionsCommand> ();
		
		public static IEnumerable <DocumentImporterOptionsCommand> StoreCommands
		{
			get
			{
				foreach (DocumentImporterOptionsCommand storeCommand in storeCommands)
					yield return storeCommand;
			}
		}
		
		public static void AddCommand (object inCommand)
		{
			DocumentImporterOptionsCommand documentImporterOptions = inCommand as DocumentImporterOptionsCommand;
			
			storeCommands.Add (documentImporterOptions);
		}
		
		public static bool SetOptions (
			IDocumentImporter inDocumentImporter,
			ref string ioFilePath)
		{
			DocumentImporterOptionsCommand candidateCommand = null;
			// True when no command claims the importer, in which case the path comes back exactly
			// as given.
			bool setOptions = true;
			
			foreach (DocumentImporterOptionsCommand command in storeCommands)
			{
				if (command.CanSetOptions (inDocumentImporter))
				{
					// A second match throws, so at most one registered command may accept any
					// given importer.
					if (candidateCommand != null)
						throw new Exception ("Two DocumentImporterOptionsCommand are candidate for setting the options of a IDocumentImporter.");
					
					candidateCommand = command.Clone () as DocumentImporterOptionsCommand;
				}
			}
			
			if (candidateCommand != null)
				setOptions = candidateCommand.InvokeSetOptions (inDocumentImporter, ref ioFilePath);
			
			return setOptions;
		}
	}
}
