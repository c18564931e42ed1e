using System;
using System.Diagnostics;
using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.EnhancedContainers;

using Application = ZalsaNia.Kernel.WX.Application;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using DialogList = System.Collections.Generic.List<ZalsaNia.Kernel.WX.Dialogs.Dialog>;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Base of every command: the stack of running commands (the last one is active, each one suspends the one below it),
	/// the dialogs a command shows, its undo sequence, its licence and its end (accepted or canceled).
	/// </summary>
	public abstract class Command : ICloneable
	{
		#region Fields

		private Type nextCommandType;
		private CommandDevelopmentState developmentState = CommandDevelopmentState.Release;

		/// <summary>
		/// Running commands, the active one last.
		/// </summary>
		private static readonly System.Collections.Generic.List<Command> commands = new System.Collections.Generic.List<Command>();
		private static bool showsDevelopmentState = true;
		private static readonly Stopwatch canDelayWatch = new Stopwatch();

		/// <summary>
		/// A CanFillContextMenu call slower than this is reported in the trace.
		/// </summary>
		private const long MaxCanDelayMilliseconds = 50;

		private string name;
		private CommandInvokingMode invokingMode = CommandInvokingMode.Interrupting;
		private CommandInvokingState invokingState = CommandInvokingState.Uninitialized;
		private Command suspendedCommand;
		private DialogList dialogs = new DialogList();
		private MenuCommand initialMenuCommand;
		private Command internalNextCommand;
		private IDocument previousDocument;
		private bool startsUndoSequence;
		private bool isEnding;
		private bool? lastDialogAccepted;
		private CommandResult result = CommandResult.None;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised when a command becomes active or ends.
		/// </summary>
		public static event EventHandler ActiveCommandChanged;

		/// <summary>
		/// Raised when a command is about to become active, before it is stacked.
		/// </summary>
		public static event EventHandler ActiveCommandInitializing;

		#endregion Events

		#region Constructors

		protected Command()
		{
		}

		protected Command(string inName)
		{
			name = inName;
		}

		#endregion Constructors

		#region Static Properties

		/// <summary>
		/// Gets the active command, the last one stacked, or null.
		/// </summary>
		public static Command ActiveCommand
		{
			get { return commands.Count == 0 ? null : commands[commands.Count - 1]; }
		}

		/// <summary>
		/// Gets or sets whether command icons show their development state (alpha, beta, debug).
		/// </summary>
		public static bool ShowsDevelopmentState
		{
			get { return showsDevelopmentState; }
			set { showsDevelopmentState = value; }
		}

		/// <summary>
		/// Gets the index in the command stack from which commands are shown; the commands below it are hidden. 0 when no
		/// command stack is hidden.
		/// </summary>
		internal static int CommandStackStart { get; private set; }

		/// <summary>
		/// Gets the undo group that was current when the command stack was hidden; undo lists stop at it.
		/// </summary>
		internal static UndoGroup UndoGroupBeforeHideCommandStack { get; private set; }

		internal static Icon DebugIcon
		{
			get { return new Icon(SystemIcons.Error, 11, 11); }
		}

		internal static Icon AlphaIcon
		{
			get { return new Icon(SystemIcons.Warning, 11, 11); }
		}

		internal static Icon BetaIcon
		{
			get { return new Icon(SystemIcons.Information, 11, 11); }
		}

		#endregion Static Properties

		#region Properties

		/// <summary>
		/// Gets or sets the name of the command; by default its localized "$Name" resource, else its type name.
		/// </summary>
		public virtual string Name
		{
			get
			{
				if (name == null)
					name = ResourceDictionary.GetString(GetType(), "$Name", true) ?? GetType().Name;

				return name;
			}
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets how the command starts when another one is running: it cancels it or stacks over it.
		/// </summary>
		public virtual CommandInvokingMode InvokingMode
		{
			get { return invokingMode; }
			set { invokingMode = value; }
		}

		/// <summary>
		/// Gets how the command ended: accepted or canceled (None while it runs).
		/// </summary>
		public CommandResult Result
		{
			get { return result; }
		}

		internal CommandInvokingState InvokingState
		{
			get { return invokingState; }
		}

		/// <summary>
		/// Gets the command this one was stacked over.
		/// </summary>
		public Command SuspendedCommand
		{
			get { return suspendedCommand; }
		}

		/// <summary>
		/// Gets the dialogs shown by the command, the active one last.
		/// </summary>
		public DialogList Dialogs
		{
			get { return dialogs; }
		}

		/// <summary>
		/// Gets the last dialog shown by the command, or null.
		/// </summary>
		public Dialog ActiveDialog
		{
			get { return dialogs.Count == 0 ? null : dialogs[dialogs.Count - 1]; }
		}

		/// <summary>
		/// Gets the last dialog of the command that manages its undo sequences, or null.
		/// </summary>
		public Dialog ActiveUndoDialog
		{
			get
			{
				for (int i = dialogs.Count - 1; i >= 0; i--)
					if (dialogs[i].ManagesUndo)
						return dialogs[i];

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the command whose dialog stays pinned while commands of the same type follow it.
		/// </summary>
		public MenuCommand InitialMenuCommand
		{
			get { return initialMenuCommand; }
			set { initialMenuCommand = value; }
		}

		internal bool UsesInitialMenuCommand
		{
			get { return initialMenuCommand != null; }
		}

		/// <summary>
		/// Gets whether the command is below the shown part of a hidden command stack.
		/// </summary>
		internal bool BelongsToHiddenCommandStack
		{
			get
			{
				int lIndex = commands.IndexOf(this);
				return lIndex >= 0 && lIndex < CommandStackStart;
			}
		}

		/// <summary>
		/// Gets whether a command of this type is the active command.
		/// </summary>
		public bool IsActive
		{
			get { return ActiveCommand != null && ActiveCommand.GetType() == GetType(); }
		}

		/// <summary>
		/// Gets whether a command of this type runs, suspended by another command.
		/// </summary>
		public bool IsSuspendedInMenu
		{
			get
			{
				for (int i = commands.Count - 2; i >= 0; i--)
					if (commands[i].GetType() == GetType())
						return true;

				return false;
			}
		}

		/// <summary>
		/// Gets the current document.
		/// </summary>
		public IDocument CurrentDocument
		{
			get { return Application.CurrentDocument; }
		}

		/// <summary>
		/// Gets the document that was current when the command started.
		/// </summary>
		protected IDocument PreviousDocument
		{
			get { return previousDocument; }
		}

		/// <summary>
		/// Gets the help key of the command.
		/// </summary>
		public virtual string KeyForHelp
		{
			get { return GetType().FullName; }
		}

		/// <summary>
		/// Gets or sets the development state of the command (Release unless the command says otherwise); debug
		/// commands are only offered outside released versions.
		/// </summary>
		public virtual CommandDevelopmentState DevelopmentState
		{
			get { return developmentState; }
			set { developmentState = value; }
		}

		/// <summary>
		/// Gets whether the command may be offered at all.
		/// </summary>
		internal bool IsAllowed
		{
			get { return DevelopmentState != CommandDevelopmentState.Debug || !SX.Version.IsCurrentRelease; }
		}

		protected internal virtual bool HidesPinButton
		{
			get { return false; }
		}

		/// <summary>
		/// Gets how the undo sequence of the command ends when it is accepted.
		/// </summary>
		protected internal virtual CommandUndoType UndoType
		{
			get { return ModifiesCurrentDocument ? CommandUndoType.EndUndoSequence : CommandUndoType.None; }
		}

		protected virtual bool ModifiesCurrentDocument
		{
			get { return true; }
		}

		protected virtual bool CreatesDocument
		{
			get { return false; }
		}

		protected virtual bool SupportsPdmExplorerMode
		{
			get { return false; }
		}

		protected internal virtual bool SupportsAnalysisOnlyMode
		{
			get { return false; }
		}

		protected virtual bool SupportsViewerControlMode
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the licence module the command needs; None when it needs none.
		/// </summary>
		protected virtual LicenseModule RequiredLicenseModule
		{
			get { return LicenseModule.None; }
		}

		/// <summary>
		/// Gets whether the licence is checked when the command starts; otherwise its dialogs check it on OK.
		/// </summary>
		protected internal virtual bool CheckProtectionBeforeInvoke
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the type of the command started once this one is accepted; a proposal command sets
		/// it to the command it proposes.
		/// </summary>
		protected internal virtual Type NextCommandType
		{
			get { return nextCommandType; }
			set { nextCommandType = value; }
		}

		/// <summary>
		/// Gets the full type name of the command started once this one is accepted.
		/// </summary>
		protected internal virtual string NextCommandFullName
		{
			get { return null; }
		}

		#endregion Properties

		#region Licence

		/// <summary>
		/// Gets whether the licence module of the command is licensed.
		/// </summary>
		public bool IsLicenseValid()
		{
			return IsLicenseValid(out CommandLicenseValidity _);
		}

		/// <summary>
		/// Gets whether the licence module of the command is licensed, and how.
		/// </summary>
		public bool IsLicenseValid(out CommandLicenseValidity outValidity)
		{
			GetRequiredLicenseModules(out LicenseModule[] lModules);
			outValidity = CommandLicenseValidity.Valid;
			if (lModules != null)
			{
				foreach (LicenseModule lModule in lModules)
				{
					if (!LicenseManager.IsValid(lModule))
					{
						outValidity = CommandLicenseValidity.Invalid;
						break;
					}
				}
			}
			return outValidity == CommandLicenseValidity.Valid;
		}

		/// <summary>
		/// Retrieves the licence modules the command needs, all of which must be licensed; by default
		/// <see cref="RequiredLicenseModule"/> alone.
		/// </summary>
		/// <param name="outModules">The required licence modules.</param>
		protected virtual void GetRequiredLicenseModules(out LicenseModule[] outModules)
		{
			outModules = new[] { RequiredLicenseModule };
		}

		/// <summary>
		/// Gets the padlock drawn over the icon of an unlicensed command.
		/// </summary>
		public static Icon GetProtectionIcon(Size inSize)
		{
			return new Icon(SystemIcons.Exclamation, inSize);
		}

		#endregion Licence

		#region Invocation

		/// <summary>
		/// Checks whether the command can start given the running commands.
		/// </summary>
		internal bool CheckInvokingMode(out string outComment)
		{
			outComment = null;
			Command lActive = ActiveCommand;

			switch (InvokingMode)
			{
				case CommandInvokingMode.OnlyStackable:
					if (lActive == null)
					{
						outComment = "This command needs a running command.";
						return false;
					}
					break;

				case CommandInvokingMode.StackableExclusive:
					foreach (Command lCommand in commands)
						if (lCommand.GetType() == GetType())
						{
							outComment = "This command is already running.";
							return false;
						}
					break;
			}

			return true;
		}

		/// <summary>
		/// Runs the initial command first when the command declares one; false while it runs.
		/// </summary>
		internal virtual bool ProcessInitialCommand()
		{
			return true;
		}

		/// <summary>
		/// Starts the command: checks its invoking mode and licence, cancels or suspends the running commands, stacks it
		/// and opens its undo sequence.
		/// </summary>
		/// <param name="inUndoPrefix">Text put before the name of the undo sequence, or null.</param>
		/// <param name="outFailureMessage">Why the command does not start.</param>
		protected virtual bool InitializeInvokation(string inUndoPrefix, out string outFailureMessage)
		{
			if (!CheckInvokingMode(out outFailureMessage))
				return false;

			if (CheckProtectionBeforeInvoke && !IsLicenseValid())
			{
				outFailureMessage = SX.Protection.Resources.Manager.GetString("UNLICENSED") + SX.Globalization.CultureInfo.LocalizedColon + " " + Name;
				Reporting.ReportWarning(outFailureMessage, Application.FullName);
				return false;
			}

			if (!ProcessInitialCommand())
				return false;

			ActiveCommandInitializing?.Invoke(this, EventArgs.Empty);

			if (InvokingMode == CommandInvokingMode.Interrupting && !Application.CancelCommands())
			{
				outFailureMessage = "The running command cannot be canceled.";
				return false;
			}

			previousDocument = Application.CurrentDocument;
			lastDialogAccepted = null;
			isEnding = false;
			result = CommandResult.None;
			suspendedCommand = ActiveCommand;
			commands.Add(this);
			invokingState = CommandInvokingState.Invoking;

			if (UndoType != CommandUndoType.None && previousDocument != null)
			{
				UndoSequence.Start((inUndoPrefix ?? string.Empty) + Name, false);
				startsUndoSequence = true;
			}

			Trace.WriteTimeAndLine("COMMAND STARTED: " + GetType().FullName);
			ActiveCommandChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Ends the invocation: a command whose dialogs are all closed ends as the last one did (accepted when it showed
		/// none), one with dialogs still shown waits for them.
		/// </summary>
		protected virtual void TerminateInvokation()
		{
			if (invokingState != CommandInvokingState.Invoking)
				return;

			if (dialogs.Count != 0)
				invokingState = CommandInvokingState.InvokingAmodally;
			else if (lastDialogAccepted == false)
				NotifyCancel();
			else
				NotifyAccept();
		}

		/// <summary>
		/// Ends the command chain: starts the command waiting for this one, else, once this one is accepted, the command
		/// it declares to follow it. The acceptance is used once.
		/// </summary>
		internal void ProcessFinalCommand()
		{
			Command lNext = internalNextCommand;
			internalNextCommand = null;

			if (lNext == null && result == CommandResult.Accepted)
			{
				result = CommandResult.None;

				string lFullName = NextCommandFullName;
				if (string.IsNullOrEmpty(lFullName) && NextCommandType != null)
					lFullName = NextCommandType.FullName;
				if (!string.IsNullOrEmpty(lFullName))
					lNext = MenuCommandStore.CreateCommand(lFullName);
			}

			(lNext as MenuCommand)?.DoInvoke();
		}

		internal void SetInternalNextCommand(Command inCommand)
		{
			internalNextCommand = inCommand;
		}

		#endregion Invocation

		#region Notifications

		/// <summary>
		/// Accepts the command: its undo sequence ends, it leaves the stack, then the next command starts.
		/// </summary>
		protected internal virtual void NotifyAccept()
		{
			if (!commands.Contains(this) || isEnding)
				return;

			isEnding = true;

			if (startsUndoSequence)
			{
				if (UndoType == CommandUndoType.AcceptUndoSequence)
					UndoSequence.AcceptCurrent();
				else
					UndoSequence.End();
				startsUndoSequence = false;
			}

			result = CommandResult.Accepted;
			OnAccepted();
			Close();
			Trace.WriteTimeAndLine("COMMAND ACCEPTED: " + GetType().FullName);
			FinalizeOnAccepted();
			ProcessFinalCommand();
		}

		/// <summary>
		/// Cancels the command: its dialogs close, its undo sequence is undone and it leaves the stack.
		/// </summary>
		protected internal virtual void NotifyCancel()
		{
			if (!commands.Contains(this) || isEnding)
				return;

			isEnding = true;

			// Commands stacked over this one end first.
			while (ActiveCommand != this)
			{
				Command lActive = ActiveCommand;
				lActive.NotifyCancel();
				if (ActiveCommand == lActive)
					commands.Remove(lActive);
			}

			for (int i = dialogs.Count - 1; i >= 0 && i < dialogs.Count; i--)
				dialogs[i].NotifyClose(DialogClosureType.Forced);
			dialogs.Clear();

			if (startsUndoSequence)
			{
				UndoSequence.UndoCurrent();
				startsUndoSequence = false;
			}

			internalNextCommand = null;
			result = CommandResult.Canceled;
			OnCanceled();
			Close();
			Trace.WriteTimeAndLine("COMMAND CANCELED: " + GetType().FullName);
		}

		/// <summary>
		/// Reloads the command for a new run of its pinned dialog: the undo sequence done so far is kept and a new one opens.
		/// </summary>
		internal virtual void NotifyReload()
		{
			if (startsUndoSequence)
			{
				UndoSequence.End();
				UndoSequence.Start(Name, false);
			}
		}

		/// <summary>
		/// Called once an accepted command has left the stack.
		/// </summary>
		internal virtual void FinalizeOnAccepted()
		{
		}

		/// <summary>
		/// Called when a dialog of the command closes: once the last one is closed the command ends as it did, at once or,
		/// while the command is still being invoked (a modal dialog), when the invocation terminates.
		/// </summary>
		internal void NotifyDialogClosed(bool inAccepted)
		{
			if (dialogs.Count != 0 || !commands.Contains(this) || isEnding)
				return;

			lastDialogAccepted = inAccepted;
			if (invokingState == CommandInvokingState.Invoking)
				return;

			if (inAccepted)
				NotifyAccept();
			else
				NotifyCancel();
		}

		protected virtual void OnAccepted()
		{
		}

		protected virtual void OnCanceled()
		{
		}

		protected virtual void OnClosed(EventArgs e)
		{
		}

		private void Close()
		{
			commands.Remove(this);
			invokingState = CommandInvokingState.Invoked;
			OnClosed(EventArgs.Empty);
			ActiveCommandChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion Notifications

		#region Dialogs

		internal void StackDialog(Dialog inDialog)
		{
			if (!dialogs.Contains(inDialog))
				dialogs.Add(inDialog);
		}

		internal void RemoveDialog(Dialog inDialog)
		{
			dialogs.Remove(inDialog);
		}

		/// <summary>
		/// Hides a wizard dialog and shows its next one, at inLocation when given.
		/// </summary>
		internal void ShowNextDialog(Dialog inDialog, Point? inLocation)
		{
			ShowInstead(inDialog, inDialog.NextDialog, inLocation);
		}

		internal void ShowPreviousDialog(Dialog inDialog)
		{
			ShowInstead(inDialog, inDialog.PreviousDialog, null);
		}

		internal void ShowFirstDialog(Dialog inDialog)
		{
			Dialog lFirst = inDialog;
			while (lFirst.PreviousDialog != null)
				lFirst = lFirst.PreviousDialog;
			ShowInstead(inDialog, lFirst, null);
		}

		internal void ShowLastDialog(Dialog inDialog)
		{
			Dialog lLast = inDialog;
			while (lLast.NextDialog != null)
				lLast = lLast.NextDialog;
			ShowInstead(inDialog, lLast, null);
		}

		/// <summary>
		/// Hides inShown and shows inDialog: again if it was hidden, for the first time otherwise.
		/// </summary>
		private void ShowInstead(Dialog inShown, Dialog inDialog, Point? inLocation)
		{
			if (inDialog == null || inDialog == inShown)
				return;

			inShown.SuspendState = SuspendState.Hidden;

			if (inDialog.SuspendState == SuspendState.Hidden)
			{
				dialogs.Remove(inDialog);
				StackDialog(inDialog);
				inDialog.SuspendState = SuspendState.None;
			}
			else if (inDialog is DialogBox lDialogBox)
				lDialogBox.Show(inLocation);
			else
				inDialog.Show();
		}

		#endregion Dialogs

		#region Exceptions

		/// <summary>
		/// Gets the undoable exception inException is or wraps, or null.
		/// </summary>
		public static UndoableException IsUndoableException(Exception inException)
		{
			for (Exception lException = inException; lException != null; lException = lException.InnerException)
				if (lException is UndoableException lUndoable)
					return lUndoable;

			return null;
		}

		internal bool ProcessInvokeException(Exception inException)
		{
			return ProcessInvokeException(inException, false);
		}

		/// <summary>
		/// Handles an exception thrown while the command runs: an undoable exception is reported and cancels the command.
		/// With inIsReported the exception was already reported and the command is canceled whatever it is.
		/// </summary>
		/// <returns>True when the exception is handled.</returns>
		internal bool ProcessInvokeException(Exception inException, bool inIsReported)
		{
			UndoableException lUndoable = IsUndoableException(inException);

			if (lUndoable == null && !inIsReported)
				return false;

			if (lUndoable != null && !inIsReported)
			{
				Trace.WriteTimeAndLine("COMMAND EXCEPTION: " + GetType().FullName + ": " + lUndoable.Message);
				switch (lUndoable.ReportType)
				{
					case ReportType.Information: Reporting.ReportInformation(lUndoable.Message); break;
					case ReportType.Warning: Reporting.ReportWarning(lUndoable.Message); break;
					default: Reporting.ReportError(lUndoable.Message); break;
				}
			}

			if (commands.Contains(this))
				NotifyCancel();

			return true;
		}

		#endregion Exceptions

		#region Context Menu Delays

		internal static void StartCanDelay(MenuCommand inCommand)
		{
			canDelayWatch.Restart();
		}

		/// <summary>
		/// Gets whether the timed call was fast enough.
		/// </summary>
		internal static bool IsCanDelayValid(MenuCommand inCommand)
		{
			return canDelayWatch.ElapsedMilliseconds <= MaxCanDelayMilliseconds;
		}

		/// <summary>
		/// Traces a timed call of inCommand that was too slow.
		/// </summary>
		internal static void CheckAndReportCanDelay(MenuCommand inCommand, string inMethodName)
		{
			long lElapsed = canDelayWatch.ElapsedMilliseconds;
			if (lElapsed > MaxCanDelayMilliseconds)
				Trace.WriteTimeAndLine(string.Format("{0}.{1} took {2} ms.", inCommand.GetType().FullName, inMethodName, lElapsed));
		}

		#endregion Context Menu Delays

		#region ICloneable

		/// <summary>
		/// Copies the command, not running and without dialogs.
		/// </summary>
		public virtual object Clone()
		{
			Command lClone = (Command)MemberwiseClone();
			lClone.invokingState = CommandInvokingState.Uninitialized;
			lClone.suspendedCommand = null;
			lClone.dialogs = new DialogList();
			lClone.internalNextCommand = null;
			lClone.previousDocument = null;
			lClone.startsUndoSequence = false;
			lClone.isEnding = false;
			lClone.lastDialogAccepted = null;
			lClone.result = CommandResult.None;
			return lClone;
		}

		#endregion ICloneable

		public override string ToString()
		{
			return GetType().FullName;
		}
	}
}
