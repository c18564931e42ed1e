namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the possible development states of a ZalsaNia command.</summary>
	public enum CommandDevelopmentState : byte
	{
		/// <summary>Indicates that the command is in development mode.</summary>
		/// <remarks>This implicitly activates the trace of the command.</remarks>
		Debug = 1,
		
		/// <summary>Indicates that the command is in alpha release phase.</summary>
		Alpha,

		/// <summary>Indicates that the command is in beta release phase.</summary>
		Beta,

		/// <summary>Indicates that the command is in official release phase.</summary>
		Release
	}
}
