/*
 * Binds one document to the windows and external views that show it, and keeps the document's
 * back-link to this object in step. Graphics and data invalidation fan out to every view from
 * Views, and graphics invalidation can be held back by a nesting counter and replayed once it is
 * released. Swapping the document or merging another instance detaches windows, rewires them and
 * reattaches them. While a PDM sequence is running, each of those steps also records an undo
 * action. Write stores the first window's views, and Read or ReadGraphicViews rebuild them into
 * LoadedViews.
 */
using System;
using System.Reflection;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.DataExtraction;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Views;

namespace ZalsaNia.Kernel.WX.Documents
{
	public class DocumentUserInterface : IDocumentUserInterface, IWritable, IDisposable
	{
		/// <summary>
		/// Leaves the document and both lists null, unlike the public constructor.
		/// </summary>
		internal DocumentUserInterface()
		{
		}

		/// <summary>
		/// The window list is new and empty here, so AttachDocument reaches no window yet.
		/// </summary>
		public DocumentUserInterface(IDocument inDocument)
		{
			document = inDocument;
			documentWindows = new List<DocumentWindow>();
			externalViews = new List<View>();
			if (document != null)
			{
				AttachDocument();
			}
		}

		/// <summary>
		/// Lazily yields external views first, then each window's views in list order, skipping
		/// windows whose Views is null; each enumeration reflects the lists as they are at that
		/// moment.
		/// </summary>
		public System.Collections.Generic.IEnumerable<View> Views
		{
			get
			{
				foreach (View view in externalViews)
				{
					yield return view;
				}
				foreach (DocumentWindow documentWindow in DocumentWindows)
				{
					if (documentWindow.Views != null)
					{
						foreach (View view2 in documentWindow.Views)
						{
							yield return view2;
						}
					}
				}
			}
		}

		public IDocument Document
		{
			get
			{
				return document;
			}
			// The undo action is built before the assignment, so it captures the outgoing document
			// as the value to restore, and its delegate writes the field directly rather than
			// re-entering this setter.
			internal set
			{
				IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
				{
					pdmClient.UndoManager.AddAction(new SetFieldAction<IDocument>(document, value, delegate(IDocument val)
					{
						document = val;
					}));
				}
				document = value;
			}
		}

		public List<DocumentWindow> DocumentWindows
		{
			get
			{
				return documentWindows;
			}
		}

		public List<View> ExternalViews
		{
			get
			{
				return externalViews;
			}
		}

		/// <summary>
		/// Null until a Read call finds its leading flag true.
		/// </summary>
		public ViewList LoadedViews
		{
			get
			{
				return loadedViews;
			}
		}

		public virtual Type PositionFromFrameCommandType
		{
			get
			{
				return null;
			}
		}

		protected virtual void Read(IReader inReader)
		{
			this.Read(inReader, Guid.Empty, null);
		}

		/// <summary>
		/// The leading boolean is the flag Write emits: false means nothing was stored, and
		/// loadedViews keeps whatever it held; true replaces it with a fresh list read against the
		/// current document.
		/// </summary>
		protected void Read(IReader inReader, Guid inGuid, ConstructorInfo inReadConstructor)
		{
			if (!inReader.ReadBoolean())
			{
				return;
			}
			loadedViews = new ViewList();
			loadedViews.Read(inReader, inGuid, inReadConstructor, this.Document);
		}

		protected void ReadGraphicViews(IReader inReader, ConstructorInfo inReadConstructor)
		{
			if (!inReader.ReadBoolean())
			{
				return;
			}
			loadedViews = new ViewList();
			loadedViews.ReadGraphicViews(inReader, inReadConstructor, this.Document);
		}

		protected internal virtual void AddDockedContents(ApplicationWindow inApplicationWindow)
		{
		}

		/// <summary>
		/// Only views not already at None are reset, while HideExternalViews sets Hidden on every
		/// one unconditionally.
		/// </summary>
		protected internal virtual void ShowExternalViews()
		{
			foreach (View view in ExternalViews)
			{
				if (view.SuspendState != SuspendState.None)
				{
					view.SuspendState = SuspendState.None;
				}
			}
		}

		protected internal virtual void HideExternalViews()
		{
			foreach (View view in ExternalViews)
			{
				view.SuspendState = SuspendState.Hidden;
			}
		}

