/*
 * Builds and shows a right-click context menu for one control from commands in the global command
 * store and, optionally, from the active dialog's buttons and controls. Each eligible MenuCommand
 * is asked whether it can fill the menu for the control; if so, it calls back AddCommand or
 * AddSubCommand, which file it into named sections. Commands whose context group doesn't match the
 * active group are filed into a submenu named after the other group. ShowContextMenuStrip clears
 * earlier state and raises the creating and created events around CreateContextMenuStrip, which
 * turns the sections into menu items and may prepend OK/Next/Cancel entries. After the strip
 * closes, clearing is deferred to an application idle moment with no modal dialog showing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.ToolStrips;
using Button = ZalsaNia.Kernel.WX.Controls.Button;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using MenuStrip = ZalsaNia.Kernel.WX.ToolStrips.MenuStrip;
using RadioButton = ZalsaNia.Kernel.WX.Controls.RadioButton;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using ToolStripSeparator = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;
using GC = System.GC;

namespace ZalsaNia.Kernel.WX.Menus
{
  [ZalsaNiaControlKernelPublicAPI]
  public class ContextMenuMaker : IDisposable
  {
    /// <summary>
    /// Section that gathers the dialog's controls, with the dialog text as its extension text.
    /// </summary>
    internal const string DialogSectionName = "Dialog";
    /// <summary>
    /// Default sub section inside submenus built by AddSubCommand and for commands that aren't at
    /// the standard level.
    /// </summary>
    public const string GlobalSectionName = "Global";
    public const string FinalSectionName = "Final";

    /// <summary>
    /// Static events raised by every instance around CreateContextMenuStrip. The created event
    /// fires even if creation throws, because it is raised in a finally block.
    /// </summary>
    internal static event EventHandler ContextMenuStripCreating;
    internal static event EventHandler ContextMenuStripCreated;

    /// <summary>
    /// Shared by all instances. It is set when a menu is about to show, and reset to null when
    /// nothing is shown or after the deferred clear.
    /// </summary>
    private static Control currentControl;

    public static Control CurrentControl => currentControl;

    private Control control;
    private ContextMenuStrip contextMenuStrip;
    /// <summary>
    /// Filled by AddCommand, AddSubCommand and AddContextMenuControls, and emptied by Clear before
    /// each build.
    /// </summary>
    private ContextMenuSectionMakerList sectionsMakers;

    private bool showsDialogEntries;

    public event EventHandler ContextMenuStripClosed;

    /// <summary>
    /// When inAutoHandleMouseClick is true, right-clicks on the control show the menu at the mouse
    /// position.
    /// </summary>
    public ContextMenuMaker(Control inControl, bool inAutoHandleMouseClick, bool inShowsDialogEntries)
    {
      control = inControl;
      sectionsMakers = new ContextMenuSectionMakerList();

      if (inAutoHandleMouseClick)
      {
        control.MouseClick += OnControl_MouseClick;
      }
      showsDialogEntries = inShowsDialogEntries;
    }


    internal ContextMenuSectionMakerList SectionsMakers => sectionsMakers;

    /// <summary>
    /// Gets the control associated to this <see cref="ContextMenuMaker"/>.
    /// </summary>
    public Control Control => control;

    protected ContextMenuStrip ContextMenuStrip
    {
      get => contextMenuStrip;
      set => contextMenuStrip = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog entries should be automatically added.
    /// </summary>
    public bool ShowsDialogEntries
    {
      get => showsDialogEntries;
      set => showsDialogEntries = value;
    }


    /// <summary>
    /// Clear all.
    /// </summary>
    protected void Clear()
    {
      // Empties the sections before disposing the strip. It runs before each build and again on
      // the idle pass after the strip closes.
      sectionsMakers.Clear();

      if (ContextMenuStrip != null)
      {
        ContextMenuStrip.Dispose();
        ContextMenuStrip = null;
      }
    }

    public void AddCommand(MenuCommand inCommand, string inSectionName)
    {
      AddCommand(inCommand, inSectionName, null);
    }

    /// <summary>
    /// Standard-level commands need a priority in [0, 1000], which becomes their sort key in the
    /// section. Other levels go to an "Others" submenu at priority 1001, which is just past that
    /// range.
    /// </summary>
    public void AddCommand(MenuCommand inCommand, string inSectionName, string inSectionExtensionText)
    {
      if (inCommand.CustomContextMenuLevel == ContextMenuLevel.Standard)
      {
        // For example, a priority of -1 or 1001 throws an exception that names the command's type.
        if (inCommand.ContextMenuPriority < 0 || 1000 < inCommand.ContextMenuPriority)
        {
          throw new Exception($"The following command has a ContextMenuPriority outside [0, 1000] range: {inCommand.GetType().FullName}");
        }

        // The command is in the current context when the active group is All or when a bitwise AND
        // of the two group flag sets is non-zero.
        if (Application.ActiveMenuContextGroup == ContextGroup.All ||
            (Application.ActiveMenuContextGroup & inCommand.SupportedContextGroups) != 0)
        {
          ContextMenuSectionMaker section = sectionsMakers.FindOrCreateSectionMaker(inSectionName, inSectionExtensionText);
          section.Items.InsertSorted(new CommandMenuItem(inCommand), inCommand.ContextMenuPriority);
        }
        else
        {
          // A command outside the current context goes into a "ContextGroup" section, inside a
          // submenu at priority 1 named for the other group. That name is the "Cam" resource when
          // the active group is Cad, and the "Cad" resource otherwise.
          string subMenuName = null;
          if (Application.ActiveMenuContextGroup == ContextGroup.Cad)
          {
            subMenuName = Resources.Manager.GetString("Cam");
          }
          else
          {
            subMenuName = Resources.Manager.GetString("Cad");
          }

          ContextMenuSectionMaker unsupportedSection = sectionsMakers.FindOrCreateSectionMaker("ContextGroup", null);
          SubMenuItem subMenu = FindOrCreateSubMenuItem(unsupportedSection, subMenuName, 1);

          ContextMenuSectionMaker section = subMenu.SectionsMakers.FindOrCreateSectionMaker(inSectionName, inSectionExtensionText);
          section.Items.InsertSorted(new CommandMenuItem(inCommand), inCommand.ContextMenuPriority);
        }
      }
      else
      {
        // The outer section name is kept, and the command is nested under the "Others" submenu in
        // its Global sub section.
        AddSubCommand(inCommand, inSectionName, inSectionExtensionText, Resources.Manager.GetString("Others"), 1001, GlobalSectionName);
      }
    }

    public void AddSubCommand(MenuCommand inCommand, string inSectionName, string inSectionExtensionText, string inSubMenuName)
    {
      AddSubCommand(inCommand, inSectionName, inSectionExtensionText, inSubMenuName, inCommand.ContextMenuPriority, GlobalSectionName);
    }

    /// <summary>
    /// The resulting path is: optional ContextGroup section &gt; other-group submenu &gt;
    /// inSectionName section &gt; inSubMenuName submenu &gt; inSubSectionName section &gt; command.
    /// Only the last step sorts by the command's own priority.
    /// </summary>
    public void AddSubCommand(MenuCommand inCommand, string inSectionName, string inSectionExtensionText, string inSubMenuName, int inSubMenuPriority, string inSubSectionName)
    {
      ContextMenuSectionMaker section = null;
      SubMenuItem subMenu = null;
      if (Application.ActiveMenuContextGroup == ContextGroup.All ||
          (Application.ActiveMenuContextGroup & inCommand.SupportedContextGroups) != 0)
      {
        section = sectionsMakers.FindOrCreateSectionMaker(inSectionName, inSectionExtensionText);
      }
      else
      {
        string subMenuName = null;
        if (Application.ActiveMenuContextGroup == ContextGroup.Cad)
        {
          subMenuName = Resources.Manager.GetString("Cam");
        }
        else
        {
          subMenuName = Resources.Manager.GetString("Cad");
        }

        section = sectionsMakers.FindOrCreateSectionMaker("ContextGroup", null);

        subMenu = FindOrCreateSubMenuItem(section, subMenuName, 1);
        section = subMenu.SectionsMakers.FindOrCreateSectionMaker(inSectionName, inSectionExtensionText);
      }

      // An existing submenu with the same text in this section is reused, so several commands can
      // share one submenu.
      subMenu = FindOrCreateSubMenuItem(section, inSubMenuName, inSubMenuPriority);
      section = subMenu.SectionsMakers.FindOrCreateSectionMaker(inSubSectionName, null);
      section.Items.InsertSorted(new CommandMenuItem(inCommand), inCommand.ContextMenuPriority);
    }

    /// <summary>
    /// Does a linear search for the first SubMenuItem whose Text exactly equals inSubMenuName. A
    /// submenu that is found keeps its original priority, and inSubMenuPriority only applies when a
    /// new one is created.
    /// </summary>
    private SubMenuItem FindOrCreateSubMenuItem(
      ContextMenuSectionMaker inSection,
      string inSubMenuName,
      int inSubMenuPriority)
    {
      /// Find sub menu.
      SubMenuItem subMenu = null;
      foreach (MenuItem item in inSection.Items)
      {
        subMenu = item as SubMenuItem;

        if (subMenu != null && subMenu.Text == inSubMenuName)
        {
          break;
        }

        // Resets the variable so that, if the loop ends without a match, a SubMenuItem with a
        // different name seen last doesn't leak out as a result.
        subMenu = null;
      }

      if (subMenu == null)
      {
        subMenu = new SubMenuItem();
        subMenu.Text = inSubMenuName;
        inSection.Items.InsertSorted(subMenu, inSubMenuPriority);
      }

      // Set on both the found and the new submenu each time.
      subMenu.MenuItems.PropertyName = MenuItemListPropertyName.ContextMenuSectionItems;

      return subMenu;
    }

    /// <summary>
    /// Walks the top-level sections in list order and skips every section whose license check
    /// fails, together with its submenus. A separator goes before a section only when items already
    /// exist, so the list never starts with one. For example, section A with two items followed by
    /// section B with one item and hidden text gives A1, A2, separator, B1.
    /// </summary>
    private MenuItemList MakeMenuItems()
    {
      MenuItemList items = new MenuItemList();

      foreach (ContextMenuSectionMaker sectionMaker in sectionsMakers)
      {
        if (sectionMaker.IsLicenseValid())
        {
          // insert separator
          if (items.Count != 0)
          {
            items.Add(new SeparatorMenuItem());
          }

          if (sectionMaker.IsTextVisible)
          {
            items.Add(new SectionMenuItem(sectionMaker));
          }

          items.AddRange(sectionMaker.Items);

          // Fills the item lists of this section's submenus so they are ready when the strip is
          // built.
          MakeSubMenuItems(sectionMaker);
        }
      }

      return items;
    }

    /// <summary>
    /// Makes all items in a section and all its subsections.
    /// </summary>
    private static void MakeSubMenuItems(ContextMenuSectionMaker section)
    {
      foreach (MenuItem item in section.Items)
      {
        SubMenuItem subMenu = item as SubMenuItem;
        if (subMenu != null)
        {
          foreach (ContextMenuSectionMaker subSectionMaker in subMenu.SectionsMakers)
          {
            // insert separator
            if (subMenu.MenuItems.Count != 0)
            {
              subMenu.MenuItems.Add(new SeparatorMenuItem());
            }

            if (subSectionMaker.IsTextVisible)
            {
              subMenu.MenuItems.Add(new SectionMenuItem(subSectionMaker));
            }

            subMenu.MenuItems.AddRange(subSectionMaker.Items);

            MakeSubMenuItems(subSectionMaker);
          }
        }
      }
    }

    /// <summary>
    /// Creates the new <see cref="ContextMenuStrip"/>, but do not show it.
    /// Override this method to disable, hide or remove some buttons, just before the menu is shown.
    /// </summary>
    protected virtual void CreateContextMenuStrip()
    {
      // For the PDM tree view only, pending PDM client messages are processed first. On an
      // UndoableException the error is reported and creation stops, so after Clear no strip exists
      // and nothing is shown.
      if (control is ZalsaNia.Kernel.WX.Pdm.Tree.TreeView)
      {
        // Update PDM client.
        IPdmClient client = PdmClientStore.CurrentPdmClient;
        if (client != null && client.IsStarted == true)
        {
          try
          {
            client.TreatMessages();
          }
          catch (UndoableException e)
          {
            SX.UI.Reporting.ReportError(e.Message);
            return;
          }
        }
      }

      // Dialog controls are collected before any command is queried.
      if (showsDialogEntries)
      {
        // Add buttons of the dialog.
        AddContextMenuControls(Application.ActiveDialog);
      }

      // Ensures that only the first UndoableException across all commands is reported.
      bool reported = false;

      // Query commands for submenus.
      foreach (Command command in MenuCommandStore.Commands)
      {
        MenuCommand menuCommand = command as MenuCommand;

        // Skips commands flagged as stocked in the context menu and commands in the Debug
        // development state.
        if (menuCommand != null &&
            menuCommand.CustomIsInContextMenuStock == false &&
            menuCommand.DevelopmentState != CommandDevelopmentState.Debug)
        {
          try
          {
            // CanFillContextMenu is timed. If the delay check fails, it is called again with fresh
            // timing and the delay is reported, so it can run twice and the second result is used.
            Command.StartCanDelay(menuCommand);
            bool canFillContextMenu = menuCommand.CanFillContextMenu(control);

            if (Command.IsCanDelayValid(menuCommand) == false)
            {
              Command.StartCanDelay(menuCommand);
              canFillContextMenu = menuCommand.CanFillContextMenu(control);
              Command.CheckAndReportCanDelay(menuCommand, nameof(MenuCommand.CanFillContextMenu));
            }

            if (canFillContextMenu == false)
            {
              continue;
            }

            // The command adds its entries by calling back AddCommand or AddSubCommand on this
            // maker.
            menuCommand.FillContextMenu(control, this);
          }
          catch (UndoableException e)
          {
            if (!reported)
            {
              reported = true;

              // A PDM was disconnected
              SX.UI.Reporting.ReportError(e.Message);
            }
          }
        }
      }

      // First make all items (ToolStripItem) in all sections without making sub menus (ToolStripDropDown) because we need them to FindOrCreateSubMenu.
      var items = MakeMenuItems();

      /// Create context menu.
      if (ContextMenuStrip != null)
      {
        // Any previous strip is closed and disposed before it is replaced.
        ContextMenuStrip.Close();
        ContextMenuStrip.Dispose();
      }

      ContextMenuStrip = new ContextMenuStrip();

      ContextMenuStrip.AppendMenuItems(items);

      // Add buttons of the diaog
      if (showsDialogEntries == false)
      {
        return;
      }

      Dialog dialog = Application.ActiveDialog;

      if (dialog != null)
      {
        // The separator is inserted at index 0 first, and Cancel and then OK/Next are also
        // inserted at 0. The final order is OK/Next, Cancel, separator, then the other items. The
        // separator is only added when items exist and at least one button entry will follow.
        if (ContextMenuStrip.Items.Count != 0)
        {
          if ((dialog.IsAcceptButtonVisible && (dialog.AcceptButtonState == DialogAcceptButtonState.OK || dialog.AcceptButtonState == DialogAcceptButtonState.Next))
          || dialog.IsCancelButtonVisible)
          {
            ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
          }
        }

        if (dialog.IsCancelButtonVisible)
        {
          ContextMenuStrip.Items.Insert(0, new ToolStripMenuItem(Resources.Manager.GetString("Cancel")));
          ContextMenuStrip.Items[0].Image = Dialogs.Tools.GetCancelBitmap(MenuStrip.DefaultImageSize);
          ContextMenuStrip.Items[0].Click += OnContextMenuStripCancel;
        }

        if (dialog.IsAcceptButtonVisible)
        {
          if (dialog.AcceptButtonState == DialogAcceptButtonState.OK || dialog.AcceptButtonState == DialogAcceptButtonState.Next)
          {
            string caption = string.Empty;
            Image image = null;

            // The entry is enabled according to CanAccept, and its reason output is discarded.
            bool enabled = dialog.CanAccept(out _);

            if (dialog.AcceptButtonState == DialogAcceptButtonState.OK)
            {
              caption = Resources.Manager.GetString("OK");
              Command command = dialog.Command;
              // A disabled OK whose command skips the protection check before invoke and has an
              // invalid license gets the not-authorized bitmap variant.
              bool isNotAuthorized = !enabled && command != null && !command.CheckProtectionBeforeInvoke && !command.IsLicenseValid();
              image = Dialogs.Tools.GetOkBitmap(MenuStrip.DefaultImageSize, isNotAuthorized);
            }
            else if (dialog.AcceptButtonState == DialogAcceptButtonState.Next)
            {
              caption = Resources.Manager.GetString("Next");
              image = Dialogs.Tools.GetNextBitmap(MenuStrip.DefaultImageSize);
            }

            ContextMenuStrip.Items.Insert(0, new ToolStripMenuItem(caption));
            ContextMenuStrip.Items[0].Image = image;
            ContextMenuStrip.Items[0].Enabled = enabled;
            ContextMenuStrip.Items[0].Click += OnContextMenuStripOk;
          }
        }
      }
    }

    /// <summary>
    /// Show <see cref="ContextMenuStrip"/>.
    /// </summary>
    /// <param name="inLocation">The location where the top-left corner of the context menu strip is placed. The point must be given in coordinate regarding to the underlying control.</param>
    public void ShowContextMenuStrip(Point inLocation)
    {
      // Set before Clear and the creating event, so handlers can read CurrentControl during the
      // build.
      currentControl = control;

      Clear();

      ContextMenuStripCreating?.Invoke(this, EventArgs.Empty);
      try
      {
        CreateContextMenuStrip();
      }
      finally
      {
        ContextMenuStripCreated?.Invoke(this, EventArgs.Empty);
      }

      // The strip is shown only when it has items, and in that case the close handlers are
      // attached once for this showing.
      if (ContextMenuStrip != null && ContextMenuStrip.Items != null && ContextMenuStrip.Items.Count != 0)
      {
        ContextMenuStrip.Closing += ContextMenuStrip_Closing;
        ContextMenuStrip.Closed += contextMenuStrip_Closed;
        // Drops an idle clear still pending from an earlier close, so it can't dispose the strip
        // that is about to open.
        System.Windows.Forms.Application.Idle -= Application_IdleForClear;

        // inLocation is in the control's client coordinates and is converted to screen coordinates
        // here.
        Point location = control.PointToScreen(inLocation);
        ContextMenuStrip.Show(location);
      }
      else
      {
        // Nothing to show.
        currentControl = null;
      }
    }

    /// <summary>
    /// Fills the sections without clearing them first and without delay timing, and it includes
    /// commands stocked in the context menu. UndoableExceptions are silently ignored. The result
    /// maps each command to its section path text and context menu level.
    /// </summary>
    internal Dictionary<MenuCommand, Tuple<string, ContextMenuLevel>> GetAvailableMenuCommands()
    {
      // Query commands for submenus.
      foreach (Command command in MenuCommandStore.Commands)
      {
        MenuCommand menuCommand = command as MenuCommand;

        if (menuCommand != null &&
            menuCommand.DevelopmentState != CommandDevelopmentState.Debug)
        {
          try
          {
            if (menuCommand.CanFillContextMenu(control) == false)
            {
              continue;
            }

            menuCommand.FillContextMenu(control, this);
          }
          catch (UndoableException)
          {
          }
        }
      }

      Dictionary<MenuCommand, Tuple<string, ContextMenuLevel>> menuCommands = new Dictionary<MenuCommand, Tuple<string, ContextMenuLevel>>();
      MakeAvailableMenuCommands(sectionsMakers, menuCommands, string.Empty);

      return menuCommands;
    }

    /// <summary>
    /// Builds the path text as it recurses. For example, parent "Edit" and section "Copy" give
    /// "Edit &gt; Copy", and if either part is empty no " &gt; " is added. When a command appears
    /// more than once, its first occurrence wins.
    /// </summary>
    private void MakeAvailableMenuCommands(ContextMenuSectionMakerList inSectionsMakers, Dictionary<MenuCommand, Tuple<string, ContextMenuLevel>> ioMenuCommands, string inParentSectionText)
    {
      foreach (ContextMenuSectionMaker sectionMaker in inSectionsMakers)
      {
        if (sectionMaker.IsLicenseValid())
        {
          string parentSectionText = inParentSectionText;
          if (!string.IsNullOrEmpty(inParentSectionText) && !string.IsNullOrEmpty(sectionMaker.Text))
          {
            parentSectionText += " > ";
          }
          parentSectionText += sectionMaker.Text;

          foreach (MenuItem item in sectionMaker.Items)
          {
            CommandMenuItem commandItem = item as CommandMenuItem;
            if (commandItem != null)
            {
              MenuCommand command = commandItem.Command;
              // Keeps a command only if it is shown and is either enabled or not hidden when
              // disabled.
              if ((command.IsShown) && (!command.IsHiddenWhenDisabled || command.IsEnabled))
              {
                if (!ioMenuCommands.ContainsKey(command))
                {
                  ioMenuCommands.Add(command, new Tuple<string, ContextMenuLevel>(parentSectionText, command.ContextMenuLevel));
                }
              }
            }
            else
            {
              SubMenuItem subMenuCommand = item as SubMenuItem;
              if (subMenuCommand != null)
              {
                MakeAvailableMenuCommands(subMenuCommand.SectionsMakers, ioMenuCommands, parentSectionText);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles close event of the <see cref="ContextMenuStrip" />.
    /// </summary>
    private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      /// Remove event.
      ContextMenuStrip.Closing -= ContextMenuStrip_Closing;

      // If control has focus, ContextMenuStrip must not be closed.
      Control focus = Controls.Tools.SearchFocus(ContextMenuStrip);

      if (focus is System.Windows.Forms.ComboBox)
      {
        e.Cancel = true;
      }
    }
    private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      /// Remove event.
      ContextMenuStrip.Closed -= contextMenuStrip_Closed;

      // Raises the public closed event, then defers Clear to the next idle pass.
      this.OnContextMenuStripClosed(EventArgs.Empty);

      System.Windows.Forms.Application.Idle += Application_IdleForClear;
    }
    protected virtual void OnContextMenuStripClosed(EventArgs e)
    {
      ContextMenuStripClosed?.Invoke(this, e);
    }

    private void Application_IdleForClear(object sender, EventArgs e)
    {
      // While a modal dialog is showing, the handler stays subscribed and retries on a later idle
      // pass, so the sections and strip stay alive.
      if (Application.IsShowingModalDialog)
      {
        return;
      }

      System.Windows.Forms.Application.Idle -= Application_IdleForClear;

      Clear();

      currentControl = null;
    }


    #region Context menu symbols

    /// <summary>
    /// A null dialog adds nothing.
    /// </summary>
    private void AddContextMenuControls(Dialog inDialog)
    {
      if (inDialog == null)
        return;

      // Add buttons of the diaog
      AddContextMenuControls(inDialog, inDialog);
    }

    /// <summary>
    /// Walks the dialog's control tree. A control qualifies if it and its parents are shown, it is
    /// enabled, and it is an IContextMenuControl with IsInContextMenu set. Qualifying controls are
    /// added and not descended into, while other controls have their children walked.
    /// </summary>
    private void AddContextMenuControls(Dialog inDialog, IControl inControl)
    {
      if (inControl == null)
        return;

      if (Controls.Tools.IsControlAndParentsShown(inControl)
        && ((Control)inControl).Enabled
        && inControl is IContextMenuControl
        && ((IContextMenuControl)inControl).IsInContextMenu)
      {
        // Buttons are added as the same instance, and every other qualifying control is hosted as
        // a fresh copy built from its template.
        if (inControl is Button button)
        {
          ((IContextMenuControl)button).IsShownInContextMenu = true;

          // In one dialog, all buttons is put together under "Dialog" section.
          ContextMenuSectionMaker section = sectionsMakers.FindOrCreateSectionMaker(DialogSectionName, inDialog.Text);
          section.Items.Add(new ButtonLikeMenuItem(button));
        }
        else
        {
          // Create a new instance.
          System.Reflection.ConstructorInfo constructorInfo = inControl.GetType().GetConstructor(Type.EmptyTypes);
          if(constructorInfo == null)
            throw new Exception("No default constructor for creating hosted control.");

          IContextMenuControl hostedControl = constructorInfo.Invoke(null) as IContextMenuControl;
          hostedControl.IsShownInContextMenu = true;
          hostedControl.InitializeFromTemplate(inControl as Control);

          // find or create section
          ContextMenuSectionMaker section = sectionsMakers.FindOrCreateSectionMaker(DialogSectionName, inDialog.Text);

          // Radio buttons are grouped by their parent's Name. One without a parent is skipped, and
          // an empty parent name only produces a trace line.
          if (hostedControl is RadioButton)
          {
            // Group radio buttons under their parent control.
            var parent = ((Control)inControl).Parent;
            if(parent == null)
            {
              return;
            }

            if(string.IsNullOrEmpty(parent.Name))
            {
              Trace.WriteTimeAndLine(
                "The name of the container is empty. As it is used to determine radio buttons group, the behavior in the context menu might be incorrect.");
            }

            section.Items.Add(new RadioButtonMenuItem((RadioButton)hostedControl, parent.Name, section));
          }
          else
          {
            // The flag tells the menu item whether the template control is an IPromptControl.
            section.Items.Add(new ControlHostMenuItem((Control)hostedControl, inControl is IPromptControl));
          }
        }
      }

      else
      {
        foreach (Control child in ((Control)inControl).Controls)
        {
          AddContextMenuControls(inDialog, child as IControl);
        }
      }
    }

    /// <summary>
    /// Copies the hosted copy's state back into its template control through
    /// InitializeFromTemplate, then hides the strip.
    /// </summary>
    private void HostedControl_EditingValueChanged(object sender, EventArgs e)
    {
      // Commit changes and close.
      if (sender is IContextMenuControl contextMenuControl)
      {
        ((IContextMenuControl)contextMenuControl.TemplateControl).InitializeFromTemplate(contextMenuControl as Control);
      }

      ContextMenuStrip.Hide();
    }

    #endregion

    #region Events 

    private void OnControl_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        ShowContextMenuStrip(e.Location);
      }
    }

    private void OnContextMenuStripOk(object sender, EventArgs e)
    {
      // Acts on the dialog that is active at click time.
      if (Application.ActiveDialog != null)
      {
        Application.ActiveDialog.NotifyAccept();
      }
    }

    private void OnContextMenuStripCancel(object sender, EventArgs e)
    {
      if (Application.ActiveDialog != null)
      {
        Application.ActiveDialog.NotifyCancel();
      }
    }

    #endregion

    #region Dispose pattern 

    /// <summary>
    /// Disposes the instance and releases all associated resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the strip if one exists and sets the field to null.
    /// </summary>
    protected virtual void Dispose(bool inDisposing)
    {
      if (ContextMenuStrip != null)
      {
        ContextMenuStrip.Dispose();
        ContextMenuStrip = null;
      }
    }

    #endregion Dispose pattern
  }
}
