using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip item that invokes a command.
	/// </summary>
	public interface ICommandToolStripItem
	{
		MenuCommand Command { get; }
	}
}