		/// <summary>
		/// List.Add does not check for duplicates; after adding, every window's title is refreshed,
		/// not only the new one's.
		/// </summary>
		internal void AddDocumentWindow(DocumentWindow inDocumentWindow)
		{
			DocumentWindows.Add(inDocumentWindow);
			foreach (DocumentWindow documentWindow in DocumentWindows)
			{
				documentWindow.UpdateTitle();
			}
		}

		/// <summary>
		/// Removing the last window tears the binding down: the document's back-link is cleared,
		/// loaded views are disposed, and external views are notified and dropped. With windows
		/// still open, only their titles are refreshed.
		/// </summary>
		protected internal virtual void RemoveDocumentWindow(DocumentWindow inDocumentWindow)
		{
			DocumentWindows.Remove(inDocumentWindow);
			if (DocumentWindows.Count == 0)
			{
				document.UserInterface = null;
				DetachDocument();
				if (loadedViews != null)
				{
					foreach (View view in loadedViews)
					{
						view.Dispose();
					}
					loadedViews.Clear();
				}
				foreach (View view2 in externalViews)
				{
					view2.NotifyClose();
				}
				externalViews.Clear();
			}
			else
			{
				foreach (DocumentWindow documentWindow in DocumentWindows)
				{
					documentWindow.UpdateTitle();
				}
			}
		}

		/// <summary>
		/// Order matters: dialogs are cancelled, then every window is detached from the old
		/// document before the swap and reattached after it. When a PDM sequence runs, each phase
		/// is recorded so undo can reverse it.
		/// </summary>
		public void AssignNewDocument(IDocument inDocument)
		{
			foreach (DocumentWindow documentWindow in DocumentWindows)
			{
				documentWindow.CancelDocumentDialogs();
			}
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
			DetachDocument();
			if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
			{
				pdmClient.UndoManager.AddAction(new DocumentUserInterface.DetachDocumentAction(this));
			}
			AssignNewDocumentRaw(inDocument);
			AttachDocument();
			if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
			{
				pdmClient.UndoManager.AddAction(new DocumentUserInterface.AttachDocumentAction(this));
			}
		}

		/// <summary>
		/// The flag remembers whether the outgoing document was the application's current one, so
		/// the current document follows the swap; inDocument must be non-null because its
		/// UserInterface is set unconditionally.
		/// </summary>
		protected virtual void AssignNewDocumentRaw(IDocument inDocument)
		{
			bool flag = false;
			if (this.Document != null)
			{
				this.Document.UserInterface = null;
				if (Application.CurrentDocument == this.Document)
				{
					flag = true;
				}
			}
			// Going through the property, not the field, lets the swap itself be recorded for
			// undo.
			this.Document = inDocument;
			inDocument.UserInterface = this;
			if (flag)
			{
				Application.CurrentDocument = inDocument;
			}
			InvalidateGraphics();
			InvalidateData();
		}

		/// <summary>
		/// Moves every window and view of inOldUserInterface onto this instance. Each window is
		/// detached from its old document, repointed, added here (refreshing titles) and attached
		/// to this document, with each step recorded when a PDM sequence runs.
		/// </summary>
		public void Merge(DocumentUserInterface inOldUserInterface)
		{
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
			foreach (DocumentWindow documentWindow in inOldUserInterface.DocumentWindows)
			{
				documentWindow.DetachDocument();
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
				{
					pdmClient.UndoManager.AddAction(new DocumentUserInterface.DetachDocumentAction(documentWindow));
				}
				documentWindow.DocumentUserInterface = this;
				AddDocumentWindow(documentWindow);
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
				{
					pdmClient.UndoManager.AddAction(new DocumentUserInterface.AddDocumentWindowAction(this, documentWindow));
				}
				documentWindow.AttachDocument();
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
				{
					pdmClient.UndoManager.AddAction(new DocumentUserInterface.AttachDocumentAction(documentWindow));
				}
			}
			// This runs before the old lists are cleared, because Views enumerates those lists and
			// would yield nothing afterwards.
			foreach (View view in inOldUserInterface.Views)
			{
				view.DocumentUserInterface = this;
			}
			// The action copies the old lists when it is constructed, so it must be created before
			// the Clear calls below.
			if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
			{
				pdmClient.UndoManager.AddAction(new DocumentUserInterface.ClearUserInterfaceAction(inOldUserInterface));
			}
			inOldUserInterface.DocumentWindows.Clear();
			inOldUserInterface.ExternalViews.Clear();
			if (Application.CurrentDocument == inOldUserInterface.Document)
			{
				Application.CurrentDocument = this.Document;
			}
			InvalidateData();
			InvalidateGraphics();
		}

