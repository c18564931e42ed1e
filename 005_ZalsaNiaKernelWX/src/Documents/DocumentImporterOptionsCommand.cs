/*
 * A base for menu commands that let the user set import options for an importer. Subclasses answer
 * CanSetOptions and implement SetOptions, which may replace the file path passed by ref.
 * InvokeSetOptions wraps that call in the command base's initialize and terminate steps as a
 * stackable command.
 */
using System;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Documents
{
	public abstract class DocumentImporterOptionsCommand : MenuCommand
	{
		// Abstract.
		
		public abstract bool CanSetOptions (IDocumentImporter inDocumentImporter);
		protected abstract bool SetOptions (IDocumentImporter inDocumentImporter, ref string ioFilePath);
		
		public DocumentImporterOptionsCommand ()
			: base ()
		{
		}
		
		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		/// <summary>
		/// Returns false without calling SetOptions when initialization fails, and false after an
		/// exception that ProcessInvokeException handles. Unhandled exceptions are rethrown and
		/// skip TerminateInvokation.
		/// </summary>
		internal bool InvokeSetOptions (IDocumentImporter inDocumentImporter, ref string inFilePath)
		{
			bool setOptions = false;
			
			try
			{
				InvokingMode = CommandInvokingMode.Stackable;
				
				string message;
			
				if (!InitializeInvokation (null, out message))
					return false;

				setOptions = SetOptions (inDocumentImporter, ref inFilePath);
			}
			catch (Exception exception)
			{
				if (!ProcessInvokeException (exception))
					throw;
				
				return false;
			}
			
			TerminateInvokation ();
			
			return setOptions;
		}
	}
}
