/*
 * A base for menu commands that let the user set export options for a document. Subclasses declare
 * which exporters they handle through CanSetOptions and do the work in SetOptions. The internal
 * InvokeSetOptions wraps that call in the command base's initialize and terminate steps, so it
 * runs as a stackable command. The command reports that it neither needs nor modifies a current
 * document, and it carries a PDM object list plus preferred assembly, part and draft exporters for
 * subclasses to read.
 */
using System;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Documents
{
	public abstract class DocumentExporterOptionsCommand : MenuCommand
	{
		private List <IPdmAbstractObject> pdmObjects;
		
		private IDocumentExporter preferedAssemblyExporter;
		private IDocumentExporter preferedPartExporter;
		private IDocumentExporter preferedDraftExporter;
		
		// Abstract.
		
		public abstract bool CanSetOptions (IDocumentExporter inDocumentExporter);
		protected abstract bool SetOptions (IDocumentExporter inDocumentExporter, IDocument inDocument, string inFilePath, out IDocumentExportOptions outDocOptions);
		
		public DocumentExporterOptionsCommand ()
			: base ()
		{
		}
		
		public List <IPdmAbstractObject> PdmObjects
		{
			get { return pdmObjects; }
			set { pdmObjects = value; }
		}
		
		public IDocumentExporter PreferedAssemblyExporter
		{
			get { return preferedAssemblyExporter; }
			set { preferedAssemblyExporter = value; }
		}
		
		public IDocumentExporter PreferedPartExporter
		{
			get { return preferedPartExporter; }
			set { preferedPartExporter = value; }
		}
		
		public IDocumentExporter PreferedDraftExporter
		{
			get { return preferedDraftExporter; }
			set { preferedDraftExporter = value; }
		}
		
		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}
		
		protected internal override CommandUndoType UndoType
		{
			get { return CommandUndoType.EndUndoSequence; }
		}
				
		/// <summary>
		/// Switches to Stackable mode before InitializeInvokation; if initialization fails it
		/// returns false without calling SetOptions or TerminateInvokation. outDocOptions is set to
		/// null first, so every early return leaves it assigned.
		/// </summary>
		internal bool InvokeSetOptions (IDocumentExporter inDocumentExporter, IDocument inDocument, string inFilePath, out IDocumentExportOptions outDocOptions)
		{
			bool setOptions = false;
			outDocOptions = null;
			
			try
			{
				InvokingMode = CommandInvokingMode.Stackable;
				
				string message;
				
				if (!InitializeInvokation (null, out message))
					return false;
				
				setOptions = SetOptions (inDocumentExporter, inDocument, inFilePath, out outDocOptions);
			}
			catch (Exception exception)
			{
				// An exception that ProcessInvokeException reports as handled yields false; any
				// other is rethrown with its stack intact. TerminateInvokation is reached only
				// when SetOptions returns normally.
				if (!ProcessInvokeException (exception))
					throw;
				
				return false;
			}
			
			TerminateInvokation ();
			
			return setOptions;
		}
	}
}
