namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the possible locations of the help.</summary>
	public enum HelpLocationType : int
	{
		/// <summary>Indicates that the help is stored locally.</summary>
		Local = 0,

		/// <summary>Indicates that the help is accessed online.</summary>
		Online = 1,

		/// <summary>Indicates that the help is stored locally, the company's own pages first where it provides them;
		/// the choice an options reset makes.</summary>
		LocalCompany = 2
	}
}
