/*
 * Shows the automation what's-new dialog; it needs no open document and is also offered in PDM
 * explorer mode.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Dialogs;


namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class AutomationWhatsNewCommand : MenuCommand
	{
		#region Startup

		public AutomationWhatsNewCommand()
		{
		}
		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}
		#endregion

		#region Public API

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		#endregion

		protected override void Invoke()
		{
			AutomationWhatsNewDialog d = new AutomationWhatsNewDialog(this);
			// ShowDialog is modal, so Invoke returns only once the user closes the dialog.
			d.ShowDialog();
		}
	}
}
