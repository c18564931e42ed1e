namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Represents the possible result of command execution.</summary>
	public enum CommandResult : int
	{
		/// <summary>Represents the result of a command for which the invocation was not started.</summary>
		None = 0,

		/// <summary>Represents the result of a command execution that was accepted.</summary>
		Accepted,
		
		/// <summary>Represents the result of a command execution that was canceled.</summary>
		Canceled
	}
}
