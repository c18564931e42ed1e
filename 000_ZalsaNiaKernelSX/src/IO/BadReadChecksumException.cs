using System;
using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Raised when the bytes of a block read back do not give the checksum stored with them.
	/// </summary>
	[Serializable]
	public class BadReadChecksumException : Exception
	{
		public BadReadChecksumException(string inMessage)
			: base(inMessage)
		{
		}

		protected BadReadChecksumException(SerializationInfo inInfo, StreamingContext inContext)
			: base(inInfo, inContext)
		{
		}
	}
}
