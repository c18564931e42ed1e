using System.Windows.Forms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
   public class EnhancedContainer : CurrentErrorControl, IEnhancedContainer
   {
      // Private instance fields

      private bool isLoaded;
      private bool isClosed;
      private PromptManager promptManager;
      private VirtualKeyboardManager virtualKeyboardManager;
      private Font fontForFirstScale;
      private SuspendState suspendState;
      private Control suspendedFocusedControl;
      private bool isOnLoadEntered;
      private IEnhancedContainer parentEnhancedContainer;
      private List<IEnhancedContainer> childEnhancedContainers = new List<IEnhancedContainer>();
      private bool errorControlsRegistered;
      private bool isPostInitialized;
      private SizeF scaleFactor = new SizeF(1, 1);
      private string childCurrentError;

      // Public static methods

      /// <summary>
      /// Retrieves the EnhancedContainer that owns a given control.
      /// </summary>
      public static EnhancedContainer SearchEnhancedContainer(Control inControl)
      {
         // Returns the control itself when it is a container, otherwise the nearest container
         // above it, or null. A null argument throws when its Parent is read.
         EnhancedContainer containingEnhancedContainer = inControl as EnhancedContainer;
         return containingEnhancedContainer != null ? containingEnhancedContainer : EnhancedContainer.SearchParentEnhancedContainer(inControl);
      }

      /// <summary>
      /// Retrieves the parent EnhancedContainer that owns a given control.
      /// </summary>
      public static EnhancedContainer SearchParentEnhancedContainer(Control inControl)
      {
         {
            // Starts at the parent, so the control passed in is never returned.
            for (Control control = inControl.Parent; control != null; control = control.Parent)
            {
               EnhancedContainer enhancedControl = control as EnhancedContainer;
               if (enhancedControl != null)
                  return enhancedControl;
            }
         }
         return null;
      }

      // Internal static methods

      internal static void MakeControlsGarbageCollectable(Control inControl)
      {
         // A disposed control is skipped together with its whole subtree.
         if (inControl.IsDisposed)
            return;
         if (!(inControl is WebBrowser))
            inControl.AllowDrop = false;
         if (inControl.ContextMenuStrip != null)
         {
            // The menu is disposed and detached so the control no longer references it.
            inControl.ContextMenuStrip.Dispose();
            inControl.ContextMenuStrip = null;
         }
         foreach (Control control in inControl.Controls)
            MakeControlsGarbageCollectable(control);
      }

      /// <summary>
      /// A container registers its own error controls only if it manages them and is either a
      /// dialog or has no controlling container that manages them.
      /// </summary>
      internal static bool RegistersCurrentErrorControls(IEnhancedContainer inEnhancedContainer)
      {
         if (!inEnhancedContainer.ManagesCurrentErrorControls)
            return false;
         if (inEnhancedContainer is Dialog)
            return true;
         // An explicitly assigned parent takes precedence over the control tree. Without one, the
         // argument must be a Control.
         IEnhancedContainer controllingEnhancedContainer = inEnhancedContainer.ParentEnhancedContainer != null ? inEnhancedContainer.ParentEnhancedContainer
                                                                                                               : EnhancedContainer.SearchParentEnhancedContainer((Control)inEnhancedContainer);
         return controllingEnhancedContainer == null || !controllingEnhancedContainer.ManagesCurrentErrorControls;
      }

      // Public events

      [Category("ZalsaNia")]
      [Description("This event is raised when the control is about to be suspended.")]
      public event EventHandler Suspending;
      [Category("ZalsaNia")]
      [Description("This event is raised when the control is resumed.")]
      public event EventHandler Resumed;
      [Category("ZalsaNia")]
      [Description("This event is raised when the control is about to be closed.")]
      public event CancelEventHandler Closing;
      [Category("ZalsaNia")]
      [Description("This event is raised when the control is closed.")]
      public event EventHandler Closed;

      // Public instance constructors

      public EnhancedContainer()
      {
         // Captures the font in effect at construction. The first AutoScale uses it as the
         // baseline it scales from.
         this.fontForFirstScale = this.Font;
         this.isPostInitialized = false;
      }

      // Public instance methods

      /// <summary>
      /// Is this control loaded ?
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public virtual bool IsLoaded
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = this.isLoaded;
            }
            return result;
         }
      }

      /// <summary>
      /// This variable is set after the first call to OnClose.
      /// If OnClose if called again, this variable is not modified.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IsClosed
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = this.isClosed;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      internal bool ErrorControlsRegistered
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = this.errorControlsRegistered;
            }
            return result;
         }
      }

      internal bool IsPostInitialized
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = this.isPostInitialized;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public virtual bool CanAccept(out string outError)
      {
         // outError is always null here. The result alone signals refusal.
         outError = null;
         if (this.ManagesCurrentErrorControls)
         {
            // A managing container refuses until its error controls are registered and while any
            // current error remains.
            if (!this.errorControlsRegistered)
               return false;
            if (this.CurrentError != null)
               return false;
         }
         return true;
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public virtual SizeF ScaleFactor
      {
         get
         {
            SizeF result;
            try
            {
            }
            finally
            {
               result = this.scaleFactor;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      protected internal virtual bool ManagesAutomaticScaling
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      protected internal virtual bool PresetsControlValues
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      protected internal virtual bool RestoresControlValues
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      protected internal virtual bool RestoresControlValue(IPresettableControl inPreset)
      {
         return this.RestoresControlValues;
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(true)]
      public virtual bool ManagesCurrentErrorControls
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = true;
            }
            return result;
         }
      }

      public override bool ShowsErrorIcon
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      protected internal virtual bool ManagesPrompts
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      internal PromptManager PromptManager
      {
         get
         {
            // Created on first use through the overridable factory.
            if (this.promptManager == null)
               this.promptManager = this.MakePromptManager();
            return this.promptManager;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      protected internal bool ManagesVirtualKeyboard
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               // Taken from the application setting and not overridable.
               result = Application.ManagesVirtualKeyboard;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      internal VirtualKeyboardManager VirtualKeyboardManager
      {
         get
         {
            if (this.virtualKeyboardManager == null)
               this.virtualKeyboardManager = this.MakeVirtualKeyboardManager();
            return this.virtualKeyboardManager;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      protected virtual bool AutoScalesBounds
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               // True only when Dialog is set. Otherwise AutoScale puts the original bounds back
               // after scaling.
               result = this.Dialog != null;
            }
            return result;
         }
      }

      /// <summary>
      /// (calls base method)
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public new bool Enabled
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = base.Enabled;
            }
            return result;
         }
         set
         {
            base.Enabled = value;
         }
      }

      /// <summary>
      /// (calls base method)
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public new bool IsShown
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = base.IsShown;
            }
            return result;
         }
         set
         {
            base.IsShown = value;
         }
      }

      /// <summary>
      /// (calls base method)
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public new string ToolTipText
      {
         get
         {
            string result;
            try
            {
            }
            finally
            {
               result = base.ToolTipText;
            }
            return result;
         }
         set
         {
            base.ToolTipText = value;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      internal bool IsOnLoadEntered
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = this.isOnLoadEntered;
            }
            return result;
         }
      }

      /// <summary>
      /// Parent enhanced container.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      IEnhancedContainer IEnhancedContainer.ParentEnhancedContainer
      {
         get
         {
            IEnhancedContainer result;
            try
            {
            }
            finally
            {
               result = this.parentEnhancedContainer;
            }
            return result;
         }
         set
         {
            this.parentEnhancedContainer = value;
         }
      }

      /// <summary>
      /// The child enhanced containers.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      List<IEnhancedContainer> IEnhancedContainer.ChildEnhancedContainers
      {
         get
         {
            List<IEnhancedContainer> result;
            try
            {
            }
            finally
            {
               result = this.childEnhancedContainers;
            }
            return result;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      protected virtual bool SelectsFirstSelectableControl
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = false;
            }
            return result;
         }
      }

      /// <summary>
      /// True by default, so a closed container is disposed on a later idle pass.
      /// </summary>
      internal virtual bool IsDisposedOnClosure
      {
         get
         {
            bool result;
            try
            {
            }
            finally
            {
               result = true;
            }
            return result;
         }
      }

      /// <summary>
      /// Suspended state. When a container is suspended, all its controls are disabled and hidden. When suspended, no events are fired (Load and Close events are not called)
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      internal virtual SuspendState SuspendState
      {
         get
         {
            SuspendState result;
            try
            {
            }
            finally
            {
               result = this.suspendState;
            }
            return result;
         }
         set
         {
            // Setting the current state again raises nothing.
            if (this.suspendState == value)
               return;
            SuspendState previousState = this.suspendState;
            this.suspendState = value;
            // Leaving Resumed raises Suspending while the container still reports itself loaded.
            // It then clears the loaded state and remembers the focused control only if focus lies
            // inside this container.
            if (previousState == SuspendState.Resumed)
            {
               this.OnSuspending(EventArgs.Empty);
               this.SetLoadedState(false);
               if (this.ContainsFocus)
                  this.suspendedFocusedControl = ZalsaNia.Kernel.WX.Controls.Tools.SearchFocus(this);
               else
                  this.suspendedFocusedControl = null;
            }
            else if (this.suspendState == SuspendState.Resumed)
            {
               if (this.suspendedFocusedControl != null)
                  this.suspendedFocusedControl.Focus();
               this.SetLoadedState(true);
               this.OnResumed(EventArgs.Empty);
            }
         }
      }

      internal void SetLoadedState(bool inIsLoaded)
      {
         this.isLoaded = inIsLoaded;
      }

      /// <summary>
      /// Call OnClosing, effectively close the container and fire the OnCLose event. If OnClosing sets the Cancel member of the parameter, this method does not close.
      /// </summary>
      public virtual bool NotifyClose()
      {
         CancelEventArgs args = new CancelEventArgs();
         this.OnClosing(args);
         // A cancelled close returns false and leaves every registration in place.
         if (args.Cancel)
            return false;
         this.NotifyCloseRaw();
         return true;
      }

      internal virtual void NotifyCloseRaw()
      {
         // In the designer nothing is torn down, IsClosed stays false and Closed is not raised.
         if (this.IsDesigned)
            return;
         // Removes the post-initialize hook in case the container closes before its first idle
         // pass.
         System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle_ForPostInitialize);
         if (this.ManagesPrompts)
            this.UnregisterPromptProviders();
         if (this.ManagesVirtualKeyboard)
            this.UnregisterVirtualKeyboardProviders();
         CurrentErrorControlManager.UnregisterControls((IEnhancedContainer)this);
         if (this.ManagesAutomaticScaling)
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(this.SystemEvents_UserPreferenceChanged);
         this.SetLoadedState(false);
         // Set before OnClosed so Closed handlers already see IsClosed as true.
         this.isClosed = true;
         this.OnClosed(EventArgs.Empty);
         // Disposal is deferred to an idle pass, so Closed handlers and the message being
         // processed still work on a live control.
         if (this.IsDisposedOnClosure)
            System.Windows.Forms.Application.Idle += new EventHandler(this.Application_IdleForDispose);
      }

      private void Application_IdleForDispose(object sender, EventArgs e)
      {
         // While a modal dialog is showing, the handler stays attached and retries on a later idle
         // pass.
         if (Application.IsShowingModalDialog)
            return;
         // Detached before Dispose so the container is disposed only once.
         System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_IdleForDispose);
         this.Dispose();
      }

      protected override void Dispose(bool disposing)
      {
         // Only on explicit disposal are drop targets and context menus stripped and error
         // controls unregistered.
         if (disposing)
         {
            EnhancedContainer.MakeControlsGarbageCollectable((Control)this);
            CurrentErrorControlManager.UnregisterControls((IEnhancedContainer)this);
         }
         base.Dispose(disposing);
         // After disposal, collection of this object is checked when checking is on. Dialogs whose
         // command is in Debug development state are exempt.
         if (!disposing || !ZalsaNia.Kernel.SX.GC.IsCheckingOn)
            return;
         ZalsaNia.Kernel.WX.Dialogs.Dialog dialog = this as ZalsaNia.Kernel.WX.Dialogs.Dialog;
         if (dialog != null && dialog.Command != null && dialog.Command.DevelopmentState == CommandDevelopmentState.Debug)
            return;
         ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected((object)this);
      }

      /// <summary>
      /// How this control looks depends on the current Windows font, and the size of the original font it was developed at. This, this control must be scaled to its new size.
      /// </summary>
      protected virtual void AutoScale()
      {
         // Bounds are captured before scaling so they can be put back when AutoScalesBounds is
         // false. Scale() would otherwise have resized the container itself along with its
         // children.
         Rectangle initialBounds = this.Bounds;
         // This method does its own scaling, so it refuses to run when Windows Forms automatic
         // scaling is also active.
         if (this.AutoScaleMode != AutoScaleMode.None)
            throw new Exception("Automatic scaling requires AutoScaleMode to be set to None in control: " + this.GetType().FullName);
         float widthScale;
         // The first call measures against the font captured in the constructor, then drops it.
         // Later calls compare against the current Font, which the first call set to
         // Application.Font. Example: a design font 13 px high and an application font 16 px high
         // give 16 / 13 ≈ 1.23.
         if (this.fontForFirstScale != null)
         {
            widthScale = (float)Application.Font.GetHeight() / (float)this.fontForFirstScale.GetHeight();
            this.fontForFirstScale = (Font)null;
         }
         else
            widthScale = (float)Application.Font.GetHeight() / (float)this.Font.GetHeight();
         // The factor is never below the Windows scale factor. With the 1.23 above and a Windows
         // factor of 1.5, the factor used is 1.5, applied equally to width and height.
         float scaleFactor = (float)System.Math.Max((double)widthScale, DpiHelper.WindowsScaleFactor);
         this.scaleFactor = new SizeF(scaleFactor, scaleFactor);
         this.SuspendLayout();
         this.Font = Application.Font;
         this.Scale(this.scaleFactor);
         this.ResumeLayout(false);
         if (this.AutoScalesBounds)
            return;
         this.Bounds = initialBounds;
      }

      /* Windows system events management */

      private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
      {
         // Only Window preference changes trigger rescaling.
         if (e.Category != UserPreferenceCategory.Window)
            return;
         this.AutoScale();
      }

      /* Prompt management */

      private void RegisterPromptProviders()
      {
         this.PromptManager.RegisterPromptProviders(this);
      }

      private void UnregisterPromptProviders()
      {
         this.PromptManager.UnregisterPromptProviders(this);
      }

      internal virtual PromptManager MakePromptManager()
      {
         return new PromptManager();
      }

      /* Virtual keyboard management */

      private void RegisterVirtualKeyboardProviders()
      {
         this.VirtualKeyboardManager.RegisterVirtualKeyboardProviders(this);
      }

      private void UnregisterVirtualKeyboardProviders()
      {
         this.VirtualKeyboardManager.UnregisterVirtualKeyboardProviders(this);
      }

      internal virtual VirtualKeyboardManager MakeVirtualKeyboardManager()
      {
         return new VirtualKeyboardManager();
      }

      /* Value preset management */

      protected internal void SavePresetValues()
      {
         if (!this.PresetsControlValues)
            return;
         ValuePreseter.SaveValues(this);
      }

      protected internal void RestorePresetValues()
      {
         if (!this.PresetsControlValues)
            return;
         ValuePreseter.RestoreValues(this);
      }

      protected virtual void PostInitialize()
      {
         this.isPostInitialized = true;
      }

      public virtual void UpdateAll()
      {
         if (this.IsDesigned)
            return;
         if (this.ManagesPrompts)
         {
            // Unregistering before registering makes the manager reflect the current set of
            // controls.
            this.UnregisterPromptProviders();
            this.RegisterPromptProviders();
         }
         if (this.ManagesVirtualKeyboard)
         {
            this.UnregisterVirtualKeyboardProviders();
            this.RegisterVirtualKeyboardProviders();
         }
         EnhancedContainer enhancedContainer = this;
         // A dialog that manages error controls resets itself. Any other container resets the
         // outermost managing container above it, itself included. If there is none, nothing is
         // reset.
         if (!this.ManagesCurrentErrorControls || !(this is ZalsaNia.Kernel.WX.Dialogs.Dialog))
            enhancedContainer = this.SearchDeepestParentEnhancedContainer((Control)this);
         if (enhancedContainer == null)
            return;
         this.ResetErrorControlManager(enhancedContainer);
      }

      protected void ResetErrorControlManager(EnhancedContainer inContainer)
      {
         // Order matters: the old registration is dropped, the current controls are registered,
         // then their state is refreshed.
         CurrentErrorControlManager.UnregisterControls((IEnhancedContainer)inContainer);
         CurrentErrorControlManager.RegisterControls(inContainer);
         CurrentErrorControlManager.UpdateControls(inContainer);
      }

      private EnhancedContainer SearchDeepestParentEnhancedContainer(Control inControl)
      {
         EnhancedContainer enhancedContainer = null;
         // Starts at the control itself and keeps overwriting the match, so the outermost managing
         // container wins.
         for (Control control = inControl; control != null; control = control.Parent)
         {
            EnhancedContainer containerControl = control as EnhancedContainer;
            if (containerControl != null && containerControl.ManagesCurrentErrorControls)
               enhancedContainer = containerControl;
         }
         return enhancedContainer;
      }

      protected override void OnHandleCreated(EventArgs e)
      {
         // Scaling happens before the base class raises HandleCreated, and never in the designer.
         if (!this.IsDesigned && this.ManagesAutomaticScaling)
            this.AutoScale();
         base.OnHandleCreated(e);
      }

      protected override void OnCreateControl()
      {
         // By the time the base call returns, OnLoad must have gone through this class's override.
         // The exception catches a derived OnLoad that skips base.OnLoad.
         base.OnCreateControl();
         if (!this.isOnLoadEntered)
            throw new Exception("OnLoad() override of " + this.GetType().FullName + " doesn't call base.OnLoad() method.");
         // The loaded state is set even in the designer. Everything below runs only at run time.
         this.SetLoadedState(true);
         if (this.IsDesigned)
            return;
         EnhancedContainer.InvalidatePaneLayouts(this);
         if (EnhancedContainer.RegistersCurrentErrorControls((IEnhancedContainer)this))
         {
            CurrentErrorControlManager.RegisterControls(this);
            // Set between registration and update. CanAccept refuses while this flag is false.
            this.errorControlsRegistered = true;
            CurrentErrorControlManager.UpdateControls(this);
         }
         if (this.ManagesAutomaticScaling)
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(this.SystemEvents_UserPreferenceChanged);
         // PostInitialize is deferred to the first idle pass after the control is created.
         System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle_ForPostInitialize);
      }

      private void Application_Idle_ForPostInitialize(object sender, EventArgs e)
      {
         // Detached first so PostInitialize runs once, even when it throws.
         System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle_ForPostInitialize);
         try
         {
            this.PostInitialize();
         }
         catch (Exception ex)
         {
            // A failure in a dialog that has a command goes to that command. It is rethrown with
            // its original stack when there is no command or the command does not handle it.
            ZalsaNia.Kernel.WX.Dialogs.Dialog dialog = this as ZalsaNia.Kernel.WX.Dialogs.Dialog;
            if (dialog != null && dialog.Command != null)
            {
               if (!dialog.Command.ProcessInvokeException(ex))
                  throw;
            }
            else
               throw;
         }
      }

      /// <summary>
      /// This method preforms a layout invalidation on all PaneLayoutControl within a control.
      /// </summary>
      private static void InvalidatePaneLayouts(Control inControl)
      {
         IPaneLayoutControl paneLayoutControl = inControl as IPaneLayoutControl;
         // Descent stops at a pane layout control that manages its own layout. Its children are
         // not visited.
         if (paneLayoutControl != null && paneLayoutControl.ManagesLayout)
         {
            paneLayoutControl.InvalidateLayout();
         }
         else
         {
            foreach (Control control in inControl.Controls)
               EnhancedContainer.InvalidatePaneLayouts(control);
         }
      }

      protected override void OnLoad(EventArgs e)
      {
         // Recorded before anything else. OnCreateControl throws if it is never set.
         this.isOnLoadEntered = true;
         if (!this.IsDesigned)
         {
            if (this.ManagesPrompts)
               this.RegisterPromptProviders();
            // Remembered values are restored after prompt providers are registered and before
            // keyboard providers are. The call does nothing unless PresetsControlValues is true.
            this.RestorePresetValues();
            if (this.ManagesVirtualKeyboard)
               this.RegisterVirtualKeyboardProviders();
            if (this.SelectsFirstSelectableControl)
            {
               // Only direct children are considered, ordered by TabIndex. Radio buttons and check
               // boxes are skipped. For a duplicate TabIndex the later control in Controls wins.
               SortedDictionary<int, Control> controlsInTabOrder = new SortedDictionary<int, Control>();
               foreach (Control control in this.Controls)
               {
                  if (control.CanSelect && !(control is ZalsaNia.Kernel.WX.Controls.RadioButton) && !(control is ZalsaNia.Kernel.WX.Controls.CheckBox))
                     controlsInTabOrder[control.TabIndex] = control;
               }
               // Only the control with the lowest TabIndex is selected. If none qualifies, focus
               // is left alone.
               foreach (Control control in controlsInTabOrder.Values)
               {
                  control.Select();
                  break;
               }
            }
         }
         // Load is raised last, so its handlers see prompts, restored values and keyboard
         // providers already in place.
         base.OnLoad(e);
      }

      /// <summary>
      /// CAUTION: this override must be called by derived class (but the derived OnClosing must not be called in constructor)
      /// Preferably, the derived class should call OnClosing at the beginning of the derived implementation of OnClosing.
      /// </summary>
      protected internal virtual void OnClosing(CancelEventArgs e)
      {
         // A local copy keeps the raise safe if a handler unsubscribes meanwhile.
         CancelEventHandler closingEventHandler = this.Closing;
         if (closingEventHandler == null)
            return;
         closingEventHandler((object)this, e);
      }

      protected virtual void OnClosed(EventArgs e)
      {
         // Keyboard providers are removed and the keyboard hidden before Closed handlers run.
         if (this.ManagesVirtualKeyboard)
         {
            this.VirtualKeyboardManager.UnregisterVirtualKeyboardProviders((IEnhancedContainer)this);
            Application.HideVirtualKeyboard();
         }
         EventHandler closedEventHandler = this.Closed;
         if (closedEventHandler == null)
            return;
         closedEventHandler((object)this, e);
      }

      /// <summary>
      /// Called when control is about to be suspended.
      /// </summary>
      protected virtual void OnSuspending(EventArgs e)
      {
         EventHandler suspendingEventHandler = this.Suspending;
         if (suspendingEventHandler == null)
            return;
         suspendingEventHandler((object)this, e);
      }

      /// <summary>
      /// Called when control was suspended and is being resumed.
      /// </summary>
      protected virtual void OnResumed(EventArgs e)
      {
         EventHandler resumedEventHandler = this.Resumed;
         if (resumedEventHandler == null)
            return;
         resumedEventHandler((object)this, e);
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         Rectangle bounds = this.ClientRectangle;
         // A client area with zero width or height paints nothing at all.
         if (bounds.Width == 0 || bounds.Height == 0)
            return;
         base.OnPaintBackground(e);
         if (!this.IsDesigned)
            return;
         // Width and height minus one keep the design-time outline inside the client area.
         e.Graphics.DrawRectangle(ZalsaNia.Kernel.WX.Drawing.Pens.Gray, 0, 0, bounds.Width - 1, bounds.Height - 1);
      }

      public void RestorePresetValue(IPresettableControl inControl)
      {
         ValuePreseter.RestoreValue(this, inControl);
      }

      public void SavePresetValue(Control inControl)
      {
         ValuePreseter.SaveValue(this, inControl);
      }

      string IEnhancedContainer.ChildCurrentError
      {
         get
         {
            return this.childCurrentError;
         }
         set
         {
            // The error is recomputed only when the child error actually changes.
            if (this.childCurrentError == value)
               return;
            this.childCurrentError = value;
            this.UpdateCurrentError();
         }
      }

      protected override bool UpdateCurrentError(out string outError)
      {
         // The reported error is whatever a child last set, or null.
         outError = this.childCurrentError;
         return false;
      }
   }
}
