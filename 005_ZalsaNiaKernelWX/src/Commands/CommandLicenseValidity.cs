namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the possible values indicating if a command is licensed.</summary>
	public enum CommandLicenseValidity : int
	{
		/// <summary>Indicates that the validity is unknown, that is that the command is not licensed at all for any case.</summary>
		Invalid = 0,

		/// <summary>Indicates that the command invocation is forbidden because some unuseable tools are referenced, that is documents of this tool may exist in the documents of companies on the network, despite the fact that its document is currently validated because another tool on another network node is referenced by other tools of this document.</summary>
		Forbidden = -1,

		/// <summary>Indicates that the command invocation is valid.</summary>
		Valid = 1
	}
}
