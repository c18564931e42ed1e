using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Describes how a date and time is displayed.
	/// </summary>
	[Serializable]
	public struct DateTimeFormat : IEquatable<DateTimeFormat>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inFlags"> options</param>
		public DateTimeFormat(DateTimeFormatFlags inFlags)
		{
			flags = inFlags;
		}

		/// <summary>
		/// Gets the options.
		/// </summary>
		public DateTimeFormatFlags Flags => flags;

		/// <summary>
		/// Formats a date and time, given in universal time, in local time.
		/// </summary>
		/// <param name="inDateTime"> date and time</param>
		/// <returns>string</returns>
		public string Format(DateTime inDateTime)
		{
			DateTime lLocal = inDateTime.ToLocalTime();
			return (flags & DateTimeFormatFlags.Date) != 0 ? lLocal.ToShortDateString() : lLocal.ToString();
		}

		public static bool operator ==(DateTimeFormat inFormat1, DateTimeFormat inFormat2) => inFormat1.flags == inFormat2.flags;
		public static bool operator !=(DateTimeFormat inFormat1, DateTimeFormat inFormat2) => inFormat1.flags != inFormat2.flags;
		public bool Equals(DateTimeFormat inOther) => this == inOther;
		public override bool Equals(object inObject) => inObject is DateTimeFormat && this == (DateTimeFormat)inObject;
		public override int GetHashCode() => (int)flags;

		#region Private

		private DateTimeFormatFlags flags;

		#endregion
	}
}
