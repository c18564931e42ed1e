/*
 * Debugging command that shows a read-only report of the command chain starting at the suspended
 * command, the dialogs each command holds, help topics and the active document's types in a modal
 * dialog. With no suspended command it reports that and can still show help for a given control
 * key. Its shortcut exists only while diagnostics checking is on, and it stays usable while a
 * modal dialog is open.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using RichTextBox = ZalsaNia.Kernel.WX.Controls.RichTextBox;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// A command that displays the active command and dialog. Usefull for debugging purpose.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class ShowActiveCommand : MenuCommand
	{
      /// <summary>
      /// Optional help key of a control; joined to the suspended command's help key with a dot, or
      /// looked up alone when no command is suspended.
      /// </summary>
      private string controlKeyForHelp;

    /// <summary/>
    public ShowActiveCommand()
    {
      InvokingMode = CommandInvokingMode.Stackable;
    }

    /// <summary/>
    public ShowActiveCommand( string inControlKeyForHelp )
      : this()
    {
      this.controlKeyForHelp = inControlKeyForHelp;
    }

    /// <summary/>
    protected override bool NeedsCurrentDocument
    {
      get 
      {
        return false;
      }
    }

    /// <summary/>
    protected override bool ModifiesCurrentDocument
    {
      get 
      {
        return false;
      }
    }

    /// <summary/>
    protected override Keys ShortcutKey
    {
      get {

        // Ctrl+F1 is bound only when checking is on; otherwise Keys.None leaves the command
        // without a shortcut.
        if ( ZalsaNia.Kernel.SX.Diagnostics.Checking.IsOn )
          return Keys.F1 | Keys.Control;

        return Keys.None;
      }
    }

    /// <summary>
    /// True so the shortcut still fires while another command shows a modal dialog, which is when
    /// the report is most useful.
    /// </summary>
    internal override bool IsShortcutAllowedWithModalDialog
    {
      get
      {
        return true;
      }
    }

    /// <summary/>
    protected override bool SupportsPdmExplorerMode
    {
      get
      {
        return true;
      }
    }

    /// <summary/>
    protected override void Invoke()
    {
      DialogBox dialog = new DialogBox( this );
      RichTextBox text = new RichTextBox();

      if ( this.SuspendedCommand != null )
      {
        // Follows each command's SuspendedCommand link until null, writing one block per command.
        for ( Command command = this.SuspendedCommand; command != null; command = command.SuspendedCommand )
        {
          text.Text += "Command:  " + command.GetType().FullName + "\n";

          // Dialogs are listed from the highest index down, e.g. a count of 2 writes Dialog 1 then
          // Dialog 0.
          for ( int index = command.Dialogs.Count - 1; index >= 0; index-- )
            text.Text += "\tDialog " + index.ToString() + ":  " + command.Dialogs[ index ].GetType().FullName + "\n";

          text.Text += Environment.NewLine;
        }

        // Add help with SuspendedCommand.
        string help = HelpCommand.GetTopic( this.SuspendedCommand.KeyForHelp );
        text.Text += "Help: " + help;

        if ( !string.IsNullOrEmpty( this.controlKeyForHelp ) )
        {
          text.Text += Environment.NewLine;
          // Add dialog controle help with SuspendedCommand.
          string controlHelp = HelpCommand.GetTopic( this.SuspendedCommand.KeyForHelp + "." + this.controlKeyForHelp );
          text.Text += "Control Help: " + controlHelp;
        }
      }
      // If no SuspendedCommand, try to get control help.
      else
      {
        text.Text = "No active command!";

        if ( !string.IsNullOrEmpty( this.controlKeyForHelp ) )
        {
          text.Text += Environment.NewLine + Environment.NewLine;
          string controlHelp = HelpCommand.GetTopic( this.controlKeyForHelp );
          text.Text += "Control Help: " + controlHelp;
        }
      }

      // Appends the types of the active document, its window's factory and the window itself when
      // a document window is active.
      if ( Application.ActiveDocumentWindow != null )
      {
        text.Text += "\n\nActive Document:\n";
        text.Text += Application.ActiveDocument.GetType().FullName + "\n";
        text.Text += Application.ActiveDocumentWindow.Factory.GetType().FullName + "\n";
        text.Text += Application.ActiveDocumentWindow.GetType().FullName + "\n";
      }

      text.ReadOnly = true;
      text.Dock = DockStyle.Fill;
      text.ManagesCurrentError = false;

      dialog.Controls.Add( text );
      dialog.Text = "Active Command and Dialog";
      dialog.Size = new Size( 900, 160 );
      dialog.IsCancelButtonVisible = false;
      dialog.ShowDialog();
    }
	}
}
