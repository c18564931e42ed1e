using System;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Data of the <c>UnhandledExceptionThrown</c> event: a handler that recovers from the exception cancels its report.
	/// </summary>
	internal class UnhandledExceptionThrownEventArgs : EventArgs
	{
		public UnhandledExceptionThrownEventArgs(Exception inException)
		{
			Exception = inException;
		}

		/// <summary>
		/// Gets the exception thrown.
		/// </summary>
		public Exception Exception { get; }

		/// <summary>
		/// Gets or sets whether the exception is handled, so that it is not reported.
		/// </summary>
		public bool IsCanceled { get; set; }
	}
}
