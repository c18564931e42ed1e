namespace ZalsaNia.Kernel.WX
{
	/// <summary>Contains the return codes of the application.</summary>
	public enum ApplicationReturnCode : int
	{
		/// <summary>
		/// The code returned when the command line arguments are invalid.
		/// </summary>
		InvalidCommandLineArguments = -1,

		/// <summary>The code returned when an unexpected error occurs.</summary>
		TerminationError = -1000,
		
		/// <summary>The code returned when no PDM server is available.</summary>
		NoPdmServerAvailable = -2,

		/// <summary>The code returned when the application ended normally without requesting a restart for any reason.</summary>
		OK = 0,
		
		/// <summary>The code returned when a restart is requested. This is only returned if the initial command line did not include <c>/restart</c>.</summary>
		RestartRequested = 1
	}
}
