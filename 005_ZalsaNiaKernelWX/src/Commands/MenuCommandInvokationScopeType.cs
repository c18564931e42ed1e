namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the ZalsaNia elements allowing the invokation of a menu command, that is a panel, a viewer, or a workspace.</summary>
	/// <remarks>Since one of the border of the panel or workspace element can be a panel, command invokation scopr consists either in the workspace itself, or in the border of the generic element it belongs to.</remarks>
	internal enum MenuCommandInvokationScopeType : byte
	{
		/// <summary>Indicates that the command cannot be invoked in any user interface element.</summary>
		None = 0,

		/// <summary>Indicates that the command can always be invoked, independently of the focus state.</summary>
		Global = 1,

		/// <summary>Indicates that the command invokation is contained in a given document.</summary>
		Document = 2,

		/// <summary>The same as <see cref="None"/>: the command is never invoked from the user interface.</summary>
		Never = None
	}
}
