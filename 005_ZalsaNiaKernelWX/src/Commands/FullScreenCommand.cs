/*
 * Menu command, bound to F11, that toggles the main window in and out of full-screen mode and
 * shows as checked while full screen is on; it needs no current document and also works in PDM
 * explorer mode.
 */
using System.Reflection;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Commands {
	[Obfuscation(Exclude = true)]
	internal sealed class FullScreenCommand : MenuCommand {
		protected internal override bool IsChecked => Application.Window.IsInFullScreen;

		protected override bool SupportsPdmExplorerMode => true;

		protected override bool ModifiesCurrentDocument => false;

		protected override bool NeedsCurrentDocument => false;

		protected override Keys ShortcutKey => Keys.F11;

		public FullScreenCommand() {
		}

		protected override void Invoke() {
			Application.Window.IsInFullScreen = !Application.Window.IsInFullScreen;
		}
	}
}
