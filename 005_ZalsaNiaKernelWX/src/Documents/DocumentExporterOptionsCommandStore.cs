/*
 * Keeps the registered export-options commands in one static list and picks the one that handles a
 * given exporter. SetOptions asks each command's CanSetOptions, runs the single match on its clone
 * through InvokeSetOptions, and hands back that call's result and options.
 */
using System.Collections.Generic;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.WX.Commands;
using System;

namespace ZalsaNia.Kernel.WX.Documents
{
	public static class DocumentExporterOptionsCommandStore
	{
		private static ZalsaNia.Kernel.SX.Collections.Generic.List <DocumentExporterOptionsCommand> storeCommands = new ZalsaNia.Kernel.SX.Collections.Generic.List <DocumentExporterOptionsCommand> ();
		
		public static IEnumerable <DocumentExporterOptionsCommand> StoreCommands
		{
			get
			{
				foreach (DocumentExporterOptionsCommand storeCommand in storeCommands)
					yield return storeCommand;
			}
		}
		
		public static void AddCommand (object inCommand)
		{
			DocumentExporterOptionsCommand documentExporterOptions = inCommand as DocumentExporterOptionsCommand;
			
			storeCommands.Add (documentExporterOptions);
		}
		
		public static bool SetOptions (
			IDocumentExporter inDocumentExporter,
			IDocument inDocument,
			string inFilePath,
			out IDocumentExportOptions outDocOptions)
		{
			DocumentExporterOptionsCommand candidateCommand = null;
			// Starts true, so when no command accepts the exporter the method returns true with
			// outDocOptions still null.
			bool setOptions = true;
			outDocOptions = null;
			
			foreach (DocumentExporterOptionsCommand command in storeCommands)
			{
                if (command.CanSetOptions (inDocumentExporter))
				{
					// The whole list is always scanned, so a second accepting command throws even
					// when the first would have worked; registration order never picks a winner.
					if (candidateCommand != null)
						throw new Exception ("Two DocumentExporterOptionsCommand are candidate for setting the options of a IDocumentExporter.");
					
					// The invocation runs on the object returned by Clone, not on the registered
					// instance.
					candidateCommand = command.Clone () as DocumentExporterOptionsCommand;
				}
			}
			
			if (candidateCommand != null)
				setOptions = candidateCommand.InvokeSetOptions (inDocumentExporter, inDocument, inFilePath, out outDocOptions);
			
			return setOptions;
		}
	}
}