		protected internal virtual void DetachDocument()
		{
			foreach (DocumentWindow documentWindow in DocumentWindows)
			{
				documentWindow.DetachDocument();
			}
		}

		protected internal virtual void AttachDocument()
		{
			foreach (DocumentWindow documentWindow in DocumentWindows)
			{
				documentWindow.AttachDocument();
			}
		}

		/// <summary>
		/// Calls nest: two SuspendGraphics calls need two RestartGraphics calls before drawing
		/// resumes.
		/// </summary>
		public virtual void SuspendGraphics()
		{
			this.graphicsSuspendedCount++;
		}

		/// <summary>
		/// Example: suspend, suspend, invalidate (flag set), restart (count 1, nothing happens),
		/// restart (count 0, flag cleared, one InvalidateGraphics call).
		/// </summary>
		public virtual void RestartGraphics()
		{
			this.graphicsSuspendedCount--;
			if (this.graphicsSuspendedCount == 0 && this.graphicsInvalidatedWhileSuspended)
			{
				this.graphicsInvalidatedWhileSuspended = false;
				InvalidateGraphics();
			}
		}

		protected internal virtual void GetPreInvokeCommandData(PreInvokeCommandData ioCommandData)
		{
			DocumentBase documentBase;
			if ((documentBase = (this.Document as DocumentBase)) != null)
			{
				documentBase.GetPreInvokeCommandData(ioCommandData);
			}
		}

