using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a date and time, in universal time, with the format it is displayed in.
	/// </summary>
	[Serializable]
	public struct DateTimeWithFormat : IEquatable<DateTimeWithFormat>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDateTime"> date and time</param>
		/// <param name="inFormat"> format</param>
		public DateTimeWithFormat(DateTime inDateTime, DateTimeFormat inFormat)
		{
			dateTime = inDateTime;
			format = inFormat;
		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDateTime"> date and time</param>
		/// <param name="inFlags"> options of the format</param>
		public DateTimeWithFormat(DateTime inDateTime, DateTimeFormatFlags inFlags)
			: this(inDateTime, new DateTimeFormat(inFlags))
		{
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public DateTimeWithFormat(IReader inReader)
		{
			dateTime = DateTime.FromBinary(inReader.ReadInt64());
			format = new DateTimeFormat((DateTimeFormatFlags)inReader.ReadByte());
		}

		/// <summary>
		/// Gets or sets the date and time.
		/// </summary>
		public DateTime DateTime
		{
			get { return dateTime; }
			set { dateTime = value; }
		}
		/// <summary>
		/// Gets or sets the format.
		/// </summary>
		public DateTimeFormat Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// Writes the instance.
		/// </summary>
		/// <param name="inWriter"> writer</param>
		public void Write(IWriter inWriter)
		{
			inWriter.Write(dateTime.ToBinary());
			inWriter.Write((byte)format.Flags);
		}

		public static bool operator ==(DateTimeWithFormat inValue1, DateTimeWithFormat inValue2) => inValue1.dateTime == inValue2.dateTime && inValue1.format == inValue2.format;
		public static bool operator !=(DateTimeWithFormat inValue1, DateTimeWithFormat inValue2) => !(inValue1 == inValue2);
		public bool Equals(DateTimeWithFormat inOther) => this == inOther;
		public override bool Equals(object inObject) => inObject is DateTimeWithFormat && this == (DateTimeWithFormat)inObject;
		public override int GetHashCode() => dateTime.GetHashCode() ^ format.GetHashCode();
		public override string ToString() => format.Format(dateTime);

		#region Private

		private DateTime dateTime;
		private DateTimeFormat format;

		#endregion
	}
}
