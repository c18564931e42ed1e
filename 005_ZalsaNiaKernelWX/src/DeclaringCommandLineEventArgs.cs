using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Data of the <c>DeclaringCommandLine</c> event: each handler declares the switches it parses.
	/// </summary>
	public class DeclaringCommandLineEventArgs : EventArgs
	{
		private readonly SortedDictionary<string, Application.CommandLineArgumentData> declaredArguments;

		internal DeclaringCommandLineEventArgs(SortedDictionary<string, Application.CommandLineArgumentData> inDeclaredArguments)
		{
			declaredArguments = inDeclaredArguments;
		}

		/// <summary>
		/// The declaring handler being called; the switches it declares go to its paired parsing handler.
		/// </summary>
		internal DeclaringCommandLineEventHandler Caller { get; set; }

		/// <summary>
		/// Declares a switch, given without its leading '/' or '-'.
		/// </summary>
		/// <param name="inName">Name of the switch, matched case-sensitively.</param>
		/// <param name="inPublic">True to list the switch in the usage message.</param>
		/// <param name="inHelpString">Help text of the usage message.</param>
		public void DeclareArgument(string inName, bool inPublic, string inHelpString)
		{
			Application.CommandLineArgumentData lData = new Application.CommandLineArgumentData();
			lData.Public = inPublic;
			lData.HelpString = inHelpString;
			lData.DeclaringHandler = Caller;
			declaredArguments[inName] = lData;
		}
	}
}
