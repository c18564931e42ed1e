using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// An error after which the application can not go on: it ends, reporting the error or not.
	/// </summary>
	[Serializable]
	public class TerminateException : Exception
	{
		public TerminateException(string inMessage)
			: this(inMessage, false, null)
		{
		}

		public TerminateException(string inMessage, Exception inInnerException)
			: this(inMessage, false, inInnerException)
		{
		}

		public TerminateException(string inMessage, bool inReportsError, Exception inInnerException)
			: base(inMessage, inInnerException)
		{
			ReportsError = inReportsError;
		}

		/// <summary>
		/// Whether the error is reported to the user before the application ends.
		/// </summary>
		public bool ReportsError { get; }
	}
}
