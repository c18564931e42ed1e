using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Options of the display of a date and time.
	/// </summary>
	[Flags]
	public enum DateTimeFormatFlags : byte
	{
		/// <summary>
		/// The date and the time.
		/// </summary>
		None = 0,
		/// <summary>
		/// The date alone.
		/// </summary>
		Date = 1
	}
}
