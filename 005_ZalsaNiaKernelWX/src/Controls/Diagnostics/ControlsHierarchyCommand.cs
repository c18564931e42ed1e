using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX.Controls.Diagnostics
{
	/// <summary>Shows all controls within the active dialog.</summary>
	[Obfuscation(Exclude = true)]
	internal sealed class ControlsHierarchyCommand : MenuCommand
	{
		/// <summary>Initializes a new instance of the <see cref="ControlsHierarchyCommand"/> class.</summary>
		public ControlsHierarchyCommand()
		{
			// Stackable lets this diagnostic run while another command is already in progress.
			InvokingMode = CommandInvokingMode.Stackable;
		}

		/// <summary>Gets the shortcut key.</summary>
		protected override Keys ShortcutKey
		{
			get
			{
				// The shortcut Ctrl+Shift+H is bound only while Checking is on; otherwise no key
				// invokes the command.
				if (Checking.IsOn)
				{
					return Keys.H | Keys.Shift | Keys.Control;
				}

				return Keys.None;
			}
		}
		
		/// <summary>Gets a value indicating whether the shortcut key is allowed when a modal dialog is displayed.</summary>
		internal override bool IsShortcutAllowedWithModalDialog
		{
			get
			{
				return true;
			}
		}		

		/// <summary>Gets a value indicating whether the command needs to access the current document.</summary>
		protected override bool NeedsCurrentDocument
		{
			get
			{
				return false;
			}
		}

		/// <summary>Gets a value indicating whether the command modifies the current document.</summary>
		protected override bool ModifiesCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override bool SupportsPdmExplorerMode
		{
			get
			{
				return true;
			}
		}

		/// <summary>Executes the command.</summary>
		protected override void Invoke()
		{
			Dialog activeDialog = Application.ActiveDialog;
			
			// Starts from the dialog's parent rather than the dialog itself, so the dialog shows
			// up as a box inside its container. Without an active dialog it falls back to the
			// active document form.
			if (activeDialog != null && activeDialog.Parent != null)
			{
				ControlsHierarchyForm.ShowControlsHierarchy (activeDialog.Parent);
			}
			else
			{
				ControlsHierarchyForm.ShowControlsHierarchy(Application.ActiveDocumentForm);
			}
		}
	}
}
