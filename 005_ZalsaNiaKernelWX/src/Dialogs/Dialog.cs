/*
 * Runs a command's dialog through its lifecycle: accept, cancel, reload, close, and wizard
 * navigation to the first, last, previous or next dialog. Every public Notify* entry point first
 * passes through EnsureCanNotify. That method cancels competing commands and dialogs, rejects
 * re-entrant notifications and records the notification kind in _notifying, which each caller
 * resets to None when it finishes. When the command supports undo and a first sequence name is
 * given, a private UndoManager keeps each edit sequence as a group that starts with a
 * SequenceStartAction marker. Pin and preview button states are read from Config when the control
 * is created and written back when the dialog closes, keyed by the dialog's runtime type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;

using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.ToolStrips;

using MenuStrip = ZalsaNia.Kernel.WX.ToolStrips.MenuStrip;
using Environment = System.Environment;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	/// Represents a dialog.
	/// </summary>
	[ToolboxItem(false)]
	public class Dialog : EnhancedContainer, IUndoManagerOwner, IPropertyProviderDialog
	{
		/// <summary>
		/// Holds the document only weakly, so the dialog does not keep it alive; Document returns
		/// null once it has been collected or when null was passed in.
		/// </summary>
		private WeakReference<IDocument> documentRef = new WeakReference<IDocument>(null);

		/// <summary>
		/// Created only by the command constructor, and only when ManagesUndo is true; every
		/// sequence method below dereferences it without a null check, so those methods need an
		/// undo-managing dialog.
		/// </summary>
		private UndoManager _undoHost = null;
		private string _firstSequenceName = null;
		/// <summary>
		/// Static, so one value is shared by every Dialog instance; SetPreviousDialog fills it only
		/// while it is still null.
		/// </summary>
		private static Dialog _firstDialog = null;

		private DialogPreviousButtonVisibility _isPreviousButtonVisible = DialogPreviousButtonVisibility.IfRequired;
		private bool _isAcceptButtonVisible = true;
		private DialogAcceptButtonState _acceptButtonState = DialogAcceptButtonState.OK;
		private bool _isCancelButtonVisible = true;
		private bool _isHelpButtonVisible = true;

		private Command _command = null;

		/// <summary>
		/// Starts as Cancel and becomes OK only when NotifyClose is called with the Accepted
		/// closure type; Forced and Canceled both map to Cancel.
		/// </summary>
		private protected DialogResult _dialogResult = DialogResult.Cancel;

		private DialogPinButtonState _pinButtonState = DialogPinButtonState.None;
		private DialogPreviewButtonState _previewButtonState = DialogPreviewButtonState.None;

		/// <summary>
		/// Holds the kind of notification in progress; EnsureCanNotify refuses any new notification
		/// while this is not None.
		/// </summary>
		private DialogNotifying _notifying = DialogNotifying.None;

		/// <summary>
		/// Set after the context-menu accept item's MouseUp handler has accepted, so
		/// ContextMenuStrip_MouseUp does not accept a second time for the same release.
		/// </summary>
		private bool _isAlreadyAcceptNotified = false;

		private Dialog _previousDialog = null;
		private Dialog _nextDialog = null;

		/// <summary>
		/// Set when NotifyAccept unpins the dialog itself because the menu command can no longer be
		/// invoked; NotifyCloseRaw then skips saving that NotPinned state to Config.
		/// </summary>
		private bool _pinButtonDeactivatedProgrammatically = false;
		/// <summary>
		/// Both flags are true only while the Accepting or Accepted handlers run, so handlers and
		/// overrides can tell they are inside an accept.
		/// </summary>
		private bool _isAccepting = false;
		private bool _isMakingAccept = false;

		private bool _isFirstButtonVisible = true;
		private bool _isLastButtonVisible = true;

		/// <summary>
		/// Occurs when the dialog is about to be accepted.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the dialog is about to be accepted.")]
		public event CancelEventHandler Accepting;

		/// <summary>
		/// Occurs when the dialog is accepted.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the dialog is accepted.")]
		public event EventHandler Accepted;

		/// <summary>
		/// Occurs when the dialog is canceled.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the dialog is canceled.")]
		public event EventHandler Canceled;

		/// <summary>
		/// Occurs when the dialog is reloaded.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the dialog is reloaded.")]
		public event EventHandler Reload;

		/// <summary>
		/// Occurs in wizard mode when the dialog is reloaded.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised in wizard mode when the dialog is reloaded.")]
		public event WizardReloadEventHandler WizardReload;

		/// <summary>
		/// Occurs when the first dialog is about to be shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the first dialog is about to be shown.")]
		public event CancelEventHandler FirstShowing;

		/// <summary>
		/// Occurs when the first dialog is shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the first dialog is shown.")]
		public event EventHandler FirstShown;

		/// <summary>
		/// Occurs when the last dialog is about to be shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the last dialog is about to be shown.")]
		public event CancelEventHandler LastShowing;

		/// <summary>
		/// Occurs when the last dialog is shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the last dialog is shown.")]
		public event EventHandler LastShown;

		/// <summary>
		/// Occurs when the previous dialog is about to be shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the previous dialog is about to be shown.")]
		public event CancelEventHandler PreviousShowing;

		/// <summary>
		/// Occurs when the previous dialog is shown.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the previous dialog is shown.")]
		public event EventHandler PreviousShown;

		/// <summary>
		/// Occurs when the 'PinButtonState' property value changes.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This events is raised when the PinButtonState property has changed.")]
		public event EventHandler PinButtonStateChanged;

		/// <summary>
		/// Occurs when the 'PreviewButtonState' property value changes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal event EventHandler PreviewButtonStateChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal bool ManagesUndo
		{
			get
			{
				// Undo is managed only when the command has an undo type other than None and a
				// first sequence name was supplied; the name alone is not enough.
				if (Command.UndoType == CommandUndoType.None)
					return false;
				else if (_firstSequenceName != null)
					return true;

				return false;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected string FirstSequenceName
		{
			get { return _firstSequenceName; }
			set { _firstSequenceName = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool CanUndoSequence
		{
			// CurrentGroupIndex above zero means at least one finished group lies before the
			// current one and can be undone.
			get { return _undoHost != null && _undoHost.CurrentGroupIndex > 0; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsAtNeutral
		{
			get
			{
				// Returns false only when the current group holds exactly one action, a
				// SequenceStartAction that does not start a global undo sequence, meaning nothing
				// has been recorded since the marker; a missing manager or group, any other action
				// count, or any other action type returns true.
				if (_undoHost == null)
					return true;

				UndoGroup group = _undoHost.CurrentGroup;

				if (group == null)
					return true;

				if (group.ActionCount != 1)
					return true;

				UndoAction action = group.FirstAction;

				if (!(action is SequenceStartAction))
					return true;

				if ((action as SequenceStartAction).StartsGlobalUndoSequence)
					return true;

				return false;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal bool IsUndoingSequence
		{
			get { return _undoHost != null && _undoHost.IsUndoing; }
		}


		protected internal string[] GetSequencesNames()
		{
			// Returns the names of groups 0 to CurrentGroupIndex - 1. For example, with
			// CurrentGroupIndex 3 it returns the names of groups 0, 1 and 2. It returns null
			// rather than an empty array when there are none.
			if (_undoHost == null || _undoHost.CurrentGroupIndex <= 0)
				return null;

			string[] sequencesNames = new string[_undoHost.CurrentGroupIndex];

			for (int i = 0; i < _undoHost.CurrentGroupIndex; i++)
				sequencesNames[i] = _undoHost.GetGroup(i).Name;

			return sequencesNames;
		}

		internal void StartFirstSequence(bool inAccepts)
		{
			// Opens the initial sequence under the first sequence name, falling back to the
			// command's name when none is set.
			ChangeSequence(inAccepts, _firstSequenceName != null ? _firstSequenceName : Command.Name);
		}

		protected internal void ChangeSequence(bool inAccepts, string inName)
		{
			// Closes the current group and accepts excess actions, plus every action when
			// inAccepts is true, before opening a new named group. The SequenceStartAction added
			// last is the marker that IsAtNeutral looks for.
			_undoHost.Close();
			_undoHost.AcceptExcess();

			if (inAccepts)
				_undoHost.AcceptAll();

			_undoHost.Open(inName);

			_undoHost.AddAction(new SequenceStartAction());
		}

		protected internal void AddSequenceAction(UndoAction inAction)
		{
			_undoHost.AddAction(inAction);
		}

		protected internal void UndoSequence()
		{
			IDocument document;
			string sequenceName;

			// The open group is closed so it can be undone. Undo(false) is then called twice, and
			// LastGroup's name is read between the two calls, so the group reopened below keeps
			// that name and gets a fresh start marker.
			_undoHost.Close();
			_undoHost.Undo(false);

			sequenceName = _undoHost.LastGroup.Name;

			_undoHost.Undo(false);

			document = Document;

			// Only the first window showing the dialog's document is refreshed, so its current
			// error and title reflect the undone state.
			if (document != null)
				foreach (DocumentWindow window in Application.DocumentWindows)
					if (window.Document == document)
					{
						window.UpdateCurrentError();
						window.UpdateTitle();

						break;
					}

			// Cancels without closing, which reloads a pinned dialog in NotifyCancel instead of
			// closing it.
			if ((FirstSequenceName == null) && (UndoManager.GroupCount > 0))
				NotifyCancel(false);

			// Reopening with a new SequenceStartAction leaves the manager in the same shape that
			// ChangeSequence produces.
			_undoHost.Open(sequenceName);

			_undoHost.AddAction(new SequenceStartAction());
		}

		private void UndoDialogOpening()
		{
			// With more than one undo group, the dialog is canceled without closing (a pinned
			// dialog reloads); with one or none it is canceled and closed.
			if (UndoManager.GroupCount > 1)
				NotifyCancel(false);
			else
				NotifyCancel(true);
		}

		public virtual void OnUndone()
		{ }

		public virtual void OnRedone()
		{ }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UndoManager UndoManager
		{
			get { return _undoHost; }
		}

		void IUndoManagerOwner.OnUndone()
		{
			OnUndone();
		}

		void IUndoManagerOwner.OnRedone()
		{
			OnRedone();
		}


		/// <summary>
		/// The base implementation reports no related managers by emptying the caller's list.
		/// </summary>
		public virtual void GetRelatedUndoManagers(UndoManagerList outUndoManagers)
		{
			outUndoManagers.Clear();
		}


		protected Dialog()
			: base()
		{
			// Only the designer may use this constructor; at run time a command is required.
			if (!IsDesigned)
				throw new NotSupportedException("A dialog cannot be initialized with its default constructor. A constructor with a command must be used.");
		}

		protected Dialog(Command inCommand, IDocument inDocument, string inFirstSequenceName)
		{
			// In design mode nothing is initialized: no command, document or undo manager.
			if (IsDesigned)
				return;

			if (inCommand == null)
				throw new ArgumentNullException("A dialog must be shown by a command.");

			_command = inCommand;
			documentRef.SetTarget(inDocument);
			_firstSequenceName = inFirstSequenceName;

			// When undo is managed, the manager is created with this dialog as owner and the first
			// sequence is opened right away, without accepting earlier actions.
			if (ManagesUndo)
			{
				_undoHost = new UndoManager(this, false, false);
				StartFirstSequence(false);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Command Command
		{
			get { return _command; }
		}

		public IDocument Document
		{
			get
			{
				// TryGetTarget leaves document as null when the target is gone, so callers must
				// handle a null result.
				documentRef.TryGetTarget(out var document);

				return document;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsLoaded
		{
			get { return base.IsLoaded; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DialogResult DialogResult
		{
			get { return _dialogResult; }
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the accept button state.")]
		[DefaultValue(DialogAcceptButtonState.OK)]
		public DialogAcceptButtonState AcceptButtonState
		{
			get { return _acceptButtonState; }
			set
			{
				_acceptButtonState = value;
			}
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the \"Accept\" button is visible.")]
		[DefaultValue(true)]
		public bool IsAcceptButtonVisible
		{
			get { return _isAcceptButtonVisible; }
			set { _isAcceptButtonVisible = value; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the \"Cancel\" button is visible.")]
		[DefaultValue(true)]
		public bool IsCancelButtonVisible
		{
			get { return _isCancelButtonVisible; }
			set { _isCancelButtonVisible = value; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the \"Help\" button is visible.")]
		[DefaultValue(true)]
		public bool IsHelpButtonVisible
		{
			get { return _isHelpButtonVisible; }
			set { _isHelpButtonVisible = value; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the previous button is visible.")]
		[DefaultValue(DialogPreviousButtonVisibility.IfRequired)]
		public DialogPreviousButtonVisibility IsPreviousButtonVisible
		{
			get { return _isPreviousButtonVisible; }
			set { _isPreviousButtonVisible = value; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the \"First\" button is visible.")]
		[DefaultValue(true)]
		public bool IsFirstButtonVisible
		{
			get => _isFirstButtonVisible;

			set => _isFirstButtonVisible = value;
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the \"Last\" button is visible.")]
		[DefaultValue(true)]
		public bool IsLastButtonVisible
		{
			get => _isLastButtonVisible;

			set => _isLastButtonVisible = value;
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the pin button state.")]
		[DefaultValue(DialogPinButtonState.None)]
		public virtual DialogPinButtonState PinButtonState
		{
			get { return _pinButtonState; }
			set
			{
				// Equal values return early so the change event fires only on a real change. A pin
				// button cannot coexist with a next dialog; this setter enforces that rule from
				// the pin side, and NextDialog enforces it from the other side.
				if (_pinButtonState == value)
					return;

				_pinButtonState = value;

				if (_nextDialog != null && _pinButtonState != DialogPinButtonState.None)
					throw new Exception("A dialog cannot declare a next dialog and have a pin button.");

				OnPinButtonStateChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool PresetsPinButtonState
		{
			get { return true; }
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the preview button state.")]
		[DefaultValue(DialogPreviewButtonState.None)]
		public DialogPreviewButtonState PreviewButtonState
		{
			get { return _previewButtonState; }
			set
			{
				if (_previewButtonState == value)
					return;

				_previewButtonState = value;
				OnPreviewButtonStateChanged(EventArgs.Empty);

				// After the change event, the preview is refreshed only when the application shows
				// previews and the dialog has a preview button at all.
				if (Application.ShowsPreview && PreviewButtonState != DialogPreviewButtonState.None)
					UpdatePreview();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool PresetsPreviewButtonState
		{
			get { return true; }
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal DialogNotifying Notifying
		{
			get { return _notifying; }
			set { _notifying = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog FirstDialog
		{
			get { return _firstDialog; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog PreviousDialog
		{
			get { return _previousDialog; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog NextDialog
		{
			get { return _nextDialog; }
			set
			{
				// A modal DialogBox cannot be a wizard step. Setting a non-null next dialog
				// requires this dialog to show a Next accept button and to have no pin button.
				if (_nextDialog == value)
					return;

				DialogBox db = value as DialogBox;

				if (db != null && db.IsModal)
					throw new NotSupportedException("A DialogBox must be modeless to be used as a wizard dialog.");

				if (value != null)
				{
					if (AcceptButtonState != DialogAcceptButtonState.Next)
						throw new Exception("This wizard dialog declares a next dialog, you must show a \"Next\" button. See Dialog.AcceptButtonState property.");
					else if (PinButtonState != DialogPinButtonState.None)
						throw new Exception("A wizard dialog cannot declare a next dialog and have a pin button.");
				}

				// A replaced next dialog that is still suspended is unlinked first and then
				// force-closed, so its own close does not walk back into this dialog.
				if (_nextDialog != null
																&& (_nextDialog.SuspendState != SuspendState.None))
				{
					_nextDialog.SetPreviousDialog(null);
					_nextDialog.NotifyClose(DialogClosureType.Forced);
				}

				_nextDialog = value;

				// The back link also seeds the shared _firstDialog the first time any wizard link
				// is made.
				if (_nextDialog != null)
					_nextDialog.SetPreviousDialog(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal override bool PresetsControlValues
		{
			get { return true; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal override bool RestoresControlValues
		{
			get { return true; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal override bool ManagesPrompts
		{
			get
			{
				// Prompts are managed only when the application has a main window.
				if (Application.Window == null)
					return false;

				return true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsDialogContainerVisible
		{
			get
			{
				return (Parent is ContainerControl) && (Parent as ContainerControl).Visible;
			}
			set
			{
				// Does nothing unless the parent is a ContainerControl. Making the container
				// visible also makes the dialog itself visible, while hiding only hides the
				// container.
				if (Parent is ContainerControl)
				{
					if ((Parent as ContainerControl).Visible == value)
						return;

					(Parent as ContainerControl).Visible = value;

					if (value)
						Visible = true;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog SuspendedDialog
		{
			get
			{
				if (_command == null)
					return null;

				// Returns the dialog stacked just below this one in the command. For example, with
				// Dialogs [A, B, C], C returns B, while A returns null, as does a dialog not in
				// the list (IndexOf gives -1).
				int index = _command.Dialogs.IndexOf(this);

				if (index < 1)
					return null;

				return _command.Dialogs[index - 1];
			}
		}

		protected override bool SelectsFirstSelectableControl
		{
			get { return true; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string KeyForHelp
		{
			get { return null; }
		}

		/// <summary>
		/// Gets a boolean indicating whether the dialog is directly hidden when accepting or canceling.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool IsDirectlyHidden
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsPreview
		{
			get
			{
				if (!Application.ShowsPreview)
					return false;

				// Any state other than Unchecked counts as showing, including None, provided the
				// application shows previews at all.
				return !(PreviewButtonState == DialogPreviewButtonState.Unchecked);
			}
		}

		internal override SuspendState SuspendState
		{
			get { return base.SuspendState; }
			set
			{
				if (this.SuspendState == value)
					return;

				base.SuspendState = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool CanPickNotAliveElements
		{
			get { return false; }
		}

		public bool IsAccepting
		{
			get { return _isAccepting; }
		}

		public bool IsMakingAccept
		{
			get { return _isMakingAccept; }
		}

		public virtual bool CanBeAcrossed
		{
			get { return true; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// WS_EX_COMPOSITED makes Windows paint the dialog and its child controls in one
				// double-buffered pass.
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x2000000; // Turn on WS_EX_COMPOSITED

				return cp;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool CanAccept(out string outError)
		{
			// After the base checks, a dialog whose accept button is OK is also refused when the
			// command defers protection checks and IsLicenseValid() is anything but true. Next
			// buttons skip the license check.
			if (!base.CanAccept(out outError))
				return false;

			if (AcceptButtonState == DialogAcceptButtonState.OK)
				if (Command != null && !Command.CheckProtectionBeforeInvoke)
					if (Command.IsLicenseValid() != true)
						return false;

			return true;
		}

		/// <summary>
		/// Accepts the dialog.
		/// </summary>
		public void NotifyAccept()
		{
			CancelEventArgs e;
			MenuCommand menuCommand = null;

			// The accept sequence is: claim the notification, validate the container, check
			// CanAccept, raise cancelable Accepting, optionally hide, raise Accepted, save presets
			// and commit pending documents, then move to the next dialog, reload when pinned, or
			// close.
			if (!EnsureCanNotify(DialogNotifying.Accept))
				return;

			// Validating the parent container commits pending edits in child controls before
			// CanAccept reads them. A dialog without a ContainerControl parent has not been shown
			// correctly, so that case throws.
			if (Parent is ContainerControl)
				(Parent as ContainerControl).Validate();
			else if (Parent == null)
				throw new Exception("Parent is null. NotifyAccept was called whereas Dialog didn't show or a problem occurred during Dialog instantiation: " + this.GetType().FullName);
			else
				throw new Exception("Parent must be a ContainerControl. Parent type: " + Parent.GetType().FullName);

			// Each early exit resets _notifying, because EnsureCanNotify set it to Accept.
			if (!CanAccept(out string outError))
			{
				_notifying = DialogNotifying.None;

				return;
			}

			try
			{
				// Accepting is cancelable; a handler setting e.Cancel stops the accept before
				// anything is committed.
				e = new CancelEventArgs();
				_isAccepting = true;
				OnAccepting(e);
				_isAccepting = false;

				if (e.Cancel)
				{
					_notifying = DialogNotifying.None;

					Trace.WriteTimeAndLine("Dialog Accepting canceled: " + this.GetType().FullName);

					return;
				}

				// Dialogs that hide directly disappear before Accepted runs, and the grandparent
				// is refreshed to repaint the area they covered.
				if (IsDirectlyHidden && Parent is ContainerControl)
				{
					(Parent as ContainerControl).Visible = false;

					if (Parent.Parent != null)
						Parent.Parent.Refresh();
				}


				// Exceptions thrown by Accepting or Accepted handlers go to the command; when
				// ProcessInvokeException reports them handled, NotifyAccept returns without saving
				// presets or closing.
				_isMakingAccept = true;
				OnAccepted(EventArgs.Empty);
				_isMakingAccept = false;

				Trace.WriteTimeAndLine("DIALOG ACCEPTED: " + this.GetType().FullName);
				Trace.WriteLine();
				Trace.WriteTimeAndLine(TraceInfo.GetProcessMemoryInfoWithDelta() + " - " + TraceInfo.GetGuiResourceInfoWithDelta());
				Trace.WriteLine();
			}
			catch (Exception ex)
			{
				if (Command.ProcessInvokeException(ex))
					return;
				else
					throw;
			}

			_notifying = DialogNotifying.None;

			if (Command is MenuCommand)
				menuCommand = Command as MenuCommand;

			// A pinned dialog whose menu command can no longer be invoked is unpinned so it closes
			// below instead of reloading; the flag keeps that forced state out of Config.
			if (menuCommand != null && !menuCommand.CanInvoke && NextDialog == null && PinButtonState == DialogPinButtonState.Pinned)
			{
				PinButtonState = DialogPinButtonState.NotPinned;
				_pinButtonDeactivatedProgrammatically = true;
			}

			// Preset values are saved and pending document edits accepted before the dialog moves
			// on, so the next dialog or the reloaded one starts from committed data.
			SavePresetValues();

			DocumentEditBaseDocumentsUsingStore.Store.AcceptPending();

			// A next dialog takes priority over pinning. A DialogBox passes its container's
			// location so the next step can appear in the same place.
			if (NextDialog != null)
			{
				if (Command != null && _notifying != DialogNotifying.First && _notifying != DialogNotifying.Last)
				{
					DialogBox db = this as DialogBox;

					if (db != null)
						Command.ShowNextDialog(this, db.Parent.Location);
					else
						Command.ShowNextDialog(this, null);
				}
				else
					throw new Exception("Dialog must have a command to show its next dialog.");
			}
			else if (PinButtonState == DialogPinButtonState.Pinned && !Command.HidesPinButton)
			{
				// With no initial menu command, a pinned dialog reloads in place and, when it
				// manages undo, opens a new first sequence after accepting nothing. Otherwise it
				// closes only when the command is of the same type as the initial menu command.
				if (Command.InitialMenuCommand == null)
				{
					NotifyReload();

					if (ManagesUndo)
						StartFirstSequence(false);
				}
				else
				{
					if (Command.GetType() == Command.InitialMenuCommand.GetType())
						NotifyClose(DialogClosureType.Accepted);
				}
			}
			else
				NotifyClose(DialogClosureType.Accepted);
		}

		/// <summary>
		/// Cancels the dialog.
		/// </summary>
		public void NotifyCancel()
		{
			NotifyCancel(true);
		}

		private void NotifyCancel(bool inClose)
		{
			// A refused cancel is traced together with the current call stack, because
			// EnsureCanNotify can refuse for several reasons.
			if (!EnsureCanNotify(DialogNotifying.Cancel))
			{
				Trace.WriteTimeAndLine(string.Format("Dialog cannot be canceled because EnsureCanNotify returns false: {0}", this.GetType().FullName)
					+ Environment.NewLine + new System.Diagnostics.StackTrace().ToString());
				return;
			}

			if (IsDirectlyHidden && Parent is ContainerControl)
			{
				(Parent as ContainerControl).Visible = false;

				if (Parent.Parent != null)
					Parent.Parent.Refresh();
			}

			OnCanceled(EventArgs.Empty);

			Trace.WriteTimeAndLine("DIALOG CANCELED: " + this.GetType().FullName);
			Trace.WriteLine();
			Trace.WriteTimeAndLine(TraceInfo.GetProcessMemoryInfoWithDelta() + " - " + TraceInfo.GetGuiResourceInfoWithDelta());
			Trace.WriteLine();

			_notifying = DialogNotifying.None;

			DocumentEditBaseDocumentsUsingStore.Store.CancelPending();

			// A pinned dialog canceled without closing reloads. In every other case the command
			// stops being the initial menu command, if it was, and the dialog closes as Canceled.
			if (!inClose && PinButtonState == DialogPinButtonState.Pinned)
				NotifyReload();
			else
			{
				if (Command.InitialMenuCommand == Command)
					Command.InitialMenuCommand = null;

				NotifyClose(DialogClosureType.Canceled);
			}
		}

		protected internal virtual void NotifyReload()
		{
			// The loaded state is false while values are restored and Reload runs, then set back
			// to true. When this is the command's only stacked dialog, the command reloads too.
			if (!EnsureCanNotify(DialogNotifying.Reload))
				return;

			SetLoadedState(false);

			if (Command.Dialogs.Count == 1)
				Command.NotifyReload();

			RestorePresetValues();

			// Focus goes to the first control that can be selected, in Controls order.
			foreach (Control control in Controls)

				if (control.CanSelect)
				{
					control.Select();

					break;
				}

			OnReload(EventArgs.Empty);

			CheckAfterReload();

			_notifying = DialogNotifying.None;

			SetLoadedState(true);

			// Error-pane titles are registered again for the reloaded content when this container
			// registers current error controls.
			if (EnhancedContainer.RegistersCurrentErrorControls(this))
			{
				ResetErrorControlManager(this);

				CurrentErrorControlManager.RegisterPaneTitles(this);
				CurrentErrorControlManager.UpdatePaneTitles();
			}

			UpdatePreview();

			Trace.WriteTimeAndLine("DIALOG RELOADED: " + this.GetType().FullName);
			Trace.WriteLine();
			Trace.WriteTimeAndLine(TraceInfo.GetProcessMemoryInfoWithDelta() + " - " + TraceInfo.GetGuiResourceInfoWithDelta());
			Trace.WriteLine();
		}

		internal virtual void CheckAfterReload()
		{ }

		internal void NotifyWizardReload(WizardReloadEventArgs e)
		{
			if (!EnsureCanNotify(DialogNotifying.WizardReload))
				return;

			OnWizardReload(e);

			_notifying = DialogNotifying.None;
		}

		internal void NotifyClose(DialogClosureType inClosureType)
		{
			// DialogResult is set before Closing is raised, so Closing handlers can read the
			// outcome.
			_dialogResult = inClosureType == DialogClosureType.Accepted ? DialogResult.OK : DialogResult.Cancel;

			DialogBox db = this as DialogBox;

			// For a DialogBox, IsClosingRaised stops Closing from being raised twice for one
			// close; if a handler cancels, the flag is cleared so a later close raises it again.
			if (!(db != null && db.IsClosingRaised))
			{
				CancelEventArgs e = new CancelEventArgs();

				OnClosing(e);

				if (e.Cancel)
				{
					if (db != null)
						db.IsClosingRaised = false;

					return;
				}

				if (db != null)
					db.IsClosingRaised = true;
			}

			NotifyCloseRaw(inClosureType);

			Command.NotifyDialogClosed(inClosureType == DialogClosureType.Accepted);
		}

		internal override void NotifyCloseRaw()
		{
			NotifyCloseRaw(DialogClosureType.Canceled);
		}

		internal virtual void NotifyCloseRaw(DialogClosureType inClosureType)
		{
			// Suspended neighbors are unlinked from this dialog before being force-closed, so
			// their own NotifyCloseRaw sees no link back and does not try to close this dialog
			// again.
			if (PreviousDialog != null
																 && (PreviousDialog.SuspendState != SuspendState.None))
			{
				PreviousDialog.SetNextDialog(null);
				PreviousDialog.NotifyClose(DialogClosureType.Forced);
			}

			if (NextDialog != null
															&& (NextDialog.SuspendState != SuspendState.None))
			{
				NextDialog.SetPreviousDialog(null);
				NextDialog.NotifyClose(DialogClosureType.Forced);
			}

			Command.RemoveDialog(this);

			// Pin and preview states are stored per dialog type only when the dialog has such a
			// button and presets it. A pin that NotifyAccept turned off is not stored, so the
			// user's saved pin stays as it was.
			if (PresetsPinButtonState && PinButtonState != DialogPinButtonState.None && !_pinButtonDeactivatedProgrammatically)
				Config.SetIntValue(this.GetType(), "PinButtonState", (int)PinButtonState);

			if (PresetsPreviewButtonState && PreviewButtonState != DialogPreviewButtonState.None)
				Config.SetIntValue(this.GetType(), "PreviewButtonState", (int)PreviewButtonState);

			base.NotifyCloseRaw();
		}

		public void NotifyFirst()
		{
			// FirstShowing may cancel before anything moves. _notifying is then held at First
			// while the command shows the first wizard dialog, and reset after FirstShown.
			if (!EnsureCanNotify(DialogNotifying.First))
				return;

			CancelEventArgs e = new CancelEventArgs();

			OnFirstShowing(e);

			if (e.Cancel)
				return;

			_notifying = DialogNotifying.First;

			NotifyFirstRaw();

			OnFirstShown(EventArgs.Empty);

			_notifying = DialogNotifying.None;
		}

		protected virtual void NotifyFirstRaw()
		{
			// Without a recorded first dialog, there is no wizard chain to go back to, so the
			// dialog is canceled instead.
			if (_firstDialog != null)
			{
				if (Command != null)
					Command.ShowFirstDialog(this);
				else
					throw new Exception("Dialog must have a command to show its next dialog.");
			}
			else
				NotifyCancel();
		}

		public void NotifyLast()
		{
			if (!EnsureCanNotify(DialogNotifying.Last))
				return;

			CancelEventArgs e = new CancelEventArgs();

			OnLastShowing(e);

			if (e.Cancel)
				return;

			_notifying = DialogNotifying.Last;

			NotifyLastRaw();

			OnLastShown(EventArgs.Empty);

			_notifying = DialogNotifying.None;
		}

		protected virtual void NotifyLastRaw()
		{
			if (Command != null)
				Command.ShowLastDialog(this);
		}

		public void NotifyPrevious()
		{
			if (!EnsureCanNotify(DialogNotifying.Previous))
				return;

			CancelEventArgs e = new CancelEventArgs();

			OnPreviousShowing(e);

			if (e.Cancel)
				return;

			// _notifying is cleared before the move, unlike First and Last, so a NotifyCancel that
			// NotifyPreviousRaw reaches when there is no previous dialog can pass EnsureCanNotify.
			_notifying = DialogNotifying.None;

			NotifyPreviousRaw();

			OnPreviousShown(EventArgs.Empty);
		}

		protected virtual void NotifyPreviousRaw()
		{
			if (PreviousDialog != null)
			{
				if (Command != null)
					Command.ShowPreviousDialog(this);
				else
					throw new Exception("Dialog must have a command to show its next dialog.");
			}
			else
				NotifyCancel();
		}

		private bool EnsureCanNotify(DialogNotifying inNotifying)
		{
			// A notification already running blocks any new one. A repeat of the same kind is
			// refused silently, while a different kind, or any cancel, is traced with its call
			// stack.
			if (_notifying != DialogNotifying.None)
			{
				if (inNotifying != _notifying || inNotifying == DialogNotifying.Cancel)
				{
					var st = new System.Diagnostics.StackTrace();
					Trace.WriteTimeAndLine(string.Format($"Dialog.EnsureCanNotify: Dialog already notifies a {_notifying}, it cannot notify a {inNotifying}. "
																							+ $"### CHECK CALL STACK BELOW ### {this.GetType().FullName}:"
																							+ System.Environment.NewLine + st.ToString()));
				}
				return false;
			}

			// Once the command has stacked dialogs, this dialog must be among them. A visible
			// unstacked dialog throws with the list of stacked dialog types, while a hidden one is
			// only traced.
			if (Command.Dialogs.Count > 0 && !Command.Dialogs.Contains(this))
			{
				if (Parent != null && Parent.Visible)
				{
					string msg;

					Trace.WriteTimeAndLine(new System.Diagnostics.StackTrace().ToString());

					msg = string.Format("A dialog must be stacked in order to call Notify{0}. Dialog: {1}, Command: {2}", Enum.GetName(typeof(DialogNotifying), inNotifying), this.GetType().FullName, Command.GetType().FullName);

					msg += "Stacked dialogs: \n";

					foreach (Dialog dialog in Command.Dialogs)
						msg += "\t- " + dialog.GetType().FullName + "\n";

					throw new Exception(msg);
				}
				else
				{
					Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to notify the dialog because it is hidden.");

					return false;
				}
			}

			// Notifying needs a created window handle on the parent. A DialogBoxContainer counts
			// as shown once it has ever created its handle, and the check is skipped while an
			// unhandled exception is being processed.
			if (inNotifying != DialogNotifying.None)
				if (Parent != null && !Parent.IsHandleCreated && !Application.IsProcessingAnUnhandledException)
				{
					DialogBoxContainer dbc = Parent as DialogBoxContainer;

					if (dbc != null)
					{
						if (!dbc.IsHandleAlreadyCreated)
						{
							Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to notify the dialog because it has not been shown yet.");

							return false;
						}
					}
					else
					{
						Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to notify the dialog because it has not been shown yet.");

						return false;
					}
				}

			// Other active commands are canceled one at a time until this command is active. If a
			// cancel leaves the same command active, the loop stops and the notification is
			// refused instead of looping forever.
			Command activeCommand = Application.ActiveCommand;

			while (activeCommand != null && activeCommand != Command)
			{
				activeCommand.NotifyCancel();

				if (activeCommand == Application.ActiveCommand)
				{
					Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to cancel the active command " + activeCommand.GetType().FullName);

					return false;
				}

				activeCommand = Application.ActiveCommand;
			}

			// Other active dialogs of this command are canceled too, except panes, this dialog's
			// wizard neighbors, and dialogs that are busy notifying. A dialog that stays active
			// after its cancel stops the notification.
			Dialog activeDialog = Command.ActiveDialog;

			while (activeDialog != null
											&& activeDialog != this
											&& (activeDialog.Notifying == DialogNotifying.None)
											&& activeDialog != PreviousDialog && activeDialog != NextDialog)
			{
				DialogBox db = activeDialog as DialogBox;

				if (db != null && db.IsPane)
					break;

				activeDialog.NotifyCancel();

				if (activeDialog == Command.ActiveDialog)
				{
					Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to cancel the active dialog " + activeDialog.GetType().FullName);

					return false;
				}

				activeDialog = Command.ActiveDialog;
			}

			// A move to the last dialog is refused when this dialog cannot be crossed; the trace
			// line is written before that check either way.
			if (inNotifying == DialogNotifying.Last)
			{
				Trace.WriteTimeAndLine("Dialog.EnsureCanNotify: Unable to across the active dialog " + this.GetType().FullName);

				if (!CanBeAcrossed)
					return false;
			}


			// On success the caller owns _notifying and must reset it to None when done.
			this._notifying = inNotifying;

			return true;
		}

		public virtual void UpdatePreview()
		{ }

		public void Close()
		{
			this.NotifyCancel();
		}

		/// <summary>
		/// Shows the dialog; <see cref="DialogBox"/> and <see cref="DialogPane"/> decide how and where.
		/// </summary>
		public new virtual void Show()
		{
			base.Show();
		}

		internal void SetPreviousDialog(Dialog inDialog)
		{
			// The first previous dialog ever assigned while the shared field is null becomes
			// FirstDialog for every dialog.
			_previousDialog = inDialog;

			if (_firstDialog == null)
				_firstDialog = _previousDialog;
		}

		internal void SetNextDialog(Dialog inDialog)
		{
			_nextDialog = inDialog;
		}

		protected override void PostInitialize()
		{
			base.PostInitialize();

			if (IsDesigned)
				return;

			// The preview is computed once after initialization, and not in the designer.
			UpdatePreview();
		}

		protected virtual void GetProperties(UniversalPropertyList outProperties)
		{ }

		public void GetValidProperties(UniversalPropertyList outProperties)
		{
			Tools.GetValidProperties(this, outProperties);
		}

		protected override void OnCreateControl()
		{
			int intValue;

			if (!IsDesigned)
			{
				// Saved states are applied before the base creates the control, and only when the
				// dialog declares a non-None state, because None means there is no button to
				// restore.
				if (PresetsPinButtonState && PinButtonState != DialogPinButtonState.None && Config.IsIntValue(this.GetType(), "PinButtonState", out intValue))
					this.PinButtonState = (DialogPinButtonState)intValue;

				if (PresetsPreviewButtonState && PreviewButtonState != DialogPreviewButtonState.None && Config.IsIntValue(this.GetType(), "PreviewButtonState", out intValue))
					this.PreviewButtonState = (DialogPreviewButtonState)intValue;
			}

			base.OnCreateControl();

			if (!IsDesigned)
			{
				Trace.WriteTimeAndLine("DIALOG LOADED: " + this.GetType().FullName);
				Trace.WriteLine();
				Trace.WriteTimeAndLine(TraceInfo.GetProcessMemoryInfoWithDelta() + " - " + TraceInfo.GetGuiResourceInfoWithDelta());
				Trace.WriteLine();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (IsDesigned)
				return;

			// A command that hides the pin button forces None, which also keeps NotifyCloseRaw
			// from storing a pin state.
			if (Command != null && Command.HidesPinButton)
				this.PinButtonState = DialogPinButtonState.None;
		}

		protected internal virtual void NotifyRefreshSelectionEcho()
		{ }

		protected virtual void OnAccepting(CancelEventArgs e)
		{
			if (Accepting != null)
				Accepting(this, e);
		}

		protected virtual void OnAccepted(EventArgs e)
		{
			if (Accepted != null)
				Accepted(this, e);
		}

		protected virtual void OnCanceled(EventArgs e)
		{
			if (Canceled != null)
				Canceled(this, e);
		}

		protected virtual void OnFirstShowing(CancelEventArgs e)
		{
			if (FirstShowing != null)
				FirstShowing(this, e);
		}

		protected virtual void OnFirstShown(EventArgs e)
		{
			if (FirstShown != null)
				FirstShown(this, e);
		}

		protected virtual void OnLastShowing(CancelEventArgs e)
		{
			if (LastShowing != null)
				LastShowing(this, e);
		}

		protected virtual void OnLastShown(EventArgs e)
		{
			if (LastShown != null)
				LastShown(this, e);
		}

		protected virtual void OnPreviousShowing(CancelEventArgs e)
		{
			if (PreviousShowing != null)
				PreviousShowing(this, e);
		}

		protected virtual void OnPreviousShown(EventArgs e)
		{
			if (PreviousShown != null)
				PreviousShown(this, e);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
		}

		protected virtual void OnReload(EventArgs e)
		{
			if (Reload != null)
				Reload(this, e);
		}

		protected virtual void OnWizardReload(WizardReloadEventArgs e)
		{
			if (WizardReload != null)
				WizardReload(this, e);
		}

		protected virtual void OnPinButtonStateChanged(EventArgs e)
		{
			if (PinButtonStateChanged != null)
				PinButtonStateChanged(this, e);
		}

		internal virtual void OnPreviewButtonStateChanged(EventArgs e)
		{
			if (PreviewButtonStateChanged != null)
				PreviewButtonStateChanged(this, e);
		}

		internal void ShowContextMenuStrip()
		{
			string errorString;

			// The menu is rebuilt on every right-click, disposing the previous one, so its items
			// reflect the current button visibility, pin state and CanAccept.
			if (ContextMenuStrip != null)
				ContextMenuStrip.Dispose();

			ContextMenuStrip = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();

			if (_isAcceptButtonVisible)
			{
				if (AcceptButtonState == DialogAcceptButtonState.OK || AcceptButtonState == DialogAcceptButtonState.Next)
				{
					int okItem;
					string text = string.Empty;
					Image image = null;

					if (AcceptButtonState == DialogAcceptButtonState.OK)
					{
						text = Resources.Manager.GetString("OK");
						image = Tools.GetOkBitmap(MenuStrip.DefaultImageSize);
					}
					else if (AcceptButtonState == DialogAcceptButtonState.Next)
					{
						text = Resources.Manager.GetString("Next");
						image = Tools.GetNextBitmap(MenuStrip.DefaultImageSize);
					}

					// The accept item is enabled from CanAccept, preselected, and handled on
					// MouseUp rather than Click, so it responds to any mouse button.
					okItem = ContextMenuStrip.Items.Add(new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem(text));
					ContextMenuStrip.Items[okItem].Image = image;
					ContextMenuStrip.Items[okItem].Enabled = CanAccept(out errorString);

					ContextMenuStrip.Items[okItem].MouseUp += new MouseEventHandler(OnContextMenuStripOk);

					ContextMenuStrip.Items[okItem].Select();
					ContextMenuStrip.MouseUp += new MouseEventHandler(ContextMenuStrip_MouseUp);
				}
			}

			if (_isCancelButtonVisible)
			{
				int cancelItem = ContextMenuStrip.Items.Add(new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem(Resources.Manager.GetString("Close")));

				ContextMenuStrip.Items[cancelItem].Image = Tools.GetCancelBitmap(MenuStrip.DefaultImageSize);
				ContextMenuStrip.Items[cancelItem].Click += new EventHandler(OnContextMenuStripCancel);
			}

			if (PinButtonState == DialogPinButtonState.Pinned)
			{
				int pinKoItem = ContextMenuStrip.Items.Add(new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem(Resources.Manager.GetString("Unpin")));

				ContextMenuStrip.Items[pinKoItem].Image = Tools.GetPinInBitmap(MenuStrip.DefaultImageSize);
				ContextMenuStrip.Items[pinKoItem].Click += new EventHandler(OnContextMenuStripPin);
			}
			else if (PinButtonState == DialogPinButtonState.NotPinned)
			{
				int pinOkItem = ContextMenuStrip.Items.Add(new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem(Resources.Manager.GetString("Pin")));

				ContextMenuStrip.Items[pinOkItem].Image = Tools.GetPinOffBitmap(MenuStrip.DefaultImageSize);
				ContextMenuStrip.Items[pinOkItem].Click += new EventHandler(OnContextMenuStripPin);
			}

			if (_isHelpButtonVisible)
			{
				int helpItem = ContextMenuStrip.Items.Add(new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem(Resources.Manager.GetString("Help")));

				ContextMenuStrip.Items[helpItem].Image = Tools.GetHelpBitmap(MenuStrip.DefaultImageSize);
				ContextMenuStrip.Items[helpItem].Click += new EventHandler(OnContextMenuStripHelp);
			}

			// Every item also gets ContextMenuStrip_MouseUp, which lets a right-button release
			// over the selected first item accept the dialog.
			foreach (System.Windows.Forms.ToolStripItem toolStripItem in ContextMenuStrip.Items)
				toolStripItem.MouseUp += new MouseEventHandler(ContextMenuStrip_MouseUp);

			ContextMenuStrip.Show(Cursor.Position);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Only the right button opens the dialog's own context menu.
			if (e.Button == MouseButtons.Right)
				ShowContextMenuStrip();
		}

		private void OnContextMenuStripOk(object sender, MouseEventArgs e)
		{
			NotifyAccept();
			// The flag is set after accepting so ContextMenuStrip_MouseUp, which also fires on
			// this release, does not accept again.
			_isAlreadyAcceptNotified = true;
		}

		private void ContextMenuStrip_MouseUp(object sender, MouseEventArgs e)
		{
			// Right-button accept needs CanAccept, the first item selected, an OK or Next state,
			// and no accept already triggered from the menu.
			if (!CanAccept(out string _))
				return;

			if (e.Button == MouseButtons.Right && ContextMenuStrip != null && ContextMenuStrip.Items[0].Selected)
				if ((AcceptButtonState == DialogAcceptButtonState.OK) || (AcceptButtonState == DialogAcceptButtonState.Next))
				{
					if (!_isAlreadyAcceptNotified)
					{
						NotifyAccept();
					}
				}
		}

		private void OnContextMenuStripCancel(object sender, EventArgs e)
		{
			NotifyCancel();
		}

		private void OnContextMenuStripPin(object sender, EventArgs e)
		{
			// Toggles between Pinned and NotPinned and swaps the clicked item's icon to match;
			// None leaves everything unchanged.
			switch (PinButtonState)
			{
				case DialogPinButtonState.Pinned:
					PinButtonState = DialogPinButtonState.NotPinned;
					(sender as ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem).Image = Tools.GetPinOffBitmap(MenuStrip.DefaultImageSize);
					break;
				case DialogPinButtonState.NotPinned:
					PinButtonState = DialogPinButtonState.Pinned;
					(sender as ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem).Image = Tools.GetPinInBitmap(MenuStrip.DefaultImageSize);
					break;
				case DialogPinButtonState.None:
					break;
			}
		}

		private void OnContextMenuStripHelp(object sender, EventArgs e)
		{
			if (this.Command == null)
				return;

			// Help opens with the command's help key, not the dialog's KeyForHelp.
			HelpCommand command = new HelpCommand(this.Command.KeyForHelp);

			command.DoInvoke();
		}

		// Explicit implementations are implementing interface explicit methods
		void IPropertyProviderDialog.GetProperties(UniversalPropertyList outProperties)
		{
			GetProperties(outProperties);
		}
	}
}
