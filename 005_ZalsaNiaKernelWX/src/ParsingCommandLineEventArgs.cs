using System;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Data of the <c>ParsingCommandLine</c> event: one declared switch and the values following it.
	/// </summary>
	public class ParsingCommandLineEventArgs : EventArgs
	{
		internal ParsingCommandLineEventArgs(string inArgumentName, StringList inArgumentOptions)
		{
			ArgumentName = inArgumentName;
			ArgumentOptions = inArgumentOptions;
			Succeeded = true;
		}

		/// <summary>
		/// Name of the switch, without its leading '/' or '-'.
		/// </summary>
		public string ArgumentName { get; }

		/// <summary>
		/// Values given after the switch, up to the next switch.
		/// </summary>
		public StringList ArgumentOptions { get; }

		/// <summary>
		/// Set to false by the handler when the values are wrong: parsing stops and the usage message is shown.
		/// </summary>
		public bool Succeeded { get; set; }

		/// <summary>
		/// Set to true by the handler to end the start-up once the switch is handled.
		/// </summary>
		public bool Abort { get; set; }
	}
}
