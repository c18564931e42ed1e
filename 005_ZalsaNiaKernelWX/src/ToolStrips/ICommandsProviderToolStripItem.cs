using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip item whose drop-down items are the commands of a commands provider menu item.
	/// </summary>
	public interface ICommandsProviderToolStripItem
	{
		CommandsProviderMenuItem CommandsProviderMenuItem { get; set; }
	}
}
