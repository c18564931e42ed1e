using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.DragDrop;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Views
{
	// Invariant : document ui != null => document ui.Document == document

	/// <summary>
	/// View can be separated from document ui for preview panel in WX explorer
	/// Such a view has the same document ui as another view but document window is null
	/// </summary>
	[System.Runtime.InteropServices.Guid("5F6E7645-1A32-43D5-BB7D-27AC50F6A740")]
	public class View : EnhancedContainer, IWritable, IContextMenuDisplayer
	{
		private DocumentUserInterface documentUserInterface;
		private DocumentWindow documentWindow;

		private ContextMenuMaker contextMenuMaker;

		private double leftRelativeExtent;
		private double topRelativeExtent;
		private double rightRelativeExtent = 1.0;
		private double bottomRelativeExtent = 1.0;

		private bool autoUpdatesBoundsFromRelativeExtent = true;

		private bool isUpToDate = true;
		private bool isUpdating;
		private bool isOnIdleForUpdate;

		private bool isPreviewing = false;

		/// <summary>
		/// This event is raised when the IsActive property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsActive property has changed.")]
		public event EventHandler IsActiveChanged;

		public View()
			: base()
		{
			// This default constructor is usefull when creating a view for design purpose

			Initialize();
		}

		public View(DocumentUserInterface inDocumentUserInterface, DocumentWindow inDocumentWindow)
		{
			Initialize();

			// Order is important : window before ui
			DocumentWindow = inDocumentWindow;
			DocumentUserInterface = inDocumentUserInterface;
		}

		protected internal View(IReader inReader, object inDocument)
		{
			Initialize();

			// The order read here, left, top, right, bottom, must match Write. It differs from the
			// argument order of SetRelativeExtent.
			leftRelativeExtent = inReader.ReadDouble();
			topRelativeExtent = inReader.ReadDouble();
			rightRelativeExtent = inReader.ReadDouble();
			bottomRelativeExtent = inReader.ReadDouble();
		}

		protected View(View inView)
		{
			Initialize();

			// Order is important : window before ui
			DocumentWindow = inView.DocumentWindow;
			DocumentUserInterface = inView.DocumentUserInterface;
			// The clone builds its own context menu maker lazily instead of sharing the source
			// view's one, which is disposed with the source.
			contextMenuMaker = null;
			leftRelativeExtent = inView.LeftRelativeExtent;
			topRelativeExtent = inView.TopRelativeExtent;
			rightRelativeExtent = inView.RightRelativeExtent;
			bottomRelativeExtent = inView.BottomRelativeExtent;
		}

		private void Initialize()
		{
			AllowDrop = true;

			// Marking the view not up to date subscribes it to Application.Idle, so every new view
			// loads its content on the first idle.
			IsUpToDate = false;
		}

		#region View States

		/// <summary>
		/// Indicates if the view is the active view of its parent document.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsActive
		{
			get
			{
				DocumentWindow parentWindow = DocumentWindow;
				if (parentWindow == null)
					return false;

				return this == parentWindow.ActiveView;
			}
			set
			{
				// CanBeActive is false in this base class, so the setter does nothing unless a
				// subclass overrides it.
				if (!CanBeActive)
					return;

				DocumentWindow parentWindow = DocumentWindow;
				if (parentWindow == null)
					return;

				bool isCurrentlyActive = (this == parentWindow.ActiveView);
				if (value == isCurrentlyActive) 
					return;

				// The previous active view is captured before the change so that it and the new
				// active view both get their bounds recomputed.
				View oldView = parentWindow.ActiveView;

				if (value)
				{
					parentWindow.ActiveView = this;
				}
				else
				{
					// Activates a previous view if there exists at least 2 views
					int indexView = parentWindow.Views.IndexOf(this);
					if (indexView == 0)
					{
						if (parentWindow.Views.Count >= 2)
							parentWindow.ActiveView = parentWindow.Views[1];
					}
					else
					{
						parentWindow.ActiveView = parentWindow.Views[indexView - 1];
					}
				}
				
				if (oldView != null)
					oldView.UpdateBoundsFromRelativeExtent(parentWindow);
				if (parentWindow.ActiveView != null)
					parentWindow.ActiveView.UpdateBoundsFromRelativeExtent(parentWindow);

				parentWindow.Invalidate();
			}
		}

		/// <summary>
		/// Returns true if the view can be active, that is to say if each time the user click on it,
		/// it becomes the active view.
		/// May return false for the preview panel for instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool CanBeActive
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Bindings

		/// <summary>
		/// Gets a reference to the document's user interface.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DocumentUserInterface DocumentUserInterface
		{
			get
			{
				return documentUserInterface;
			}
			internal set
			{
				if (documentUserInterface == value) return;

				// The change is recorded for undo only while a sequence is running on the current
				// PDM client.
				IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
					pdmClient.UndoManager.AddAction(new SetDocumentUserInterfaceAction(this, documentUserInterface, value));

				// Only views without a window are kept in ExternalViews, so the view moves from
				// the old interface's list to the new one only in that case.
				if (documentUserInterface != null && documentWindow == null)
					documentUserInterface.ExternalViews.Remove(this);

				if (value != null && documentWindow == null)
					value.ExternalViews.Add(this);

				SetDocumentUserInterface(value);
			}
		}

		/// <summary>
		/// Gets a reference to the document.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDocument Document
		{
			get
			{
				if (DocumentUserInterface == null)
					return null;

				return DocumentUserInterface.Document;
			}
		}

		/// <summary>
		/// Gets a reference to the document window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DocumentWindow DocumentWindow
		{
			get
			{
				return documentWindow;
			}
			internal set
			{
				if (documentWindow == value) return;

				// Gaining a window takes the view out of ExternalViews, and losing its window puts
				// it back in, keeping the list equal to the views whose window is null.
				if (documentUserInterface != null && documentWindow == null)
					documentUserInterface.ExternalViews.Remove(this);

				documentWindow = value;

				if (documentUserInterface != null && documentWindow == null)
					documentUserInterface.ExternalViews.Add(this);
			}
		}

		#endregion

		#region Virtuals

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsUpToDate
		{
			get
			{
				return isUpToDate;
			}
			set
			{
				if (isUpToDate == value)
					return;

				// isOnIdleForUpdate follows the Idle subscription, so the handler is added once
				// per change to false and removed once per change to true.
				isUpToDate = value;
				if (isUpToDate)
				{
					System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdate);
					isOnIdleForUpdate = false;
				}
				else
				{
					System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle_ForUpdate);
					isOnIdleForUpdate = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating if the content of this view is currently beeing updated.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUpdating
		{
			get
			{
				return isUpdating;
			}
			set
			{
				isUpdating = value;
			}
		}

		/// <summary>
		/// Indicates if this view is an external view, that is to say if its document window is null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsExternal
		{
			get
			{
				return documentWindow == null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal ContextMenuMaker ContextMenuMaker
		{
			get
			{
				// The maker is created on first use and disposed with the view.
				if (contextMenuMaker == null)
					contextMenuMaker = CreateContextMenuMaker();
				return contextMenuMaker;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool ManagesContextMenuMaker
		{
			get
			{
				return true;
			}
		}

		protected internal override bool ManagesAutomaticScaling
		{
			get
			{
				// Inside a Dialog these settings are left to the dialog.
				if (Parent is Dialog)
					return false;
				return true;
			}
		}

		protected internal override bool PresetsControlValues
		{
			get
			{
				if (Parent is Dialog)
					return false;
				return true;
			}
		}

		protected internal override bool ManagesPrompts
		{
			get
			{
				if (Parent is Dialog)
					return false;
				return true;
			}
		}

		#endregion

		#region Relative Extent

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double LeftRelativeExtent
		{
			get
			{
				return leftRelativeExtent;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TopRelativeExtent
		{
			get
			{
				return topRelativeExtent;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double RightRelativeExtent
		{
			get
			{
				return rightRelativeExtent;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double BottomRelativeExtent
		{
			get
			{
				return bottomRelativeExtent;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool AutoUpdatesBoundsFromRelativeExtent
		{
			get { return autoUpdatesBoundsFromRelativeExtent; }
			set { autoUpdatesBoundsFromRelativeExtent = value; }
		}

		internal enum ViewBorder : byte
		{
			Top = 0x01,
			Bottom = 0x02,
			Left = 0x04,
			Right = 0x08
		}

		internal void UpdateBoundsFromRelativeExtent(DocumentWindow inDocumentWindow)
		{
			// Suppress exceptions thrown by Parent before we know it is non null
			if (inDocumentWindow == null || inDocumentWindow.Bounds.IsEmpty)
				return;

			// Each border is inset by one pixel, so a full-window view (extents 0,0,1,1) in a
			// 200x100 client area at origin gets bounds (1,1,198,98).
			int DW_TOP = 1;
			int DW_BOT = 1;
			int DW_LFT = 1;
			int DW_RGT = 1;

			// Math.Round followed by the int cast gives whole pixel coordinates. If the extents
			// leave no room, the width or height can come out zero or negative.
			int left = (int)Math.Round(inDocumentWindow.ClientRectangle.X + LeftRelativeExtent * inDocumentWindow.ClientRectangle.Width) + DW_LFT;
			int right = (int)Math.Round(inDocumentWindow.ClientRectangle.X + RightRelativeExtent * inDocumentWindow.ClientRectangle.Width) - DW_RGT;
			int top = (int)Math.Round(inDocumentWindow.ClientRectangle.Y + TopRelativeExtent * inDocumentWindow.ClientRectangle.Height) + DW_TOP;
			int bottom = (int)Math.Round(inDocumentWindow.ClientRectangle.Y + BottomRelativeExtent * inDocumentWindow.ClientRectangle.Height) - DW_BOT;

			Rectangle newBounds = new Rectangle(left, top, right - left, bottom - top);
			// A border inside the window (extent not 0 or 1) loses one more pixel, leaving a gap
			// between neighbouring views. Example: left 0.5 in a width of 200 gives left 101, then
			// 102, with the width one pixel smaller.
			if (LeftRelativeExtent != 0.0)
			{
				newBounds.X += 1;
				newBounds.Width -= 1;
			}
			if (RightRelativeExtent != 1.0)
			{
				newBounds.Width -= 1;
			}
			if (TopRelativeExtent != 0.0)
			{
				newBounds.Y += 1;
				newBounds.Height -= 1;
			}
			if (BottomRelativeExtent != 1.0)
			{
				newBounds.Height -= 1;
			}

			Bounds = newBounds;
		}

		public void SetRelativeExtent(double inLeft, double inRight, double inTop, double inBottom)
		{
			// Extents are clamped only to [0,1]. Nothing here checks that left is below right or
			// top is below bottom.
			leftRelativeExtent = Math.Max(inLeft, 0.0);
			rightRelativeExtent = Math.Min(inRight, 1.0);
			topRelativeExtent = Math.Max(inTop, 0.0);
			bottomRelativeExtent = Math.Min(inBottom, 1.0);

			// When auto update is off, the stored extents change but Bounds stays as it was until
			// UpdateBoundsFromRelativeExtent is called.
			if (AutoUpdatesBoundsFromRelativeExtent)
				UpdateBoundsFromRelativeExtent(DocumentWindow);
		}

		#endregion

		#region Tool Strips

		/// <summary>
		/// Returns true if the view developper has authorize to customize tool strips.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual bool ShowsCustomizableToolStrips
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets an iterator on the tool strips that are currently owned by this view. 
		/// It is a good idea to reimplement it if sub tool strips have been added to the view
		/// (panels, etc.).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual IEnumerable<ToolStrips.ToolStrip> CustomizableToolStrips
		{
			get
			{
				yield break;
			}
		}

		#endregion

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual bool IsPreviewing
		{
			get
			{
				return isPreviewing; 
			}
			set 
			{
				isPreviewing = value;
			}
		}

		/// <summary>
		/// Gets a boolean indicating if this view supports one key shortcuts when it's active and without user input (textbox, listbox, ...)
		/// </summary>
		protected internal virtual bool SupportsOneKeyShortcuts
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a boolean indicating if this view is a graphic view.
		/// </summary>
		protected internal virtual bool IsGraphicView
		{
			get
			{
				return false;
			}
		}

		#region Methods

		/// <summary>
		/// Indicates if the view accepts the command.
		/// </summary>
		/// <param name="inCommand">The command to accept</param>
		/// <returns>True if the view accepts the command, False otherwise.</returns>
		protected internal virtual bool AcceptCommand(MenuCommand inCommand)
		{
			return true;
		}

		/// <summary>
		/// Sets the reference to the user interface of the document.
		/// </summary>
		/// <param name="inDocumentUserInterface">The document's user interface.</param>
		protected virtual void SetDocumentUserInterface(DocumentUserInterface inDocumentUserInterface)
		{
			documentUserInterface = inDocumentUserInterface;
		}

		protected virtual ContextMenuMaker CreateContextMenuMaker()
		{
			return new ContextMenuMaker(this, false, true);
		}

		#endregion

		#region Virtuals

		/// <summary>
		/// Subclasses that support SplitView must override this method.
		/// </summary>
		public virtual View Clone()
		{
			throw new NotImplementedException(Name);
		}

		/// <summary>
		/// Splits this view.
		/// </summary>
		/// <param name="inFraction">The split fraction and 0 and 1</param>
		/// <param name="inVertical">True for a vertical split, false otherwise.</param>
		public virtual View SplitView(double inFraction, bool inVertical)
		{
			View newView = Clone();
			// A vertical split docks the new view to the right, and a horizontal one docks it to
			// the bottom. This requires a document window, so external views cannot be split.
			DocumentWindow.AddView(newView, this, inVertical ? DockStyle.Right : DockStyle.Bottom, inFraction);
			return newView;
		}

		/// <summary>
		/// Merges this view.
		/// </summary>
		public void MergeView()
		{
			// All the other views in the window are collected first and merged into this one, so
			// this view is the one that remains.
			ViewList viewsToRemove = new ViewList();
			foreach (View associatedView in DocumentWindow.Views)
				if (associatedView != this)
					viewsToRemove.Add(associatedView);

			DocumentWindow.MergeViews(viewsToRemove, this);
		}

		/// <summary>
		/// Invalidates the data if the content is not up to date.
		/// </summary>
		public virtual void InvalidateData()
		{
			IsUpToDate = false;
		}
		#endregion

		private void DoUpdateContent()
		{
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
			if (!Application.CanUsePdmServer(pdmClient))
				return;

			// This skips re-entrant calls, and also skips calls while an idle update is still
			// pending, so content refreshes once, from the idle handler.
			if (isUpdating || isOnIdleForUpdate) return;
			isUpdating = true;
			// isUpdating is not reset if UpdateContent throws, and a view left in that state never
			// refreshes again.
			UpdateContent();
			isUpdating = false;
			// The field is set directly instead of through IsUpToDate because no idle handler is
			// registered at this point. Going through the property could add or remove the
			// handler.
			isUpToDate = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void UpdateContent()
		{
		}

		internal virtual void UpdateToolStrips()
		{ }

		#region Overrides

		protected internal virtual void OnIsActiveChanged(EventArgs e)
		{
			if (IsActiveChanged != null) IsActiveChanged(this, e);
		}

		public virtual bool NeedsRedrawForGraphic
		{
			get
			{
				return false;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			SetLoadedState(Visible);
		}

		protected override void OnCreateControl()
		{
			// Handlers are attached once, when the control is created. Child controls added after
			// this do not get the right-click menu.
			if (ManagesContextMenuMaker)
				RegisterMouseUp(this, true);
			base.OnCreateControl();
			// Only the view of the current document is refreshed straight away. Other views wait
			// for the idle handler.
			if (this.Document == Application.CurrentDocument)
				DoUpdateContent();
		}

		internal override void NotifyCloseRaw()
		{
			// Application.Idle is a static event that holds a reference to this view, so it must
			// be unsubscribed when the view closes.
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdate);
			isOnIdleForUpdate = false;

			base.NotifyCloseRaw();
		}

		private void RegisterMouseUp(Control inControl, bool inRegister)
		{
			// The recursion only goes into container-like controls, so leaf controls such as text
			// boxes keep their own right-click behaviour.
			if (!(inControl is IContainerControl) && !(inControl is GroupBox) && !(inControl is Panel))
				return;
			if (inRegister)
				inControl.MouseUp += new MouseEventHandler(inControl_MouseUp);
			else
				inControl.MouseUp -= new MouseEventHandler(inControl_MouseUp);
			foreach (Control childControl in inControl.Controls)
				RegisterMouseUp(childControl, inRegister);
		}

		private void inControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (IsPreviewing)
				return;

			Control control = sender as Control;
			if (control == null)
				return;

			// A view that does not manage its own menu leaves controls that have a non-empty
			// ContextMenuStrip to show that menu.
			if (!ManagesContextMenuMaker && control.ContextMenuStrip != null && control.ContextMenuStrip.Items.Count > 0)
				return;

			// Only a right click with no modifier keys held opens the menu.
			if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None)
			{
				// The menu opens 10 pixels up and to the left of the cursor, converted to this
				// view's client coordinates.
				Point localPoint = Cursor.Position;
				localPoint.X -= 10;
				localPoint.Y -= 10;
				ContextMenuMaker.ShowContextMenuStrip(this.PointToClient(localPoint));
			}
		}

		private void Application_Idle_ForUpdate(object sender, EventArgs e)
		{
			// Returning here keeps the handler subscribed, so the update is retried on the next
			// idle.
			if (IsUpdating || SX.UI.Application.IsShowingMessageBox || Application.IsProcessingAnUnhandledException)
				return;
			if (Parent == null)
				return;
			//check tab page is visible
			Docking.TabControl tabControl = Parent as Docking.TabControl;
			// A view on a tab page that is not selected waits until its own page is selected.
			if (tabControl != null)
			{
				Docking.TabPage tabPage = tabControl.SelectedTab;
				if (tabPage != null && tabPage.Control != null && tabPage.Control != this)
					return;
			}
			// Unsubscribing before DoUpdateContent clears isOnIdleForUpdate, which DoUpdateContent
			// requires before it will run. The view then refreshes only once per invalidation.
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdate);
			isOnIdleForUpdate = false;

			DoUpdateContent();
		}

		protected override void OnEnter(EventArgs e)
		{
			IsActive = true;

			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			DragManager.NotifyDragLeave(this, e);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			DragManager.NotifyDragEnter(this, drgevent);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			DragManager.NotifyDragOver(this, drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			DragManager.NotifyDragDrop(this, drgevent);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);
			DragManager.NotifyQueryContinueDrag(this, qcdevent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The same unsubscribe is done here for views disposed without NotifyCloseRaw.
				// Removing a handler that is not attached does nothing.
				System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdate);
				isOnIdleForUpdate = false;
				if (ManagesContextMenuMaker)
					RegisterMouseUp(this, false);

				if (contextMenuMaker != null)
				{
					contextMenuMaker.Dispose();
					contextMenuMaker = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region IWritable Members

		public virtual void Write(IWriter inWriter)
		{
			// The values are written in the order the reading constructor expects.
			inWriter.Write(LeftRelativeExtent);
			inWriter.Write(TopRelativeExtent);
			inWriter.Write(RightRelativeExtent);
			inWriter.Write(BottomRelativeExtent);
		}

		#endregion

		#region Undo Action
		private class SetDocumentUserInterfaceAction : UndoAction
		{
			private View view;
			private DocumentUserInterface oldUserInterface;
			private DocumentUserInterface newUserInterface;

			public SetDocumentUserInterfaceAction(View inView, DocumentUserInterface inOldUserInterface, DocumentUserInterface inNewUserInterface)
			{
				this.view = inView;
				this.oldUserInterface = inOldUserInterface;
				this.newUserInterface = inNewUserInterface;
			}

			/// <summary>
			/// Undo replays the setter in reverse but calls SetDocumentUserInterface directly, so
			/// no new undo action is recorded.
			/// </summary>
			public override void Undo(object inParent)
			{
				if (newUserInterface != null && view.DocumentWindow == null)
					newUserInterface.ExternalViews.Remove(view);

				if (oldUserInterface != null && view.DocumentWindow == null)
					oldUserInterface.ExternalViews.Add(view);

				view.SetDocumentUserInterface(oldUserInterface);
			}
		}
		#endregion

		#region IContextMenuDisplayer Members

		void IContextMenuDisplayer.ShowContextMenu()
		{
			ContextMenuMaker.ShowContextMenuStrip(this.PointToClient(Cursor.Position));
		}

		#endregion
	}
}
