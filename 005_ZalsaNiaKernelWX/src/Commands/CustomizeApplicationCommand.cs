using System.Windows.Forms;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Shows the dialog customizing the shortcut keys, the ribbon and the context menus.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal sealed class CustomizeApplicationCommand : MenuCommand
	{
		public CustomizeApplicationCommand()
		{
			InvokingMode = CommandInvokingMode.Stackable;
		}

		/// <summary>
		/// Gets whether the dialog tells where each shortcut applies; advanced users only.
		/// </summary>
		internal static bool ShowsShortcutScope
		{
			get { return UserLevel.IsAdvanced; }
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

		protected internal override bool CanInvoke
		{
			get { return base.CanInvoke && Application.Window != null; }
		}

		protected override void Invoke()
		{
			CustomizeApplicationDialog lDialog = new CustomizeApplicationDialog(this);
			lDialog.ShowDialog(FormStartPosition.CenterScreen);
		}
	}
}
