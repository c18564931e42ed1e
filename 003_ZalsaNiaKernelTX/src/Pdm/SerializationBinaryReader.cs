using System.IO;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Reads an object from a <see cref="SerializationInfo"/> filled by <see cref="SerializationBinaryWriter"/>.
	/// </summary>
	public sealed class SerializationBinaryReader : BinaryReader, IReader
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

		/// <inheritdoc />
		public Version FileVersion { get; set; }
		/// <inheritdoc />
		public long Position
		{
			get { return BaseStream.Position; }
			set { BaseStream.Position = value; }
		}
		/// <inheritdoc />
		public Stream Stream
		{
			get { return BaseStream; }
		}
	}
}
