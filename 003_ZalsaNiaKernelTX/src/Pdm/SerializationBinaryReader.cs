using System.IO;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using System.Runtime.Serialization;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Reads an object from a <see cref="SerializationInfo"/> filled by <see cref="SerializationBinaryWriter"/>.
	/// </summary>
	public sealed class SerializationBinaryReader : BinaryReader
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inInfo"> serialization info holding the bytes</param>
		public SerializationBinaryReader(SerializationInfo inInfo)
			: base(new MemoryStream((byte[])inInfo.GetValue(SerializationBinaryWriter.DataName, typeof(byte[]))))
		{
			FileVersion = new Version(inInfo.GetString("Version"));
		}
	}
}
