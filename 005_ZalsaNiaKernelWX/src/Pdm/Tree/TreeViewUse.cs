using System;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// What a PDM tree is used for, as flags: a tree command is offered in the trees of the uses it supports.
	/// </summary>
	[Flags]
	public enum TreeViewUse
	{
		Unknown = 0,
		ProjectExplorer = 1 << 0,
		ProjectManagement = 1 << 1,
		ResourceExplorer = 1 << 2
	}
}