		/// <summary>
		/// True as soon as Views yields any single view, external or in a window; the using block
		/// disposes the iterator early.
		/// </summary>
		public virtual bool IsVisible
		{
			get
			{
				using (System.Collections.Generic.IEnumerator<View> enumerator = this.Views.GetEnumerator())
				{
					if (enumerator.MoveNext())
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// OR-ing means a true request stays pending until a refresh clears it; passing false never
		/// cancels one.
		/// </summary>
		public void InvalidateGraphics(bool inEarlyRefresh)
		{
			this.isDelayedRefreshPending |= inEarlyRefresh;
			InvalidateGraphics();
		}

		/// <summary>
		/// While suspended, only the fact that an invalidation happened is recorded, so several
		/// requests collapse into one replay. Otherwise views needing a graphic redraw are
		/// invalidated and every window's thumbnail is marked.
		/// </summary>
		public virtual void InvalidateGraphics()
		{
			if (this.graphicsSuspendedCount > 0)
			{
				this.graphicsInvalidatedWhileSuspended = true;
				return;
			}
			foreach (View view in this.Views)
			{
				if (view.NeedsRedrawForGraphic)
				{
					view.Invalidate();
				}
			}
			foreach (DocumentWindow documentWindow in DocumentWindows)
			{
				documentWindow.InvalidateThumbnail(true);
			}
		}

		public virtual void RefreshGraphics()
		{
			// A full refresh covers any pending early refresh, so the flag is dropped first.
			this.isDelayedRefreshPending = false;
			foreach (View view in this.Views)
			{
				if (view.NeedsRedrawForGraphic)
				{
					view.Refresh();
				}
			}
		}

		/// <summary>
		/// Runs only after InvalidateGraphics(true), calling Update on graphic views once, and then
		/// clears the pending flag.
		/// </summary>
		protected internal virtual void RefreshPendingGraphicsIfNeeded()
		{
			if (this.isDelayedRefreshPending)
			{
				foreach (View view in this.Views)
				{
					if (view.NeedsRedrawForGraphic)
					{
						view.Update();
					}
				}
				this.isDelayedRefreshPending = false;
			}
		}

		/// <summary>
		/// The copy starts with no windows, views or suspension state; only the document is carried
		/// over.
		/// </summary>
		public virtual IDocumentUserInterface Clone(IDocument inDocument)
		{
			return new DocumentUserInterface(inDocument);
		}

		public void InvalidateData()
		{
			foreach (View view in this.Views)
			{
				view.InvalidateData();
			}
		}

		public virtual void ClearAllSelections()
		{
		}

		/// <summary>
		/// The format is the writer's file version as an int, then a flag, then, if any window
		/// exists, the views of the first window only.
		/// </summary>
		public void Write(IWriter inWriter)
		{
			inWriter.Write((int)inWriter.FileVersion);
			if (DocumentWindows.IsEmpty)
			{
				inWriter.Write(false);
				return;
			}
			inWriter.Write(true);
			DocumentWindow documentWindow = DocumentWindows[0];
			((ListBase<View>)documentWindow.Views).Write(inWriter);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the document's back-link is cleared; windows and views are left as they are.
		/// </summary>
		protected virtual void Dispose(bool inDisposing)
		{
			if (this.Document != null)
			{
				this.Document.UserInterface = null;
			}
		}

		private IDocument document;

		private List<DocumentWindow> documentWindows;

		private List<View> externalViews;

		private ViewList loadedViews;

		/// <summary>
		/// Nesting depth of SuspendGraphics calls; drawing is held while it is positive.
		/// </summary>
		private int graphicsSuspendedCount;

		/// <summary>
		/// Set when InvalidateGraphics is skipped during suspension, so the last RestartGraphics
		/// can replay it.
		/// </summary>
		private bool graphicsInvalidatedWhileSuspended;

		/// <summary>
		/// Set by an early-refresh request and cleared by RefreshGraphics or
		/// RefreshPendingGraphicsIfNeeded.
		/// </summary>
		private bool isDelayedRefreshPending;

		/// <summary>
		/// Undoing an attach detaches again. An instance holds either a whole interface or a single
		/// window; the interface is checked first.
		/// </summary>
		private class AttachDocumentAction : UndoAction
		{
			public AttachDocumentAction(DocumentUserInterface inDocumentUserInterface)
			{
				this.documentUserInterface = inDocumentUserInterface;
			}

			public AttachDocumentAction(DocumentWindow inDocumentWindow)
			{
				this.documentWindow = inDocumentWindow;
			}

			public override void Undo(object inParent)
			{
				if (this.documentUserInterface != null)
				{
					this.documentUserInterface.DetachDocument();
					return;
				}
				this.documentWindow.DetachDocument();
			}

			private DocumentUserInterface documentUserInterface;

			private DocumentWindow documentWindow;
		}

		/// <summary>
		/// Mirror of AttachDocumentAction: undoing a detach reattaches the interface or the single
		/// window.
		/// </summary>
		private class DetachDocumentAction : UndoAction
		{
			public DetachDocumentAction(DocumentUserInterface inDocumentUserInterface)
			{
				this.documentUserInterface = inDocumentUserInterface;
			}

			public DetachDocumentAction(DocumentWindow inDocumentWindow)
			{
				this.documentWindow = inDocumentWindow;
			}

			public override void Undo(object inParent)
			{
				if (this.documentUserInterface != null)
				{
					this.documentUserInterface.AttachDocument();
					return;
				}
				this.documentWindow.AttachDocument();
			}

			private DocumentUserInterface documentUserInterface;

			private DocumentWindow documentWindow;
		}

		/// <summary>
		/// Undo only removes the window from the list; its DocumentUserInterface and document
		/// attachment are reverted by the other recorded actions.
		/// </summary>
		private class AddDocumentWindowAction : UndoAction
		{
			public AddDocumentWindowAction(DocumentUserInterface inDocumentUserInterface, DocumentWindow inDocumentWindow)
			{
				this.documentUserInterface = inDocumentUserInterface;
				this.documentWindow = inDocumentWindow;
			}

			public override void Undo(object inParent)
			{
				this.documentUserInterface.DocumentWindows.Remove(this.documentWindow);
			}

			private DocumentUserInterface documentUserInterface;

			private DocumentWindow documentWindow;
		}

		/// <summary>
		/// Takes copies of both lists at construction, so the later Clear does not empty them; undo
		/// appends the copies back onto whatever the lists then contain.
		/// </summary>
		private class ClearUserInterfaceAction : UndoAction
		{
			public ClearUserInterfaceAction(DocumentUserInterface inDocumentUserInterface)
			{
				this.documentUserInterface = inDocumentUserInterface;
				this.documentWindows = new List<DocumentWindow>();
				this.documentWindows.AddRange(inDocumentUserInterface.DocumentWindows);
				this.externalViews = new List<View>();
				this.externalViews.AddRange(inDocumentUserInterface.ExternalViews);
			}

			public override void Undo(object inParent)
			{
				this.documentUserInterface.DocumentWindows.AddRange(this.documentWindows);
				this.documentUserInterface.ExternalViews.AddRange(this.externalViews);
			}

			private DocumentUserInterface documentUserInterface;

			private List<DocumentWindow> documentWindows;

			private List<View> externalViews;
		}
	}
}
