/*
 * Abstract base for types that supply a list of menu commands; each subclass decides what its
 * Commands property returns.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Menus
{
	public abstract class CommandsProvider
	{
		public CommandsProvider()
		{
		}
		public abstract ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.WX.Commands.MenuCommand> Commands{get;}
	}
}
