using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Designers;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Color = System.Drawing.Color;
using Icon = System.Drawing.Icon;
using Math = System.Math;
using MenuCommand = ZalsaNia.Kernel.WX.Commands.MenuCommand;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	/// This class represents a modal or modeless dialog box in ZalsaNia.
	/// </summary>
	[ToolboxItem(false), Designer(typeof(DialogBoxDesigner), typeof(IRootDesigner))]
	public class DialogBox : Dialog
	{
		bool isModal;
		bool showInTaskbar;
		bool isSizable = true;
		bool controlBox = true;
		Timer focusTimer;
		Control lastFocusedControl;
		bool showsDialogToolStrip = true;
		bool isPane;
		bool isPaneDocked;
		DockingState paneDockedSide = DockingState.Left;
		Icon icon;
		bool isClosingRaised;
		FormWindowState windowState;
		IntPtr parentDialogHandle = IntPtr.Zero;

		/// <summary>
		/// This event is raised when the dialog enters resizing mode.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the dialog enters resizing mode.")]
		public event EventHandler ResizeBegin;

		/// <summary>
		/// This event is raised when the dialog exits resizing mode.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the dialog exits resizing mode.")]
		public event EventHandler ResizeEnd;

		/// <summary>
		/// Constructor required for DialogBoxDesigner class.
		/// </summary>
		protected DialogBox()
		{
		}

		/// <overloads>
		/// <summary>
		/// Creates a new isntance of DialogBox class.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Creates a new instance of DialogBox class.
		/// </summary>
		/// <param name="inCommand">Parent command of this dialog box.</param>
		public DialogBox(Command inCommand)
			: this(inCommand, null, null)
		{
		}

		/// <summary>
		/// Creates a new instance of DialogBox class.
		/// </summary>
		/// <param name="inCommand">Parent command of this dialog box.</param>
		/// <param name="inDocument">Current document of this dialog box.</param>
		public DialogBox(Command inCommand, IDocument inDocument)
			: this(inCommand, inDocument, null)
		{
		}

		/// <summary>
		/// Creates a new instance of DialogBox class.
		/// </summary>
		/// <param name="inCommand">Parent command of this dialog box.</param>
		/// <param name="inDocument">Current document of this dialog box.</param>
		/// <param name="inFirstSequenceName">Name of the sequences managed in this dialog box which must occur first.</param>
		public DialogBox(Command inCommand, IDocument inDocument, string inFirstSequenceName)
			: base(inCommand, inDocument, inFirstSequenceName)
		{
			this.windowState = FormWindowState.Normal;

			this.BackColor = (Color)WX.Drawing.Colors.DialogBackColor;
			this.ForeColor = (Color)WX.Drawing.Colors.DialogTextColor;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Icon Icon
		{
			get
			{
				return this.icon;
			}

			set
			{
				this.icon = value;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the dialog box is modal.
		/// </summary>
		/// <value>True if the dialog box is modal.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsModal
		{
			get
			{
				return this.isModal;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal DialogBoxContainer DialogBoxContainer
		{
			get
			{
				return Parent as DialogBoxContainer;
			}
		}

		/// <summary>
		/// Gets the scale factor between actual screen size drawing, and unscaled drawing (what you use to displayed drawing code uses).
		/// </summary>
		/// <value>The scale factor of this dialog box.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public sealed override SizeF ScaleFactor
		{
			get
			{
				// Without a container the dialog draws unscaled.
				if (DialogBoxContainer != null)
				{
					return DialogBoxContainer.ScaleFactor;
				}

				return new SizeF(1, 1);
			}
		}

		/// <summary>
		/// Tells or sets whether the dialog box is sizable.
		/// </summary>
		/// <value>
		/// True if the dialog box is sizable. 
		/// False if the dialog box is not sizable.
		/// </value>
		[Category("ZalsaNia"), Description("Tells or sets whether the dialog box is sizable."), DefaultValue(true)]
		public bool IsSizable
		{
			get
			{
				return this.isSizable;
			}

			set
			{
				this.isSizable = value;
			}
		}

		/// <summary>
		/// Gets whether the dialog box keeps its preset location when shown.
		/// </summary>
		/// <value>True if the dialog box keeps its preset location.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PresetsLocation
		{
			get
			{
				return true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size ContainerMinimumSize
		{
			get
			{
				// The container limits exist only after Show or ShowDialog has parented the
				// dialog.
				if (DialogBoxContainer == null)
				{
					throw new Exception("Dialog box hasn't got a parent container.");
				}

				return DialogBoxContainer.MinimumSize;
			}

			set
			{
				if (DialogBoxContainer == null)
				{
					throw new Exception("Dialog box hasn't got a parent container.");
				}

				DialogBoxContainer.MinimumSize = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size ContainerMaximumSize
		{
			get
			{
				if (DialogBoxContainer == null)
				{
					throw new Exception("Dialog box hasn't got a parent container.");
				}

				return DialogBoxContainer.MaximumSize;
			}

			set
			{
				if (DialogBoxContainer == null)
				{
					throw new Exception("Dialog box hasn't got a parent container.");
				}

				DialogBoxContainer.MaximumSize = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dialog box is 
		/// displayed in the Windows taskbar.
		/// </summary>
		/// <value>
		/// True if the dialog box is displayed in the Windows taskbar; 
		/// otherwise, False. The default is False.
		/// </value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowInTaskbar
		{
			get
			{
				return this.showInTaskbar;
			}

			set
			{
				this.showInTaskbar = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsDialogToolStrip
		{
			get
			{
				return this.showsDialogToolStrip;
			}

			set
			{
				this.showsDialogToolStrip = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual string SerializationPrefix
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Indicates whether a control box is displayed in the caption bar of the form.
		/// </summary>
		/// <value>
		/// True if the dialog box should have a control box; otherwise, False. The default is True.
		/// </value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(true)]
		public bool ControlBox
		{
			get
			{
				return this.controlBox;
			}

			set
			{
				this.controlBox = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]
		public bool LosesFocusOutsideBounds
		{
			get
			{
				return this.focusTimer != null;
			}

			// Stops any existing timer before replacing it. Setting true twice creates a new timer
			// without disposing the old one.
			set
			{
				if (this.focusTimer != null)
				{
					this.focusTimer.Stop();
				}

				if (value)
				{
					this.focusTimer = new Timer();
					this.focusTimer.Interval = 200;
					this.focusTimer.Tick += this.focusTimer_Tick;
					this.focusTimer.Start();
				}
				else
				{
					// Dispose.
					if (this.focusTimer != null)
					{
						this.focusTimer.Tick -= this.focusTimer_Tick;
						this.focusTimer.Dispose();
					}

					this.focusTimer = null;
				}
			}
		}

		/// <summary>
		/// Polls every 200 ms while this dialog is active. When the cursor leaves both the
		/// container and the dialog's children, focus is parked on the document form and the
		/// focused control is remembered. When the cursor returns, that control gets focus back.
		/// </summary>
		private void focusTimer_Tick(object sender, EventArgs e)
		{
			if (Application.ActiveDialog != this)
			{
				return;
			}

			if (DialogBoxContainer == null)
			{
				return;
			}

			Control child = GetChildAtPoint(PointToClient(Cursor.Position));

			if (DialogBoxContainer.Bounds.Contains(Cursor.Position) || child != null)
			{
				if (this.lastFocusedControl != null)
				{
					this.lastFocusedControl.Focus();
					this.lastFocusedControl = null;
				}
			}
			else if (this.lastFocusedControl == null)
			{
				// A remembered control is kept only until the cursor returns, so focus is restored
				// once per exit.
				this.lastFocusedControl = WX.Controls.Tools.SearchFocus(this);

				if (this.lastFocusedControl != null)
				{
					Application.ActiveDocumentForm.Focus();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating wether dialog should be disposed when it is closed
		/// </summary>
		internal override bool IsDisposedOnClosure
		{
			get
			{
				return false;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPane
		{
			get
			{
				return this.isPane;
			}

			set
			{
				// Border style and close behaviour depend on IsPane when the container is built,
				// so IsPane cannot change once the dialog is loaded.
				if (IsLoaded)
				{
					throw new Exception("Cannot be changed when dialog is loaded.");
				}

				this.isPane = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPaneDocked
		{
			get
			{
				// A full-screen main window always reports the pane as floating, whatever was
				// stored.
				if (Application.Window.IsInFullScreen)
				{
					return false;
				}

				return this.isPaneDocked;
			}

			set
			{
				this.isPaneDocked = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DockingState PaneDockedSide
		{
			get
			{
				return this.paneDockedSide;
			}

			set
			{
				this.paneDockedSide = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool AutoScales
		{
			get
			{
				return true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsClosingRaised
		{
			get
			{
				return this.isClosingRaised;
			}

			set
			{
				this.isClosingRaised = value;
			}
		}

		#region SuspendState functionality.
		/// <summary>
		/// Gets or sets the current suspension state.
		/// </summary>
		internal override SuspendState SuspendState
		{
			get
			{
				return base.SuspendState;
			}

			set
			{
				// Setting the same state again is a no-op, so the visibility side effects below
				// run only on a real transition.
				if (base.SuspendState == value)
				{
					return;
				}

				SuspendState previousState = base.SuspendState;
				base.SuspendState = value;

				switch (base.SuspendState)
				{
					case SuspendState.None:
						if (DialogBoxContainer == null)
						{
							return;
						}

						if (!DialogBoxContainer.Visible)
						{
							DialogBoxContainer.Visible = true;
						}

						break;

					// Panes are suspended by hiding their container, which a modal loop would not
					// allow. DialogBoxContainer must not be null here, since it is dereferenced
					// without a check.
					case SuspendState.Hidden:
						if (DialogBoxContainer.Modal)
						{
							throw new NotSupportedException("A DialogBox must be modeless in order to be suspended, use Show() instead of ShowDialog().");
						}

						DialogBoxContainer.Hide();

						break;

					case SuspendState.Default:
						// Only a Hidden-to-Default transition makes the container visible again.
						// Other states coming into Default leave visibility unchanged.
						if (previousState == SuspendState.Hidden)
						{
							// We are not using DialogBoxContainer.Show() because we don't want it called IsPaneDocked dance.
							if (!DialogBoxContainer.Visible)
							{
								DialogBoxContainer.Visible = true;
							}
						}

						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the window state.
		/// </summary>
		/// <value>
		/// The window state. The default is <see cref="FormWindowState.Normal"/>.
		/// </value>
		public FormWindowState WindowState
		{
			// While a container exists it owns the state. The field only keeps a requested state
			// until OnCreateControl applies it.
			get
			{
				if (DialogBoxContainer != null)
				{
					return DialogBoxContainer.WindowState;
				}

				return this.windowState;
			}

			set
			{
				if (DialogBoxContainer != null)
				{
					DialogBoxContainer.WindowState = value;
				}
				else
				{
					this.windowState = value;
				}
			}
		}


		/// <summary>
		/// Sets the handler of the parent Dialog of
		/// this dialog.
		/// </summary>
		public IntPtr ParentDialogHandle
		{
			set
			{
				this.parentDialogHandle = value;
			}
		}

		#region Show functions.
		public sealed override void Show()
		{
			Show(null);
		}

		/// <summary>
		/// Shows the dialog box as a modeless window.
		/// </summary>
		public void Show(Point? inLocation)
		{
			this.isModal = false;

			if (Command != null)
			{
				Command.StackDialog(this);
			}
			else
			{
				throw new Exception("No command for the following dialog: " + GetType().FullName);
			}

			DialogBoxContainer dialogBoxContainer = new DialogBoxContainer(this, IsPane ? DialogBoxBorderStyle.Pane : DialogBoxBorderStyle.Normal, ShowsDialogToolStrip);
			dialogBoxContainer.Owner = Application.ActiveDocumentForm;
			dialogBoxContainer.ShowInTaskbar = ShowInTaskbar;
			dialogBoxContainer.MaximizeBox = IsSizable;

			if (Icon == null)
			{
				if (Command is MenuCommand)
				{
					// The modeless path asks for a DPI-scaled 16x16 icon, while the modal path
					// asks for a fixed 16x16. The icon is cached in Icon, so whichever path runs
					// first decides the size for later shows.
					Icon = ((MenuCommand)Command).GetIcon(DpiHelper.GetScaledBitmapSize(new Size(16, 16)));
				}
			}

			if (Icon != null)
			{
				dialogBoxContainer.Icon = this.Icon;
				dialogBoxContainer.ShowIcon = true;
			}
			else
			{
				dialogBoxContainer.ShowIcon = false;
			}

			// The container is shown before the placement code below, so Location here is where
			// Windows put it. The screen test then checks that position, and the dialog is
			// recentered if it lies outside every screen.
			dialogBoxContainer.Show(Application.ActiveDocumentForm);
			dialogBoxContainer.StartPosition = FormStartPosition.Manual;

			bool inScreen = false;

			foreach (Screen screen in Screen.AllScreens)
			{
				// Only the top-left corner is tested, so a window that is partly off-screen still
				// counts as visible.
				inScreen = inScreen || screen.Bounds.Contains(dialogBoxContainer.Location);
			}

			if (inLocation != null)
			{
				dialogBoxContainer.Location = (Point)inLocation;
			}
			else
			{
				// Centers over active document form if the location is not preset or lies outside all screens.
				if (!IsPane && Application.ActiveDocumentForm != null)
				{
					if (!PresetsLocation || !inScreen)
					{
						// Centers over the active document form. For a 1000x800 form at (100,50)
						// and a 400x300 container, this gives (100+300, 50+250) = (400,300). When
						// the container is larger than the form, the result can fall left of or
						// above the form.
						dialogBoxContainer.Location = new Point(Application.ActiveDocumentForm.Location.X + (Application.ActiveDocumentForm.Width - dialogBoxContainer.Width) / 2, Application.ActiveDocumentForm.Location.Y + (Application.ActiveDocumentForm.Height - dialogBoxContainer.Height) / 2);
					}
				}
			}
		}

		/// <summary>
		/// Re-shows the dialog box as a modeless window, preserving its former location despite anything.
		/// </summary>
		/// <exception cref="Exception">Thrown when IsPane is false.</exception>
		public void ReShow()
		{
			// ReShow reuses the container kept hidden by NotifyCloseRaw, so only panes can use it.
			// No new container is created.
			if (!IsPane)
			{
				throw new Exception("IsPane must be true for re-showing a dialog box.");
			}

			this.isModal = false;

			if (Command != null)
			{
				if (Command.BelongsToHiddenCommandStack)
				{
					throw new Exception("Cannot ReShow a dialog belonging to hidden CommandStack.");
				}

				Command.StackDialog(this);
			}
			else
			{
				throw new Exception("No command for the following dialog: " + GetType().FullName);
			}

			if (EnhancedContainer.RegistersCurrentErrorControls(this))
			{
				CurrentErrorControlManager.RegisterControls(this);
				CurrentErrorControlManager.UpdateControls(this);
			}

			// Setting None makes the existing container visible again without going through Show.
			this.SuspendState = SuspendState.None;
		}

		internal void ShowFitted(Point inLocation, bool inCentered, bool inModal)
		{
			this.isModal = inModal;

			if (Command != null)
			{
				Command.StackDialog(this);
			}
			else
			{
				throw new Exception("No command for the following dialog: " + GetType().FullName);
			}

			DialogBoxContainer dialogBoxContainer = new DialogBoxContainer(this, DialogBoxBorderStyle.Fitted, false);
			dialogBoxContainer.Owner = Application.ActiveDocumentForm;
			dialogBoxContainer.ShowInTaskbar = ShowInTaskbar;

			if (inCentered)
			{
				dialogBoxContainer.CenterLocation = inLocation;
			}
			else
			{
				dialogBoxContainer.StartPosition = FormStartPosition.Manual;
				dialogBoxContainer.Location = inLocation;
			}

			if (inModal)
			{
				ShowDialogOnContainer(dialogBoxContainer);
			}
			else
			{
				dialogBoxContainer.Show(Application.ActiveDocumentForm);
			}
		}

		/// <summary>
		/// Shows the dialog box as a modal window.
		/// </summary>
		public DialogResult ShowDialog()
		{
			return ShowDialog(FormStartPosition.CenterParent, null, null, DialogBoxBorderStyle.Normal, false);
		}

		/// <summary>
		/// Shows the dialog box as a modal window.
		/// </summary>
		/// <param name="inLocation">Location of the dialog box.</param>
		public DialogResult ShowDialog(Point inLocation)
		{
			return ShowDialog(FormStartPosition.Manual, inLocation, null, DialogBoxBorderStyle.Normal, false);
		}

		/// <summary>
		/// Shows the dialog box as a modal window.
		/// </summary>
		/// <param name="inStartPosition">Position of the dialog box.</param>
		public DialogResult ShowDialog(FormStartPosition inStartPosition)
		{
			return ShowDialog(inStartPosition, null, null, DialogBoxBorderStyle.Normal, false);
		}

		internal DialogResult ShowDialog(Point? inCenteredLocation, DialogBoxBorderStyle inBorderStyle)
		{
			return ShowDialog(FormStartPosition.WindowsDefaultLocation, null, inCenteredLocation, inBorderStyle, false);
		}

		internal virtual DialogResult ShowDialog(FormStartPosition inStartPosition, Point? inLocation, Point? inCenteredLocation, DialogBoxBorderStyle inBorderStyle, bool inTopMost)
		{
			this.isModal = true;

			if (Command != null)
			{
				Command.StackDialog(this);
			}
			else
			{
				throw new Exception("No command for the following dialog: " + GetType().FullName);
			}

			DialogBoxContainer dialogBoxContainer = new DialogBoxContainer(this, inBorderStyle, this.showsDialogToolStrip);
			dialogBoxContainer.TopMost = inTopMost;
			dialogBoxContainer.ShowInTaskbar = this.showInTaskbar;
			dialogBoxContainer.MaximizeBox = this.IsSizable;
			dialogBoxContainer.StartPosition = inStartPosition;

			if (inLocation != null)
			{
				dialogBoxContainer.Location = (Point)inLocation;
			}
			else if (inCenteredLocation != null)
			{
				dialogBoxContainer.CenterLocation = inCenteredLocation;
			}

			if (Icon == null)
			{
				if (Command is MenuCommand)
				{
					Icon = ((MenuCommand)Command).GetIcon(new Size(16, 16));
				}
			}

			if (Icon != null)
			{
				dialogBoxContainer.Icon = this.Icon;
				dialogBoxContainer.ShowIcon = true;
			}
			else
			{
				dialogBoxContainer.ShowIcon = false;
			}

			DialogResult result = ShowDialogOnContainer(dialogBoxContainer);

			return result;
		}

		private DialogResult ShowDialogOnContainer(DialogBoxContainer inContainer)
		{
			DialogResult result;

			// A modal loop would block a non-interactive process forever. The dialog is therefore
			// cancelled without being shown, and a framed line is written to the trace so the log
			// records it.
			if (!ZalsaNia.Kernel.SX.UI.Application.AllowsUserInterface)
			{
				// Message window which CAN'T be displayed because IsUserInteractive is false!
				result = DialogResult.Cancel;

				string s = "Non user-interactive mode: MODAL DIALOGBOX CANCELED (automatic)";
				StringBuilder sb = new StringBuilder();

				// The frame line has as many '#' characters as the message, capped at 150. With
				// the 63-character message shown here, that gives 63 '#' characters.
				sb.Append('#', Math.Min(s.Length, 150));

				Trace.WriteTimeAndLine(sb.ToString());
				Trace.WriteTimeAndLine(s);
				Trace.WriteTimeAndLine(sb.ToString());

				// Stores Cancel on the dialog itself because no container ever ran to carry the
				// result back.
				this._dialogResult = result;
			}
			else if (this.parentDialogHandle != IntPtr.Zero)
			{
				// The handle may no longer match a live control, in which case FromHandle returns
				// null. The active document form is then used as owner instead.
				Control parentDialog = Control.FromHandle(this.parentDialogHandle);

				if (parentDialog != null)
				{
					result = inContainer.ShowDialog(parentDialog);
				}
				else
				{
					result = inContainer.ShowDialog(Application.ActiveDocumentForm);
				}
			}
			else
			{
				result = inContainer.ShowDialog(Application.ActiveDocumentForm);
			}

			// Runs after the modal loop has returned. This is also the path taken in
			// non-interactive mode. When no other dialog of the command remains stacked,
			// DoEventsAndLockUI runs before control goes back to the command.
			if (Command.Dialogs.Count == 0)
			{
				// This dialog was the last one of this command, we must unlock!
				Application.DoEventsAndLockUI();
			}

			return result;
		}
		#endregion

		internal override void NotifyCloseRaw(DialogClosureType inClosureType)
		{
			// Stops the focus timer first so that a Tick cannot arrive after the container is
			// gone.
			if (this.focusTimer != null)
			{
				this.focusTimer.Tick -= this.focusTimer_Tick;
				this.focusTimer.Dispose();
				this.focusTimer = null;
			}

			DialogBoxContainer dialogBoxContainer = DialogBoxContainer;

			if (dialogBoxContainer == null)
			{
				return;
			}

			// Sets the result before closing so a modal ShowDialog returns OK for Accepted and
			// Cancel for every other closure type.
			dialogBoxContainer.DialogResult = (inClosureType == DialogClosureType.Accepted) ? DialogResult.OK : DialogResult.Cancel;

			// A pane is only hidden, never closed. This keeps it alive for ReShow, and it is why
			// the Close call below skips panes.
			if (this.IsPane)
			{
				SuspendState = SuspendState.Hidden;
			}

			base.NotifyCloseRaw(inClosureType);

			if (dialogBoxContainer == null)
			{
				return;
			}
			else
			{
				// Turns validation off so that Close cannot be vetoed by a child control failing
				// validation while the dialog is being dismissed.
				dialogBoxContainer.AutoValidate = AutoValidate.Disable;

				if (!IsPane)
				{
					dialogBoxContainer.Close();
				}
			}
		}

		/// <summary>
		/// If this dialog is a pane dialog, close it. If it is not, it throws an exception.
		/// </summary>
		public void ClosePane()
		{
			if (!IsPane)
			{
				throw new NotSupportedException("Requires to be a pane dialog.");
			}

			if (DialogBoxContainer != null)
			{
				DialogBoxContainer.ClosePane();
			}
		}

		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			Invalidate(false);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.ParentChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Detaching the dialog from its container is refused while it is its command's only
			// stacked dialog.
			if (DialogBoxContainer == null && Command != null && Command.Dialogs.Contains(this) && Command.Dialogs.Count == 1)
			{
				throw new Exception("DialoBox cannot be removed from its DialogBoxContainer while dialog is still displayed by command.");
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.CreateControl method.
		/// </summary>
		protected override void OnCreateControl()
		{
			DialogBoxContainer dialogBoxContainer = DialogBoxContainer;

			if (dialogBoxContainer != null)
			{
				// A saved Maximized setting, keyed by type and SerializationPrefix, wins over the
				// state that was requested in code.
				if (Config.GetBoolValue(GetType(), SerializationPrefix + "Maximized", false))
				{
					dialogBoxContainer.WindowState = FormWindowState.Maximized;
				}
				else if (this.windowState != FormWindowState.Normal)
				{
					dialogBoxContainer.WindowState = this.windowState;
				}
			}

			base.OnCreateControl();
		}

		internal void WmEnterSizeMove(ref Message m)
		{
			OnResizeBegin(EventArgs.Empty);
		}

		internal void WmExitSizeMove(ref Message m)
		{
			OnResizeEnd(EventArgs.Empty);
		}

		protected virtual void OnResizeBegin(EventArgs e)
		{
			if (CanRaiseEvents)
			{
				if (ResizeBegin != null)
				{
					ResizeBegin(this, e);
				}
			}
		}

		protected virtual void OnResizeEnd(EventArgs e)
		{
			if (CanRaiseEvents)
			{
				if (ResizeEnd != null)
				{
					ResizeEnd(this, e);
				}
			}
		}

		/// <summary>
		/// This overridden method redefines the one in Control.
		/// This is a way to remove the automatic scroll of the dialog windows.
		/// </summary>
		/// <param name="activeControl">Not used</param>
		/// <returns>Always same location.</returns>
		protected override System.Drawing.Point ScrollToControl(Control activeControl)
		{
			// Returning the current origin keeps the view from scrolling when a child control
			// receives focus.
			return DisplayRectangle.Location;
		}
	}
}
