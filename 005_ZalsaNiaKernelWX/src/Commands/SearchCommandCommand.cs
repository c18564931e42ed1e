using System.Reflection;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Opens the command bar at the mouse: the commands whose name holds the typed text are listed there and the one
	/// chosen is invoked.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class SearchCommandCommand : MenuCommand
	{
		protected override bool NeedsCurrentDocument => false;

		protected override bool NeedsActiveDocumentWindow => false;

		protected override bool ModifiesCurrentDocument => false;

		protected override void Invoke()
		{
			new CommandBar(false).Show(Application.Window);
		}
	}
}
