/*
 * Debugging command that lists the menu commands that can be invoked and are not in debug state,
 * each marked with whether a localized help file exists. The lines are sorted and preceded by
 * totals, then shown read-only in a sizable modal dialog. Its Ctrl+Shift+F1 shortcut exists only
 * while diagnostics checking is on.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using RichTextBox = ZalsaNia.Kernel.WX.Controls.RichTextBox;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// A command that displays the list of commands. Usefull for debugging purpose.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class ShowCommandsListCommand : MenuCommand
	{
      /// <summary>
      /// Constructor.
      /// </summary>
      public ShowCommandsListCommand()
      {
        InvokingMode = CommandInvokingMode.Stackable;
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
        get
        {
          if ( ZalsaNia.Kernel.SX.Diagnostics.Checking.IsOn )
            return Keys.F1 | Keys.Shift | Keys.Control;

          return Keys.None;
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
        // Wait cursor covers the scan of the command store and help lookups; it is reset just
        // before the dialog opens.
        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        DialogBox dialog = new DialogBox( this );
        RichTextBox text = new RichTextBox();

        text.Text = "Help Exists \\ Full Name \\ Name (Category)\n\n";

        List<string> lines = new List<string>();
        int exists = 0;

        foreach ( MenuCommand command in MenuCommandStore.Commands )
        {
          // Skips commands with no invocation scope, a scope of type Never, or a Debug development
          // state.
          if ( ( command.InvokationScope != null ) && ( command.InvokationScope.Type != MenuCommandInvokationScopeType.Never ) && ( command.DevelopmentState != CommandDevelopmentState.Debug ) )
          {
            string key = command.GetType().FullName;

            string line = "";
            // Leading flag is 1 when a localized help path is found for the command type, else 0;
            // exists counts the 1s.
            if ( HelpCommand.GetLocalizedHelpPath( command.GetType() ) != null )
            {
              line += "1";
              exists++;
            }
            else
              line += "0";

            // Tab-separated line, e.g. "1\tNs.CopyCommand\tCopy (Edit)".
            line += "\t" + key + "\t" + command.Name + " (" + command.Category + ")\n";

            lines.Add( line );
          }
        }

        // Because each line starts with its flag, sorting puts every command without help before
        // those with help, each group ordered by full type name.
        lines.Sort();

        // First total counts listed commands, second those with help, e.g. 120 and 85 means 35
        // lack help.
        text.Text += "Number of Commands: " + lines.Count.ToString() + "\n";
        text.Text += "Number of Commands with Help: " + exists.ToString() + "\n\n";

        foreach ( string line in lines )
          text.Text += line;

        text.ReadOnly = true;
        text.Dock = DockStyle.Fill;
        text.ManagesCurrentError = false;

        dialog.Controls.Add( text );
        dialog.Text = "List of commands used in a menu";
        dialog.Size = new System.Drawing.Size( 900, 500 );
        dialog.IsSizable = true;
        dialog.IsCancelButtonVisible = false;
        Cursor.Current = System.Windows.Forms.Cursors.Default;
        dialog.ShowDialog();
      }
	}
}
