using System;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Data of the <c>GettingErrorReportCustomHeaderMessage</c> event: a handler sets a message put at the head of the error report.
	/// </summary>
	public class CustomHeaderMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the message; empty messages are skipped.
		/// </summary>
		public string Message { get; set; }
	}
}
