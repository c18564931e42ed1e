namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the possible locations of the help.</summary>
	public enum HelpLocationType : int
	{
		/// <summary>Indicates that the help is stored locally.</summary>
		Local = 0,

		/// <summary>Indicates that the help is accessed online.</summary>
		Online = 1
	}
}
