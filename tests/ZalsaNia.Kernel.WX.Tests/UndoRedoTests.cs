/*
 * Runs the undo and redo commands on a dictionary document shown in the main window. The static
 * constructor starts the kernel and registers a window factory for dictionary documents, so
 * activating the document opens a HostDocumentWindow. The test records a rename as one undo
 * sequence, then checks that each command restores the matching name in turn.
 */
using System;
using Xunit;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Globalization;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;

using Application = ZalsaNia.Kernel.WX.Application;
using ApplicationWindow = ZalsaNia.Kernel.WX.ApplicationWindow;
using LocalizableString = ZalsaNia.Kernel.SX.Globalization.LocalizableString;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// Undo and redo of a document shown in a window of the main window, the window made by the host's factory.
	/// </summary>
	public class UndoRedoTests
	{
		static UndoRedoTests()
		{
			Kernel.Start();
			DocumentWindowFactoryStore.AddFactory(new HostDocumentWindowFactory());
		}

		[Fact]
		public void UndoAndRedoCommandsUndoAndRedoTheLastSequenceOfTheActiveDocument()
		{
			PdmDictionaryDocument lDocument = new PdmDictionaryDocument();
			lDocument.Name = new LocalizableString("Before");
			lDocument.ManagingPdm = PdmClientStore.CurrentPdmClient;
			// A fresh Guid gives each run a new project object id, at minor revision 0.0, as the
			// document's PDM id.
			lDocument.PdmDocumentId = new MinorRevisionId(new PdmObjectId(PdmClassId.Project, Guid.NewGuid().ToString(), "1"), 0, 0).GetIdentifyingString();
			DocumentStore.AddDocument(lDocument);
			using (ApplicationWindow lWindow = new ApplicationWindow())
			{
				lWindow.Show();
				Application.ActivateDocument(lDocument);
				System.Windows.Forms.Application.DoEvents();
				Assert.Same(lDocument, Application.ActiveDocumentWindow.Document);

				LocalizableString lNewName = new LocalizableString("After");
				// The action holds the old and new names with a setter that can restore either.
				// The name itself is changed separately inside the same sequence, so undo and redo
				// act on the whole rename.
				UndoSequence.Start("Rename", false);
				lDocument.UndoManager.AddAction(new SetFieldAction<LocalizableString>(lDocument.Name, lNewName, lName => lDocument.Name = lName));
				lDocument.Name = lNewName;
				UndoSequence.End();

				// Both commands act on the active document, which is why the window was made to
				// show it first.
				MenuCommandStore.CreateCommand(typeof(UndoCommand)).DoInvoke();
				Assert.Equal("Before", lDocument.Name.ToString());

				MenuCommandStore.CreateCommand(typeof(RedoCommand)).DoInvoke();
				Assert.Equal("After", lDocument.Name.ToString());
			}
		}

		/// <summary>
		/// The host's window factory of dictionary documents.
		/// </summary>
		private sealed class HostDocumentWindowFactory : DocumentWindowFactory
		{
			public HostDocumentWindowFactory()
				: base(typeof(PdmDictionaryDocument))
			{
			}

			/// <summary>
			/// The menu of the main window serves the documents too.
			/// </summary>
			protected internal override Type TypeForMenu
			{
				get { return typeof(ApplicationWindow); }
			}

			/// <summary>
			/// Every document gets a plain user interface with no extra parts.
			/// </summary>
			protected internal override DocumentUserInterface CreateDocumentUserInterface(IDocument inDocument)
			{
				return new DocumentUserInterface(inDocument);
			}

			protected internal override DocumentWindow CreateDocumentWindow(DocumentUserInterface inDocumentUserInterface)
			{
				// Passes itself as the factory so the window knows which factory made it.
				return new HostDocumentWindow(inDocumentUserInterface, this);
			}
		}

		/// <summary>
		/// The host's document window, showing no view.
		/// </summary>
		private sealed class HostDocumentWindow : DocumentWindow
		{
			public HostDocumentWindow(DocumentUserInterface inDocumentUserInterface, DocumentWindowFactory inFactory)
				: base(inDocumentUserInterface, inFactory)
			{
			}

			protected override void CreateDefaultViews()
			{
			}
		}
	}
}
