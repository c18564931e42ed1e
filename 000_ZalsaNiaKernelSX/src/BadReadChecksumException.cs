using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// A block read back does not have the checksum it was written with: the file is damaged.
	/// </summary>
	[Serializable]
	public class BadReadChecksumException : Exception
	{
		public BadReadChecksumException(string inMessage)
			: base(inMessage)
		{
		}
	}
}
