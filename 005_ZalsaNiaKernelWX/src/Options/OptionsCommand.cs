/*
 * Opens the options dialog modally, centered on the screen, with the invoking mode set to
 * stackable. The command needs no current document, does not modify one, and is supported in the
 * PDM explorer mode.
 */
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// Shows the options dialog.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal sealed class OptionsCommand : MenuCommand
	{
		public OptionsCommand()
		{
			InvokingMode = CommandInvokingMode.Stackable;
		}

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}

		protected override void Invoke()
		{
			OptionsDialog lDialog = new OptionsDialog(this);
			lDialog.ShowDialog(FormStartPosition.CenterScreen);
		}
	}
}
