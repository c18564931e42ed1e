/*
 * Hosts one document's views inside a docking tab page, lays them out by relative extents
 * (fractions of the window's width and height), and keeps the tab's title, error state, menus and
 * taskbar overlay in step with the document. The constructor registers the window with its
 * DocumentUserInterface, subscribes to document events through AttachDocument, then either clones
 * the loaded views or asks the subclass for default ones, and activates the first view that can be
 * active. Mouse handling is a small state machine: moving near a shared border enters a hover
 * state, pressing starts a drag, moves are applied by a timer tick, and releasing merges away any
 * view shrunk to zero size. AddView, MergeViews and ReplaceView rewrite view extents so the views
 * keep tiling the window. Activation and deactivation save and restore the menu context, and
 * NotifyCloseRaw undoes what the constructor set up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.Resources;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Printing;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Pdm;
using ZalsaNia.Kernel.WX.Pdm.Commands;
using ZalsaNia.Kernel.WX.StartPage;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Statistics;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using ZalsaNia.Kernel.WX.Views;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using Environment = ZalsaNia.Kernel.SX.Environment;
using Menu = ZalsaNia.Kernel.WX.Menus.Menu;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;
using ToolStrip = ZalsaNia.Kernel.WX.ToolStrips.ToolStrip;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using ToolStripSeparator = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using View = ZalsaNia.Kernel.WX.Views.View;
using CultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// This class is derived by all kind of contents stored inside a DocumentUserInterface (2D, 3D, Scene, Realistic editor).
	/// </summary>
	[ToolboxItem(false)]
	public abstract class DocumentWindow : TabPage
		{
		/// <summary>
		/// Border-drag state shared by the mouse handlers: None, then HoveringDragBorders when the
		/// pointer is near a border, then DraggingBorders after a button press; OnMouseUp and
		/// OnMouseLeave return it to None.
		/// </summary>
		private DocumentWindow.DynamicMode dynamicMode = DocumentWindow.DynamicMode.None;
		private Cursor dragCursor;
		private Cursor originalCursor;
		/// <summary>
		/// Views whose borders move in the current drag, each mapped to the OR of the borders
		/// (Left, Right, Top, Bottom) that follow the pointer.
		/// </summary>
		private Dictionary<View, View.ViewBorder> draggedViews = new Dictionary<View, View.ViewBorder>();
		/// <summary>
		/// Last pointer position seen during a drag; OnMouseMove writes it and the timer tick reads
		/// it, clamps it if needed, and turns it into extents.
		/// </summary>
		private Point mouseLocation;
		/// <summary>
		/// Throttles resizing: OnMouseMove only enables it, and each tick applies the latest
		/// position once and disables itself, so a burst of moves gives at most one layout per 100
		/// ms interval.
		/// </summary>
		private Timer draggingBordersTimer = new Timer();
		internal const int SizingWidth = 1;
		private DocumentWindowFactory factory;

		private DocumentUserInterface documentUserInterface;

		private ViewList views;
		private View activeView;
		private DialogPaneContainer dialogPaneContainer;
		/// <summary>
		/// Menu state saved by OnDeactivating and restored by ActivateMenu; -1 until the window has
		/// been deactivated once.
		/// </summary>
		private int activeContextIdx = -1;
		private ContextGroup activeContextGroup;
		private string activeSubContextKey;
		/// <summary>
		/// Re-entrancy guard for EndEditings, so an EndEditingRaw that triggers another EndEditings
		/// call does not recurse.
		/// </summary>
		private bool endingEditings;
		/// <summary>
		/// Created on the first error tooltip and reused afterwards; released in Dispose.
		/// </summary>
		private ToolTip toolTip;

		[Category("ZalsaNia")]
		[Description("This event is raised when a View has been inserted.")]
		public event IndexEventHandler ViewInserted;

		/// <summary>
		/// This method must be override, and will be called by the DocumentWindow constructor,
		/// to create the default subviews.
		/// </summary>
			protected abstract void CreateDefaultViews();

		/// <summary>
		/// Indicate if the view is currently resized by its borders
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal bool IsResizing
			{
			get
				{
				// True only between a drag move and the next timer tick, because the tick disables
				// the timer after applying the move.
				return dynamicMode == DocumentWindow.DynamicMode.DraggingBorders &&
					draggingBordersTimer.Enabled;
				}
			}

		/// <summary>
		/// Indicates whether "RemoveView" can be called (like for 3D, when there is a resize of a view).
		/// If it is possible to remove a view, then the mouse can leave the controlbox and continue
		/// dragging.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected virtual bool CanRemoveView
			{
			// When overridden to false, the timer tick keeps the pointer 20 px inside the client
			// area, so a drag cannot push a border to the window edge.
			get { return true; }
			}
		#region Virtual Mouse Overrides
		protected override void OnMouseDown(MouseEventArgs e)
			{
			base.OnMouseDown(e);

			// A press starts a drag only if OnMouseMove has already found a border under the
			// pointer.
			if (dynamicMode == DocumentWindow.DynamicMode.HoveringDragBorders)
				{
				dynamicMode = DocumentWindow.DynamicMode.DraggingBorders;
				bool vertical, horizontal;
				// The orientation flags are not needed here; the dictionary alone decides which
				// borders move.
				draggedViews = GetDraggedViews(e.Location, out vertical, out horizontal);
				draggingBordersTimer.Interval = 100;
				// The handler is attached on every press and detached in OnMouseUp, so presses and
				// releases must pair up or the tick would run once per extra attachment.
				draggingBordersTimer.Tick += new EventHandler(draggingBordersTimer_Tick);
				Cursor.Current = dragCursor;
				}
			}

		protected override void OnMouseUp(MouseEventArgs e)
			{
			base.OnMouseUp(e);

			// Runs for both hover and drag, so releasing the button always resets the cursor and
			// state.
			if (dynamicMode != DocumentWindow.DynamicMode.None)
				{
				draggingBordersTimer.Enabled = false;
				draggingBordersTimer.Tick -= new EventHandler(draggingBordersTimer_Tick);
				dynamicMode = DocumentWindow.DynamicMode.None;
				draggedViews.Clear();

				if (originalCursor != null)
					Cursor.Current = originalCursor;

				// A drag can shrink a view to zero width or height; such views are collected here
				// and merged into the remaining ones.
				ZalsaNia.Kernel.SX.Collections.Generic.List<View> tabsToRemove = new ZalsaNia.Kernel.SX.Collections.Generic.List<View>();
				foreach (View view in Views)
					{
					Size size = view.Size;
					if (size.Width == 0 || size.Height == 0)
						tabsToRemove.Add(view);
					}

				if (!tabsToRemove.IsEmpty)
					{
					bool isActiveTabRemoved = false;
					SuspendLayout();
					foreach (View view in tabsToRemove)
						{
						isActiveTabRemoved |= view.IsActive;
						// The list of views to keep is rebuilt for each removal, so it reflects
						// views already merged away earlier in this loop.
						ViewList otherTabs = new ViewList();
						otherTabs.AddRange(Views);
						otherTabs.Remove(view);
						MergeViews(otherTabs, view);
						}
					ResumeLayout(false);
					// If the active view was merged away, the first remaining view becomes active
					// so a view stays active.
					if (isActiveTabRemoved && !Views.IsEmpty)
						Views[0].IsActive = true; ;
					}
				Invalidate();
				}
			}

		protected override void OnMouseMove(MouseEventArgs e)
			{
			base.OnMouseMove(e);

			// Outside a drag, hover state is recomputed on every move so the cursor follows the
			// border under the pointer.
			if (dynamicMode != DocumentWindow.DynamicMode.DraggingBorders)
				{
				bool vertical, horizontal;
				GetDraggedViews(e.Location, out vertical, out horizontal);
				// Both flags mean the pointer is at a crossing of a vertical and a horizontal
				// border, so both directions can move.
				if (vertical && horizontal)
					{
					dynamicMode = DocumentWindow.DynamicMode.HoveringDragBorders;
					originalCursor = Cursor.Current;
					dragCursor = System.Windows.Forms.Cursors.SizeAll;
					Cursor.Current = dragCursor;
					}
				else if (vertical)
					{
					dynamicMode = DocumentWindow.DynamicMode.HoveringDragBorders;
					originalCursor = Cursor.Current;
					dragCursor = System.Windows.Forms.Cursors.SizeWE;
					Cursor.Current = dragCursor;
					}
				else if (horizontal)
					{
					dynamicMode = DocumentWindow.DynamicMode.HoveringDragBorders;
					originalCursor = Cursor.Current;
					dragCursor = System.Windows.Forms.Cursors.SizeNS;
					Cursor.Current = dragCursor;
					}
				else
					{
					// Away from any border the hover state is dropped and the cursor saved on
					// entering the hover is restored.
					dynamicMode = DocumentWindow.DynamicMode.None;
					draggedViews.Clear();
					if (originalCursor != null)
						{
						Cursor.Current = originalCursor;
						}
					}
				}
			else if (dynamicMode == DocumentWindow.DynamicMode.DraggingBorders)
				{
				// During a drag the move is only recorded; the timer tick does the resize.
				mouseLocation = e.Location;
				draggingBordersTimer.Enabled = true;
				}
			}

		/// <summary>
		/// Finds every view with a border near the pointer, and sets vertical when a left or right
		/// border is hit and horizontal when a top or bottom one is. Borders lying on the window
		/// edge (extent 0.0 or 1.0) are skipped because they cannot move. A left or top border
		/// counts when the pointer is 1 to 4 px before it, a right or bottom one when the pointer
		/// is 0 to 3 px past it, which covers the gap between neighbouring views. Example:
		/// view.Left = 200 and X = 197 gives 3, inside (0, 4], so Left is recorded.
		/// </summary>
		private Dictionary<View, View.ViewBorder> GetDraggedViews(Point inLocation, out bool vertical, out bool horizontal)
			{
			Dictionary<View, View.ViewBorder> result = new Dictionary<View, View.ViewBorder>();
			vertical = false;
			horizontal = false;
			const int distance = 4;
			foreach (View view in Views)
				{
				if (view.LeftRelativeExtent != 0.0 && view.Left - inLocation.X > 0 && view.Left - inLocation.X <= distance)
					{
					vertical = true;
					View.ViewBorder currentBorder;
					// A view can match several borders at a crossing, so the new flag is ORed with
					// the one already stored before the entry is replaced.
					if (result.TryGetValue(view, out currentBorder))
						{
						result.Remove(view);
						result.Add(view, View.ViewBorder.Left | currentBorder);
						}
					else
						result.Add(view, View.ViewBorder.Left);
					}
				if (view.RightRelativeExtent != 1.0 && inLocation.X - view.Right >= 0 && inLocation.X - view.Right < distance)
					{
					vertical = true;
					View.ViewBorder currentBorder;
					if (result.TryGetValue(view, out currentBorder))
						{
						result.Remove(view);
						result.Add(view, View.ViewBorder.Right | currentBorder);
						}
					else
						result.Add(view, View.ViewBorder.Right);
					}
				if (view.TopRelativeExtent != 0.0 && view.Top - inLocation.Y > 0 && view.Top - inLocation.Y <= distance)
					{
					horizontal = true;
					View.ViewBorder currentBorder;
					if (result.TryGetValue(view, out currentBorder))
						{
						result.Remove(view);
						result.Add(view, View.ViewBorder.Top | currentBorder);
						}
					else
						result.Add(view, View.ViewBorder.Top);
					}
				if (view.BottomRelativeExtent != 1.0 && inLocation.Y - view.Bottom >= 0 && inLocation.Y - view.Bottom < distance)
					{
					horizontal = true;
					View.ViewBorder currentBorder;
					if (result.TryGetValue(view, out currentBorder))
						{
						result.Remove(view);
						result.Add(view, View.ViewBorder.Bottom | currentBorder);
						}
					else
						result.Add(view, View.ViewBorder.Bottom);
					}
				}
			return result;
			}

		private void draggingBordersTimer_Tick(object sender, EventArgs e)
			{
			// Layout is suspended so the dragged views' bounds change together and the window
			// relays out once.
			SuspendLayout();

			// Keep mouse within "this.ClientRectangle" if it is not allowed 
			// to remove one of its views 
			if (!CanRemoveView)
				{
				// Client rectangle shrunk by 20 px on each side: with a 400 px wide window, X is
				// kept between 20 and 380.
				Rectangle deflateClientRectangle = this.ClientRectangle;
				deflateClientRectangle.Inflate(-20, -20);
				if (mouseLocation.X < deflateClientRectangle.Left)
					mouseLocation.X = deflateClientRectangle.Left;
				if (mouseLocation.X > deflateClientRectangle.Right)
					mouseLocation.X = deflateClientRectangle.Right;
				if (mouseLocation.Y < deflateClientRectangle.Top)
					mouseLocation.Y = deflateClientRectangle.Top;
				if (mouseLocation.Y > deflateClientRectangle.Bottom)
					mouseLocation.Y = deflateClientRectangle.Bottom;
				}

			// Each moved border gets the pointer's fraction of the window: Y = 150 in a 600 px
			// high window gives a top or bottom extent of 0.25.
			foreach (View view in draggedViews.Keys)
				{
				View.ViewBorder border;
				if (draggedViews.TryGetValue(view, out border))
					{
					// Replace the border
					view.AutoUpdatesBoundsFromRelativeExtent = false;
					if ((border & View.ViewBorder.Top) != 0)
						view.SetRelativeExtent(view.LeftRelativeExtent, view.RightRelativeExtent,
							(double)mouseLocation.Y / this.Height, view.BottomRelativeExtent);
					if ((border & View.ViewBorder.Bottom) != 0)
						view.SetRelativeExtent(view.LeftRelativeExtent, view.RightRelativeExtent,
							view.TopRelativeExtent, (double)mouseLocation.Y / this.Height);
					if ((border & View.ViewBorder.Left) != 0)
						view.SetRelativeExtent((double)mouseLocation.X / this.Width, view.RightRelativeExtent,
							view.TopRelativeExtent, view.BottomRelativeExtent);
					if ((border & View.ViewBorder.Right) != 0)
						view.SetRelativeExtent(view.LeftRelativeExtent, (double)mouseLocation.X / this.Width,
							view.TopRelativeExtent, view.BottomRelativeExtent);

					view.AutoUpdatesBoundsFromRelativeExtent = true;
					view.UpdateBoundsFromRelativeExtent(this);
					}
				}

			ResumeLayout();
			Invalidate(false);
			// Disabling the timer here means nothing more is applied until OnMouseMove enables it
			// again.
			draggingBordersTimer.Enabled = false;
			}

		protected override void OnMouseLeave(EventArgs e)
			{
			base.OnMouseLeave(e);
			// Only a hover is cancelled when the pointer leaves; a drag in progress keeps going
			// until the button is released.
			if (dynamicMode == DocumentWindow.DynamicMode.HoveringDragBorders)
				{
				dynamicMode = DocumentWindow.DynamicMode.None;
				draggedViews.Clear();
				if (originalCursor != null)
					Cursor.Current = originalCursor;
				}
			}

		private enum DynamicMode : byte
			{
			None = 0,
			HoveringDragBorders = 1,
			DraggingBorders = 2
			}
		#endregion		
		/// <summary>
		/// Class constructor based on the DocumentUserInterface. This is create from the Create method.
		/// </summary>
		/// <param name="inDocumentUserInterface"></param>
		public DocumentWindow(
			DocumentUserInterface inDocumentUserInterface,
			DocumentWindowFactory inFactory)
			{
			// A DocumentUserInterface without a document is rejected before anything is registered
			// or subscribed.
			if (inDocumentUserInterface.Document == null)
				throw new ArgumentException("No document in document user interface.");

			factory = inFactory;
			documentUserInterface = inDocumentUserInterface;
			// Registers this window with its DocumentUserInterface; NotifyCloseRaw removes it
			// again.
			documentUserInterface.AddDocumentWindow(this);

			Icon = inFactory.DocumentFactory.GetIcon(ToolStrip.DefaultSmallImageSize);

			// This setting uses to color the main toolStrip
			BackColor = Colors.MiddleColor;

			// Create the default views
			views = new ViewList();
			// Subscribed before any view is added, so ViewInserted also fires for the default or
			// cloned views created below.
			views.Inserted += new ListWithEvents<View>.InsertedEventHandler(views_Inserted);

			// Set the ControlKeyForHelp which is the key use to retrieve the context help
			ControlKeyForHelp = Factory.GetType().FullName;

			// Document events are subscribed and the title and error computed before views exist;
			// AttachDocument relies on Document, which was checked above.
			AttachDocument();

			// Are the Loaded Views created ?
			ViewList loadedViews = inDocumentUserInterface.LoadedViews;
			// Saved views are cloned, not reused, so each window gets its own copies; without any,
			// the subclass builds its default layout.
			if (loadedViews == null || loadedViews.Count == 0)
				{
				// No loaded views, create the default ones
				CreateDefaultViews();
				}
			else
				{
				// Copy from the loaded views
				foreach (View loadedView in loadedViews)
					{
					View view;
					try
						{
						view = loadedView.Clone();
						}
					catch(NotImplementedException)
						{
						// A view type that does not implement Clone gets a clearer error naming
						// that type.
						throw new Exception("Clone method isn't properly implemented for " + loadedView.GetType().FullName);
						}

					// Clone must return exactly the loaded view's runtime type; a base-class copy
					// would lose the subclass's behaviour.
					if (view.GetType() != loadedView.GetType())
						throw new Exception("Clone method isn't properly implemented for " + loadedView.GetType().FullName);

					view.DocumentUserInterface = this.DocumentUserInterface;
					view.DocumentWindow = this;
					this.Views.Add(view);
					this.Controls.Add(view);
					}
				}

			// Activates the first view whose CanBeActive is true; if none is, ActiveView stays
			// null.
			foreach (View view in this.Views)
				{
				if (view.CanBeActive)
					{
					ActiveView = view;
					break;
					}
				}

			// Use statistics are keyed by the document type's $FriendlyClassName resource in the
			// invariant culture; types without it are not counted.
			ResourceManager resourceManager = new ResourceManager(inFactory.DocumentFactory.DocumentType);
			string value = resourceManager.GetString("$FriendlyClassName", CultureInfo.InvariantCulture);
			if (!string.IsNullOrEmpty(value))
				StatisticsManager.IncrementValueUseCount("General", "Documents Use", value);
			}

		internal virtual Rectangle WorkingAreaForDialogOnRight
			{
			get
				{
				// By default the whole client area is available for a dialog shown on the right.
				return ClientRectangle;
				}
			}

		public DocumentUserInterface DocumentUserInterface
			{
			get
				{
				return documentUserInterface;
				}
			set
				{
				// While a PDM sequence runs, the change is recorded as an undo action whose
				// delegate writes the previous value back, so undoing the sequence restores the
				// old interface.
				IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
				if (pdmClient != null && pdmClient.IsPdmSequenceRunning)
					pdmClient.UndoManager.AddAction(
						new SetFieldAction<DocumentUserInterface>(documentUserInterface, value,
							delegate(DocumentUserInterface val) { documentUserInterface = val; }));

				documentUserInterface = value;
				}
			}

		public IDocument Document
			{
			get
				{
				return documentUserInterface.Document;
				}
			set
				{
				documentUserInterface.Document = value;
				}
			}

		public ViewList Views
			{
			get
				{
				return views;
				}
			}

		public View ActiveView
			{
			get
				{
				return activeView;
				}
			set
				{
				// Setting the same view again raises no change events.
				if (activeView == value)
					return;

				if (!Views.Contains(value))
					throw new Exception("Cannot activate a view not in this DocumentWindow");

				// The previous view is notified before the new one, so code reacting to activation
				// sees the old view deactivated first.
				View previousActiveView = activeView;

				activeView = value;

				// Raise the active view changed
				if (previousActiveView != null)
					previousActiveView.OnIsActiveChanged(EventArgs.Empty);
				if (activeView != null)
					activeView.OnIsActiveChanged(EventArgs.Empty);
				}
			}

		/// <summary>
		/// Get the document window factory.
		/// </summary>
		public DocumentWindowFactory Factory
			{
			get
				{
				return factory;
				}
			}

		internal DialogPaneContainer DialogPaneContainer
			{
			get
				{
				// Created lazily and hidden, at (2, 2) inside this window; NotifyCloseRaw removes
				// and disposes it.
				if (dialogPaneContainer == null)
					{
					dialogPaneContainer = new DialogPaneContainer(true);
					dialogPaneContainer.Location = new Point(2, 2);
					dialogPaneContainer.Parent = this;
					dialogPaneContainer.Hide();
					}

				return dialogPaneContainer;
				}
			}

		public override string TitleToolTipText
			{
			get
				{
				// Builds the tab tooltip as the title, followed by " - " and the current error
				// when CanAccept reports one; without a document there is no tooltip.
				StringBuilder sb = new StringBuilder();
				IDocument document = Document;
				if (document == null)
					return null;

				sb.Append(Title);

				string currentError;
				this.CanAccept(out currentError);
				if (!string.IsNullOrEmpty(currentError))
					sb.Append(" - " + currentError);

				return sb.ToString();
				}
			// The tooltip is always computed from the title and error, so assigned values are
			// ignored.
			set
				{
				}
			}

		public virtual bool SupportsDialogPaneOnDocument
			{
			get
				{
				return false;
				}
			}

		/// <summary>
		/// Indicates if printing will be allowed in the inherited documents.
		/// </summary>
		public virtual bool SupportsPrinting
			{
			get
				{
				return false;
				}
			}

		/// <summary>
		/// Indicates if the document shows layers.
		/// </summary>
		public virtual bool ShowsLayers
			{
			get
				{
				return false;
				}
			}

		/// <summary>
		/// Indicates if the document shows the cursor position.
		/// </summary>
		public virtual bool ShowsCursorPosition
			{
			get
				{
				return true;
				}
			}

		/// <summary>
		/// Indicates if the document shows the cursor position.
		/// </summary>
		public virtual bool ShowsCursorPositionFromFrame
			{
			get
				{
				return true;
				}
			}

		public override bool ManagesCurrentErrorControls
			{
			get
				{
				return true;
				}
			}

		internal override bool UpdatesCurrentErrorOnParentChanged
			{
			get
				{
				// current error are updated when the document changed
				return false;
				}
			}

		internal override bool IsDisposedOnClosure
			{
			get
				{
				// DocumentWindow are disposed on closing
				return true;
				}
			}

		/// <summary>
		/// Indicates whether we allow "New Window" command for this DocumentWindow
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool AllowsNewDocumentWindow
			{
			get
				{
				return true;
				}
			}

		/// <summary>
		/// Returns the name of the file associated to this document, for debugging purposes
		/// </summary>
		internal virtual string NameForTrace
			{
			get
				{
				// Builds a one-line description for trace output: name (or "No Name"), file
				// extension or the document's type name, the read-only flag, then the data
				// TraceDocument reports for the document.
				if (Document == null)
					return "No document";
				StringBuilder documents = new StringBuilder();
				LocalizableString documentNameOnDisk = Document.Name;
				if (documentNameOnDisk == null ||
					string.IsNullOrEmpty(documentNameOnDisk.ToString()))
					documents.Append("No Name");
				else
					documents.Append(documentNameOnDisk.ToString());
				if (Document.DocumentFactory != null)
					{
					documents.Append(Document.DocumentFactory.FileExtension);
					}
				else
					{
					documents.Append(" No Extension - ");
					documents.Append(Document.GetType().FullName);
					}
				documents.Append(string.Format(" (Read-Only = {0})", Document.IsReadOnly.ToString()));
				documents.Append(" - ");
				documents.Append(TraceDocument.GetDocumentData(Document));
				return documents.ToString();
				}
			}

		/// <summary>
		/// Indicates if this document should show a read-only message in title, when required.
		/// </summary>
		protected virtual bool ShowsReadOnlyInTitle
			{
			get
				{
				// Default is true.
				return true;
				}
			}

		[Browsable(false)]
		protected internal virtual bool RaisesKeyDown
			{
			get
				{
				return true;
				}
			}

		protected internal void AddView(View inView)
			{
			// This overload is only for the first view, which fills the whole window; further
			// views go through the docking overloads.
			if (this.Views.Count != 0)
				throw new Exception("DocumentWindow must be empty.");

			// Extent 0..1 in both directions covers the window, and bounds are computed at once
			// since AddViewRaw does not do it.
			inView.SetRelativeExtent(0, 1, 0, 1);
			inView.UpdateBoundsFromRelativeExtent(this);

			AddViewRaw(inView);
			}

		/// <summary>
		/// Adds a view whose extent and bounds the caller has already set.
		/// </summary>
		internal void AddViewRaw(View inView)
			{
			SuspendLayout();

			// Docking and anchoring are cleared because position and size come only from the
			// relative extents.
			inView.Dock = DockStyle.None;
			inView.Anchor = AnchorStyles.None;

			Views.Add(inView);
			Controls.Add(inView);

			ResumeLayout(false);
			Invalidate();
			}

		/// <summary>
		/// Docks a new view along one window edge, taking inFraction of the window, and squeezes
		/// every existing view into the remaining 1 - inFraction. Example, Top with 0.3: an old
		/// view from 0 to 1 moves to 0.3 to 1.0, and one from 0.5 to 1 moves to 0.65 to 1.0, while
		/// the new view gets 0 to 0.3. Bottom and Right scale extents toward 0 without an offset.
		/// </summary>
		protected internal void AddView(View inView, DockStyle inDockStyle, double inFraction)
			{
			if (this.Views.Contains(inView))
				throw new Exception("View already exists in DocumentWindow.");

			SuspendLayout();

			inView.Dock = DockStyle.None;
			inView.Anchor = AnchorStyles.None;

			foreach (View oldView in Views)
				{
				switch (inDockStyle)
					{
					case DockStyle.Top:
						oldView.SetRelativeExtent(oldView.LeftRelativeExtent, oldView.RightRelativeExtent,
							inFraction + oldView.TopRelativeExtent * (1.0 - inFraction),
							inFraction + oldView.BottomRelativeExtent * (1.0 - inFraction));
						break;

					case DockStyle.Bottom:
						oldView.SetRelativeExtent(oldView.LeftRelativeExtent, oldView.RightRelativeExtent,
							oldView.TopRelativeExtent * (1.0 - inFraction),
							oldView.BottomRelativeExtent * (1.0 - inFraction));
						break;

					case DockStyle.Left:
						oldView.SetRelativeExtent(inFraction + oldView.LeftRelativeExtent * (1.0 - inFraction),
							inFraction + oldView.RightRelativeExtent * (1.0 - inFraction),
							oldView.TopRelativeExtent, oldView.BottomRelativeExtent);
						break;

					case DockStyle.Right:
						oldView.SetRelativeExtent(oldView.LeftRelativeExtent * (1.0 - inFraction),
							oldView.RightRelativeExtent * (1.0 - inFraction),
							oldView.TopRelativeExtent, oldView.BottomRelativeExtent);
						break;

					// Only the four edges make sense for docking; None or Fill throws here for
					// every existing view.
					case DockStyle.None:
					case DockStyle.Fill:
					default:
						throw new Exception("Docking state cannot be none or fill.");
					}
				}

			Views.Add(inView);
			Controls.Add(inView);

			switch (inDockStyle)
				{
				case DockStyle.Top:
					inView.SetRelativeExtent(0, 1, 0, inFraction);
					break;
				case DockStyle.Bottom:
					inView.SetRelativeExtent(0, 1, 1.0 - inFraction, 1.0);
					break;
				case DockStyle.Left:
					inView.SetRelativeExtent(0, inFraction, 0, 1.0);
					break;
				case DockStyle.Right:
					inView.SetRelativeExtent(1.0 - inFraction, 1.0, 0, 1);
					break;

				case DockStyle.None:
				case DockStyle.Fill:
				default:
					throw new Exception("Docking state cannot be none or fill.");
				}

			ResumeLayout(false);
			Invalidate();
			}

		/// <summary>
		/// Splits inSplitView in two: the new view takes inFraction of it on the chosen side and
		/// inSplitView keeps the rest. Example, Left with 0.25 on a view spanning 0.5 to 1.0: the
		/// new view gets 0.5 to 0.625 and the split view keeps 0.625 to 1.0. Right with 0.25 gives
		/// the new view 0.875 to 1.0 and leaves 0.5 to 0.875.
		/// </summary>
		protected internal void AddView(View inView, View inSplitView, DockStyle inDockStyle, double inFraction)
			{
			if (this.Views.Contains(inView))
				throw new Exception("View already exists in DocumentWindow.");
			if (!Views.Contains(inSplitView))
				throw new Exception("View to split doesn't exist in DocumentWindow.");
			SuspendLayout();

			inView.Dock = DockStyle.None;
			inView.Anchor = AnchorStyles.None;
			Views.Add(inView);
			Controls.Add(inView);

			switch (inDockStyle)
				{
				case DockStyle.Top:
					inView.SetRelativeExtent(inSplitView.LeftRelativeExtent, inSplitView.RightRelativeExtent,
						inSplitView.TopRelativeExtent, inSplitView.TopRelativeExtent
						+ inFraction * (inSplitView.BottomRelativeExtent - inSplitView.TopRelativeExtent));
					// Uses the new view's already set edge so both views share the same boundary
					// value.
					inSplitView.SetRelativeExtent(inSplitView.LeftRelativeExtent, inSplitView.RightRelativeExtent,
						inView.BottomRelativeExtent, inSplitView.BottomRelativeExtent);
					break;
				case DockStyle.Bottom:
					inView.SetRelativeExtent(inSplitView.LeftRelativeExtent, inSplitView.RightRelativeExtent,
						inSplitView.TopRelativeExtent + (1.0 - inFraction) * (inSplitView.BottomRelativeExtent
						- inSplitView.TopRelativeExtent), inSplitView.BottomRelativeExtent);
					inSplitView.SetRelativeExtent(inSplitView.LeftRelativeExtent, inSplitView.RightRelativeExtent,
						inSplitView.TopRelativeExtent, inView.TopRelativeExtent);
					break;
				case DockStyle.Left:
					inView.SetRelativeExtent(inSplitView.LeftRelativeExtent,
						inSplitView.LeftRelativeExtent + inFraction * (inSplitView.RightRelativeExtent
						- inSplitView.LeftRelativeExtent), inSplitView.TopRelativeExtent, inSplitView.BottomRelativeExtent);
					inSplitView.SetRelativeExtent(inView.RightRelativeExtent, inSplitView.RightRelativeExtent,
						inSplitView.TopRelativeExtent, inSplitView.BottomRelativeExtent);
					break;
				case DockStyle.Right:
					inView.SetRelativeExtent(inSplitView.LeftRelativeExtent
						+ (1.0 - inFraction) * (inSplitView.RightRelativeExtent - inSplitView.LeftRelativeExtent),
						inSplitView.RightRelativeExtent, inSplitView.TopRelativeExtent, inSplitView.BottomRelativeExtent);
					inSplitView.SetRelativeExtent(inSplitView.LeftRelativeExtent, inView.LeftRelativeExtent
						, inSplitView.TopRelativeExtent, inSplitView.BottomRelativeExtent);
					break;

				case DockStyle.None:
				case DockStyle.Fill:
				default:
					throw new Exception("Docking state cannot be none or fill.");
				}

			ResumeLayout(false);
			Invalidate();
			}

		/// <summary>
		/// The ViewList gives the removed view's area to the views kept; the control is then
		/// removed and the layout redone before the view is closed.
		/// </summary>
		internal void MergeViews(IList<View> inViewsToKeep, View inViewToRemove)
			{
			Views.MergeViews(inViewsToKeep, inViewToRemove);
			Controls.Remove(inViewToRemove);
			PerformLayout();

			inViewToRemove.NotifyClose();
			// If the removed view was active, activity moves to the first kept view, so the list
			// must not be empty in that case.
			if (inViewToRemove.IsActive)
				inViewsToKeep[0].IsActive = true;

			Invalidate(false);
			}

		/// <summary>
		/// The new view takes the old one's extent and active state; inClose chooses whether the
		/// old view is closed or left open for the caller to reuse. Unknown old views are ignored.
		/// </summary>
		public void ReplaceView(View inOldView, View inNewView, bool inClose)
			{
			if (!Views.Contains(inOldView))
				return;

			SuspendLayout();
			bool isActive = inOldView.IsActive;
			Views.Remove(inOldView);
			Controls.Remove(inOldView);

			if (inClose)
				inOldView.NotifyClose();

			inNewView.SetRelativeExtent(inOldView.LeftRelativeExtent, inOldView.RightRelativeExtent,
				inOldView.TopRelativeExtent, inOldView.BottomRelativeExtent);
			inNewView.UpdateBoundsFromRelativeExtent(this);

			AddViewRaw(inNewView);
			inNewView.IsActive = isActive;

			ResumeLayout(false);
			UpdateAll();
			Invalidate(false);
			}

		internal void UpdateTitle()
			{
			Title = MakeDocumentTitle();
			}

		/// <summary>
		/// This method creates the title for the associated document.
		/// </summary>
		public virtual string MakeApplicationTitle()
			{
			IDocument document = Document;
			if (document == null)
				return string.Empty;

			// Dirty documents get "*", or "?" when they are only analyzed; a read-only or
			// analysis-only label follows when ShowsReadOnlyInTitle allows it.
			string title = document.GetFullLocalizedName(document.IsReadOnly, document.IsReadOnly, false);

			if (document.IsDirty)
				if (document.IsAnalyzedOnly)
					title += "?";
				else
					title += "*";

			if (ShowsReadOnlyInTitle)
				{
				if (document.IsReadOnly)
					title = title + " [" + Resources.Manager.GetString("Read-only") + "]";
				else if (document.IsAnalyzedOnly)
					title = title + " [" + Resources.Manager.GetString("Analysis-Only") + "]";
				}

			return title;
			}

		/// <summary>
		/// This method creates the title for the associated document.
		/// </summary>
		protected virtual string MakeDocumentTitle()
			{
			IDocument document = Document;
			if (document == null)
				return string.Empty;

			string title;
			// Naming can fail while the document is invalid; the title is then empty.
			try
				{
				title = document.GetFullLocalizedName(document.IsReadOnly, document.IsReadOnly, false);
				}
			catch
				{
				// needed because the document can be invalid
				return string.Empty;
				}

			if (document.IsDirty)
				if (document.IsAnalyzedOnly)
					title += "?";
				else
					title += "*";

			// When several windows show the same document, ":n" gives this window's place among
			// them in Application.DocumentWindows order. Example: three windows on one dirty
			// document, this the second, gives "Name*:2".
			int total = 0;
			int position = 0;
			foreach (DocumentWindow window in Application.DocumentWindows)
				{
				if (window.Document == Document)
					{
					total++;
					if (window == this)
						position = total;
					}
				}

			if (total > 1)
				title = title + ":" + position.ToString();

			return title;
			}

		private void Document_Undone(object sender, EventArgs e)
			{
			UpdateCurrentError(); // To revalidate the parameters against the undone data
			UpdateTitle();
			}

		private void Document_Redone(object sender, EventArgs e)
			{
			UpdateCurrentError(); // To revalidate the parameters against the redone data
			}

		protected override void OnPaintBackground(PaintEventArgs e)
			{
			base.OnPaintBackground(e);
			DrawViewBorders(e.Graphics);
			}

		protected internal void DrawViewBorders(Graphics inGraphics)
			{
    		// Below 3 px in either direction there is no room to draw borders.
    		if ((this.Width < 3) || (this.Height < 3))
				return;

			// DrawRectangle draws width + 1 pixels, so starting at Left - 1 with Width + 1 puts
			// the outline on the pixels just outside the view, in the gap between views.
			foreach (View view in Views)
				inGraphics.DrawRectangle(Renderer.ViewBorderPen, view.Left - 1, view.Top - 1,
					view.Width + 1, view.Height + 1);
			}

		internal void Save()
			{
			SaveCommand saveCommand = new SaveCommand(Document);
			saveCommand.DoInvoke();
			}

		protected internal virtual bool DoPrintPageLandscape(float inWidth, float inHeight, int inPageNumber, PrintingOptions inOptions)
			{
			return false;
			}

		protected internal virtual bool Print(Graphics inGraphics, Rectangle inPrintArea,
			int inPageNumber, PrintingOptions inOptions)
			{
			// Infrastructure method, but Print doesn't do anything.
			return false;
			}

		/// <summary>
		/// This method returns the error in the object, normally called from CurrentIndexManager.
		/// </summary>
		/// <param name="outError">Error which will be returned.</param>
		/// <returns>True if there is an error, false otherwise.</returns>
		protected override bool UpdateCurrentError(out string outError)
			{
			// An error from the base class takes precedence; the document's validity is only
			// checked when there is none.
			bool ret = base.UpdateCurrentError(out outError);
			if (outError != null)
				return ret;

			if (documentUserInterface == null)
				return ret;

			IDocument document = documentUserInterface.Document;
			if ((document != null) && (document.IsInvalid))
				{
				outError = ResourceDictionary.GetString(typeof(Resources), "Invalid");
				// On Aero with taskbar support, an invalid document shows the error icon as the
				// taskbar overlay; otherwise the overlay is cleared.
				if (Environment.OSVersion.IsAeroActivated &&
					TaskbarManager.IsPlatformSupported &&
					Application.Window != null)
					TaskbarManager.Instance.SetOverlayIcon(Application.Window.Handle,
						CurrentErrorControlManager.GetErrorProviderIcon(new Size(16, 16)), outError);
				}
			else if (Environment.OSVersion.IsAeroActivated &&
				TaskbarManager.IsPlatformSupported &&
				Application.Window != null)
				TaskbarManager.Instance.SetOverlayIcon(Application.Window.Handle, null, "");

			return false;
			}

		protected override void OnCurrentErrorChanged(EventArgs e)
			{
			base.OnCurrentErrorChanged(e);

			string currentError;
			// The tooltip is shown only when CanAccept returns true along with a non-empty
			// message.
			if (CanAccept(out currentError) && !string.IsNullOrEmpty(currentError))
				{
				const string catErrorToolTipCount = "ErrorToolTipCount";
				// The counter is kept in Config; it is shown while the count is 0 to 5, so at most
				// six times in all, then never again.
				int count = Config.GetIntValue(typeof(DocumentWindow), catErrorToolTipCount, 0);

				if (count > 5)
					return;
				Config.SetIntValue(typeof(DocumentWindow), catErrorToolTipCount, count + 1);

				// Show a tooltip near the tab icon to explain the error
				if (toolTip != null)
					toolTip.RemoveAll();
				else
					toolTip = new ToolTip();

				// Sizes are recomputed before asking for the tab's error icon rectangle, which is
				// then converted from tab control coordinates to screen and then to main window
				// client coordinates.
				TabControl.Recalculate();
				Rectangle iconRectangle = TabControl.GetTabErrorIconRect(TabControl.TabPages.IndexOf(this));
				iconRectangle = TabControl.RectangleToScreen(iconRectangle);
				iconRectangle = Application.Window.RectangleToClient(iconRectangle);

				// Show the ToopTip after the icon
				toolTip.Show(currentError, Application.Window, new Point(iconRectangle.Left, iconRectangle.Bottom), 3000);
				}
			}

		protected override void OnCreateControl()
			{
			// The title is set before base creation so the tab shows it right away; the error
			// check is skipped in the designer.
			UpdateTitle();
			base.OnCreateControl();

			if (!IsDesigned)
				UpdateCurrentError();
			}

		internal override void OnActivating(CancelEventArgs e)
			{
			base.OnActivating(e);

			// For PDM-managed documents the PDM client may veto activation by returning false.
			if (Document.IsManagedByPdm)
				e.Cancel = !PdmClientStore.CurrentPdmClient.OnDocumentWindowActivating(Document);
			}

		protected override void OnActivated(EventArgs e)
			{
			// The application's current document is only switched when this window sits in the
			// active document form; an UndoableException there is rethrown as a
			// TerminateException.
			if (this.FindForm() == Application.ActiveDocumentForm)
				{
				try
					{
					Application.CurrentDocument = Document;
					}
				catch (UndoableException ex)
					{
					throw new TerminateException(ex.Message);
					}
				}

			base.OnActivated(e);

			if (Document.IsManagedByPdm)
				{
				PdmClientStore.CurrentPdmClient.OnDocumentWindowActivated(Document);
				StartTabPage.NotifyDocumentWindowActivated(Document);
				}
			DocumentUserInterface.ShowExternalViews();
			if (Environment.OSVersion.IsAeroActivated &&
				TaskbarManager.IsPlatformSupported &&
				Document.IsInvalid)
				{
				string overlayText = ResourceDictionary.GetString(typeof(Resources), "Invalid");
				TaskbarManager.Instance.SetOverlayIcon(Application.Window.Handle,
					CurrentErrorControlManager.GetErrorProviderIcon(new Size(16, 16)), overlayText);
				}

			Trace.WriteLine();
			Trace.WriteTimeAndLine("DOCUMENT ACTIVATED: " + NameForTrace);
			}

		protected override void OnEnter(EventArgs e)
			{
			base.OnEnter(e);

			Application.FocusedDocumentWindow = this;
			}

		protected override void OnLeave(EventArgs e)
			{
			base.OnLeave(e);

			Application.FocusedDocumentWindow = null;
			}

		internal override void ActivateMenu()
			{
			// Activate the menu for this DocumentWindow.
			Menu menu = Factory.Menu;
			ContextGroupsMenuItem groupsMenuItem = menu.ContextGroupsMenuItem;
			ContextGroup inContextGroup = ContextGroup.None;

			// Restores the context group saved at deactivation, or the menu's original group if
			// none was saved; the index is -1 before the first deactivation.
			if (groupsMenuItem != null)
				{
				if (activeContextGroup != ContextGroup.None)
					inContextGroup = activeContextGroup;
				else
					inContextGroup = groupsMenuItem.OriginalActiveContextGroup;
				}
			int selectedContext = activeContextIdx;

			// Activates the menu with the previous selected context
			Application.Window.ActivateMenu(Factory.Menu, inContextGroup, selectedContext);

			if (activeSubContextKey != null)
				Application.Window.ActiveMenuSubContextKey = activeSubContextKey;
			}

		protected override void OnDeactivating(EventArgs e)
			{
			// Pending edits are committed only when this window's document is the current one.
			if (Application.CurrentDocument == Document)
				EndEditings();

			Menu menu = Factory.Menu;

			// Store the menu states
			activeContextGroup = Application.ActiveMenuContextGroup;
			activeContextIdx = menu.ActiveContextIndex;
			activeSubContextKey = Application.Window.ActiveMenuSubContextKey;

			DocumentUserInterface.HideExternalViews();
			base.OnDeactivating(e);
			CancelDocumentDialogs();

			// The command stack start must be 0 when the window is deactivated; otherwise
			// deactivation throws.
			if (Command.CommandStackStart != 0)
				throw new Exception("Command stack cannot remain hidden when document is about to be deactivated, SketchStackManager.ReshowCommandStack should be called before leaving.");

			if (Environment.OSVersion.IsAeroActivated &&
				TaskbarManager.IsPlatformSupported)
				TaskbarManager.Instance.SetOverlayIcon(Application.Window.Handle, null, string.Empty);
			}

		protected override void OnDeactivated(EventArgs e)
			{
			base.OnDeactivated(e);
			Trace.WriteTimeAndLine("Document Deactivated: " + NameForTrace);
			}

		protected internal override void OnClosing(CancelEventArgs e)
			{
			CancelDocumentDialogs();
			base.OnClosing(e);
			}

		protected override void OnClosed(EventArgs e)
			{
			base.OnClosed(e);
			Trace.WriteTimeAndLine("Document Closed: " + NameForTrace);
			}

		protected override void OnSizeChanged(EventArgs e)
			{
			base.OnSizeChanged(e);

			// Views are placed only from relative extents, so each resize recomputes their bounds
			// from the new size.
			foreach (View view in Views)
				view.UpdateBoundsFromRelativeExtent(this);

			using (Graphics g = this.CreateGraphics())
				{
				DrawViewBorders(g);
				}

			// Reading DialogPaneContainer creates the container if it does not exist yet.
			if (DialogPaneContainer != null)
				{
				DialogPaneContainer.UpdateScrollBar();
				DialogPaneContainer.UpdateRegion();
				}
			}

		internal void NotifyRemove()
			{
			// Calls the base close directly, bypassing the Application.CloseDocumentWindow path
			// that NotifyClose takes.
			base.NotifyClose();
			}

		/// <summary>
		/// Call to close a document window, which needs it document window
		/// to disconnect first.
		/// </summary>
		public override bool NotifyClose()
			{
			// Closing goes through the application so it can handle the window's removal; the
			// result reports whether the window was closed.
			return Application.CloseDocumentWindow(this);
			}

		/// <summary>
		/// This method closes all dialogs associated with the document, called when the document
		/// is closing or deactivating.
		/// </summary>
		public void CancelDocumentDialogs()
			{
			// Cancels the active document dialog again and again while it belongs to this
			// document; if a dialog stays open after being cancelled, the loop stops instead of
			// cancelling the same dialog forever.
			for (
				Dialog dialog = Application.ActiveDocumentDialog;
				(
					dialog != null &&
					dialog.Document != null &&
					dialog.Document == Document
				);
				dialog = Application.ActiveDocumentDialog)
				{
				dialog.NotifyCancel();
				if (!dialog.IsClosed)
					break;
				}
			}

		/// <summary>
		/// Overrides of IDisposeable
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
			{
			if (disposing)
				{
				// The icon was built from the factory in the constructor and is released here
				// along with the timer and tooltip.
				if (Icon != null)
					{
					Icon.Dispose();
					Icon = null;
					}

				if (draggingBordersTimer != null)
					{
					draggingBordersTimer.Tick -= draggingBordersTimer_Tick;
					draggingBordersTimer.Dispose();
					draggingBordersTimer = null;
					}

				if (toolTip != null)
					{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
					}
				}

			base.Dispose(disposing);
			}

		/// <summary>
		/// This call saves the document mean the editings
		/// </summary>
		public void EndEditings()
			{
			// A call made while a previous one is running returns at once; the flag is reset in
			// finally so an exception does not block later calls.
			if (endingEditings)
				return;

			endingEditings = true;
			try
				{
				Trace.WriteTimeAndLine("DocumentWindow.EndEditings");
				EndEditingRaw();
				}
			finally
				{
				endingEditings = false;
				}
			}

		#region Virtual Methods
		/// <summary>
		/// Hook for subclasses to commit pending edits; only called through EndEditings.
		/// </summary>
		internal virtual void EndEditingRaw()
			{
			// Do nothing
			}

		internal override void NotifyCloseRaw()
			{
			// Undoes the constructor in reverse: document events, registration with the user
			// interface, then views and the dialog container.
			DetachDocument();

			DocumentUserInterface.RemoveDocumentWindow(this);
			foreach (View view in Views)
				{
				this.Controls.Remove(view);
				view.NotifyClose();
				}

			if (dialogPaneContainer != null)
				{
				this.Controls.Remove(dialogPaneContainer);
				dialogPaneContainer.Dispose();
				dialogPaneContainer = null;
				}

			base.NotifyCloseRaw();
			}

		protected internal virtual void AttachDocument()
			{
			// Every handler added here is removed in DetachDocument; overrides should keep both
			// lists in step.
			Document.Saved += Document_Saved;
			Document.IsInvalidChanged += Document_IsInvalidChanged;
			Document.NameChanged += Document_NameChanged;
			Document.PropertyChanged += Document_PropertyChanged;

			if (Document.UndoManager != null)
				{
				Document.UndoManager.Undone += Document_Undone;
				Document.UndoManager.Redone += Document_Redone;
				}

			UpdateTitle();
			UpdateCurrentError();
			}

		protected internal virtual void DetachDocument()
			{
			Document.Saved -= Document_Saved;
			Document.IsInvalidChanged -= Document_IsInvalidChanged;
			Document.NameChanged -= Document_NameChanged;
			Document.PropertyChanged -= Document_PropertyChanged;

			if (Document.UndoManager != null)
				{
				Document.UndoManager.Undone -= Document_Undone;
				Document.UndoManager.Redone -= Document_Redone;
				}
			}

		#endregion

		private void Document_Saved(object sender, EventArgs e)
			{
			UpdateTitle();

			// Save the default presets on the modified views
			foreach (View view in Views)
				{
				// Only views that keep preset control values save them when the document is saved.
				if (view.PresetsControlValues)
					view.SavePresetValues();
				}
			}

		private void Document_IsInvalidChanged(object sender, EventArgs e)
			{
			UpdateTitle();

			UpdateCurrentError();
			}

		private void Document_NameChanged(object sender, EventArgs e)
			{
			UpdateTitle();
			}

		private void Document_PropertyChanged(object inSender, DocumentPropertyChangedEventArgs inEventArgs)
			{
			UpdateTitle();
			}

		#region Menu Handling
		protected internal override void FillContextMenuStrip(ContextMenuStrip inContextMenuStrip)
			{
			inContextMenuStrip.Items.Clear();
			try {
				// SelectedIndex of -1 means no tab is selected, so the close commands are left
				// out.
				bool isDocumentWindowActive = TabControl.SelectedIndex != -1;

				System.Collections.Generic.List<ToolStripItem> menus = new System.Collections.Generic.List<ToolStripItem>();

				IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
				// File and PDM commands are offered only with a real PDM client; the dummy client
				// gets just the window commands.
				if (currentPdmClient != null && !(currentPdmClient is PdmDummyClient))
					{
					SaveCommand saveCommand = new SaveCommand(Document);
					if (saveCommand.IsEnabled)
						menus.Add(new ToolStripMenuItem(saveCommand));
					SaveAllCommand saveAllCommand = new SaveAllCommand();
					if (saveAllCommand.IsEnabled)
						menus.Add(new ToolStripMenuItem(new SaveAllCommand()));
					SaveAsCommand saveAsCommand = new SaveAsCommand(Document);
					if (saveAsCommand.IsEnabled)
						menus.Add(new ToolStripMenuItem(saveAsCommand));
					if (currentPdmClient.IsStarted)
						{
						IDocumentMajorRevision documentMajorRevision = currentPdmClient.SearchDocumentMajorRevision(Document);
						if (documentMajorRevision != null)
							{
							ZalsaNia.Kernel.SX.Collections.Generic.List<PdmDocumentCommand> pdmDocumentCommands = PdmDocumentCommandStore.
								GetInvokableCommands(documentMajorRevision);
							// A separator goes before the PDM document commands only when there is
							// at least one; each entry gets a cloned command.
							if (pdmDocumentCommands.Count != 0)
								menus.Add(new ToolStripSeparator());
							foreach (PdmDocumentCommand command in pdmDocumentCommands)
								{
								menus.Add(new ToolStripMenuItem(command.Clone() as PdmDocumentCommand));
								}
							}
						if (menus.Count > 0)
							menus.Add(new ToolStripSeparator());

						menus.Add(new ToolStripMenuItem(new ShowInProjectTreeCommand(Document)));
						PropertiesCurrentDocumentCommand propertiesDocumentCommand =
							new PropertiesCurrentDocumentCommand(Document);
						if (propertiesDocumentCommand.IsEnabled && propertiesDocumentCommand.IsShown)
							menus.Add(new ToolStripMenuItem(propertiesDocumentCommand));

						CheckInCurrentDocumentCommand checkInDocumentCommand = new CheckInCurrentDocumentCommand(Document);
						if (checkInDocumentCommand.IsEnabled && checkInDocumentCommand.IsShown)
							menus.Add(new ToolStripMenuItem(checkInDocumentCommand));
						}
					}

				if (isDocumentWindowActive && TabControl.ShowsCloseButton)
					{
					if (menus.Count > 0)
						menus.Add(new ToolStripSeparator());

					menus.Add(new ToolStripMenuItem(new CloseDocumentCommand(this)));
					// Counting stops at the second window: close all and close all but active
					// appear only when more than one document window exists.
					int windowCount = 0;
					foreach (DocumentWindow documentWindow in Application.DocumentWindows)
						{
						++windowCount;
						if (windowCount > 1)
							{
							menus.Add(new ToolStripMenuItem(new CloseAllDocumentWindowsCommand()));
							menus.Add(new ToolStripMenuItem(new CloseAllButActiveDocumentWindowsCommand(this)));
							break;
							}
						}
					if (AllowsNewDocumentWindow)
						menus.Add(new ToolStripMenuItem(new NewDocumentWindowCommand()));
					}

				// Items are inserted in list order from index 0, ahead of anything the strip gets
				// later.
				int itemIdx = 0;
				foreach (ToolStripItem menu in menus)
					inContextMenuStrip.Items.Insert(itemIdx++, menu);
				}
			catch(UndoableException ex)
				{
				// An UndoableException while building the menu is reported, and the strip keeps
				// the items inserted so far.
				Reporting.ReportError(ex.Message);
				}
			}
		#endregion

		private void views_Inserted(object inSender, ListWithEvents<View>.InsertedEventArgs inEventArgs)
			{
			// Forwards insertions into Views, with their index, as this window's ViewInserted
			// event.
			OnViewInserted(new IndexEventArgs(inEventArgs.Index));
			}

		protected virtual void OnViewInserted(IndexEventArgs e)
			{
			if (ViewInserted != null)
				ViewInserted(this, e);
			}
		}
}
